using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the Tut scene (no countdown there): move to the markers, shoot the bugs with a trial rocket gun, fire its
/// special when it is charged (shown with time stopped), clear the field, then the tutorial victory.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager instance;
	public bool canUseWp;
	public GameObject specialTut;
	public TalkDialog dialog;
	bool markersDone;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		StartCoroutine(Run());
	}

	// TutMission1 calls this when the last marker is reached.
	public void OnMarkersDone()
	{
		markersDone = true;
	}

	void Say(string text)
	{
		dialog.InitDialog(text, new Vector2(360, 100), true);
	}

	IEnumerator Run()
	{
		// One frame, so every Start (hero, special button) has run.
		yield return null;
		PlayerController.instance.InitGunData(GunData.TYPE.POISON);
		BtSpecial.instance.Init();
		Say("Welcome, pilot! Move left and right to reach the markers.");
		while (!markersDone)
			yield return null;
		Say("Great! Your gun fires by itself. Destroy the bugs!");
		PlayerController.instance.StartAttack();
		GameManager.instance.IsStart = true;
		GunData gun = PlayerController.instance.GunData;
		while (gun.Progress < 1)
		{
			if (Enemy.count <= 0)
			{
				Spawn();
				yield return new WaitForSeconds(3f);
			}
			yield return null;
		}
		Say("Your special weapon is charged. Tap it!");
		canUseWp = true;
		specialTut.SetActive(true);
		Time.timeScale = 0;
		// BtSpecial hides the hint and restarts time when the special is fired.
		while (specialTut.activeSelf)
			yield return null;
		while (Enemy.count > 0)
			yield return null;
		Say("Well done! You are ready for the real fight.");
		yield return new WaitForSeconds(2f);
		GameManager.instance.OnVictoryTut();
	}

	void Spawn()
	{
		GameManager.instance.gateLeft.Add(Enemy.TYPE.NORMAL, Enemy.SIZE.MEDIUM, Enemy.DIRECTION.RIGHT, 1);
		GameManager.instance.gateLeft.Init();
		GameManager.instance.gateRight.Add(Enemy.TYPE.NORMAL, Enemy.SIZE.MEDIUM, Enemy.DIRECTION.LEFT, 1);
		GameManager.instance.gateRight.Init();
	}
}
