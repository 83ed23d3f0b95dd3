using System;

// The start: plays the engine's part (see README). Filled in by the start issue.
public static class Program
{
	public static int Main (string[] args)
	{
		return 0;
	}
}
