/*
 * Checks signing in, friends, gifts and server-saved farms against a game server kept as files
 * under the data folder's server folder. Farm sets up an unsigned level 5 farm with Anna
 * registered on the server, and SignedInFarm adds the player's account with Anna as a friend. Most
 * tests make one run with HostRun.Run, then read the saves with Read or read the server files
 * directly. NewDeviceOfAServerFarm first runs another farm to put its saves on the server, and one
 * test drives a host started by HostRun.Start.
 */
using System;
using System.IO;
using Xunit;

public class SocialTests
{
	// A farm past the tutorial (level 5) with 100 coins, nothing at random, and Anna known to the game
	// server; bonusDay is the day of the last daily bonus taken.
	static string Farm (string bonusDay)
	{
		string data = HostRun.NewDataFolder ();
		Save (data, "profile", "{\"experience\":100,\"level\":5,\"BONUSDAY\":\"" + bonusDay + "\"}");
		Save (data, "items", "[{\"type\":\"coin\",\"count\":100}]");
		HostRun.NothingAtRandom (data);
		Directory.CreateDirectory (Path.Combine (data, "server", "users"));
		// Anna's file under server/users holds her display name, which makes her id known to the
		// server.
		File.WriteAllText (Path.Combine (data, "server", "users", "200002.txt"), "Anna");
		return data;
	}

	// The same farm signed in as the stand-in's account, with Anna as a friend.
	static string SignedInFarm ()
	{
		string data = Farm (HostRun.Today);
		Save (data, "FB", "{\"id\":\"100001\",\"name\":\"Player\",\"picture\":\"\",\"level\":\"5\",\"present\":\"0\"}");
		Save (data, "Friends", "{\"stage\":\"1\",\"list\":[{\"id\":\"200002\",\"name\":\"Anna\",\"picture\":\"\",\"level\":\"10\",\"present\":\"0\"}]}");
		return data;
	}

	static void Save (string folder, string key, string text)
	{
		// Save also writes into server profile folders, so it creates the folder first.
		Directory.CreateDirectory (folder);
		File.WriteAllText (Path.Combine (folder, "user_" + key + ".txt"), text);
	}

	static string Read (string folder, string key)
	{
		return File.ReadAllText (Path.Combine (folder, "user_" + key + ".txt"));
	}

	[Fact]
	public void SigningInMakesTheServersPlayersFriendsAndSendsTheFarmThere ()
	{
		string data = Farm (HostRun.Today);
		// Sign-in goes through the settings window, and the friends menu is checked three seconds
		// later.
		string output = HostRun.Run (data, "click HUD/RightBar/SettingsButton", "wait 1", "click SettingsWindow/FBButton", "wait 3",
			"click HUD/FriendsPanel/FriendsButton", "wait 1", "screen");
		Assert.Contains ("window FriendsMenu: \"Farmer Joe\" \"Anna\"", output);
		Assert.Contains ("\"id\":\"100001\"", Read (data, "FB"));
		// The farm's 100 coins must now be on the server, in the account's profile folder.
		Assert.Contains ("\"count\":100", Read (Path.Combine (data, "server", "profiles", "100001"), "items"));
	}

	[Fact]
	public void APresentIsTakenFromTheMailbox ()
	{
		string data = Farm (HostRun.Today);
		Save (data, "gift", "[{\"code\":1,\"name\":\"coin\",\"mul\":2,\"add\":10,\"uid\":\"200002\"}]");
		string output = HostRun.Run (data, "wait 1", "screen", "tap mailbox", "wait 1", "click Presents/Items/Present(Clone)/TakeButton", "wait 2", "screen");
		Assert.Contains ("object mailbox full", output);
		// Without an account the gift counts by the player's level: 2 * 5 + 10.
		Assert.Contains ("Coins 120", output);
		Assert.Contains ("object mailbox empty", output);
		// Taking the only gift leaves the save empty.
		Assert.Equal ("", Read (data, "gift"));
	}

	[Fact]
	public void TheDailyBonusIsClaimedAndSaved ()
	{
		string data = Farm (DateTime.Now.AddDays (-1).ToString ("yyyy-MM-dd"));
		string output = HostRun.Run (data, "wait 1", "click DailyBonus/GetButton", "wait 2", "screen");
		Assert.Contains ("Coins 120", output);
		Assert.DoesNotContain ("window DailyBonus", output);
		// The profile keeps today's date and counts the first bonus day.
		Assert.Contains ("\"BONUSDAY\":\"" + HostRun.Today + "\",\"BONUSDAYNO\":1", Read (data, "profile"));
	}

	[Fact]
	public void AFriendsGiftArrivesInTheMailbox ()
	{
		string data = SignedInFarm ();
		Directory.CreateDirectory (Path.Combine (data, "server", "gifts"));
		// A tab-separated line starting with the sender's id, in a file named by the receiver's
		// id, 100001.
		File.WriteAllText (Path.Combine (data, "server", "gifts", "100001.txt"), "200002\t2\n");
		string output = HostRun.Run (data, "wait 3", "screen", "tap mailbox", "wait 1", "screen",
			"click Presents/Items/Present(Clone)/TakeButton", "wait 2");
		Assert.Contains ("object mailbox full", output);
		Assert.Contains ("window Presents: \"Presents from your friends\" \"Anna\" \"Take\"", output);
		// Wheat: 0.5 * level 5 + 2.
		Assert.Contains ("{\"type\":\"wheat\",\"count\":4}", Read (data, "items"));
	}

	[Fact]
	public void AGiftIsSentToAFriendWorkingInTheShop ()
	{
		string data = SignedInFarm ();
		Save (data, "sections", "[{\"sectionNumber\":0,\"entities\":[{\"asset\":\"baker_shop\",\"state\":\"sleep\",\"shopWorkers\":\"{\\\"Worker0\\\":\\\"200002\\\"}\"}]}]");
		string output = HostRun.Run (data, "tap baker_shop", "wait 1", "click TownShopWindow/Worker1/GiftButton", "wait 3", "screen");
		// 100 coins plus 5 for the gift.
		Assert.Contains ("Coins 105", output);
		// The match stops at the tens of seconds, so a few seconds of run time do not break it.
		Assert.Contains ("\"Anna\" \"11:59:5", output);
		// The gift file is named by Anna's id and holds the sender's id as one line.
		Assert.Equal ("100001\t1\n", File.ReadAllText (Path.Combine (data, "server", "gifts", "200002.txt")));
	}

	[Fact]
	public void TheFriendsQuestRewardsLoggingInOnce ()
	{
		string data = Farm (HostRun.Today);
		string output = HostRun.Run (data, "click HUD/RightBar/FBQuestButton", "wait 1", "click FBQuestWindow/Quest1", "wait 3", "screen",
			"click FBQuestWindow/Quest1", "wait 1", "screen");
		Assert.Contains ("window FBQuestWindow: \"Farm with friends\" \"Log in\" \"Like our page\" \"+5 rubies\"", output);
		// The reward comes only once: a second click on the same quest must not bring the rubies
		// to 10.
		Assert.DoesNotContain ("Rubies 10", output);
		// The farm has no rubies saved, so 5 rubies is one reward.
		Assert.Contains ("Rubies 5", output.Substring (output.LastIndexOf ("HUD:")));
		Assert.Contains ("\"stage\":\"1\"", Read (data, "Friends"));
		Assert.Contains ("\"id\":\"100001\"", Read (data, "FB"));
	}

	[Fact]
	public void ASignedInPlayersLevelUpGivesOneMoreRubyAndIsPosted ()
	{
		string data = SignedInFarm ();
		// 149 experience plus the gift's 5 reaches level 6, whose reward window is checked.
		Save (data, "profile", "{\"experience\":149,\"level\":5,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		Save (data, "gift", "[{\"name\":\"experience\",\"add\":5,\"uid\":\"200002\"}]");
		string output = HostRun.Run (data, "tap mailbox", "wait 1", "click Presents/Items/Present(Clone)/TakeButton", "wait 3", "screen",
			"click LevelUpWindow/CloseButton", "wait 2");
		Assert.Contains ("\"Level 6\" \"Your reward:\" \"+60\" \"+2\"", output);
		// For this signed-in player, the window offers Share next to Close.
		Assert.Contains ("buttons: LevelUpWindow/Share, LevelUpWindow/CloseButton", output);
		Assert.Contains ("[social] post: I have reached level 6 on my farm!", output);
	}

	// A new device's farm (level 5, 100 coins) whose game server keeps the account's farm sent from
	// another device: 777 coins at level 10.
	static string NewDeviceOfAServerFarm ()
	{
		// This first farm signs in with its 777 coins at level 10, which sends it to the server
		// under 100001.
		string other = Farm (HostRun.Today);
		Save (other, "items", "[{\"type\":\"coin\",\"count\":777}]");
		Save (other, "profile", "{\"experience\":450,\"level\":10,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		HostRun.Run (other, "click HUD/RightBar/SettingsButton", "wait 1", "click SettingsWindow/FBButton", "wait 3");
		string data = Farm (HostRun.Today);
		// Copies each saved file of that account into the new farm's server folder:
		// "user_items.txt" loses its extension and the 5 characters of "user_", giving "items",
		// and Save adds both back.
		foreach (string file in Directory.GetFiles (Path.Combine (other, "server", "profiles", "100001")))
			Save (Path.Combine (data, "server", "profiles", "100001"), Path.GetFileNameWithoutExtension (file).Substring (5), File.ReadAllText (file));
		return data;
	}

	[Fact]
	public void AFirstLoginOffersTheFarmSavedOnTheServer ()
	{
		string data = NewDeviceOfAServerFarm ();
		string output = HostRun.Run (data, "click HUD/RightBar/SettingsButton", "wait 1", "click SettingsWindow/FBButton", "wait 3", "screen",
			"click RateWindow/OkButton", "wait 20", "screen");
		Assert.Contains ("window RateWindow: \"A farm of yours is saved on the server. Load it instead of this one?\" \"Load\"", output);
		Assert.Contains ("Coins 777 | Rubies 0 | Level 10", output.Substring (output.LastIndexOf ("HUD:")));
	}

	[Fact]
	public void LoadingAFarmTheServerHasNoAddressForKeepsThisFarmAndSaysSo ()
	{
		// Start keeps the game running, so the test can call into it between commands.
		HostCommands host = HostRun.Start (SignedInFarm ());
		try
		{
			// 300003 has no file under server/users.
			NetworkProfile.loadMyProfile (new Friend ("300003", "Nobody", "", 1));
			host.Run ("wait 3");
			string screen = host.Run ("screen");
			Assert.Contains ("\"No connection\" \"The game could not reach the server. Your farm is kept on this device.\"", screen);
			Assert.Contains ("Coins 100", screen);
			// The farm on the device stays as it was, with 100 coins and its bakery.
			Assert.Contains ("object bakery", screen);
		}
		finally
		{
			// Closes the game even when an assertion fails.
			host.Close ();
		}
	}

	[Fact]
	public void NothingIsSentOverTheServersFarmBeforeThePlayerHasChosen ()
	{
		// A pause and a quit while the offer is open, then a pause in the next run.
		string data = NewDeviceOfAServerFarm ();
		string output = HostRun.Run (data, "click HUD/RightBar/SettingsButton", "wait 1", "click SettingsWindow/FBButton", "wait 3", "screen",
			"pause", "resume", "wait 1");
		// A second run on the same folder pauses again, still with no choice made.
		HostRun.Run (data, "pause", "resume", "wait 1");
		Assert.Contains ("window RateWindow: \"A farm of yours is saved on the server. Load it instead of this one?\"", output);
		// The server's copy still has 777 coins, so neither run's save overwrote it.
		Assert.Contains ("\"count\":777", Read (Path.Combine (data, "server", "profiles", "100001"), "items"));
	}

	[Fact]
	public void AHelpClickOnAFriendsFarmDropsCoinsAndUsesOneOfTheDaysClicks ()
	{
		string data = SignedInFarm ();
		HostRun.AnnasFarm (data);

		string output = HostRun.Run (data, "click HUD/FriendsPanel/FriendsButton", "wait 1", "click FriendsMenu/Friends/200002", "wait 3", "screen",
			"tap garden_bed", "wait 1", "tap garden_bed", "wait 2", "tap garden_bed", "wait 2", "screen");
		// Five clicks are left for the day before the first tap.
		Assert.Contains ("HUD: Count 5 | Coins 100", output);
		// One click only: the bed's help mark is gone after it.
		Assert.Contains ("HUD: Count 4 | Coins 10", output.Substring (output.LastIndexOf ("HUD:")));
		// The day's used click is saved with the friend.
		Assert.Contains ("\"clicks\":\"1\"", Read (data, "Friends"));
	}

	[Fact]
	public void BackFromAFriendsFarmTheOwnBedUnderWhereHerChestStoodIsSown ()
	{
		// Anna's chest stands where the own first bed is; the own baker's shop is mended (no tutorial).
		string data = SignedInFarm ();
		HostRun.AnnasFarm (data);
		// Anna's chest at 0.5, 2.5 stands on the spot of the player's first bed.
		Save (data, "Friends", "{\"stage\":\"1\",\"list\":[{\"id\":\"200002\",\"name\":\"Anna\",\"picture\":\"\",\"level\":\"10\",\"present\":\"0\"," +
			"\"chest\":{\"type\":\"IRON\",\"time\":\"0\",\"repos\":\"9999999999\",\"x\":0.5,\"y\":2.5}}]}");
		Save (data, "sections", "[{\"sectionNumber\":0,\"entities\":[{\"asset\":\"baker_shop\",\"state\":\"sleep\"}]}]");
		Save (data, "items", "[{\"type\":\"coin\",\"count\":100},{\"type\":\"wheat\",\"count\":5}]");
		string output = HostRun.Run (data, "click HUD/FriendsPanel/FriendsButton", "wait 1", "click FriendsMenu/Friends/200002", "wait 3",
			"click HUD/ShopPanel/ShopButton", "wait 3", "tap garden_bed", "wait 1", "drag SeedMenu/Items/wheat 512 415", "wait 1", "screen");
		// The own bed is sown, not blocked by the spot where the chest stood.
		Assert.Contains ("object garden_bed wheat at 512 415", output);
	}
}
