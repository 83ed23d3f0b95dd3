using System;
using UnityEngine;

/// <summary>
/// Game clock in whole seconds since 1970 (UTC). It is the wall clock read when the game starts plus the
/// engine's time since then, so saved times stay valid between sessions and timers follow the frames the
/// engine runs.
/// </summary>
public static class Clocks
{
	static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	static long startTime = (long)(DateTime.UtcNow - epoch).TotalSeconds;
	static float startGameTime = Time.time;

	/// <summary>
	/// Takes the wall clock again; called when the game starts.
	/// </summary>
	public static void start()
	{
		startTime = (long)(DateTime.UtcNow - epoch).TotalSeconds;
		startGameTime = Time.time;
	}

	public static long time
	{
		get
		{
			return startTime + (long)(Time.time - startGameTime);
		}
	}

	/// <summary>
	/// Countdown text: "m:ss" under an hour, "h:mm:ss" above; negative values show as 0:00.
	/// </summary>
	public static string secToStr(float sec)
	{
		long s = sec > 0 ? (long)sec : 0;
		if (s < 3600)
			return string.Format("{0}:{1:00}", s / 60, s % 60);
		return HourTime(s);
	}

	/// <summary>
	/// Countdown text with hours: "h:mm:ss".
	/// </summary>
	public static string HourTime(long sec)
	{
		if (sec < 0)
			sec = 0;
		return string.Format("{0}:{1:00}:{2:00}", sec / 3600, sec / 60 % 60, sec % 60);
	}
}
