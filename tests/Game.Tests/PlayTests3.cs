/*
 * Runs the game once over a save where the baker's shop has finished trading while its car is
 * away, and checks that the car brings the shop's coins and experience back. Save writes each save
 * into a fresh data folder before HostRun.Run starts the game, and the first screen is taken
 * before anything is tapped.
 */
using System.IO;
using Xunit;

public class PlayTests3
{
	/// <summary>
	/// Writes one save as user_&lt;key&gt;.txt in the folder, which must already exist.
	/// </summary>
	static void Save (string folder, string key, string text)
	{
		File.WriteAllText (Path.Combine (folder, "user_" + key + ".txt"), text);
	}

	[Fact]
	public void TheShopsMoneyTheCarWasFetchingWhenTheGameClosedComesBackWithTheCar ()
	{
		string data = HostRun.NewDataFolder ();
		Save (data, "profile", "{\"experience\":107,\"level\":5,\"version\":1,\"BONUSDAY\":\"" + HostRun.Today + "\"}");
		Save (data, "items", "[{\"type\":\"coin\",\"count\":188},{\"type\":\"ruby\",\"count\":16}]");
		Save (data, "Friends", "{\"stage\":\"0\",\"list\":[{\"id\":\"fermer\",\"name\":\"NAME_FERMER\",\"picture\":\"fermer\",\"level\":\"1\",\"present\":\"0\"}]}");
		// The baker's shop as a tap on it leaves it when its trading is over: asleep, the car out for its money.
		Save (data, "sections", "[{\"sectionNumber\":0,\"entities\":[{\"asset\":\"baker_shop\",\"ID\":\"\"," +
			"\"shopWorkers\":\"{\\\"Worker0\\\":\\\"fermer\\\",\\\"Worker1\\\":\\\"\\\",\\\"Worker2\\\":\\\"\\\"}\"," +
			"\"activeQuest\":\"{\\\"name\\\":\\\"\\\",\\\"building\\\":\\\"baker_shop\\\",\\\"onway\\\":true,\\\"required\\\":[{\\\"name\\\":\\\"batton\\\",\\\"count\\\":1}]," +
			"\\\"reward\\\":[{\\\"name\\\":\\\"coin\\\",\\\"count\\\":18},{\\\"name\\\":\\\"experience\\\",\\\"count\\\":3}]}\"," +
			"\"state\":\"sleep\",\"timer\":\"-1\"}]}]");
		HostRun.NothingAtRandom (data);
		string output = HostRun.Run (data, "screen", "wait 3", "tap car", "wait 3", "screen");
		Assert.Contains ("object car return", output);
		// 188 saved coins plus the quest's 18 make 206; 107 experience plus the quest's 3 make
		// 110, which the HUD is expected to show as 10 of 50.
		Assert.Contains ("Coins 206 | Rubies 16 | Level 5 | Experience 10 / 50", output.Substring (output.LastIndexOf ("HUD:")));
	}
}
