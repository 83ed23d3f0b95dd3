/*
 * Fills a bonus window with the day's step marks, a coin or ruby icon and the reward count, and
 * shows or hides the window. Showing disables Control, and Control is enabled again only in
 * OnHide.
 */
using UnityEngine;

public class BonusWindow : MonoBehaviour
{
    public UILabel windowName;
    public UILabel windowText;
    public UILabel windowComment;
    public UILabel rewardText;
    public UILabel buttonText;
    public UILabel[] dayTexts;
    public GameObject[] stepMarks;
    public GameObject coinIcon;
    public GameObject rubyIcon;
    public UILabel rewardCount;

    public void init(int day,bool rubyCoin,int rewCount)
    {
        for (int i = 0; i < stepMarks.Length; i++)
            stepMarks[i].SetActive(i + 2 <= day);
        rubyIcon.SetActive(rubyCoin);
        coinIcon.SetActive(!rubyCoin);
        rewardCount.text = rewCount.ToString();
    }
    public bool visible
    {
        get
        {
            return gameObject.activeSelf;
        }

        set
        {
            ShowHideTweener sht = GetComponent<ShowHideTweener>();
            if (value)
            {
                Control.Disable();
                gameObject.SetActive(true);
                if (sht)
                    sht.Show();
            }
            else
            {
                // With a tweener the hide is left to it; without one the window closes and Control
                // is re-enabled at once.
                if (sht)
                    sht.Hide();
                else
                    OnHide();
            }
        }
    }
    void OnHide()
    {
        gameObject.SetActive(false);
        Control.Enable();
    }
}
