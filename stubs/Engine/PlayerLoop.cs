// Stand-in for the Unity engine's player loop: the host drives frames with Tick(dt). Each frame
// advances Time, loads a requested scene, runs Start and Update of active enabled behaviours,
// fires Invoke/InvokeRepeating, resumes coroutines whose wait is over, advances iTween and
// destroys what Destroy marked.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal class Invocation { internal MonoBehaviour owner; internal string method; internal float due, rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Action> later = new List<Action>();
		internal static string pendingLevel;

		/// <summary>A snapshot of the live scene GameObjects (children included, prefab templates not), in creation order.</summary>
		public static IList<GameObject> Objects { get { return objects.ToArray(); } }

		public static int FrameCount { get; private set; }

		public static void Tick(float dt)
		{
			FrameCount++;
			Time.deltaTime = dt;
			Time.elapsed += dt;
			EndOfFrame();
			Action[] actions;
			lock (later) { actions = later.ToArray(); later.Clear(); }
			foreach (Action a in actions) Guard(a);
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.onEnabledCalled && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Scene.Message(mb, "Start");
				}
			// The loop sends only Start and Update; LateUpdate and FixedUpdate, which Unity calls
			// every frame, are never called here.
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.onEnabledCalled && !mb.destroyed) Scene.Message(mb, "Update");
			foreach (Invocation inv in invokes.ToArray()) Fire(inv);
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && FrameCount >= c.wakeFrame && Time.time >= c.wakeTime && (c.waitFor == null || c.waitFor.done)) Step(c);
			coroutines.RemoveAll(c => c.done);
			iTween.Advance(dt);
			EndOfFrame();
		}

		/// <summary>Destroys every object (DontDestroyOnLoad ones too), clears invokes, tweens and coroutines; time goes back to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if ((object)go.transform.parent == null) Scene.Kill(go);
			objects.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			lock (later) later.Clear();
			iTween.tweens.Clear();
			Resources.cache.Clear();
			pendingLevel = null;
			Application.loadedLevelName = string.Empty;
			Application.OpenedURLs.Clear();
			Application.QuitRequested = false;
			lock (AudioSource.Played) AudioSource.Played.Clear();
			FB.IsInitialized = false;
			Time.elapsed = 0;
			Time.deltaTime = 0;
			FrameCount = 0;
		}

		/// <summary>Runs the action on the main thread at the start of the next frame (engine callbacks).</summary>
		internal static void Later(Action action) { lock (later) later.Add(action); }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); Scene.Kill(d.Key); }
			while (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Scene.LoadLevel(level);
			}
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static void Fire(Invocation inv)
		{
			int count = 0;
			while (inv.due <= Time.time && !inv.owner.destroyed && invokes.Contains(inv))
			{
				if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
				System.Reflection.MethodInfo m = Scene.FindMethod(inv.owner.GetType(), inv.method, false);
				if (m != null) Guard(() => Scene.Invoke(inv.owner, m, false, null));
				if (inv.rate <= 0 || ++count >= 10000) break;
			}
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner && match(c)) c.done = true;
		}

		static void Step(Coroutine c)
		{
			object current;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
				current = c.routine.Current;
			}
			catch (Exception e)
			{
				c.done = true;
				Debug.LogException(e);
				return;
			}
			c.wakeFrame = FrameCount + 1;
			c.wakeTime = 0;
			c.waitFor = null;
			if (current is WaitForSeconds) c.wakeTime = Time.time + ((WaitForSeconds)current).seconds;
			else if (current is Coroutine) c.waitFor = (Coroutine)current;
			else if (current is IEnumerator) c.waitFor = Start(c.owner, (IEnumerator)current, null);
		}
	}
}
