// Stand-in for NGUI's EventDelegate (NGUI, not available here): a callback given either as a delegate or as a MonoBehaviour plus method name (called by reflection), kept in lists that NGUI components execute.
// Serializable as NGUI's is: Instantiate copies it and points its target at the clone's component.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	public bool oneShot = false;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; } }

	public bool isValid { get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

	public void Set(Callback call)
	{
		mCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mCallback = null;
		mTarget = target;
		mMethodName = methodName;
	}

	// Runs the callback; a named method is looked up on the target's type (public or not, no parameters), also when a clone's
	// target no longer is the callback's.
	public bool Execute()
	{
		if (mCallback != null && (mTarget == null || ReferenceEquals(mCallback.Target, mTarget)))
		{
			if (mCallback.Target is Object o && o == null) return false;
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo mi = t.GetMethod(mMethodName, flags | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (mi == null) continue;
			mi.Invoke(mTarget, null);
			return true;
		}
		Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
		return false;
	}

	public override bool Equals(object obj)
	{
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mCallback != null || d.mCallback != null) return mCallback == d.mCallback;
		return ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
	}

	public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

	// Executes every delegate of the list in order; one-shot delegates are removed after they ran.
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
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.mCallback == callback) return d;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

	// Adds a copy of ev (with its own one-shot flag) unless an equal delegate is in the list already.
	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (ev.Equals(d)) return;
		EventDelegate copy = new EventDelegate();
		copy.mCallback = ev.mCallback;
		copy.mTarget = ev.mTarget;
		copy.mMethodName = ev.mMethodName;
		copy.oneShot = oneShot;
		list.Add(copy);
	}
}
