// Stand-in for UnityEngine.Input and KeyCode: key, mouse-button, pointer and tilt state set by the host through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	// Unity's values for the keys used.
	public enum KeyCode { Escape = 27, Space = 32, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static Vector3 mouse, accel;

		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector3 acceleration { get { return accel; } }

		// Host side (through Engine): a change shows as Down/Up during the next frame only.
		internal static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld) { if (held.Add(key)) pendingDown.Add(key); }
			else if (held.Remove(key)) pendingUp.Add(key);
		}

		internal static void SetMouseButton(int button, bool isHeld) { SetKey(KeyCode.Mouse0 + button, isHeld); }

		internal static void NextFrame()
		{
			down = new HashSet<KeyCode>(pendingDown);
			up = new HashSet<KeyCode>(pendingUp);
			pendingDown.Clear();
			pendingUp.Clear();
		}

		internal static void Clear()
		{
			held.Clear(); pendingDown.Clear(); pendingUp.Clear(); down.Clear(); up.Clear();
			mouse = accel = new Vector3(0, 0, 0);
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
	}
}
