// Stand-in for the Tapjoy ad service plugin: accepts the calls, prints what it was asked and reports no
// reward (the offer wall and ads close at once, the balance is always 0, nothing can be spent).
// TapjoyViewType and ITapjoyEvent are the game's own (src/Enumerators.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TapjoyPlugin
{
	public static event Action<TapjoyViewType> viewClosed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action videoAdCompleted;

	public static void EnableLogging(bool pEnable)
	{
		Debug.Log("Tapjoy: EnableLogging(" + pEnable + ")");
	}

	public static void RequestTapjoyConnect(string pAppId, string pSecretKey)
	{
		Debug.Log("Tapjoy: RequestTapjoyConnect(" + pAppId + ")");
	}

	public static void RequestTapjoyConnect(string pAppId, string pSecretKey, Dictionary<string, string> pFlags)
	{
		Debug.Log("Tapjoy: RequestTapjoyConnect(" + pAppId + ", " + pFlags.Count + " flags)");
	}

	public static void GetFullScreenAd()
	{
		Debug.Log("Tapjoy: GetFullScreenAd()");
	}

	public static void ShowFullScreenAd()
	{
		Debug.Log("Tapjoy: ShowFullScreenAd()");
		if (viewClosed != null)
			viewClosed(TapjoyViewType.FULL_SCREEN_AD);
	}

	public static void ShowOffers()
	{
		Debug.Log("Tapjoy: ShowOffers()");
		if (viewClosed != null)
			viewClosed(TapjoyViewType.OFFERWALL);
	}

	public static void GetTapPoints()
	{
		Debug.Log("Tapjoy: GetTapPoints() -> 0");
		if (getTapPointsSucceeded != null)
			getTapPointsSucceeded(0);
	}

	/// <summary>
	/// The balance is always 0, so spending never succeeds.
	/// </summary>
	public static void SpendTapPoints(int pPoints)
	{
		Debug.Log("Tapjoy: SpendTapPoints(" + pPoints + ") refused, balance 0");
	}
}

public class TapjoyEvent
{
	readonly string name;
	readonly string parameter;
	readonly ITapjoyEvent callback;
	bool autoPresent;

	public TapjoyEvent(string pName, string pParameter, ITapjoyEvent pCallback)
	{
		name = pName;
		parameter = pParameter;
		callback = pCallback;
	}

	public void EnableAutoPresent(bool pAutoPresent)
	{
		autoPresent = pAutoPresent;
	}

	/// <summary>
	/// Sent; there is never content to show.
	/// </summary>
	public void Send()
	{
		Debug.Log("Tapjoy: event " + name + "(" + parameter + ") sent, auto present " + autoPresent + ", no content");
		if (callback != null)
			callback.SendEventSucceeded(this, false);
	}
}

/// <summary>
/// A request that event content makes to the game; this stand-in never makes one.
/// </summary>
public class TapjoyEventRequest
{
}
