/*
 * Runs the world-detail screen, where the player picks a level inside the chosen world and starts
 * it. Start marks the current level's toggle, shows the world number, caches the stored high
 * score, opens the loading screen and shows the tutorial once. Swipes step through the levels as a
 * ring, and OnSelectMap does the same for a tapped level; both turn levelRotation 45 degrees per
 * level. The buttons open the level panel, spend stamina to load the world's map scene, or go back
 * or to the shop. selectedMap and selectedLevel are static, so they keep their values across scene
 * loads.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class MapDetail : MonoBehaviour
{
	public static MapDetail instance;
	/// <summary>
	/// Static, so the value set by MapItem.OnClickPlay before it loads this scene is still here
	/// when Start runs.
	/// </summary>
	public static int selectedMap = 2;
	public static int selectedLevel = 6;
	public UILabel worldName;
	public LoadingController loadingScr;
    public GameObject levelRotation;
	public LevelDetail levelDetail;
	public GameObject tut1;
	public GameObject tut2;
	public GameObject tut3;
	public GameObject restoreBoard;

	public int highScore;
	public GameObject popupStamina;


	// Use this for initialization
	void Start ()
	{
        if (!MapController.isPlaySound)
        {
            MapController.isPlaySound = true;
            SoundManager.PlayMusic("background");
        }
		instance = this;
		BtLevel.currentLevel.GetComponent<UIToggle> ().Set (true);
		// selectedMap is zero-based: 0 shows "World 01" and 9 shows "World 10".
		worldName.text = "World " + (selectedMap + 1).ToString ("00");
		highScore = GetScore ();
		if (loadingScr != null)
			loadingScr.Open ();
		
		//check tut
		if (ObscuredPrefs.GetInt ("TutDetail", 0) == 0) {
			// The flag is set to 1 right after the first showing, so tut1 and tut3 appear only
			// once, and Update ignores the back key until it is set.
			tut1.SetActive (true);
			tut3.SetActive (true);
			ObscuredPrefs.SetInt ("TutDetail", 1);
		}
		Constant.LogAnalytics("World Screen Action","Show world screen",string.Empty,0);
	}
	//score
	public static int SetScore (int world, int index)
	{
		// Encodes progress as world*100+index, so world 2 level 5 gives 205; comparing codes ranks
		// by world first, then level, while index stays below 100. Returns the new code when it is
		// stored, or -1 when it is not higher.
		int score = world * 100 + index;
		if (score > GetScore ()) {
			ObscuredPrefs.SetInt ("HS", score);
			return score;
		}
		return -1;
	}

	public static int GetScore ()
	{
		return ObscuredPrefs.GetInt ("HS", 0);
	}
	//switch map
	void OnEnable ()
	{
		// Subscribes to a static event, so the handler is removed again in both OnDisable and
		// OnDestroy.
		EasyTouch.On_SwipeEnd += EasyTouch_On_Swipe;
	}

	void EasyTouch_On_Swipe (Gesture gesture)
	{
		int Hlevel = selectedLevel;
		Constant.LogAnalytics ("World Screen Action", "Slide stage", string.Empty, 0);
		// A left swipe moves forward and wraps from MAX_LEVEL to 1; a right swipe moves back and
		// wraps from 1 to MAX_LEVEL; any other direction leaves Hlevel as it was.
		if (gesture.swipe == EasyTouch.SwipeDirection.Left) {
			Hlevel++;
			if (Hlevel > Constant.MAX_LEVEL)
				Hlevel = 1;
		} else if (gesture.swipe == EasyTouch.SwipeDirection.Right) {
			Hlevel--;
			if (Hlevel < 1)
				Hlevel = Constant.MAX_LEVEL;
		}
		BtLevel[] list = FindObjectsOfType<BtLevel> ();

		for (int i = 0; i < list.Length; i++) {
			if (list [i].index == Hlevel) {
				// When IsLock is true, the ring turns, the previous level's toggle is cleared and
				// selectedLevel moves on; otherwise only the target button's toggle is switched
				// on.
				if (list [i].IsLock) {
					LeanTween.cancel (levelRotation);
					// Level n sits at 45*(n-1) degrees around Y, so level 3 is at 90 degrees; the
					// cancel above stops an earlier turn from fighting this one.
					LeanTween.rotateLocal (levelRotation, Vector3.up * 45 * (Hlevel - 1), 0.2f).setEase (LeanTweenType.easeOutCubic);
					for (int j = 0; j < list.Length; j++) {
						if (list [j].index == selectedLevel) {
							list [j].GetComponent<UIToggle> ().Set (false);
							break;
						}
					}
					selectedLevel = Hlevel;
				} else
					list [i].GetComponent<UIToggle> ().Set (true);
				break;
			}
		}
		

		SoundManager.PlaySound ("Move");
	}

	void OnDisable ()
	{
		EasyTouch.On_SwipeEnd -= EasyTouch_On_Swipe;
	}

	void OnDestroy ()
	{
		EasyTouch.On_SwipeEnd -= EasyTouch_On_Swipe;
	}

	// Update is called once per frame
	void Update ()
	{
		//back by key on keyboard
		if (Input.GetKeyUp (KeyCode.Escape) && ObscuredPrefs.GetInt ("TutDetail", 0) != 0) {
			// Escape first closes the open level panel, and only when no panel is open does it
			// leave for world selection.
			if (levelDetail.isActive) {
				levelDetail.Deactive ();
				Constant.LogAnalytics ("Stage Info Screen Action", "Touch back", string.Empty, 0);
			} else {
				OnBackClick ();
				Constant.LogAnalytics ("World Screen Action", "Touch back", string.Empty, 0);
			}
		}
	}

	public void OnSelectMap (int index)
	{
		selectedLevel = index;
		Invoke ("Appear", 0.1f);
		LeanTween.cancel (levelRotation);
		// Same angle rule as a swipe, after cancelling any running turn, so quick taps end at the
		// last level chosen.
		LeanTween.rotateLocal (levelRotation, Vector3.up * 45 * (selectedLevel - 1), 0.2f).setEase (LeanTweenType.easeOutCubic);
	}

	void Appear ()
	{
	}
	//event click on button
	public void OnStartClick ()
	{
		instance.levelDetail.Active ();
		tut1.SetActive (false);
		// Moves the tutorial dialog on to step 2 once the level panel is open.
		tut3.GetComponent<TalkDialogDetail> ().Step = 2;
		SoundManager.PlaySound ("Select");
		Constant.LogAnalytics ("World Screen Action", "Select stage_" + (selectedMap + 1).ToString () + "_" + selectedLevel.ToString (), string.Empty, 0);
	}

	public void OnPlay ()
	{
        // Plays only if one stamina point can be subtracted; otherwise the stamina popup opens
        // instead. World 0 loads "Map" and world n loads "Map" plus n, such as "Map2".
        if (StaminaBoard.instance.SubTractStanima(1))
        {
            SoundManager.PlaySound("Start");
            string mapName = "Map";
            if (selectedMap > 0)
                mapName += selectedMap;
            loadingScr.Close(mapName);
            Constant.LogAnalytics("Stage Info Screen Action", "Touch start", string.Empty, 0);
        } else {
            popupStamina.SetActive(true);
            Constant.LogAnalytics("Stage Info Screen Action", "Stamina popup", "Show stamina popup", 0);
        }
	}

	public void OnBackClick ()
	{
		SoundManager.PlaySound ("Button");
		loadingScr.Close ("MapSelect");
		Constant.LogAnalytics ("World Screen Action", "Touch back button", string.Empty, 0);
	}

	public void OnGunClick ()
	{
		// ShopController.startTab is static, so it is still set when the Upgrade1 scene opens.
		ShopController.startTab = "gun";
		loadingScr.Close ("Upgrade1");
		SoundManager.PlaySound ("Button");
		Constant.LogAnalytics ("Stage Info Screen Action", "Touch guns button", string.Empty, 0);
	}

	public void OnHeroClick ()
	{
		ShopController.startTab = "hero";
		loadingScr.Close ("Upgrade1");
		SoundManager.PlaySound ("Button");
		Constant.LogAnalytics ("Stage Info Screen Action", "Touch heroes button", string.Empty, 0);
	}


}
