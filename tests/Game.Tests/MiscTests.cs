/*
 * Runs the host on the default farm past the tutorial and checks crops, animals, quests and the
 * HUD through screen output and saved files: a fed chicken and its egg, the seed menu counts and
 * level lock, the special offer, generated quests and the experience bar. Farm sets the experience
 * and splices extra profile fields into the JSON, and each test either splits the output at "HUD:
 * " into screens or reads the files the host saved.
 */
using System.IO;
using Xunit;

public class MiscTests
{
	// A farm past the tutorial (the default farm: beds, the coop with two hungry chickens) with these
	// experience, profile fields and items.
	static string Farm (int experience, string more, string items)
	{
		string data = HostRun.NewDataFolder ();
		// more is inserted right after the experience value, so it must be empty or start with a
		// comma.
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":" + experience + more + ",\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), items);
		HostRun.NothingAtRandom (data);
		return data;
	}

	[Fact]
	public void AFedChickenLaysAnEggThatTheBasketCollects ()
	{
		string data = Farm (100, "", "[{\"type\":\"coin\",\"count\":100},{\"type\":\"feed_chicken\",\"count\":5}]");
		// The 121-second wait lets the fed chicken lay its egg.
		string[] s = HostRun.Run (data, "tap chicken", "wait 1", "drag SeedMenu/Items/chicken 512 393", "wait 1", "screen",
			"wait 121", "screen", "tap chicken", "wait 1", "drag SeedMenu/Items/harvest 512 393", "wait 1", "screen").Split ("HUD: ");
		Assert.Contains ("object chicken chicken", s[1]);
		Assert.Contains ("object chicken eggs", s[2]);
		Assert.DoesNotContain ("object chicken eggs", s[3]);
		// Level 5 starts at 100 experience, so collecting the egg adds 1.
		Assert.Contains ("Experience 1 / 50", s[3]);
		string items = File.ReadAllText (Path.Combine (data, "user_items.txt"));
		Assert.Contains ("{\"type\":\"egg\",\"count\":1}", items);
		// Feeding used one of the 5 feeds.
		Assert.Contains ("{\"type\":\"feed_chicken\",\"count\":4}", items);
	}

	[Fact]
	public void TheSeedMenuShowsEveryCountAgainAfterADrag ()
	{
		string output = HostRun.Run (Farm (100, ",\"level\":5", "[{\"type\":\"coin\",\"count\":100},{\"type\":\"wheat\",\"count\":4},{\"type\":\"corn\",\"count\":3}]"),
			"tap garden_bed", "wait 1", "drag SeedMenu/Items/wheat 512 415", "wait 1", "tap 563 449", "wait 1", "screen");
		// Sowing took wheat from 4 to 3 and corn stays at 3, while the cabbage entry shows 6 as
		// the level it opens at.
		Assert.Contains ("window SeedMenu: \"3\" \"3\" \"6\"  buttons: SeedMenu/Items/wheat, SeedMenu/Items/corn, SeedMenu/Items/cabbage", output);
	}

	[Fact]
	public void CabbageIsLockedInTheSeedMenuBelowLevel6AndSownAndHarvestedFromIt ()
	{
		string data = Farm (100, "", "[{\"type\":\"cabbage\",\"count\":3}]");
		string[] s = HostRun.Run (data, "tap garden_bed", "wait 1", "screen", "drag SeedMenu/Items/cabbage 512 415", "wait 1", "screen").Split ("HUD: ");
		// The entry shows the level it opens at instead of the seeds, and a drag sows nothing.
		Assert.Contains ("window SeedMenu: \"0\" \"0\" \"6\"  buttons: SeedMenu/Items/wheat, SeedMenu/Items/corn, SeedMenu/Items/cabbage", s[1]);
		Assert.DoesNotContain ("object garden_bed cabbage", s[2]);
		Assert.Contains ("{\"type\":\"cabbage\",\"count\":3}", File.ReadAllText (Path.Combine (data, "user_items.txt")));

		// 150 experience is the start of level 6, so the cabbage is open.
		data = Farm (150, "", "[{\"type\":\"cabbage\",\"count\":3}]");
		// The 600-second wait lets the cabbage grow before the harvest.
		s = HostRun.Run (data, "tap garden_bed", "wait 1", "screen", "drag SeedMenu/Items/cabbage 512 415", "wait 1", "screen",
			"wait 600", "tap garden_bed", "wait 1", "drag SeedMenu/Items/harvest 512 415", "wait 2", "screen").Split ("HUD: ");
		// The cabbage entry now shows the 3 seeds.
		Assert.Contains ("window SeedMenu: \"0\" \"0\" \"3\"", s[1]);
		Assert.Contains ("object garden_bed cabbage at 512 415", s[2]);
		// The harvest adds 2 experience from the start of level 6, which spans 60.
		Assert.Contains ("Level 6 | Experience 2 / 60", s[3]);
		// One seed sown and two cabbages harvested: 3 - 1 + 2 = 4.
		Assert.Contains ("{\"type\":\"cabbage\",\"count\":4}", File.ReadAllText (Path.Combine (data, "user_items.txt")));
	}

	[Fact]
	public void TheSpecialOfferStartsByItselfTenExperienceIntoLevel5 ()
	{
		string data = Farm (105, "", "[{\"type\":\"coin\",\"count\":100},{\"type\":\"wheat\",\"count\":5}]");
		// A quest for 2 wheat that pays 5 experience and 20 coins.
		File.WriteAllText (Path.Combine (data, "user_quests.txt"), "[{\"name\":\"kindergarten\",\"building\":\"kindergarten\",\"onway\":false,"
			+ "\"required\":[{\"name\":\"wheat\",\"count\":2}],\"reward\":[{\"name\":\"experience\",\"count\":5},{\"name\":\"coin\",\"count\":20}]}]");
		// Sending the quest and then tapping the returning car pays the reward: 105 + 5 = 110, ten
		// into level 5.
		string[] s = HostRun.Run (data, "screen", "tap DeskBuilding", "wait 2", "click Board/Quest/SendButton", "wait 12",
			"tap car", "wait 2", "screen").Split ("HUD: ");
		Assert.DoesNotContain ("OfferButton", s[1]);
		// "59:5" matches any remaining time from 59:50 to 59:59, while the countdown runs.
		Assert.Contains ("Text Sale! | Time 59:5", s[2]);
		Assert.Contains ("Experience 10 / 50", s[2]);
		Assert.Contains ("HUD/RightBar/OfferButton", s[2]);
		// The offer's end time is kept in PlayerPrefs.json, so a later run can find it.
		Assert.Contains ("offerTimeValidThru", File.ReadAllText (Path.Combine (data, "PlayerPrefs.json")));
	}

	[Fact]
	public void GeneratedQuestsAskForGoodsAndGiveARewardPastTheLevelsEasyQuests ()
	{
		// Three quests made at level 5 already: the next is the level's last easy one, then a normal one.
		string data = Farm (100, ",\"qgennum\":3", "[{\"type\":\"coin\",\"count\":100}]");
		HostRun.Run (data, "tap DeskBuilding", "wait 2");
		string quests = File.ReadAllText (Path.Combine (data, "user_quests.txt"));
		Assert.Contains ("\"building\":\"kindergarten\"", quests);
		Assert.Contains ("\"building\":\"school\"", quests);
		// No quest written asks for or gives a count of 0.
		Assert.DoesNotContain ("\"count\":0", quests);
	}

	[Fact]
	public void TheExperienceBarCountsFromTheStartOfTheLevel ()
	{
		// Level 4 runs from 60 to 100 experience.
		string output = HostRun.Run (Farm (75, "", "[{\"type\":\"coin\",\"count\":100}]"), "screen");
		// 75 - 60 = 15 gained in the level, out of 100 - 60 = 40.
		Assert.Contains ("Level 4 | Experience 15 / 40", output);
	}
}
