/*
 * Exchanges data with a game server through form posts from one scene object. On Start it reads
 * the Android device identifier through the Java bridge and then posts device, Facebook and
 * per-stage best results. A successful reply sets isInit, the server time and the update prompt
 * fields, and stores ad settings. PushStage and GetListHighScore do nothing until that reply has
 * been parsed. BackUp serializes the whole player profile and posts it only when a Facebook user
 * is known. Each request runs as a coroutine on this component, and failures are only printed.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using System;

public class DeviceStatistics : MonoBehaviour {

    public static string androidID = "9c078ad4871b80d5";
    public static DeviceStatistics instance;
    /// <summary>
    /// Cleared when the info request starts and set again when its reply arrives, whether or not it
    /// failed.
    /// </summary>
    public static bool isRequest = true;
    /// <summary>
    /// Set only after a successful info reply is parsed; it gates PushStage and GetListHighScore.
    /// </summary>
    public static bool isInit;
    public static string currentTime = string.Empty;
    //update
    public static bool needUpdate = false;
    public string title;
    public string message;
    public string url;

    //social
    public bool isGameCenterConnect;

    public string advertiserID = string.Empty;

	// Use this for initialization
	void Start () {

        instance = this;
        
        isRequest = false;
		// Reaches the current Android activity's content resolver so Settings.Secure can return
		// the device's android_id, which replaces the default value.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");     
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver"); 
        AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		androidID =	secure.CallStatic<string>("getString", contentResolver, "android_id"); 

        PushInfo();

	}

    public void PushInfo()
    {
        StartCoroutine(PushInfoProgress());
    }

    IEnumerator PushInfoProgress()
    {
        string fbID = string.Empty;
        string fbName = string.Empty;
        if (FacebookManager.player != null)
        {
            fbID = FacebookManager.player.userID;
            fbName = FacebookManager.player.userName;
        }
        WWWForm form = new WWWForm();
        form.AddField("index", "info");
        form.AddField("platform", "android");
        form.AddField("android_id", androidID);
        form.AddField("facebook_id", fbID);
        form.AddField("user_name", fbName);
        form.AddField("email", FacebookManager.email);
        form.AddField("version_code", "1");

        string dataStage = string.Empty;
        // Encodes every stage of five worlds, including ones never played, as
        // world.stage.score.time.combo followed by a comma; world index 0, stage 3, score 1200,
        // time 45 and combo 7 become 1.3.1200.45.7, with the world sent one-based.
        for (int i = 0; i < 5; i++)
        {
            for (int j = 1; j <= Constant.MAX_LEVEL; j++)
            {
                int score = Constant.GetHighScore(i, j);
                int combo = Constant.GetHighestCombo(i, j);
                int time = Constant.GetTimeClear(i, j);
                dataStage += (i + 1) + "." + j + "." + score +"."+time+"."+combo+ ",";
            }
        }
        form.AddField("data_stage", dataStage);
        print("fbid " + fbID);
        print("username " + fbName);
        print("email " + FacebookManager.email);
        print("data_stage " + dataStage);
        WWW www = new WWW("https://game-server.example/index.php", form);
        yield return www;
        // Set before the error check, so a failed request still ends the waiting state but leaves
        // isInit false.
        isRequest = true;
        if (!string.IsNullOrEmpty(www.error))
        {
            print("Error push: " + www.error);
        }
        else
        {
            BindingInfo(www.text);            
        }
    }

    void BindingInfo(string text)
    {
        isInit = true;
        JSONNode node = JSON.Parse(text);
        currentTime = node["curr_time"].Value;
        title = node["update"]["title"].Value;
        message = node["update"]["message"].Value;
        url = node["update"]["url"].Value;
        needUpdate = node["update"]["force"].AsBool;
        // Ad type and id pairs are persisted in ObscuredPrefs under the main_ads_* and
        // default_ads_* keys.
        ObscuredPrefs.SetString("main_ads_type", node["main_ads"]["type"].Value);
        ObscuredPrefs.SetString("main_ads_id", node["main_ads"]["ads_id"].Value);
        ObscuredPrefs.SetString("default_ads_type", node["default_ads"]["type"].Value);
        ObscuredPrefs.SetString("default_ads_id", node["default_ads"]["ads_id"].Value);
    }

    public void PushStage(int world,int level,int score,int clearTime,int combo)
    {
        // Calls made before the info reply has been parsed are dropped, not queued.
        if (isInit)
        {
            StartCoroutine(PushScore(world, level, score,clearTime,combo));
        }
    }

    /// <summary>
    /// The response and any error are ignored.
    /// </summary>
    IEnumerator PushScore(int world, int level, int score,int clearTime,int combo)
    {
        WWWForm form = new WWWForm();
        form.AddField("index", "push_astage_data");
        form.AddField("platform", "android");
        form.AddField("android_id", androidID);
        // World is zero-based in callers and sent one-based, matching the data_stage encoding.
        form.AddField("world", (world + 1).ToString());
        form.AddField("stage", level.ToString());
        form.AddField("high_score", score);
        form.AddField("clear_time", clearTime.ToString());
        form.AddField("high_combo", combo.ToString());
        form.AddField("version_code", "3");
        WWW www = new WWW("https://game-server.example/index.php", form);
        yield return www;      
    }

    public void GetListHighScore(int world, int level, int fromID, int num,Action<string> OnDone)
    {
        if (isInit)
        {
            StartCoroutine(ProcessGetHighScore(world, level, fromID, num,OnDone));
        }
    }

    /// <summary>
    /// Requests num leaderboard rows for one stage starting at fromID; OnDone receives the raw
    /// reply text only on success, so callers get no callback on error.
    /// </summary>
    IEnumerator ProcessGetHighScore(int world, int level, int fromID, int num,Action<string> OnDone)
    {
        WWWForm form = new WWWForm();
        form.AddField("index", "lb_single");
        form.AddField("platform", "android");
        form.AddField("android_id", androidID);
        form.AddField("world", (world + 1).ToString());
        form.AddField("stage", level.ToString());
        form.AddField("data_type", "high_score");
        form.AddField("from", fromID.ToString());
        form.AddField("num", num.ToString());
        form.AddField("type", "stage");

        WWW www = new WWW("https://game-server.example/index.php", form);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            print("Error get score: " + www.error);
        }
        else
        {
            OnDone.Invoke(www.text);
        }
    }

    public void BackUp()
    {
        StartCoroutine(RequestBackup());
    }


    IEnumerator RequestBackup()
    {
        PlayerProfile aPro = new PlayerProfile();
		string data = aPro.SaveProfile();        
        // Removes the encoding="utf-16" attribute that XmlSerializer writes when serializing into
        // a StringWriter.
        data = data.Replace("encoding=\"utf-16\"", string.Empty);
        string fbId = string.Empty;
        string userName = string.Empty;
        string email = string.Empty;
        if (FacebookManager.player != null)
        {
            fbId = FacebookManager.player.userID;
            userName = FacebookManager.player.userName;
            email = FacebookManager.email;
        }
        WWWForm form = new WWWForm();
        form.AddField("index", "backup");
        // Without a Facebook user id the backup is abandoned before anything is sent, so the check
        // below always holds.
        if (string.IsNullOrEmpty(fbId))
            yield break;
        form.AddField("platform", "android");
        form.AddField("android_id", androidID);
        if (!string.IsNullOrEmpty(fbId))
        {
			// The id sent comes from the current access token, not from the player's cached userID
			// checked above.
			form.AddField("facebook_id", AccessToken.CurrentAccessToken.UserId);
            form.AddField("user_name", FacebookManager.player.userName);
            form.AddField("email", FacebookManager.email);
        }
        form.AddField("data_backup", data);
       
        WWW www = new WWW("https://game-server.example/index.php", form);
        yield return www;
    }	
}
