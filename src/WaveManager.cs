using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the selected stage's waves (game_stage.json): each entry goes to its gate dropTime seconds after its wave
/// starts (ITEM_* entries grant a drop instead), the wave label shows, and the next wave comes after waveTime or as
/// soon as the field is clear. The stage is won when the last wave is out and cleared. The variants that
/// GameManager adds per stage run the same way on their own stage data.
/// </summary>
public class WaveManager : MonoBehaviour
{
	public static WaveManager instance;
	// Set when the final wave starts; DESTROY and HIT missions count as almost done from then.
	public bool alMostDone;

	protected GameStage stage;
	Gate[] gates;
	List<Enemy.TYPE>[] types = new List<Enemy.TYPE>[5];
	List<Enemy.SIZE>[] sizes = new List<Enemy.SIZE>[5];
	List<Enemy.DIRECTION>[] directs = new List<Enemy.DIRECTION>[5];
	int waiting;
	bool started;
	// ITEM_RAMDOM, ITEM_HEART, ITEM_ENERGY, ITEM_SHIELD, ITEM_BULLET in Enemy.TYPE order.
	static readonly DropItem.ITEM_TYPE[] items = { DropItem.ITEM_TYPE.MAX, DropItem.ITEM_TYPE.HEALTH, DropItem.ITEM_TYPE.ENERGY, DropItem.ITEM_TYPE.SHIELD, DropItem.ITEM_TYPE.BULLET };

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		GameManager gm = GameManager.instance;
		// Same order as EnemiesPackage.SPAWN_POSITION.
		gates = new Gate[] { gm.gateCenter, gm.gateLeft, gm.gateRight, gm.gateDownLeft, gm.gateDownRight };
		for (int i = 0; i < gates.Length; i++)
		{
			types[i] = new List<Enemy.TYPE>();
			sizes[i] = new List<Enemy.SIZE>();
			directs[i] = new List<Enemy.DIRECTION>();
		}
		stage = GameData.Instance.listWorld[MapDetail.selectedMap].listStage[MapDetail.selectedLevel - 1];
		// GameManager.StartGame leaves the clock off on boss stages: it starts once the boss has come in.
		if (!gm.IsStart)
			Invoke("StartClock", 3f);
		StartCoroutine(RunWaves());
	}

	void StartClock()
	{
		GameManager.instance.IsStart = true;
	}

	protected IEnumerator RunWaves()
	{
		for (int i = 0; i < stage.listWave.Count; i++)
		{
			GameWave wave = stage.listWave[i];
			if (wave.isFinal)
			{
				alMostDone = true;
				WaveCountController.instance.OnFinalWave();
			}
			else if (wave.isWave)
			{
				WaveCountController.instance.OnNextWave();
			}
			waiting += wave.listPackage.Count;
			foreach (EnemiesPackage package in wave.listPackage)
				StartCoroutine(Drop(package));
			float time = 0;
			while (time < wave.timeExsit && !IsClear())
			{
				if (Ended())
					yield break;
				time += Time.deltaTime;
				yield return null;
			}
		}
		while (!IsClear() || !GameManager.instance.IsStart)
		{
			if (Ended())
				yield break;
			yield return null;
		}
		OnCleared();
	}

	IEnumerator Drop(EnemiesPackage package)
	{
		if (package.timeDrop > 0)
			yield return new WaitForSeconds(package.timeDrop);
		waiting--;
		if (package.type >= Enemy.TYPE.MAX)
		{
			gates[0].DropGameItem(0, items[package.type - Enemy.TYPE.ITEM_RAMDOM]);
		}
		else
		{
			// The gate keeps these lists and empties them as it spawns.
			int g = (int)package.position;
			for (int n = 0; n < package.total; n++)
			{
				types[g].Add(package.type);
				sizes[g].Add(package.size);
				directs[g].Add(package.direct);
			}
			gates[g].Init(types[g], sizes[g], directs[g]);
		}
	}

	// Clear: nothing left to drop or in a gate, and no live enemy.
	bool IsClear()
	{
		if (waiting > 0 || Enemy.count > 0)
			return false;
		for (int i = 0; i < types.Length; i++)
		{
			if (types[i].Count > 0)
				return false;
		}
		return true;
	}

	// True once the stage has started and stopped again (game over).
	bool Ended()
	{
		if (GameManager.instance.IsStart)
			started = true;
		return started && !GameManager.instance.IsStart;
	}

	protected virtual void OnCleared()
	{
		GameManager.instance.OnVictory();
	}
}
