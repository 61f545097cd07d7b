// Stand-in for NGUI 3.x EventDelegate (Tasharen): a callback or a method called by name on a target, as scenes wire them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

// Serializable so that Instantiate copies it with its target pointed at the copy, as Unity does.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public object value;
	}

	public bool oneShot;

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	MethodInfo mMethod;
	Parameter[] mParameters;

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }

	// One slot per parameter of the method; set their values to pass arguments.
	public Parameter[] parameters
	{
		get { Cache(); return mParameters; }
	}

	// The most derived declaration wins (public or private); among overloads, the one with fewest parameters.
	void Cache()
	{
		if (mMethod != null || (object)mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(flags))
				if (m.Name == mMethodName && (mMethod == null || m.GetParameters().Length < mMethod.GetParameters().Length))
					mMethod = m;
		if (mMethod == null) return;
		mParameters = new Parameter[mMethod.GetParameters().Length];
		for (int i = 0; i < mParameters.Length; i++) mParameters[i] = new Parameter();
	}

	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null) return false;
		Cache();
		if (mMethod == null)
		{
			Debug.LogError("EventDelegate: no method " + mTarget.GetType().Name + "." + mMethodName);
			return false;
		}
		ParameterInfo[] pi = mMethod.GetParameters();
		object[] args = null;
		if (pi.Length > 0)
		{
			args = new object[pi.Length];
			for (int i = 0; i < pi.Length; i++)
			{
				object v = mParameters[i].value;
				args[i] = v == null && pi[i].ParameterType.IsValueType ? Activator.CreateInstance(pi[i].ParameterType) : v;
			}
		}
		try { mMethod.Invoke(mTarget, args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	// Runs each delegate in order; one-shot delegates are removed after running.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}
}
