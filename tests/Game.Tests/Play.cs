// Tests: a fresh game with its own empty PlayerPrefs (and game-server) file, driven by the host's typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class Play
	{
		public readonly Host.HostGame Game = new Host.HostGame();
		// This game's own folder: its PlayerPrefs and game-server files. Game.Boot() again = a restart.
		public readonly string Folder;

		public Play()
		{
			Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"))).FullName;
			Engine.PrefsPath = Path.Combine(Folder, "PlayerPrefs.txt");
			Environment.SetEnvironmentVariable("GAME_SERVER_DATA", Path.Combine(Folder, "GameServerData.json"));
			Game.Boot();
		}

		// Saves (key, value, ...) pairs: ints and strings.
		public static void Save(params object[] kv)
		{
			for (int i = 0; i < kv.Length; i += 2) {
				if (kv[i + 1] is int n) PlayerPrefs.SetInt((string)kv[i], n);
				else PlayerPrefs.SetString((string)kv[i], (string)kv[i + 1]);
			}
		}

		// A returning player (tutorials done) with these saved values, on the world map.
		public static Play OnMap(params object[] prefs)
		{
			var p = new Play();
			Save("firsttime", 1, "MapTut", 1, "TutDetail", 1);
			Save(prefs);
			p.Run("wait 3", "tap BtStart", "wait 2");
			return p;
		}

		// Runs the commands in order; returns what they print, one line each.
		public string Run(params string[] lines)
		{
			return string.Join("\n", lines.Select(Game.Run).Where(s => s.Length > 0));
		}
	}
}
