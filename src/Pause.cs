/*
 * Pause screen that, when enabled, fills in score, coins, stage and main mission, then freezes the
 * game with timeScale 0. Each button path has to undo that: home and replay set timeScale to 1
 * directly, while resume leaves it at 0 and hands over to PauseCount, which restores it after its
 * countdown.
 */
using UnityEngine;

public class Pause : MonoBehaviour {
    public UILabel scoreTxt;
    public UILabel coinTxt;
    public UILabel stageTxt;
    public UILabel missionTxt;
    public GameObject missionDone;
    public GameObject popupStamina;
    public PauseCount pauseCount;

    void OnEnable() {
        coinTxt.text = CoinManager.instance.EarnedCoin.ToString();
        scoreTxt.text = GameManager.instance.Score.ToString();
        // selectedMap is zero-based and selectedLevel one-based, so map 1, level 3 reads "Stage
        // 2-3" and uses listStage[2].
        stageTxt.text = "Stage " + (MapDetail.selectedMap + 1) + "-" + MapDetail.selectedLevel;
        missionTxt.text = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].mainMission.GetDesType();
        WaveMission w = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].mainMission;
        bool done = false;
        // Missions of type DESTROY, HIT or TIME never show as done here; the others ask CheckDone.
        if (w.type == WaveMission.MISSION_TYPE.DESTROY || w.type == WaveMission.MISSION_TYPE.HIT || w.type == WaveMission.MISSION_TYPE.TIME) {
            done = false;
        }
        else {
            done = w.CheckDone();
        }
        if (done) {
            missionDone.SetActive(true);
            missionTxt.color = Color.yellow;
        }
        Time.timeScale = 0;

        Constant.LogAnalytics("Pause Screen Action", "Show pause screen", string.Empty, 0L);
    }
    public void OnHomeClick() {
        Time.timeScale = 1;
        GameManager.instance.loadingScr.Close("MapSelect");
        // Earned coins are banked into the total before leaving the level.
        CoinManager.instance.TotalCoin += CoinManager.instance.EarnedCoin;
        Constant.CheckHighScore(GameManager.instance.Score);
        Constant.LogAnalytics("Pause Screen Action", "Touch home button", string.Empty, 0L);
        Constant.LogAnalytics("Game Balance", "Exit game", "stage_" + (MapDetail.selectedMap + 1) + "_" + MapDetail.selectedLevel, 0L);
    }
    public void OnReplayClick() {
        // Replay costs one stamina; when SubTractStanima fails, the stamina popup opens and the
        // level is not reloaded.
        if (StaminaBoard.instance.SubTractStanima(1)) {
            Replay();
        }
        else {
            popupStamina.SetActive(true);
        }
        Constant.LogAnalytics("Pause Screen Action", "Touch replay button", string.Empty, 0L);
    }
    void Replay() {
        Time.timeScale = 1;
        // Records kills and coins, then zeroes both counters so the reloaded level starts from
        // nothing.
        Constant.AddKill(Enemy.totalKill);
        Constant.AddCoin(CoinManager.instance.EarnedCoin);
        Enemy.totalKill = 0;
        CoinManager.instance.TotalCoin += CoinManager.instance.EarnedCoin;
        CoinManager.instance.EarnedCoin = 0;
        Application.LoadLevel(Application.loadedLevelName);
        Constant.CheckHighScore(GameManager.instance.Score);
    }
    public void OnResume() {
        gameObject.SetActive(false);
        GameManager.instance.ingame.SetActive(true);
        // Time stays frozen here; the countdown sets timeScale back to 1 when it reaches zero.
        pauseCount.StartCount();
        Constant.LogAnalytics("Pause Screen Action", "Resume", string.Empty, 0L);
       
    }
    public void OnPause() {
        // Ignored before the game starts, during a resume countdown, or while time is already
        // frozen.
        if (GameManager.instance.IsStart && !pauseCount.play && Time.timeScale != 0) {
            gameObject.SetActive(true);
            GameManager.instance.ingame.SetActive(false);
            Constant.LogAnalytics("Pause Screen Action", "Pause", string.Empty, 0L);
        }
        
    }
}
