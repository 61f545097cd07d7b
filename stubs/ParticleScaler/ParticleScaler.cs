// Stand-in for Particle Scaler: scales ParticleSystem.startSize (the one size the engine stand-in has), at once or over time.
using System.Collections.Generic;
using UnityEngine;

public static class ParticleScaler
{
	// options is the game's ParticleScalerOptions (in src, which this assembly cannot see); it only selects
	// shape/velocity/force modules, which the engine stand-in does not model, so it changes nothing here.
	public static void Scale(ParticleSystem particles, float scale, bool includeChildren, object options)
	{
		foreach (ParticleSystem p in Systems(particles, includeChildren)) p.startSize *= scale;
	}

	public static void Scale(ParticleSystem particles, float scale, float time, bool includeChildren, object options)
	{
		foreach (ParticleSystem p in Systems(particles, includeChildren))
		{
			LeanTween.value(p.gameObject, p.startSize, p.startSize * scale, time).setOnUpdate((float v) => p.startSize = v);
		}
	}

	public static void ScaleByTransform(ParticleSystem particles, float scale, bool includeChildren)
	{
		particles.transform.localScale = particles.transform.localScale * scale;
	}

	static List<ParticleSystem> Systems(ParticleSystem root, bool includeChildren)
	{
		List<ParticleSystem> list = new List<ParticleSystem> { root };
		if (includeChildren) Collect(root.transform, list);
		return list;
	}

	static void Collect(Transform t, List<ParticleSystem> list)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			ParticleSystem p = t.GetChild(i).GetComponent<ParticleSystem>();
			if (p != null) list.Add(p);
			Collect(t.GetChild(i), list);
		}
	}
}
