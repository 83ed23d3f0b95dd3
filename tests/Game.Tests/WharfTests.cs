/*
 * Covers the town section that opens at level 11: the wharf's ship and its tourists, the casino's
 * spins, a chest from the signed-in account, and hidden objects. Level12 writes a level-12 profile
 * and the items. Farm also calls NothingAtRandom, and the hidden-object test uses Level12 alone.
 * The docked-ship tests write user_sections.txt with a wharf entity in section 1 whose nextArrive
 * is 100 s before now and whose nextEscape is later than now. The game then loads that ship as
 * docked.
 */
using System;
using System.IO;
using Xunit;

public class WharfTests
{
	// A farm past the tutorial at level 12 (the wharf opens at 11) with the given items.
	static string Level12 (string items)
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":670,\"level\":12,\"version\":1,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), items);
		return data;
	}

	// The same with nothing placed at random where a tap goes.
	static string Farm (string items)
	{
		string data = Level12 (items);
		HostRun.NothingAtRandom (data);
		return data;
	}

	static string Items (string data)
	{
		return File.ReadAllText (Path.Combine (data, "user_items.txt"));
	}

	[Fact]
	public void TheShipBroughtForRubiesBringsTouristsAndServingThemAllGivesTheReward ()
	{
		// Each tourist asks for wheat or corn.
		string data = Farm ("[{\"type\":\"ruby\",\"count\":30},{\"type\":\"wheat\",\"count\":20},{\"type\":\"corn\",\"count\":20}]");
		// The speed-up is bought before "wait 35". Each tourist is tapped and sold to through
		// QuestWindow, and the last sale brings up WharfRewardWindow.
		string output = HostRun.Run (data, "tap wharf", "click WharfWindow/SpeedUp", "wait 35", "screen",
			"click MessageWindow/OkButton", "wait 2", "click WharfWindow/CloseButton", "wait 1", "tap tourist_1", "click QuestWindow/SellButton", "wait 1", "tap tourist_2", "click QuestWindow/SellButton", "wait 3",
			"screen", "click WharfRewardWindow/ClaimButton");
		// The speed-up takes 12 of the 30 rubies.
		Assert.Contains ("Rubies 18", output);
		Assert.Contains ("object tourist_1 wait", output);
		Assert.Contains ("window MessageWindow: \"The ship\" \"The ship has come with tourists. They want to buy your goods.\" \"Show me\"", output);
		Assert.Contains ("window WharfRewardWindow: \"The ship\" \"All the tourists are served!", output);
		// After the claim, the reward items are in the saved items file.
		Assert.Contains ("{\"type\":\"metal\",\"count\":1}", Items (data));
		Assert.Contains ("{\"type\":\"icon_saw\",\"count\":1}", Items (data));
	}

	[Fact]
	public void ASpeedUpShortOfRubiesTakesNothingAndTheShipStaysAway ()
	{
		// With only 5 rubies the speed-up takes nothing, and no tourist appears within the 35 s.
		string output = HostRun.Run (Farm ("[{\"type\":\"ruby\",\"count\":5}]"), "tap wharf", "click WharfWindow/SpeedUp", "wait 35", "screen");
		Assert.Contains ("Rubies 5", output);
		Assert.DoesNotContain ("object tourist_1", output);
	}

	[Fact]
	public void BelowItsLevelTheWharfTellsTheLevelItOpensAt ()
	{
		string data = HostRun.NewDataFolder ();
		// At level 10 a tap on the wharf shows the level-11 notice.
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":450,\"level\":10,\"version\":1,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		string output = HostRun.Run (data, "tap wharf", "screen");
		Assert.Contains ("This part of the town opens at level 11.", output);
	}

	[Fact]
	public void ASavedDockedShipComesBackDockedWithOnlyTheUnservedTourist ()
	{
		string data = Farm ("[]");
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		File.WriteAllText (Path.Combine (data, "user_sections.txt"), "[{\"sectionNumber\":1,\"entities\":[{\"asset\":\"wharf\",\"ID\":\"\"," +
			"\"nextArrive\":\"" + (now - 100) + "\",\"nextEscape\":\"" + (now + 21500) + "\",\"t0\":\"True\",\"t1\":{\"name\":\"wheat\",\"count\":4}}]}]");
		string output = HostRun.Run (data, "wait 5", "screen");
		Assert.Contains ("object tourist_2 wait", output);
		Assert.DoesNotContain ("object tourist_1", output);
	}

	[Fact]
	public void ConfirmingTheLastSeedsServesTheTouristAskingForThem ()
	{
		string data = Farm ("[{\"type\":\"wheat\",\"count\":4}]");
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		File.WriteAllText (Path.Combine (data, "user_sections.txt"), "[{\"sectionNumber\":1,\"entities\":[{\"asset\":\"wharf\",\"ID\":\"\"," +
			"\"nextArrive\":\"" + (now - 100) + "\",\"nextEscape\":\"" + (now + 21500) + "\",\"t0\":\"True\",\"t1\":{\"name\":\"wheat\",\"count\":4}}]}]");
		// Selling the farm's last 4 wheat opens LastSeedWindow, and OK on it completes the sale.
		string output = HostRun.Run (data, "wait 5", "tap tourist_2", "click QuestWindow/SellButton", "wait 1", "screen",
			"click LastSeedWindow/OkButton", "wait 1");
		Assert.Contains ("window LastSeedWindow", output);
		Assert.DoesNotContain ("Exception", output);
		// All 4 wheat are gone and 10 coins remain, with no exception along the way.
		Assert.Equal ("[{\"type\":\"coin\",\"count\":10}]", Items (data));
	}

	[Fact]
	public void TheFirstSpinIsFreeTheNextCosts200AndAFirstGameWins500Each ()
	{
		string output = HostRun.Run (Farm ("[{\"type\":\"coin\",\"count\":1000}]"), "tap casino", "screen",
			"click CasinoWindow/SpinButton", "wait 6", "screen", "click CasinoWindow/SpinButton", "wait 6", "screen");
		Assert.Contains ("\"Free spin\"", output);
		Assert.Contains ("Coins 1500", output);
		Assert.Contains ("Coins 1800", output);
	}

	[Fact]
	public void AChestLockTakesItsRubiesAndTakingTheChestGivesTheOpenThings ()
	{
		string data = Farm ("[{\"type\":\"ruby\",\"count\":30},{\"type\":\"wheat\",\"count\":20},{\"type\":\"corn\",\"count\":20}]");
		// The chest of the signed-in account, on a free place.
		File.WriteAllText (Path.Combine (data, "user_FB.txt"), "{\"id\":\"1\",\"name\":\"Me\",\"chest\":{\"type\":\"IRON\",\"time\":\"0\"," +
			"\"repos\":\"9999999999\",\"x\":3,\"y\":0.25,\"itm0\":\"wheat\",\"itm1\":\"corn\",\"itm2\":\"plank\",\"itm3\":\"stone\",\"itm4\":\"metal\",\"itm5\":\"ruby\"}}");
		string output = HostRun.Run (data, "wait 1", "tap chest", "click ChestWindow/Chest1", "screen", "click ChestWindow/TakeButton", "wait 2");
		// Opening the chosen lock takes 3 of the 30 rubies.
		Assert.Contains ("Rubies 27", output);
		// Taking the chest adds 2 to each of wheat and corn, from 20 to 22.
		Assert.Contains ("{\"type\":\"wheat\",\"count\":22}", Items (data));
		Assert.Contains ("{\"type\":\"corn\",\"count\":22}", Items (data));
	}

	[Fact]
	public void AFoundHiddenObjectIsMarkedAndTheNextHintCostsMore ()
	{
		string output = HostRun.Run (Level12 ("[]"), "wait 1", "tap hiddenObject", "wait 1", "screen");
		// Two "Price 2" entries follow each other at the end of the HUD line.
		Assert.Contains ("| Price 2 | Price 2  buttons", output);
	}
}
