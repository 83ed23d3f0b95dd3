/*
 * Spin button that starts a casino spin on click. Depending on IsFreeButton, it shows either a
 * free look with no cost or a paid look showing SPIN_PRICE with a coin icon.
 */
using UnityEngine;

public class CasinoSpinButton : MonoBehaviour 
{
    public UILabel label;
    public UILabel costLabel;
    public UISprite coinIcon;

    bool _isFreeButton;

    void OnClick()
    {
        Control.GUIClick = true;
        CasinoWindow.instance.StartSpin();
    }

    public bool IsFreeButton
    {
        get
        {
            return _isFreeButton;
        }
        set
        {
            if (value)
            {
                _isFreeButton = true;
                FreeSkin(); 
            }
            else
            {
                _isFreeButton = false;
                PaySkin(); 
            }
        }
    }

    private void PaySkin()
    {
        // Cost text is read from CasinoGameLogic.SPIN_PRICE, which is 200.
        costLabel.text = CasinoGameLogic.SPIN_PRICE.ToString();
        label.text = Language.GetValue("SPIN_PAY", string.Empty, string.Empty);
        costLabel.gameObject.SetActive(true);
        coinIcon.gameObject.SetActive(true);
    }

    private void FreeSkin()
    {
        label.text = Language.GetValue("SPIN_FREE", string.Empty, string.Empty);
        costLabel.gameObject.SetActive(false);
        coinIcon.gameObject.SetActive(false);
    }
}
