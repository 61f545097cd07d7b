// Stand-in for the Facebook SDK for Unity 7.x (Facebook.Unity): local sign-in and Graph answers from Facebook/facebook.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
	}
	public interface IGraphResult : IResult { Texture2D Texture { get; } }
	public interface ILoginResult : IResult { }

	class Result : IGraphResult, ILoginResult
	{
		static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string RawResult { get; set; }
		public Texture2D Texture { get; set; }
		public Result(Dictionary<string, object> dict, string error = null)
		{
			ResultDictionary = dict;
			Error = error;
			RawResult = JsonSerializer.Serialize(dict ?? new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", error } } } }, plain);
		}
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public string TokenString { get; internal set; }
	}

	public static class Utilities
	{
		public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
		{
			object o;
			if (dictionary != null && dictionary.TryGetValue(key, out o) && o is T)
			{
				value = (T)o;
				return true;
			}
			value = default(T);
			return false;
		}
	}

	public static class FB
	{
		static JsonObject user;	// the signed-in user's entry of facebook.json
		static GameObject session;	// this start's SDK state: gone with the engine's objects when the game starts anew

		public static bool IsInitialized { get { return session != null; } }
		public static bool IsLoggedIn { get { return user != null && session != null; } }

		public static void Init(InitDelegate onInitComplete = null)
		{
			if (session == null) { session = new GameObject("~Facebook"); UnityEngine.Object.DontDestroyOnLoad(session); user = null; }
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// Does nothing here, whereas the SDK's ActivateApp logs an app-activation event to
		/// Facebook's analytics.
		/// </summary>
		public static void ActivateApp() { }

		/// <summary>
		/// The permissions argument is ignored in this stub: no dialog is shown and no grant is
		/// checked. The SDK asks the user to approve those read permissions when signing in.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			string error = null;
			LogOut();
			try
			{
				var users = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Facebook", "facebook.json")))["users"].AsArray();
				string wanted = Environment.GetEnvironmentVariable("FB_USER");
				user = (string.IsNullOrEmpty(wanted) ? users.FirstOrDefault() : users.FirstOrDefault(u => Str(u, "id") == wanted || Str(u, "name") == wanted)) as JsonObject;
				if (user == null) error = "No Facebook user " + wanted + " in facebook.json";
			}
			catch (Exception e) { error = "Facebook settings unreadable: " + e.Message; }
			Result result;
			if (user == null) result = new Result(null, error);
			else
			{
				AccessToken.CurrentAccessToken = new AccessToken { UserId = Str(user, "id"), TokenString = "local-" + Str(user, "id") };
				result = new Result(new Dictionary<string, object> { { "user_id", Str(user, "id") }, { "access_token", AccessToken.CurrentAccessToken.TokenString } });
			}
			if (callback != null) callback(result);
		}

		public static void LogOut()
		{
			user = null;
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>
		/// The method and formData arguments are ignored in this stub, and every query is answered
		/// locally. The SDK sends both with the Graph request.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Result result;
			try { result = Graph(query); }
			catch (Exception e) { result = new Result(null, e.Message); }
			if (callback != null) callback(result);
		}

		static string Str(JsonNode n, string key) { return n?[key]?.GetValue<string>(); }

		// Answers a Graph query as the Graph API shapes it, from the signed-in user's entry.
		static Result Graph(string query)
		{
			if (!IsLoggedIn) return new Result(null, "An active access token must be used to query information about the current user.");
			int q = query.IndexOf('?');
			string[] path = (q < 0 ? query : query.Substring(0, q)).Trim('/').Split('/');
			var args = new Dictionary<string, string>();
			if (q >= 0)
				foreach (string kv in query.Substring(q + 1).Split('&'))
				{
					int e = kv.IndexOf('=');
					if (e > 0) args[kv.Substring(0, e)] = Uri.UnescapeDataString(kv.Substring(e + 1));
				}
			string fields;
			args.TryGetValue("fields", out fields);
			string limitArg;
			int limit = args.TryGetValue("limit", out limitArg) ? int.Parse(limitArg) : 25;
			string id = path[0] == "me" ? Str(user, "id") : path[0];
			var people = new List<JsonNode> { user };
			people.AddRange(user["friends"]?.AsArray() ?? new JsonArray());
			JsonNode person = people.FirstOrDefault(p => Str(p, "id") == id);

			if (path.Length == 1 && person != null)
				return new Result(Node(person, fields));
			if (path.Length == 2 && path[1] == "picture" && person != null)
				return new Result(new Dictionary<string, object>()) { Texture = new Texture2D(1, 1) };
			if (path.Length == 2 && path[0] == "me" && path[1] == "friends")
			{
				var friends = people.Skip(1).ToList();
				var data = friends.Take(limit).Select(f => (object)Node(f, fields)).ToList();
				return new Result(new Dictionary<string, object> { { "data", data }, { "summary", new Dictionary<string, object> { { "total_count", (long)friends.Count } } } });
			}
			if (path.Length == 2 && path[0] == "app" && path[1] == "scores")
			{
				var want = Fields(fields);
				var data = people.Where(p => p["score"] != null).OrderByDescending(p => p["score"].GetValue<long>()).Take(limit).Select(p =>
				{
					var entry = new Dictionary<string, object>();
					if (want.ContainsKey("score")) entry["score"] = p["score"].GetValue<long>();
					if (want.ContainsKey("user")) entry["user"] = Node(p, "id,name");
					return (object)entry;
				}).ToList();
				return new Result(new Dictionary<string, object> { { "data", data } });
			}
			return new Result(null, "(#803) Some of the aliases you requested do not exist: " + query);
		}

		// Splits "a,b.width(1).height(2),c" into field name -> modifiers (commas inside brackets kept).
		static Dictionary<string, string> Fields(string fields)
		{
			var list = new Dictionary<string, string>();
			int depth = 0, start = 0;
			for (int i = 0; i <= fields.Length; i++)
			{
				char c = i < fields.Length ? fields[i] : ',';
				if (c == '(' || c == '{') depth++;
				else if (c == ')' || c == '}') depth--;
				else if (c == ',' && depth == 0)
				{
					string f = fields.Substring(start, i - start).Trim();
					int cut = f.IndexOfAny(new[] { '.', '{' });
					if (f.Length > 0) list[cut < 0 ? f : f.Substring(0, cut)] = cut < 0 ? "" : f.Substring(cut);
					start = i + 1;
				}
			}
			return list;
		}

		static Dictionary<string, object> Node(JsonNode p, string fields)
		{
			string name = Str(p, "name") ?? "";
			int sp = name.IndexOf(' ');
			var node = new Dictionary<string, object>();
			foreach (var f in Fields(fields))
			{
				switch (f.Key)
				{
					case "id": node["id"] = Str(p, "id"); break;
					case "name": node["name"] = name; break;
					case "first_name": node["first_name"] = sp < 0 ? name : name.Substring(0, sp); break;
					case "email": if (p == user && Str(p, "email") != null) node["email"] = Str(p, "email"); break;
					case "picture":
						long w = Modifier(f.Value, "width"), h = Modifier(f.Value, "height");
						node["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> {
							{ "height", h }, { "is_silhouette", true }, { "url", "http://graph.facebook.example/" + Str(p, "id") + "/picture?width=" + w + "&height=" + h }, { "width", w } } } };
						break;
					default: throw new Exception("(#100) Tried accessing nonexisting field (" + f.Key + ")");
				}
			}
			return node;
		}

		static long Modifier(string mods, string name)
		{
			int i = mods.IndexOf("." + name + "(");
			if (i < 0) return 50;
			i += name.Length + 2;
			return long.Parse(mods.Substring(i, mods.IndexOf(')', i) - i));
		}
	}
}
