using UnityEngine;

/// <summary>
/// A price in rubies. A tap pays the price and then raises ClickEvent; with no item name the button
/// only raises ClickEvent and the listener pays itself.
/// </summary>
public class RubyButton : MonoBehaviour
{
	public UILabel priceLabel;

	public event ClickHandler ClickEvent;

	[System.NonSerialized] public string item = string.Empty;
	[System.NonSerialized] public int count;
	[System.NonSerialized] public int price;

	public void init(string pItem, int pCount, int pPrice)
	{
		item = pItem;
		count = pCount;
		price = pPrice;
		priceLabel.text = price.ToString();
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
			Control.GUIClick = true;
	}

	void OnClick()
	{
		if (ClickEvent == null)
			return;
		if (item != string.Empty)
		{
			// A shortfall opens the bank for the missing rubies instead.
			int have = PlayerItems.itemCount(PlayerItems.rubyName);
			if (have < price)
			{
				GUID.instance.notEnought(PlayerItems.rubyName, price - have, item);
				return;
			}
			PlayerItems.RemoveItem(PlayerItems.rubyName, price, gameObject, item);
		}
		ClickEvent();
	}
}
