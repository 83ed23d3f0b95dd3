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
		return output.Split (text).Length - 1;
	}

	[Fact]
	public void AMushroomTappedGivesItsDropsAndIsCounted ()
	{
		string data = Farm (100, null);
		string output = HostRun.Run (data, "wait 2", "screen", "tap mushroom", "wait 2", "screen");
		Assert.Equal (3, Count (output, "object mushroom "));
		Assert.Contains ("Coins 5 |", output);
		Assert.Contains ("Experience 1 / 50", output);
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
		string output = HostRun.Run (Farm (100, "{\"mushrooms\":{\"ngd\":\"" + (now - 10) + "\",\"nsd\":\"" + (now - 5) + "\",\"gc\":\"10\"}}"), "wait 2", "screen");
		Assert.Equal (1, Count (output, "object mushroom "));
	}

	[Fact]
	public void ASeriesUsedUpBringsNoMoreMushroomsWhileItLasts ()
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		string output = HostRun.Run (Farm (100, "{\"mushrooms\":{\"ngd\":\"" + (now - 10) + "\",\"nsd\":\"" + (now + 3600) + "\",\"gc\":\"10\"}}"), "wait 2", "screen");
		Assert.DoesNotContain ("object mushroom ", output);
	}

	[Fact]
	public void PastTheirLevelsNoMushroomsGrow ()
	{
		string output = HostRun.Run (Farm (450, null), "wait 2", "screen");
		Assert.DoesNotContain ("object mushroom ", output);
	}
}
