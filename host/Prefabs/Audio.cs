// Host: the music-set prefabs (a SoundManager each) that LoadingController swaps: Resources AudioMenu, AudioPlay, AudioPlay1, AudioPlay2.
using UnityEngine;
using static Host.Make;

namespace Host.Prefabs
{
	static class Audio
	{
		public static void Build()
		{
			foreach (var name in new[] { "AudioMenu", "AudioPlay", "AudioPlay1", "AudioPlay2" }) {
				var go = Obj(name);
				Add<SoundManager>(go);
				Engine.AddPrefab(name, go);
			}
		}
	}
}
