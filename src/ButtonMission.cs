using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A daily mission row. One mission runs at a time (MissionBoard starts the next); each day's missions are rolled by
/// NewMission. Level, status and progress are saved with ObscuredPrefs as MissionLevel/MissionStatus/MissionCount +
/// type, so the static counters keep counting in the stages. ALL is the row for finishing every mission of the day.
/// </summary>
public class ButtonMission : MonoBehaviour
{
	public enum MISSION_TYPE { KILL, COIN, COMBO, WIN, ALL }
	public enum STATUS { WAIT_PROGRESS, INPROGRESS, WAIT_CLAIM, COMPLETED }

	public MISSION_TYPE type;
	public UILabel missionName;
	public UILabel missionDes;
	public UILabel missionValue;
	public UILabel progressTxt;
	public UILabel status;
	public UISprite progress;
	public GameObject btClaim;

	// Targets by type and level; the reward is 5, 10 or 20 gems by level.
	static readonly int[][] targets = { new int[] { 50, 100, 200 }, new int[] { 1000, 3000, 5000 }, new int[] { 20, 30, 50 }, new int[] { 3, 3, 3 }, new int[] { 4, 4, 4 } };
	static readonly int[] rewards = { 5, 10, 20 };
	static readonly string[] names = { "Bug Destroyer", "Coin Collector", "Nonstop Firing", "Three Victories", "Daily Hero" };
	static readonly string[] descriptions = { "Destroy [VALUE] bugs", "Collect [VALUE] coins", "Reach a [VALUE] combo", "Win [VALUE] stages", "Finish all daily missions" };

	public static int KILL_COUNT { get { return Count(MISSION_TYPE.KILL); } set { SetCount(MISSION_TYPE.KILL, value); } }
	public static int WIN_COUNT { get { return Count(MISSION_TYPE.WIN); } set { SetCount(MISSION_TYPE.WIN, value); } }
	public static int COMBOCOUNT { get { return Count(MISSION_TYPE.COMBO); } set { SetCount(MISSION_TYPE.COMBO, value); } }
	public static int COIN_COUNT { get { return Count(MISSION_TYPE.COIN); } set { SetCount(MISSION_TYPE.COIN, value); } }

	static int Count(MISSION_TYPE t) { return ObscuredPrefs.GetInt("MissionCount" + t, 0); }
	static void SetCount(MISSION_TYPE t, int value) { ObscuredPrefs.SetInt("MissionCount" + t, value); }
	static int Level(MISSION_TYPE t) { return ObscuredPrefs.GetInt("MissionLevel" + t, 0); }
	static int Target(MISSION_TYPE t) { return targets[(int)t][Level(t)]; }
	static STATUS GetStatus(MISSION_TYPE t) { return (STATUS)ObscuredPrefs.GetInt("MissionStatus" + t, 0); }
	static void SetStatus(MISSION_TYPE t, STATUS s) { ObscuredPrefs.SetInt("MissionStatus" + t, (int)s); }

	// ALL counts the missions completed.
	static int Progress(MISSION_TYPE t)
	{
		if (t != MISSION_TYPE.ALL)
			return Count(t);
		int done = 0;
		for (int i = 0; i < (int)MISSION_TYPE.ALL; i++)
		{
			if (GetStatus((MISSION_TYPE)i) == STATUS.COMPLETED)
				done++;
		}
		return done;
	}

	// True once, when the running mission of that type has just been fulfilled; it then waits to be claimed.
	public static bool CheckDone(MISSION_TYPE t)
	{
		STATUS s = GetStatus(t);
		if ((s != STATUS.INPROGRESS && !(t == MISSION_TYPE.ALL && s == STATUS.WAIT_PROGRESS)) || Progress(t) < Target(t))
			return false;
		SetStatus(t, STATUS.WAIT_CLAIM);
		return true;
	}

	public STATUS Mission_status
	{
		get { return GetStatus(type); }
		set
		{
			// A mission counts from the moment it starts.
			if (value == STATUS.INPROGRESS && GetStatus(type) != STATUS.INPROGRESS)
				SetCount(type, 0);
			SetStatus(type, value);
			Show();
		}
	}

	public void Load()
	{
		CheckDone(type);
		Show();
	}

	public void NewMission()
	{
		ObscuredPrefs.SetInt("MissionLevel" + type, Random.Range(0, 3));
		SetStatus(type, STATUS.WAIT_PROGRESS);
		Show();
	}

	public void OnClickClaim()
	{
		if (Mission_status != STATUS.WAIT_CLAIM)
			return;
		CoinManager.instance.TotalCrystal += rewards[Level(type)];
		Mission_status = STATUS.COMPLETED;
		SoundManager.PlaySound("Launch");
		if (type == MISSION_TYPE.ALL)
			MissionBoard.instance.OnDoneMissions();
		else
			MissionBoard.instance.CheckButtons();
	}

	void Show()
	{
		STATUS s = GetStatus(type);
		int target = Target(type);
		int value = s >= STATUS.WAIT_CLAIM ? target : s == STATUS.WAIT_PROGRESS && type != MISSION_TYPE.ALL ? 0 : Mathf.Min(Progress(type), target);
		missionName.text = names[(int)type];
		missionDes.text = descriptions[(int)type].Replace("[VALUE]", target.ToString("N0"));
		missionValue.text = rewards[Level(type)].ToString();
		progress.fillAmount = value / (float)target;
		progressTxt.text = value + "/" + target;
		btClaim.SetActive(s == STATUS.WAIT_CLAIM);
		status.text = s == STATUS.COMPLETED ? "COMPLETED" : s == STATUS.WAIT_PROGRESS && type != MISSION_TYPE.ALL ? "WAITING" : string.Empty;
	}
}
