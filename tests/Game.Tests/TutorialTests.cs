/*
 * Resumes the two tutorials from saved steps and plays each to its end with long command scripts.
 * Farm writes a profile carrying tutstep and experience, the items and, if given, an entities list
 * that opens with a "del" entry followed by the caller's entities. AtTheChickens and AtTheTown are
 * the two starting points. Screens splits the whole output on "HUD: ": s[0] is everything before
 * the first printed screen, s[1] the first screen, and so on. A tutorial counts as finished when
 * the last screen has no TraningWindow and the saved profile no longer holds tutstep.
 */
using System.IO;
using Xunit;

public class TutorialTests
{
	// A farm saved at a tutorial step: the profile with the step, the items, and the entities if given.
	static string Farm (int step, int experience, string items, string entities)
	{
		string data = HostRun.NewDataFolder ();
		// tutstep is the step the tutorial resumes from. Experience sets the starting progress.
		Save (data, "profile", "{\"experience\":" + experience + ",\"tutstep\":" + step + ",\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		Save (data, "items", items);
		if (entities != null)
			Save (data, "entities", "[{\"asset\":\"del\",\"ids\":\"\"}," + entities + "]");
		return data;
	}

	static void Save (string folder, string key, string text)
	{
		// There is no CreateDirectory here. The folder comes from NewDataFolder in Farm.
		File.WriteAllText (Path.Combine (folder, "user_" + key + ".txt"), text);
	}

	// The farm after the teacher's visit (step PET_1, level 2): a bed, the bakery, the coop with two chickens
	// that have laid their eggs; the items with the corn of the first harvest.
	const string Coop = "{\"X\":0.5,\"Z\":2.5,\"asset\":\"garden_bed\",\"ID\":\"bed0\",\"state\":\"idle\"}," +
		"{\"X\":1,\"Z\":0.5,\"asset\":\"bakery\",\"ID\":\"bakery1\",\"state\":\"idle\"},{\"X\":3.5,\"Z\":3,\"asset\":\"coop\",\"ID\":\"coop1\"}," +
		"{\"X\":3.75,\"Z\":3.25,\"PARENT_ID\":\"coop1\",\"asset\":\"chicken\",\"ID\":\"chicken1\",\"state\":\"chicken\",\"timer\":\"-1\"}," +
		"{\"X\":4.25,\"Z\":3.5,\"PARENT_ID\":\"coop1\",\"asset\":\"chicken\",\"ID\":\"chicken2\",\"state\":\"chicken\",\"timer\":\"-1\"}";

	static string AtTheChickens ()
	{
		// This resumes at step 20 with 15 experience, 121 coins and the items named in the comment
		// on Coop.
		return Farm (20, 15, "[{\"type\":\"coin\",\"count\":121},{\"type\":\"ruby\",\"count\":11},{\"type\":\"corn\",\"count\":4},{\"type\":\"feed_chicken\",\"count\":6}]", Coop);
	}

	// What HELLO_2 gives when it starts at level 5, for a farm saved at that step.
	static string AtTheTown ()
	{
		return Farm (50, 100, "[{\"type\":\"coin\",\"count\":200},{\"type\":\"ruby\",\"count\":10},{\"type\":\"plank\",\"count\":1}," +
			"{\"type\":\"stone\",\"count\":1},{\"type\":\"icon_saw\",\"count\":1}]", null);
	}

	static string[] Screens (string output)
	{
		// The string overload of Split drops the separator, so each piece after s[0] starts with
		// the HUD's own text.
		return output.Split ("HUD: ");
	}

	[Fact]
	public void TheFirstTutorialGoesOnFromTheChickensToItsEnd ()
	{
		string data = AtTheChickens ();
		// The script prints nine screens, checked as s[1] to s[9] below. Each "click
		// TraningWindow/OkButton" moves past one tutorial message.
		string[] s = Screens (HostRun.Run (data, "click TraningWindow/OkButton", "wait 2",
			"tap chicken", "wait 1", "drag SeedMenu/Items/harvest 512 393", "wait 1", "screen",
			"click TraningWindow/OkButton", "wait 2", "click HUD/ShopPanel/ShopButton", "wait 2", "click Shop/Tabs/ANIMAL", "wait 1",
			"drag Shop/ItemsPanel/chicken 512 452", "wait 2", "screen",
			"click TraningWindow/OkButton", "wait 2", "tap chicken", "wait 1", "drag SeedMenu/Items/chicken 512 393", "wait 1", "screen",
			"click TraningWindow/OkButton", "wait 3", "screen", "click LevelUpWindow/CloseButton", "wait 2",
			"click TraningWindow/OkButton", "wait 2", "tap DeskBuilding", "wait 2", "click Board/Quest/SendButton", "wait 2",
			"click HUD/ShopPanel/ShopButton", "wait 2", "click Shop/Tabs/CRAFT", "wait 1", "drag Shop/ItemsPanel/food_processor 500 120", "wait 2", "screen",
			"click TraningWindow/OkButton", "wait 2", "tap food_processor", "wait 1", "click TimerBar/SpeedUp", "wait 3", "screen",
			"click LevelUpWindow/CloseButton", "wait 2", "tap food_processor", "wait 1", "drag SeedMenu/Items/feed_chicken 512 384", "wait 2",
			"click TraningWindow/OkButton", "wait 2", "click TraningWindow/OkButton", "wait 2",
			"tap hiddenObject", "wait 2", "tap hiddenObject", "wait 2", "screen", "click HUD/HOContainer/HOItem3", "wait 3",
			"click TraningWindow/OkButton", "wait 2", "screen", "click TraningWindow/OkButton", "wait 2", "screen"));
		Assert.Contains ("\"Nice eggs!\"", s[1]);
		Assert.Contains ("\"A new chicken lives on your farm.\"", s[2]);
		// Buying the chicken leaves 101 of the 121 coins, so it cost 20.
		Assert.Contains ("Coins 101 |", s[2]);
		Assert.Contains ("\"Well fed!\"", s[3]);
		Assert.Contains ("window LevelUpWindow: \"Congratulations!\" \"Level 3\"", s[4]);
		Assert.Contains ("\"It is being built.\"", s[5]);
		Assert.Contains ("object food_processor build", s[5]);
		Assert.Contains ("window LevelUpWindow: \"Congratulations!\" \"Level 4\"", s[6]);
		Assert.Contains ("\"Use a hint if you cannot find it.\"", s[7]);
		Assert.Contains ("\"That's all for now. Have fun on your farm!\"", s[8]);
		Assert.DoesNotContain ("window TraningWindow", s[9]);
		// The finished tutorial removes tutstep from the saved profile.
		Assert.DoesNotContain ("tutstep", File.ReadAllText (Path.Combine (data, "user_profile.txt")));
	}

	[Fact]
	public void TheSecondTutorialRepairsTheBakersShopAndHiresTheFarmerToItsEnd ()
	{
		string data = AtTheTown ();
		// This script prints five screens, s[1] to s[5]. The first RepairWindow is closed unused,
		// and a plank from the tree comes before the repair.
		string[] s = Screens (HostRun.Run (data, "click TraningWindow/OkButton", "wait 3", "tap baker_shop", "wait 2",
			"click RepairWindow/CloseButton", "wait 2", "click TraningWindow/OkButton", "wait 3",
			"tap tree", "wait 1", "drag SeedMenu/Items/harvest 512 433", "wait 4", "screen",
			"click TraningWindow/OkButton", "wait 3", "tap baker_shop", "wait 2", "click RepairWindow/OkButton", "wait 2",
			"tap baker_shop", "wait 2", "click TimerBar/SpeedUp", "wait 3", "screen",
			"tap baker_shop", "wait 2", "click TraningWindow/OkButton", "wait 1", "click TraningWindow/OkButton", "wait 1",
			"click TownShopWindow/Worker1", "wait 1", "click FriendsMenu/Friends/fermer", "wait 1", "screen",
			"click TraningWindow/OkButton", "wait 1", "click TraningWindow/OkButton", "wait 1",
			"drag TownShopWindow/Goods/batton 500 534", "wait 1", "click TownShopWindow/StartButton", "wait 2", "screen",
			"click TraningWindow/OkButton", "wait 2", "screen"));
		Assert.Contains ("\"Here is your plank!\"", s[1]);
		Assert.Contains ("\"The shop is repaired! Tap it.\"", s[2]);
		// From 200 coins and 10 rubies, the repair takes 50 coins and the speed-up 1 ruby.
		Assert.Contains ("Coins 150 | Rubies 9 |", s[2]);
		Assert.Contains ("\"Your shop has a seller now!\"", s[3]);
		Assert.Contains ("window TownShopWindow: \"Farmer Joe\"", s[3]);
		Assert.Contains ("\"Now you know everything. Good luck!\"", s[4]);
		Assert.Contains ("object car deliver", s[4]);
		Assert.DoesNotContain ("window TraningWindow", s[5]);
		Assert.DoesNotContain ("tutstep", File.ReadAllText (Path.Combine (data, "user_profile.txt")));
	}

	[Fact]
	public void ReachingLevel5WithTheBakersShopBrokenStartsTheSecondTutorialWithItsStarterItems ()
	{
		// Step 0 with icon_saw in the items, and no entities file.
		string data = Farm (0, 99, "[{\"type\":\"coin\",\"count\":10},{\"type\":\"ruby\",\"count\":10},{\"type\":\"icon_saw\",\"count\":1}]", null);
		HostRun.NothingAtRandom (data);
		// Today's mushrooms all picked, so that none sits on the tree.
		long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		// The two times are written relative to the clock when the test runs, one 10 s in the past
		// and one an hour ahead.
		Save (data, "cq", "{\"mushrooms\":{\"ngd\":\"" + (now - 10) + "\",\"nsd\":\"" + (now + 3600) + "\",\"gc\":\"10\"}}");
		string output = HostRun.Run (data, "tap tree", "wait 1", "drag SeedMenu/Items/harvest 512 433", "wait 3",
			"click LevelUpWindow/CloseButton", "wait 2", "screen");
		// 10 + the level's 50 + the tutorial's 100 coins; 10 + 1 + 5 rubies.
		Assert.Contains ("Coins 160 | Rubies 16 | Level 5", output);
		// The level-up starts the second tutorial at its first message.
		Assert.Contains ("window TraningWindow: \"The town needs your help.\"", output);
	}

	[Fact]
	public void DroppingTheBasketBesideTheChickensReplaysTheHint ()
	{
		string output = HostRun.Run (AtTheChickens (), "click TraningWindow/OkButton", "wait 2", "tap chicken", "wait 1",
			"drag SeedMenu/Items/harvest 100 600", "wait 1", "screen");
		Assert.Contains ("window TraningWindow: \"Drag the basket over the chicken.\"", output);
		Assert.Contains ("window SeedMenu  buttons: SeedMenu/Items/harvest", output);
	}

	[Fact]
	public void InTheShopOnlyTheTutorialsPageOpens ()
	{
		// At step 23 the tutorial asks for the animals page. Clicking CRAFT leaves the page
		// showing Garden bed, and Food processor never appears.
		string output = HostRun.Run (Farm (23, 15, "[{\"type\":\"coin\",\"count\":121}]", Coop), "click TraningWindow/OkButton", "wait 2",
			"click HUD/ShopPanel/ShopButton", "wait 2", "click Shop/Tabs/CRAFT", "wait 1", "screen");
		Assert.Contains ("window TraningWindow: \"Open the animals page.\"", output);
		Assert.Contains ("\"Garden bed\"", output);
		Assert.DoesNotContain ("\"Food processor\"", output);
	}

	[Fact]
	public void ResumingTheBuildingWithTheFoodProcessorBuiltGoesOnToTheLevelUp ()
	{
		// Step 35 with an idle food_processor added to the Coop entities, so the build step is
		// already done when the game resumes.
		string output = HostRun.Run (Farm (35, 30, "[{\"type\":\"coin\",\"count\":10}]",
			Coop + ",{\"X\":2.5,\"Z\":0.25,\"asset\":\"food_processor\",\"ID\":\"fp1\",\"state\":\"idle\"}"),
			"screen", "click TraningWindow/OkButton", "wait 3", "screen");
		Assert.Contains ("\"Welcome back! Let's go on where we stopped.\"", output);
		// The welcome-back message is followed straight away by the level 4 window.
		Assert.Contains ("window LevelUpWindow: \"Congratulations!\" \"Level 4\"", output);
	}
}
