/*
 * Holds the stage data parsed from JSON: GameWorld holds GameStages, each GameStage holds
 * GameWaves, and each GameWave holds EnemiesPackages, which GameData builds through the nested
 * Load calls. WaveMission describes a stage goal and tests it against live game counters.
 * EnemyDataConstant holds per-enemy stats and is looked up through GameData's enemy dictionary.
 * Every enum field is read with Enum.Parse, which throws on an unknown name.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class EnemiesPackage
{
	public GameWave parrent;
	public Enemy.TYPE type;
   	public int total;
	public Enemy.SIZE size;
	public SPAWN_POSITION position;
	public Enemy.DIRECTION direct;
	public float timeDrop;
	
	public enum SPAWN_POSITION
	{
		CENTER, UP_LEFT, UP_RIGHT, DOWN_LEFT, DOWN_RIGHT
	}
	
	public void Load(JSONNode node)
	{
		timeDrop = node["dropTime"].AsFloat;

		string enemyType = node["enemyType"].Value;
		type = (Enemy.TYPE)System.Enum.Parse(typeof(Enemy.TYPE), enemyType);

		// A type at or past MAX stops the load, leaving position, total, size and direction at
		// their defaults.
		if (type >= Enemy.TYPE.MAX)
		{
			return;
		}

		//spawn
		position = (SPAWN_POSITION)System.Enum.Parse(typeof(SPAWN_POSITION), node["spawPosition"].Value);

		//number
		total = node["totalEnemy"].AsInt;
		
		string size = node["enemySize"].Value;
		// Size and direction are optional. An empty field keeps the field's current value.
		if (size != string.Empty)
		{
			this.size = (Enemy.SIZE)System.Enum.Parse(typeof(Enemy.SIZE), node["enemySize"].Value);
		}

		// direct
		string direct = node["enemyDirection"].Value;
		if (direct != string.Empty)
		{
			this.direct = (Enemy.DIRECTION)System.Enum.Parse(typeof(Enemy.DIRECTION), node["enemyDirection"].Value);
		}
	}
}

public class WaveMission
{
	public enum MISSION_TYPE
	{
		COMBO, TIME, HIT, SCORE, SKILL, DASH, COIN, DESTROY
	}
	
	public MISSION_TYPE type;
	public float value;
	
	public string GetDesType()
	{
		string des = string.Empty;
		
		switch (type)
		{
		case MISSION_TYPE.COIN:
			// COIN and SCORE use the N0 format, which adds group separators, e.g. 12000 shows as
			// "12,000" in an English culture. The other types insert the raw value.
			des = CustomLocalization.Get("mission_coin").Replace("[VALUE]", value.ToString("N0"));
			break;
		case MISSION_TYPE.COMBO:
			des = CustomLocalization.Get("mission_combo").Replace("[VALUE]", value.ToString());
			break;
		case MISSION_TYPE.DASH:
			des = CustomLocalization.Get("mission_dash").Replace("[VALUE]", value.ToString());
			break;
		case MISSION_TYPE.DESTROY:
			des = CustomLocalization.Get("mission_destroy").Replace("[VALUE]", value.ToString());
			break;
		case MISSION_TYPE.HIT:
			des = CustomLocalization.Get("mission_hit").Replace("[VALUE]", value.ToString());
			break;
		case MISSION_TYPE.SCORE:
			des = CustomLocalization.Get("mission_score").Replace("[VALUE]", value.ToString("N0"));
			break;
		case MISSION_TYPE.SKILL:
			des = CustomLocalization.Get("mission_skill").Replace("[VALUE]", value.ToString());
			break;
		case MISSION_TYPE.TIME:
			des = CustomLocalization.Get("mission_time").Replace("[VALUE]", value.ToString());
			break;
		}
		
		return des;
	}
	
	/// <summary>
	/// Most types pass once the counter reaches value. HIT and TIME are limits instead and pass
	/// while the counter stays at or below value. DESTROY always passes.
	/// </summary>
	public bool CheckDone()
	{
		switch (type)
		{
		case MISSION_TYPE.COIN:
			return value <= CoinManager.instance.EarnedCoin; 
		case MISSION_TYPE.COMBO:
			return value <= Combo.instance.highestCombo;
		case MISSION_TYPE.DASH:
			return value <= PlayerController.instance.DashCount;
		case MISSION_TYPE.DESTROY:
			return true; 
		case MISSION_TYPE.HIT:
			return value >= PlayerController.instance.HitCount; 
		case MISSION_TYPE.SCORE:
			return value <= GameManager.instance.Score; 
		case MISSION_TYPE.SKILL:
			return value <= PlayerController.instance.SpecialCount; 
		case MISSION_TYPE.TIME:
			return value >= GameManager.instance.timeCount; 
		default:
			return false;
		}
	}
	
	/// <summary>
	/// Uses a 90% threshold, e.g. SCORE with value 1000 is true from a score of 900. For TIME with
	/// value 60 it is true while timeCount is at most about 66.7. DASH is never almost done, and
	/// DESTROY and HIT follow WaveManager's flag, which reads false when there is no WaveManager.
	/// </summary>
	public bool AlmostDone()
	{
		switch (type)
		{
		case MISSION_TYPE.COIN:
			return value*0.9f <= CoinManager.instance.EarnedCoin; 
		case MISSION_TYPE.COMBO:
			return value*0.9f <= Combo.instance.highestCombo;
		case MISSION_TYPE.DASH:
			return false;
		case MISSION_TYPE.DESTROY:
			return WaveManager.instance != null && WaveManager.instance.alMostDone;
		case MISSION_TYPE.HIT:
			return WaveManager.instance != null && WaveManager.instance.alMostDone;
		case MISSION_TYPE.SCORE:
			return value*0.9f <= GameManager.instance.Score; 
		case MISSION_TYPE.SKILL:
			return value*0.9f <= PlayerController.instance.SpecialCount;
		case MISSION_TYPE.TIME:
			return value >= GameManager.instance.timeCount*0.9f; 
		default:
			return false;
		}
	}
	
	/// <summary>
	/// Same comparisons as CheckDone, with the caller's count in place of the live counter.
	/// </summary>
	public bool CheckDone( float count)
	{
		switch (type)
		{
		case MISSION_TYPE.COIN:
			return value <= count; 
		case MISSION_TYPE.COMBO:
			return value <= count;
		case MISSION_TYPE.DASH:
			return value <= count;
		case MISSION_TYPE.DESTROY:
			return true; 
		case MISSION_TYPE.HIT:
			return value >= count; 
		case MISSION_TYPE.SCORE:
			return value <= count; 
		case MISSION_TYPE.SKILL:
			return value <= count; 
		case MISSION_TYPE.TIME:
			return value >= count; 
		default:
			return false;
		}
	}
}

public class GameWave
{
	public float timeExsit;
	public bool isWave;
	public bool isFinal;
	public List<EnemiesPackage> listPackage;

	public void Load(JSONNode node)
	{
		// waveTime is stored in timeExsit. The wave's packages come from "enemyList" by position.
		timeExsit = node["waveTime"].AsFloat;
		listPackage = new List<EnemiesPackage>();
		
		for (int i = 0; i < node["enemyList"].Count; i++) 
		{
			EnemiesPackage package = new EnemiesPackage();
			listPackage.Add(package);
			
			package.Load(node["enemyList"][i]);
		}
	}
}

public class GameStage
{
	public int timePlay;
	public List<GameWave> listWave;
	public WaveMission mainMission;
	public WaveMission secondMission;
	public WaveMission thirdMission;
	public float firstReward;

	public void Load(JSONNode node)
	{
		listWave = new List<GameWave>();
		timePlay = node["timePlay"].AsInt;

		for (int i = 0; i < node["waveList"].Count; i++) 
		{
			GameWave wave = new GameWave();
			listWave.Add(wave);

			// Wave names carry an optional marker: for i = 1, "wave_2*" is tried first and sets
			// isWave, then "wave_2^" sets isFinal, then plain "wave_2". A missing SimpleJSON key
			// compares equal to null, so the checks fall through in that order.
			if (node["waveList"]["wave_" + (i+1) + "*"] != null)
			{
				wave.Load(node["waveList"]["wave_" + (i+1) + "*"]);
				wave.isWave = true;
			}
			else if (node["waveList"]["wave_" + (i+1) + "^"] != null)
			{
				wave.Load(node["waveList"]["wave_" + (i+1) + "^"]);
				wave.isFinal = true;
			}
			else
			{
				wave.Load(node["waveList"]["wave_" + (i+1)]);
			}
		}
	}
}

public class GameWorld
{
	public List<GameStage> listStage;
	
	public void Load(JSONNode node)
	{
		listStage = new List<GameStage>();
		
		for (int i = 0; i < node["stageList"].Count; i++) 
		{
			GameStage stage = new GameStage();
			listStage.Add(stage);
			
			// Stages are read by name, stage_1 through stage_N, for the N entries in stageList.
			stage.Load(node["stageList"]["stage_"+(i+1)]);
		}
	}
}

public class EnemyDataConstant
{
	public Enemy.SIZE size;
	public Enemy.TYPE type;
	public int health;
	public int score;
	public int coinDrop;
	
	public static EnemyDataConstant Load(JSONNode node)
	{
		EnemyDataConstant data = new EnemyDataConstant();
		
		string aType = node["type"].Value;
		string aSize = node["size"].Value;
		
		data.type = (Enemy.TYPE)System.Enum.Parse(typeof(Enemy.TYPE), aType);
		
		// Only NORMAL enemies carry a size. Every other type is stored as GIANT.
		switch(data.type)
		{
		// A non-NORMAL size field is ignored here, though GameData still includes it in the
		// dictionary key.
		case Enemy.TYPE.NORMAL:
			data.size = (Enemy.SIZE)System.Enum.Parse(typeof(Enemy.SIZE), aSize);
			break;
		default:
			data.size = Enemy.SIZE.GIANT;
			break;
		}
		data.health = node["health"].AsInt;
		data.score = node["score"].AsInt;
		data.coinDrop = node["coinDrop"].AsInt;
		
		return data;
	}
	
	public static EnemyDataConstant GetData(Enemy.TYPE pType, Enemy.SIZE pSize){
		
		// NORMAL keys join type and size, e.g. NORMAL and GIANT give "NORMALGIANT". Other types
		// use the type name alone.
		if (pType == Enemy.TYPE.NORMAL)
		{
			return GameData.Instance.listEnemy[ pType.ToString() + pSize.ToString() ];
		}
		
		// Throws KeyNotFoundException when no entry matches, for example for an unloaded type.
		return GameData.Instance.listEnemy[ pType.ToString() ];
	}
}
