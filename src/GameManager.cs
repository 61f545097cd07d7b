/*
 * Runs a single stage. Awake resets the static enemy counters, opens the loading screen, computes
 * the time limit from stage data plus the TIME ability bonus, and logs analytics. StartGame starts
 * the player's attack and attaches the wave manager chosen by map and level. While IsStart is
 * true, Update counts clearTime down, scaled by timeSlower. When time runs out, it either offers
 * askBoard or ends the game. OnGameOver, OnVictory and OnVictoryTut stop the timer and swap the UI
 * panels.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
	
	public Gate gateCenter;
	public Gate gateLeft;
	public Gate gateRight;
	public Gate gateDownRight;
	public Gate gateDownLeft;
	
    public float clearTime;
    public float timeCount;

    //vat pham
    public delegate void OnCollectCoin(int coin);
    public delegate void OnCollectScore(int score);
    public delegate void OnKillEnemy();

	public static event OnCollectCoin On_CollectCoin;

    int score;

    public UILabel scoreTxt;
    public UILabel timeTxt;

    public GameObject victory;
    public GameObject gameover;
    public GameObject ingame;
    public GameObject victoryTut;

    public LoadingController loadingScr;

    bool isStart;

    public bool canDropItem;
    public DropItem.ITEM_TYPE itemType;

    public AskBoard askBoard;

    public Pause pauseView;
    /// <summary>
    /// 1 means normal speed. Start lowers it for the TIME CONTROL ability: a rate of 0.3 gives 0.7,
    /// so the timer runs at 70% speed.
    /// </summary>
    float timeSlower = 1f;

    public GameObject warning;

    public UnityEngine.UI.Text mapName;

    public bool IsStart
    {
	    get { return isStart;}
	    set { isStart = value;}
    }
    /// <summary>
    /// Setting Score also refreshes the label with five zero-padded digits, e.g. 42 shows as
    /// "00042".
    /// </summary>
    public int Score
    {
        get { return score; }
        set { 
            score = value; 
            scoreTxt.text = score.ToString("00000"); 
        }
    }
    /// <summary>
    /// Truncates to whole seconds: 125.7 gives 2 minutes 5 seconds, "02:05". Small negatives
    /// truncate to 0, "00:00". The tutorial value 100000 gives "1666:40".
    /// </summary>
    public static string ConvertTime(float pTime)
    {
        int minutes = (int)pTime / 60;
        int seconds = (int)pTime % 60;
        return minutes.ToString("00") + ":" + seconds.ToString("00");
    }
	void Awake ()
	{
        instance = this;
        Score = 0;
        // These counters are static and persist across scene loads, so each stage clears them.
        Enemy.count = 0;
        Enemy.totalKill = 0;
        IsStart = false;
    
        SoundManager.PlayMusic("background");

        loadingScr.Open();

        // selectedMap is zero-based and selectedLevel one-based: map 0, level 3 shows "Stage 1-3".
        mapName.text = "Stage " + (MapDetail.selectedMap + 1) + "-" + MapDetail.selectedLevel;

        // The "Multi1" scene reads no stage data and keeps the inspector value of clearTime.
        if(Application.loadedLevelName != "Multi1")
        {
            // The stage list is zero-based, hence selectedLevel - 1.
            clearTime = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1].timePlay;

            // The bonus is looked up by the player's TIME ability level.
            clearTime += Constant.timeRate[AbilityItem.GetAbility(AbilityItem.ABILITY_TYPE.TIME)];
        }
        else
        {
            mapName.text = string.Empty;
        }

        if (Application.loadedLevelName == "Tut")
        {
            // Effectively no limit in the tutorial: about 27.8 hours.
            clearTime = 100000;
        }

        // A key like "1_3" serves both as the analytics label and as a PlayerPrefs flag.
        string _map = (MapDetail.selectedMap + 1) + "_" + MapDetail.selectedLevel;

        //GA
        Constant.LogAnalytics("Game Balance", "Play Game", "stage_" + _map, 0);

        
		//Firebase
		Constant.LogFirebaseEvent("Play level " + _map);

        //GA LEVEL

        if (PlayerPrefs.GetInt(_map, 0) == 0)
        {
            // Runs once per stage per device; the flag set next prevents repeats.
            Constant.LogAnalytics("Stage Status", _map, string.Empty, 0);
            PlayerPrefs.SetInt(_map, 1);
        }
	}

    public void StartGame()
    {
        PlayerController.instance.StartAttack();
        InitGame();

        // For level 8 the timer is not started here, so the countdown and the Escape pause stay
        // inactive.
        if(MapDetail.selectedLevel != 8)
        {
            IsStart = true;
        }   
    }

    /// <summary>
    /// Dispatches on the zero-based map index, e.g. selectedMap 1 calls InitMap2. Indices outside
    /// 0–4 attach no wave manager.
    /// </summary>
    void InitGame()
    {
        switch (MapDetail.selectedMap)
        {
            case 0:
            InitMap1();
                break;
            case 1:
            InitMap2();
                break;
            case 2:
            InitMap3();
                break;
            case 3:
            InitMap4();
                break;
            case 4:
            InitMap5();
            break;
        }
    }

    /// <summary>
    /// Levels 1–7 share WaveManager, level 8 gets WaveManager7 and level 10 gets WaveManagerMulti;
    /// any other level adds nothing.
    /// </summary>
    void InitMap1()
    {
        switch (MapDetail.selectedLevel)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            gameObject.AddComponent<WaveManager>();
                break;

            case 8:
            gameObject.AddComponent<WaveManager7>();
                break;

            case 10:
            gameObject.AddComponent<WaveManagerMulti>();
                break;
        }
    }
    /// <summary>
    /// This map reuses wave managers from other maps, and levels 2/3 and 4/5 share the same one.
    /// </summary>
    void InitMap5()
    {
        switch (MapDetail.selectedLevel)
        {
            case 1:
            gameObject.AddComponent<WaveManager_2>();
            break;
            case 2:
            gameObject.AddComponent<WaveManager_5>();
            break;
            case 3:
			gameObject.AddComponent<WaveManager_5>();
            break;
            case 4:
            gameObject.AddComponent<WaveManager_2_6>();
            break;
            case 5:
            gameObject.AddComponent<WaveManager_2_6>();
            break;
            case 6:
            gameObject.AddComponent<WaveManager_3_3>();
            break;
            case 7:
            gameObject.AddComponent<WaveManager_3_6>();
            break;
            case 8:
            gameObject.AddComponent<WaveManager4_8>();
            break;
        }
    }
    void InitMap2()
    {
        switch (MapDetail.selectedLevel)
        {
            case 1:
            gameObject.AddComponent<WaveManager_1>();
                break;
            case 2:
            gameObject.AddComponent<WaveManager_2>();
                break;
            case 3:
            gameObject.AddComponent<WaveManager_3>();
                break;
            case 4:
            gameObject.AddComponent<WaveManager_4>();
                break;
            case 5:
            gameObject.AddComponent<WaveManager_5>();
                break;
            case 6:
            gameObject.AddComponent<WaveManager_6>();
                break;
            case 7:
            gameObject.AddComponent<WaveManager_7>();
                break;
            case 8:
            gameObject.AddComponent<WaveManager_8>();
                break;
        }
    }
    void InitMap3()
    {
        switch (MapDetail.selectedLevel)
        {
            case 1:
            gameObject.AddComponent<WaveManager_2_1>();
                break;
            case 2:
            gameObject.AddComponent<WaveManager_2_2>();
                break;
            case 3:
            gameObject.AddComponent<WaveManager_2_3>();
                break;
            case 4:
            gameObject.AddComponent<WaveManager_2_4>();
                break;
            case 5:
            gameObject.AddComponent<WaveManager_2_5>();
                break;
            case 6:
            gameObject.AddComponent<WaveManager_2_6>();
                break;
            case 7:
            gameObject.AddComponent<WaveManager_2_7>();
                break;
            case 8:
            gameObject.AddComponent<WaveManager_2_8>();
                break;
        }
    }
    void InitMap4()
    {
        switch (MapDetail.selectedLevel)
        {
            case 1:
            gameObject.AddComponent<WaveManager_3_1>();
                break;
            case 2:
            gameObject.AddComponent<WaveManager_3_2>();
                break;
            case 3:
            gameObject.AddComponent<WaveManager_3_3>();
                break;
            case 4:
            gameObject.AddComponent<WaveManager_3_4>();
                break;
            case 5:
            gameObject.AddComponent<WaveManager_3_5>();
                break;
            case 6:
            gameObject.AddComponent<WaveManager_3_6>();
                break;
            case 7:
            gameObject.AddComponent<WaveManager_3_7>();
                break;
            case 8:
            gameObject.AddComponent<WaveManager_3_8>();
                break;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Matches the ability by its exact string.
        if(PlayerController.instance.Data.abilityType == "TIME CONTROL")
        {
            timeSlower -= PlayerController.instance.Data.abilityRate;
        }
    }

	void Update () {
        if (isStart)
        {
            // Time.deltaTime already includes timeScale, so pausing or SlowDown also slows both
            // timers.
            clearTime -= Time.deltaTime * timeSlower;
            timeCount += Time.deltaTime * timeSlower;
            if (clearTime <= 0)
            {
                if (askBoard != null && askBoard.CanAsk())
                {
                    // timeScale 0 freezes the game while the board is shown. Setting clearTime to
                    // 0.9 stops the next frames from triggering this again, and the 0.9 seconds
                    // stay intact because deltaTime is 0 while paused.
                    Time.timeScale = 0;
                    askBoard.reason = AskBoard.REASON.TIME_UP;
                    askBoard.gameObject.SetActive(true);

                    //set clearTime to delay
                    clearTime = 0.9f;
                }
                else
                {
                    OnGameOver();
                }
            }
        }
        // Escape toggles the pause view only while a stage is running.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Constant.LogAnalytics("Game Play Screen Action", "Touch back", string.Empty, 0);
            if (IsStart)
            {
                if (pauseView.gameObject.activeInHierarchy)
                    pauseView.OnResume();
                else
                    pauseView.OnPause();
            }
        }

        // The label refreshes every frame, even before the start and after the end.
        timeTxt.text = ConvertTime(clearTime);
	}

    /// <summary>
    /// Static counters are cleared before the current scene reloads.
    /// </summary>
    public void Reset()
    {
        Enemy.totalKill = 0;
        Enemy.count = 0;
        Application.LoadLevel(Application.loadedLevelName);

    }

    public void Quit()
    {
        loadingScr.Close("MapSelect");
    }
    public void OnGameOver()
    {
        IsStart = false;
        gameover.SetActive(true);
        CameraFollower.instance.OnGameOver();
        ingame.SetActive(false);
        SoundManager.PlaySound("gameover");
    }
    public void OnVictory()
    {
        IsStart = false;
        CameraFollower.instance.OnVictory();
        PlayerController.instance.OnVictory();
        SoundManager.PlaySound("clear");
        // Invoke uses scaled time, so the victory panel appears 3 game seconds later.
        Invoke("VictoryView", 3f);
    }

    public void OnVictoryTut()
    {
        IsStart = false;
        CameraFollower.instance.OnVictory();
        PlayerController.instance.OnVictory();
        SoundManager.PlaySound("clear");
        VictoryTutView();
    }
    public void VictoryTutView()
    {
        SoundManager.PlaySound("victory");
        victoryTut.SetActive(true);
        ingame.SetActive(false);
    }
    void VictoryView()
    {
        SoundManager.PlaySound("victory");
        victory.SetActive(true);
        ingame.SetActive(false);
    }
    public void SlowDown()
    {
        // Invoke counts scaled time, so at 0.1 scale the 0.1-second delay lasts about 1 real
        // second.
        Time.timeScale = 0.1f;
        Invoke("UnSlow", 0.1f);
    }

    void UnSlow()
    {
        Time.timeScale = 1f;
    }

    #region  pause game when go to background

    /// <summary>
    /// Pauses only when the app goes to the background during play; resuming is left to the player.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            if (IsStart)
            {
                pauseView.OnPause();
            }
    }

    #endregion
}
