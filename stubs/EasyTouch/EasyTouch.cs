// Stand-in for Easy Touch 4.x (Hedgehog Team): gesture events raised from input the host injects through EasyTouch.Inject.
using System;
using UnityEngine;

public class Gesture
{
	public Vector2 position;
	public EasyTouch.SwipeDirection swipe;
}

public class EasyTouch : MonoBehaviour
{
	public enum SwipeDirection { None, Left, Right }

	public static event Action<Gesture> On_TouchDown, On_TouchUp, On_DoubleTap, On_SwipeEnd;

	// Hidden object made on the first touch; while a finger is down it raises On_TouchDown every frame.
	static EasyTouch runner;
	bool down;
	Vector2 position;

	void Update()
	{
		if (down) Raise(On_TouchDown, new Gesture { position = position });
	}

	// Handlers on destroyed objects are skipped.
	static void Raise(Action<Gesture> handlers, Gesture g)
	{
		if (handlers == null) return;
		foreach (Action<Gesture> h in handlers.GetInvocationList())
			if (!(h.Target is UnityEngine.Object o) || o != null) h(g);
	}

	public static class Inject
	{
		public static void TouchDown(Vector2 position)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("~EasyTouch");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<EasyTouch>();
			}
			runner.down = true;
			runner.position = position;
		}

		public static void TouchUp(Vector2 position)
		{
			if (runner != null) runner.down = false;
			Raise(On_TouchUp, new Gesture { position = position });
		}

		// Two taps, then the double tap.
		public static void DoubleTap(Vector2 position)
		{
			for (int i = 0; i < 2; i++) { TouchDown(position); TouchUp(position); }
			Raise(On_DoubleTap, new Gesture { position = position });
		}

		public static void Swipe(SwipeDirection direction)
		{
			Raise(On_SwipeEnd, new Gesture { swipe = direction });
		}
	}
}
