/*
 * Builds the stats of one gun from its type and stored upgrade count, and keeps the per-gun state
 * in ObscuredPrefs: the selected gun index, each type's upgrade count and its unlock flag. Load
 * creates a gun, reads its upgrade count, then calls UpdateStats, which looks up charge time,
 * damage and ultimate level in GameData and sets the per-type fire rate and muzzle offset. Upgrade
 * saves the new count before refreshing stats, so both stay in step.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class GunData
{
    [System.Xml.Serialization.XmlType("GunType")] // the backup's XmlSerializer on .NET: a name apart from PlayerData.TYPE
    public enum TYPE
    {
        ICE,
        ROCKET,
        POISON,
        FIRE,
        THUNDER,
        MELEE,
        PLASMA,
        MAX
    }

    public float    duration;
    public float    chargeTime;
    public float    damage;
    public float    fireRate;
    public TYPE     type;
    public int      upgradeTime;
    public Vector3  shootPoint;
    public const int MAX_UPGRADE = 10;

    float progress = 0;
    public float Progress
    {
        get
        {
            return progress;
        }
        // Only the upper bound is clamped, so 1.7 is stored as 1 while negative values pass
        // through unchanged.
        set
        {
            progress = value;
            progress = Mathf.Min(progress, 1);
        }
    }

    public int ultimateLevel;

    /// <summary>
    /// GunIndex defaults to -1 when nothing was saved, which yields null instead of a gun.
    /// </summary>
    public static GunData Load()
    {
        int index = GetIndex();
        if (index < 0)
        {
            return null;
        }
        GunData newGun = new GunData();
        newGun.type = (TYPE)index;
        newGun.upgradeTime = GetUpgradeTime(newGun.type);
        newGun.UpdateStats();
        return newGun;
    }

    public static GunData Load(TYPE index)
    {
        GunData newGun = new GunData();
        newGun.type = index;
        newGun.upgradeTime = GetUpgradeTime(newGun.type);
        newGun.UpdateStats();
        return newGun;
    }

    /// <summary>
    /// The upgrade count indexes the level list of the entry keyed by the type's name. Duration is
    /// 5 plus 0.5 per ultimate level, so level 2 gives 6 seconds.
    /// </summary>
    public void UpdateStats()
    {
        chargeTime = GameData.Instance.listGun[type.ToString()].listLevel[upgradeTime].chargeTime;
        ultimateLevel = GameData.Instance.listGun[type.ToString()].listLevel[upgradeTime].ultimateLevel;
        damage = GameData.Instance.listGun[type.ToString()].listLevel[upgradeTime].damage;
        duration = 5 + ultimateLevel * 0.5f;
        switch (type)
        {
            case TYPE.ICE:
                fireRate = 0.3f;
                shootPoint = new Vector3(0.8f, 0.314f, 0);
                break;

            case TYPE.ROCKET:
                fireRate = 0.5f;
                shootPoint = new Vector3(1.547f, 0.252f, 0);
                break;
            
            case TYPE.PLASMA:
                fireRate = 0.5f;
                shootPoint = new Vector3(1.547f, 0.252f, 0);
                break;
            
            case TYPE.THUNDER:
                fireRate = 0.5f;
                shootPoint = new Vector3(1f, 0.15f, 0);
                break;
            case TYPE.MELEE:
                fireRate = 0.5f;
                shootPoint = new Vector3(0.8f, 0.25f, 0);
                break;
            
            case TYPE.POISON:
                fireRate = 1f;
                shootPoint = new Vector3(1.547f, 0.252f, 0);
                break;
            
            case TYPE.FIRE:
                fireRate = 0.25f;
                shootPoint = new Vector3(1.03f, 0.254f, 0);
                // FIRE replaces that duration with ultimate level plus one, so level 2 gives 3
                // instead of 6.
                duration = GameData.Instance.listGun[type.ToString()].listLevel[upgradeTime].ultimateLevel + 1;
                break;
        }
    }

    public void Upgrade()
    {
        upgradeTime++;
        // Each type has its own key, built from its enum name, such as UpgradeTime plus ROCKET.
        ObscuredPrefs.SetInt("UpgradeTime" + type, upgradeTime);
        UpdateStats();
    }
    public static int GetIndex()
    {
        return ObscuredPrefs.GetInt("GunIndex", -1);
    }

    public static void SetIndex(int index)
    {
        ObscuredPrefs.SetInt("GunIndex", index);
    }

    public int UpgradeCoin()
    {
        // The cost comes from the saved count, not the field: 3 saved upgrades cost 200 + 3 * 200
        // = 800.
        int index = GetUpgradeTime(type);
        return 200 + index * 200;
    }

    public bool IsLock()
    {
        // An unset key reads as 0, so every gun counts as locked until Unlock stores 1.
        return ObscuredPrefs.GetInt("unlockgun" + type, 0) == 0;
    }

    public void Unlock()
    {
        ObscuredPrefs.SetInt("unlockgun" + type, 1);
    }
    /// <summary>
    /// This and the static Unlock use the same key as the instance methods, so they work without
    /// loading a gun.
    /// </summary>
    public static bool IsLock(TYPE type)
    {
        return ObscuredPrefs.GetInt("unlockgun" + type, 0) == 0;
    }

    public static void Unlock(TYPE type)
    {
        ObscuredPrefs.SetInt("unlockgun" + type, 1);
    }

    public static int GetUpgradeTime(GunData.TYPE type)
    {
        return ObscuredPrefs.GetInt("UpgradeTime" + type, 0);
    }
}
