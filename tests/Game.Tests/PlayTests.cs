/*
 * Runs the host to check tutorial and hint rules: a second run at the first tutorial step must not
 * give a harvest again, a hint must cost the rubies its button shows, and a save at the last
 * feeding step must go on to build the food processor.
 */
using System.IO;
using Xunit;

public class PlayTests
{
	[Fact]
	public void ASecondRunAtTheFirstTutorialStepGivesNoHarvestAgain ()
	{
		string data = HostRun.NewDataFolder ();
		// The first run on an empty folder writes the starting items; the second run must leave
		// that file unchanged.
		HostRun.Run (data, "wait 1");
		string items = File.ReadAllText (Path.Combine (data, "user_items.txt"));
		string output = HostRun.Run (data, "wait 1", "screen");
		Assert.Contains ("Experience 0 / 10", output);
		Assert.Equal (items, File.ReadAllText (Path.Combine (data, "user_items.txt")));
	}

	[Fact]
	public void AHintCostsTheRubiesItsButtonShows ()
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":60,\"tutstep\":0,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), "[{\"type\":\"coin\",\"count\":50},{\"type\":\"ruby\",\"count\":10}]");
		// A round running, two hints bought: the next costs 3.
		File.WriteAllText (Path.Combine (data, "user_ho.txt"), "{\"no\":0,\"time\":\"-9999999999\",\"hint\":2}");
		string output = HostRun.Run (data, "screen", "click HUD/HOContainer/HOItem1", "wait 3", "screen");
		string[] s = output.Split ("HUD: ");
		// The first screen shows a price of 3, and the click takes rubies from 10 to 7.
		Assert.Contains ("| Price 3 |", s[1]);
		Assert.Contains ("Rubies 7 |", s[2]);
	}

	[Fact]
	public void ASaveAtTheLastFeedingStepGoesOnToBuildTheFoodProcessorAtLevel2 ()
	{
		string data = HostRun.NewDataFolder ();
		// Saved at FEED_3 ("Well fed!"), still level 2: the building steps come next.
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":15,\"tutstep\":29,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), "[{\"type\":\"coin\",\"count\":101},{\"type\":\"ruby\",\"count\":11}]");
		// The shop is reached through the HUD's shop panel, and the food processor is under the
		// CRAFT tab.
		string output = HostRun.Run (data, "click TraningWindow/OkButton", "wait 2", "click HUD/ShopPanel/ShopButton", "wait 1",
			"click Shop/Tabs/CRAFT", "wait 1", "drag Shop/ItemsPanel/food_processor 500 120", "wait 2", "click NAWindow/BuyButton", "wait 3", "screen");
		// The tutorial window shows the building step, and the placed food processor is in its
		// build state.
		Assert.Contains ("window TraningWindow: \"It is being built.\"", output);
		Assert.Contains ("object food_processor build", output);
	}
}
