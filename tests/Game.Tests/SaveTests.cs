/*
 * Checks what the game writes back to its save files. Each test writes saves with Save, runs the
 * game with HostRun.Run, and reads the saved text back with Read. OnceRatedTheGameAsksNoMore runs
 * twice on one folder and edits the profile in between, so the second run starts from what the
 * first run saved.
 */
using System;
using System.IO;
using Xunit;

public class SaveTests
{
	static void Save (string folder, string key, string text)
	{
		Directory.CreateDirectory (folder);
		File.WriteAllText (Path.Combine (folder, "user_" + key + ".txt"), text);
	}

	static string Read (string folder, string key)
	{
		return File.ReadAllText (Path.Combine (folder, "user_" + key + ".txt"));
	}

	[Fact]
	public void TheRateRequestFlagOfASavedProfileSurvivesARestart ()
	{
		string data = HostRun.NewDataFolder ();
		Save (data, "profile", "{\"experience\":100,\"level\":5,\"BONUSDAY\":\"" + HostRun.Today + "\",\"version\":3,\"needLike\":1}");
		HostRun.NothingAtRandom (data);
		// A one-second run is enough for the profile to be written back, and the flag must still
		// read 1.
		HostRun.Run (data, "wait 1");
		Assert.Contains ("\"needLike\":1", Read (data, "profile"));
	}

	[Fact]
	public void OnceRatedTheGameAsksNoMore ()
	{
		// At level 6 the rate request follows the day's bonus.
		string data = HostRun.NewDataFolder ();
		string yesterday = DateTime.Now.AddDays (-1).ToString ("yyyy-MM-dd");
		Save (data, "profile", "{\"experience\":200,\"level\":6,\"BONUSDAY\":\"" + yesterday + "\"}");
		Save (data, "items", "[{\"type\":\"coin\",\"count\":100}]");
		HostRun.NothingAtRandom (data);
		// The screen is taken before OK is clicked, so the rate window appears in the dump.
		string first = HostRun.Run (data, "wait 1", "click DailyBonus/GetButton", "wait 2", "screen", "click RateWindow/OkButton", "wait 1");
		Assert.Contains ("window RateWindow", first);
		// Puts the bonus day back to yesterday so that the second run offers the bonus again;
		// every copy of today's date in the profile is replaced.
		Save (data, "profile", Read (data, "profile").Replace (HostRun.Today, yesterday));
		string next = HostRun.Run (data, "wait 1", "click DailyBonus/GetButton", "wait 2", "screen");
		// 160 is the 100 saved coins plus what both days' bonuses paid, and no rate window follows
		// the second bonus.
		Assert.Contains ("Coins 160", next);
		Assert.DoesNotContain ("window RateWindow", next);
	}

	[Fact]
	public void ASaveOnAFriendsFarmKeepsTheOwnHiddenObjectRound ()
	{
		// Signed in, with Anna as a friend; an own hidden-object round running with one find and two hints.
		string data = HostRun.NewDataFolder ();
		// Ten minutes ahead in Unix seconds, so the round is still running; the same number is
		// checked after the run.
		long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds () + 600;
		Save (data, "profile", "{\"experience\":100,\"level\":5,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		Save (data, "ho", "{\"egg\":1,\"no\":0,\"time\":\"-" + end + "\",\"hint\":2}");
		Save (data, "FB", "{\"id\":\"100001\",\"name\":\"Player\",\"picture\":\"\",\"level\":\"5\",\"present\":\"0\"}");
		Save (data, "Friends", "{\"stage\":\"1\",\"list\":[{\"id\":\"200002\",\"name\":\"Anna\",\"picture\":\"\",\"level\":\"10\",\"present\":\"0\"}]}");
		Directory.CreateDirectory (Path.Combine (data, "server", "users"));
		File.WriteAllText (Path.Combine (data, "server", "users", "200002.txt"), "Anna");
		string anna = Path.Combine (data, "server", "profiles", "200002");
		Save (anna, "profile", "{\"experience\":450,\"level\":10}");
		Save (anna, "entities", "[{\"X\":0.5,\"Z\":2.5,\"asset\":\"garden_bed\",\"ID\":\"bed0\",\"state\":\"corn\",\"timer\":\"-1\"}]");
		Save (anna, "mobs", "[{\"asset\":\"teacher\",\"state\":\"start\"}]");
		Save (anna, "sections", "[{\"sectionNumber\":0,\"entities\":[{\"asset\":\"baker_shop\",\"state\":\"ready\"}]}]");
		Save (anna, "terrains", "[{\"terrainNumber\":0,\"terrainEnabled\":true}]");
		Save (anna, "store", "{\"X\":4,\"Z\":1,\"asset\":\"storage\",\"ID\":\"\",\"level\":0,\"capacity\":70}");

		// Pause and resume save while the player is on Anna's farm, and the shop button then
		// brings the player home before the run ends.
		HostRun.Run (data, "click HUD/FriendsPanel/FriendsButton", "wait 1", "click FriendsMenu/Friends/200002", "wait 3",
			"pause", "resume", "click HUD/ShopPanel/ShopButton", "wait 3");
		// The round's time and hints must come back exactly as they were written.
		Assert.Contains ("\"time\":\"-" + end + "\",\"hint\":2", Read (data, "ho"));
	}
}
