/*
 * Shows a second-chance popup after the player dies (DEAD) or runs out of time (TIME_UP). The
 * player can pay 3 crystals or watch a rewarded video. Start hides whichever option is unavailable
 * and centres the other one. A gem payment or a successful video leads to Active, which revives
 * the player or adds 15 seconds. OnBack and a failed video both end the game instead. Every path
 * hides the popup. Active sets timeScale to 0 and hands off to pauseView.OnResume, while the
 * game-over paths set timeScale back to 1.
 */
using UnityEngine;

public class AskBoard : MonoBehaviour
{
    /// <summary>
    /// Start sets this to true, so CanAsk returns false once this popup has started, and nothing
    /// here sets it back.
    /// </summary>
    public bool isAsk;
    public GameObject btVideo;
    public GameObject btGem;
    public UILabel title;
    public UILabel des;
    public UILabel gemTxt;
    public UILabel videoTxt;
    public enum REASON
    {
        TIME_UP,
        DEAD
    }
    public REASON reason;
	// Use this for initialization
	void Start () {
        isAsk = true;
        if (reason == REASON.TIME_UP)
        {
            title.text = "Time Up";
            des.text = "Would you like to pay gems or watch a video to get 15 more seconds?";
        }

        // The 3-crystal price matches OnClickGem and CanAsk. If the player cannot afford it, the
        // gem button is hidden and the video button is moved to x = 0 so it sits alone in the
        // centre.
        if (CoinManager.instance.TotalCrystal < 3)
        {
            gemTxt.color = new Color(100, 100, 100);
            btGem.GetComponent<UIButton>().defaultColor = new Color(100, 100, 100);
            btGem.SetActive(false);
            btVideo.transform.localPosition = new Vector3(0, btVideo.transform.localPosition.y, btVideo.transform.localPosition.z);
        }
        // This mirrors the gem check above. With no ad ready, the video button is hidden and the
        // gem button is centred instead.
        if (!AdManager.IsReady())
        {
            videoTxt.color = new Color(100, 100, 100);
            btVideo.GetComponent<UIButton>().defaultColor = new Color(100, 100, 100);
            btVideo.SetActive(false);
            btGem.transform.localPosition = new Vector3(0, btGem.transform.localPosition.y, btGem.transform.localPosition.z);
			GoogleAnalyticsV3.instance.LogEvent("Game Play", "Can not show ads ", "gameplay", 0);
        }

        Constant.LogAnalytics("Video Rewarded","Show retrieve popup");
        Constant.LogAnalytics("Gem","Show retrieve popup");
    }

    public bool CanAsk()
    {
        // Returns true only if this popup has not started yet and at least one payment route is
        // open. For example, 2 crystals and no ready ad gives false.
        return (!isAsk) && ((CoinManager.instance.TotalCrystal >= 3) || (AdManager.IsReady()));
    }

    public void OnClickVideo()
    {
        Constant.LogAnalytics("Video Rewarded","Select retrieve video");
        if (AdManager.IsReady())
        {
            // The button is hidden before the ad starts, so it cannot be pressed a second time
            // while the video plays.
            btVideo.SetActive(false);
            AdManager.ShowRewardVideo(OnActive, OnFail);
			GoogleAnalyticsV3.instance.LogEvent("Game Play", "Watch ads when die", "gameplay", 0);
        }
    }

    public void OnActive()
    {
        Constant.LogAnalytics("Video Rewarded","Show retrieve video success", AdManager.adsShow.ToString());
        Active();
    }

    public void OnFail()
    {
        // This failure path ends the game the same way as OnBack. For TIME_UP, clearTime is zeroed
        // before OnGameOver is called.
        Constant.LogAnalytics("Video Rewarded", "Show retrieve video fail", AdManager.adsType.ToString());
        gameObject.SetActive(false);
        Time.timeScale = 1;
        if (reason == REASON.TIME_UP) GameManager.instance.clearTime = 0;
        GameManager.instance.OnGameOver();
    }

    public void OnClickGem()
    {
        // The crystal count is checked again at click time. The 3 crystals are deducted before
        // Active applies the reward.
        if (CoinManager.instance.TotalCrystal >= 3)
        {
            btGem.SetActive(false);
            CoinManager.instance.TotalCrystal -= 3;
            Active();

			GoogleAnalyticsV3.instance.LogEvent("Game Play", "Pay gem when die", "gameplay", 0);
            Constant.LogAnalytics("Gem","Select gem success");
        }
    }


    /// <summary>
    /// Applies the reward after either payment. Both branches set timeScale to 0 and leave resuming
    /// play to pauseView.OnResume.
    /// </summary>
    private void Active()
    {
        gameObject.SetActive(false);
        if (reason == REASON.DEAD)
        {
			PlayerController.instance.Revive();

			Time.timeScale = 0;
			GameManager.instance.pauseView.OnResume();
        }
        else
            if (reason == REASON.TIME_UP)
            {
                // Matches the 15 extra seconds promised in the TIME_UP description text.
                GameManager.instance.clearTime += 15;
				Time.timeScale = 0;
				GameManager.instance.pauseView.OnResume();
            }
    }

    public void OnBack()
    {
        // Declining follows the same game-over steps as a failed video, plus its own cancel
        // analytics.
        gameObject.SetActive(false);
        Time.timeScale = 1;
        if (reason == REASON.TIME_UP) GameManager.instance.clearTime = 0;
        GameManager.instance.OnGameOver();

		GoogleAnalyticsV3.instance.LogEvent("Game Play", "Cancel revive", "gameplay", 0);
        Constant.LogAnalytics("Video Rewarded","Cancel retrieve");
        Constant.LogAnalytics("Gem", "Cancel retrieve");
    }
}
