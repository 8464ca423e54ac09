// Stand-in for the Unity engine's MonoBehaviour: coroutines and Invoke, run by PlayerLoop.Tick.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabledCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Scene.FindMethod(GetType(), methodName, value != null);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { Scene.Convert(value, m.GetParameters()[0].ParameterType) };
			return StartRoutine((IEnumerator)Scene.Call(m, this, args), methodName);
		}

		Coroutine StartRoutine(IEnumerator routine, string methodName)
		{
			if (!owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return PlayerLoop.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, c => c.method == methodName); }

		public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, c => c.routine == routine); }

		public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutines(this, c => c == routine); }

		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1 }); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			// A repeatRate of zero or less is accepted here, and PlayerLoop.Fire then calls the
			// method only once, as for Invoke; Unity throws for a rate that small.
			PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() { PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this); }

		public void CancelInvoke(string methodName) { PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }

		public bool IsInvoking() { return PlayerLoop.invokes.Exists(i => i.owner == (object)this); }

		public bool IsInvoking(string methodName) { return PlayerLoop.invokes.Exists(i => i.owner == (object)this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
