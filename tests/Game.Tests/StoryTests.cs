/*
 * Runs the game's story quests through HostRun.Run against a data folder written just before the
 * run, then checks the printed screens and the files the game saved. Farm writes the profile, the
 * items and, if one is given, the saved story state. Then joins the shop steps that buy a coop
 * with a test's own commands, and Read loads a saved file back by its key. A test can start later
 * in the quest chain by writing user_story.txt itself. Running twice on the same folder shows what
 * the first run saved.
 */
using System.IO;
using Xunit;

public class StoryTests
{
	// A farm past the tutorial (level 10) with the goods given and the story quests' saved state (null: none).
	static string Farm (string items, string story)
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":450,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		HostRun.NothingAtRandom (data);
		File.WriteAllText (Path.Combine (data, "user_items.txt"), items);
		// With story null no story file is written, and the tests show the chain then starts at
		// the coop quest.
		if (story != null)
			File.WriteAllText (Path.Combine (data, "user_story.txt"), story);
		return data;
	}

	static string Read (string data, string key)
	{
		// The key maps to the same user_<key>.txt name that Farm writes, so "story" reads
		// user_story.txt and "items" reads user_items.txt.
		return File.ReadAllText (Path.Combine (data, "user_" + key + ".txt"));
	}

	/// <summary>
	/// Row opens the quest from its row in the HUD quest list. Claim closes the story window, which
	/// pays the reward only when the quest is complete, as the tests below show.
	/// </summary>
	const string Row = "click QuestItem(Clone)";
	const string Claim = "click StoryWindow/CloseButton";
	const string CoopsText = "\"Our chickens need more room. Build a second chicken coop.\"";

	// The second coop bought in the shop, the shop closed.
	static readonly string[] BuyCoop = { "wait 2", "click ShopButton", "wait 1", "click Shop/Tabs/ANIMAL", "wait 1",
		"drag Shop/ItemsPanel/coop 580 160", "wait 1", "click ShopButton", "wait 2" };

	static string[] Then (string[] first, params string[] more)
	{
		// The result keeps first's steps ahead of more's. BuyCoop's nine steps plus three more
		// give a twelve-step array.
		string[] all = new string[first.Length + more.Length];
		first.CopyTo (all, 0);
		more.CopyTo (all, first.Length);
		return all;
	}

	[Fact]
	public void TheActiveQuestShowsInTheListAndItsWindowShowsRequestAndReward ()
	{
		// The farm already counts one coop, so the coop quest reads 1/2, with 100 and 10 as its
		// reward and OK as its button.
		string output = HostRun.Run (Farm ("[]", null), "wait 2", "screen", Row, "wait 1", "screen");
		Assert.Contains ("HUD: New NEW | Coins 0", output);
		Assert.Contains ("HUD/LeftBar/QuestList/QuestItem(Clone)", output);
		Assert.Contains ("window StoryWindow: " + CoopsText + " \"1/2\" \"100\" \"10\" \"OK\"  buttons: StoryWindow/CloseButton", output);
	}

	[Fact]
	public void DoingWhatItAsksCompletesItAndGivesTheReward ()
	{
		// Worked coins: 500 at the start, minus the coop's price, plus the 100 reward, ends at
		// 550. That puts the coop at 50 coins, and the 10 of the reward lands as experience.
		string output = HostRun.Run (Farm ("[{\"type\":\"coin\",\"count\":500}]", null), Then (BuyCoop, Row, "wait 1", "screen", Claim, "wait 1", "screen", Row, "wait 1", "screen"));
		Assert.Contains ("window StoryWindow: " + CoopsText + " \"2/2\" \"100\" \"10\" \"Get\"", output);
		Assert.Contains ("Coins 550 | Rubies 0 | Level 10 | Experience 10 / 100", output);
		// Claiming the coop quest makes the plank quest the next one shown, at 0/1.
		Assert.Contains ("window StoryWindow: \"The fence is broken. Bring me a plank.\" \"0/1\" \"50\" \"OK\"", output);
	}

	[Fact]
	public void AQuestsStateSurvivesARestart ()
	{
		string data = Farm ("[{\"type\":\"coin\",\"count\":500}]", null);
		HostRun.Run (data, Then (BuyCoop, Row, "wait 1", Claim, "wait 1", Row, "wait 1"));
		// This second run on the same folder starts from what the first run saved.
		string output = HostRun.Run (data, "wait 2", "screen", Row, "wait 1", "screen");
		Assert.Contains ("HUD: Coins 550", output);
		Assert.Contains ("window StoryWindow: \"The fence is broken. Bring me a plank.\"", output);
		// An exact match, so it pins the saved values and the key order: the claimed coop quest is
		// -1 and the later quests are 0.
		Assert.Equal ("{\"sq_coops\":-1,\"sq_seen_coops\":1,\"sq_planks\":0,\"sq_seen_planks\":1,\"sq_eggs\":0}", Read (data, "story"));
	}

	[Fact]
	public void AnUnfinishedQuestClosesWithoutReward ()
	{
		// Claiming at 1/2 only closes the window, and coins and experience stay at 0.
		string output = HostRun.Run (Farm ("[]", null), "wait 2", Row, "wait 1", Claim, "wait 1", "screen");
		Assert.DoesNotContain ("window StoryWindow", output);
		Assert.Contains ("HUD: Coins 0 | Rubies 0 | Level 10 | Experience 0 / 100", output);
	}

	[Fact]
	public void AnItemCollectedCompletesItsQuestAndIsKept ()
	{
		// A coop value of -1 marks that quest as claimed, so the plank quest is the current one.
		string data = Farm ("[{\"type\":\"icon_saw\",\"count\":1}]", "{\"sq_coops\":-1}");
		string output = HostRun.Run (data, "wait 2", "tap tree", "wait 1", "drag SeedMenu/Items/harvest 512 400", "wait 5",
			Row, "wait 1", "screen", Claim, "wait 1", "quit");
		Assert.Contains ("\"The fence is broken. Bring me a plank.\" \"1/1\" \"50\" \"Get\"", output);
		// The tree's harvest leaves no icon_saw in the items. The plank stays, since this quest
		// only counts it, and the 50 coins come from its reward.
		Assert.Equal ("[{\"type\":\"plank\",\"count\":1},{\"type\":\"coin\",\"count\":50}]", Read (data, "items"));
	}

	[Fact]
	public void ASpendingQuestTakesItsItemsWhenClaimed ()
	{
		// Both earlier quests are saved as -1, so the egg quest is current, and 5 eggs cover its
		// 3.
		string data = Farm ("[{\"type\":\"egg\",\"count\":5}]", "{\"sq_coops\":-1,\"sq_planks\":-1}");
		string output = HostRun.Run (data, "wait 2", Row, "wait 1", "screen", Claim, "wait 1", "screen");
		Assert.Contains ("\"I want to bake a cake. Give me 3 eggs.\" \"3/3\" \"2\" \"Get\"", output);
		// Everything after the last "HUD:" is the final screen, where the claimed quest no longer
		// has a row.
		Assert.DoesNotContain ("QuestItem(Clone)", output.Substring (output.LastIndexOf ("HUD:")));
		// Claiming spends 3 of the 5 eggs, leaving 2, and adds the 2-ruby reward.
		Assert.Equal ("[{\"type\":\"egg\",\"count\":2},{\"type\":\"ruby\",\"count\":2}]", Read (data, "items"));
	}

	[Fact]
	public void ASpendingQuestWhoseItemsHaveGoneGivesNothing ()
	{
		string data = Farm ("[{\"type\":\"egg\",\"count\":1}]", "{\"sq_coops\":-1,\"sq_planks\":-1,\"sq_eggs\":1}");
		string output = HostRun.Run (data, "wait 2", Row, "wait 1", Claim, "wait 1", Row, "wait 1", "screen");
		// With 1 egg the quest reads 1/3, so Claim only closes the window, and the items file
		// stays unchanged.
		Assert.Contains ("\"I want to bake a cake. Give me 3 eggs.\" \"1/3\" \"2\" \"OK\"", output);
		Assert.Contains ("Rubies 0", output);
		Assert.Equal ("[{\"type\":\"egg\",\"count\":1}]", Read (data, "items"));
	}
}
