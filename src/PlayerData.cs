/*
 * Holds a hero's current stats. The hero type and its upgrade count come from ObscuredPrefs.
 * UpdateStats copies the matching level row from GameData.Instance.listChar, keyed by the type's
 * name. Upgrade raises and saves the count before recomputing, and static helpers read and write
 * the selected hero and the unlock flags.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerData {

    public enum TYPE
    {
        DEFAULT,
        MONEY,
        IRON,
        STORM,
        RAMBO,
        CYBORG,
        KAMEN,
        GENJI,
        MAX
    }

    public const int MAX_UPGRADE = 10;
    public float speed;
    public float fireRate;
    public float damage;
    public float health;
    public TYPE type;
    public int upgradeTime;

    public string abilityType;
    public float abilityRate;
    public int abilityLevel;

    public static PlayerData Load()
    {
        PlayerData data = new PlayerData();
        // With nothing saved the index is 0, which is DEFAULT.
        data.type = (TYPE)GetIndex();
        data.upgradeTime = GetUpgradeTime(data.type);
        data.UpdateStats();
        
        return data;
    }

    public static PlayerData Load(TYPE index)
    {
        PlayerData data = new PlayerData();
        data.type = index;
        data.upgradeTime = GetUpgradeTime(data.type);
        data.UpdateStats();

        return data;
    }

    public void UpdateStats()
    {
        // upgradeTime indexes listLevel directly, so it must stay below that list's length. The
        // ability type always comes from row 0.
        abilityType = GameData.Instance.listChar[type.ToString()].listLevel[0].abilityType;

        speed = GameData.Instance.listChar[type.ToString()].listLevel[upgradeTime].moveSpeed;
        fireRate = GameData.Instance.listChar[type.ToString()].listLevel[upgradeTime].fireRate;
        health = GameData.Instance.listChar[type.ToString()].listLevel[upgradeTime].health;
        abilityRate = GameData.Instance.listChar[type.ToString()].listLevel[upgradeTime].abilityRate;
        abilityLevel = GameData.Instance.listChar[type.ToString()].listLevel[upgradeTime].abilityLevel;
        // An "EXTRA HP" row adds its abilityRate to health; for example, health 100 and a rate of
        // 20 give 120.
        if (GameData.Instance.listChar[type.ToString()].listLevel[upgradeTime].abilityType == "EXTRA HP")
        {
            health += GameData.Instance.listChar[type.ToString()].listLevel[upgradeTime].abilityRate;
        }
    }

    public void Upgrade()
    {
        upgradeTime ++;
        ObscuredPrefs.SetInt("UpgradeTime" + type, upgradeTime);
        UpdateStats();

    }

    public int UpgradeCoin()
    {
        // Reads the next row's cost, so upgradeTime + 1 must be a valid index.
        return GameData.Instance.listChar[type.ToString()].listLevel[upgradeTime + 1].upgradeCost;
    }

    public static int GetIndex()
    {
        return ObscuredPrefs.GetInt("HeroIndex", 0);
    }

    public static void SetIndex(int index)
    {
        ObscuredPrefs.SetInt("HeroIndex", index);
    }

    public static int GetUpgradeTime(TYPE type)
    {
        // Keys are per hero, for example "UpgradeTimeIRON"; a hero with nothing saved starts at 0.
        return ObscuredPrefs.GetInt("UpgradeTime" + type, 0);
    }

    public static bool IsLock(TYPE type)
    {
        // DEFAULT is never locked; every other type stays locked until UnLock stores 1.
        if (type == TYPE.DEFAULT)
            return false;
        return ObscuredPrefs.GetInt("unlockchar" + type, 0) == 0;
    }

    public static void UnLock(TYPE type)
    {
        ObscuredPrefs.SetInt("unlockchar" + type, 1);
    }

}
