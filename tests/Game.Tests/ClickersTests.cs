/*
 * Checks the farm's clickers, mushrooms and trees, through HostRun runs on fresh data folders.
 * Farm sets the experience and, when given, the saved clicker state in user_cq.txt. Count tallies
 * the object lines in the printed screens. Several tests run the same folder twice to see what was
 * kept.
 */
using System;
using System.IO;
using Xunit;

public class ClickersTests
{
	// A farm past the tutorial (level 5 at 100 experience, 10 at 450), with the clickers' saved state (null: none).
	static string Farm (int experience, string cq)
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":" + experience + ",\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		if (cq != null)
			File.WriteAllText (Path.Combine (data, "user_cq.txt"), cq);
		HostRun.NothingAtRandom (data);
		return data;
	}

	static int Count (string output, string text)
	{
		// Splitting at the text gives one more piece than it has matches: "a x b x" split at "x"
		// gives 3 pieces, so 2 matches.
		return output.Split (text).Length - 1;
	}

	[Fact]
	public void AMushroomTappedGivesItsDropsAndIsCounted ()
	{
		string data = Farm (100, null);
		string output = HostRun.Run (data, "wait 2", "screen", "tap mushroom", "wait 2", "screen");
		// The three mushroom lines are counted over both screens together.
		Assert.Equal (3, Count (output, "object mushroom "));
		// The "|" keeps a larger coin count that starts with 5, such as 50, from matching.
		Assert.Contains ("Coins 5 |", output);
		Assert.Contains ("Experience 1 / 50", output);
		// The saved state must now hold cc 1 and gc 2.
		Assert.Contains ("\"cc\":\"1\",\"gc\":\"2\"", File.ReadAllText (Path.Combine (data, "user_cq.txt")));
	}

	[Fact]
	public void TheMushroomsLeftComeBackAfterARestart ()
	{
		string data = Farm (100, null);
		HostRun.Run (data, "wait 2", "tap mushroom", "wait 1");
		string output = HostRun.Run (data, "wait 12", "screen");
		Assert.Equal (1, Count (output, "object mushroom "));
	}

	[Fact]
	public void AnExpiredSeriesStartsAgainFromNothing ()
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		// Both saved times are already past (10 and 5 seconds ago), so the series counts as ended
		// despite gc 10, and one mushroom grows again.
		string output = HostRun.Run (Farm (100, "{\"mushrooms\":{\"ngd\":\"" + (now - 10) + "\",\"nsd\":\"" + (now - 5) + "\",\"gc\":\"10\"}}"), "wait 2", "screen");
		Assert.Equal (1, Count (output, "object mushroom "));
	}

	[Fact]
	public void ASeriesUsedUpBringsNoMoreMushroomsWhileItLasts ()
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		// Here nsd is an hour ahead, so the used-up series still holds and no mushroom appears.
		string output = HostRun.Run (Farm (100, "{\"mushrooms\":{\"ngd\":\"" + (now - 10) + "\",\"nsd\":\"" + (now + 3600) + "\",\"gc\":\"10\"}}"), "wait 2", "screen");
		Assert.DoesNotContain ("object mushroom ", output);
	}

	[Fact]
	public void PastTheirLevelsNoMushroomsGrow ()
	{
		// At 450 experience, level 10, no mushroom grows.
		string output = HostRun.Run (Farm (450, null), "wait 2", "screen");
		Assert.DoesNotContain ("object mushroom ", output);
	}

	// A tree tapped (the camera centres on it) and its harvest entry dragged onto it.
	static readonly string[] CutTree = { "wait 2", "tap tree", "wait 1", "drag SeedMenu/Items/harvest 512 400", "wait 5", "screen" };

	[Fact]
	public void ATreeClearedWithASawGivesAPlankAndStaysGone ()
	{
		string data = Farm (450, null);
		File.WriteAllText (Path.Combine (data, "user_items.txt"), "[{\"type\":\"icon_saw\",\"count\":1}]");
		string output = HostRun.Run (data, CutTree);
		Assert.Equal (1, Count (output, "object tree "));
		// The saw is used up and the plank is the only item left.
		Assert.Equal ("[{\"type\":\"plank\",\"count\":1}]", File.ReadAllText (Path.Combine (data, "user_items.txt")));
		// A fresh run must still show only the one tree.
		Assert.Equal (1, Count (HostRun.Run (data, "wait 2", "screen"), "object tree "));
	}

	[Fact]
	public void WithoutASawATreeOpensTheNotEnoughWindow ()
	{
		string output = HostRun.Run (Farm (450, null), CutTree);
		Assert.Contains ("window NAWindow: \"Not enough\" \"You need a tool to clear this.", output);
		// Both trees stay idle.
		Assert.Equal (2, Count (output, "object tree idle"));
	}

	[Fact]
	public void WithEveryTreeClearedNoMushroomGrowsAndNothingFails ()
	{
		string data = Farm (100, null);
		// The entity list removes tree1 and tree2 through the "del" record, so the run starts with
		// no trees at all; the output must also show no mushroom and no exception.
		File.WriteAllText (Path.Combine (data, "user_entities.txt"), "[{\"asset\":\"del\",\"ids\":\"tree1,tree2,\"}]");
		string output = HostRun.Run (data, "wait 12", "screen");
		Assert.DoesNotContain ("object tree ", output);
		Assert.DoesNotContain ("object mushroom ", output);
		Assert.DoesNotContain ("Exception", output);
	}
}
