/*
 * A chest choice button. init sets the price, number and state; an inactive button is drawn at
 * half alpha and its ruby button is hidden.
 */
using UnityEngine;

public class chestButton : MonoBehaviour 
{
    public UILabel priceLabel;
    public int nr;
    public GameObject rubyButton;

    UIPanel pan;
    bool actived;
    int myPrice;
    public void init(int pPrice,int pNr,bool pActive)
    {
        if (pan == null)
            pan = GetComponent<UIPanel>();
	    priceLabel.text = pPrice.ToString();
        collider.enabled = true;
        nr = pNr;
        pan.alpha = pActive ? 1 : 0.5f;
        actived = pActive;
        rubyButton.gameObject.SetActive(pActive);
        myPrice = pPrice;
    }
    /// <summary>
    /// Every press sets Control.GUIClick, but only the release of an active button reports its
    /// number and price to Chestprocessor.
    /// </summary>
    void OnPress(bool pressed)
	{
		Control.GUIClick=true;
		if(!pressed&&actived)
			Chestprocessor.instance.windowChestClick(nr,myPrice);
	}
}
