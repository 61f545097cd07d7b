/*
 * Shows a stage-info panel for the level chosen in MapDetail. Active fades in a backdrop and
 * slides the board in. Half a second later, ShowContent fills the stars, mission texts, reward and
 * records from GameData and Constant. Deactive schedules Hide, which plays the tweens backward
 * after 0.2 seconds. Both entry points cancel pending Invokes first, so a quick open-then-close
 * doesn't let a stale ShowContent or Hide run.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDetail : MonoBehaviour {
	public GameObject black;
	public GameObject board;
	public GameObject content;
	public Text highScoreTxt;
	public Text highComboTxt;
	public Text timeClearTxt;
	public Text stageName;
	public Text firstReward;
	
	public Image[] stars;
	public Sprite starActive;
	public Sprite starInactive;
	
	public Text mainMission;
	public Text secondMission;
	public Text lastMission;
	
	public GameObject mainMissionDone;
	public GameObject secondMissionDone;
	public GameObject lastMissionDone;
	public GameObject firstRewardDone;
	
	WaveMission first, second, last;
	
	public bool isActive;
	
	public void Active()
	{
		CancelInvoke();
		black.SetActive(true);
		board.SetActive(true);
		
		black.GetComponent<TweenAlpha>().PlayForward();
		board.GetComponent<TweenPosition>().PlayForward();
		
		content.GetComponent<InterfaceAnimManager>().startDisappear(true);
		// The map number is shown one-based and the level as stored, so map 0 level 3 reads "Stage
		// 1-3".
		stageName.text = "Stage " + (MapDetail.selectedMap+1) + "-" + MapDetail.selectedLevel;
		Invoke("ShowContent", 0.5f);
		isActive = true;
	}
	
	void ShowContent()
	{
		content.GetComponent<InterfaceAnimManager>().startAppear(false);
		GameObject[] dones = {mainMissionDone, secondMissionDone, lastMissionDone};
		int numStar = Constant.GetLevelStars(MapDetail.selectedMap, MapDetail.selectedLevel);
		// Assumes three entries in stars. The first numStar stars and their mission ticks are lit,
		// so 2 stars lights indices 0 and 1.
		for(int i = 0; i < 3; i++){
			if(i<numStar){
				stars[i].sprite = starActive;
				dones[i].SetActive(true);
			}else{
				stars[i].sprite = starInactive;
				dones[i].SetActive(false);
			}
		}
		// Levels are one-based while listStage is zero-based, hence the minus one.
		first = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel-1].mainMission;
		second = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel-1].secondMission;
		last = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel-1].thirdMission;
		firstReward.text = "First victory: "+ GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel-1].firstReward.ToString("N0");
		firstRewardDone.SetActive(Constant.IsFirstRewarded(MapDetail.selectedMap, MapDetail.selectedLevel));
		
		mainMission.text = first.GetDesType();
		secondMission.text = second.GetDesType();
		lastMission.text = last.GetDesType();
		
		int highScore = Constant.GetHighScore(MapDetail.selectedMap, MapDetail.selectedLevel);
		// A score of zero or less shows a placeholder instead of a formatted number.
		if(highScore > 0){
			highScoreTxt.text = Constant.GetHighScore(MapDetail.selectedMap, MapDetail.selectedLevel).ToString("N0");
		}else{
			highScoreTxt.text = "000000";
		}
		int combo = Constant.GetHighestCombo(MapDetail.selectedMap, MapDetail.selectedLevel);
		// A stored value of -1 is treated as no record and shown as question marks.
		if(combo==-1){
			highComboTxt.text = "Highest Combo: ???";
		}else{
			highComboTxt.text = "Highest Combo: "+combo.ToString("N0");
		}
		
		int timeClear = Constant.GetTimeClear(MapDetail.selectedMap, MapDetail.selectedLevel);
		if(timeClear == -1){
			timeClearTxt.text = "Clear Time: ???";
		}else{
			timeClearTxt.text = "Clear Time: "+GameManager.ConvertTime(timeClear);
		}
	}
	
	public void Deactive()
	{
		CancelInvoke();
		Invoke("Hide", 0.2f);
		isActive = false;
        Constant.LogAnalytics("Stage Info Screen Action", "Touch dismiss", string.Empty, 0);
    }

	void Hide()
	{
		black.GetComponent<TweenAlpha>().PlayReverse();
		board.GetComponent<TweenPosition>().PlayReverse();
	}
}
