// Stand-in for the iTween plug-in: moves position (or x/y/z), scale, rotation or a ValueTo number
// from where it is to the target over "time" after "delay" (linear; easeType is accepted but not
// applied), then sends "oncomplete" (with "oncompleteparams") to "oncompletetarget" or to the
// tweened object. ValueTo sends "onupdate"(value) to "onupdatetarget" every frame. ShakePosition
// ends where it started. Stop(obj) ends the object's tweens with no callback. Keys ignore case;
// ints and doubles count as floats. Advanced by PlayerLoop.Tick.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack,
		easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
	}

	/// <summary>
	/// These loop types are declared, but no looptype argument is ever read. Every tween here plays
	/// once, while iTween repeats for loop and pingPong.
	/// </summary>
	public enum LoopType { none, loop, pingPong }

	internal enum Kind { Move, Scale, Rotate, Value, Shake }

	internal class Tween
	{
		internal Kind kind;
		internal GameObject target;
		internal Dictionary<string, object> args;
		internal float delay, duration, elapsed;
		internal bool begun, local;
		internal Vector3 from, to;
	}

	internal static readonly List<Tween> tweens = new List<Tween>();

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Add(Kind.Move, target, args); }

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }

	public static void ScaleTo(GameObject target, Hashtable args) { Add(Kind.Scale, target, args); }

	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 original = target.transform.localScale;
		target.transform.localScale = Target(Lower(args), "scale", original);
		args = new Hashtable(args);
		foreach (string k in new[] { "scale", "x", "y", "z" }) foreach (object key in new ArrayList(args.Keys)) if (key.ToString().ToLowerInvariant() == k) args.Remove(key);
		args["scale"] = original;
		Add(Kind.Scale, target, args);
	}

	public static void RotateTo(GameObject target, Hashtable args) { Add(Kind.Rotate, target, args); }

	public static void ValueTo(GameObject target, Hashtable args) { Add(Kind.Value, target, args); }

	public static void ShakePosition(GameObject target, Hashtable args) { Add(Kind.Shake, target, args); }

	public static void Stop(GameObject target) { tweens.RemoveAll(t => t.target == (object)target); }

	public static void Stop() { tweens.Clear(); }

	static Dictionary<string, object> Lower(Hashtable args)
	{
		Dictionary<string, object> d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) d[e.Key.ToString()] = e.Value;
		return d;
	}

	static float Float(Dictionary<string, object> args, string key, float fallback)
	{
		object v;
		return args.TryGetValue(key, out v) && v != null ? Convert.ToSingle(v) : fallback;
	}

	// The target vector: a whole Vector3 (or a Transform's) under key, else x/y/z over current.
	static Vector3 Target(Dictionary<string, object> args, string key, Vector3 current)
	{
		object v;
		if (args.TryGetValue(key, out v))
		{
			if (v is Vector3) return (Vector3)v;
			if (v is Vector2) return (Vector2)v;
			if (v is Transform) return key == "scale" ? ((Transform)v).localScale : ((Transform)v).position;
		}
		return new Vector3(Float(args, "x", current.x), Float(args, "y", current.y), Float(args, "z", current.z));
	}

	static void Add(Kind kind, GameObject target, Hashtable args)
	{
		Dictionary<string, object> d = Lower(args);
		tweens.RemoveAll(t => t.target == (object)target && t.kind == kind);
		// Only time sets the duration here, and a speed argument is ignored. iTween instead
		// derives the time from speed and distance.
		tweens.Add(new Tween { kind = kind, target = target, args = d, delay = Float(d, "delay", 0f), duration = Float(d, "time", 1f), local = d.ContainsKey("islocal") && Convert.ToBoolean(d["islocal"]) });
	}

	static Vector3 Read(Tween t)
	{
		Transform tr = t.target.transform;
		switch (t.kind)
		{
			case Kind.Move: case Kind.Shake: return t.local ? tr.localPosition : tr.position;
			case Kind.Scale: return tr.localScale;
			case Kind.Rotate: return t.local ? tr.localEulerAngles : tr.eulerAngles;
			// ValueTo here handles only single numbers. A Vector3, Color or Rect under from or to
			// makes Convert.ToSingle throw, so Advance logs the exception and drops the tween.
			// iTween tweens those types.
			default: return new Vector3(Float(t.args, "from", 0f), 0, 0);
		}
	}

	static void Write(Tween t, Vector3 v)
	{
		Transform tr = t.target.transform;
		switch (t.kind)
		{
			case Kind.Move: case Kind.Shake: if (t.local) tr.localPosition = v; else tr.position = v; break;
			case Kind.Scale: tr.localScale = v; break;
			case Kind.Rotate: if (t.local) tr.localEulerAngles = v; else tr.eulerAngles = v; break;
			default: Send(t, "onupdate", "onupdatetarget", v.x, true); break;
		}
	}

	static void Send(Tween t, string methodKey, string targetKey, object value, bool hasValue)
	{
		object method, to;
		if (!t.args.TryGetValue(methodKey, out method) || method == null) return;
		t.args.TryGetValue(targetKey, out to);
		GameObject receiver = to is Component ? ((Component)to).gameObject : to as GameObject;
		if ((object)receiver == null) receiver = t.target;
		if (!receiver) return;
		if (hasValue) receiver.SendMessage(method.ToString(), value);
		else receiver.SendMessage(method.ToString());
	}

	internal static void Advance(float dt)
	{
		foreach (Tween t in tweens.ToArray())
		{
			if (!tweens.Contains(t)) continue;
			if (!t.target) { tweens.Remove(t); continue; }
			if (!t.target.activeInHierarchy) continue;
			float step = dt;
			if (t.delay > 0) { t.delay -= dt; if (t.delay > 0) continue; step = -t.delay; }
			try
			{
				if (!t.begun)
				{
					// No onstart message is sent when a tween begins, unlike iTween. Also,
					// onupdate goes out only for ValueTo here, while iTween sends it for every
					// tween type.
					t.begun = true;
					t.from = Read(t);
					if (t.kind == Kind.Value) t.to = new Vector3(Float(t.args, "to", 0f), 0, 0);
					else if (t.kind == Kind.Shake) t.to = Target(t.args, "amount", Vector3.zero);
					else t.to = Target(t.args, t.kind == Kind.Move ? "position" : t.kind == Kind.Scale ? "scale" : "rotation", t.from);
				}
				t.elapsed += step;
				float p = t.duration <= 0 ? 1f : Mathf.Clamp01(t.elapsed / t.duration);
				if (t.kind == Kind.Shake)
				{
					Vector3 a = t.to * (1f - p);
					Write(t, p >= 1f ? t.from : t.from + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z)));
				}
				else Write(t, t.from + (t.to - t.from) * p);
				if (p < 1f) continue;
				tweens.Remove(t);
				object ps;
				Send(t, "oncomplete", "oncompletetarget", t.args.TryGetValue("oncompleteparams", out ps) ? ps : null, ps != null);
			}
			catch (Exception e)
			{
				tweens.Remove(t);
				UnityEngine.Debug.LogException(e);
			}
		}
	}
}
