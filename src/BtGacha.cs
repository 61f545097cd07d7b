using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// MapSelect button of the daily spin: one spin a day (saved as GachaDay); shows a badge while a spin is free and the
/// time left until the next one otherwise.
/// </summary>
public class BtGacha : MonoBehaviour
{
	public static BtGacha instance;
	public UILabel timeTxt;
	public GameObject noti;

	void Awake()
	{
		instance = this;
	}

	bool CanSpin()
	{
		return ObscuredPrefs.GetString("GachaDay", string.Empty) != DateTime.Today.ToString("yyyyMMdd");
	}

	void Update()
	{
		bool can = CanSpin();
		noti.SetActive(can);
		TimeSpan left = DateTime.Today.AddDays(1) - DateTime.Now;
		timeTxt.text = can ? "Free" : string.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds);
	}

	public void OnClick()
	{
		SoundManager.PlaySound("Button");
		if (!CanSpin())
			return;
		DailySpin spin = MapController.instance.dailySpine;
		spin.inGame.SetActive(false);
		spin.gameObject.SetActive(true);
	}

	// Called when a prize has been paid: the next spin is tomorrow.
	public void ResetGacha()
	{
		ObscuredPrefs.SetString("GachaDay", DateTime.Today.ToString("yyyyMMdd"));
	}
}
