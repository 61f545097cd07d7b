/*
 * Shows the stage result on a legacy-UI win screen and saves its outcome. On start it saves clear
 * time, highest combo, high score, unlocks, coins and kills, and counts a win toward the win
 * mission. Two seconds later the summary appears, three archive checks run in turn, and then
 * Update moves clear time into the score two units per frame.
 */
using UnityEngine;
using System.Collections;

public class Victory : MonoBehaviour {

	public Archive[] archive;

	public UILabel stage;

	public UILabel bonus;

	public UILabel score;

	public UILabel highestCombo;

	public UILabel timeCount;

	public UILabel money;

	public GameObject summary;

	private int scoreValue;

	private int clearTime;

	private bool countTime;

	// Use this for initialization
	void Start () {
		// The map index gets +1 but the level does not: map 0, level 3 shows "Stage 1-3".
		stage.text = "Stage " + (MapDetail.selectedMap + 1) + "-" + MapDetail.selectedLevel;

		timeCount.text = "Clear time: " + GameManager.ConvertTime(GameManager.instance.timeCount);

		clearTime = (int) GameManager.instance.clearTime;

		Constant.SaveTimeClear(clearTime, MapDetail.selectedMap, MapDetail.selectedLevel);

		Constant.SaveHighestCombo (Combo.instance.highestCombo, MapDetail.selectedMap, MapDetail.selectedLevel);

		bonus.text = "Bonus: " + GameManager.ConvertTime(clearTime);

		highestCombo.text = "Highest combo: " + Combo.instance.highestCombo;

		ButtonMission.COMBOCOUNT = Mathf.Max(ButtonMission.COMBOCOUNT, Combo.instance.highestCombo);

		scoreValue = GameManager.instance.Score;

		Constant.CheckHighScore (scoreValue);

		score.text = scoreValue.ToString();

		// Invoke finds the method by its name, so ShowSummary must keep that name.
		Invoke("ShowSummary", 2);

		Constant.UnLockLevel (MapDetail.selectedMap, MapDetail.selectedLevel + 1);

		Constant.UnLockStars (MapDetail.selectedMap, MapDetail.selectedLevel, 0);

		CoinManager.instance.TotalCoin += CoinManager.instance.EarnedCoin;

		Constant.AddKill (Enemy.totalKill);

		Constant.AddCoin (CoinManager.instance.EarnedCoin);

		ButtonMission.WIN_COUNT ++;
		if (ButtonMission.CheckDone (ButtonMission.MISSION_TYPE.WIN)) {
			MissionPopup.instance.ShowMission (ButtonMission.MISSION_TYPE.WIN);		
		}

		// The kill count has already been added to the stored total, so it is reset here and the
		// next level starts from zero.
		Enemy.totalKill = 0;
	}

	private void ShowSummary()
	{
		money.text = CoinManager.instance.EarnedCoin.ToString();
		summary.SetActive (true);

		StartCoroutine(CheckArchive());
	}

	private IEnumerator CheckArchive()
	{
		yield return new WaitForSeconds(0.5f);
		// archive must hold at least three entries.
		archive[0].Check();

		yield return new WaitForSeconds(0.3f);
		archive[1].Check();

		yield return new WaitForSeconds(0.3f);
		archive[2].Check();

		yield return new WaitForSeconds(0.3f);
		countTime = true;
	}

	void Update()
	{
		if (countTime) {
			// The Min stops the last step from passing zero: a clear time of 5 moves 2, then 2,
			// then 1 into the score over three frames.
			int tmp = Mathf.Min(2, clearTime);
			clearTime -= tmp;
			scoreValue += tmp;
			bonus.text = "Bonus: " + GameManager.ConvertTime (clearTime);
			score.text = scoreValue.ToString ();
			if (clearTime <= 0) {
				countTime = false;
				// This runs once, when counting ends, so the final score is stored only after the
				// whole bonus has been added.
				Constant.AddScore (scoreValue);
				Constant.CheckHighScore (scoreValue);
			}
		}
	}

	public void OnNext()
	{
		GameManager.instance.loadingScr.Close ("MapDetail");
	}

	public void OnBack()
	{
		GameManager.instance.loadingScr.Close ("MapDetail");
	}

	public void Shake()
	{
		StartCoroutine (ShakeCamera.instance.ProcessShake (10, 1, summary.transform));
	}
}
