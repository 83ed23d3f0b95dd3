/*
 * Plays scenarios with two signed-in accounts that share one game-server folder inside the data
 * folder. Farm writes a level 10 farm for one account, with the other account as its friend, and
 * registers both names under server/users. AnnaVisitable adds Anna's saved farm under
 * server/profiles so that the player can visit it. Each test then drives a single run and checks
 * the screen dump.
 */
using System.IO;
using Xunit;

// Faults found playing two signed-in friends on one game server over a long session.
public class PlayTests6
{
	static void Save (string folder, string key, string text)
	{
		// The folder is created first because AnnaVisitable saves into a server profile folder
		// that does not exist yet.
		Directory.CreateDirectory (folder);
		File.WriteAllText (Path.Combine (folder, "user_" + key + ".txt"), text);
	}

	// A level 10 farm signed in as the given account, the other player known to the game server.
	static string Farm (string id, string name, string friendId, string friendName)
	{
		string data = HostRun.NewDataFolder ();
		Save (data, "profile", "{\"experience\":450,\"level\":10,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		Save (data, "items", "[{\"type\":\"coin\",\"count\":1000},{\"type\":\"batton\",\"count\":10}]");
		Save (data, "FB", "{\"id\":\"" + id + "\",\"name\":\"" + name + "\",\"picture\":\"\",\"level\":\"10\",\"present\":\"0\"}");
		Save (data, "Friends", "{\"stage\":\"1\",\"list\":[{\"id\":\"" + friendId + "\",\"name\":\"" + friendName + "\",\"picture\":\"\",\"level\":\"10\",\"present\":\"0\"}]}");
		HostRun.NothingAtRandom (data);
		// Both accounts must be known to the server; each id's file holds that account's display
		// name.
		Directory.CreateDirectory (Path.Combine (data, "server", "users"));
		File.WriteAllText (Path.Combine (data, "server", "users", friendId + ".txt"), friendName);
		File.WriteAllText (Path.Combine (data, "server", "users", id + ".txt"), name);
		return data;
	}

	[Fact]
	public void ASavedAccountIsTakenUpAgainAsItself ()
	{
		// Pause and resume make the game save and take the account up again before the friends
		// menu is opened.
		string output = HostRun.Run (Farm ("200002", "Anna", "100001", "Player"), "pause", "resume", "wait 1",
			"click HUD/FriendsPanel/FriendsButton", "wait 1", "screen");
		Assert.Contains ("[social] logged in 200002 (Anna)", output);
		// The friend is listed, but the player's own id is not.
		Assert.Contains ("FriendsMenu/Friends/100001", output);
		Assert.DoesNotContain ("FriendsMenu/Friends/200002", output);
	}

	[Fact]
	public void AGiftToTheShopsWorkerLogsNoError ()
	{
		string data = Farm ("100001", "Player", "200002", "Anna");
		Save (data, "sections", "[{\"sectionNumber\":0,\"entities\":[{\"asset\":\"baker_shop\",\"state\":\"sleep\",\"shopWorkers\":\"{\\\"Worker0\\\":\\\"200002\\\"}\"}]}]");
		string output = HostRun.Run (data, "tap baker_shop", "wait 1", "click TownShopWindow/Worker1/GiftButton", "wait 3", "screen");
		// 1000 saved coins plus 5 for the gift.
		Assert.Contains ("Coins 1005", output);
		Assert.DoesNotContain ("workerID is null", output);
	}

	[Fact]
	public void AVisitWhileTheTeacherWalksInLeavesHimWaitingAtHome ()
	{
		// The player visits Anna, goes home through the shop button, then waits 40 seconds; only
		// the HUD section of the last screen is checked.
		string output = HostRun.Run (AnnaVisitable (), "click HUD/FriendsPanel/FriendsButton", "wait 1", "click FriendsMenu/Friends/200002", "wait 3",
			"click HUD/ShopPanel/ShopButton", "wait 40", "screen");
		Assert.Contains ("object teacher wait", output.Substring (output.LastIndexOf ("HUD:")));
	}

	[Fact]
	public void TheFirstTapAfterComingHomeFromAVisitIsTaken ()
	{
		// This is the same trip home as the test above, but only 3 seconds pass before the first
		// tap on a bed, which must open the seed menu.
		string output = HostRun.Run (AnnaVisitable (), "click HUD/FriendsPanel/FriendsButton", "wait 1", "click FriendsMenu/Friends/200002", "wait 3",
			"click HUD/ShopPanel/ShopButton", "wait 3", "tap garden_bed", "wait 1", "screen");
		Assert.Contains ("window SeedMenu", output);
	}

	// The player's farm with Anna's saved on the game server: a field of corn, a waiting teacher, a repaired shop.
	static string AnnaVisitable ()
	{
		string data = Farm ("100001", "Player", "200002", "Anna");
		// Anna's saves go in a folder named by her id, and Save creates it.
		string anna = Path.Combine (data, "server", "profiles", "200002");
		Save (anna, "entities", "[{\"X\":0.5,\"Z\":2.5,\"asset\":\"garden_bed\",\"ID\":\"bed0\",\"state\":\"corn\",\"timer\":\"-1\"}]");
		Save (anna, "mobs", "[{\"asset\":\"teacher\",\"state\":\"wait\"}]");
		Save (anna, "profile", "{\"experience\":450,\"level\":10}");
		Save (anna, "sections", "[{\"sectionNumber\":0,\"entities\":[{\"asset\":\"baker_shop\",\"state\":\"ready\"}]}]");
		Save (anna, "terrains", "[{\"terrainNumber\":0,\"terrainEnabled\":true}]");
		Save (anna, "store", "{\"X\":4,\"Z\":1,\"asset\":\"storage\",\"ID\":\"\",\"level\":0,\"capacity\":70}");
		return data;
	}
}
