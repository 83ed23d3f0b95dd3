/*
 * Fills one bank slot from a virtual good and starts its purchase on click. init can run again on
 * the same slot: it sets the currency sprite, count, price and optional sticker, destroys bonus
 * icons left by the previous call, then lays out new ones. OnClick stores the good as GUID's bank
 * buying item before asking BankWindow to purchase it by tag.
 */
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

    public void init(virtualGood good)
    {
        gameObject.SetActive(true);
        myGood = good;
        currency.spriteName = good.item;
        currency.MakePixelPerfect();


        count.text = good.count.ToString(); 
        price.text = Language.GetValue("MONEY" + BankAssets.moneySuffix, good.price.ToString(), good.OkPrice.ToString());
        // An empty icon name hides the sticker; any other value becomes its sprite name.
        if (good.icon == string.Empty)
            sticker.gameObject.SetActive(false);
        else
        {
            sticker.spriteName = good.icon;
            sticker.gameObject.SetActive(true);
        }

        // Icons from an earlier init are destroyed so that refilling a slot doesn't stack them;
        // finally clears the array even if a Destroy throws.
        if (bonuses != null && bonuses.Length > 0)
        {
            try
            {
                foreach (BankBonus oldBonus in bonuses)
                {
                    if (oldBonus != null && oldBonus.gameObject != null) Destroy(oldBonus.gameObject);
                }
            }
            finally
            {
                bonuses = null;
            }
        }

        if (good.bonuses != null && good.bonuses.Length > 0)
        {
            // The array is sized for every bonus, but ruby and coin bonuses get no icon, so
            // trailing entries can stay null; the cleanup above checks for that.
            bonuses = new BankBonus[good.bonuses.Length];
            BonusLabel.text = Language.GetValue("MEGA_BONUS", string.Empty, string.Empty);
            GameObject bonusObject;
            // Icons fill two columns at x -132 and -22, stepping down 125 per row from y -255, so
            // the third icon lands at (-132, -380).
            int bX = -132;
            int bY = -255;
            int bonusIndex = 0;
            foreach (virtualBonus bonus in good.bonuses)
            {
                if (bonus.name != "ruby" && bonus.name != "coin")
                {
                    bonusObject = (GameObject)Instantiate(bonusPrefab.gameObject);
                    bonusObject.transform.parent = gameObject.transform;
                    bonusObject.transform.localPosition = new Vector3(bX, bY, 0);
                    bonusObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    bonuses[bonusIndex] = bonusObject.GetComponent<BankBonus>();
                    bonuses[bonusIndex].init(bonus);

                    bonusIndex++;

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
        GUID.instance.Bank.buyingItem = myGood;
        BankWindow.instance.purchase(myGood.tag);
    }
}
