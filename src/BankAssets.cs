using System.Collections;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// The goods sold for real money: six per bank page and the goods of the special offers. Offers loaded
/// from the server may bring their own goods ("bundles").
/// </summary>
public static class BankAssets
{
	/// <summary>
	/// Appended to the "MONEY" text key that formats a price ({0} the price, {1} the OK price).
	/// </summary>
	public static string moneySuffix = string.Empty;

	public static List<virtualGood> virtualGoods = new List<virtualGood>()
	{
		new virtualGood("coins_1", "coin", "coin", 1000, "0.99", "7"),
		new virtualGood("coins_2", "coin", "coin", 2500, "1.99", "14"),
		new virtualGood("coins_3", "coin", "coin", 7000, "4.99", "35", "HIT"),
		new virtualGood("coins_4", "coin", "coin", 15000, "9.99", "70"),
		new virtualGood("coins_5", "coin", "coin", 40000, "19.99", "140", "BEST"),
		new virtualGood("coins_6", "coin", "coin", 110000, "49.99", "350"),
		new virtualGood("rubies_1", "ruby", "ruby", 10, "0.99", "7"),
		new virtualGood("rubies_2", "ruby", "ruby", 25, "1.99", "14"),
		new virtualGood("rubies_3", "ruby", "ruby", 70, "4.99", "35", "HIT"),
		new virtualGood("rubies_4", "ruby", "ruby", 150, "9.99", "70"),
		new virtualGood("rubies_5", "ruby", "ruby", 400, "19.99", "140", "BEST"),
		new virtualGood("rubies_6", "ruby", "ruby", 1100, "49.99", "350"),
		offerGood("offer_1", "offer1", 50, 5000, "4.99", "35", "9.99"),
		offerGood("offer_2", "offer2", 150, 15000, "9.99", "70", "19.99"),
	};

	/// <summary>
	/// An offer good: rubies plus coins, shown with its former price.
	/// </summary>
	static virtualGood offerGood(string pTag, string pPage, int pRubies, int pCoins, string pPrice, string pOkPrice, string pExPrice)
	{
		virtualGood good = new virtualGood(pTag, pPage, "ruby", pRubies, pPrice, pOkPrice, "HOT");
		good.item2 = "coin";
		good.count2 = pCoins.ToString();
		good.exPrice = pExPrice;
		good.bonuses = new virtualBonus[] { new virtualBonus("ruby", pRubies), new virtualBonus("coin", pCoins) };
		return good;
	}

	public static virtualGood getGood(string sku)
	{
		foreach (virtualGood good in virtualGoods)
			if (good.tag == sku)
				return good;
		return null;
	}

	/// <summary>
	/// Adds the goods of a server offer to its page, or updates goods already known. Each bundle is an
	/// object with "tag" (required), "item", "count", "item2", "count2", "price", "OkPrice", "exPrice",
	/// "icon" and "bonuses" ({item: count}; without it the good gives its own item and count).
	/// </summary>
	public static void checkNetBundle(string offerName, object bundles)
	{
		IEnumerable list = bundles as IEnumerable;
		if (list == null || bundles is string)
			return;
		foreach (object entry in list)
		{
			JsonObject data = entry as JsonObject;
			if (data == null || !data.ContainsKey("tag"))
				continue;
			string tag = data["tag"].ToString();
			virtualGood good = getGood(tag);
			if (good == null)
			{
				good = new virtualGood(tag, offerName, "ruby", 0, "0", "0");
				virtualGoods.Add(good);
			}
			if (data.ContainsKey("item")) good.item = data["item"].ToString();
			if (data.ContainsKey("count")) good.count = data["count"].ToString();
			if (data.ContainsKey("item2")) good.item2 = data["item2"].ToString();
			if (data.ContainsKey("count2")) good.count2 = data["count2"].ToString();
			if (data.ContainsKey("price")) good.price = data["price"].ToString();
			if (data.ContainsKey("OkPrice")) good.OkPrice = data["OkPrice"].ToString();
			if (data.ContainsKey("exPrice")) good.exPrice = data["exPrice"].ToString();
			if (data.ContainsKey("icon")) good.icon = data["icon"].ToString();
			JsonObject bonus = data.ContainsKey("bonuses") ? data["bonuses"] as JsonObject : null;
			if (bonus != null)
			{
				List<virtualBonus> bonusList = new List<virtualBonus>();
				foreach (KeyValuePair<string, object> b in bonus)
				{
					int bCount;
					if (int.TryParse(b.Value.ToString(), out bCount))
						bonusList.Add(new virtualBonus(b.Key, bCount));
				}
				good.bonuses = bonusList.ToArray();
			}
			else
			{
				int mainCount;
				int.TryParse(good.count, out mainCount);
				good.bonuses = new virtualBonus[] { new virtualBonus(good.item, mainCount) };
			}
		}
	}
}
