/*
 * Spawns enemies around this object's position every 0.3–0.7 s while spawnerEnabled is true.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class MA_EnemySpawner : MonoBehaviour
{
	private void Awake()
	{
		base.useGUILayout = false;
		this.trans = base.transform;
		this.nextSpawnTime = Time.time + UnityEngine.Random.Range(0.3f, 0.7f);
	}

	private void Update()
	{
		if (!this.spawnerEnabled)
		{
			return;
		}
		if (Time.time >= this.nextSpawnTime)
		{
			Vector3 position = this.trans.position;
			// The int overload excludes the upper bound, so each wave has one or two enemies.
			int count = UnityEngine.Random.Range(1, 3);
			for (int i = 0; i < count; i++)
			{
				// position.x is reused across the loop, so the second enemy lands within 6 units
				// of the first, up to 12 from the spawner.
				position.x = UnityEngine.Random.Range(position.x - 6f, position.x + 6f);
				UnityEngine.Object.Instantiate<GameObject>(this.Enemy, position, this.Enemy.transform.rotation);
			}
			this.nextSpawnTime = Time.time + UnityEngine.Random.Range(0.3f, 0.7f);
		}
	}

	public GameObject Enemy;

	public bool spawnerEnabled;

	private Transform trans;

	private float nextSpawnTime;
}
