/*
 * Checks game rules by calling the game's code directly in the test process instead of through the
 * host: text lookup, table loading, download status, saving, countdown text, weighted draws and
 * two components started by hand. Each test first sets the static state the code reads
 * (EngineLoop.ResourcesPath or DataPath, or EngineLoop.Reset) and then builds the GameObjects and
 * calls the methods the engine would call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CoreRulesTests
{
	[Fact]
	public void ATextWithoutDataGivesItsKeyAndAnUnknownLanguageKeepsTheTexts ()
	{
		// Language reads its files under EngineLoop.ResourcesPath, so the path must be set before
		// doLoad.
		EngineLoop.ResourcesPath = Path.Combine (AppContext.BaseDirectory, "Resources");
		Language.doLoad ("en");
		Assert.Equal ("OK", Language.GetValue ("LVL_CLOSE"));
		// A key with no text comes back unchanged.
		Assert.Equal ("NO_SUCH_KEY", Language.GetValue ("NO_SUCH_KEY"));
		// "xx" has no language data, so curLang stays "en" and the English texts remain loaded.
		Language.doLoad ("xx");
		Assert.Equal ("en", Language.curLang);
		Assert.Equal ("OK", Language.GetValue ("LVL_CLOSE"));
	}

	[Fact]
	public void ATableWhoseFileIsEmptyIsLeftEmptyAndTheOthersLoad ()
	{
		// A private Resources folder holding one empty file and one two-line file.
		string resources = Path.Combine (HostRun.NewDataFolder (), "Resources");
		Directory.CreateDirectory (resources);
		File.WriteAllText (Path.Combine (resources, "empty.txt"), "");
		File.WriteAllText (Path.Combine (resources, "full.txt"), "a\nb");
		EngineLoop.ResourcesPath = resources;
		Tables tables = new GameObject ("Tables").AddComponent<Tables> ();
		// Table files are named with a /Resources/ prefix and no extension, and they resolve to
		// the .txt files written above.
		tables.tables = new Table[] { new Table { name = "empty", file = "/Resources/empty" }, new Table { name = "full", file = "/Resources/full" } };
		tables.LoadTables ();
		// The empty file leaves lines null rather than an empty array, and the table after it
		// still loads, split at the newline into "a" and "b".
		Assert.Null (tables.tables[0].lines);
		Assert.Equal (new string[] { "a", "b" }, tables.tables[1].lines);
	}

	[Fact]
	public void AFileStillDownloadingIsNotReportedAsLoaded ()
	{
		EngineLoop.DataPath = HostRun.NewDataFolder ();
		Mimenia.SDK.Networking.FileLoader files = new Mimenia.SDK.Networking.FileLoader ("banners", new GameObject ("Router").AddComponent<MonoBehaviour> (), "http://127.0.0.1:9/");
		// getFile starts a request that is still running when UpdateFiles reports straight after
		// it.
		files.getFile ("banner");
		List<bool> reports = new List<bool> ();
		files.UpdateFiles (reports.Add);
		Assert.Equal (new bool[] { false }, reports);
	}

	[Fact]
	public void NothingIsSavedBeforeAFarmIsLoaded ()
	{
		string data = HostRun.NewDataFolder ();
		EngineLoop.DataPath = data;
		// With loaded false, Save's enumerator ends at its first MoveNext and writes nothing to
		// the data folder.
		Profile.loaded = false;
		IEnumerator save = Profile.Save (true, false);
		Assert.False (save.MoveNext ());
		Assert.Empty (Directory.GetFiles (data));
	}

	[Fact]
	public void CountdownsShowMinutesUnderAnHourAndHoursAbove ()
	{
		// Under an hour the format is m:ss, so 3599 gives 59:59; from 3600 it becomes h:mm:ss, and
		// a negative count shows 0:00.
		Assert.Equal ("0:05", Clocks.secToStr (5));
		Assert.Equal ("59:59", Clocks.secToStr (3599));
		Assert.Equal ("1:00:00", Clocks.secToStr (3600));
		Assert.Equal ("0:00", Clocks.secToStr (-3));
	}

	[Fact]
	public void AWeightedDrawGivesEachItemByItsWeight ()
	{
		ItemWeight first = new ItemWeight { itemName = "plank", weight = 2 };
		ItemWeight second = new ItemWeight { itemName = "saw", weight = 1 };
		List<ItemWeight> list = new List<ItemWeight> { first, second };
		int seconds = 0;
		// Weights 2 and 1 give the saw a third of the draws, about 100 of 300; the range 50 to 150
		// leaves room for chance, and an empty list gives null.
		for (int i = 0; i < 300; i++)
			if (Quests.itemWeightRandom (list) == second)
				seconds++;
		Assert.InRange (seconds, 50, 150);
		Assert.Null (Quests.itemWeightRandom (new List<ItemWeight> ()));
	}

	[Fact]
	public void TheBackgroundStartsWithoutFailingBeforeThePlayerIsThere ()
	{
		EngineLoop.Reset ();
		Player.instance = null;
		BGObjects background = new GameObject ("background").AddComponent<BGObjects> ();
		background.GameObjects = new GameObject[0];
		// Start is non-public, so reflection calls it as the engine would; the test passes when it
		// throws nothing with no player and no objects.
		typeof (BGObjects).GetMethod ("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke (background, null);
	}

	[Fact]
	public void AHiddenObjectRoundThatTimesOutSavesTheCooldownItStarts ()
	{
		EngineLoop.Reset ();
		HiddenObjectProcessor rounds = new GameObject ("rounds").AddComponent<HiddenObjectProcessor> ();
		rounds.container = new GameObject ("panel").AddComponent<HOContainer> ();
		rounds.recipes = new HORecipe[0];
		// For any Clocks.time above 0.5, 1 - time is below the current time, so the running round
		// is already past its end on the next frame.
		HiddenObjectProcessor.timeStatus = 1 - Clocks.time;
		EngineLoop.Frame (1f / 30f);
		// That frame sets a cooldown later than now, and SerializedData already holds it as a
		// quoted "time" value.
		Assert.True (HiddenObjectProcessor.timeStatus > Clocks.time);
		Assert.Contains ("\"time\":\"" + HiddenObjectProcessor.timeStatus + "\"", HiddenObjectProcessor.SerializedData);
	}
}
