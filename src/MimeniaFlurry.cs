using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's analytics events. The parameter text of an event is a row of fragments "name=value;"
/// made by str, num and the user* helpers; log splits it back into the service's parameters.
/// </summary>
public static class MimeniaFlurry
{
	const string startKey = "flurry_start";
	const string levelKey = "flurry_level";
	const string levelStartKey = "flurry_level_start";

	public static void log(string pEvent, string pParams)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		foreach (string fragment in pParams.Split(';'))
		{
			int eq = fragment.IndexOf('=');
			if (eq > 0)
				parameters[fragment.Substring(0, eq)] = fragment.Substring(eq + 1);
		}
		FlurryAnalytics.logEvent(pEvent, parameters);
	}

	public static string str(string pName, string pValue)
	{
		return pName + "=" + pValue + ";";
	}

	public static string num(string pName, int pValue)
	{
		return str(pName, pValue.ToString());
	}

	public static string userLevel()
	{
		return num("User Level", level);
	}

	public static string userCoins()
	{
		return num("User Coins", PlayerItems.instance != null ? PlayerItems.itemCount(PlayerItems.coinName) : 0);
	}

	public static string userRubies()
	{
		return num("User Rubies", PlayerItems.instance != null ? PlayerItems.itemCount(PlayerItems.rubyName) : 0);
	}

	/// <summary>
	/// Minutes since the game was first started on this device.
	/// </summary>
	public static string totalTime()
	{
		if (!PlayerPrefs.HasKey(startKey))
			PlayerPrefs.SetString(startKey, Clocks.time.ToString());
		return num("Total Time", minutesSince(PlayerPrefs.GetString(startKey)));
	}

	/// <summary>
	/// Minutes since the player reached the current level.
	/// </summary>
	public static string levTime()
	{
		if (PlayerPrefs.GetString(levelKey) != level.ToString())
		{
			PlayerPrefs.SetString(levelKey, level.ToString());
			PlayerPrefs.SetString(levelStartKey, Clocks.time.ToString());
		}
		return num("Level Time", minutesSince(PlayerPrefs.GetString(levelStartKey)));
	}

	/// <summary>
	/// The name of a currency in the events: "Coins", "Rubies", else the item itself.
	/// </summary>
	public static string inAppName(string pItem)
	{
		if (pItem == PlayerItems.coinName)
			return "Coins";
		if (pItem == PlayerItems.rubyName)
			return "Rubies";
		return pItem;
	}

	static int level
	{
		get { return Player.instance != null ? Player.instance.level : 0; }
	}

	static int minutesSince(string pTime)
	{
		long start;
		long.TryParse(pTime, out start);
		return (int)((Clocks.time - start) / 60);
	}
}
