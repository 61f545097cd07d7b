using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The shop tutorials as numbered speech steps. Gun tutorial (until IsTutShop): steps 1-10, ending at Home. Hero
/// tutorial (after the first-death upgrade hint, until IsTutShop1): steps 20-25. The shop's items move the action
/// steps on; a tap on the dialog moves the talk steps on.
/// </summary>
public class TalkDialogShop : TalkDialog
{
	public static TalkDialogShop Instance;
	public static bool tutUpgrade;
	public bool isPlaying;
	public Vector2 size = new Vector2(400, 110);
	int step;

	static readonly Dictionary<int, string> texts = new Dictionary<int, string>
	{
		{ 1, "Welcome to the shop! A gun gives your hero a special weapon." },
		{ 2, "Spend your reward: tap the Lazer Beam and unlock it!" },
		{ 3, "Tap Select on the Lazer Beam." },
		{ 4, "Great! Every gun can be made stronger." },
		{ 5, "Tap the Lazer Beam to see its upgrades." },
		{ 7, "Tap Upgrade to raise its power." },
		{ 8, "Well done! Upgraded guns hit harder and charge faster." },
		{ 10, "Now tap Home and go back to the fight!" },
		{ 20, "Let's make your hero stronger too." },
		{ 21, "Tap the default hero." },
		{ 22, "Open its info and tap Upgrade. This one is free!" },
		{ 25, "Great! Your hero is stronger now. Good luck!" },
	};
	// Steps that wait for the player to use the shop, not for a tap on the dialog.
	static readonly int[] actions = { 2, 3, 5, 7, 10, 21, 22 };

	public int Step
	{
		get { return step; }
		set
		{
			step = value;
			// The gun tutorial counts as done once only Home is left.
			if (step == 10)
				ObscuredPrefs.SetInt("IsTutShop", 1);
			InitDialog(texts[step], size, true);
			if (step == 2)
				StartCoroutine(WaitForUnlock());
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		isPlaying = true;
		if (ObscuredPrefs.GetInt("IsTutShop", 0) == 0)
			Step = 1;
		else if (tutUpgrade && ObscuredPrefs.GetInt("IsTutShop1", 0) == 0)
			Step = 20;
		else
		{
			isPlaying = false;
			gameObject.SetActive(false);
		}
	}

	// Step 2 goes on once the Lazer Beam is bought (PopupGun.OnUnlock also selects it).
	IEnumerator WaitForUnlock()
	{
		while (GunData.IsLock(GunData.TYPE.FIRE))
			yield return null;
		Step = GunData.GetIndex() == (int)GunData.TYPE.FIRE ? 4 : 3;
	}

	public void OnNext()
	{
		if (!isPlaying || System.Array.IndexOf(actions, step) >= 0)
			return;
		SoundManager.PlaySound("Button");
		if (step == 25)
		{
			ObscuredPrefs.SetInt("IsTutShop1", 1);
			tutUpgrade = false;
			isPlaying = false;
			Deactive();
			return;
		}
		int next = step + 1;
		while (!texts.ContainsKey(next))
			next++;
		Step = next;
	}
}
