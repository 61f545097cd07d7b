// Stand-in for UnityEngine objects (Object, GameObject, Component, Behaviour): plain C# replacement, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string m_name = "";
		public string name
		{
			get { return this is Component c ? c.go.name : m_name; }
			set { if (this is Component c) c.go.name = value; else m_name = value; }
		}

		internal static bool Null(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) { bool an = Null(a), bn = Null(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object o) => Engine.Destroy(o, false);
		public static void DestroyImmediate(Object o) => Engine.Destroy(o, true);
		/// <summary>
		/// Passing a Component throws InvalidCastException in this stub, unlike Unity, which
		/// accepts a component and keeps its GameObject across loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).transform.root.go.persistent = true;
		public static Object Instantiate(Object o) => Engine.Clone(o, false, Vector3.zero, Quaternion.identity);
		public static T Instantiate<T>(T o) where T : Object => (T)Engine.Clone(o, false, Vector3.zero, Quaternion.identity);
		public static T Instantiate<T>(T o, Vector3 pos, Quaternion rot) where T : Object => (T)Engine.Clone(o, true, pos, rot);

		// Components of active objects.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> r = new List<T>();
			// Only components are collected, so FindObjectsOfType<GameObject>() gives an empty
			// array here, unlike Unity, which returns the active GameObjects.
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.comps) if (c is T t) r.Add(t);
			return r.ToArray();
		}
		public static T FindObjectOfType<T>() where T : Object { T[] a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : null; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool m_active = true, persistent, asset;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			comps.Add(t);
			Engine.objects.Add(this);
			if (Engine.defer > 0) Engine.deferred.Add(this);
		}

		public Transform transform => (Transform)comps[0];
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => m_active;
		public bool activeInHierarchy
		{
			get { Transform p = transform.p; return !destroyed && !asset && m_active && (p == null || p.go.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (m_active == value || destroyed) return;
			m_active = value;
			Engine.Sync(this, true);
		}

		public static GameObject Find(string name)
		{
			// A name containing '/' is compared as a whole name here, unlike Unity, which reads it
			// as a path through the hierarchy.
			foreach (GameObject g in Engine.objects) if (g.activeInHierarchy && g.name == name) return g;
			return null;
		}

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform.Replace(type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.Sync(this, false);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() { foreach (Component c in comps) if (c is T t) return t; return default(T); }
		public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach (Component c in comps) if (c is T t) r.Add(t); return r.ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> r = new List<T>();
			foreach (GameObject g in Engine.Subtree(this))
				if (includeInactive || g.activeInHierarchy)
					foreach (Component c in g.comps) if (c is T t) r.Add(t);
			return r.ToArray();
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool found = false;
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) found |= Engine.Send(m, methodName, value, true);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, on, started;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag => go.tag;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; if (!destroyed) Engine.Sync(go, false); }
		}
		public bool isActiveAndEnabled => m_enabled && go.activeInHierarchy;
	}
}
