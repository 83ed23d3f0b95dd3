// Stand-in for the social network's sign-in SDK: login signs in one local account (accountId,
// accountName) at once; friends lists the players that the game server at `server` knows (its users/
// list) but the account itself; invites and wall posts are printed, and nobody ever answers them.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;

public class SocialUser
{
	public string id;
	public string name;
	/// <summary>
	/// Path of the downloaded picture; the stand-in has none.
	/// </summary>
	public string picture = string.Empty;
}

public static class SocialSignIn
{
	public static string accountId = "100001";
	public static string accountName = "Player";
	/// <summary>
	/// Address of the server whose players are the account's friends ("" for none).
	/// </summary>
	public static string server = string.Empty;

	static SocialUser account;

	public static bool isLoggedIn
	{
		get { return account != null; }
	}

	public static SocialUser login()
	{
		account = new SocialUser();
		account.id = accountId;
		account.name = accountName;
		Console.WriteLine("[social] logged in " + account.id + " (" + account.name + ")");
		return account;
	}

	public static void logout()
	{
		account = null;
	}

	/// <summary>
	/// The account's friends; empty when not logged in or the server does not answer.
	/// </summary>
	public static List<SocialUser> friends()
	{
		List<SocialUser> list = new List<SocialUser>();
		if (account == null || string.IsNullOrEmpty(server))
			return list;
		try
		{
			using (HttpClient http = new HttpClient())
			{
				http.Timeout = TimeSpan.FromSeconds(5);
				string text = http.GetStringAsync(server + "users/").Result;
				foreach (JsonElement user in JsonDocument.Parse(text).RootElement.EnumerateArray())
				{
					SocialUser friend = new SocialUser();
					friend.id = user.GetProperty("id").GetString();
					friend.name = user.GetProperty("name").GetString();
					if (friend.id != account.id)
						list.Add(friend);
				}
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("[social] friends not loaded: " + e.Message);
		}
		return list;
	}

	public static void invite(string message)
	{
		Console.WriteLine("[social] invite friends: " + message);
	}

	public static void post(string message, string picture, string link, string linkName, string caption, string description)
	{
		Console.WriteLine("[social] post: " + message + " | " + picture + " | " + link + " | " + linkName + " | " + caption + " | " + description);
	}

	public static void postScore(int score)
	{
		Console.WriteLine("[social] score: " + score);
	}
}
