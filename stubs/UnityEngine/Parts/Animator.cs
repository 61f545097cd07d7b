// Stand-in for UnityEngine.Animator: a state machine over host-registered states (clip length, loop, next state,
// bool-parameter transitions) that fires the clips' animation events by SendMessage. Nothing drawn.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string name) { return name == this.name || name == "Base Layer." + this.name; }
	}

	public class Animator : Behaviour
	{
		class State { public string next; public float length; public bool loop; public List<Ev> events = new List<Ev>(); }
		class Ev { public float time; public string function; public object arg; }
		class Transition { public string from, to, param; public bool value; }
		class Table { public Dictionary<string, State> states = new Dictionary<string, State>(); public string first; public List<Transition> transitions = new List<Transition>(); }

		// The table is shared by clones (Instantiate copies fields); runtime parameters are per instance.
		Table table;
		static readonly ConditionalWeakTable<Animator, Dictionary<string, float>> parameters = new ConditionalWeakTable<Animator, Dictionary<string, float>>();

		public float speed = 1;
		string cur, fadeTo;
		float t, fadeTime, fadeDuration;
		int version;
		long seen;
		static long tick = 2;

		Table Tab { get { return table ?? (table = new Table()); } }

		// Host API: register a state (the first one is the default), an event of a state's clip, a bool transition.
		public void AddState(string name, float length, bool loop = false, string next = null)
		{
			Tab.states[name] = new State { length = length, loop = loop, next = next };
			if (Tab.first == null) Tab.first = name;
		}

		public void AddEvent(string state, float time, string function, object arg = null)
		{
			Tab.states[state].events.Add(new Ev { time = time, function = function, arg = arg });
		}

		public void AddTransition(string from, string to, string param, bool value)
		{
			Tab.transitions.Add(new Transition { from = from, to = to, param = param, value = value });
		}

		State Get(string name)
		{
			State s;
			return name != null && table != null && table.states.TryGetValue(name, out s) ? s : null;
		}

		// An animator that was not active in the previous frame restarts in its default state, as on enable.
		bool Live()
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			if (seen < tick - 1 || cur == null) Enter(table != null ? table.first : null, 0);
			seen = tick;
			return true;
		}

		void Enter(string name, float time)
		{
			cur = name; t = time; fadeTo = null; version++;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			// As Unity: a state the controller lacks is not entered (only an animator with no states takes any name).
			if (!Live() || (table != null && Get(stateName) == null)) return;
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (stateName == cur && fadeTo == null) return;
				normalizedTime = 0;
			}
			State s = Get(stateName);
			Enter(stateName, s != null ? normalizedTime * s.length : 0);
		}

		// transitionDuration is normalized to the current state's length, as in Unity.
		public void CrossFade(string stateName, float transitionDuration)
		{
			if (!Live() || (stateName == cur && fadeTo == null) || stateName == fadeTo || (table != null && Get(stateName) == null)) return;
			State s = Get(cur);
			fadeTo = stateName; fadeTime = 0; fadeDuration = transitionDuration * (s != null ? s.length : 0);
			version++;
			if (fadeDuration <= 0) Enter(stateName, 0);
		}

		Dictionary<string, float> Params { get { return parameters.GetOrCreateValue(this); } }
		public void SetFloat(string name, float value) { Params[name] = value; }
		public void SetBool(string name, bool value) { Params[name] = value ? 1 : 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Live();
			return new AnimatorStateInfo { name = cur };
		}

		void Fire(Ev e)
		{
			gameObject.SendMessage(e.function, e.arg, SendMessageOptions.DontRequireReceiver);
		}

		// Advances the current state by dt, firing the events whose time is passed; returns false if an event changed the state.
		bool Step(float dt)
		{
			State s = Get(cur);
			float p = t;
			t += dt;
			if (s == null || dt <= 0) return true;
			int v = version;
			float len = s.length;
			if (s.loop)
			{
				if (len <= 0) return true;
				for (float c = Mathf.Floor(p / len) * len; c < t; c += len)
					foreach (Ev e in s.events.ToArray())
						if (c + e.time >= p && c + e.time < t)
						{
							Fire(e);
							if (v != version || !gameObject.activeInHierarchy) return false;
						}
				return true;
			}
			foreach (Ev e in s.events.ToArray())
				if (e.time >= p && (e.time < t || (t >= len && p < len && e.time <= len)))
				{
					Fire(e);
					if (v != version || !gameObject.activeInHierarchy) return false;
				}
			if (t >= len && s.next != null)
			{
				float rest = t - len;
				Enter(s.next, 0);
				return Step(rest);
			}
			return true;
		}

		void Advance(float dt)
		{
			if (!Step(dt)) return;
			if (fadeTo != null && (fadeTime += dt) >= fadeDuration)
			{
				float d = fadeTime;
				Enter(fadeTo, 0);
				if (!Step(d)) return;
			}
			if (fadeTo != null || table == null) return;
			Dictionary<string, float> prm = Params;
			foreach (Transition tr in table.transitions)
			{
				float val;
				if (tr.from == cur && tr.to != cur && prm.TryGetValue(tr.param, out val) && (val != 0) == tr.value)
				{
					Enter(tr.to, 0);
					return;
				}
			}
		}

		internal static void AdvanceAll(float dt)
		{
			foreach (Animator a in FindObjectsOfType<Animator>())
				if (a.Live()) a.Advance(dt * a.speed);
			tick++;
			ParticleSystem.AdvanceAll(dt);
		}
	}
}
