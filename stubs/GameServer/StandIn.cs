// Stand-in for the game's server (game-server.example) and its purchase-check server (iap-server.example).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public static class StandIn
	{
		static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		// Returns the response body, or null when the request fails.
		public static string Answer(string url, Dictionary<string, string> fields)
		{
			try { return Serve(url, fields); }
			catch (Exception e) when (e is IOException || e is JsonException) { return null; }
		}

		static string Serve(string url, Dictionary<string, string> fields)
		{
			string host = new Uri(url).Host;
			string index = Field(fields, "index");
			if (host == "iap-server.example") return index == "iap" ? "0" : null;
			if (host != "game-server.example") return null;
			switch (index)
			{
				case "info":
					var info = JsonNode.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("GAME_SERVER_SETTINGS") ?? Path.Combine(AppContext.BaseDirectory, "GameServer", "server.json"))).AsObject();
					info.Remove("about");
					info["curr_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
					Update(fields, player =>
					{
						foreach (string key in new[] { "facebook_id", "user_name", "email" })
							if (Field(fields, key) != "") player[key] = Field(fields, key);
						foreach (string stage in Field(fields, "data_stage").Split(',', StringSplitOptions.RemoveEmptyEntries))
						{
							string[] p = stage.Split('.');
							if (p.Length == 5) Score(player, p[0], p[1], p[2], p[3], p[4]);
						}
					});
					return info.ToJsonString(plain);
				case "push_astage_data":
					Update(fields, player => Score(player, Field(fields, "world"), Field(fields, "stage"), Field(fields, "high_score"), Field(fields, "clear_time"), Field(fields, "high_combo")));
					return "1";
				case "backup":
					if (Field(fields, "data_backup") == "") return null;
					Update(fields, player =>
					{
						player["backup"] = Field(fields, "data_backup");
						player["backup_facebook_id"] = Field(fields, "facebook_id");
					});
					return "1";
				case "lb_single":
					return Leaderboard(fields);
			}
			return null;
		}

		static string Field(Dictionary<string, string> fields, string key)
		{
			string v;
			return fields != null && fields.TryGetValue(key, out v) && v != null ? v : "";
		}

		// Keeps the player's best score of a stage ("world.stage"), with that run's clear time and combo.
		static void Score(JsonObject player, string world, string stage, string score, string time, string combo)
		{
			long s;
			if (!long.TryParse(score, out s) || s <= 0) return;
			var stages = player["stages"] as JsonObject ?? (JsonObject)(player["stages"] = new JsonObject());
			string key = world + "." + stage;
			if (stages[key] != null && (long)stages[key]["high_score"] >= s) return;
			stages[key] = new JsonObject { ["high_score"] = s, ["clear_time"] = long.TryParse(time, out long t) ? t : 0, ["high_combo"] = long.TryParse(combo, out long c) ? c : 0 };
		}

		// The stage's high scores (the one board the game asks for), from place "from" on, "num" of them.
		static string Leaderboard(Dictionary<string, string> fields)
		{
			string key = Field(fields, "world") + "." + Field(fields, "stage");
			string me = Field(fields, "android_id");
			var ranked = Load().Where(p => p.Value["stages"]?[key] != null)
				.Select(p => new { id = p.Key, player = p.Value, score = (long)p.Value["stages"][key]["high_score"] })
				.OrderByDescending(p => p.score).ThenBy(p => p.id, StringComparer.Ordinal).ToList();
			int from = int.Parse(Field(fields, "from")), num = int.Parse(Field(fields, "num"));
			int mine = ranked.FindIndex(p => p.id == me);
			var board = new JsonArray();
			foreach (var p in ranked.Skip(from).Take(num))
				board.Add(new JsonObject { ["facebook_id"] = (string)p.player["facebook_id"] ?? "", ["data"] = p.score, ["user_name"] = (string)p.player["user_name"] ?? "" });
			var answer = new JsonObject
			{
				["my_info"] = new JsonObject { ["position"] = mine + 1, ["data"] = mine < 0 ? 0 : ranked[mine].score },
				["leaderboard"] = board
			};
			return answer.ToJsonString(plain);
		}

		// The players' records, kept in a file in the working folder (env GAME_SERVER_DATA) so two hosts share them.
		static string DataPath { get { return Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? "GameServerData.json"; } }

		static JsonObject Load()
		{
			using (var file = Open()) return Read(file);
		}

		static void Update(Dictionary<string, string> fields, Action<JsonObject> change)
		{
			string id = Field(fields, "android_id");
			if (id == "") return;
			using (var file = Open())
			{
				var players = Read(file);
				var player = players[id] as JsonObject ?? (JsonObject)(players[id] = new JsonObject());
				change(player);
				byte[] bytes = Encoding.UTF8.GetBytes(players.ToJsonString(plain));
				file.SetLength(0);
				file.Write(bytes, 0, bytes.Length);
			}
		}

		static FileStream Open()
		{
			for (int i = 0; ; i++)
			{
				try { return new FileStream(DataPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
				catch (IOException) when (i < 100) { Thread.Sleep(20); }
			}
		}

		static JsonObject Read(FileStream file)
		{
			string text = new StreamReader(file, Encoding.UTF8, false, 4096, true).ReadToEnd();
			file.Position = 0;
			return text.Trim() == "" ? new JsonObject() : JsonNode.Parse(text).AsObject();
		}
	}
}
