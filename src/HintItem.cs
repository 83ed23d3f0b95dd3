/*
 * Shows one required item as its icon, the needed count and "/owned", colored dark when enough is
 * owned and orange-red otherwise.
 */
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
        int owned = PlayerItems.itemCount(item.typeName);
        int needed = item.count;
        count.color = (owned >= needed) ? new Color(81f / 255f, 31f / 255f, 32f / 255f, 1) : new Color(1, 0.2f, 0, 1);
        count.text = "/" + owned;
        reqCount.text = needed.ToString();
    }
}
