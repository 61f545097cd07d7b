using UnityEngine;
using System;

/// <summary>
/// A coin sprite that flies to target at velocity, spinning rotation degrees a second; on arrival it calls the Init
/// callback and goes back to pool "Effect".
/// </summary>
public class CoinEffect : MonoBehaviour
{
	public Vector3 target;
	public float velocity = 5f;
	public float rotation;
	Action onArrive;

	public void Init(Action pOnArrive)
	{
		onArrive = pOnArrive;
	}

	void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, target, velocity * Time.deltaTime);
		transform.eulerAngles += Vector3.forward * rotation * Time.deltaTime;
		if ((transform.position - target).sqrMagnitude < 0.0001f)
		{
			Action arrive = onArrive;
			MyPool.DespawnObj("Effect", transform);
			if (arrive != null)
				arrive();
		}
	}

	void OnDisable()
	{
		onArrive = null;
	}
}
