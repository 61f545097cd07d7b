/*
 * Moves a laser up 10 units per second and destroys it above y = 7. A hit on an object whose name
 * starts with "Enemy(", such as an instantiated clone, destroys both.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class MA_Laser : MonoBehaviour
{
	private void Awake()
	{
		base.useGUILayout = false;
		this.trans = base.transform;
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.name.StartsWith("Enemy("))
		{
			UnityEngine.Object.Destroy(collision.gameObject);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Update()
	{
		Vector3 position = this.trans.position;
		position.y += 10f * Time.deltaTime;
		this.trans.position = position;
		if (this.trans.position.y > 7f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private Transform trans;
}
