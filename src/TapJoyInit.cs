/*
 * Registers Tapjoy plugin callbacks once, connects on Android or iPhone, and turns earned Tapjoy
 * points into rubies. After an offerwall closes or a video ad completes, it requests the point
 * balance and spends all of it. When the spend succeeds, it adds that many rubies to the car's
 * items and saves the profile. lastTapPoints carries the balance from the balance callback to the
 * spend callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapJoyInit
{

	static bool initialized = false;
	static int lastTapPoints = 0;
	
	public TapJoyInit ()
	{
	}

	public static void init ()
	{
		// Without this guard, repeated calls would subscribe the handlers again, and each event
		// would then grant rubies more than once.
		if (!initialized) {
			TapjoyPlugin.viewClosed += HandleTapjoyPluginviewClosed;
			TapjoyPlugin.getTapPointsSucceeded += HandleTapjoyPlugingetTapPointsSucceeded;
			TapjoyPlugin.spendTapPointsSucceeded += HandleTapjoyPluginspendTapPointsSucceeded;
			TapjoyPlugin.videoAdCompleted += HandleTapjoyPluginVideoAdSucceeded;

            if(Application.platform == RuntimePlatform.Android)
                AndroidJNI.AttachCurrentThread();
            
			TapjoyPlugin.EnableLogging (false);
            if (Application.platform == RuntimePlatform.Android)
            {
                TapjoyPlugin.RequestTapjoyConnect(Game.TJID, Game.TJCode);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var flags = new Dictionary<string, string>();
                flags.Add("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
                TapjoyPlugin.RequestTapjoyConnect(Game.TJID, Game.TJCode, flags);
            }

			TapjoyPlugin.GetFullScreenAd ();

			initialized = true;
		}
	}
	
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus == false && initialized) {
		}
	}

	public static void TJEvent (TJEvents pEvent, string pValue = "")
	{ 
		TapjoyEvent gameEventX = new TapjoyEvent (pEvent.ToString (), pValue, null);
		if(gameEventX !=null){
			gameEventX.EnableAutoPresent (true);
			gameEventX.Send ();
		}
	}

	static void HandleTapjoyPluginviewClosed (TapjoyViewType obj)
	{
		if (obj == TapjoyViewType.OFFERWALL) {
			TapjoyPlugin.GetTapPoints ();
		}
	}

	static void HandleTapjoyPlugingetTapPointsSucceeded (int numPoints)
	{
		lastTapPoints = numPoints;
		// A zero or negative balance skips spending, so no spend callback fires and no rubies are
		// added.
		if (numPoints > 0) {
			TapjoyPlugin.SpendTapPoints (numPoints);
		}
	}

	static void HandleTapjoyPluginspendTapPointsSucceeded (int numPoints)
	{
        // This grants the stored balance rather than this callback's numPoints: a balance of 5
        // read earlier adds 5 rubies.
        PlayerItems.AddItem("ruby", lastTapPoints, GUID.instance.Car.gameObject);
        Profile.instance.SaveNow();
	}

	static void HandleTapjoyPluginVideoAdSucceeded ()
	{
		TapjoyPlugin.GetTapPoints ();
	}

}
