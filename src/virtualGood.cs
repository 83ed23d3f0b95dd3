/// <summary>
/// A good sold for real money in the bank (page "coin" or "ruby") or in a special offer (page = offer
/// name). tag is the store's product id. A purchase grants the bonuses where the good has them, else its
/// own item and count; item/count and item2/count2 are what the window shows.
/// </summary>
public class virtualGood
{
	public string tag;
	public string page;
	public string item;
	public string count;
	public string item2 = string.Empty;
	public string count2 = string.Empty;
	public string price;
	public string OkPrice;
	public string exPrice = string.Empty;
	public string icon = string.Empty;
	public virtualBonus[] bonuses;

	public virtualGood(string pTag, string pPage, string pItem, int pCount, string pPrice, string pOkPrice, string pIcon = "")
	{
		tag = pTag;
		page = pPage;
		item = pItem;
		count = pCount.ToString();
		price = pPrice;
		OkPrice = pOkPrice;
		icon = pIcon;
	}
}
