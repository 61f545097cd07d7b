// Stand-in for iTween: MoveTo along a path on the Catmull-Rom curve iTween draws, then "oncomplete" by message.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }

	Hashtable args;
	Vector3[] points;
	float time, runningTime;
	bool done;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// Keys read: "path" (Vector3[]), "time" (seconds), "oncomplete" (method name on the target). Only linear easing exists here.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>()) if (!old.done) { old.done = true; Destroy(old); }
		target.AddComponent<iTween>().args = args;
	}

	void Begin()
	{
		time = Convert.ToSingle(args["time"]);
		// Only a "path" move is read: iTween's MoveTo also accepts a single "position" or
		// "x"/"y"/"z" target, which this stub ignores.
		Vector3[] path = (Vector3[])args["path"];
		int offset = transform.position != path[0] ? 2 : 1;
		points = new Vector3[path.Length + offset + 1];
		points[1] = transform.position;
		Array.Copy(path, 0, points, offset, path.Length);
		int n = points.Length;
		points[0] = points[1] + (points[1] - points[2]);
		points[n - 1] = points[n - 2] + (points[n - 2] - points[n - 3]);
	}

	void Update()
	{
		if (done) return;
		if (points == null) Begin();
		runningTime += Time.deltaTime;
		float p = Mathf.Min(runningTime / time, 1);
		transform.position = Interp(p);
		if (p < 1) return;
		done = true;
		Destroy(this);
		gameObject.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
	}

	Vector3 Interp(float t)
	{
		int sections = points.Length - 3;
		int i = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - i;
		Vector3 a = points[i], b = points[i + 1], c = points[i + 2], d = points[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}
}
