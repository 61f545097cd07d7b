// Host: the music-set prefabs (a SoundManager each) that LoadingController swaps: Resources AudioMenu, AudioPlay, AudioPlay1, AudioPlay2.
using System.Linq;
using UnityEngine;
using static Host.Make;

namespace Host.Prefabs
{
	static class Audio
	{
		// The sounds the game plays by name (clip name = sound name); each set has its own background track.
		static readonly string[] Sounds = { "Button", "shoot3", "Launch", "shoot_laser3", "cancel", "Unlock", "Start", "Select", "Move", "victory",
			"getready", "clear", "Go", "talk", "shoot4", "shoot2", "open", "close", "multicombo", "doublecombo", "combo", "lightning_loop",
			"hero_damage", "gameover", "gacha", "gachadone", "danger", "beep", "1", "2", "3" };

		public static void Build()
		{
			foreach (var name in new[] { "AudioMenu", "AudioPlay", "AudioPlay1", "AudioPlay2" }) {
				var go = Obj(name);
				Add<SoundManager>(go, s => {
					s.background = Clip("music_" + name.Substring(5).ToLower(), 120);
					s.clips = Sounds.Select(n => Clip(n, 1)).ToArray();
				});
				Engine.AddPrefab(name, go);
			}
		}

		static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }
	}
}
