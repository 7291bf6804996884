// Stand-in for the Unity engine: MonoBehaviour with coroutines (run by Host each frame after Update).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		// OnEnable has been called and OnDisable not since.
		internal bool isOn;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine, null);
		}

		// The method is found by name (private too) and given the one argument.
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName, value), methodName);
		}

		// Stops every coroutine of this behaviour that was started by that name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Host.coroutines.ToArray())
				if (co.owner == this && co.method == methodName)
					Host.Stop(co);
		}
	}

	public class YieldInstruction
	{
	}

	// Waits in scaled time, so it never ends while Time.timeScale is 0.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		// Running enumerators, innermost on top (a yielded IEnumerator runs inside its caller).
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal double until;
		internal Coroutine waitFor;
		internal int frame;
		internal bool done;
	}
}
