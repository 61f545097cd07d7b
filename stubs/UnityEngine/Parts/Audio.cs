// Stand-in for UnityEngine.AudioSource / AudioClip: play state over the clip's length in real time; nothing heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return (float)samples / frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			// The channels and stream arguments are dropped, and there is no channels property,
			// unlike Unity's AudioClip.
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		float start;

		public bool isPlaying
		{
			get { return playing && isActiveAndEnabled && clip != null && (loop || Time.unscaledTime - start < clip.length); }
		}

		public void Play() { playing = true; start = Time.unscaledTime; }
		public void Stop() { playing = false; }
	}
}
