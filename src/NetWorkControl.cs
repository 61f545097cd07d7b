using UnityEngine;
using System;
using System.Collections;
using SimpleJSON;

/// <summary>
/// Connection check and trusted time: asks the game server for its time once at start; without an answer the game
/// counts as offline. On_GetTime is raised when the time arrives.
/// </summary>
public class NetWorkControl : MonoBehaviour
{
	public static NetWorkControl instance;
	public delegate void OnGetTime(DateTime time);
	public static event OnGetTime On_GetTime;
	public bool internetConnection;
	public DateTime globalDatetime;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		StartCoroutine(GetTime());
	}

	IEnumerator GetTime()
	{
		WWWForm form = new WWWForm();
		form.AddField("index", "info");
		form.AddField("platform", "android");
		form.AddField("android_id", DeviceStatistics.androidID);
		WWW www = new WWW("https://game-server.example/index.php", form);
		yield return www;
		JSONNode node = string.IsNullOrEmpty(www.error) ? JSON.Parse(www.text) : null;
		DateTime time = DateTime.Now;
		internetConnection = node != null && DateTime.TryParse(node["curr_time"].Value, out time);
		if (internetConnection)
		{
			globalDatetime = time;
			if (On_GetTime != null)
				On_GetTime(time);
		}
	}
}
