/*
 * Static helpers that hold game tuning tables and read or write per-player progress through
 * ObscuredPrefs. Keys are built from a prefix plus world (or map) and level joined by underscores,
 * such as "HighScore2_5". The getters return a default when a key is absent, and several savers
 * overwrite only when the new value beats the stored one. The class also counts distinct online
 * login days from network time and forwards analytics events to Google Analytics and Firebase.
 */
using System;
using System.Text;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Constant
{
    public const float VERSION = 1;

    public const int MAX_LEVEL = 8;
    public const int REQUIRE_STARS = 15;

    /// <summary>
    /// Combo target for each level, indexed by world * MAX_LEVEL + level - 1, so that index must
    /// stay within the 50 entries.
    /// </summary>
    static int[] ComboTriggers = new int[] { 10, 15, 15, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 };

    public enum COST_TYPE
    {
        COIN = 0,
        GEM,
        NONE
    }


    public static float[] luckyRate = new float[] { 0, 0.1f, 0.15f, 0.2f, 0.25f, 0.3f };


    public static float[] shieldRate = new float[] { 30, 30, 28, 26, 24, 20 };
    /// <summary>
    /// Extra combo seconds for each NONSTOP ability level, added to the base window in Combo.Awake;
    /// index 0 adds nothing.
    /// </summary>
    public static float[] comboRate = new float[] { 00f, 0.5f,0.6f,0.7f,0.8f ,1f };
    public static float[] timeRate = new float[] { 0, 5, 10, 15, 20, 25 };


    public static int[] luckyPrice = new int[] { 5000, 1000, 1500, 2000, 3000 };

    public static bool IsLockLevel(int worldID, int levelID)
    {
        // Level 1 of every world is always open; any other level stays locked until UnLockLevel
        // stores 1 for it.
        if (levelID == 1) return false;

        return ObscuredPrefs.GetInt("Level" + worldID + "_" + levelID, 0) == 0;
    }

    public static void UnLockLevel(int worldID, int levelID)
    {
        ObscuredPrefs.SetInt("Level" + worldID + "_" + levelID, 1);
    }

    public static int GetLevelStars(int worldID, int levelID)
    {
        return ObscuredPrefs.GetInt("Stars" + worldID + "_" + levelID, 0);
    }

    public static void SetLevelStars(int worldID, int levelID, int stars)
    {
        ObscuredPrefs.SetInt("Stars" + worldID + "_" + levelID, stars);
    }

    public static int GetComboTrigger(int world, int map)
    {
        // World 0 map 1 reads index 0 (10); world 1 map 1 reads index 8 (30).
        return ComboTriggers[world * MAX_LEVEL + map - 1];
    }

    public static bool IsDoneComboTrigger(int combo, int worldID, int levelID)
    {
        // Uses the same index as GetComboTrigger; a level passes once the combo reaches its
        // trigger, for example 15 against a trigger of 15.
        int index = worldID * MAX_LEVEL + levelID - 1;

        return combo >= ComboTriggers[index];
    }

    public static void UnLockStars(int worldID, int levelID, int starID)
    {
        // The guard stops a repeated unlock of the same star from raising the per-level Stars
        // count twice.
        if (!IsUnLockStars(worldID, levelID, starID))
        {
            ObscuredPrefs.SetInt("Star" + worldID + "_" + levelID + "_" + starID, 1);
            ObscuredPrefs.SetInt("Stars" + worldID + "_" + levelID, ObscuredPrefs.GetInt("Stars" + worldID + "_" + levelID, 0) + 1); 
        }
    }

    public static bool IsUnLockStars(int worldID, int levelID, int starID)
    {
        return ObscuredPrefs.GetInt("Star" + worldID + "_" + levelID + "_" + starID, 0) == 1;
    }



    public static bool CheckHighScore(int worldID, int levelID, int score)
    {
        int highscore = ObscuredPrefs.GetInt("HighScore" + worldID + "_" + levelID, 0);
        // Only a strictly greater score is saved and reported; a score equal to the record returns
        // false.
        if (highscore < score)
        {
            ObscuredPrefs.SetInt("HighScore" + worldID + "_" + levelID, score);
            return true;
        }
        return false;
    }

    public static bool CheckHighScore(int score)
    {
        // Same check as the overload above, keyed by the map and level currently chosen in
        // MapDetail.
        int highscore = ObscuredPrefs.GetInt("HighScore" + MapDetail.selectedMap + "_" + MapDetail.selectedLevel, 0);
        if (highscore < score)
        {
            ObscuredPrefs.SetInt("HighScore" + MapDetail.selectedMap + "_" + MapDetail.selectedLevel, score);
            return true;
        }
        return false;
    }




    public static int GetHighScore(int worldID, int levelID)
    {
        return ObscuredPrefs.GetInt("HighScore" + worldID + "_" + levelID, 0);
    }
    public static void SetHighScore(int worldID, int levelID, int score)
    {
        ObscuredPrefs.SetInt("HighScore" + worldID + "_" + levelID, score);
    }



    public static int GetSelectedMap()
    {
        return ObscuredPrefs.GetInt("SelectedMap", 0);
    }


    public static void SetSelectedMap(int mapIndex)
    {
        ObscuredPrefs.SetInt("SelectedMap", mapIndex);
    }


	public static int GetTotalKill()
	{
		return ObscuredPrefs.GetInt ("TotalKill", 0);
    }

    public static void SetTotalKill(int total)
    {
		ObscuredPrefs.SetInt ("TotalKill", total);
    }
    public static int GetTotalScore()
    {
		return ObscuredPrefs.GetInt("TotalScore",0);
    }

    public static void SetTotalScore(int total)
    {
		ObscuredPrefs.SetInt ("TotalScore", total);
    }

    public static void AddScore(int kill)
    {
        ObscuredPrefs.SetInt("TotalScore" , GetTotalScore() + kill);
    }

    public static int GetTotalCoinAll()
    {
        return ObscuredPrefs.GetInt("TotalCoin", 0);
    }

    public static void SetTotalCoinAll(int total)
    {
        ObscuredPrefs.SetInt("TotalCoin", total);
    }

    public static void AddKill(int kill)
    {
		ObscuredPrefs.SetInt("TotalKill", GetTotalKill() + kill);
    }

    public static int GetTotalCoin()
    {
        return ObscuredPrefs.GetInt("Coin", 0);
    }

	public static int GetTotalCrystal()
	{
		return ObscuredPrefs.GetInt("Crystal" , 0);
	}

    public static void AddCoin(int coin)
    {
        // Increments the "TotalCoin" key, which is separate from the "Coin" balance that
        // AddGameCoin and CoinManager change.
        SetTotalCoinAll(GetTotalCoinAll() + coin);
    }

    public static void AddGameCoin(int coin)
    {
        ObscuredPrefs.SetInt("Coin", GetTotalCoin() + coin);
    }



    public static DateTime ToDateTime(string dt)
    {
        return DateTime.Parse(dt);
    }

    public static string DtToString(DateTime dt)
    {
        // Both this method and ToDateTime use the current culture's date formatting.
        return string.Format("{0:F}", dt);
    }

    public static int GetFinishDay()
    {
        // A value of -1 means no finish day has been stored.
        return ObscuredPrefs.GetInt("FinishDay", -1);
    }

    public static void SetFinishDay(int day)
    {
        ObscuredPrefs.SetInt("FinishDay", day);
    }
	
    /// <summary>
    /// Without an internet connection it returns the stored count unchanged. When online, the first
    /// call only records the network date. After that, the count rises by one whenever the stored
    /// date differs from the network date, so calls on Monday, Monday and Wednesday return 0, 0 and
    /// 1.
    /// </summary>
    public static int GetLoginDays()
    {
        var days = ObscuredPrefs.GetInt("logday", 0);
        if (NetWorkControl.instance.internetConnection)
        {
            var dt = ObscuredPrefs.GetString("lastLog", string.Empty);
            if(dt == string.Empty)
            {
                dt = Constant.DtToString(NetWorkControl.instance.globalDatetime);
                ObscuredPrefs.SetString("lastLog", dt);
            }
            else
            {
                if(ToDateTime(dt).Date != NetWorkControl.instance.globalDatetime.Date)
                {
                    days += 1;
                    ObscuredPrefs.SetInt("logday", days);
                    dt = Constant.DtToString(NetWorkControl.instance.globalDatetime);
                    ObscuredPrefs.SetString("lastLog", dt);
                }
            }
        }

        // The long_play event is sent on every call once the count reaches 3, not only the first
        // time.
        if (days >= 3)
        {
            SA.AndroidNative.Firebase.Analytics.LogEvent("long_play", null);
        }

        return days;
    }

    public static float GetAngel(Vector2 a,Vector2 b)
    {
        // Returns degrees in the range -180 to 180, measured from the +x axis: a=(0,0) and b=(0,1)
        // give 90, while b=(-1,0) gives 180.
        var angelV = (Vector3)(b - a);
        angelV.Normalize();
        return Mathf.Atan2(angelV.y, angelV.x) * Mathf.Rad2Deg;
    }

    public static void SaveHighestCombo(int combo, int map, int level)
    {
        // Because the default is -1, the first saved combo, even 0, is always kept; later saves
        // only raise it.
        if(combo > GetHighestCombo(map, level))
        {
            ObscuredPrefs.SetInt("HighestCombo" + map + "_" + level, combo);
        }
    }

    public static int GetHighestCombo(int map, int level)
    {
        return ObscuredPrefs.GetInt("HighestCombo" + map + "_" + level, -1);
    }



    public static void SaveTimeClear(int value,int map,int level)
    {

		// Keeps the larger value, with -1 as the unset default, as for the highest combo.
		if (value > GetTimeClear (map, level)) {
			ObscuredPrefs.SetInt("TimeClear" + map + "_" + level, value);
        }
    }


	public static int GetTimeClear(int map,int level)
	{
		return ObscuredPrefs.GetInt("TimeClear" + map + "_" + level, -1);
	}

    

    public static void SetFirstReward(int map,int level)
    {
        ObscuredPrefs.SetInt("FirstReward" + map + "_" + level, 1);
    }

    public static bool IsFirstRewarded(int map, int level)
    {
        return ObscuredPrefs.GetInt("FirstReward" + map + "_" + level, 0) == 1;
    }

    
    	
    /// <summary>
    /// Logs an analytics event.
    /// </summary>
    /// <param name="category">Category.</param>
    /// <param name="action">Action.</param>
    /// <param name="label">Label.</param>
    /// <param name="value">Value.</param>
    public static void LogAnalytics(string category, string action, string label = "", long value = 0)
    {
       GoogleAnalyticsV3.instance.LogEvent(category,action,label,value);
    }

    public static void LogFirebaseEvent(string eventName)
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName);
    }

    public static void LogUserProperty(string name,string value)
    {
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty(name, value);
    }
}
