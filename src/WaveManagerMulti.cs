using UnityEngine;

/// <summary>
/// Multi1: the stage's waves (world 1 stage 10) start over when cleared, until one player falls; every tenth kill
/// sends an enemy to the other player.
/// </summary>
public class WaveManagerMulti : WaveManager
{
	static readonly Enemy.TYPE[] gifts = { Enemy.TYPE.LINEAR_BIG, Enemy.TYPE.BAT, Enemy.TYPE.BEE, Enemy.TYPE.ITEM_BULLET };
	int sent;

	void Update()
	{
		if (Enemy.totalKill / 10 > sent && GameManager.instance.IsStart)
		{
			sent++;
			PunNetworlControl.instance.SendEnemy(gifts[Random.Range(0, gifts.Length)]);
		}
	}

	protected override void OnCleared()
	{
		StartCoroutine(RunWaves());
	}
}
