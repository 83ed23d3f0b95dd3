/*
 * Starts the game on fresh data folders and checks the first screen, the start report written to
 * server/statistics.log, and that a harvest made in one run is still there in the next.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewGameShowsTheFarmTheHudAndTheTutorial ()
	{
		string output = HostRun.Run (HostRun.NewDataFolder (), "screen");
		Assert.Contains ("HUD: Coins 100 | Rubies 10 | Level 1 | Experience 0 / 10", output);
		Assert.Contains ("window TraningWindow: \"Hello, dear! I'm your granny.", output);
		Assert.Contains ("object garden_bed wheat", output);
		Assert.Contains ("object bakery idle", output);
		Assert.Contains ("object chicken eggs", output);
	}

	[Fact]
	public void TheStartSendsTheDeviceReportToTheStatisticsServer ()
	{
		string data = HostRun.NewDataFolder ();
		HostRun.Run (data, "wait 1");
		string report = File.ReadAllText (Path.Combine (data, "server", "statistics.log"));
		Assert.Contains ("\"action\":\"start\"", report);
		Assert.Contains ("\"appId\":\"com.example.farmtown\"", report);
	}

	[Fact]
	public void TheReportsTimeHasADecimalPointOnADeviceSetToGerman ()
	{
		string data = HostRun.NewDataFolder ();
		// The old value is kept so that the finally block can restore it for other tests, even
		// when the run fails.
		string language = Environment.GetEnvironmentVariable ("LC_ALL");
		Environment.SetEnvironmentVariable ("LC_ALL", "de_DE.UTF-8");
		try
		{
			HostRun.Run (data, "wait 1");
		}
		finally
		{
			Environment.SetEnvironmentVariable ("LC_ALL", language);
		}
		// A dot or no fraction at all passes, but a German decimal comma would not match.
		Assert.Matches ("\"timestamp\":\"[0-9]+(\\.[0-9]+)?\"", File.ReadAllText (Path.Combine (data, "server", "statistics.log")));
	}

	[Fact]
	public void AHarvestIsSavedOnQuitAndTheNextRunContinuesFromIt ()
	{
		string data = HostRun.NewDataFolder ();
		// The first run dismisses the tutorial, opens the bed's menu and drags the sickle over the
		// bed.
		string first = HostRun.Run (data, "click TraningWindow/OkButton", "wait 2", "tap garden_bed", "wait 1",
			"drag SeedMenu/Items/harvest 512 384", "wait 2", "screen");
		Assert.Contains ("Experience 1 / 10", first);
		Assert.Contains ("object garden_bed idle", first);

		// A second run on the same folder starts from what the first run saved when it quit.
		string second = HostRun.Run (data, "screen");
		Assert.Contains ("Experience 1 / 10", second);
		Assert.Contains ("object garden_bed idle", second);
		Assert.Contains ("window TraningWindow: \"Welcome back!", second);
	}

	[Fact]
	public void TheSickleDraggedWhereNothingIsRipeFailsTheHarvestStep ()
	{
		string output = HostRun.Run (HostRun.NewDataFolder (), "click TraningWindow/OkButton", "wait 2", "tap garden_bed", "wait 1",
			"drag SeedMenu/Items/harvest 100 700", "wait 2", "screen");
		Assert.Contains ("window TraningWindow: \"Drag the sickle over the ripe beds.\"", output);
		Assert.Contains ("Experience 0 / 10", output);
	}
}
