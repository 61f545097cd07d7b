// Stand-in for UnityEngine.WWW / WWWForm (the game posts forms only to its own server hosts, answered at once by the GameServer
// stand-in; any other host cannot be reached) and AndroidJavaClass / AndroidJavaObject (the device: a plain object whose calls
// answer nothing, or the machine's id).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value ?? ""; }
		public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(); }
	}

	// Answered at once: as a nested enumerator that is already done, a coroutine that yields it goes on in the same frame.
	public class WWW : IEnumerator
	{
		public string error { get; }
		public string text { get; } = "";
		public object Current => null;
		public bool MoveNext() => false;
		public void Reset() { }

		public WWW(string url, WWWForm form)
		{
			string answer = GameServer.StandIn.Answer(url, form.fields);
			if (answer == null) error = "Cannot connect to destination host";
			else text = answer;
		}
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		// Object-typed answers are further stand-in objects; Settings$Secure.getString(resolver, "android_id") is the machine's id.
		static T Answer<T>(string member, object[] args)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(member);
			if (typeof(T) == typeof(string) && member == "getString" && args.Length == 2 && "android_id".Equals(args[1])) return (T)(object)MachineId();
			return default(T);
		}

		static string MachineId()
		{
			string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(id))).Substring(0, 16).ToLowerInvariant();
		}

		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, new object[0]); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
