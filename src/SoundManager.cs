using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Music and sounds of one music set (AudioMenu, AudioPlay...). The newest one replaces the older and lives across
/// scene loads; with none alive the static calls do nothing. Sound names are clip names.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;
	public AudioClip background;
	public AudioClip[] clips;
	AudioSource music;
	List<AudioSource> sources = new List<AudioSource>();

	void Awake()
	{
		if (Instance != null && Instance != this)
			Destroy(Instance.gameObject);
		Instance = this;
		DontDestroyOnLoad(gameObject);
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
	}

	public static void PlayMusic(string name)
	{
		if (Instance == null)
			return;
		AudioClip clip = name == "background" ? Instance.background : Instance.Find(name);
		if (clip == null || (Instance.music.clip == clip && Instance.music.isPlaying))
			return;
		Instance.music.clip = clip;
		Instance.music.Play();
	}

	public static void PlaySound(string name)
	{
		if (Instance == null)
			return;
		AudioClip clip = Instance.Find(name);
		if (clip == null)
			return;
		// The same sound restarts on its own source, so there is one source per clip at most.
		AudioSource source = Instance.sources.Find(s => s.clip == clip) ?? Instance.sources.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = Instance.gameObject.AddComponent<AudioSource>();
			Instance.sources.Add(source);
		}
		source.clip = clip;
		// Looping sounds (lightning_loop) run until StopSound.
		source.loop = name.EndsWith("_loop");
		source.Play();
	}

	public static void StopSound(string name)
	{
		if (Instance == null)
			return;
		foreach (AudioSource source in Instance.sources)
		{
			if (source.clip != null && source.clip.name == name)
				source.Stop();
		}
	}

	AudioClip Find(string name)
	{
		if (clips != null)
		{
			foreach (AudioClip clip in clips)
			{
				if (clip != null && clip.name == name)
					return clip;
			}
		}
		return null;
	}
}
