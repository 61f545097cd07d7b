// Stand-in for GoogleAnalyticsV3, Firebase Analytics and Stan's Assets SA.AndroidNative.Firebase.Analytics: one stdout line per event.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static GoogleAnalyticsV3 instance;

	void Awake()
	{
		// As the plugin: the tracker keeps itself across scenes.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Only writes a line to standard output here, whereas the plugin sends the event to Google
	/// Analytics.
	/// </summary>
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Console.WriteLine("[analytics] " + eventCategory + "/" + eventAction + "/" + eventLabel + (value != 0 ? "/" + value : ""));
	}
}

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name) { Console.WriteLine("[analytics] firebase " + name); }
		public static void SetUserProperty(string name, string property) { Console.WriteLine("[analytics] firebase user " + name + "=" + property); }
	}
}

namespace SA.AndroidNative.Firebase
{
	public static class Analytics
	{
		public static void LogEvent(string name, Dictionary<string, object> data = null)
		{
			Console.WriteLine("[analytics] firebase " + name + (data == null ? "" : " " + string.Join(",", data.Select(kv => kv.Key + "=" + kv.Value))));
		}
	}
}
