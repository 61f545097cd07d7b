using UnityEngine;
using System.Collections;

/// <summary>
/// Camera shakes. Each shake moves the target around its place by an offset that shrinks by decay every frame and
/// removes its offset at the end, so shakes may overlap and the camera may move meanwhile.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
	public static ShakeCamera instance;

	void Awake()
	{
		instance = this;
	}

	public void DoShake()
	{
		StartCoroutine(ProcessShake(0.3f, 0.02f, transform));
	}

	public void DoShakeSmall()
	{
		StartCoroutine(ProcessShake(0.15f, 0.015f, transform));
	}

	public void DoShakeTiny()
	{
		StartCoroutine(ProcessShake(0.05f, 0.01f, transform));
	}

	public IEnumerator ProcessShake(float inten, float decay, Transform target)
	{
		Vector3 offset = Vector3.zero;
		while (inten > 0 && target != null)
		{
			target.localPosition -= offset;
			offset = Random.insideUnitSphere * inten;
			offset.z = 0;
			target.localPosition += offset;
			yield return null;
			inten -= decay;
		}
		if (target != null)
			target.localPosition -= offset;
	}
}
