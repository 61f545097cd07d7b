/*
 * Loads the game's static tables from JSON into the shared GameData object: worlds with their
 * stages and waves, stage missions and rewards, characters, enemies and guns. Each loader reads a
 * JSON file from /sdcard when one exists and otherwise reads the bundled text resource of the same
 * base name, so a file on device storage overrides the shipped data. Load runs the loaders in a
 * fixed order: LoadMap builds listWorld and its stages, and LoadMission then writes rewards and
 * missions into those stages. The dictionaries are keyed by type strings and are read later
 * through lookups such as EnemyDataConstant.GetData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameData
{
	/// <summary>
	/// Shared reference that other classes read, for example GetData and GameStart.
	/// </summary>
	public static GameData Instance;
	
	public List<GameWorld> listWorld;
	
	//constant data
	public IDictionary<string, PlayerDataConstant> listChar;
	public IDictionary<string, EnemyDataConstant> listEnemy;
	public IDictionary<string, GunDataConstant> listGun;
	
	/// <summary>
	/// LoadMap must come before LoadMission, because LoadMission indexes listWorld and each world's
	/// listStage, which only LoadMap creates.
	/// </summary>
	public void Load()
	{
		LoadMap();
		LoadMission();
		LoadCharacter();
		LoadEnemy();
		LoadGun();
	}
	
	//character
	private void LoadCharacter()
	{
		listChar = new Dictionary<string, PlayerDataConstant>();
		
		string json = string.Empty;
		
		if (File.Exists("/sdcard/character.json")){
			json = File.ReadAllText("/sdcard/character.json");
		}
		else{
			TextAsset textAsset = (TextAsset) Resources.Load ("character", typeof(TextAsset));
			
			if (textAsset != null)
				json = textAsset.text;
		}
		
		JSONNode n = JSON.Parse (json);
		
		for (int i = 0; i < n.Count; i++)
		{
			PlayerDataConstant data = new PlayerDataConstant();
			data.Load(n[i]);
			
			// Keys come from each entry's "type" field. Dictionary.Add throws if two entries share
			// a type.
			listChar.Add(n[i]["type"].Value, data);
		}
	}
	
	//enemy
	public void LoadEnemy()
	{
		listEnemy = new Dictionary<string, EnemyDataConstant>();
		string json = string.Empty;
		
		if (File.Exists("/sdcard/enemy.json")){
			json = File.ReadAllText("/sdcard/enemy.json");
		}
		else{
			TextAsset textAsset = (TextAsset) Resources.Load ("enemy", typeof(TextAsset));
			
			if (textAsset != null)
				json = textAsset.text;
				
		}
		
		JSONNode n = JSON.Parse (json);
		
		for (int i = 0; i < n.Count; i++)
		{
			EnemyDataConstant data = EnemyDataConstant.Load(n[i]);
			// The key is type and size joined, e.g. "NORMAL" and "GIANT" give "NORMALGIANT".
			// GetData looks up non-NORMAL types by type name alone, so it finds those only when
			// their size field is empty.
			listEnemy.Add(n[i]["type"].Value + n[i]["size"].Value, data);
		}
	}
	
	//map
	private void LoadMap()
	{
		string json = string.Empty;
		
		if (File.Exists("/sdcard/game_stage.json"))
			json = File.ReadAllText("/sdcard/game_stage.json");
		else{
			TextAsset textAsset = (TextAsset) Resources.Load ("game_stage", typeof(TextAsset));
			
			if (textAsset != null)
				json = textAsset.text;
		}
		
		JSONNode n = JSON.Parse (json);
		listWorld = new List<GameWorld>();
		
		for (int i = 0; i < n.Count; i++) 
		{
			GameWorld world = new GameWorld();
			// The world is added to the list before it loads, so listWorld[i] is world_(i+1).
			listWorld.Add(world);
			
			// Worlds are found by name, not position: with 3 top-level entries this reads world_1,
			// world_2 and world_3, so the names must run on without gaps.
			world.Load(n["world_" + (i+1)]);
		}
		
	}
	
	//gun
	public void LoadGun()
	{
		listGun = new Dictionary<string, GunDataConstant>();
		string json = string.Empty;
		
		if (File.Exists("/sdcard/gun.json")){
			json = File.ReadAllText("/sdcard/gun.json");
		}
		else{
			TextAsset textAsset = (TextAsset) Resources.Load ("gun", typeof(TextAsset));
			
			if (textAsset != null)
				json = textAsset.text;
		}
		
		JSONNode n = JSON.Parse (json);
		
		for (int i = 0; i < n.Count; i++)
		{
			GunDataConstant data = GunDataConstant.Load(n[i]);
			listGun.Add(data.gunType.ToString(), data);
		}
	}
	
	//mission
	public void LoadMission()
	{
		string json = string.Empty;
		
		if (File.Exists("/sdcard/mission.json"))
			json = File.ReadAllText("/sdcard/mission.json");
		else{
			TextAsset textAsset = (TextAsset) Resources.Load ("mission", typeof(TextAsset));
			
			if (textAsset != null)
				json = textAsset.text;
		}
		
		JSONNode n = JSON.Parse (json);
		
		Debug.Log(n.Count);
		
		// Mission entries are matched to worlds by position, n[i] to listWorld[i], while stages
		// use 1-based names: stage_q fills listStage[q-1].
		for (int i = 0; i < listWorld.Count; i++) // world
		{
			for (int q = 1; q <= n[i]["stageList"].Count; q++) // stage
			{
				listWorld[i].listStage[q-1].firstReward = n[i]["stageList"]["stage_" + q]["reward"].AsInt;
				
				for (int w = 0; w < n[i]["stageList"]["stage_" + q]["missionList"].Count; w++) // mission
				{
					WaveMission mission = new WaveMission();
					// Enum.Parse throws on a mission name that is not a MISSION_TYPE value.
					mission.type = (WaveMission.MISSION_TYPE)System.Enum.Parse(typeof(WaveMission.MISSION_TYPE), n[i]["stageList"]["stage_" + q]["missionList"][w]["mission"].Value);
					mission.value = n[i]["stageList"]["stage_" + q]["missionList"][w]["value"].AsInt;
					
					// Only the first three missions of a stage are stored. A fourth or later entry
					// is parsed and then dropped.
					if (w == 0)
					{
						listWorld[i].listStage[q-1].mainMission = mission;
					}
					else if (w == 1)
					{
						listWorld[i].listStage[q-1].secondMission = mission;
					}
					else if (w == 2)
					{
						listWorld[i].listStage[q-1].thirdMission = mission;
					}
				}
			}
		}
	}
	
	public static string ReadFile(string path)
	{
		return File.ReadAllText(path);
	}
}
