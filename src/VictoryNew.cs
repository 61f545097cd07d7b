/*
 * Runs the win-or-fail result screen. Start saves the clear time and combo and adds a bonus of
 * five points per clear-time unit to the score. It picks the win or fail view by whether the
 * stage's main mission is done, and records coins, kills and win progress. It then sets
 * GameManager's Score to zero so that StartSumary can count it back up to scoreValue. While
 * counting, missions are checked and stars lit; after it, the score is stored and the buttons
 * appear. Update eases the coin label toward EarnedCoin, which OnFinishAds doubles after a
 * rewarded video.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class VictoryNew : MonoBehaviour
{
    public RectTransform black;

    public Text scoreText;

    public GameObject[] stars;

    public GameObject sumaryView;

    public GameObject winView;

    public GameObject failView;

    public GameObject success;

    public GameObject fail;

    public Text[] missionTexts;

    public GameObject[] missionDones;

    public Text coinText;

    public Text clearTimeText;

    public Text comboText;

    public Text bonusText;

    public Text coinFirstReward;

    /// <summary>
    /// Whole-number clear time. Each unit is worth 5 bonus points.
    /// </summary>
    private int clearTime;

    /// <summary>
    /// The score StartSumary counts up to: the game score plus the clear-time bonus.
    /// </summary>
    private int scoreValue;

    public GameObject buttons;

    public GameObject newScore;

    public GameObject failed;

    public GameObject perfect;

    public GameObject btVideo;

    /// <summary>
    /// One flag per star index 0 to 2. Each is set once during the count and never cleared.
    /// </summary>
    private bool mission1;

    private bool mission2;

    private bool mission3;

    /// <summary>
    /// Either winView or failView, chosen in Start. It is later compared with winView to tell
    /// whether the stage was won.
    /// </summary>
    private GameObject resultView;

    private bool doneMission;

    /// <summary>
    /// The coin value shown on screen, kept as a float so Update can ease it by fractions.
    /// </summary>
    private float tmpCoin;

    public ParticleSystem coinEffect;

    void Start()
    {
        LeanTween.alpha(black, 0.8f, 0.5f);

        clearTimeText.text = GameManager.ConvertTime(GameManager.instance.timeCount);

        clearTime = (int)GameManager.instance.clearTime;

        comboText.text = Combo.instance.highestCombo.ToString();

        Constant.SaveTimeClear(clearTime, MapDetail.selectedMap, MapDetail.selectedLevel);

        Constant.SaveHighestCombo(Combo.instance.highestCombo, MapDetail.selectedMap, MapDetail.selectedLevel);

        // For example, a clear time of 40 gives a bonus of 200, shown with group separators.
        bonusText.text = (clearTime * 5).ToString("N0");

        comboText.text = Combo.instance.highestCombo.ToString();

        ButtonMission.COMBOCOUNT = Mathf.Max(ButtonMission.COMBOCOUNT, Combo.instance.highestCombo);

        scoreValue = GameManager.instance.Score + clearTime * 5;

        // Score holds the total, bonus included, before the main mission is checked. This lets a
        // score mission count the bonus.
        GameManager.instance.Score = scoreValue;

        // selectedLevel starts at 1, so it is reduced by 1 to index listStage. The main mission
        // alone decides between win and fail.
        if (GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].mainMission.CheckDone())
        {
            Constant.UnLockLevel(MapDetail.selectedMap, MapDetail.selectedLevel + 1);

            resultView = winView;

            // The video button is offered only on a win, and only if an ad is ready.
            btVideo.SetActive(AdManager.IsReady());
			Constant.LogAnalytics("Game Balance", "Mission success", "stage_" + (MapDetail.selectedMap + 1) + "_" + MapDetail.selectedLevel, 0);
			Constant.LogFirebaseEvent("Mission success");
        }
        else
        {
            resultView = failView;

            btVideo.SetActive(false);

			Constant.LogAnalytics("Game Balance", "Mission fail", "stage_" + (MapDetail.selectedMap + 1) + "_" + MapDetail.selectedLevel, 0);
			Constant.LogFirebaseEvent("Mission fail");
        }

        // Score starts again from zero so that the count in StartSumary can re-check a score
        // mission as the score rises.
        GameManager.instance.Score = 0;
        scoreText.text = GameManager.instance.Score.ToString("N0");

        CoinManager.instance.TotalCoin += CoinManager.instance.EarnedCoin;

        Constant.AddKill(Enemy.totalKill);

        Constant.AddCoin(CoinManager.instance.EarnedCoin);

        coinText.text = CoinManager.instance.EarnedCoin.ToString("N0");

        tmpCoin = CoinManager.instance.EarnedCoin;

        // WIN_COUNT rises only on a win, but the win-mission check below runs in both cases.
        if (resultView == winView)
            ButtonMission.WIN_COUNT++;

        if (ButtonMission.CheckDone(ButtonMission.MISSION_TYPE.WIN))
        {
            MissionPopup.instance.ShowMission(ButtonMission.MISSION_TYPE.WIN);
        }

        Enemy.totalKill = 0;

        missionTexts[0].text = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].mainMission.GetDesType();
        missionTexts[1].text = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].secondMission.GetDesType();
        missionTexts[2].text = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].thirdMission.GetDesType();

        StartCoroutine(StartSumary());
    }

    /// <summary>
    /// index 0 to 2 picks the star to unlock, the mission text to turn yellow and the star to show.
    /// The shake is called by name after 0.2 seconds.
    /// </summary>
    private void OnDoneMission(int index)
    {
        Constant.UnLockStars(MapDetail.selectedMap, MapDetail.selectedLevel, index);
        missionTexts[index].color = Color.yellow;
        success.SetActive(true);
        stars[index].SetActive(true);
        Invoke("Shake", 0.2f);
    }

    private IEnumerator StartSumary()
    {
        resultView.SetActive(true);
        yield return new WaitForSeconds(2);

        sumaryView.SetActive(true);
        yield return new WaitForSeconds(2);

        WaveMission mission = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].mainMission;
        // A main mission that is not about score is decided here, before counting starts. A score
        // mission may fail here and succeed during the count.
        mission1 = mission.CheckDone();
        if (mission1)
        {

            OnDoneMission(0);
        }
        SoundManager.PlaySound("beep");
        while (scoreValue > GameManager.instance.Score)
        {
            // The step is one fiftieth of the target, at least 1, and never more than what
            // remains. With scoreValue 1000 the steps are 20, about 50 rounds of 0.05 s. With
            // scoreValue 30, 30/50 is 0, so the step is 1.
            int tmp = Mathf.Min(Mathf.Max(1, scoreValue / 50), scoreValue - GameManager.instance.Score);
            GameManager.instance.Score += tmp;
            scoreText.text = GameManager.instance.Score.ToString("N0");

            // A score main mission is checked again after each step. When it succeeds, the next
            // level is unlocked here, because Start unlocks only if the mission was done from the
            // start.
            if (mission.type == WaveMission.MISSION_TYPE.SCORE && !mission1)
            {
                mission1 = mission.CheckDone();
                if (mission1)
                {
                    stars[0].SetActive(true);
                    OnDoneMission(0);
                    Constant.UnLockLevel(MapDetail.selectedMap, MapDetail.selectedLevel + 1);
                    yield return new WaitForSeconds(0.5f);
                    SoundManager.PlaySound("shoot3");
                }
            }

            // The second and third missions are checked only after the main one is done. Each is
            // checked on every step until it is done.
            if (mission1)
            {
                if (!mission2)
                {
                    mission2 = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].secondMission.CheckDone();
                    if (mission2) OnDoneMission(1);
                }

                if (!mission3)
                {
                    mission3 = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].thirdMission.CheckDone();
                    if (mission3) OnDoneMission(2);
                }
            }

            SoundManager.StopSound("beep");
            yield return new WaitForSeconds(0.05f);
        }

        Constant.AddScore(scoreValue);
        // CheckHighScore reports whether scoreValue is a new best. That result drives the
        // new-score badge and the stage upload.
        bool checkScore = Constant.CheckHighScore(scoreValue);

        if (checkScore)
        {
            newScore.SetActive(true);

            Invoke("Shake", 0.2f);

            if (resultView == winView)
			{
				// Stage stats are uploaded only on a win, using the stored clear time and highest
				// combo.
				DeviceStatistics.instance.PushStage(MapDetail.selectedMap, MapDetail.selectedLevel, scoreValue, Constant.GetTimeClear(MapDetail.selectedMap, MapDetail.selectedLevel), Constant.GetHighestCombo(MapDetail.selectedMap, MapDetail.selectedLevel));
            }
        }


        if (!mission1)
        {
            fail.SetActive(true);
            failed.SetActive(true);
            SmartVoucher.instance.ShowVoucher();
        }
        else
        {
            // Perfect appears only when all three missions are done.
            if (mission2 && mission3)
            {
                perfect.SetActive(true);
            }

            // The flag is set before the reward is paid, so a replay of the stage never pays it
            // again.
            if (!Constant.IsFirstRewarded(MapDetail.selectedMap, MapDetail.selectedLevel))
            {
                Constant.SetFirstReward(MapDetail.selectedMap, MapDetail.selectedLevel);
                int reward = (int)GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].firstReward;
                CoinManager.instance.TotalCoin += reward;
                coinFirstReward.gameObject.SetActive(true);
                coinFirstReward.text = "+" + reward.ToString("N0");
            }
        }

		buttons.SetActive(true);
    }

    void Update()
    {
        if (tmpCoin != CoinManager.instance.EarnedCoin)
        {
            // Each frame closes a share of the gap equal to Time.deltaTime * 5: at 60 fps that is
            // about 8%, so the label slows as it nears EarnedCoin.
            tmpCoin = Mathf.Lerp(tmpCoin, CoinManager.instance.EarnedCoin, Time.deltaTime * 5);
            coinText.text = Mathf.RoundToInt(tmpCoin).ToString("N0");
        }
    }

    public void Shake()
    {
        StartCoroutine(ShakeCamera.instance.ProcessShake(10, 1, sumaryView.transform));
        SoundManager.PlaySound("shoot3");
    }

    public void OnHomeClick()
    {
        GameManager.instance.loadingScr.Close("MapSelect");
        SoundManager.PlaySound("Button");
        Constant.LogAnalytics("Win Screen Action", "Touch home button", string.Empty, 0);
    }

    public void OnReplayClick()
    {
        // Reloads the scene that is open now.
        GameManager.instance.loadingScr.Close(Application.loadedLevelName);
        SoundManager.PlaySound("Button");
    }

    public void OnNextClick()
    {
        GameManager.instance.loadingScr.Close("MapDetail");
        SoundManager.PlaySound("Button");

        Constant.LogAnalytics("Win Screen Action", "Touch next level button", string.Empty, 0);
    }

    public void VideoClick()
    {
        Constant.LogAnalytics("Video Rewarded", "Select bonus video", string.Empty, 0);
        btVideo.SetActive(false);
        // The button is hidden first, so one ad can't be requested twice. OnFinishAds runs as the
        // reward callback.
        AdManager.ShowRewardVideo(OnFinishAds, null);
        SoundManager.PlaySound("Button");

        Constant.LogAnalytics("Win Screen Action", "Touch video button", string.Empty, 0);
    }

    private void OnFail()
    {
        Constant.LogAnalytics("Video Rewarded", "Show bonus video fail", string.Empty, 0);
    }

    private void OnFinishAds()
    {
        Constant.LogAnalytics("Video Rewarded", "Show bonus video success", AdManager.adsShow.ToString(), 0);
        // Earned coins are banked a second time, then EarnedCoin is doubled so the label eases up.
        // With 100 earned, the totals gain another 100 and the label moves from 100 to 200.
        Constant.AddCoin(CoinManager.instance.EarnedCoin);
        CoinManager.instance.TotalCoin += CoinManager.instance.EarnedCoin;
        CoinManager.instance.EarnedCoin = CoinManager.instance.EarnedCoin * 2;

        // Spawns 15 pooled coin effects around the button, aimed just left of the coin label. Each
        // gets a callback that restarts coinEffect from time zero.
        for (int i = 0; i < 15; i++)
        {
            Transform coin = MyPool.SpawnObj("Effect", "CoinEff", btVideo.transform.position + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f)), Quaternion.Euler(Vector3.forward * Random.Range(0, 360)));
            coin.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            coin.gameObject.layer = gameObject.layer;
            coin.GetComponent<CoinEffect>().target = coinText.transform.position - Vector3.right * 0.2f;
            coin.GetComponent<CoinEffect>().velocity = 4;
            coin.GetComponent<CoinEffect>().Init(delegate()
            {
                coinEffect.gameObject.SetActive(true);
                coinEffect.time = 0;
                coinEffect.Play();
            });
        }
    }
}
