using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class PlayTests2
{
	[Fact]
	public void ClicksOnTheChestWindowsButtonsPickNoFlowerBehindThem ()
	{
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":670,\"level\":12,\"version\":1,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), "[{\"type\":\"coin\",\"count\":100},{\"type\":\"ruby\",\"count\":20}]");
		File.WriteAllText (Path.Combine (data, "user_FB.txt"), "{\"id\":\"1\",\"name\":\"Me\",\"chest\":{\"type\":\"IRON\",\"time\":\"0\"," +
			"\"repos\":\"9999999999\",\"x\":2.25,\"y\":3,\"itm0\":\"corn\",\"itm1\":\"wheat\",\"itm2\":\"icon_axe\",\"itm3\":\"icon_shovel\",\"itm4\":\"metal\",\"itm5\":\"ruby\"}}");
		HostRun.NothingAtRandom (data);
		// Flowers every half cell over the farm, but none near the chest, so the window covers some.
		string flowers = "";
		for (int x = -4; x < 16; x++)
			for (int z = -4; z < 18; z++)
				if ((x * 0.5 - 2.25) * (x * 0.5 - 2.25) + (z * 0.5 - 3) * (z * 0.5 - 3) > 2.5)
					flowers += (flowers == "" ? "" : ",") + "{\"X\":" + (x * 0.5).ToString (CultureInfo.InvariantCulture) + ",\"Z\":" + (z * 0.5).ToString (CultureInfo.InvariantCulture) + "}";
		File.WriteAllText (Path.Combine (data, "user_flowers.txt"), "[" + flowers + "]");
		int before = Regex.Matches (File.ReadAllText (Path.Combine (data, "user_flowers.txt")), "\"X\"").Count;
		string output = HostRun.Run (data, "wait 1", "tap chest", "wait 1", "click ChestWindow/Chest1", "wait 1", "click ChestWindow/Chest2", "wait 1",
			"click ChestWindow/CloseButton", "wait 2", "screen");
		Assert.Contains ("Coins 100 | Rubies 7 | Level 12 | Experience 10 / 120", output.Substring (output.LastIndexOf ("HUD:")));
		Assert.Equal (before, Regex.Matches (File.ReadAllText (Path.Combine (data, "user_flowers.txt")), "\"X\"").Count);
	}
}
