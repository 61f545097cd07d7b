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

		// Runs the commands in order; returns what they print, one line each.
		public string Run(params string[] lines)
		{
			return string.Join("\n", lines.Select(Game.Run).Where(s => s.Length > 0));
		}
	}
}
