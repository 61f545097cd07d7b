/*
 * Damages every enemy-tagged object overlapping this trigger each frame, multiplying the player's
 * gun damage by frame time so the damage is per second.
 */
using UnityEngine;
using System.Collections.Generic;

public class LaserScript : MonoBehaviour {
	List<GameObject> enemyList;
	float damage = 7;
	void Start () {
		enemyList = new List<GameObject>();
		damage = PlayerController.instance.GunData.damage;
	}

	void Update () {
		for(int i = 0; i < enemyList.Count; i++){
			if(enemyList[i].activeInHierarchy){
				enemyList[i].GetComponent<Enemy>().GetDamageLaser(damage*Time.deltaTime);
			}else{
				enemyList.RemoveAt(i);
				// Inactive entries are dropped, and i steps back so the shifted next entry isn't
				// skipped.
				i--;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.tag=="enemy"){
			enemyList.Add(col.gameObject);
		}
	}

	void OnTriggerExit2D(Collider2D col){
		if(col.tag=="enemy")
		enemyList.Remove(col.gameObject);
	}
}
