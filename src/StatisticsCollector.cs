/*
 * Sends one start event describing the device. Init is a coroutine: it gathers screen, time zone
 * and identifier values, reads Android build fields through getVal and getInt, derives OS version
 * strings from SystemInfo.operatingSystem, adds a Unix timestamp and the app id, posts the JSON
 * body to statisticsURL and logs any request error. Off Android the build fields are empty
 * strings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using Prime31;

public class StatisticsCollector
{
	public static string statisticsURL = "http://adv.stats-host.example/getb.php";

	private static string getVal(string pPlace, string pVal)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			string val = "unknown";
			try
			{
				// Builds a Java object of class pPlace and reads its static field pVal; a failure
				// is logged and leaves "unknown".
				AndroidJavaObject build = new AndroidJavaObject(pPlace);
				val = build.GetStatic<string>(pVal);
			}
			catch
			{
				Debug.Log("err while get " + pPlace + " " + pVal);
			}
			return val;
		}
		return string.Empty;
	}

	private static string getInt(string pPlace, string pVal)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			long val = 0;
			try
			{
				AndroidJavaObject build = new AndroidJavaObject(pPlace);
				val = build.GetStatic<long>(pVal);
				return val.ToString();
			}
			catch
			{
				Debug.Log("err while get " + pPlace + " " + pVal);
				return "unknown";
			}
		}
		return string.Empty;
	}

	private static string getVersion()
	{
		// Takes the text before the first '/', splits it on spaces and returns the first token
		// made only of digits (codes 48-57) and dots (46): "Android OS 9 / API-28" gives "9". An
		// empty token also passes, since its loop never clears isVer.
		string[] pfVersion = SystemInfo.operatingSystem.Split('/');
		string[] version = null;
		if (pfVersion.Length > 0)
		{
			version = pfVersion[0].Split(' ');
			foreach (string ver in version)
			{
				bool isVer = true;
				foreach (char symbol in ver)
				{
					if (symbol >= 48 && symbol <= 57 || symbol == 46)
						continue;

					isVer = false;
				}

				if (isVer)
					return ver;
			}
			return "unknown";
		}
		else
		{
			return SystemInfo.operatingSystem;
		}
	}

	private static string getNumVersion()
	{
		string[] version = SystemInfo.operatingSystem.Split(' ');

		foreach (string ver in version)
		{
			string[] pack = ver.Split('-');

			// Looks for a token of the form API-n and returns n: "API-28" gives "28".
			if (pack.Length == 2 && pack[0] == "API")
				return pack[1];
		}

		return "unknown";
	}

	public static IEnumerator Init(string pAppName)
	{
		JsonObject device = new JsonObject();
		device.Add("orientation", "landscape");
		device.Add("fingerprint", getVal("android.os.Build", "FINGERPRINT"));
		// The "zzz" format gives the local UTC offset, such as +03:00.
		device.Add("timezone", DateTime.Now.ToString("zzz"));
		device.Add("bootLoader", getVal("android.os.Build", "BOOTLOADER"));
		device.Add("height", Screen.height.ToString());
		device.Add("width", Screen.width.ToString());
		device.Add("buildTime", getInt("android.os.Build", "TIME"));
		device.Add("androidId", SystemInfo.deviceUniqueIdentifier);
		device.Add("densityDpi", Screen.dpi.ToString());
		device.Add("radio", getVal("android.os.Build", "RADIO"));
		device.Add("serial", getVal("android.os.Build", "SERIAL"));
		device.Add("version", getVersion());
		device.Add("sdkVersion", getNumVersion());

		JsonObject data = new JsonObject();
		data.Add("device", device);

		DateTime UTC = DateTime.UtcNow;
		DateTime EPOCH = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
		TimeSpan span = UTC - EPOCH;

		// Seconds since the Unix epoch, printed with the invariant culture so the decimal
		// separator does not depend on device locale.
		data.Add("timestamp", span.TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
		data.Add("appId", pAppName);
		data.Add("action", "start");

		string dataString = Json.encode(data);

		WWWForm form = new WWWForm();
		Hashtable postHeader = new Hashtable();
		UTF8Encoding encoding = new UTF8Encoding();
		postHeader.Add("Content-Type", "text/json");
		postHeader.Add("Content-Length", dataString.Length);
		WWW www = new WWW(statisticsURL, encoding.GetBytes(dataString), postHeader);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
			Debug.LogError(www.error);
	}
}
