/*
 * Holds a snapshot of player progress for cloud backup and restore. SaveProfile fills the
 * PlayerProfile fields from ObscuredPrefs and the Constant, PlayerData, GunData and ItemAbility
 * helpers, then returns them as XML from XmlSerializer. ReadData goes the other way: it takes a
 * JSON node shaped like that XML, with each list wrapped in an element named after its item class.
 * It parses every field into a new profile and writes the values back into ObscuredPrefs and the
 * same helpers. Stages are keyed as world times 100 plus stage in both directions.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using SimpleJSON;
using System.Xml.Serialization;

/// <summary>
/// One unlocked stage; index packs the zero-based world and the stage as world * 100 + stage, so
/// world 2 stage 7 is 207.
/// </summary>
[System.Serializable]
public class PlayerStage
{
    public int index;
    public int score;
    public int stars;
    public int clearTime;
    public int combo;
}

/// <summary>
/// level holds the hero's upgrade count as returned by PlayerData.GetUpgradeTime.
/// </summary>
[System.Serializable]
public class PlayerHero
{
    public PlayerData.TYPE type;
    public int level;
}

[System.Serializable]
public class PlayerGun
{
    public GunData.TYPE type;
    public int level;
}

/// <summary>
/// status defaults to INPROGRESS when no value is stored.
/// </summary>
[System.Serializable]
public class PlayerAchievement
{
    public ButtonAchievement.ACHIEVEMENT_TYPE type;
    public string status;
    public int level;
}


/// <summary>
/// Only abilities with at least one upgrade are recorded.
/// </summary>
[System.Serializable]
public class PlayerAbility
{
    public ItemAbility.ABILITY_TYPE type;
    public int level;
}

[System.Serializable]
public class PlayerProfile {	
    public string fbID;
	public int coin;
	public int gem;

	public List<PlayerStage> listDoneStage;
    public List<PlayerHero> heros;
    public List<PlayerGun> guns;
	public bool isTut;
	public bool isFb;
    
	public int totalCoin;
	public int totalScore;
    public int totalKill;
	public int loginDays;
	public List<PlayerAchievement> listAchievement;
	public List<PlayerAbility> abilities;

    public int heroIndex;
    public int gunIndex;

	//ads time out
	public string adsTime;

    public int stamina;
    public int staminaBonus;
    /// <summary>
    /// The pref key is StatinaTime in both save and restore, so changing it on one side would lose
    /// the value.
    /// </summary>
    public string staminaTime;

    /// <summary>
    /// True while the starter pref is still 0; restore writes starter as 1 only when this is false.
    /// </summary>
    public bool starterPack;
    public string SaveProfile()
    {        
        // isFb and isTut mirror the auto_login and firsttime prefs, with 1 meaning true.
        isFb = ObscuredPrefs.GetInt("auto_login", 0) == 1;
        isTut = ObscuredPrefs.GetInt("firsttime", 0) == 1;
        if (FacebookManager.player != null)
            fbID = FacebookManager.player.userID;
        else
            fbID = string.Empty;
        // Coin and gem come from Constant; ReadData writes them back to the Coin and Crystal
        // prefs.
        coin = Constant.GetTotalCoin();
        gem = Constant.GetTotalCrystal();
        listDoneStage = new List<PlayerStage>();
		// Walks five worlds; within a world, stages are recorded in order until the first locked
		// one, after which the rest of that world is skipped even if unlocked.
		for (int i = 0; i < 5; i++) {
			for (int j = 1; j <= Constant.MAX_LEVEL; j++) {
                bool isLock = Constant.IsLockLevel(i, j);
				if(!isLock)
				{
                    PlayerStage stage = new PlayerStage();
                    stage.index = i * 100 + j;
                    stage.score = Constant.GetHighScore(i, j);
                    stage.clearTime = Constant.GetTimeClear(i, j);
                    stage.stars = Constant.GetLevelStars(i, j);
                    stage.combo = Constant.GetHighestCombo(i, j);
                    listDoneStage.Add(stage);
                }
                else
                    break;				
			}
		}

        heros = new List<PlayerHero>();
        // Loops over every enum value below MAX and keeps only unlocked heroes; guns below follow
        // the same pattern.
        for (int i = 0; i < (int)PlayerData.TYPE.MAX; i++)
            if (PlayerData.IsLock((PlayerData.TYPE)i) == false)
            {
                PlayerHero aHero = new PlayerHero();
                aHero.type = (PlayerData.TYPE)i;
                aHero.level = PlayerData.GetUpgradeTime(aHero.type);
                heros.Add(aHero);
            }
        guns = new List<PlayerGun>();
        for (int i = 0; i < (int)GunData.TYPE.MAX; i++)
            if (GunData.IsLock((GunData.TYPE)i) == false)
            {
                PlayerGun aGun = new PlayerGun();
                aGun.type = (GunData.TYPE)i;
                aGun.level = GunData.GetUpgradeTime(aGun.type);
                guns.Add(aGun);
            }
		listAchievement = new List<PlayerAchievement> ();
		// Every achievement type is recorded, even untouched ones, with level 0 and INPROGRESS as
		// defaults.
		for (int i = 0; i < (int)ButtonAchievement.ACHIEVEMENT_TYPE.MAX; i++) {
			PlayerAchievement achi = new PlayerAchievement ();
			achi.type = (ButtonAchievement.ACHIEVEMENT_TYPE)i;			
			achi.level = ObscuredPrefs.GetInt ("AchiLevel" + achi.type, 0);
			achi.status = ObscuredPrefs.GetString ("AchiStatus" + achi.type, "INPROGRESS");
			listAchievement.Add(achi);
		}
		totalCoin = Constant.GetTotalCoinAll ();		
		loginDays = Constant.GetLoginDays ();
        totalKill = Constant.GetTotalKill();
        totalScore = Constant.GetTotalScore();
        abilities = new List<PlayerAbility> ();
		// An ability counts as owned when its upgrade count is above zero.
		for (int i = 0; i < (int)ItemAbility.ABILITY_TYPE.MAX; i++) {
			int level = ItemAbility.GetUpgradeTime((ItemAbility.ABILITY_TYPE)i);
            if (level > 0)
            {
                PlayerAbility pab = new PlayerAbility();
                pab.type = (ItemAbility.ABILITY_TYPE)i;
                pab.level = level;
                abilities.Add(pab);
            }
		}

        heroIndex = PlayerData.GetIndex();
        gunIndex = GunData.GetIndex();
        adsTime = ObscuredPrefs.GetString("timeAds", string.Empty);

        // Stamina defaults to 8 when nothing is stored.
        stamina = ObscuredPrefs.GetInt("STAMINA", 8);
        staminaTime = ObscuredPrefs.GetString("StatinaTime", string.Empty);
        staminaBonus = ObscuredPrefs.GetInt("StaminaBonus", 0);

        starterPack = (ObscuredPrefs.GetInt("starter", 0)==0);
        string data = string.Empty;
        // XmlSerializer writes the public fields of the runtime type, so a new public field joins
        // the backup but must be added to ReadData separately to be restored.
        System.Xml.Serialization.XmlSerializer xmls = new System.Xml.Serialization.XmlSerializer(this.GetType());
        using (System.IO.StringWriter sww = new System.IO.StringWriter()) {
            xmls.Serialize(sww, this);
            data = sww.ToString();
            Debug.Log(data);
        }
        return data;
    }

    /// <summary>
    /// Parsing with int.Parse, bool.Parse and Enum.Parse throws on a missing or malformed value;
    /// the login and tutorial flags are written before the last fields are parsed, so a failure
    /// there leaves them set while nothing else is restored.
    /// </summary>
    public static void ReadData(JSONNode node)
    {        
        PlayerProfile npro = new PlayerProfile();
        npro.fbID = node["fbID"].Value;
        npro.coin = int.Parse(node["coin"].Value);
        npro.gem = int.Parse(node["gem"].Value);
        npro.listDoneStage = new List<PlayerStage>();
        // Lists arrive wrapped in an element named after the item class, as XmlSerializer lays
        // them out, so the items sit under listDoneStage.PlayerStage.
        for(int i=0; i < node["listDoneStage"]["PlayerStage"].Count; i++)
        {
            JSONNode stageNode = node["listDoneStage"]["PlayerStage"][i];
            PlayerStage stage = new PlayerStage();
            stage.index = int.Parse(stageNode["index"].Value);
            stage.score = int.Parse(stageNode["score"].Value);
            stage.stars = int.Parse(stageNode["stars"].Value);
            stage.combo = int.Parse(stageNode["combo"].Value);
            stage.clearTime = int.Parse(stageNode["clearTime"].Value);
            npro.listDoneStage.Add(stage);
        }

        npro.heros = new List<PlayerHero>();
        for(int i = 0; i < node["heros"]["PlayerHero"].Count; i++)
        {
            JSONNode heroNode = node["heros"]["PlayerHero"][i];
            PlayerHero hero = new PlayerHero();            
            // Enum values are stored by name, so a renamed or removed member makes Enum.Parse
            // throw.
            hero.type = (PlayerData.TYPE)System.Enum.Parse(typeof(PlayerData.TYPE), heroNode["type"].Value);
            hero.level = int.Parse(heroNode["level"].Value);
            npro.heros.Add(hero);
        }

        npro.guns = new List<PlayerGun>();
        for (int i = 0; i < node["guns"]["PlayerGun"].Count; i++)
        {
            JSONNode gunNode = node["guns"]["PlayerGun"][i];
            PlayerGun gun = new PlayerGun();
            gun.type = (GunData.TYPE)System.Enum.Parse(typeof(GunData.TYPE), gunNode["type"].Value);
            gun.level = int.Parse(gunNode["level"].Value);
            npro.guns.Add(gun);
        }

        npro.listAchievement = new List<PlayerAchievement>();
        for (int i = 0; i < node["listAchievement"]["PlayerAchievement"].Count; i++)
        {
            JSONNode achiNode = node["listAchievement"]["PlayerAchievement"][i];
            PlayerAchievement achi = new PlayerAchievement();
            achi.type = (ButtonAchievement.ACHIEVEMENT_TYPE)System.Enum.Parse(typeof(ButtonAchievement.ACHIEVEMENT_TYPE), achiNode["type"].Value);
            achi.level = int.Parse(achiNode["level"].Value);
            achi.status = achiNode["status"].Value;
            npro.listAchievement.Add(achi);
        }
        npro.isFb = bool.Parse(node["isFb"].Value);
        npro.isTut = bool.Parse(node["isTut"].Value);
        npro.totalCoin = int.Parse(node["totalCoin"].Value);
        npro.loginDays = int.Parse(node["loginDays"].Value);
        npro.totalKill = int.Parse(node["totalKill"].Value);
        npro.totalScore = int.Parse(node["totalScore"].Value);
        npro.abilities = new List<PlayerAbility>();
        for(int i = 0; i < node["abilities"]["PlayerAbility"].Count; i++)
        {
            JSONNode abilityNode = node["abilities"]["PlayerAbility"][i];
            PlayerAbility ability = new PlayerAbility();
            ability.type = (ItemAbility.ABILITY_TYPE)System.Enum.Parse(typeof(ItemAbility.ABILITY_TYPE),abilityNode["type"].Value);
            ability.level = int.Parse(abilityNode["level"].Value);
            npro.abilities.Add(ability);
        }
        if (npro.isFb)
            ObscuredPrefs.SetInt("auto_login", 1);
        // A finished tutorial marks every tutorial flag done, not only firsttime.
        if (npro.isTut)
        {
            ObscuredPrefs.SetInt("firsttime", 1);
            ObscuredPrefs.SetInt("MapTut", 1);
            ObscuredPrefs.SetInt("MapTut1", 1);
            ObscuredPrefs.SetInt("IsTutShop", 1);
            ObscuredPrefs.SetInt("TutDetail", 1);
        }
        npro.heroIndex = int.Parse(node["heroIndex"].Value);
        npro.gunIndex = int.Parse(node["gunIndex"].Value);
        npro.adsTime = node["adsTime"].Value;

        npro.stamina = int.Parse(node["stamina"].Value);
        npro.staminaTime = node["staminaTime"].Value;
        npro.staminaBonus = int.Parse(node["staminaBonus"].Value);
        npro.starterPack = bool.Parse(node["starterPack"].Value);
        // Only a bought starter pack is written; a profile with starterPack true leaves the
        // existing starter pref unchanged.
        if (!npro.starterPack)
            ObscuredPrefs.SetInt("starter", 1);

        ObscuredPrefs.SetInt("Coin", npro.coin);
        ObscuredPrefs.SetInt("Crystal", npro.gem);
        for (int i = 0; i < npro.listDoneStage.Count; i++)
        {
            // Unpacks the stage key: 207 / 100 gives world 2 and 207 % 100 gives stage 7, which
            // assumes fewer than 100 stages per world.
            int world = npro.listDoneStage[i].index / 100;
            int stageIndex = npro.listDoneStage[i].index % 100;
            Constant.UnLockLevel(world, stageIndex);
            Constant.SetHighScore(world, stageIndex, npro.listDoneStage[i].score);            
            Constant.SaveTimeClear(npro.listDoneStage[i].clearTime,world, stageIndex);
            // Writes one Star pref per earned star, j from 0 to stars - 1, in addition to the
            // total set through SetLevelStars.
            for (int j = 0; j<npro.listDoneStage[i].stars; j++)
                ObscuredPrefs.SetInt("Star" + world + "_" + stageIndex + "_" + j, 1);
            Constant.SetLevelStars(world, stageIndex, npro.listDoneStage[i].stars);
            Constant.SaveHighestCombo(npro.listDoneStage[i].combo, world, stageIndex);
        }
        for (int i = 0; i < npro.heros.Count; i++)
        {
            PlayerData.UnLock(npro.heros[i].type);
            // Hero and gun levels are both written under UpgradeTime plus the enum member name.
            ObscuredPrefs.SetInt("UpgradeTime" + npro.heros[i].type, npro.heros[i].level);
        }
        for (int i = 0; i < npro.guns.Count; i++)
        {
            GunData.Unlock(npro.guns[i].type);
            ObscuredPrefs.SetInt("UpgradeTime" + npro.guns[i].type, npro.guns[i].level);
        }
        for (int i = 0; i < npro.listAchievement.Count; i++)
        {
            PlayerAchievement achi = npro.listAchievement[i];
            ObscuredPrefs.SetInt("AchiLevel" + achi.type, achi.level);
            ObscuredPrefs.SetString("AchiStatus" + achi.type, achi.status);
        }
        Constant.SetTotalCoinAll(npro.totalCoin);
        // Login days go straight to the logday pref rather than through a Constant setter.
        ObscuredPrefs.SetInt("logday", npro.loginDays);
        Constant.SetTotalKill(npro.totalKill);
        Constant.SetTotalScore(npro.totalScore);
        for (int i = 0; i < npro.abilities.Count; i++)        
            ObscuredPrefs.SetInt("upgrade" + npro.abilities[i].type,npro.abilities[i].level);

        PlayerData.SetIndex(npro.heroIndex);
        GunData.SetIndex(npro.gunIndex);
        ObscuredPrefs.SetString("timeAds", npro.adsTime);

        ObscuredPrefs.SetInt("STAMINA", npro.stamina);
        ObscuredPrefs.SetString("StatinaTime", npro.staminaTime);
        ObscuredPrefs.SetInt("StaminaBonus", npro.staminaBonus);

    }
}
