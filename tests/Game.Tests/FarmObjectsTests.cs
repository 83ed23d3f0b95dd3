/*
 * Runs the host on a prepared data folder and checks farm objects through its screen output and
 * saved files: an apple tree that is bought, harvested and cut, a dead tree loaded from a save, a
 * tree saved with more apples than places, a mine that is repaired and mined, and two decorations
 * bought. Farm writes the profile, the items and the files that keep random events away. Each test
 * then sends its commands and splits the output at "HUD: ", so s[1] onward hold one screen each
 * and s[0] holds the text before the first screen. Some tests also read user_items.txt, which the
 * host writes as it saves.
 */
using System.IO;
using Xunit;

public class FarmObjectsTests
{
	// A farm past the tutorial (level 5) with these items, and no hidden-object round on the map.
	static string Farm (string items)
	{
		// A new folder for each call, so no test sees another's saves.
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":100,\"level\":5,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), items);
		HostRun.NothingAtRandom (data);
		return data;
	}

	[Fact]
	public void ABoughtAppleTreeGivesThreeApplesThenDiesAndIsCutWithABoughtAxe ()
	{
		// 500 coins at the start and 460 after the purchase put the tree's price at 40.
		string data = Farm ("[{\"type\":\"coin\",\"count\":500},{\"type\":\"ruby\",\"count\":10}]");
		string[] s = HostRun.Run (data, "click ShopButton", "wait 1", "drag Shop/ItemsPanel/apple_tree 640 110", "wait 1",
			"click ShopButton", "screen", "wait 61", "tap 642 149", "wait 1", "drag SeedMenu/Items/harvest 512 393", "wait 1", "screen",
			"wait 60", "tap 512 393", "wait 1", "drag SeedMenu/Items/harvest 512 393", "wait 1", "screen",
			"tap apple_tree", "wait 1", "drag SeedMenu/Items/harvest 518 430", "wait 1", "screen",
			"click NAWindow/BuyButton", "wait 2", "screen").Split ("HUD: ");
		// Two apples grow on the tree; both are picked in one stroke, the third grows, and the tree dies.
		Assert.Contains ("Coins 460 | Rubies 10", s[1]);
		// Splitting at a marker gives one more piece than it has matches, so Length - 1 counts the
		// apples: 2.
		Assert.Equal (2, s[1].Split ("object apple fruit").Length - 1);
		// Level 5 starts at 100 experience, so the bar shows 4 after the first harvest and 6 after
		// the second stroke.
		Assert.Contains ("Experience 4 / 50", s[2]);
		Assert.Contains ("object apple fruit", s[2]);
		Assert.Contains ("Experience 6 / 50", s[3]);
		Assert.Contains ("object apple_tree dead", s[3]);
		// The trailing space keeps "object apple_tree" from matching, so only apple objects are
		// counted as gone.
		Assert.DoesNotContain ("object apple ", s[3]);
		// The dead tree needs an axe.
		Assert.Contains ("window NAWindow: \"Not enough\" \"You need a tool to clear this. Buy it for rubies?\" \"1\" \"Buy\" \"1\"", s[4]);
		// Buying the axe takes rubies from 10 to 9, and cutting raises experience from 6 to 7 and
		// removes the tree.
		Assert.Contains ("Rubies 9 | Level 5 | Experience 7 / 50", s[5]);
		Assert.DoesNotContain ("object apple_tree", s[5]);
		// Three apples from the harvests and a plank from the cut.
		Assert.Contains ("{\"type\":\"apple\",\"count\":3},{\"type\":\"plank\",\"count\":1}", File.ReadAllText (Path.Combine (data, "user_items.txt")));
	}

	[Fact]
	public void ASavedDeadAppleTreeIsCutAfterARestartWithAnAxeBoughtFromTheNotEnoughWindow ()
	{
		string data = Farm ("[{\"type\":\"ruby\",\"count\":10}]");
		// The tree is saved in state dead, so the state the run starts with comes from the load.
		File.WriteAllText (Path.Combine (data, "user_entities.txt"), "[{\"asset\":\"del\",\"ids\":\"\"},{\"X\":2,\"Z\":0,\"asset\":\"apple_tree\",\"ID\":\"t1\",\"state\":\"dead\"}]");
		string[] s = HostRun.Run (data, "tap apple_tree", "wait 1", "drag SeedMenu/Items/harvest 512 456", "wait 1", "screen",
			"click NAWindow/BuyButton", "wait 2", "screen").Split ("HUD: ");
		Assert.Contains ("window NAWindow: \"Not enough\" \"You need a tool to clear this. Buy it for rubies?\"", s[1]);
		// Cutting gives 1 experience from the start of level 5, and the ruby pays for the axe.
		Assert.Contains ("Rubies 9 | Level 5 | Experience 1 / 50", s[2]);
		Assert.DoesNotContain ("object apple_tree", s[2]);
	}

	[Fact]
	public void ASavedAppleTreeWithMoreApplesThanPlacesLoadsThemAll ()
	{
		string data = Farm ("[]");
		// Three apples in state fruit, each with PARENT_ID t1.
		File.WriteAllText (Path.Combine (data, "user_entities.txt"), "[{\"asset\":\"del\",\"ids\":\"\"},{\"X\":2,\"Z\":0,\"asset\":\"apple_tree\",\"ID\":\"t1\",\"state\":\"idle\"}," +
			"{\"PARENT_ID\":\"t1\",\"asset\":\"apple\",\"ID\":\"a1\",\"state\":\"fruit\"},{\"PARENT_ID\":\"t1\",\"asset\":\"apple\",\"ID\":\"a2\",\"state\":\"fruit\"},{\"PARENT_ID\":\"t1\",\"asset\":\"apple\",\"ID\":\"a3\",\"state\":\"fruit\"}]");
		// The tree has two places: the third apple finds none, and the load goes on.
		string output = HostRun.Run (data, "wait 1", "screen");
		// All three apples show, so the apple without a place does not stop the load of the
		// others.
		Assert.Equal (3, output.Split ("object apple fruit").Length - 1);
	}

	[Fact]
	public void ABoughtMineIsRepairedStartedWithABoughtPickAndYieldsStoneAndMetal ()
	{
		// The two planks are the repair materials the window asks for.
		string data = Farm ("[{\"type\":\"coin\",\"count\":500},{\"type\":\"ruby\",\"count\":10},{\"type\":\"plank\",\"count\":2}]");
		// The mine is under the CRAFT tab; the 121-second wait covers the 2:00 repair, and the
		// later 61-second wait covers the 1:00 mining.
		string[] s = HostRun.Run (data, "click ShopButton", "wait 1", "click Shop/Tabs/CRAFT", "wait 1", "drag Shop/ItemsPanel/mine 640 110", "wait 1",
			"click ShopButton", "wait 1", "tap mine", "wait 1", "screen", "click RepairWindow/OkButton", "wait 121", "tap mine", "wait 1", "screen",
			"click RepairWindow/OkButton", "wait 1", "screen", "click NAWindow/BuyButton", "wait 61", "screen", "tap mine", "wait 1", "screen").Split ("HUD: ");
		Assert.Contains ("window RepairWindow: \"Mine\" \"Repair it, then dig stone and metal.\" \"Materials needed:\" \"2\" \"Price\" \"50\" \"Time\" \"2:00\" \"Repair\"", s[1]);
		Assert.Contains ("object mine broken", s[1]);
		// 500 coins less the 50 for the repair leave 350, so the mine cost 150 to reach 300.
		Assert.Contains ("Coins 300 | Rubies 10", s[2]);
		Assert.Contains ("\"Price\" \"10\" \"Time\" \"1:00\" \"Start mining\"", s[2]);
		// No pick: the rest is sold for a ruby and the mining starts.
		Assert.Contains ("window NAWindow: \"Not enough\" \"You need more goods. Buy the missing ones for rubies?\" \"1\" \"Buy\" \"1\"", s[3]);
		Assert.Contains ("object mine ready", s[4]);
		// Starting the mine costs 10 coins (300 down to 290) and the missing pick costs 1 ruby (10
		// down to 9).
		Assert.Contains ("Coins 290 | Rubies 9 | Level 5 | Experience 3 / 50", s[5]);
		Assert.Contains ("object mine idle", s[5]);
		// The finished mining leaves 2 stone and 1 metal in the saved items.
		Assert.Contains ("{\"type\":\"stone\",\"count\":2},{\"type\":\"metal\",\"count\":1}", File.ReadAllText (Path.Combine (data, "user_items.txt")));
	}

	[Fact]
	public void TwoDecorationsOfOneTemplateAreBoughtTheSecondShortOfCoinsAndStayAfterARestart ()
	{
		// 100 coins: the 80-coin fountain leaves 20, which is 10 short of the 30-coin bench.
		string data = Farm ("[{\"type\":\"coin\",\"count\":100},{\"type\":\"ruby\",\"count\":10}]");
		string bought = HostRun.Run (data, "click ShopButton", "wait 1", "click Shop/Tabs/DECOR", "wait 1", "screen",
			"drag Shop/ItemsPanel/fountain 640 110", "wait 1", "drag Shop/ItemsPanel/bench 560 60", "wait 1", "screen",
			"click NAWindow/BuyButton", "wait 1");
		// Each entry shows name, text, count owned against its limit, and price.
		Assert.Contains ("\"Bench\" \"A place to rest.\" \"0 / 10\" \"30\" \"Fountain\" \"Makes the farm prettier.\" \"0 / 5\" \"80\"", bought);
		// The 10 missing coins are offered for 2 rubies.
		Assert.Contains ("window NAWindow: \"Not enough\" \"You need more coins. Buy the missing ones for rubies?\" \"10\" \"Buy\" \"2\"", bought);
		// A second run only loads the save, so the screen shows what the first run stored.
		string again = HostRun.Run (data, "screen");
		// 10 rubies less the 2 for the coins, with every coin spent.
		Assert.Contains ("Coins 0 | Rubies 8", again);
		Assert.Contains ("object fountain fountain at 648 155", again);
		Assert.Contains ("object bench bench at 563 99", again);
	}
}
