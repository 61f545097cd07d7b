// Stand-in for UnityEngine.ParticleSystem (legacy 5.x members): keeps play/emit/alive state over time, nothing drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float startSize = 1, startLifetime = 5;
		public Color startColor = Color.white;
		public float duration = 5;
		public bool loop = true, playOnAwake = true;

		float t, emitEnd;
		bool playing, paused, started;
		long seen;
		static long tick = 2;

		/// <summary>
		/// This property can only be set here, unlike Unity, where time can also be read.
		/// </summary>
		public float time { set { t = value; } }

		ParticleSystem[] Tree(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Tree(withChildren))
			{
				if (!p.paused && !p.playing) p.t = 0;
				p.playing = true; p.paused = false; p.started = true; p.emitEnd = float.MaxValue;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Tree(withChildren))
				if (p.playing) { p.playing = false; p.emitEnd = p.t; }
		}

		/// <summary>
		/// Liveness is judged by time since emission stopped plus startLifetime, not by counting
		/// live particles as Unity does.
		/// </summary>
		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem p in Tree(withChildren))
				if (p.started && (p.playing || p.t < p.emitEnd + p.startLifetime) || p.Due) return true;
			return false;
		}

		// As Unity: advances by t seconds and leaves the system paused.
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (ParticleSystem p in Tree(withChildren))
			{
				if (restart || !p.started) { p.t = 0; p.started = true; p.playing = true; p.emitEnd = float.MaxValue; }
				p.paused = false;
				p.Advance(t);
				p.paused = true;
			}
		}

		void Advance(float dt)
		{
			if (paused || !started) return;
			t += dt;
			if (playing && !loop && t >= duration) { playing = false; emitEnd = duration; }
		}

		// Play on awake: it plays from its object's activation, before that frame's Update.
		bool Due => playOnAwake && seen < tick - 1 && gameObject.activeInHierarchy;

		internal static void AdvanceAll(float dt)
		{
			foreach (ParticleSystem p in FindObjectsOfType<ParticleSystem>())
			{
				if (p.Due) { p.playing = false; p.paused = false; p.Play(false); }
				p.seen = tick;
				p.Advance(dt);
			}
			tick++;
		}
	}
}
