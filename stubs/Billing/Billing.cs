// Stand-in for the app-store billing services (the Android market's and Amazon's in-app purchases): a
// purchase request ends at once and is reported to the listeners as not paid.
using System;

public class Billing
{
	public static readonly Billing market = new Billing("market");
	public static readonly Billing amazon = new Billing("amazon");

	public readonly string store;
	/// <summary>
	/// The product id of a paid purchase.
	/// </summary>
	public event Action<string> purchaseSucceeded;
	/// <summary>
	/// The product id and the reason of a purchase that ended unpaid.
	/// </summary>
	public event Action<string, string> purchaseFailed;

	Billing(string pStore)
	{
		store = pStore;
	}

	public void purchaseProduct(string sku)
	{
		Console.WriteLine("[billing " + store + "] purchase " + sku + ": not paid");
		if (purchaseFailed != null)
			purchaseFailed(sku, "not paid");
	}
}
