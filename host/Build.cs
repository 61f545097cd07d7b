// Host: helpers for scene and prefab builders (objects, components with their fields, NGUI widgets, blank art).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Make
	{
		// A new object under parent (null = scene root); active = false for objects that start inactive.
		public static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			if (!active) go.SetActive(false);
			return go;
		}

		public static GameObject At(GameObject go, float x, float y)
		{
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		// Adds a component and sets its fields as the scene file would: Add<T>(go, c => { c.field = ...; }).
		public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
		{
			var c = go.AddComponent<T>();
			if (set != null) set(c);
			return c;
		}

		public static UILabel Label(string name, GameObject parent, string text, bool active = true)
		{
			var l = Add<UILabel>(Obj(name, parent, active));
			l.text = text;
			return l;
		}

		public static UISprite Sprite(string name, GameObject parent, string sprite, bool active = true)
		{
			var s = Add<UISprite>(Obj(name, parent, active));
			s.spriteName = sprite;
			return s;
		}

		public static Text Text(string name, GameObject parent, string text, bool active = true)
		{
			var t = Add<Text>(Obj(name, parent, active));
			t.text = text;
			return t;
		}

		public static Image Image(string name, GameObject parent, string sprite, bool active = true)
		{
			var i = Add<Image>(Obj(name, parent, active));
			i.sprite = Blank(sprite);
			return i;
		}

		// An NGUI button: a sprite, the collider NGUI's camera needs, a UIButton whose onClick calls
		// target.method (any access), and a child "Label" if text is given.
		public static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method, string text = null, bool active = true)
		{
			var go = Sprite(name, parent, name, active).gameObject;
			Add<BoxCollider>(go);
			var b = Add<UIButton>(go);
			if (target != null) b.onClick.Add(new EventDelegate(target, method));
			if (text != null) Label("Label", go, text);
			return go;
		}

		public static UIToggle Toggle(string name, GameObject parent, bool value, MonoBehaviour target = null, string method = null, bool active = true)
		{
			var go = Sprite(name, parent, name, active).gameObject;
			Add<BoxCollider>(go);
			var t = Add<UIToggle>(go);
			t.value = value;
			if (target != null) t.onChange.Add(new EventDelegate(target, method));
			return t;
		}

		// A panel that slides into view by its TweenPosition (PlayForward) and back out (PlayReverse). It waits out of
		// view, where show skips it. Tweens that wait for a Play are built disabled (an enabled tween plays at Start).
		public const float OutOfView = 10000;
		public static TweenPosition Slide(GameObject go)
		{
			var t = Add<TweenPosition>(go, p => { p.from = new Vector3(0, OutOfView, 0); p.enabled = false; });
			go.transform.localPosition = t.from;
			return t;
		}

		// Blank art standing for a sprite of that name.
		public static Sprite Blank(string name)
		{
			var s = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}
	}
}
