// Host: touches go to the Easy Touch stand-in's injection API and to the engine's mouse.
using UnityEngine;

namespace Host
{
	static class Touch
	{
		public static void Press(bool down, float x, float y)
		{
			Engine.mousePosition = new Vector3(x, y, 0);
			Engine.SetMouseButton(0, down);
			if (down) EasyTouch.Inject.TouchDown(new Vector2(x, y));
			else EasyTouch.Inject.TouchUp(new Vector2(x, y));
		}

		public static void DoubleTap(float x, float y)
		{
			Engine.mousePosition = new Vector3(x, y, 0);
			EasyTouch.Inject.DoubleTap(new Vector2(x, y));
		}

		public static void Swipe(bool left)
		{
			EasyTouch.Inject.Swipe(left ? EasyTouch.SwipeDirection.Left : EasyTouch.SwipeDirection.Right);
		}
	}
}
