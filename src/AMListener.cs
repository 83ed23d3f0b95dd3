using UnityEngine;

/// <summary>
/// Purchase listener of the Android market: asks the store's billing for a good and applies the
/// result; a paid good is credited by PlayerItems.purchase, an unpaid one is only reported.
/// </summary>
public class AMListener : MonoBehaviour
{
	public static AMListener instance;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		Billing.market.purchaseSucceeded += purchaseSucceeded;
		Billing.market.purchaseFailed += purchaseFailed;
	}

	void OnDisable()
	{
		Billing.market.purchaseSucceeded -= purchaseSucceeded;
		Billing.market.purchaseFailed -= purchaseFailed;
	}

	public void purchase(string sku)
	{
		Billing.market.purchaseProduct(sku);
	}

	void purchaseSucceeded(string sku)
	{
		PlayerItems.purchase(sku);
	}

	void purchaseFailed(string sku, string pError)
	{
		Debug.Log("purchase failed: " + sku + " " + pError);
		TapJoyInit.TJEvent(TJEvents.abandon_in_app_purchase, sku);
	}
}
