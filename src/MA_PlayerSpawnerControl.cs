/*
 * Reactivates the Player object one second after it is found inactive in the hierarchy.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class MA_PlayerSpawnerControl : MonoBehaviour
{
	private void Awake()
	{
		base.useGUILayout = false;
		// A negative nextSpawnTime means no respawn is scheduled.
		this.nextSpawnTime = -1f;
	}

	private bool PlayerActive
	{
		get
		{
			return this.Player.activeInHierarchy;
		}
	}

	private void Update()
	{
		if (!this.PlayerActive)
		{
			if (this.nextSpawnTime < 0f)
			{
				this.nextSpawnTime = Time.time + 1f;
			}
			if (Time.time >= this.nextSpawnTime)
			{
				this.Player.SetActive(true);
				this.nextSpawnTime = -1f;
			}
		}
	}

	public GameObject Player;

	private float nextSpawnTime;
}
