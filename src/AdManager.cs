using UnityEngine;
using System;
using GoogleMobileAds.Api;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Rewarded videos through the Google Mobile Ads plugin. The network and unit id come from the server (main_ads_*,
/// else default_ads_*, saved by DeviceStatistics); a new video is loaded after each one. onReward runs only when the
/// video was watched to the end, onFail otherwise.
/// </summary>
public class AdManager : MonoBehaviour
{
	public static AdManager instance;
	public static string adsType = string.Empty;
	public static string adsShow = string.Empty;
	public string defaultUnitId = "rewarded_video";
	RewardBasedVideoAd video;
	Action onReward;
	Action onFail;
	bool rewarded;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		video = RewardBasedVideoAd.Instance;
		video.OnAdRewarded += (sender, reward) => rewarded = true;
		video.OnAdClosed += OnClosed;
		video.OnAdFailedToLoad += (sender, args) => Invoke("RequestVideo", 30f);
		RequestVideo();
	}

	void RequestVideo()
	{
		adsType = Pref("main_ads_type", Pref("default_ads_type", "admob"));
		video.LoadAd(new AdRequest.Builder().Build(), Pref("main_ads_id", Pref("default_ads_id", defaultUnitId)));
	}

	static string Pref(string key, string fallback)
	{
		string value = ObscuredPrefs.GetString(key, string.Empty);
		return value == string.Empty ? fallback : value;
	}

	public static bool IsReady()
	{
		return instance != null && instance.video.IsLoaded();
	}

	public static void ShowRewardVideo(Action onReward, Action onFail = null)
	{
		if (!IsReady())
		{
			if (onFail != null)
				onFail();
			return;
		}
		instance.onReward = onReward;
		instance.onFail = onFail;
		instance.rewarded = false;
		adsShow = adsType;
		instance.video.Show();
	}

	void OnClosed(object sender, EventArgs args)
	{
		Action done = rewarded ? onReward : onFail;
		onReward = onFail = null;
		RequestVideo();
		if (done != null)
			done();
	}
}
