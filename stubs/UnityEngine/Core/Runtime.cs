// Stand-in for UnityEngine Time, Application, AsyncOperation, Resources, TextAsset, PlayerPrefs, Debug, SystemLanguage.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static double t, ut;
		static float scale = 1;
		public static float time => (float)t;
		public static float unscaledTime => (float)ut;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
	}

	// The languages the game tells apart; any other one set in UNITY_LANGUAGE reads as English, which the game falls back to.
	public enum SystemLanguage { English, Japanese, Vietnamese }

	public enum LogType { Error, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Emit(string condition, string stackTrace, LogType type, string prefix)
		{
			Console.WriteLine(prefix + condition + (stackTrace != "" ? " " + stackTrace : ""));
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage =>
			Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;
		public static void LoadLevel(string name) => Engine.RequestLoad(name);
		public static AsyncOperation LoadLevelAsync(string name)
		{
			string real = Engine.SceneName(name);
			if (real == null) return null;
			AsyncOperation op = new AsyncOperation { scene = real };
			Engine.loads.Add(op);
			return op;
		}
		/// <summary>
		/// Only printed to the console here, unlike Unity, which hands the URL to the system
		/// browser or handler.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static void Quit() { Engine.quitRequested = true; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			Object o = null;
			if (Engine.prefabs.TryGetValue(path, out GameObject g) && !Object.Null(g)) o = g;
			else if (cache.TryGetValue(path, out Object c)) o = c;
			else
			{
				// The game's text resources are all .json files.
				string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
				if (File.Exists(f)) o = cache[path] = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) };
			}
			return type.IsInstanceOfType(o) ? o : null;
		}
	}

	// Kept in a plain file (Engine.PrefsPath), rewritten on every change: one "kind<TAB>key<TAB>value" line per key, escaped.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;

		static Dictionary<string, object> Values { get { if (loadedFrom != Engine.PrefsPath) Load(); return values; } }
		internal static void Load()
		{
			values.Clear();
			loadedFrom = Engine.PrefsPath;
			if (!File.Exists(loadedFrom)) return;
			foreach (string line in File.ReadAllLines(loadedFrom))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string k = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[k] = i;
				else if (p[0] == "s") values[k] = v;
			}
		}
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string kind = kv.Value is int ? "i" : "s";
				string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(loadedFrom));
			Directory.CreateDirectory(dir);
			File.WriteAllText(loadedFrom, sb.ToString());
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
				sb.Append(c);
			}
			return sb.ToString();
		}
		static void Set(string key, object value) { Values[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Debug
	{
		/// <summary>
		/// A null message becomes an empty line here, unlike Unity, which logs "Null".
		/// </summary>
		public static void Log(object message) => Application.Emit(message + "", "", LogType.Log, "");
		public static void LogWarning(object message) => Application.Emit(message + "", "", LogType.Warning, "Warning: ");
		public static void LogError(object message) => Application.Emit(message + "", "", LogType.Error, "Error: ");
		public static void LogException(Exception e)
		{
			string[] st = (e.StackTrace ?? "").Split('\n');
			string at = (Array.Find(st, l => !l.Trim().StartsWith("at System.")) ?? st[0]).Trim();
			Application.Emit(e.GetType().Name + ": " + e.Message, at, LogType.Exception, "Exception: ");
		}
	}
}
