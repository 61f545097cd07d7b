/*
 * Parses one character's configuration from JSON. PlayerDataConstant.Load reads the type, maximum
 * upgrade, cost type and unlock cost. It then builds one PlayerLevel per entry of "levelList", and
 * each PlayerLevel copies that entry's stat and ability fields.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;

public class PlayerLevel
{

    public int level;
    public float health;
    public float moveSpeed;
    public float fireRate;
    public int upgradeCost;
    public string abilityType;
    public int abilityLevel;
    public float abilityRate;

    public void Load(JSONNode node)
    {
        level = node["level"].AsInt;
        health = node["health"].AsFloat;
        moveSpeed = node["moveSpeed"].AsFloat;
        fireRate = node["fireRate"].AsFloat;
        upgradeCost = node["upgradeCost"].AsInt;
        abilityType = node["abilityType"].Value;
        abilityLevel = node["abilityLevel"].AsInt;
        abilityRate = node["abilityRate"].AsFloat;
    }
}

public class PlayerDataConstant
{
    public int maxUpgrade;
    public PlayerData.TYPE playerType;
    public Constant.COST_TYPE costType;
    public int unlockCost;
    public List<PlayerLevel> listLevel;

    public void Load(JSONNode node)
    {
        // Enum.Parse throws when "type" or "costType" does not name an enum member.
        playerType = (PlayerData.TYPE)Enum.Parse(typeof(PlayerData.TYPE), node["type"].Value);
        maxUpgrade = node["maxUpgrade"].AsInt;
        costType = (Constant.COST_TYPE)Enum.Parse(typeof(Constant.COST_TYPE), node["costType"].Value);
        unlockCost = node["unlockCost"].AsInt;
        listLevel = new List<PlayerLevel>();
        JSONNode levelList = node["levelList"];
        // Entries are added in array order, so listLevel[i] is the i-th JSON entry.
        for(int i = 0; i < levelList.Count; i++)
        {
            PlayerLevel level = new PlayerLevel();
            level.Load(levelList[i]);
            listLevel.Add(level);
        }

    }
}
