// Stand-in for the iTween animation library (and its iT key-name helper): each tween is an iTween component on its target that moves, scales,
// rotates, punches or turns it (or sends a value to "onupdate") over the engine's frames, then sends "oncomplete".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuint, easeOutQuint, easeInOutQuint, easeInExpo, easeOutExpo, easeInOutSine, easeOutBounce, easeOutBack, easeOutElastic }
	public enum LoopType { none, loop, pingPong }

	enum Kind { MoveTo, MoveFrom, ScaleTo, ScaleFrom, RotateTo, RotateBy, ValueTo, PunchPosition, PunchScale, LookTo }

	Kind kind;
	Dictionary<string, object> args;
	float time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	bool isLocal, realTime, begun, paused, stopped, forward = true;
	Vector3 from, to;
	Quaternion rotFrom, rotTo;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		// An odd trailing argument is dropped silently here, while iTween logs an error and
		// returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveFrom); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleFrom); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateTo); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ValueTo); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchPosition); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchScale); }
	public static void LookTo(GameObject target, Hashtable args) { Launch(target, args, Kind.LookTo); }

	public static void Stop(GameObject target) { Stop(target, null); }
	public static void Stop(GameObject target, string type)
	{
		foreach (var t in target.GetComponents<iTween>())
			if (type == null || t.Type == type) t.Finish();
	}
	public static void Pause(GameObject target) { foreach (var t in target.GetComponents<iTween>()) t.paused = true; }
	public static void Resume(GameObject target) { foreach (var t in target.GetComponents<iTween>()) t.paused = false; }

	string Type
	{
		get
		{
			switch (kind)
			{
				case Kind.MoveTo: case Kind.MoveFrom: return "move";
				case Kind.ScaleTo: case Kind.ScaleFrom: return "scale";
				case Kind.RotateTo: case Kind.RotateBy: return "rotate";
				case Kind.ValueTo: return "value";
				case Kind.LookTo: return "look";
				default: return "punch";
			}
		}
	}

	static void Launch(GameObject target, Hashtable table, Kind kind)
	{
		var args = new Dictionary<string, object>();
		foreach (DictionaryEntry e in table) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		// a new tween of a property stops the older one that drives the same property
		if (tween.Type != "value")
			foreach (var old in target.GetComponents<iTween>())
				if (old != tween && old.Type == tween.Type) old.Finish();
		tween.time = Num(args, "time", 1f);
		tween.delay = Num(args, "delay", 0f);
		tween.isLocal = args.TryGetValue("islocal", out var l) && Convert.ToBoolean(l);
		tween.realTime = args.TryGetValue("ignoretimescale", out var r) && Convert.ToBoolean(r);
		tween.loop = args.TryGetValue("looptype", out var lt) ? ParseEnum(lt, LoopType.none) : LoopType.none;
		// An easetype that does not parse falls back to linear here. iTween instead warns and uses
		// its default, easeOutExpo, which this stub applies only when no easetype is given.
		tween.ease = args.TryGetValue("easetype", out var et) ? ParseEnum(et, EaseType.linear) : EaseType.easeOutExpo;
		// the From tweens put the target at the given values at once and go back from there
		if (kind == Kind.MoveFrom || kind == Kind.ScaleFrom) { tween.Begin(); tween.Apply(0f); }
	}

	static float Num(Dictionary<string, object> a, string key, float fallback)
	{
		return a.TryGetValue(key, out var v) && v != null ? Convert.ToSingle(v) : fallback;
	}

	static T ParseEnum<T>(object v, T fallback) where T : struct
	{
		if (v is T t) return t;
		return v != null && Enum.TryParse(v.ToString(), true, out T parsed) ? parsed : fallback;
	}

	Vector3 Given(Vector3 current, string vectorKey)
	{
		if (vectorKey != null && args.TryGetValue(vectorKey, out var v))
			current = v is Transform tr ? (isLocal ? tr.localPosition : tr.position) : (Vector3)v;
		current.x = Num(args, "x", current.x);
		current.y = Num(args, "y", current.y);
		current.z = Num(args, "z", current.z);
		return current;
	}

	void Begin()
	{
		begun = true;
		var tr = transform;
		switch (kind)
		{
			case Kind.MoveTo: from = Pos; to = Given(from, "position"); break;
			case Kind.MoveFrom: to = Pos; from = Given(to, "position"); break;
			case Kind.ScaleTo: from = tr.localScale; to = Given(from, "scale"); break;
			case Kind.ScaleFrom: to = tr.localScale; from = Given(to, "scale"); break;
			case Kind.RotateTo:
				from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
				to = Given(from, null);
				to = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
				break;
			case Kind.RotateBy:
				from = tr.localEulerAngles;
				to = from + Given(Vector3.zero, null) * 360f;
				break;
			// ValueTo tweens only a single number here, read with Convert.ToSingle, which throws
			// for a Vector3 or Color. iTween also tweens Vector2, Vector3, Color and Rect values.
			case Kind.ValueTo: from = new Vector3(Num(args, "from", 0f), 0f, 0f); to = new Vector3(Num(args, "to", 0f), 0f, 0f); break;
			case Kind.PunchPosition: from = tr.localPosition; to = Given(Vector3.zero, null); break;
			case Kind.PunchScale: from = tr.localScale; to = Given(Vector3.zero, null); break;
			case Kind.LookTo:
				rotFrom = tr.rotation;
				args.TryGetValue("looktarget", out var target);
				var point = target is Transform t ? t.position : (Vector3)target;
				rotTo = Quaternion.LookRotation(point - tr.position);
				break;
		}
	}

	Vector3 Pos
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set { if (isLocal) transform.localPosition = value; else transform.position = value; }
	}

	static float Turn(float a, float b) { return ((b - a) % 360f + 540f) % 360f - 180f; }

	void Apply(float p)
	{
		float e = Ease(ease, p);
		Vector3 v = from + (to - from) * e;
		var tr = transform;
		switch (kind)
		{
			case Kind.MoveTo: case Kind.MoveFrom: Pos = v; break;
			case Kind.ScaleTo: case Kind.ScaleFrom: tr.localScale = v; break;
			case Kind.RotateTo: if (isLocal) tr.localEulerAngles = v; else tr.eulerAngles = v; break;
			case Kind.RotateBy: tr.localEulerAngles = v; break;
			case Kind.ValueTo: Send("onupdate", "onupdatetarget", v.x, true); break;
			case Kind.PunchPosition: tr.localPosition = from + to * Punch(p); break;
			case Kind.PunchScale: tr.localScale = from + to * Punch(p); break;
			case Kind.LookTo: tr.rotation = Quaternion.Slerp(rotFrom, rotTo, e); break;
		}
	}

	// a shake that dies away and is back at rest at the end
	static float Punch(float p) { return p >= 1f ? 0f : Mathf.Sin(p * Mathf.PI * 6f) * (1f - p); }

	void Send(string methodKey, string targetKey, object value, bool hasValue)
	{
		if (!args.TryGetValue(methodKey, out var m) || m == null) return;
		var receiver = args.TryGetValue(targetKey, out var t) && t is GameObject go ? go : gameObject;
		if (receiver == null) return;
		if (hasValue) receiver.SendMessage(m.ToString(), value, SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(m.ToString(), SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		if (stopped || paused) return;
		float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
		if (!begun) Begin();
		elapsed += dt;
		if (time > 0f && elapsed < time) { Apply(forward ? elapsed / time : 1f - elapsed / time); return; }
		switch (loop)
		{
			case LoopType.loop: Apply(1f); elapsed = 0f; Apply(0f); break;
			case LoopType.pingPong: Apply(forward ? 1f : 0f); forward = !forward; elapsed = 0f; break;
			default:
				Apply(1f);
				Finish();
				// Any oncompleteparams is ignored and the message goes out with no argument,
				// whereas iTween passes that value to the oncomplete method.
				Send("oncomplete", "oncompletetarget", null, false);
				break;
		}
	}

	void Finish()
	{
		if (stopped) return;
		stopped = true;
		Destroy(this);
	}

	static float Ease(EaseType type, float p)
	{
		switch (type)
		{
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return 1f - (1f - p) * (1f - p);
			case EaseType.easeInOutQuad: return InOut(p, 2);
			case EaseType.easeInCubic: return p * p * p;
			case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - p, 3f);
			case EaseType.easeInOutCubic: return InOut(p, 3);
			case EaseType.easeInQuint: return Mathf.Pow(p, 5f);
			case EaseType.easeOutQuint: return 1f - Mathf.Pow(1f - p, 5f);
			case EaseType.easeInOutQuint: return InOut(p, 5);
			case EaseType.easeInExpo: return p <= 0f ? 0f : Mathf.Pow(2f, 10f * (p - 1f));
			case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
			case EaseType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(Mathf.PI * p);
			case EaseType.easeOutBack: { float q = p - 1f; return 1f + q * q * (2.70158f * q + 1.70158f); }
			case EaseType.easeOutElastic: return p <= 0f || p >= 1f ? p : Mathf.Pow(2f, -10f * p) * Mathf.Sin((p - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
			case EaseType.easeOutBounce:
				if (p < 1f / 2.75f) return 7.5625f * p * p;
				if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
				if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
				p -= 2.625f / 2.75f; return 7.5625f * p * p + 0.984375f;
			default: return p;
		}
	}

	static float InOut(float p, int power)
	{
		return p < 0.5f ? Mathf.Pow(2f * p, power) / 2f : 1f - Mathf.Pow(2f * (1f - p), power) / 2f;
	}
}

// the iTween family's key-name helper: the argument names of each call as constants
public static class iT
{
	public static class MoveFrom { public const string time = "time", x = "x"; }
	public static class RotateBy { public const string time = "time", z = "z", easetype = "easetype", looptype = "looptype"; }
	public static class RotateTo { public const string time = "time", z = "z"; }
	public static class ScaleFrom { public const string time = "time", x = "x", y = "y", z = "z", islocal = "islocal", easetype = "easetype"; }
	public static class ScaleTo { public const string time = "time", x = "x", y = "y", easetype = "easetype", looptype = "looptype"; }
	public static class ValueTo { public const string time = "time", from = "from", to = "to", onupdate = "onupdate", onupdatetarget = "onupdatetarget", looptype = "looptype"; }
}
