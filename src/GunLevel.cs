/*
 * Builds gun upgrade tables from parsed JSON. GunDataConstant.Load reads one gun's type, cost type
 * and unlock cost. It then turns each entry of its "levelList" array into a GunLevel, keeping the
 * array's order.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class GunLevel
{
    public int level;
    public int damage;
    public int chargeTime;
    public int ultimateLevel;
    public int cost;

    public static GunLevel Load(JSONNode node)
    {
        // The JSON key "upgradeCost" fills the cost field; the other fields use keys that match
        // their own names.
        return new GunLevel{level = node["level"].AsInt, damage = node["damage"].AsInt,ultimateLevel = node["ultimateLevel"].AsInt,
            cost = node["upgradeCost"].AsInt, chargeTime = node["chargeTime"].AsInt};
    }
}

public class GunDataConstant
{
    public GunData.TYPE gunType;
    public Constant.COST_TYPE costType;
    public int unlockCost;
    public List<GunLevel> listLevel;

    public static GunDataConstant Load(JSONNode node)
    {
        GunDataConstant gun = new GunDataConstant();
        // Enum.Parse throws if "type" or "costType" holds text that is not the name of an enum
        // member.
        gun.gunType = (GunData.TYPE)Enum.Parse(typeof(GunData.TYPE), node["type"].Value);
        gun.costType = (Constant.COST_TYPE)Enum.Parse(typeof(Constant.COST_TYPE), node["costType"].Value);
        gun.unlockCost = node["unlockCost"].AsInt;
        gun.listLevel = new List<GunLevel>();
        for (int i = 0; i < node["levelList"].Count; i++)
        {
            GunLevel level = GunLevel.Load(node["levelList"][i]);
            gun.listLevel.Add(level);
        }
        return gun;
    }
}
