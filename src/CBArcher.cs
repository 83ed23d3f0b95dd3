using UnityEngine;
using ChartboostSDK;

/// <summary>
/// The game's calls of the interstitial ad service.
/// </summary>
public static class CBArcher
{
	static bool listening = false;

	/// <summary>
	/// Opens the service's "more games" page (the quit window's More button).
	/// </summary>
	public static void ShowMore()
	{
		if (!listening)
		{
			Chartboost.didFailToLoadMoreApps += moreAppsFailed;
			listening = true;
		}
		Chartboost.showMoreApps("Quit");
	}

	static void moreAppsFailed(string pLocation, string pError)
	{
		Debug.Log("more games not shown at " + pLocation + ": " + pError);
	}
}
