using System;
using System.IO;

// The start: plays the engine's part (see README). `host [--data DIR] [FILE]`: the player's data in DIR
// (default "data" in the working folder), the commands from FILE or standard input.
public static class Program
{
	public static int Main (string[] args)
	{
		string data = Path.GetFullPath("data");
		string file = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
				data = Path.GetFullPath(args[++i]);
			else
				file = args[i];
		}
		HostCommands host = new HostCommands(Console.Out);
		host.Start(data);
		TextReader input = file != null ? new StreamReader(file) : Console.In;
		string line;
		while (!host.quitting && (line = input.ReadLine()) != null)
			host.Run(line);
		host.Close();
		return 0;
	}
}
