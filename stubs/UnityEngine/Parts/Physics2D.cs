// Stand-in for UnityEngine 2D physics (Rigidbody2D, Collider2D family, Physics2D): axis-aligned boxes, velocity and gravity,
// push-out from solid colliders, trigger/collision enter/stay/exit messages, Raycast. Also the 3-D collider types the code names and their OnCollisionEnter.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode2D { Force }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1;

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		// A Force acts for one fixed step (0.02 s) on the mass of 1, as in Unity.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (!isKinematic) velocity += force * 0.02f;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal abstract Vector2 LocalSize { get; }
		internal virtual bool Round { get { return false; } }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		// World-space axis-aligned box: centre and half extents.
		internal void Box(out float x, out float y, out float hx, out float hy)
		{
			Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0));
			float sx = 1, sy = 1;
			for (Transform t = transform; t != null; t = t.parent) { sx *= t.localScale.x; sy *= t.localScale.y; }
			float w = Math.Abs(LocalSize.x * sx) / 2, h = Math.Abs(LocalSize.y * sy) / 2;
			double a = Round ? 0 : transform.eulerAngles.z * Math.PI / 180;
			float cs = (float)Math.Abs(Math.Cos(a)), sn = (float)Math.Abs(Math.Sin(a));
			// A rotated box is widened to the axis-aligned box that encloses it, and every contact
			// and ray test uses that box, unlike Unity, which collides the rotated shape; e.g. a
			// 2×1 box turned 90° gives cs 0, sn 1, so hx 0.5 and hy 1.
			x = c.x; y = c.y; hx = w * cs + h * sn; hy = w * sn + h * cs;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 LocalSize { get { return size; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		/// <summary>
		/// A circle is tested as its bounding square, with x and y scale applied separately, unlike
		/// Unity, which keeps a true circle whose radius scales by the larger of the two.
		/// </summary>
		internal override Vector2 LocalSize { get { return new Vector2(radius * 2, radius * 2); } }
		internal override bool Round { get { return true; } }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform
		{
			get
			{
				Rigidbody2D rb = rigidbody;
				return rb != null ? rb.transform : collider != null ? collider.transform : null;
			}
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector2 gravity = new Vector2(0, -9.81f);
		const float Skin = 0.01f;
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<Pair> contacts = new HashSet<Pair>(new PairComparer());

		class Entry { public Collider2D c; public Rigidbody2D rb; public float x, y, hx, hy; }

		class Pair
		{
			public Entry a, b; public bool trigger;
		}

		class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair p, Pair q)
			{
				return (ReferenceEquals(p.a.c, q.a.c) && ReferenceEquals(p.b.c, q.b.c)) || (ReferenceEquals(p.a.c, q.b.c) && ReferenceEquals(p.b.c, q.a.c));
			}
			public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a.c) ^ RuntimeHelpers.GetHashCode(p.b.c); }
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		static List<Entry> Colliders()
		{
			List<Entry> list = new List<Entry>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.enabled) continue;
				Entry e = new Entry { c = c, rb = c.attachedRigidbody };
				c.Box(out e.x, out e.y, out e.hx, out e.hy);
				list.Add(e);
			}
			return list;
		}

		static bool Valid(Collider2D c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		// One step: gravity and velocity move the bodies, solid contacts push dynamic bodies out, then the messages go out.
		internal static void Simulate(float dt)
		{
			if (dt <= 0) return;
			Step3D();
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (!rb.isKinematic) rb.velocity += gravity * (rb.gravityScale * dt);
				if (rb.velocity.x != 0 || rb.velocity.y != 0) rb.position += rb.velocity * dt;
			}
			List<Entry> list = Colliders();
			HashSet<Pair> now = new HashSet<Pair>(new PairComparer());
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
				{
					Entry a = list[i], b = list[j];
					if (a.rb == b.rb || ignored[a.c.gameObject.layer, b.c.gameObject.layer]) continue;
					bool trigger = a.c.isTrigger || b.c.isTrigger;
					bool dynA = a.rb != null && !a.rb.isKinematic, dynB = b.rb != null && !b.rb.isKinematic;
					if (!trigger && !dynA && !dynB) continue;
					float ox = a.hx + b.hx - Math.Abs(a.x - b.x), oy = a.hy + b.hy - Math.Abs(a.y - b.y);
					if (trigger ? (ox <= 0 || oy <= 0) : (ox < -Skin || oy < -Skin)) continue;
					if (!trigger && ox > 0 && oy > 0)
					{
						// Overlap is removed along the shallower axis and split evenly between two
						// dynamic bodies whatever they weigh, unlike Unity, whose solver shares
						// the push by mass; Rigidbody2D has no mass here.
						float share = dynA && dynB ? 0.5f : 1f;
						float dx = ox < oy ? ox * share * (a.x < b.x ? -1 : 1) : 0, dy = ox < oy ? 0 : oy * share * (a.y < b.y ? -1 : 1);
						if (dynA) Push(list, a.rb, dx, dy);
						if (dynB) Push(list, b.rb, -dx, -dy);
					}
					now.Add(new Pair { a = a, b = b, trigger = trigger });
				}
			HashSet<Pair> before = contacts;
			contacts = now;
			foreach (Pair p in now) Send(p, before.Contains(p) ? "Stay" : "Enter");
			foreach (Pair p in before)
				if (!now.Contains(p) && Valid(p.a.c) && Valid(p.b.c)) Send(p, "Exit");
		}

		static void Push(List<Entry> list, Rigidbody2D rb, float dx, float dy)
		{
			rb.position += new Vector2(dx, dy);
			Vector2 v = rb.velocity;
			if (v.x * dx < 0) v.x = 0;
			if (v.y * dy < 0) v.y = 0;
			rb.velocity = v;
			foreach (Entry e in list)
				if (e.rb == rb) { e.x += dx; e.y += dy; }
		}

		static void Send(Pair p, string phase)
		{
			Deliver(p.a, p.b, p.trigger, phase);
			Deliver(p.b, p.a, p.trigger, phase);
		}

		// To the collider's object and, for a child collider, to the object holding its Rigidbody2D.
		static void Deliver(Entry self, Entry other, bool trigger, string phase)
		{
			object arg = trigger ? (object)other.c : new Collision2D { collider = other.c, rigidbody = other.rb };
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			GameObject go = self.c.gameObject;
			if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (self.rb != null && self.rb.gameObject != go && self.rb.gameObject.activeInHierarchy)
				self.rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// 3-D: BoxColliders as world boxes; OnCollisionEnter(Collision) to both when two start touching and one has a Rigidbody.
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static void Step3D()
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			var list = new List<(BoxCollider c, Rigidbody rb, float[] lo, float[] hi)>();
			if (Object.FindObjectsOfType<Rigidbody>().Length > 0)
				foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
				{
					if (!c.enabled) continue;
					float[] lo = { float.MaxValue, float.MaxValue, float.MaxValue }, hi = { float.MinValue, float.MinValue, float.MinValue };
					for (int k = 0; k < 8; k++)
					{
						Vector3 p = c.transform.TransformPoint(new Vector3((k & 1) - 0.5f, (k >> 1 & 1) - 0.5f, (k >> 2) - 0.5f));
						float[] v = { p.x, p.y, p.z };
						for (int i = 0; i < 3; i++) { lo[i] = Math.Min(lo[i], v[i]); hi[i] = Math.Max(hi[i], v[i]); }
					}
					Rigidbody rb = null;
					for (Transform t = c.transform; t != null && rb == null; t = t.parent) rb = t.GetComponent<Rigidbody>();
					list.Add((c, rb, lo, hi));
				}
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
				{
					var a = list[i]; var b = list[j];
					if (a.rb == b.rb || a.lo[0] > b.hi[0] || b.lo[0] > a.hi[0] || a.lo[1] > b.hi[1] || b.lo[1] > a.hi[1] || a.lo[2] > b.hi[2] || b.lo[2] > a.hi[2]) continue;
					now.Add((a.c, b.c));
					if (touching.Contains((a.c, b.c))) continue;
					Hit(a.c, a.rb, new Collision { gameObject = b.rb != null ? b.rb.gameObject : b.c.gameObject });
					Hit(b.c, b.rb, new Collision { gameObject = a.rb != null ? a.rb.gameObject : a.c.gameObject });
				}
			touching = now;
		}

		static void Hit(Collider c, Rigidbody rb, Collision other)
		{
			c.gameObject.SendMessage("OnCollisionEnter", other, SendMessageOptions.DontRequireReceiver);
			if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage("OnCollisionEnter", other, SendMessageOptions.DontRequireReceiver);
		}

		// As Unity's defaults: triggers are hit, and a collider containing the origin is hit at distance 0.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			RaycastHit2D best = new RaycastHit2D();
			if (len == 0) return best;
			float dx = direction.x / len, dy = direction.y / len, bestT = distance;
			foreach (Entry e in Colliders())
			{
				if (((1 << e.c.gameObject.layer) & layerMask) == 0) continue;
				float t0 = 0, t1 = float.PositiveInfinity;
				if (!Slab(origin.x, dx, e.x - e.hx, e.x + e.hx, ref t0, ref t1) || !Slab(origin.y, dy, e.y - e.hy, e.y + e.hy, ref t0, ref t1)) continue;
				if (t0 > bestT || (best.collider != null && t0 == bestT)) continue;
				bestT = t0;
				best = new RaycastHit2D { collider = e.c };
			}
			return best;
		}

		static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
		{
			if (d == 0) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			t0 = Math.Max(t0, Math.Min(a, b));
			t1 = Math.Min(t1, Math.Max(a, b));
			return t0 <= t1;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	// The unit box of its transform.
	public class BoxCollider : Collider { }

	// 3-D body: marks the colliders that exchange collision messages; not moved (no 3-D dynamics).
	public class Rigidbody : Component { }

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}
}
