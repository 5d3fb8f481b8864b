// Stand-in for the Unity engine's MonoBehaviour: script life cycle, coroutines and Invoke, run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object waitFor;
		internal float resumeAt;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableCalled;
		internal readonly List<Coroutine> routines = new List<Coroutine>();
		internal readonly List<Engine.InvokeEntry> invokes = new List<Engine.InvokeEntry>();

		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var args = m.GetParameters().Length == 1 ? new[] { value } : null;
			return Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopCoroutine(string methodName) { foreach (var c in routines.ToArray()) if (c.methodName == methodName) Engine.StopRoutine(c); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in routines.ToArray()) if (c.routine == routine) Engine.StopRoutine(c); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopRoutine(routine); }
		public void StopAllCoroutines() { foreach (var c in routines.ToArray()) Engine.StopRoutine(c); }

		public void Invoke(string methodName, float time) { invokes.Add(new Engine.InvokeEntry { method = methodName, at = Time.time + time, rate = -1f }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new Engine.InvokeEntry { method = methodName, at = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking() { return invokes.Count > 0; }
		public bool IsInvoking(string methodName) { return invokes.Exists(i => i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
