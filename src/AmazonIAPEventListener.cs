using UnityEngine;

/// <summary>
/// Purchase listener of the Amazon app store: asks the store's billing for a good and applies the
/// result; a paid good is credited by PlayerItems.purchase, an unpaid one is only reported.
/// </summary>
public class AmazonIAPEventListener : MonoBehaviour
{
	public static AmazonIAPEventListener instance;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		Billing.amazon.purchaseSucceeded += purchaseSucceeded;
		Billing.amazon.purchaseFailed += purchaseFailed;
	}

	void OnDisable()
	{
		Billing.amazon.purchaseSucceeded -= purchaseSucceeded;
		Billing.amazon.purchaseFailed -= purchaseFailed;
	}

	public void purchase(string sku)
	{
		Billing.amazon.purchaseProduct(sku);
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
