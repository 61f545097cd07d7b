/*
 * Runs the world-selection map screen. Awake sums saved stars, finds the furthest unlocked level
 * for analytics, opens the loading curtain and starts music when the flag is clear. It then either
 * shows the first tutorial or calls Init. Init and the left/right handlers keep selectedMap in
 * range, move every map item, tween the camera and hide the arrow at either end. Swipes go through
 * the same handlers, and Escape closes the topmost open board before leaving for the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class MapController : MonoBehaviour
{
    public static MapController instance = null;
    /// <summary>
    /// Static flag shared with LoadingController, which clears it on some scene changes so that
    /// Awake here plays the background music again.
    /// </summary>
    public static bool isPlaySound;
    public MapItem[] mapItems;
    public UILabel totalStarTxt;
    public int selectedMap;
    public GameObject btLeft;
    public GameObject btRight;
    public GameObject cam;
    public LoadingController loadingScr;
    public GameObject missionView;
    public GameObject achievementView;
    public GameObject buttons;
    public GameObject tut;
    public GameObject chestView;
    public GameObject tut1;
    int totalStars;
    public int TotalStars
    {
        get
        {
            return totalStars;
        }
    }
    public GameObject popupView;
    public DailySpin dailySpine;
    void Awake()
    {
        Time.timeScale = 1;
        instance = this;
        for (int i = 0; i < mapItems.Length; i++)
        {
            // Reads ten star slots per world from keys of the form Stars{world}_{level}; missing
            // keys count as zero.
            for (int j = 0; j < 10; j++)
            {
                totalStars += ObscuredPrefs.GetInt("Stars" + i + "_" + j, 0);
            }
        }
        totalStarTxt.text = totalStars.ToString();

        int levelIndex = 0;
        // Scans up to five worlds in order and stops at the first locked level. levelIndex ends as
        // world*MAX_LEVEL+level of the last unlocked one, so if MAX_LEVEL were 10, world 1 level 3
        // would give 13.
        for (int i = 0; i < 5; i++)
        {
            bool isBreak = false;
            for (int j = 1; j <= Constant.MAX_LEVEL; j++)
            {
                if (!Constant.IsLockLevel(i, j))
                {
                    levelIndex = i * Constant.MAX_LEVEL + j;
                }
                else
                {
                    isBreak = true;
                    break;
                }
            }
            if (isBreak) break;
        }
        Constant.LogUserProperty("current_level", levelIndex.ToString());

        Constant.LogUserProperty("user_stars", totalStars.ToString());

        loadingScr.Open();

        // Music starts only while the flag is clear, so returning to this screen with it set
        // doesn't restart it.
        if (!isPlaySound)
        {
            isPlaySound = true;
            SoundManager.PlayMusic("background");
        }
        // Until MapTut is set, the tutorial covers the screen and Init is skipped, so the map
        // isn't positioned here.
        if (ObscuredPrefs.GetInt("MapTut", 0) == 0)
        {
            tut.SetActive(true);
            buttons.SetActive(false);
        }
        else
        {
            Init();
            // The second tutorial runs once, only after the shop tutorial flag is set, and it
            // jumps the map tutorial to step 10 with its box hidden.
            if (ObscuredPrefs.GetInt("MapTut1", 0) == 0 && ObscuredPrefs.GetInt("IsTutShop", 0) == 1)
            {
                tut1.SetActive(true);
                ObscuredPrefs.SetInt("MapTut1", 1);
                tut.GetComponent<TutorialMap>().step = 10;
                tut.SetActive(true);
                tut.GetComponent<TutorialMap>().box.SetActive(false);
            }
        }

        Constant.LogAnalytics("Menu Screen Action", "Show menu screen", string.Empty, 0);
    }

    public void Init()
    {
        selectedMap = Constant.GetSelectedMap();
        for (int i = 0; i < mapItems.Length; i++)
        {
            mapItems[i].Init();
            mapItems[i].MoveToIndex(selectedMap);
        }
        // Arrows are only hidden here, so a single world hides both.
        if (selectedMap == mapItems.Length - 1)
        {
            btRight.SetActive(false);
        }
        if (selectedMap == 0)
        {
            btLeft.SetActive(false);
        }
        MoveToIndex();
    }

    public void UpdatePosition()
    {
        for (int i = 0; i < mapItems.Length; i++)
        {
            mapItems[i].MoveToIndex(selectedMap);
        }
    }

    public void MoveToIndex()
    {
        LeanTween.cancel(cam);
        // Camera x is -1.55 plus one unit per world, so world 2 goes to 0.45 over 0.4 seconds.
        // Cancelling first stops an earlier tween from fighting this one.
        LeanTween.moveX(cam, -1.55f + selectedMap * 1f, 0.4f);
    }

    public void OnMoveLeft()
    {
        if (selectedMap > 0)
        {
            selectedMap--;
            UpdatePosition();
            MoveToIndex();
            if (selectedMap == 0)
            {
                btLeft.SetActive(false);
            }
            btRight.SetActive(true);
            SoundManager.PlaySound("Move");
            Constant.LogAnalytics("Menu Screen Action", "Slide world", string.Empty, 0);
        }
    }

    public void OnMoveRight()
    {
        if (selectedMap < mapItems.Length - 1)
        {
            selectedMap++;
            UpdatePosition();
            MoveToIndex();
            if (selectedMap == mapItems.Length - 1)
            {
                btRight.SetActive(false);
            }
            btLeft.SetActive(true);
            SoundManager.PlaySound("Move");
            Constant.LogAnalytics("Menu Screen Action", "Slide world", string.Empty, 0);
        }

    }

    public void OnClickShop()
    {
        SoundManager.PlaySound("Button");
        // startTab is set before Close so it is in place when Upgrade1 is loaded.
        ShopController.startTab = "hero";
        loadingScr.Close("Upgrade1");
        Constant.LogAnalytics("Menu Screen Action", "Touch shop button", string.Empty, 0);
        
    }

    void OnEnable()
    {
        EasyTouch.On_SwipeEnd += EasyTouch_On_Swipe;
    }

    void EasyTouch_On_Swipe(Gesture gesture)
    {
        // A left swipe drags content left, so it moves to the next world, and a right swipe goes
        // back.
        if (gesture.swipe == EasyTouch.SwipeDirection.Left)
        {
            OnMoveRight();
        }
        else if (gesture.swipe == EasyTouch.SwipeDirection.Right)
        {
            OnMoveLeft();
        }
    }

    void OnDisable()
    {
        EasyTouch.On_SwipeEnd -= EasyTouch_On_Swipe;
    }

    void OnDestroy()
    {
        // Also unsubscribes on destroy; removing a handler that isn't subscribed has no effect.
        EasyTouch.On_SwipeEnd -= EasyTouch_On_Swipe;
    }

    public void OnBack()
    {
        Application.LoadLevel("Menu");
        Constant.LogAnalytics("Menu Screen Action", "Touch home button", string.Empty, 0);
    }

    public void OnClickMission()
    {
        missionView.GetComponent<MissionBoard>().OnShow();
        Constant.LogAnalytics("Menu Screen Action", "Touch mission button", "show mission popup", 0);
    }

    public void OnClickAchievement()
    {
        achievementView.GetComponent<AchievementBoard>().OnShow();
        Constant.LogAnalytics("Menu Screen Action", "Touch achievement button", "show achievement popup", 0);
    }

	public void OnClickBuyCoin()
    {
        SoundManager.PlaySound("Button");
        ShopController.startTab = "shop";
        loadingScr.Close("Upgrade1");
        Constant.LogAnalytics("Menu Screen Action", "Touch more coin", string.Empty, 0);
    }

    public void OnClickBuyGem()
    {
        SoundManager.PlaySound("Button");
        ShopController.startTab = "shop";
        loadingScr.Close("Upgrade1");
        Constant.LogAnalytics("Menu Screen Action", "Touch more gem", string.Empty, 0);
    }

    void Update()
    {
        // The back key is ignored until the first map tutorial is done. Otherwise it closes, in
        // order, missions, achievements or the daily spin, and leaves for the menu only when no
        // popup is showing.
        if (Input.GetKeyUp(KeyCode.Escape) && ObscuredPrefs.GetInt("MapTut", 0) != 0)
        {
            if(missionView.GetComponent<MissionBoard>().isShow)
            {
                missionView.GetComponent<MissionBoard>().OnBack();
            }
            else if (achievementView.GetComponent<AchievementBoard>().isShow)
            {
                achievementView.GetComponent<AchievementBoard>().OnBack();
            }
            else if (dailySpine.gameObject.activeInHierarchy)
            {
                dailySpine.OnBack();
            }
            else if (popupView == null || !popupView.activeInHierarchy)
            {
                Application.LoadLevel("Menu");
                Constant.LogAnalytics("Menu Screen Action", "Touch back", string.Empty, 0);
            }
        }

    }
}
