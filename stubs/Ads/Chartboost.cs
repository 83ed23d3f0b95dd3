// Stand-in for the Chartboost ad service (interstitials and the "more apps" page): prints each request,
// shows nothing and reports every request as failed with no ad found, so no reward ever follows.
using System;

namespace ChartboostSDK
{
	public static class Chartboost
	{
		/// <summary>
		/// The location and the reason of a "more apps" page that was not shown.
		/// </summary>
		public static event Action<string, string> didFailToLoadMoreApps;

		public static void showMoreApps(string location)
		{
			Console.WriteLine("[ads] show more apps at " + location);
			if (didFailToLoadMoreApps != null)
				didFailToLoadMoreApps(location, "no ad found");
		}
	}
}
