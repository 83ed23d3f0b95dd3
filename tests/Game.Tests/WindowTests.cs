using System.IO;
using Xunit;

public class WindowTests
{
	// A farm past the tutorials (level 10), with nothing placed at random where a tap goes.
	static string Farm ()
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":450,\"level\":10,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), "[{\"type\":\"coin\",\"count\":1000}]");
		HostRun.NothingAtRandom (data);
		return data;
	}

	[Fact]
	public void AMenuOpenedWhileTheShopSlidesOutIsClosedByATapOnTheFarm ()
	{
		string output = HostRun.Run (Farm (), "click ShopButton", "wait 1", "tap garden_bed", "wait 1", "screen",
			"tap 100 600", "wait 1", "screen");
		int last = output.LastIndexOf ("HUD:");
		Assert.Contains ("window SeedMenu", output.Substring (0, last));
		Assert.DoesNotContain ("window SeedMenu", output.Substring (last));
	}
}
