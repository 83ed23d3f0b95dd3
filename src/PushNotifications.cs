/*
 * Schedules reminder notifications on the device through the Pushwoosh Java object on Android.
 * They are scheduled when the app pauses or quits and cleared when it resumes or starts. GenPushes
 * collects the running timers of the player's child entities and keeps the longest remaining time
 * per entity type. It sorts these ascending and schedules a translated message for timers spaced
 * more than four hours apart, then adds daily messages. Start must run first: it stores the
 * instance and creates the Java object the other calls use.
 */
using UnityEngine;
using System.Collections.Generic;

public class PushNotifications : MonoBehaviour {
	public static PushNotifications instance;
	public static int nextSec;

	void OnApplicationPause(bool p)
	{
		if (p) 
			GenPushes ();
		else
			clearLocalNotifications ();
	}

	/// <summary>
	/// Minimum gap in seconds between scheduled timer notifications: 4*60*60 = 14400, four hours.
	/// </summary>
	private int minNextTime = 4*60*60;

	public void GenPushes()
	{
		Debug.Log ("gen pushes");
		List<timeState> lr = new List<timeState>();
		EntityBase[] bases = Player.instance.gameObject.GetComponentsInChildren<EntityBase>();
		foreach (EntityBase og in bases)
		{
			if (og.currentTimer>0)
			{
				// Remaining seconds until the timer ends, truncated to int.
				int dur = (int)(og.currentTimer-Clocks.time);

				foreach (timeState ts in lr)
				{
					if (ts.type==og.WhoAmI)
					{
						if (ts.timer<dur)
							ts.timer=dur;
						// Zeroing dur marks this type as already listed, so no duplicate entry is
						// added below.
						dur=0;
						break;
					}
				}

				if (dur>0) 
					lr.Add(new timeState(og.WhoAmI,dur));
			}
		}

		lr.Sort (compByTime);

		int prevTime = 0;
		foreach (timeState t in lr) 
		{
			// Example: timers of 3h, 5h and 10h. 3h (10800) is skipped, 5h (18000) is scheduled,
			// and 10h qualifies since 36000-18000 > 14400. prevTime advances only when a
			// translation exists.
			if (t.timer-prevTime>minNextTime)
			{
				if (setNotif(t))
					prevTime=t.timer;
			}
		}

		// If no timer qualified, the longest one is still announced.
		if (prevTime==0 && lr.Count>0) 
			setNotif (lr[lr.Count-1]);

		// Day messages for days 1 to 13, each i*86400 seconds ahead; a missing translation skips
		// that day.
		for (int i=1;i<14;i++)
		{
			string key = "NOTIF_DAY"+i.ToString();
			string val = Language.GetValue(key);
			if (val!=string.Empty && val!=key)
				scheduleLocalNotification(val, i*24*60*60);
		}
	}

	bool setNotif(timeState t)
	{
		string key = "NOTIF_"+t.type.ToString();
		string val = Language.GetValue(key);

		// A value equal to the key is treated as a missing translation.
		if (val!=string.Empty && val!=key)
		{
			scheduleLocalNotification(val, t.timer);
			return true;
		}
		else
		{
			Debug.LogError("translation not found for "+key);
			return false;
		}
	}

	/// <summary>
	/// Ascending order by remaining time, for List.Sort.
	/// </summary>
	public static int compByTime(timeState x, timeState y)
	{
		if (x.timer>y.timer) 		return 1;
		else if(x.timer<y.timer)	return -1;
		else						return 0;
	}	

	void OnApplicationQuit()
	{
		// Runs only after Start set the instance, and clearing it makes a repeated call do
		// nothing.
		if (instance!=null)
		{
			instance=null;
			GenPushes();
		}
	}

	void Start() 
	{
		instance = this;
		if (Application.platform != RuntimePlatform.Android)
			return;

		InitPushwoosh();

		clearLocalNotifications();
	}
	
	/// Pushwoosh java layer
	private static AndroidJavaObject pushwoosh;
	
	void InitPushwoosh()
	{
		if (pushwoosh != null)
			return;
		
		using(AndroidJavaClass cls = new AndroidJavaClass("com.arellomobile.android.push.PushwooshProxy")) 
		{
			pushwoosh = cls.CallStatic<AndroidJavaObject>("instance");
		}
		
		// The Java layer reports back to this GameObject by name, reaching the callback methods
		// below.
		pushwoosh.Call("setListenerName", gameObject.name);
	}
	
	public void setIntTag(string tagName, int tagValue)
	{
		pushwoosh.Call("setIntTag", tagName, tagValue);
	}

	//to unsubscribe from all notifications
	public void unregisterDevice() 
	{
		pushwoosh.Call("unregisterFromPushNotifications");
	}
	
	public void setStringTag(string tagName, string tagValue) 
	{
		pushwoosh.Call("setStringTag", tagName, tagValue);
	}
	
	public void sendLocation(double lat, double lon) 
	{
		pushwoosh.Call("sendLocation", lat, lon);
	}
	
	public void startTrackingGeoPushes()
	{
		pushwoosh.Call("startTrackingGeoPushes");
	}
	
	public void stopTrackingGeoPushes() 
	{
		pushwoosh.Call("stopTrackingGeoPushes");
	}
	
	public void clearLocalNotifications() 
	{
		try {
			if (Application.platform == RuntimePlatform.Android)
				pushwoosh.Call("clearLocalNotifications");
		} catch (UnityException e) {
			Debug.LogError(e.Message);	
		}
	}
	
	public void scheduleLocalNotification(string message, int seconds) 
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
		pushwoosh.Call("scheduleLocalNotification", message, seconds);
	}
	
	public void scheduleLocalNotification(string message, int seconds, string userdata) 
	{
		pushwoosh.Call("scheduleLocalNotification", message, seconds, userdata);
	}


	public string getPushToken()
	{
		return pushwoosh.Call<string>("getPushToken");
	}
	
	//Same as Pushwoosh.java callbacks
	void onRegisteredForPushNotifications(string token) 
	{
		Debug.Log(token);
	}
	
	void onFailedToRegisteredForPushNotifications(string error) 
	{
		Debug.Log(error);
	}
	
	void onPushNotificationsReceived(string payload) 
	{
		Debug.Log(payload);
	}
}
