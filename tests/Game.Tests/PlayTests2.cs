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

	[Fact]
	public void ClicksOnTheBonusBankAndCasinoButtonsPickNoFlowerBehindThem ()
	{
		// A profile never saved asks for a rating, so the rate window follows the day's bonus and the
		// Get button's release is taken with the farm's control off, where hidden objects and flowers are
		// picked.
		string data = HostRun.NewDataFolder ();
		File.WriteAllText (Path.Combine (data, "user_profile.txt"), "{\"experience\":670,\"level\":12,\"BONUSDAY\":\"" + System.DateTime.Now.AddDays (-1).ToString ("yyyy-MM-dd") + "\"}");
		File.WriteAllText (Path.Combine (data, "user_items.txt"), "[{\"type\":\"coin\",\"count\":1000}]");
		HostRun.NothingAtRandom (data);
		// One flower behind each button: the bonus's Get and the bank's close where the farm opens, the
		// casino's prize table button once the camera has gone to the casino.
		File.WriteAllText (Path.Combine (data, "user_flowers.txt"), "[{\"X\":1.25,\"Z\":1.25},{\"X\":10,\"Z\":3.5},{\"X\":-1,\"Z\":-1.75}]");
		string output = HostRun.Run (data, "wait 1", "click DailyBonus/GetButton", "wait 3", "click RateWindow/CancelButton", "wait 1",
			"click HUD/Money/BuyCoins", "wait 1", "click Bank/CloseButton", "wait 1", "tap casino", "wait 1",
			"click CasinoWindow/PlayTableButton", "wait 1", "screen");
		// The day's 20 coins, and no flower's.
		Assert.Contains ("Coins 1020", output.Substring (output.LastIndexOf ("HUD:")));
		Assert.Equal (3, Regex.Matches (File.ReadAllText (Path.Combine (data, "user_flowers.txt")), "\"X\"").Count);
	}
}
