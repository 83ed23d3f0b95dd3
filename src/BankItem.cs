using UnityEngine;

public class BankItem : MonoBehaviour {

    public virtualGood myGood;
    public int mult;
    public UILabel count;
    public UILabel price;
    public UISprite currency;
    public UISprite sticker;
    public UISprite SpriteStar;

    public BankBonus bonusPrefab;
    private BankBonus[] bonuses;

    public UILabel BonusLabel;

    /// <summary>
    /// Fills one shop slot; it can be called again on the same slot with another good.
    /// </summary>
    public void init(virtualGood good)
    {
        gameObject.SetActive(true);
        myGood = good;
        currency.spriteName = good.item;
        currency.MakePixelPerfect();


        count.text = good.count.ToString(); 
        price.text = Language.GetValue("MONEY" + BankAssets.moneySuffix, good.price.ToString(), good.OkPrice.ToString());
        // An empty icon name hides the sticker.
        if (good.icon == string.Empty)
            sticker.gameObject.SetActive(false);
        else
        {
            sticker.spriteName = good.icon;
            sticker.gameObject.SetActive(true);
        }

        if (bonuses != null && bonuses.Length > 0)
        {
            // finally clears the array even if destroying an old bonus throws.
            try
            {
                foreach (BankBonus b in bonuses)
                {
                    if (b != null && b.gameObject != null) Destroy(b.gameObject);
                }
            }
            finally
            {
                bonuses = null;
            }
        }

        if (good.bonuses != null && good.bonuses.Length > 0)
        {
            bonuses = new BankBonus[good.bonuses.Length];
            BonusLabel.text = Language.GetValue("MEGA_BONUS", string.Empty, string.Empty);
            GameObject b;
            // Two columns at x -132 and -22, rows 125 apart from y -255: third bonus goes to
            // (-132, -380).
            int bX = -132;
            int bY = -255;
            int bI = 0;
            foreach (virtualBonus bn in good.bonuses)
            {
                // Ruby and coin bonuses get no icon, so trailing slots of bonuses can stay null.
                if (bn.name != "ruby" && bn.name != "coin")
                {
                    b = (GameObject)Instantiate(bonusPrefab.gameObject);
                    b.transform.parent = gameObject.transform;
                    b.transform.localPosition = new Vector3(bX, bY, 0);
                    b.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    bonuses[bI] = b.GetComponent<BankBonus>();
                    bonuses[bI].init(bn);

                    bI++;

                    if (bX == -132)
                        bX = -22;
                    else
                    {
                        bY -= 125;
                        bX = -132;
                    }
                }
            }
        }
        else
            BonusLabel.text = Language.GetValue("NO_BONUS", string.Empty, string.Empty);
    }

    void OnClick()
    {
        Debug.Log("Buying " + myGood.tag + " pack");
        // Records the good being bought before the store request starts.
        GUID.instance.Bank.buyingItem = myGood;
        BankWindow.instance.purchase(myGood.tag);
    }
}
