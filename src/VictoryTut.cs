/*
 * Tutorial win screen. It adds 15000 to the earned coins, shows and banks them, unlocks the ICE
 * gun and marks the first run as done in stored prefs.
 */
using UnityEngine;using CodeStage.AntiCheat.ObscuredTypes;

public class VictoryTut : MonoBehaviour {

	public UILabel coinTxt;

	// Use this for initialization
	void Start () {
		CoinManager.instance.EarnedCoin += 15000;
		coinTxt.text = "+" + CoinManager.instance.EarnedCoin.ToString ("N0");

		CoinManager.instance.TotalCoin += CoinManager.instance.EarnedCoin;

		ObscuredPrefs.SetInt ("unlockgun" + GunData.TYPE.ICE, 1);
		Enemy.totalKill = 0;
		ObscuredPrefs.SetInt ("firsttime", 1);
	}

	public void OnHomeClick()
	{
		
		// Time scale goes back to 1 before the scene closes.
		Time.timeScale = 1;
		GameManager.instance.loadingScr.Close("MapSelect");	
	}
}
