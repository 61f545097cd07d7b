// Stand-in for the Unity player loop: object registry, messages, Instantiate/Destroy, scenes, prefabs, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> deferred = new List<GameObject>();
		internal static int defer;
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static string pendingLoad;
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

		public static string PrefsPath { get; set; } = Environment.GetEnvironmentVariable("UNITY_PREFS") ?? "PlayerPrefs.txt";
		public static bool quitRequested;
		public static Vector3 mousePosition { set { Input.mouse = value; } }
		public static Vector3 acceleration { set { Input.accel = value; } }
		public static void SetKey(KeyCode k, bool held) => Input.SetKey(k, held);
		public static void SetMouseButton(int button, bool held) => Input.SetMouseButton(button, held);

		public static IEnumerable<GameObject> AllObjects() => objects.FindAll(g => g.activeInHierarchy);

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) Kill(g, false);
			foreach (GameObject g in prefabs.Values) foreach (GameObject x in Subtree(g)) Kill(x, false);
			objects.Clear(); deferred.Clear(); defer = 0;
			prefabs.Clear(); scenes.Clear(); pendingDestroy.Clear(); loads.Clear(); pendingLoad = null;
			invokes.Clear(); coroutines.Clear();
			Time.t = Time.ut = 0; Time.timeScale = 1; Time.frameCount = 0; Time.deltaTime = Time.unscaledDeltaTime = 0;
			Application.loadedLevelName = "";
			quitRequested = false;
			Input.Clear();
			Resources.cache.Clear();
			PlayerPrefs.Load();
		}

		public static void AddScene(string name, Action build) => scenes[name] = build;

		public static void AddPrefab(string path, GameObject root)
		{
			if (prefabs.TryGetValue(path, out GameObject old) && old != root) foreach (GameObject x in Subtree(old)) Kill(x, false);
			root.transform.p?.kids.Remove(root.transform);
			root.transform.p = null;
			foreach (GameObject g in Subtree(root)) { g.asset = true; objects.Remove(g); deferred.Remove(g); }
			prefabs[path] = root;
		}

		// Runs code with Awake/OnEnable held back until it returns (as a scene load does).
		public static void Build(Action build)
		{
			defer++;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { if (--defer == 0) Sync(null, false); }
		}

		public static void LoadScene(string name)
		{
			string real = SceneName(name);
			if (real == null) return;
			pendingLoad = null;
			loads.Clear();
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.p == null && !g.persistent) Kill(g, true);
			Application.loadedLevelName = real;
			Build(scenes[real]);
		}

		internal static string SceneName(string name)
		{
			if (name != null && scenes.ContainsKey(name)) return name;
			foreach (string s in scenes.Keys) if (string.Equals(s, name, StringComparison.OrdinalIgnoreCase)) return s;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return null;
		}
		internal static void RequestLoad(string name) { if (SceneName(name) != null) pendingLoad = name; }

		public static void Wait(float seconds) { for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Frame(); }

		public static void Frame()
		{
			Input.NextFrame();
			// Every frame lasts exactly 1/60 s of unscaled time here, unlike Unity, where
			// deltaTime follows real frame timing; Wait therefore turns 0.5 s into 30 frames.
			Time.unscaledDeltaTime = 1f / 60;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.t += 1.0 / 60 * Time.timeScale;
			Time.ut += 1.0 / 60;
			Time.frameCount++;
			RunStarts();
			foreach (MonoBehaviour m in Live()) if (m.started && Live(m)) Send(m, "Update", null, false);
			RunCoroutines();
			RunInvokes();
			RunStarts();
			// Physics is stepped once a frame by the frame's scaled delta, after Update and
			// coroutines, and no FixedUpdate message is sent; Unity steps physics in fixed steps
			// of its own before Update and calls FixedUpdate for each step.
			Physics2D.Simulate(Time.deltaTime);
			Animator.AdvanceAll(Time.deltaTime);
			foreach (MonoBehaviour m in Live()) if (m.started && Live(m)) Send(m, "LateUpdate", null, false);
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) Destroy(o, true);
			}
			AsyncOperation ready = null;
			foreach (AsyncOperation a in loads)
			{
				// Load progress rises by a fixed 0.3 a frame, so a load starting at 0 reaches 0.9
				// on its third frame and only then may activate, one load per frame; in Unity
				// progress follows the real loading work.
				a.progress = Math.Min(0.9f, a.progress + 0.3f);
				if (a.progress >= 0.9f && a.allowSceneActivation && ready == null) ready = a;
			}
			if (ready != null) { LoadScene(ready.scene); ready.progress = 1; ready.isDone = true; }
			else if (pendingLoad != null) LoadScene(pendingLoad);
		}

		// Start comes before a behaviour's first Update, physics message or input, as in Unity.
		public static void RunStarts() { foreach (MonoBehaviour m in Live()) if (!m.started && Live(m)) { m.started = true; Send(m, "Start", null, false); } }

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.comps) if (c is MonoBehaviour m && m.on) r.Add(m);
			return r;
		}
		static bool Live(Component c) => !c.destroyed && c.awoken && c.go.activeInHierarchy && (!(c is Behaviour b) || b.m_enabled);

		internal static List<GameObject> Subtree(GameObject g)
		{
			List<GameObject> r = new List<GameObject> { g };
			for (int i = 0; i < r.Count; i++) foreach (Transform k in r[i].transform.kids) r.Add(k.go);
			return r;
		}

		// Brings messages up to date after a change of active/enabled state: OnDisable, then Awake, then OnEnable.
		// g == null: the objects whose messages were held back during a build.
		internal static void Sync(GameObject g, bool subtree)
		{
			if (g != null && defer > 0) { deferred.Add(g); return; }
			List<GameObject> gos;
			if (g == null)
			{
				gos = new List<GameObject>();
				HashSet<GameObject> seen = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
				foreach (GameObject d in deferred.ToArray()) foreach (GameObject x in Subtree(d)) if (seen.Add(x)) gos.Add(x);
				deferred.Clear();
			}
			else gos = subtree ? Subtree(g) : new List<GameObject> { g };
			foreach (GameObject x in gos)
			{
				bool inactive = !x.activeInHierarchy;
				foreach (Component c in x.comps.ToArray())
				{
					if (c.on && !Live(c)) { c.on = false; if (c is MonoBehaviour m) Send(m, "OnDisable", null, false); }
					if (inactive && c is MonoBehaviour mb) StopCo(k => ReferenceEquals(k.owner, mb));
				}
			}
			if (g == null) foreach (GameObject x in gos) foreach (Component c in x.comps) if (!c.awoken && !(c is Transform)) Defaults(c, 0);
			foreach (GameObject x in gos)
				foreach (Component c in x.comps.ToArray())
					if (!c.awoken && !c.destroyed && c.go.activeInHierarchy) { c.awoken = true; if (c is MonoBehaviour m) Send(m, "Awake", null, false); }
			foreach (GameObject x in gos)
				foreach (Component c in x.comps.ToArray())
					if (!c.on && Live(c)) { c.on = true; if (c is MonoBehaviour m) Send(m, "OnEnable", null, false); }
		}

		internal static void Destroy(Object o, bool now)
		{
			if (Object.Null(o)) return;
			if (!now) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); return; }
			if (o is GameObject g)
			{
				List<GameObject> all = Subtree(g);
				foreach (GameObject x in all) foreach (Component c in x.comps.ToArray()) Disable(c);
				foreach (GameObject x in all) foreach (Component c in x.comps.ToArray()) if (c.awoken && c is MonoBehaviour m && !m.destroyed) Send(m, "OnDestroy", null, false);
				g.transform.p?.kids.Remove(g.transform);
				foreach (GameObject x in all) Kill(x, false);
			}
			else
			{
				Component c = (Component)o;
				Disable(c);
				if (c.awoken && c is MonoBehaviour m) Send(m, "OnDestroy", null, false);
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
		}
		static void Disable(Component c)
		{
			if (c is MonoBehaviour m) StopCo(k => ReferenceEquals(k.owner, m));
			if (!c.on || c.destroyed) return;
			c.on = false;
			if (c is MonoBehaviour mb) Send(mb, "OnDisable", null, false);
		}
		static void Kill(GameObject g, bool messages)
		{
			if (messages) { Destroy(g, true); return; }
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
			objects.Remove(g);
		}

		// Messages: found by name on the runtime type, private and inherited ones too, the most derived first.
		internal struct Method { public MethodInfo info; public int args; }
		static readonly Dictionary<(Type, string, bool), Method> methods = new Dictionary<(Type, string, bool), Method>();
		internal static Method Find(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out Method r)) return r;
			for (Type t = type; t != null && r.info == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = mi.GetParameters().Length;
					if (mi.Name != name || n > 1 || mi.IsGenericMethodDefinition) continue;
					if (r.info == null || n == (withArg ? 1 : 0)) r = new Method { info = mi, args = n };
				}
			return methods[(type, name, withArg)] = r;
		}
		internal static bool Send(MonoBehaviour m, string name, object arg, bool withArg)
		{
			Method mt = Find(m.GetType(), name, withArg);
			if (mt.info == null) return false;
			Call(m, mt, arg);
			return true;
		}
		static void Call(MonoBehaviour m, Method mt, object arg)
		{
			try
			{
				object r = mt.info.Invoke(m, BindingFlags.DoNotWrapExceptions, null, mt.args == 1 ? new[] { arg } : null, null);
				if (r is IEnumerator e) m.StartCoroutine(e);
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		// Instantiate: copies the hierarchy, its components and their fields; references into the original point at the copy.
		internal static Object Clone(Object o, bool place, Vector3 pos, Quaternion rot)
		{
			if (Object.Null(o)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = o as GameObject ?? ((Component)o).go;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			defer++;
			try
			{
				root = CopyTree(src, null, map);
				root.name = src.name + "(Clone)";
				root.transform.position = place ? pos : src.transform.position;
				root.transform.rotation = place ? rot : src.transform.rotation;
				foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
					if (kv.Key is Component c) CopyFields(c, kv.Value, map);
			}
			finally { if (--defer == 0) Sync(null, false); }
			return o is GameObject ? root : (Object)map[o];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name) { m_active = src.m_active, layer = src.layer, tag = src.tag };
			Transform st = src.transform, t = g.transform;
			if (st.GetType() != typeof(Transform)) t = (Transform)t.Replace(st.GetType());
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) { t.p = parent; parent.kids.Add(t); }
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (Transform k in st.kids) CopyTree(k.go, t, map);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] r)) return r;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
			return fieldCache[type] = list.ToArray();
		}
		// Built objects stand for saved ones: as Unity's serializer does, null public strings, arrays, lists and
		// [Serializable] class fields come out empty rather than null.
		static void Defaults(object o, int depth)
		{
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				Type t = f.FieldType;
				if (!f.IsPublic || f.IsInitOnly || f.GetValue(o) != null || depth > 6) continue;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (IsList(t)) v = Activator.CreateInstance(t);
				else if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
					&& t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null) { v = Activator.CreateInstance(t); Defaults(v, depth + 1); }
				if (v != null) f.SetValue(o, v);
			}
		}
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				// Unity does not copy library containers (Dictionary, HashSet...): the copy keeps its own from its constructor.
				if (v != null && !(v is string) && !(v is Array) && !v.GetType().IsValueType && !IsList(v.GetType()) && (v.GetType().Namespace ?? "").StartsWith("System")) continue;
				f.SetValue(dst, Remap(v, map));
			}
			if (src is Behaviour b) ((Behaviour)dst).m_enabled = b.m_enabled;
		}
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate) return v;
			if (map.TryGetValue(v, out object n)) return n;
			if (v is Object) return v;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
				return r;
			}
			if (IsList(t))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object c = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = c;
				CopyFields(v, c, map);
				return c;
			}
			return v;
		}
	}
}
