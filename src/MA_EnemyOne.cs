/*
 * Moves an enemy down and sideways while it spins, and destroys it below y = -5. Each collision
 * spawns an explosion prefab, but the enemy itself is not destroyed.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class MA_EnemyOne : MonoBehaviour
{
	private void Awake()
	{
		base.useGUILayout = false;
		this.trans = base.transform;
		// Both speeds are multiplied by the deltaTime at Awake only, so Update then moves a fixed
		// distance per frame rather than per second.
		this.speed = (float)UnityEngine.Random.Range(-3, -8) * Time.deltaTime;
		this.horizSpeed = (float)UnityEngine.Random.Range(-3, 3) * Time.deltaTime;
	}

	private void OnCollisionEnter(Collision collision)
	{
		UnityEngine.Object.Instantiate<GameObject>(this.ExplosionParticlePrefab, this.trans.position, Quaternion.identity);
	}

	private void Update()
	{
		Vector3 position = this.trans.position;
		position.x += this.horizSpeed;
		position.y += this.speed;
		this.trans.position = position;
		this.trans.Rotate(Vector3.down * 300f * Time.deltaTime);
		if (this.trans.position.y < -5f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public GameObject ExplosionParticlePrefab;

	private Transform trans;

	private float speed;

	private float horizSpeed;
}
