using UnityEngine;

public class HintItem : MonoBehaviour
{

    public UISprite sprite;
    public UILabel reqCount;
    public UILabel count;

    public void init(ItemPrice item)
    {
        sprite.spriteName = item.typeName;
        sprite.MakePixelPerfect();
        int c = PlayerItems.itemCount(item.typeName);
        int ic = item.count;
        // Dark red when the player has enough of the item, orange-red when short.
        count.color = (c >= ic) ? new Color(81f / 255f, 31f / 255f, 32f / 255f, 1) : new Color(1, 0.2f, 0, 1);
        count.text = "/" + c;
        reqCount.text = ic.ToString();
    }
}
