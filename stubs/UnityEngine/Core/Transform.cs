// Stand-in for UnityEngine.Transform / RectTransform: parent/children hierarchy with local position, rotation, scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public Transform parent { get { return p; } set { SetParent(value, true); } }
		public void SetParent(Transform np, bool worldPositionStays)
		{
			if (ReferenceEquals(np, p)) return;
			for (Transform t = np; t != null; t = t.p)
				if (t == this) { Debug.LogError("Cannot parent a transform to its own child"); return; }
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			p?.kids.Remove(this);
			p = np;
			np?.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 s = np == null ? Vector3.one : np.lossyScale;
				localScale = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			}
			Engine.Sync(go, true);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform root { get { Transform t = this; while (t.p != null) t = t.p; return t; } }
		public int childCount => kids.Count;
		public Transform GetChild(int i) => kids[i];
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return p == null ? lp : p.TransformPoint(lp); }
			set { lp = p == null ? value : p.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return p == null ? lr : p.rotation * lr; }
			set { lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Scales are multiplied component by component and rotation is ignored, so under a
		/// rotated, non-uniformly scaled parent this can differ from Unity's lossyScale.
		/// </summary>
		public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 v)
		{
			v = lp + lr * Vector3.Scale(ls, v);
			return p == null ? v : p.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			if (p != null) v = p.InverseTransformPoint(v);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		public void Rotate(Vector3 euler) => lr = lr * Quaternion.Euler(euler);

		// AddComponent<RectTransform>() on a GameObject: the new transform takes the old one's place.
		internal Component Replace(Type type)
		{
			if (type == GetType()) return this;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.go = go; t.lp = lp; t.lr = lr; t.ls = ls; t.p = p;
			if (p != null) p.kids[p.kids.IndexOf(this)] = t;
			foreach (Transform k in kids) { k.p = t; t.kids.Add(k); }
			kids.Clear();
			go.comps[0] = t;
			destroyed = true;
			return t;
		}
	}

	public class RectTransform : Transform
	{
	}
}
