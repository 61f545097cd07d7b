// Stand-in for UnityEngine.MonoBehaviour, coroutines, Invoke and yield instructions: run by Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;
		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Inv { owner = this, name = methodName, due = Time.t + time, rate = -1, seq = Engine.seq++ });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Inv { owner = this, name = methodName, due = Time.t + time, rate = Math.Max(repeatRate, 0), seq = Engine.seq++ });
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
		public Coroutine StartCoroutine(string methodName)
		{
			Engine.Method m = Engine.Find(GetType(), methodName, false);
			if (m.info == null || m.args != 0 || !typeof(IEnumerator).IsAssignableFrom(m.info.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCo(this, (IEnumerator)m.info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
		}
		public void StopCoroutine(IEnumerator routine) => Engine.StopCo(c => ReferenceEquals(c.owner, this) && ReferenceEquals(c.root, routine));
		public void StopAllCoroutines() => Engine.StopCo(c => ReferenceEquals(c.owner, this));
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public static partial class Engine
	{
		internal class Inv { public MonoBehaviour owner; public string name; public double due; public float rate; public long seq; }
		internal static readonly List<Inv> invokes = new List<Inv>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static long seq;

		internal static Coroutine StartCo(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCo(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines) if (match(c)) c.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine c)
		{
			c.frame = Time.frameCount;
			c.wait = null;
			while (!c.done)
			{
				if (Object.Null(c.owner)) { c.done = true; break; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; break; }
				if (c.done) break;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator n) { c.stack.Push(n); continue; }
				if (y is WaitForSeconds w) c.until = Time.t + w.seconds;
				c.wait = y;
				return;
			}
			coroutines.Remove(c);
		}

		// After a frame's Updates: anything but WaitForSeconds and AsyncOperation waits one frame.
		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return Time.t >= c.until - 1e-6;
				case AsyncOperation a: return a.isDone;
				// A yielded Coroutine also lands here, so the coroutine waiting on it resumes on
				// the next frame; Unity resumes it only once that coroutine has finished.
				default: return true;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (Object.Null(c.owner)) { c.done = true; coroutines.Remove(c); continue; }
				if (c.frame != Time.frameCount && Ready(c)) Step(c);
			}
		}

		static void RunInvokes()
		{
			List<Inv> due = invokes.FindAll(i => i.due <= Time.t + 1e-6);
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
			foreach (Inv i in due)
			{
				if (!invokes.Contains(i)) continue;
				if (i.rate < 0 || Object.Null(i.owner)) invokes.Remove(i);
				else i.due += i.rate;
				if (Object.Null(i.owner)) continue;
				Method m = Find(i.owner.GetType(), i.name, false);
				if (m.info == null || m.args != 0) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Call(i.owner, m, null);
			}
		}
	}
}
