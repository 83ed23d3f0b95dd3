/*
 * Tests the baker's shop, which is stored as an entity of section 0 in a given state: trading,
 * speeding up, hiring, repairing, and visits to a friend's farm. Farm writes a profile at level
 * 10, items of 1000 coins, 50 rubies and 10 batton, and the sections file with the shop's JSON.
 * AnnasFarm also sets up the friend's farm through HostRun. Most tests pass a command script to
 * HostRun.Run and search the printed screens. The double-visit test drives a HostCommands host
 * directly, sends Console output to a StringWriter to catch exceptions logged during the frames,
 * and restores it in finally.
 */
using System;
using System.IO;
using Xunit;

public class TownTests
{
	// A player past the tutorials (level 10) with goods, and the baker's shop as the section key saves it.
	static string Farm (string shop)
	{
		string data = HostRun.NewDataFolder ();
		Save (data, "profile", "{\"experience\":450,\"level\":10,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		Save (data, "items", "[{\"type\":\"coin\",\"count\":1000},{\"type\":\"ruby\",\"count\":50},{\"type\":\"batton\",\"count\":10}]");
		Save (data, "sections", "[{\"sectionNumber\":0,\"entities\":[" + shop + "]}]");
		HostRun.NothingAtRandom (data);
		return data;
	}

	// The farm with an idle shop, and Anna's farm on the game server.
	static string AnnasFarm ()
	{
		string data = Farm (Idle);
		HostRun.AnnasFarm (data);
		return data;
	}

	static void Save (string folder, string key, string text)
	{
		// CreateDirectory does nothing when the folder exists, so Save also works on a folder that
		// isn't there yet.
		Directory.CreateDirectory (folder);
		File.WriteAllText (Path.Combine (folder, "user_" + key + ".txt"), text);
	}

	const string Idle = "{\"asset\":\"baker_shop\",\"state\":\"sleep\"}";
	/// <summary>
	/// shopWorkers is a JSON string nested inside the entity's JSON, which is why it is escaped
	/// twice. It assigns fermer to Worker0.
	/// </summary>
	const string IdleWithWorker = "{\"asset\":\"baker_shop\",\"state\":\"sleep\",\"shopWorkers\":\"{\\\"Worker0\\\":\\\"fermer\\\"}\"}";

	[Fact]
	public void ATradeIsStartedSpedUpAndItsMoneyCollectedFromTheCar ()
	{
		// The speed-up takes 12 rubies (50 to 38). The sale collected from the car adds 18 coins
		// (1000 to 1018) and 3 experience, and the shop goes back to sleep.
		string output = HostRun.Run (Farm (IdleWithWorker), "tap baker_shop", "wait 1",
			"drag TownShopWindow/Goods/batton 500 534", "screen", "click TownShopWindow/StartButton", "wait 12",
			"tap baker_shop", "wait 1", "click TimerBar/SpeedUp", "wait 2", "screen", "tap baker_shop", "wait 15", "tap car", "wait 2", "screen");
		Assert.Contains ("\"All the workers are here.\" \"Farmer Joe\" \"1\" \"9\"", output);
		Assert.Contains ("object baker_shop ready", output);
		Assert.Contains ("Coins 1018 | Rubies 38 | Level 10 | Experience 3 / 100", output);
		Assert.Contains ("object baker_shop sleep", output);
	}

	[Fact]
	public void TheFarmerIsHiredFromTheFriendsPanel ()
	{
		string output = HostRun.Run (Farm (Idle), "tap baker_shop", "wait 1", "click TownShopWindow/Worker1", "wait 1", "screen",
			"click FriendsMenu/Friends/fermer", "wait 1", "screen");
		Assert.Contains ("\"Hire one more worker: the shop needs 1.\" \"Hire\"", output);
		Assert.Contains ("window FriendsMenu: \"Farmer Joe\"  buttons: FriendsMenu/Friends/fermer", output);
		Assert.Contains ("\"All the workers are here.\" \"Farmer Joe\"", output);
	}

	[Fact]
	public void AFriendsFarmIsVisitedAndThePlayerComesHome ()
	{
		string data = AnnasFarm ();
		Save (data, "Friends", "{\"stage\":\"0\",\"list\":[{\"id\":\"200002\",\"name\":\"Anna\",\"picture\":\"\",\"level\":\"10\",\"present\":\"0\"}]}");

		string visit = HostRun.Run (data, "click HUD/FriendsPanel/FriendsButton", "wait 1", "click FriendsMenu/Friends/200002", "wait 3", "screen",
			"click HUD/ShopPanel/ShopButton", "wait 3", "screen");
		// The last "HUD:" starts the screen printed after the return home. Text before it belongs
		// to the friend's farm, which has the shop ready and corn growing, and no bakery.
		int home = visit.LastIndexOf ("HUD:");
		Assert.Contains ("object baker_shop ready", visit.Substring (0, home));
		Assert.Contains ("object garden_bed corn", visit.Substring (0, home));
		Assert.DoesNotContain ("object bakery", visit.Substring (0, home));
		Assert.Contains ("object baker_shop sleep", visit.Substring (home));
		Assert.Contains ("object bakery", visit.Substring (home));
	}

	[Fact]
	public void AFriendChosenTwiceInOneFrameIsVisitedOnceAndThePlayerComesHome ()
	{
		// Start keeps the host open between separate Run calls. The finally block always closes
		// it.
		HostCommands host = HostRun.Start (AnnasFarm ());
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		try
		{
			Friend friend = new Friend ("200002", "Anna", "", 10);
			// Console is sent to the log before the two loads, so any exception written during
			// them or the next frames lands in it.
			Console.SetOut (log);
			NetworkProfile.Load (friend);
			// Both loads happen before any frame runs, which is the same as choosing the friend
			// twice in one frame.
			NetworkProfile.Load (friend);
			host.Run ("wait 3");
			// Console is put back before the asserts. The finally block puts it back too, in case
			// something throws first.
			Console.SetOut (console);
			Assert.DoesNotContain ("Exception", log.ToString ());
			string away = host.Run ("screen");
			host.Run ("click HUD/ShopPanel/ShopButton");
			host.Run ("wait 3");
			Assert.Contains ("object baker_shop ready", away);
			Assert.DoesNotContain ("object bakery", away);
			Assert.Contains ("object bakery", host.Run ("screen"));
		}
		finally
		{
			Console.SetOut (console);
			host.Close ();
		}
	}

	[Fact]
	public void StartingWithoutAWorkerOpensTheFriendsInsteadOfTrading ()
	{
		// With no worker, Start opens FriendsMenu, so the shop stays asleep and no coins or rubies
		// are spent.
		string output = HostRun.Run (Farm (Idle), "tap baker_shop", "wait 1", "drag TownShopWindow/Goods/batton 500 534",
			"click TownShopWindow/StartButton", "wait 1", "screen");
		Assert.Contains ("window FriendsMenu", output);
		Assert.Contains ("object baker_shop sleep", output);
		Assert.Contains ("Coins 1000 | Rubies 50", output);
	}

	[Fact]
	public void EachGoodsRowIsNamedByItsItemSoWheatAndCornGoOnTheShelf ()
	{
		string data = Farm (IdleWithWorker);
		Save (data, "items", "[{\"type\":\"coin\",\"count\":1000},{\"type\":\"wheat\",\"count\":10},{\"type\":\"corn\",\"count\":10}]");
		string output = HostRun.Run (data, "tap baker_shop", "wait 1", "drag TownShopWindow/Goods/wheat 500 534",
			"drag TownShopWindow/Goods/corn 500 534", "screen");
		// The goods rows are listed in this order, each named after its item.
		Assert.Contains ("TownShopWindow/Goods/batton, TownShopWindow/Goods/wheat, TownShopWindow/Goods/corn, TownShopWindow/Goods/egg", output);
		// Two slots of one each; the rows keep 0 bread, 9 wheat, 9 corn, 0 eggs; the sale pays 12 coins and 2 experience.
		Assert.Contains ("\"1\" \"1\" \"0\" \"9\" \"9\" \"0\" \"x1\" \"+\" \"-\" \"6 h\" \"12\" \"2\"", output);
	}

	[Fact]
	public void APressOnAGoodWithoutADragAfterOneListsNoMore ()
	{
		string data = Farm (IdleWithWorker);
		Save (data, "items", "[{\"type\":\"coin\",\"count\":1000},{\"type\":\"wheat\",\"count\":5}]");
		// After one wheat has been dragged, a bare click on the row adds no second slot.
		string output = HostRun.Run (data, "tap baker_shop", "wait 1", "drag TownShopWindow/Goods/wheat 500 534",
			"click TownShopWindow/Goods/wheat", "screen");
		// One slot of one wheat; the row keeps 4.
		Assert.Contains ("\"Farmer Joe\" \"1\" \"0\" \"4\" \"0\" \"0\" \"x1\"", output);
	}

	[Fact]
	public void ABrokenShopIsRepairedForItsPriceAndMaterials ()
	{
		string data = Farm ("{\"asset\":\"baker_shop\",\"state\":\"broken\"}");
		Save (data, "items", "[{\"type\":\"coin\",\"count\":1000},{\"type\":\"plank\",\"count\":1},{\"type\":\"stone\",\"count\":1}]");
		// A broken shop opens RepairWindow, and OK starts the repair.
		string output = HostRun.Run (data, "tap baker_shop", "wait 1", "screen", "click RepairWindow/OkButton", "wait 1", "screen");
		Assert.Contains ("window RepairWindow: \"Baker's shop\"", output);
		Assert.Contains ("\"Price\" \"50\" \"Repair time\" \"10:00\" \"Repair\"", output);
		// The repair price of 50 leaves 1000 − 50 = 950 coins.
		Assert.Contains ("Coins 950", output);
		Assert.Contains ("object baker_shop repair", output);
	}

	[Fact]
	public void AVisitToAFriendWhoSavedNothingOnTheServerStaysHome ()
	{
		// fermer has nothing saved on the server, so the visit ends in a "No connection" box and
		// the home farm, with its bakery, stays shown.
		string output = HostRun.Run (Farm (Idle), "click HUD/FriendsPanel/FriendsButton", "wait 1", "click FriendsMenu/Friends/fermer", "wait 3", "screen");
		Assert.Contains ("window MessageBox: \"No connection\"", output);
		Assert.Contains ("object bakery", output);
	}
}
