/*
 * Runs the daily bonus window. init lists every day's reward and marks the days up to the current
 * one. doGet pays the current day's item plus one coin per real friend and advances the day.
 * Hiding re-enables Control and opens the rate window. The reward is fixed in itm during init, so
 * doGet pays the day that was shown even though it increments the counter first.
 */
using System;
using UnityEngine;


public class DailyBonus : MonoBehaviour
{
    public RewardItem[] items;
	public ItemPrice[] rewards;
	public UILabel bonusCount;
	public UISprite bonusItem;
    public UILabel bonusText;
    public UILabel title;
    public UILabel topText;
    public UILabel inText;
    public UILabel bottomText;
    public GameObject grownCoin;
    public GameObject grownRuby;
    ItemPrice itm;
    int friendCount;
    bool canGet = true;
    
    public void init()
    {

        // Wraps the cycle: with 7 rewards, day index 7 goes back to 0.
        if (Player.BonusDayNo >= rewards.Length)
            Player.BonusDayNo = 0;
        
        itm = rewards[Player.BonusDayNo];
        title.text = Language.GetValue("RewardWindow", String.Empty);
        topText.text = Language.GetValue("topText", String.Empty);
        inText.text = Language.GetValue("inText", String.Empty);
        bottomText.text = Language.GetValue("bottomText", String.Empty);

        // items must not be longer than rewards. The current day counts as passed, and the label
        // shows the day counted from 1.
        for (int a = 0; a < items.Length; a++)
			items[a].init(rewards[a], a <= Player.BonusDayNo,a+1);
		

		friendCount = Friends.instance.countReal();
		bonusCount.text = itm.count.ToString();
        bonusText.text = Language.GetValue("FRIENDS_BONUS", "1",friendCount.ToString());
		bonusItem.spriteName = itm.typeName;
		bonusItem.MakePixelPerfect();

        bool coin = itm.typeName == "coin";

        grownCoin.SetActive(coin);
        grownRuby.SetActive(!coin);
    }
    public bool Visible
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
                // canGet is re-armed on every show, which allows one claim per showing.
                canGet = true;
                Control.Disable();
                gameObject.SetActive(true);
                init();
                if (sht)
                    sht.Show();
            }
            else
            {
                if (sht)
                    sht.Hide();
                else
                    OnHide();
            }
        }
    }
    void OnHide()
    {
        TapJoyInit.TJEvent(TJEvents.daily_bonus,Player.BonusDayNo.ToString());
        gameObject.SetActive(false);
        Control.Enable();
        GUID.instance.showRateWindow();
    }
    public void doGet()
    {
        // canGet stops repeated clicks from paying more than once before the window closes.
        if (canGet)
        {
            MimeniaFlurry.log("Gameplay - Daily Bonus Claimed", MimeniaFlurry.num("Day", Player.BonusDayNo + 1) + MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies());
            MimeniaFlurry.log("Gameplay - Daily Bonus Claimed " + (Player.BonusDayNo + 1).ToString(), MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies());
            canGet = false;
            // Stores today's date as yyyy-MM-dd and moves to the next day before paying.
            Player.lastBonusDay = System.DateTime.Now.ToString("yyyy-MM-dd");

            Player.BonusDayNo++;

            PlayerItems.AddItem(itm.typeName, itm.count, GUID.instance.storeObject.gameObject, false, true);
            PlayerItems.AddItem("coin", friendCount, GUID.instance.storeObject.gameObject, false, true);

            Visible = false;
        }
    }
}
