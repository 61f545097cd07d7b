/*
 * Destroys its GameObject once the ParticleSystem on that same object has no living particles,
 * checked every frame.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class MA_DestroyFinishedParticle : MonoBehaviour
{
	private void Awake()
	{
		base.useGUILayout = false;
		this.particles = base.GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		if (!this.particles.IsAlive())
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private ParticleSystem particles;
}
