/*
 * A gate variant whose coroutine waits 0.3 seconds first, spawns each enemy facing the gate's own
 * direction instead of the queued one, makes it jump in, and raises only BUG enemies to height
 * 3.2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GateDown : Gate
{
	public Enemy.DIRECTION direct;

	protected override IEnumerator CallEnemy()
	{
		yield return new WaitForSeconds (0.3f);
		if (listEnemy != null)
		{
			while (listEnemy.Count > 0)
			{
				Vector3 pos = spawnPoint.position;
				if (listEnemy[0] == Enemy.TYPE.BUG)
				{
					pos.y = 3.2f;
				}
				Transform aEnemy = MyPool.SpawnObj("Enemy", listEnemy[0].ToString(), pos, Quaternion.identity);
				aEnemy.GetComponent<Collider2D>().enabled = false;
				aEnemy.GetComponent<Enemy>().Init(listEnemySize[0], direct);
				aEnemy.GetComponent<Enemy>().JumpSpawn();
				
				listEnemy.RemoveAt(0);
				listEnemySize.RemoveAt(0);
				// The queued direction is unused but still removed so the three lists stay the
				// same length.
				listDirection.RemoveAt(0);

				yield return new WaitForSeconds(timeSpan);
			}

			yield return new WaitForSeconds (0.5f);
			anim.Play ("close");
		}
	}
}
