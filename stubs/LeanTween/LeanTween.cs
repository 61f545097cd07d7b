// Stand-in for LeanTween (Dented Pixel): tweens run over their duration, driven each frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutCubic, easeInQuint, easeOutBack }

public class LTDescr
{
	/// <summary>
	/// In this stub the id is a plain counter starting at 1. LeanTween instead packs its slot index
	/// and a reuse counter into the id.
	/// </summary>
	public int id;
	internal GameObject target;
	internal float time, passed, direction = 1;
	internal bool started, pingPong, ignoreTimeScale;
	internal LeanTweenType ease;
	internal Action start, onComplete;
	internal Action<float> apply, onUpdate;

	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }
	public LTDescr setLoopPingPong() { pingPong = true; return this; }

	// One frame; true when the tween has ended. Start values are read on the first frame, as LeanTween does;
	// values are from * (1 - e) + to * e, so the end value is exact (the small margin absorbs summed 1/60 s steps).
	internal bool Tick()
	{
		if (!started) { started = true; if (start != null) start(); }
		passed += direction * (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
		bool end = false;
		if (passed >= time - 1e-5f) { passed = time; if (pingPong) direction = -1; else end = true; }
		else if (passed <= 0 && direction < 0) { passed = 0; direction = 1; }
		apply(Ease(time > 0 ? passed / time : 1));
		return end;
	}

	float Ease(float r)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutCubic: r -= 1; return r * r * r + 1;
			case LeanTweenType.easeInQuint: return r * r * r * r * r;
			case LeanTweenType.easeOutBack: r -= 1; return r * r * (2.70158f * r + 1.70158f) + 1;
		}
		return r;
	}
}

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	static int lastId;
	readonly List<LTDescr> tweens = new List<LTDescr>();

	void Update()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (!tweens.Contains(d)) continue;
			if (d.target == null) { tweens.Remove(d); continue; }
			if (!d.Tick()) continue;
			tweens.Remove(d);
			if (d.onComplete != null) d.onComplete();
		}
	}

	static LTDescr Add(GameObject go, float time, Action start, Action<float> apply)
	{
		if (runner == null)
		{
			GameObject host = new GameObject("~LeanTween");
			DontDestroyOnLoad(host);
			runner = host.AddComponent<LeanTween>();
		}
		LTDescr d = new LTDescr { id = ++lastId, target = go, time = time, start = start, apply = apply };
		// This stub puts no cap on the list. LeanTween holds a fixed number of tweens, 400 unless
		// it is initialised otherwise, and logs an error past that.
		runner.tweens.Add(d);
		return d;
	}

	static LTDescr Vec(GameObject go, Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 to, float time)
	{
		Transform t = go.transform;
		Vector3 from = Vector3.zero;
		return Add(go, time, () => from = get(t), e => set(t, from * (1 - e) + to * e));
	}

	static LTDescr Num(GameObject go, Func<Transform, float> get, Action<Transform, float> set, float to, float time)
	{
		Transform t = go.transform;
		float from = 0;
		return Add(go, time, () => from = get(t), e => set(t, from * (1 - e) + to * e));
	}

	public static LTDescr move(GameObject go, Vector3 to, float time) { return Vec(go, t => t.position, (t, v) => t.position = v, to, time); }
	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) { return Vec(go, t => t.localPosition, (t, v) => t.localPosition = v, to, time); }
	public static LTDescr scale(GameObject go, Vector3 to, float time) { return Vec(go, t => t.localScale, (t, v) => t.localScale = v, to, time); }

	public static LTDescr moveX(GameObject go, float to, float time)
	{
		return Num(go, t => t.position.x, (t, v) => t.position = new Vector3(v, t.position.y, t.position.z), to, time);
	}

	public static LTDescr moveY(GameObject go, float to, float time)
	{
		return Num(go, t => t.position.y, (t, v) => t.position = new Vector3(t.position.x, v, t.position.z), to, time);
	}

	public static LTDescr moveLocalX(GameObject go, float to, float time)
	{
		return Num(go, t => t.localPosition.x, (t, v) => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), to, time);
	}

	// Each angle turns the short way round, as LeanTween's closestRot.
	public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
	{
		Transform t = go.transform;
		Vector3 from = Vector3.zero, end = to;
		return Add(go, time, () =>
		{
			from = t.localEulerAngles;
			end = new Vector3(Closest(from.x, to.x), Closest(from.y, to.y), Closest(from.z, to.z));
		}, e => t.localEulerAngles = from * (1 - e) + end * e);
	}

	static float Closest(float from, float to)
	{
		float minus = to - 360, plus = to + 360;
		float d = Mathf.Abs(to - from), dm = Mathf.Abs(minus - from), dp = Mathf.Abs(plus - from);
		return d < dm && d < dp ? to : dm < dp ? minus : plus;
	}

	public static LTDescr value(GameObject go, float from, float to, float time)
	{
		LTDescr d = null;
		d = Add(go, time, null, e => { if (d.onUpdate != null) d.onUpdate(from * (1 - e) + to * e); });
		return d;
	}

	// A SpriteRenderer's colour, else the renderer's material colour; children too.
	public static LTDescr color(GameObject go, Color to, float time)
	{
		Color from = Color.white;
		return Add(go, time, () =>
		{
			SpriteRenderer s = go.GetComponent<SpriteRenderer>();
			Renderer r = go.GetComponent<Renderer>();
			from = s != null ? s.color : r != null ? r.material.color : Color.white;
		}, e => SetColor(go.transform, from * (1 - e) + to * e));
	}

	static void SetColor(Transform t, Color c)
	{
		SpriteRenderer s = t.GetComponent<SpriteRenderer>();
		Renderer r = t.GetComponent<Renderer>();
		if (s != null) s.color = c;
		else if (r != null) r.material.color = c;
		for (int i = 0; i < t.childCount; i++) SetColor(t.GetChild(i), c);
	}

	// The alpha of the UI graphics on the object and its children.
	public static LTDescr alpha(RectTransform rect, float to, float time)
	{
		float from = 1;
		return Add(rect.gameObject, time, () =>
		{
			Graphic g = rect.GetComponent<Graphic>();
			if (g != null) from = g.color.a;
		}, e => SetAlpha(rect, from * (1 - e) + to * e));
	}

	static void SetAlpha(Transform t, float a)
	{
		Graphic g = t.GetComponent<Graphic>();
		if (g != null) { Color c = g.color; c.a = a; g.color = c; }
		for (int i = 0; i < t.childCount; i++) SetAlpha(t.GetChild(i), a);
	}

	public static void cancel(GameObject go)
	{
		if (runner != null) runner.tweens.RemoveAll(d => d.target == go);
	}

	public static void cancel(int id)
	{
		if (runner != null) runner.tweens.RemoveAll(d => d.id == id);
	}

	public static void cancelAll()
	{
		if (runner != null) runner.tweens.Clear();
	}
}
