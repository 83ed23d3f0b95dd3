using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the program as its users do: the host with a data folder, the commands on standard input.
/// </summary>
public static class HostRun
{
	/// <summary>
	/// The day as the daily bonus saves it: a profile with BONUSDAY today gets no bonus window at start.
	/// </summary>
	public static string Today
	{
		get { return DateTime.Now.ToString ("yyyy-MM-dd"); }
	}

	/// <summary>
	/// No hidden-object round today and the one flower far off: nothing lands at random where a test taps.
	/// </summary>
	public static void NothingAtRandom (string data)
	{
		File.WriteAllText (Path.Combine (data, "user_ho.txt"), "{\"no\":0,\"time\":\"9999999999\"}");
		File.WriteAllText (Path.Combine (data, "user_flowers.txt"), "[{\"X\":14,\"Z\":14}]");
	}

	/// <summary>
	/// Anna's farm (200002) as the game server keeps it: a bed of corn, the storage, the baker's shop mended.
	/// </summary>
	public static void AnnasFarm (string data)
	{
		string anna = Path.Combine (data, "server", "profiles", "200002");
		Directory.CreateDirectory (anna);
		File.WriteAllText (Path.Combine (anna, "user_entities.txt"), "[{\"X\":0.5,\"Z\":2.5,\"asset\":\"garden_bed\",\"ID\":\"bed0\",\"state\":\"corn\",\"timer\":\"-1\"}]");
		File.WriteAllText (Path.Combine (anna, "user_mobs.txt"), "[{\"asset\":\"teacher\",\"state\":\"start\"}]");
		File.WriteAllText (Path.Combine (anna, "user_profile.txt"), "{\"experience\":450,\"level\":10}");
		File.WriteAllText (Path.Combine (anna, "user_sections.txt"), "[{\"sectionNumber\":0,\"entities\":[{\"asset\":\"baker_shop\",\"state\":\"ready\"}]}]");
		File.WriteAllText (Path.Combine (anna, "user_terrains.txt"), "[{\"terrainNumber\":0,\"terrainEnabled\":true}]");
		File.WriteAllText (Path.Combine (anna, "user_store.txt"), "{\"X\":4,\"Z\":1,\"asset\":\"storage\",\"ID\":\"\",\"level\":0,\"capacity\":70}");
	}

	public static string NewDataFolder ()
	{
		string dir = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (dir);
		return dir;
	}

	/// <summary>
	/// The host's start in this process, for what no command gives (a key held for frames, two calls in
	/// one frame): the test drives it with Run and the game's own calls, and ends it with Close.
	/// </summary>
	public static HostCommands Start (string dataFolder)
	{
		HostCommands host = new HostCommands (TextWriter.Null);
		host.Start (dataFolder);
		return host;
	}

	public static string Run (string dataFolder, params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo ("dotnet");
		info.ArgumentList.Add (Path.Combine (AppContext.BaseDirectory, "host.dll"));
		info.ArgumentList.Add ("--data");
		info.ArgumentList.Add (dataFolder);
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.UseShellExecute = false;
		using (Process process = Process.Start (info))
		{
			process.StandardInput.Write (string.Join ("\n", commands) + "\n");
			process.StandardInput.Close ();
			string output = process.StandardOutput.ReadToEnd ();
			process.WaitForExit ();
			return output;
		}
	}
}
