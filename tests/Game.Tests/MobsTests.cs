/*
 * Runs the host to check visitors and land: a new player going through the tutorial to the
 * teacher's visit, buying a territory with and without enough coins, serving the teacher with
 * bread bought for rubies, and refusing her. FarmAtLevel4 starts a farm at 60 experience with the
 * given coins and 10 rubies. Tests whose screen count depends on earlier steps index the split
 * output from its end.
 */
using System.IO;
using Xunit;

public class MobsTests
{
	// A farm past the tutorial (60 experience is level 4) with these coins.
	static string FarmAtLevel4 (int coins)
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":60,\"tutstep\":0,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), "[{\"type\":\"coin\",\"count\":" + coins + "},{\"type\":\"ruby\",\"count\":10}]");
		HostRun.NothingAtRandom (data);
		return data;
	}

	[Fact]
	public void ANewPlayerGoesOnThroughTheLevelUpToTheTeachersVisitAndServesHer ()
	{
		// An empty folder is a new player, and each OkButton click moves the tutorial on to the
		// next step.
		string output = HostRun.Run (HostRun.NewDataFolder (),
			"click TraningWindow/OkButton", "wait 2", "tap garden_bed", "wait 1", "drag SeedMenu/Items/harvest 512 384", "wait 2",
			"click TraningWindow/OkButton", "wait 2", "tap garden_bed", "wait 1", "drag SeedMenu/Items/wheat 512 384", "wait 2",
			"click TraningWindow/OkButton", "wait 2", "tap bakery", "wait 1", "click TaskMenu/Current/SpeedUp", "wait 2",
			"tap bakery", "wait 2", "tap bakery", "wait 1", "drag SeedMenu/Items/batton 512 384", "wait 2",
			"click TraningWindow/OkButton", "wait 3", "click LevelUpWindow/CloseButton", "wait 2",
			"click TraningWindow/OkButton", "wait 3", "screen", "tap teacher", "wait 2", "screen",
			"click QuestWindow/SellButton", "wait 2", "screen", "wait 2", "screen");
		string[] screens = output.Split ("HUD: ");
		// With four screen commands at the end, Length - 4 is the first of them, taken before the
		// teacher is tapped.
		Assert.Contains ("\"Tap the teacher.\"", screens[screens.Length - 4]);
		Assert.Contains ("object teacher wait", screens[screens.Length - 4]);
		Assert.Contains ("window QuestWindow: \"Teacher\" \"Hello! Could you sell me some bread for the children?\" \"1 /\"", screens[screens.Length - 3]);
		// The sale leaves 121 coins and 11 rubies at level 2, with the bar at 5 of 20.
		Assert.Contains ("Coins 121 | Rubies 11 | Level 2 | Experience 5 / 20", screens[screens.Length - 2]);
		Assert.Contains ("\"She is happy! Customers bring coins and experience.\"", screens[screens.Length - 2]);
		Assert.Contains ("object teacher leave", screens[screens.Length - 1]);
	}

	[Fact]
	public void BuyingATerritoryOpensIt ()
	{
		string data = FarmAtLevel4 (150);
		string output = HostRun.Run (data, "tap SaleTab1", "wait 2", "screen", "click MessageBox/OkButton", "wait 2", "tap SaleTab2", "wait 2", "screen");
		// The land costs 100, and 150 - 100 leaves the 50 checked below.
		Assert.Contains ("window MessageBox: \"Expand the farm\" \"More room for your farm: buy this land.\" \"100\" \"Buy\"", output);
		// The next territory's tab is the one for sale now; it opens at level 8.
		Assert.Contains ("Coins 50 |", output);
		Assert.Contains ("\"This land opens at level 8.\"", output);
		// Territory 1 is saved as enabled after the purchase.
		Assert.Contains ("{\"terrainNumber\":1,\"terrainEnabled\":true}", File.ReadAllText (Path.Combine (data, "user_terrains.txt")));
	}

	[Fact]
	public void NotEnoughCoinsForATerritoryOpensNotEnoughAndLeavesItClosed ()
	{
		// 50 coins is short of the land's price of 100.
		string data = FarmAtLevel4 (50);
		string output = HostRun.Run (data, "tap SaleTab1", "wait 2", "click MessageBox/OkButton", "wait 2", "screen");
		Assert.Contains ("window NAWindow: \"Not enough\" \"You need more coins for this land.", output);
		Assert.Contains ("Coins 50 |", output);
		// The coins stay at 50 and territory 1 is still saved disabled.
		Assert.Contains ("{\"terrainNumber\":1,\"terrainEnabled\":false}", File.ReadAllText (Path.Combine (data, "user_terrains.txt")));
	}

	[Fact]
	public void WithoutTheBreadServingOffersItForRubiesWhichServesHer ()
	{
		// The 3-second wait lets the teacher arrive before she is tapped.
		string output = HostRun.Run (FarmAtLevel4 (50), "wait 3", "tap teacher", "wait 2", "click QuestWindow/SellButton", "wait 2", "screen",
			"click NAWindow/BuyButton", "wait 2", "screen");
		string[] screens = output.Split ("HUD: ");
		Assert.Contains ("window NAWindow: \"Not enough\" \"You need more goods.", screens[screens.Length - 2]);
		Assert.Contains ("object teacher wait", screens[screens.Length - 2]);
		// She pays 30 coins (50 up to 80), and the bread cost 2 rubies (10 down to 8).
		Assert.Contains ("Coins 80 | Rubies 8 |", screens[screens.Length - 1]);
		Assert.Contains ("object teacher leave", screens[screens.Length - 1]);
	}

	[Fact]
	public void RefusingTheTeacherSendsHerAwayUnpaid ()
	{
		string output = HostRun.Run (FarmAtLevel4 (50), "wait 3", "tap teacher", "wait 2", "click QuestWindow/RejectButton", "wait 2", "screen");
		// Coins and rubies are the same as at the start.
		Assert.Contains ("Coins 50 | Rubies 10 |", output);
		Assert.Contains ("object teacher leave", output);
	}
}
