/*
 * Connects the game to Facebook through the Facebook Unity SDK. Start initializes the SDK. Login
 * then happens automatically when the saved auto_login flag is 1, or from a UI button, and asks
 * for read permissions. After login, Graph API requests run as a chain, each started from the
 * previous callback: player profile, then friends, then app scores. Results go into static fields
 * (player, email, playerFriends) that other code reads, and the onLoggedIn and onGetPlayerData
 * events announce each stage. The first successful login saves the auto_login flag and grants 30
 * crystals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using CodeStage.AntiCheat.ObscuredTypes;

public class FacebookUser
{
    /// <summary>
    /// For the player this comes from the current access token; for friends it comes from the Graph
    /// "id" field.
    /// </summary>
    public string userID;
    public string userName;
    /// <summary>
    /// Set only for the player, and only after the picture download finishes, so it can still be
    /// null when onGetPlayerData fires.
    /// </summary>
    public Texture avatar;
    /// <summary>
    /// Stays 0 until HandleScoresData finds an app score entry whose user id matches this user.
    /// </summary>
    public int score;
}

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it is null until this component's first Start has
    /// run.
    /// </summary>
    public static FacebookManager instance;

    /// <summary>
    /// Stays empty unless a profile response includes an email field.
    /// </summary>
    public static string email = string.Empty;

    /// <summary>
    /// Replaced by a new object on each successful profile response; null before the first one.
    /// </summary>
    public static FacebookUser player;

    /// <summary>
    /// Rebuilt by HandleFriends; HandleScoresData later writes scores into these same entries.
    /// </summary>
    public static List<FacebookUser> playerFriends;

    public static string[] friendID;

    /// <summary>
    /// Mirrors the saved auto_login flag. True means log in automatically at start, and that the
    /// first-login reward has already been given.
    /// </summary>
    public bool canLogin;
    public delegate void OnLoggedInFb();

    public static event OnLoggedInFb onLoggedIn;
    public static event OnLoggedInFb onGetPlayerData;

    static System.Action<Texture> pictureCallback;

    static FacebookDelegate<IGraphResult> _getScoreCallBack;
    static InitDelegate _initFacebookDelegate;

    /// <summary>
    /// False when login comes from OnClickMulti, so OnFacebookLoggedIn loads the "Multi" scene.
    /// True (the default, and from settings) keeps the current scene.
    /// </summary>
    bool isSettingClick = true;

	void Start ()
	{
        instance = this;
       
        DontDestroyOnLoad(gameObject);

        canLogin = ObscuredPrefs.GetInt("auto_login", 0) == 1;
        playerFriends = new List<FacebookUser>();

        FB.Init();
        print("why????????");

        StartCoroutine(AutoLogin());
	}
    /// <summary>
    /// Waits one second, then checks the SDK. If it is not initialized, it calls FB.Init again and
    /// restarts itself, with no retry limit. Once initialized, it activates the app and logs in
    /// through InitCallback, but only if canLogin is set.
    /// </summary>
    IEnumerator AutoLogin() {
        yield return new WaitForSeconds(1f);
        if (!FB.IsInitialized)
        {
            print("not init");
            FB.Init();
            StartCoroutine(AutoLogin());
        }
        else
        {
            print("active app");
            FB.ActivateApp();

            // LOG IN
            if (canLogin)
            {
                print("log in");
                InitCallback();
            }
        }
    }

    public void OnClickMulti()
    {
        Facebook.Unity.FB.ActivateApp();
        // Must be set before login starts, because OnFacebookLoggedIn reads it to decide whether
        // to load the "Multi" scene.
        isSettingClick = false;
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback);
        }
        else
        {
            FacebookLogin();
        }
    }

    public void OnSettingConnect()
    {
        isSettingClick = true;
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback);
        }
        else
        {
            FacebookLogin();
        }
        
        // Logged on every tap, whatever the login outcome.
        GoogleAnalyticsV3.instance.LogEvent("User Action", "Login Facebook", "fb", 0);
    }

    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            print("loging");
            FacebookLogin();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Skips the login dialog when a session already exists. Otherwise it requests the three read
    /// permissions, and AuthCallback receives the result.
    /// </summary>
    void FacebookLogin()
    {
        if (FB.IsLoggedIn)
        {
            OnFacebookLoggedIn();
        }
        else
        {
            List<string> _perms = new List<string>(){
               "public_profile",
               "email",
                "user_friends"
            };
            FB.LogInWithReadPermissions(_perms, AuthCallback);
        }
    }

    void AuthCallback(ILoginResult result)
    {
        // Decides by FB.IsLoggedIn, not by fields of result, so a cancelled login and an error
        // both end in the log below.
        if (FB.IsLoggedIn)
        {
            OnFacebookLoggedIn();
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    private void OnFacebookLoggedIn()
    {
        if (!isSettingClick)
        {
            // Requests the scene change first. This object was marked DontDestroyOnLoad in Start,
            // so it survives the change and its pending Graph callbacks can still run.
            Application.LoadLevel("Multi");
        }

        //reward if first time fb login
        if (!canLogin)
        {
            // Saving the flag does two things: it enables auto-login on the next launch, and it
            // stops this reward from being granted again.
            ObscuredPrefs.SetInt("auto_login", 1);
            canLogin = true;
            // With a CoinManager present, crystals go through its property; otherwise the saved
            // "Crystal" value is written directly, e.g. 100 becomes 130.
            if (CoinManager.instance != null)
            {
                CoinManager.instance.TotalCrystal += 30;
            }
            else
            {
                ObscuredPrefs.SetInt("Crystal", Constant.GetTotalCrystal() + 30);
            }
        }

        GetPlayerInfo();
        if (onLoggedIn != null)
        {
            onLoggedIn();
        }
    }

    public void GetPlayerInfo()
    {
        // Requests id, first name, email and a 120x120 picture in one call.
        string query = "/me?fields=id,first_name,email,picture.width(120).height(120)";
        FB.API(query, HttpMethod.GET, GetPlayerInfoCallback);
    }

    void GetPlayerInfoCallback(IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }
        player = new FacebookUser();
        // The id comes from the access token, not from the response body.
        player.userID = AccessToken.CurrentAccessToken.UserId;
        string _first_name;
        if (Utilities.TryGetValue(result.ResultDictionary, "first_name", out _first_name))
        {
            player.userName = _first_name;
        }
        string _email;
        if (Utilities.TryGetValue(result.ResultDictionary, "email", out _email))
        {
            email = _email;
        }

        // The picture URL comes from the same response; the download runs as a coroutine on this
        // object.
        string url = GraphUtil.DeserializePictureURL(result.ResultDictionary);
		StartCoroutine(GraphUtil.LoadImgEnumerator(url, (Texture pictureTexture) => {
			if (pictureTexture != null)
			{
				player.avatar = pictureTexture;
			}
		}));

        // Friends are requested here, so onGetPlayerData fires before the friend list and scores
        // have arrived.
        GetFriends();
        DeviceStatistics.instance.PushInfo();
        if (onGetPlayerData != null)
        {
            onGetPlayerData();
        }
    }

    public void GetFriends()
    {
        // Only the first page of up to 20 friends is requested; further pages are not fetched.
        string query = "/me/friends?fields=id,first_name&limit=20";
        FB.API(query, HttpMethod.GET, GetFriendsCallback);
    }

    void GetFriendsCallback(IGraphResult result)
    {
        Debug.Log("GetFriendsCallback");
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        Debug.Log(result.RawResult);
        object dataList;
		// Without a "data" entry, HandleFriends is not called and playerFriends keeps its previous
		// contents.
		if (result.ResultDictionary.TryGetValue("data", out dataList))
        {
            HandleFriends(dataList);
        }
    }

    public void HandleFriends(object dataList)
    {
        // Each element is expected to be a dictionary that holds "first_name" and "id".
        List<object> _dataList = (List<object>)dataList;
        // Rebuilt from scratch, so every score starts at 0 until GetScores answers.
        playerFriends = new List<FacebookUser>();
        friendID = new string[_dataList.Count];
        for (int i = 0; i < _dataList.Count; i++)
        {
            Dictionary<string, object> dic = _dataList[i] as Dictionary<string, object>;
            FacebookUser _user = new FacebookUser();
            _user.userName = dic["first_name"] as string;
            _user.userID = dic["id"] as string;
            playerFriends.Add(_user);
        }
        // Scores are requested only after the list exists, because HandleScoresData can only write
        // into existing entries.
        GetScores();
    }

    public static void GetScores()
    {
        FB.API("/app/scores?fields=score,user.limit(20)", HttpMethod.GET, GetScoresCallback);
    }

    static void GetScoresCallback(IGraphResult result)
    {
        Debug.Log("GetScoresCallback");
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
            return;
        }

        Debug.Log(result.RawResult);
        
        // If the response has no "data", the list stays empty and no friend score changes.
        List<object> scoresList = new List<object>();
        object scoresData;
		if (result.ResultDictionary.TryGetValue("data", out scoresData))
        {
            scoresList = ((List<object>)scoresData);
        }
        HandleScoresData(scoresList);
    }

    /// <summary>
    /// For each score entry, searches playerFriends by user id and stops at the first match.
    /// Entries for users not in the list, such as the player, are ignored. Convert.ToInt32 accepts
    /// whatever numeric type the JSON parser produced.
    /// </summary>
    static void HandleScoresData(List<object> scoresResponse)
    {
        foreach (object score in scoresResponse)
        {
            var entry = (Dictionary<string, object>)score;
            var user = (Dictionary<string, object>)entry["user"];
            string userId = (string)user["id"];
            for (int i = 0; i < playerFriends.Count; i++)
            {
                if (userId == playerFriends[i].userID)
                {
                    playerFriends[i].score = System.Convert.ToInt32(entry["score"]);
                    break;
                }
            }
        }
    }

    public static void LoadImgFromID(string userID, System.Action<Texture> callback)
    {
        // Asks for a 60x60 picture of the given user.
        string query = GraphUtil.GetPictureQuery(userID, 60, 60);
        FB.API(query, HttpMethod.GET, delegate(IGraphResult result)
        {
            if (result.Error != null)
            {
                Debug.LogError(result.Error + ": for friend " + userID);
                return;
            }
            // The callback runs only when a texture arrives; on an error or a missing texture the
            // caller receives nothing.
            if(result.Texture == null)
            {
                Debug.Log("LoadFriendImg: No Texture returned");
                return;
            }
            callback(result.Texture);
        });
    }

    /// <summary>
    /// On resume (pauseStatus false) it logs an app activation, initializing the SDK first if
    /// needed.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() =>
                {
                    FB.ActivateApp();
                });
            }
        }
    }
}
