using UnityEngine;

/// <summary>
/// A mission line of the old Victory screen: Check lights its star (and saves it) when that mission of the stage is
/// done.
/// </summary>
public class Archive : MonoBehaviour
{
	public int mission;
	public GameObject star;
	public UILabel text;

	public void Check()
	{
		GameStage stage = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1];
		WaveMission m = mission == 0 ? stage.mainMission : mission == 1 ? stage.secondMission : stage.thirdMission;
		text.text = m.GetDesType();
		bool done = m.CheckDone();
		star.SetActive(done);
		if (done)
		{
			Constant.UnLockStars(MapDetail.selectedMap, MapDetail.selectedLevel, mission);
			SoundManager.PlaySound("Unlock");
		}
	}
}
