// Host: boots the game (scene builders and prefabs found by reflection) and runs typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Boot builds the game once, then Run handles one typed line at a time. Quit turns true on
	/// "quit" or when the game asks to quit, and the caller stops reading input then.
	/// </summary>
	public class HostGame
	{
		/// <summary>
		/// Method lookups see every access level, both instance and static, so a tap can reach
		/// private handlers.
		/// </summary>
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		/// <summary>
		/// Numbers parse the same under any machine locale, so "0.5" is always one half.
		/// </summary>
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		public bool Quit;

		// Scenes: class Host.Scenes.<Name>Scene with public static void Build().
		// Prefabs: class Host.Prefabs.* with public static void Build() that calls Engine.AddPrefab; run in name order.
		public void Boot()
		{
			Engine.Reset();
			// As a new process: the game's static fields back to their first values.
			foreach (var t in typeof(Splash).Assembly.GetTypes()) {
				// Open generic types are skipped because their static fields belong to each
				// constructed type.
				if (t.ContainsGenericParameters) continue;
				// Running the runtime's own initialisation first marks the type as initialised.
				// Without it, a first access after the reset would run the static constructor
				// again over the reset values.
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				// Each non-const, non-readonly static field declared here goes back to its default
				// (0, false, null or a zeroed struct). Readonly fields get their values again from
				// the static constructor rerun below.
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				// .NET ignores TypeInitializer.Invoke on a type already initialised: call the .cctor through IL.
				if (t.TypeInitializer == null) continue;
				// The method is attached to the type's module with visibility checks skipped (last
				// argument true), so its IL may call the private static constructor.
				var cctor = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
				var il = cctor.GetILGenerator();
				il.Emit(System.Reflection.Emit.OpCodes.Call, t.TypeInitializer);
				il.Emit(System.Reflection.Emit.OpCodes.Ret);
				((Action)cctor.CreateDelegate(typeof(Action)))();
			}
			// Sorting ordinally by name gives prefab builders the same order on every run. Scene
			// builders are only registered here.
			foreach (var t in typeof(HostGame).Assembly.GetTypes().OrderBy(t => t.Name, StringComparer.Ordinal)) {
				var m = t.GetMethod("Build", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
				if (m == null) continue;
				// "MenuScene" registers as "Menu", because the five letters of "Scene" are cut
				// off. Other types with a Build are ignored.
				if (t.Namespace == "Host.Scenes" && t.Name.EndsWith("Scene"))
					Engine.AddScene(t.Name.Substring(0, t.Name.Length - 5), (Action)Delegate.CreateDelegate(typeof(Action), m));
				else if (t.Namespace == "Host.Prefabs")
					Engine.Build(() => m.Invoke(null, null));
			}
			Engine.LoadScene("Splash");
		}

		// Runs one command line; returns what it prints ("" when there is nothing to say).
		public string Run(string line)
		{
			// A null or blank line gives no words and prints nothing.
			var a = Split(line);
			if (a.Count == 0) return "";
			try {
				// Only the command name is lowered, so arguments keep their case.
				var said = Do(a[0].ToLowerInvariant(), a);
				// Any command that runs frames may end the game, so the quit request is checked
				// after each one.
				if (!Engine.quitRequested) return said;
				Quit = true;
				// If the command printed nothing, TrimStart drops the leading newline and only the
				// quit line shows.
				return (said + "\nthe game quit (Application.Quit)").TrimStart('\n');
			} catch (Exception e) {
				// A handler called by reflection throws wrapped, so the inner exception is
				// reported, e.g. "tap: FormatException: ...".
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				return a[0] + ": " + e.GetType().Name + ": " + e.Message;
			}
		}

		string Do(string cmd, List<string> a)
		{
			// Only input commands call Engine.RunStarts before sending their input; wait, frames,
			// tilt, show and quit do not.
			if (new[] { "tap", "key", "keydown", "keyup", "touch", "doubletap", "swipe" }.Contains(cmd)) Engine.RunStarts();
			switch (cmd) {
			case "wait": Engine.Wait(Num(a, 1)); return "";
			// The count is truncated, so "2.7" runs 2 frames; zero or a negative count runs none.
			case "frames": for (int i = (int)Num(a, 1); i > 0; i--) Engine.Frame(); return "";
			case "tap": return Tap(a);
			// The key is held for one frame, then released for one frame.
			case "key": Key(a, true); Engine.Frame(); Key(a, false); Engine.Frame(); return "";
			case "keydown": Key(a, true); Engine.Frame(); return "";
			case "keyup": Key(a, false); Engine.Frame(); return "";
			case "touch":
				if (a.Count < 4 || (a[1] != "down" && a[1] != "up")) return "touch: usage touch down|up X Y";
				Touch.Press(a[1] == "down", Num(a, 2), Num(a, 3)); Engine.Frame(); return "";
			case "doubletap": Touch.DoubleTap(Num(a, 1), Num(a, 2)); Engine.Frame(); return "";
			case "swipe":
				if (a.Count < 2 || (a[1] != "left" && a[1] != "right")) return "swipe: usage swipe left|right";
				Touch.Swipe(a[1] == "left"); Engine.Frame(); return "";
			// Tilt only stores the acceleration; no frame runs until a later command runs one.
			case "tilt": Engine.acceleration = new Vector3(Num(a, 1), Num(a, 2), 0); return "";
			case "show": return Show.Screen();
			case "quit": Quit = true; return "";
			}
			return cmd + ": unknown command (wait, frames, tap, key, keydown, keyup, touch, doubletap, swipe, tilt, show, quit)";
		}

		static float Num(List<string> a, int i)
		{
			// Run reports a missing number as "wait: ArgumentException: missing number"; a word
			// that is not a number fails in float.Parse.
			if (i >= a.Count) throw new ArgumentException("missing number");
			return float.Parse(a[i], Inv);
		}

		static void Key(List<string> a, bool held)
		{
			if (a.Count < 2) throw new ArgumentException("missing key name");
			// Key names match case-insensitively, so "space" gives KeyCode.Space.
			Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true), held);
		}

		// A tap as NGUI's camera delivers it: OnPress(true), OnPress(false), OnClick to the object's
		// components; or, with METHOD, that method of the component that has it. Then one frame.
		string Tap(List<string> a)
		{
			if (a.Count < 2) return "tap: usage tap OBJECT [METHOD [ARG]]";
			var go = Find(a[1]);
			if (go == null) return "tap: no active object " + a[1];
			// With a METHOD argument the named method is called; otherwise a full click is sent.
			// The frame runs only when no error came back.
			string err = a.Count > 2 ? Call(go, a[2], a.Count > 3 ? a[3] : null) : Click(go);
			if (err != null) return "tap: " + err;
			Engine.Frame();
			return "";
		}

		static string Click(GameObject go)
		{
			Collider c3 = go.GetComponent<Collider>();
			Collider2D c2 = go.GetComponent<Collider2D>();
			// A collider that is present but disabled blocks the click; an object with no collider
			// at all is still clicked.
			if ((c3 != null || c2 != null) && !(c3 != null && c3.enabled) && !(c2 != null && c2.enabled))
				return go.name + " is not clickable (collider off)";
			bool any = false;
			// Each message goes to every component before the next message, so all of them see
			// OnPress(true) before any sees OnPress(false).
			foreach (var msg in new[] { ("OnPress", (object)true), ("OnPress", false), ("OnClick", null) })
				foreach (var c in go.GetComponents<MonoBehaviour>()) any |= Invoke(c, msg.Item1, msg.Item2);
			return any ? null : go.name + " does not answer a click";
		}

		static string Call(GameObject go, string method, string arg)
		{
			foreach (var c in go.GetComponents<MonoBehaviour>()) {
				var m = Method(c.GetType(), method, arg != null);
				if (m == null) continue;
				// The single argument is converted to the type of the method's first parameter.
				object[] args = arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
				m.Invoke(m.IsStatic ? null : c, args);
				return null;
			}
			return go.name + " has no " + method + (arg != null ? "(ARG)" : "()");
		}

		// Calls name on c like SendMessage (0 or 1 parameter, most derived first); false if absent.
		static bool Invoke(MonoBehaviour c, string name, object arg)
		{
			// With an argument, a one-parameter method is preferred, falling back to a
			// parameterless one. OnClick passes null, so only a parameterless OnClick is found.
			var m = Method(c.GetType(), name, arg != null) ?? (arg != null ? Method(c.GetType(), name, false) : null);
			if (m == null) return false;
			m.Invoke(c, m.GetParameters().Length == 0 ? new object[0] : new[] { arg });
			return true;
		}

		static MethodInfo Method(Type t, string name, bool withArg)
		{
			// The search walks from the component's type towards its bases and stops before
			// MonoBehaviour. A derived class's method therefore wins over a base's, and Unity's
			// own methods are never matched.
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				var m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (withArg ? 1 : 0));
				if (m != null) return m;
			}
			return null;
		}

		static object Convert(string s, Type t)
		{
			if (t == typeof(string)) return s;
			if (t.IsEnum) return Enum.Parse(t, s, true);
			// Invariant parsing, e.g. "3" becomes an int and "true" a bool.
			return System.Convert.ChangeType(s, t, Inv);
		}

		// An active object by name or by path (a/b/c, the end of its full path); the first made wins.
		public static GameObject Find(string spec)
		{
			foreach (var go in Engine.AllObjects()) {
				if (go == null || !go.activeInHierarchy) continue;
				if (go.name == spec) return go;
				// A path must match whole segments: "b/c" matches "a/b/c" but not "ab/c".
				if (spec.Contains("/")) {
					var p = Show.Path(go);
					if (p == spec || p.EndsWith("/" + spec)) return go;
				}
			}
			return null;
		}

		static List<string> Split(string line)
		{
			var r = new List<string>();
			var cur = new System.Text.StringBuilder();
			bool q = false, has = false;
			// Quotes group words and are dropped; `"a b" ""` gives "a b" and an empty word, and an
			// unclosed quote runs to the end of the line.
			foreach (char ch in line ?? "") {
				if (ch == '"') { q = !q; has = true; }
				else if (char.IsWhiteSpace(ch) && !q) { if (has) r.Add(cur.ToString()); cur.Clear(); has = false; }
				else { cur.Append(ch); has = true; }
			}
			if (has) r.Add(cur.ToString());
			return r;
		}
	}
}
