/*
 * Drives the bank window. The visible setter shows it by disabling game control, activating it and
 * filling the slots for the current item page. It hides the window through a ShowHideTweener or
 * directly through OnHide, which restores control. changeGoods fills slots in catalog order with
 * goods whose page equals item, sets the title and logs two analytics events. purchase hands a
 * product tag to the store listener for the current platform.
 */
using UnityEngine;
using System;

public class BankWindow : MonoBehaviour
{

    public BankItemsContainer Items;
    public StoreButtonTween rubyTab;
    public StoreButtonTween coinTab;

    public UILabel title;

    public virtualGood buyingItem;

    public static BankWindow instance;

    public string item = "coin";

    public static string from = string.Empty;

    void Start()
    {
        // BankItem.OnClick reaches the window through this static, so it is null until Start has
        // run.
        instance = this;
    }
    public void doInit()
    {
        changeGoods();
    }
    public void changeGoods()
    {
        int index = 0;
        BankItem[] list = Items.getItems();

        // Goods are matched in BankAssets order, with the n-th good of this page filling slot n.
        foreach (virtualGood vg in BankAssets.virtualGoods)
            if (item == vg.page)
                list[index++].init(vg);
        // For example, item "coin" looks up the key "BANK_COIN".
        title.text = Language.GetValue("BANK_" + item.ToUpper(), string.Empty, string.Empty);


          MimeniaFlurry.log("UI - Bank Opened", 
                                    MimeniaFlurry.str("Reference", from) +
                                    MimeniaFlurry.str("Tab", MimeniaFlurry.inAppName(item)) +
                                    MimeniaFlurry.userLevel() +
                                    MimeniaFlurry.userCoins() +
                                    MimeniaFlurry.userRubies() +
                                    MimeniaFlurry.totalTime() +
                                    MimeniaFlurry.levTime()
                                    );
          // The second event puts the tab name in the event title rather than in a Tab parameter.
          MimeniaFlurry.log("UI - Bank Opened " + MimeniaFlurry.inAppName(item),
                                    MimeniaFlurry.str("Reference", from) +
                                    MimeniaFlurry.userLevel() +
                                    MimeniaFlurry.userCoins() +
                                    MimeniaFlurry.userRubies() +
                                    MimeniaFlurry.totalTime() +
                                    MimeniaFlurry.levTime()
                                    );
    }

    public void purchase(string pName)
    {
        if (Game.platform == PlatformTypes.AMAZON)
            AmazonIAPEventListener.instance.purchase(pName);
        else
            AMListener.instance.purchase(pName);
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
                // Showing sets the wrapper's checking flag and disables game control; OnHide
                // undoes both in reverse order.
                WrapperBase.instance.checking = true;
                Control.Disable();
                gameObject.SetActive(true);
                doInit();
                if (sht)
                {
                    sht.Show();
                }
            }
            else
            {
                // Without a ShowHideTweener, the window is torn down at once through OnHide.
                if (sht)
                {
                    sht.Hide();
                }
                else
                    OnHide();
            }
        }
    }
     
    public void TabChange()
    {
        // Exactly one tab is marked active when item is "ruby" or "coin"; any other value marks
        // neither.
        rubyTab.setStatus(item == "ruby");
        coinTab.setStatus(item == "coin");
    }

    private void OnHide()
    {
        WrapperBase.instance.checking = false;
        gameObject.SetActive(false);
        Control.Enable();
    }
}
