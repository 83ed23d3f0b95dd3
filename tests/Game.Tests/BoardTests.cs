/*
 * Plays the farm through HostRun and checks the text it prints (screens, windows, object states)
 * and the files it saves. Farm builds each test a fresh data folder with a profile, items and the
 * one kindergarten quest, then passes it to HostRun.NothingAtRandom. Most tests run a list of
 * commands with HostRun.Run, and some run the same folder again to see what was kept. Tests that
 * need the game objects between commands use HostRun.Start instead and must Close the host in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class BoardTests
{
	/// <summary>
	/// One quest at the kindergarten, not on its way, that asks for 2 wheat and rewards 5
	/// experience and 20 coins.
	/// </summary>
	const string Quest = "[{\"name\":\"kindergarten\",\"building\":\"kindergarten\",\"onway\":false,"
		+ "\"required\":[{\"name\":\"wheat\",\"count\":2}],\"reward\":[{\"name\":\"experience\",\"count\":5},{\"name\":\"coin\",\"count\":20}]}]";

	// A farm past the tutorial (level 5), with no hidden-object round on the map; bonusDay is the day of
	// the last daily bonus taken.
	static string Farm (int wheat, string bonusDay)
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":100,\"level\":5,\"BONUSDAY\":\"" + bonusDay + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), "[{\"type\":\"coin\",\"count\":100},{\"type\":\"wheat\",\"count\":" + wheat + "}]");
		File.WriteAllText (Path.Combine (data, "user_quests.txt"), Quest);
		HostRun.NothingAtRandom (data);
		return data;
	}

	[Fact]
	public void TheCarTakesTheChosenQuestsGoodsAndBringsTheReward ()
	{
		string output = HostRun.Run (Farm (5, HostRun.Today), "tap DeskBuilding", "wait 2", "screen",
			"click Board/Quest/SendButton", "wait 12", "screen", "tap car", "wait 2", "screen");
		// The board lists the owned and asked wheat as "5/2", then the two rewards, 5 and 20.
		Assert.Contains ("window Board: \"Kindergarten\" \"5/2\" \"5\" \"20\" \"Send\"", output);
		Assert.Contains ("object car return", output);
		// The 100 coins from user_items plus the 20 coin reward give 120.
		Assert.Contains ("Coins 120 | Rubies 0 | Level 5 | Experience 5 / 50", output);
	}

	[Fact]
	public void EscapeOpensTheQuitWindowWhoseButtonsStayAndQuit ()
	{
		string output = HostRun.Run (Farm (0, HostRun.Today), "key Escape", "wait 1", "screen",
			"click QuitWindow/StayButton", "wait 1", "screen", "key Escape", "wait 1", "click QuitWindow/QuitButton");
		Assert.Contains ("window QuitWindow: \"Do you really want to leave the farm?\" \"Stay\" \"More games\" \"Quit\"", output);
		// Splitting at each "HUD:" leaves the text before the first screen in piece 0, so piece 2
		// holds the second screen, taken after Stay was clicked; this works as long as every
		// screen prints "HUD:".
		string[] screens = output.Split ("HUD:");
		Assert.DoesNotContain ("window QuitWindow", screens[2]);
		// The second Escape reopens the window, and its Quit button must reach Application.Quit.
		Assert.Contains ("Application.Quit", output);
	}

	[Fact]
	public void EscapeHeldDownOpensTheQuitWindowAndLeavesItOpen ()
	{
		// The back key held for a second and a half, as a slow press does.
		HostCommands host = HostRun.Start (Farm (0, HostRun.Today));
		// The finally block closes the host whether or not the assertion passes.
		try
		{
			// The key stays down through the whole 1.5 wait and is released before the screen is
			// taken, so the window must still be open after a long press.
			UnityEngine.Input.SetKey (UnityEngine.KeyCode.Escape, true);
			host.Run ("wait 1.5");
			UnityEngine.Input.SetKey (UnityEngine.KeyCode.Escape, false);
			Assert.Contains ("window QuitWindow", host.Run ("screen"));
		}
		finally
		{
			host.Close ();
		}
	}

	[Fact]
	public void ANewQuestAsksForEachOfItsItemsOnce ()
	{
		// Easy quests at the kindergarten for a player with much wheat and no corn; its goods are set
		// here, since the quest table of an earlier start in this process is still loaded.
		HostCommands host = HostRun.Start (Farm (500, HostRun.Today));
		try
		{
			// With two goods, wheat and corn, a quest that wants more than one item has to take
			// each of them once.
			QuestTable.buildings["kindergarten"] = new List<ItemQuestType> { new ItemQuestType { itemName = "wheat", expReward = 1, coinReward = 3 },
				new ItemQuestType { itemName = "corn", expReward = 1, coinReward = 4 } };
			// The level is 5, from the profile that Farm writes.
			ExperienceType level = PlayerExperience.instance.types[Player.instance.level];
			for (int i = 0; i < 40; i++)
			{
				// This is reset before every call, so each of the 40 quests starts from the same
				// count, just past the level's premade and tutorial quests.
				Player.instance.questGenNum = level.premadeQuests.Length + level.tutorialQuests;
				List<string> names = Quests.makeNewQuest ("kindergarten").requiredItems.ConvertAll (q => q.itemName);
				// A repeated name fails here: for example, wheat, wheat gives 1 distinct name
				// against 2 names.
				Assert.Equal (names.Distinct ().Count (), names.Count);
			}
		}
		finally
		{
			host.Close ();
		}
	}

	[Fact]
	public void TheSettingsSwitchesTurnSoundAndMusicOff ()
	{
		string output = HostRun.Run (Farm (0, HostRun.Today), "click HUD/RightBar/SettingsButton", "wait 1", "screen",
			"click SettingsWindow/SoundButton", "click SettingsWindow/MusicButton", "screen");
		Assert.Contains ("window SettingsWindow: \"Settings\" \"Sound\" \"Music\" \"Close\"", output);
		// After both switches are clicked, each label gets its "is off" text.
		Assert.Contains ("window SettingsWindow: \"Settings\" \"Sound\" \"Sound is off\" \"Music\" \"Music is off\" \"Close\"", output);
	}

	[Fact]
	public void SoundAndMusicSwitchedOffStayOffAfterARestartTillSwitchedOn ()
	{
		string data = Farm (0, HostRun.Today);
		// Three runs share one folder: the first turns both off, the second shows them off and
		// turns sound back on, and the third must show only music off.
		HostRun.Run (data, "click HUD/RightBar/SettingsButton", "wait 1", "click SettingsWindow/SoundButton", "click SettingsWindow/MusicButton");
		string output = HostRun.Run (data, "click HUD/RightBar/SettingsButton", "wait 1", "screen", "click SettingsWindow/SoundButton");
		output += HostRun.Run (data, "click HUD/RightBar/SettingsButton", "wait 1", "screen");
		Assert.Contains ("window SettingsWindow: \"Settings\" \"Sound\" \"Sound is off\" \"Music\" \"Music is off\" \"Close\"", output);
		Assert.Contains ("window SettingsWindow: \"Settings\" \"Sound\" \"Music\" \"Music is off\" \"Close\"", output);
	}

	[Fact]
	public void TheLanguageListKeepsTheTextsForALanguageWithoutThemAndSwitchesToRussianForGood ()
	{
		string data = Farm (0, HostRun.Today);
		// One click on LanguageList must report no texts for jap and leave the bakery menu in
		// English; three more clicks must show Russian beside Close and the menu in Russian.
		string output = HostRun.Run (data, "click HUD/RightBar/SettingsButton", "wait 1", "click SettingsWindow/LanguageList",
			"click SettingsWindow/CloseButton", "wait 1", "tap bakery", "wait 1", "screen", "tap 100 600", "wait 1",
			"click HUD/RightBar/SettingsButton", "wait 1", "click SettingsWindow/LanguageList", "click SettingsWindow/LanguageList",
			"click SettingsWindow/LanguageList", "screen", "click SettingsWindow/CloseButton", "wait 1", "tap bakery", "wait 1", "screen");
		Assert.Contains ("no texts for language jap", output);
		Assert.Contains ("window TaskMenu: \"Bakery\"", output);
		Assert.Contains ("\"Close\" \"Russian\"", output);
		Assert.Contains ("window TaskMenu: \"Пекарня\"", output);

		// A new run on the same folder must start in Russian and keep Russian shown in the
		// settings.
		string next = HostRun.Run (data, "tap bakery", "wait 1", "screen", "tap 100 600", "wait 1",
			"click HUD/RightBar/SettingsButton", "wait 1", "screen");
		Assert.Contains ("window TaskMenu: \"Пекарня\"", next);
		Assert.Contains ("\"Close\" \"Russian\"", next);
	}

	[Fact]
	public void WithoutTheGoodsTheSendButtonOffersToBuyThemAndTheCarStays ()
	{
		// One wheat is short of the 2 the quest asks for, so Send opens the not-enough window and
		// the car stays idle.
		string output = HostRun.Run (Farm (1, HostRun.Today), "tap DeskBuilding", "wait 2", "click Board/Quest/SendButton", "wait 2", "screen");
		Assert.Contains ("window NAWindow: \"Not enough\"", output);
		Assert.Contains ("object car idle", output);
	}

	[Fact]
	public void ACarOnItsWayIsBackWithTheRewardInTheNextRun ()
	{
		string data = Farm (5, HostRun.Today);
		// The run ends 3 seconds after Send, with the car still on its way, so the saved quest
		// must be marked onway.
		HostRun.Run (data, "tap DeskBuilding", "wait 2", "click Board/Quest/SendButton", "wait 3");
		Assert.Contains ("\"onway\":true", File.ReadAllText (Path.Combine (data, "user_quests.txt")));
		// The next run restores the car on its way, and tapping it brings back the 20 coins, for
		// 120.
		string output = HostRun.Run (data, "screen", "tap car", "wait 2", "screen");
		Assert.Contains ("object car return", output);
		Assert.Contains ("Coins 120", output);
	}

	[Fact]
	public void TheDailyBonusShowsOncePerDay ()
	{
		// Yesterday is written in the yyyy-MM-dd form that BONUSDAY holds; a day other than today
		// shows the bonus, and today's date does not.
		string yesterday = DateTime.Now.AddDays (-1).ToString ("yyyy-MM-dd");
		Assert.Contains ("window DailyBonus: \"Daily bonus\"", HostRun.Run (Farm (0, yesterday), "wait 1", "screen"));
		Assert.DoesNotContain ("window DailyBonus", HostRun.Run (Farm (0, HostRun.Today), "wait 1", "screen"));
	}
}
