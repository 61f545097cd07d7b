// Stand-in for UnityEngine.Input and KeyCode: key, mouse-button, pointer and tilt state set by the host through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
	// Unity's values for the keys used.
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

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

		// A key pressed and released between two frames counts as held during the frame that sees its Down.
		public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}
}
