/*
 * Checks that a chest restored from its save, with only its slot names left, still pays out when
 * taken: the saves are written first, then one run taps the chest and its Take button.
 */
using System.IO;
using Xunit;

public class PlayTests5
{
	static void Save (string folder, string key, string text)
	{
		File.WriteAllText (Path.Combine (folder, "user_" + key + ".txt"), text);
	}

	[Fact]
	public void ASavedChestStillPaysItsFiftyRubiesAndTwoOfEachCrop ()
	{
		string data = HostRun.NewDataFolder ();
		Save (data, "profile", "{\"experience\":670,\"level\":12,\"version\":1,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		Save (data, "items", "[{\"type\":\"ruby\",\"count\":30},{\"type\":\"wheat\",\"count\":20}]");
		// The chest as a save leaves it: only the names of its slots, the ruby slot (5) opened.
		Save (data, "FB", "{\"id\":\"1\",\"name\":\"Me\",\"chest\":{\"type\":\"IRON\",\"time\":\"0\",\"repos\":\"9999999999\",\"x\":3,\"y\":0.25," +
			"\"opened\":\"015\",\"chests\":\"0\",\"itm0\":\"wheat\",\"itm1\":\"corn\",\"itm2\":\"plank\",\"itm3\":\"stone\",\"itm4\":\"metal\",\"itm5\":\"ruby\"}}");
		HostRun.NothingAtRandom (data);
		string output = HostRun.Run (data, "wait 1", "tap chest", "click ChestWindow/TakeButton", "wait 2", "screen");
		// 30 saved rubies plus the chest's 50.
		Assert.Contains ("Rubies 80", output);
		// 20 saved wheat plus the chest's 2, read from the items file the run wrote back.
		Assert.Contains ("{\"type\":\"wheat\",\"count\":22}", File.ReadAllText (Path.Combine (data, "user_items.txt")));
	}
}
