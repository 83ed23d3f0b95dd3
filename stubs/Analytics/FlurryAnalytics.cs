// Stand-in for the Flurry analytics service: prints each event it is asked to record with its
// parameters, and sends nothing.
using System;
using System.Collections.Generic;

public static class FlurryAnalytics
{
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> list = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters)
			list.Add(pair.Key + "=" + pair.Value);
		Console.WriteLine("[analytics] " + eventName + " {" + string.Join(", ", list) + "}");
	}
}
