/*
 * Runs the game-over screen. Start banks the coins earned in the run, records score, kills and
 * coins, picks a time-up or failed banner, and decides whether the upgrade tutorial hand is shown.
 * The button handlers leave the screen: home, replay paid with stamina, a crystal or a rewarded
 * video, and upgrade. While the tutorial is active, home and replay do nothing, so upgrade is the
 * only way out.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameOver : MonoBehaviour
{
    public UILabel scoreTxt;
    public UILabel coinTxt;
	public UI2DSprite  reasonTxt;
    public Sprite failed;
    public Sprite timeup;
	public PopupStamina popupStamina;
	public GameObject hand;

	private bool isTut;

    void Start () 
	{		
		scoreTxt.text = GameManager.instance.Score.ToString();

		coinTxt.text = CoinManager.instance.EarnedCoin.ToString();
        // Adds the run's earnings to the saved total. Running Start twice would count them twice.
        CoinManager.instance.TotalCoin += CoinManager.instance.EarnedCoin;

        Constant.AddScore(GameManager.instance.Score);
        Constant.CheckHighScore(GameManager.instance.Score);
        Constant.AddKill(Enemy.totalKill);
        Constant.AddCoin(CoinManager.instance.EarnedCoin);

        // Reset here so the next run's kill count starts from zero after being recorded above.
        Enemy.totalKill = 0;      
		
        // A clear time of zero or less means time ran out. Any other value shows the failed
        // banner.
        if (GameManager.instance.clearTime <= 0)
        {
			reasonTxt.sprite2D = timeup;
        }
        else
        {
			reasonTxt.sprite2D = failed;
        }
        reasonTxt.MakePixelPerfect();
		
		SmartVoucher.instance.ShowVoucher();
				
		// The label pairs a 1-based map with the level, e.g. map 0 and level 2 give "stage_1_2".
		Constant.LogAnalytics("Game Balance", "Game over", "stage_" + (MapDetail.selectedMap+1) +"_" + MapDetail.selectedLevel, 0);
        Constant.LogFirebaseEvent("Game over");

		// The first-time upgrade tutorial shows only while IsTutShop1 is unset, for the default
		// character with no upgrades.
		if (ObscuredPrefs.GetInt("IsTutShop1", 0) == 0 && PlayerController.instance.Data.type == PlayerData.TYPE.DEFAULT && PlayerController.instance.Data.upgradeTime == 0)
		{
			isTut = true;
			hand.SetActive(true);
		}
    }

    public void OnHomeClick()
    {
		if (isTut)
		{
			return;
		}

		// Tweens are cancelled and the time scale restored to 1 before the scene change, so a
		// paused or slowed game does not carry over.
		LeanTween.cancelAll();
		Time.timeScale = 1;	
		
		// The Multi1 scene returns to Menu. Any other scene returns to MapSelect.
		if (Application.loadedLevelName == "Multi1"){
			GameManager.instance.loadingScr.Close("Menu");
		}else{
			GameManager.instance.loadingScr.Close("MapSelect");
		}
		
		SoundManager.PlaySound("Button");

		Constant.LogAnalytics("Game Over Screen Action", "Touch home button", string.Empty, 0);
    }

    public void OnReplayClick()
    {
		if (isTut)
		{
			return;
		}

		// Replay costs one stamina. When it cannot be paid, the stamina popup opens instead, and
		// the tap is logged either way.
		if (StaminaBoard.instance.SubTractStanima(1))
		{
			Replay();
		}
		else 
		{
			popupStamina.gameObject.SetActive(true);
		}
		
		Constant.LogAnalytics("Game Over Screen Action", "Touch replay button", string.Empty, 0);
    }

	private void Replay()
	{
		LeanTween.cancelAll();
		Time.timeScale = 1;
        GameManager.instance.loadingScr.Close(Application.loadedLevelName);
		
		SoundManager.PlaySound("Button");
	}
	
	public void OnGemClick()
	{
		// Spends one crystal: the total is read, reduced by one and written back to "Crystal",
		// then the level reloads and this panel hides. With no crystals nothing happens.
		int total = Constant.GetTotalCrystal();
		
		if (total >= 1)
		{
			total -= 1;
			
			ObscuredPrefs.SetInt("Crystal", total);
			Replay();
			gameObject.SetActive(false);
		}
	}
	
	public void OnWatchVideo()
	{
		// Replay is the video's completion callback, so the level reloads only through that
		// callback.
		AdManager.ShowRewardVideo(Replay, null);
	}
	
	public void OnUpgradeClick()
	{
		LeanTween.cancelAll();
		Time.timeScale = 1;	
		GameManager.instance.loadingScr.Close("Upgrade1");
		
		// In the tutorial, the shop opens on the hero tab and is flagged to continue the upgrade
		// tutorial.
		if (isTut)
		{
			ShopController.startTab = "hero";
			TalkDialogShop.tutUpgrade = true;
		}
		
		SoundManager.PlaySound("Button");

		Constant.LogAnalytics("Game Over Screen Action", "Touch upgrade button", string.Empty, 0);
    }
}
