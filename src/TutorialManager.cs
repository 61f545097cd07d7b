using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the Tut scene (no countdown there): walk to the markers, shoot the bugs with a trial rocket gun, fire its
/// special when it is charged (shown with time stopped), clear the field, then the tutorial victory.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager instance;
	public bool canUseWp;
	public GameObject specialTut;
	public TalkDialog dialog;
	public BtTut btTut;
	public Vector2 size = new Vector2(360, 100);
	int markers;

	void Awake()
	{
		instance = this;
		// Runs before GameManager's Awake: nothing has picked a stage on a first launch, so the tutorial counts as 1-1.
		MapDetail.selectedMap = 0;
		MapDetail.selectedLevel = 1;
	}

	void Start()
	{
		GameManager.instance.mapName.text = "Tutorial";
		// Before the hero's Start, which shows this gun on the special button.
		PlayerController.instance.InitGunData(GunData.TYPE.POISON);
		StartCoroutine(Run());
	}

	// TutMission1 calls this each time a marker is reached.
	public void OnMarker()
	{
		markers++;
	}

	void Say(string text)
	{
		dialog.InitDialog(text, size, true);
	}

	IEnumerator Run()
	{
		Say("Welcome, pilot! Hold LEFT to walk to the marker on your left.");
		while (markers < 1)
			yield return null;
		Say("Good! Now hold RIGHT to walk to the marker on your right.");
		while (markers < 2)
			yield return null;
		btTut.OnPress();
		Say("Your gun fires up by itself. Walk under the bugs to shoot them!");
		PlayerController.instance.StartAttack();
		GameManager.instance.IsStart = true;
		GunData gun = PlayerController.instance.GunData;
		while (gun.Progress < 1 || Enemy.count <= 0)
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
		Say("Boom! Now clear the rest of the bugs.");
		while (Enemy.count > 0)
			yield return null;
		Say("Well done! You are ready for the real fight.");
		yield return new WaitForSeconds(2f);
		dialog.Deactive();
		GameManager.instance.OnVictoryTut();
	}

	// One bug from the gate on the far side of the hero, bouncing towards him.
	void Spawn()
	{
		bool right = PlayerController.instance.transform.position.x < 0;
		Gate gate = right ? GameManager.instance.gateRight : GameManager.instance.gateLeft;
		gate.Add(Enemy.TYPE.NORMAL, Enemy.SIZE.SMALL, right ? Enemy.DIRECTION.LEFT : Enemy.DIRECTION.RIGHT, 1);
		gate.Init();
	}
}
