/*
 * Fills one day's reward cell: a tick when the day is passed, the count, the item sprite at pixel
 * size and a localized day label with the day number.
 */
using UnityEngine;

public class RewardItem : MonoBehaviour
{

    public UILabel ItemCount;
    public UISprite itemSprite;
    public UILabel dayName;
    public UISprite OkIcon;

    public  void init(ItemPrice price,bool passed,int dayNo)
    {
        OkIcon.gameObject.SetActive(passed);
        ItemCount.text = price.count.ToString();
        itemSprite.spriteName = price.typeName;
        itemSprite.MakePixelPerfect();
        dayName.text = Language.GetValue("stday", dayNo.ToString());
    }
}
