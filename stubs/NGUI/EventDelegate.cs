// Stand-in for NGUI 3.x EventDelegate (Tasharen): a method called by name on a target, as scenes wire them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

// Serializable so that Instantiate copies it with its target pointed at the copy, as Unity does.
[Serializable]
public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;
	MethodInfo mMethod;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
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
	}

	// Parameters get their type's default value, as NGUI passes unset ones.
	void Execute()
	{
		if (mTarget == null) return;
		Cache();
		if (mMethod == null)
		{
			Debug.LogError("EventDelegate: no method " + mTarget.GetType().Name + "." + mMethodName);
			return;
		}
		ParameterInfo[] pi = mMethod.GetParameters();
		object[] args = Array.ConvertAll(pi, p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
		try { mMethod.Invoke(mTarget, args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
	}

	// Runs each delegate in order.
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
			}
			++i;
		}
	}
}
