using UnityEngine;
using System;
using System.Collections;
using System.Net.Sockets;
using Mimenia.SDK.Networking;

/// <summary>
/// Client of the game's own server (ServerConfig.uServer): whether it can be reached, gifts between
/// friends, the player's name for the friends' lists and the net special offers. A failed request
/// answers its callback with an empty string, which the callers read as "no connection".
/// </summary>
public static class Onliner
{
	public static string uGifts = "gifts/";
	public static string uUsers = "users/";

	static bool online = false;
	static DateTime checkedAt = DateTime.MinValue;

	/// <summary>
	/// True while the server accepts connections; a connection is tried at most every 10 seconds,
	/// and each request's outcome updates the answer in between.
	/// </summary>
	public static bool isOnline
	{
		get
		{
			if ((DateTime.Now - checkedAt).TotalSeconds > 10)
			{
				checkedAt = DateTime.Now;
				online = reachable();
			}
			return online;
		}
	}

	static bool reachable()
	{
		try
		{
			Uri uri = new Uri(ServerConfig.uServer);
			using (TcpClient client = new TcpClient())
			{
				return client.ConnectAsync(uri.Host, uri.Port).Wait(1000) && client.Connected;
			}
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// The gifts waiting for the player's own account: a JSON array of [sender, code] or
	/// [sender, "item:count"].
	/// </summary>
	public static IEnumerator gifts(downLoadDoneHandler pDone)
	{
		WWW www = new WWW(ServerConfig.uServer + uGifts + "?id=" + Uri.EscapeDataString(WrapperBase.myAcc.FBid) + "&rand=" + Clocks.time.ToString());
		yield return www;
		while (!www.isDone && string.IsNullOrEmpty(www.error))
			yield return null;
		pDone(answer(www));
	}

	/// <summary>
	/// Sends gift pCode to a friend; the answer is "1" sent, "-1" the friend cannot take it now,
	/// another text the friend is not known. Without an own account nothing is sent: the answer is
	/// empty.
	/// </summary>
	public static IEnumerator sendGift(string pFriendID, int pCode, downLoadDoneHandler pDone)
	{
		if (WrapperBase.myAcc == null)
		{
			pDone(string.Empty);
			yield break;
		}
		WWWForm form = new WWWForm();
		form.AddField("id", WrapperBase.myAcc.FBid);
		form.AddField("to", pFriendID);
		form.AddField("code", pCode.ToString());
		WWW www = new WWW(ServerConfig.uServer + uGifts, form);
		yield return www;
		while (!www.isDone && string.IsNullOrEmpty(www.error))
			yield return null;
		pDone(answer(www));
	}

	/// <summary>
	/// Tells the server the name of a player, shown in the friends' lists.
	/// </summary>
	public static IEnumerator register(string pID, string pName)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", pID);
		form.AddField("name", pName);
		WWW www = new WWW(ServerConfig.uServer + uUsers, form);
		yield return www;
		while (!www.isDone && string.IsNullOrEmpty(www.error))
			yield return null;
		answer(www);
	}

	/// <summary>
	/// Loads the net offers and hands them to SpecialOffer.
	/// </summary>
	public static IEnumerator getSpecOffers()
	{
		WWW www = new WWW(ServerConfig.uServer + ServerConfig.uOffers + "?rand=" + Clocks.time.ToString());
		yield return www;
		while (!www.isDone && string.IsNullOrEmpty(www.error))
			yield return null;
		string text = answer(www);
		if (text != string.Empty)
			SpecialOffer.netOfferLoaded(text);
	}

	static string answer(WWW pWWW)
	{
		checkedAt = DateTime.Now;
		online = string.IsNullOrEmpty(pWWW.error);
		if (!online)
		{
			Debug.Log("server request failed: " + pWWW.error);
			return string.Empty;
		}
		return pWWW.text ?? string.Empty;
	}
}
