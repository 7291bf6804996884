// Stand-in for NGUI: EventDelegate, a callback naming a method of a MonoBehaviour.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate {
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate(MonoBehaviour target, string methodName) {
		mTarget = target;
		mMethodName = methodName;
	}

	public void Execute() {
		// A destroyed target is skipped, as in NGUI.
		if (mTarget == null) return;
		// Only parameterless methods are found; NGUI's delegates can also pass parameters to the
		// method they name.
		MethodInfo method = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method != null) method.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	public static void Execute(List<EventDelegate> list) {
		for (int i = 0; i < list.Count; i++) {
			if (list[i] != null) list[i].Execute();
		}
	}

	public override bool Equals(object obj) {
		EventDelegate other = obj as EventDelegate;
		return other != null && ReferenceEquals(other.mTarget, mTarget) && other.mMethodName == mMethodName;
	}

	public override int GetHashCode() {
		return mMethodName == null ? 0 : mMethodName.GetHashCode();
	}
}
