/*
 * Shows one reward entry: the item's sprite at native size, its count, and a check mark when
 * pActivated is true.
 */
using UnityEngine;

public class ChestItem : MonoBehaviour
{
	public UILabel label = null;
	public UISprite sprite = null;
	public UISprite checker = null;

	public void init(ItemPrice pItem, bool pActivated)
	{
		sprite.spriteName = pItem.typeName;
		sprite.MakePixelPerfect();
		label.text = pItem.count.ToString();
		checker.gameObject.SetActive(pActivated);
	}
}
