/*
 * Spawns enemies from a queue at a spawn point and plays open and close animations. The queue is
 * three parallel lists of type, size and direction that must stay the same length. Add appends to
 * all three and Init can replace them. CallEnemy takes the front entry from each list, spawns it,
 * waits timeSpan and repeats until the queue is empty, then closes the gate. DropGameItem only
 * sets GameManager's item-drop flags after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gate : MonoBehaviour 
{
	public Animator anim;
	public Transform spawnPoint;

	protected List<Enemy.TYPE> listEnemy;
	protected List<Enemy.SIZE> listEnemySize;
	protected List<Enemy.DIRECTION> listDirection;
	protected float timeSpan = 0.5f;

	public void Init(List<Enemy.TYPE> plistEnemy, List<Enemy.SIZE> pListEnemySize, List<Enemy.DIRECTION> plistDirection)
	{
		// The caller's lists are used directly, not copied, so spawning empties them.
		listEnemy = plistEnemy;
		listEnemySize = pListEnemySize;
		listDirection = plistDirection;
		
		anim.Play("open");
	}
	
	/// <summary>
	/// Opens the gate only when enemies are queued.
	/// </summary>
	public void Init()
	{
		if (listEnemy != null && listEnemy.Count > 0)
		{
			anim.Play("open");
		}
	}
	
	public void Add(Enemy.TYPE type, Enemy.SIZE size, Enemy.DIRECTION direct){

		if (listEnemy == null)
			listEnemy = new List<Enemy.TYPE>();
		listEnemy.Add(type);
		
		if (listEnemySize == null)
			listEnemySize = new List<Enemy.SIZE>();
		listEnemySize.Add(size);
		
		if (listDirection == null)
			listDirection = new List<Enemy.DIRECTION>();
		listDirection.Add(direct);
		
		// timeSpan is shared by the whole queue, so the last Add sets the gap between every spawn.
		timeSpan = 0.5f;
	}
	
	public void Add(Enemy.TYPE type, Enemy.SIZE size, Enemy.DIRECTION direct, int number, float pTime = 0.5f)
	{
		if (listEnemy == null)
			listEnemy = new List<Enemy.TYPE>();
		for (int i = 0; i < number; i++)
		{
			listEnemy.Add(type);
		}
		
		if (listEnemySize == null)
			listEnemySize = new List<Enemy.SIZE>();
		for (int i = 0; i < number; i++)
		{
			listEnemySize.Add(size);
		}
		
		if (listDirection == null)
			listDirection = new List<Enemy.DIRECTION>();
		for (int i = 0; i < number; i++)
		{
			listDirection.Add(direct);
		}
		
		timeSpan = pTime;
	}

	public void OnCallEnemy()
	{
		StartCoroutine( CallEnemy() );
	}

	protected virtual IEnumerator CallEnemy()
	{
		if (listEnemy != null)
		{
			while (listEnemy.Count > 0)
			{
				Vector3 pos = spawnPoint.position;
				if (listEnemy[0] == Enemy.TYPE.BUG || listEnemy[0] == Enemy.TYPE.WORM)
				{
					// BUG and WORM spawn at a fixed height of 3.2 instead of the spawn point's y.
					pos.y = 3.2f;
				}
				Transform aEnemy = MyPool.SpawnObj("Enemy", listEnemy[0].ToString(), pos, Quaternion.identity);
				// The collider starts disabled on each spawned enemy.
				aEnemy.GetComponent<Collider2D>().enabled = false;
				aEnemy.GetComponent<Enemy>().Init(listEnemySize[0], listDirection[0]);
				
				// All three lists drop their front entry together so they stay aligned.
				listEnemy.RemoveAt(0);
				listEnemySize.RemoveAt(0);
				listDirection.RemoveAt(0);
				
				yield return new WaitForSeconds(timeSpan);
			}

			// Waits half a second after the last spawn before closing.
			yield return new WaitForSeconds (0.5f);

			anim.Play("close");
		}
	}

	public void DropGameItem(float time = 0f, DropItem.ITEM_TYPE pType = DropItem.ITEM_TYPE.MAX)
	{
		StartCoroutine( CreateItem(time, pType) );
	}
	
	private IEnumerator CreateItem(float time, DropItem.ITEM_TYPE pType = DropItem.ITEM_TYPE.MAX)
	{
		yield return new WaitForSeconds (time);		
		
		// Only sets the flag and item type after the delay; GameManager reads them.
		GameManager.instance.canDropItem = true;
		GameManager.instance.itemType = pType;
	}
}
