/*
 * Runs the host to check moving buildings and the camera. "hold X 1" picks a building, a drag then
 * moves it, and a tap puts it down; "screen" reports objects at screen positions, which the tests
 * compare. Farm sets level 5, the given items, and no random events.
 */
using System.IO;
using Xunit;

public class MoveTests
{
	// A farm past the tutorial (level 5) with the goods given, and nothing at random on the map.
	static string Farm (string items = "[{\"type\":\"coin\",\"count\":100}]")
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":100,\"level\":5,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		HostRun.NothingAtRandom (data);
		File.WriteAllText (Path.Combine (data, "user_items.txt"), items);
		return data;
	}

	[Fact]
	public void ABuildingMovedToAFreePlaceStandsThereAfterARestart ()
	{
		string data = Farm ();
		// The building is reported at 231 after the drag to 230; the second run shows the same
		// spot loaded from the save.
		string output = HostRun.Run (data, "hold bakery 1", "screen", "drag bakery 648 230", "wait 1", "screen");
		Assert.Contains ("HUD/DragRotateBar/RotateButton", output);
		Assert.Contains ("object bakery idle at 648 231", output);
		Assert.Contains ("object bakery idle at 648 231", HostRun.Run (data, "screen"));
	}

	[Fact]
	public void AMoveOntoAnotherBuildingIsRefused ()
	{
		// The coop stands at the drop point, so the bakery stays where it was.
		string output = HostRun.Run (Farm (), "hold bakery 1", "drag bakery 546 402", "wait 1", "screen");
		Assert.Contains ("object bakery idle at 546 164", output);
		Assert.Contains ("object coop - at 546 402", output);
		Assert.DoesNotContain ("RotateButton", output);
	}

	[Fact]
	public void TheRotateButtonTurnsAPickedBuildingAboutForGood ()
	{
		string data = Farm ();
		// The second run only loads what the first run saved, so the file shows the turn kept
		// after a restart.
		HostRun.Run (data, "hold bakery 1", "click DragRotateBar/RotateButton", "tap bakery", "wait 1");
		HostRun.Run (data, "wait 1");
		Assert.Contains ("\"asset\":\"bakery\",\"ID\":\"bakery1\",\"revert\":true", File.ReadAllText (Path.Combine (data, "user_entities.txt")));
	}

	[Fact]
	public void ADragOnTheGroundPansTheCamera ()
	{
		// The storage shows at two positions, one before the pan and one after it.
		string output = HostRun.Run (Farm (), "screen", "drag Ground 312 700", "screen");
		Assert.Contains ("object storage idle at 716 321", output);
		Assert.Contains ("object storage idle at 566 331", output);
	}

	[Fact]
	public void TheMouseWheelZoomsTheFarmBetweenItsLimits ()
	{
		// Scroll 5 reaches the zoom-in limit and the next 1 stays there; -10 reaches the other
		// limit and -1 stays there, so each limit position appears twice.
		string output = HostRun.Run (Farm (), "scroll 1", "screen", "scroll 5", "screen", "scroll 1", "screen",
			"scroll -10", "screen", "scroll -1", "screen");
		Assert.Contains ("object storage idle at 784 300", output);
		// Split gives 3 pieces for 2 matches.
		Assert.Equal (3, output.Split ("object storage idle at 919 258").Length);
		Assert.Equal (3, output.Split ("object storage idle at 648 342").Length);
	}

	[Fact]
	public void AMovedFieldKeepsItsCrop ()
	{
		string output = HostRun.Run (Farm ("[{\"type\":\"coin\",\"count\":100},{\"type\":\"wheat\",\"count\":5}]"),
			"tap garden_bed", "wait 1", "drag SeedMenu/Items/wheat 512 415", "wait 1",
			"hold garden_bed 1", "drag garden_bed 580 364", "wait 1", "screen");
		// The bed is moved after sowing and still shows wheat.
		Assert.Contains ("object garden_bed wheat at 580 371", output);
	}

	[Fact]
	public void APickedBuildingIsPutDownWhereItStandsByATap ()
	{
		// After the tap puts the bakery down, a tap on the storage opens its window instead of
		// moving anything.
		string output = HostRun.Run (Farm (), "hold bakery 1", "tap bakery", "wait 1", "screen", "tap storage", "wait 1", "screen");
		Assert.Contains ("object bakery idle at 546 164", output);
		Assert.DoesNotContain ("RotateButton", output);
		Assert.Contains ("window Store:", output);
	}
}
