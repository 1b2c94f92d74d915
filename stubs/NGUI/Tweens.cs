// Stand-in for the NGUI toolkit: tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor), SpringPanel, SpringPosition, IgnoreTimeScale; they run over the engine's frames.
using UnityEngine;

// Gives the frame's time step that does not stop when Time.timeScale does.
public class IgnoreTimeScale : MonoBehaviour
{
	protected float UpdateRealTimeDelta() { return Time.unscaledDeltaTime; }
}

// Runs from 0 to 1 over duration seconds after delay, sampling its target each frame; at the end calls onFinished,
// sends callWhenFinished to eventReceiver, and turns itself off.
public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	[System.NonSerialized] float mElapsed;

	void Update()
	{
		mElapsed += ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		float t = mElapsed - delay;
		if (t < 0f) return;
		float factor = duration > 0f ? Mathf.Clamp01(t / duration) : 1f;
		Sample(factor);
		if (factor < 1f) return;
		enabled = false;
		if (onFinished != null) onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	// back to the start (the delay runs again)
	public void Reset()
	{
		mElapsed = 0f;
		Sample(0f);
	}

	protected void Sample(float factor)
	{
		float f = factor;
		if (method == Method.EaseIn) f = 1f - Mathf.Cos(factor * Mathf.PI * 0.5f);
		else if (method == Method.EaseOut) f = Mathf.Sin(factor * Mathf.PI * 0.5f);
		else if (method == Method.EaseInOut) f = 0.5f - 0.5f * Mathf.Cos(factor * Mathf.PI);
		OnUpdate(f);
	}

	protected abstract void OnUpdate(float factor);

	// the tween of type T on go (added when missing), started afresh; a zero duration sets the end value now and finishes on the next frame
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.delay = 0f;
		comp.onFinished = null;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.mElapsed = 0f;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f) comp.Sample(1f);
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f) comp.Sample(1f);
		return comp;
	}
}

// Tweens the alpha of the panel on its object, or else of its widget (its own or the first below it).
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			var p = GetComponent<UIPanel>();
			if (p != null) return p.alpha;
			var w = Widget(gameObject);
			return w != null ? w.alpha : 0f;
		}
		set
		{
			var p = GetComponent<UIPanel>();
			if (p != null) { p.alpha = value; return; }
			var w = Widget(gameObject);
			if (w != null) w.alpha = value;
		}
	}

	internal static UIWidget Widget(GameObject go) { return go.GetComponent<UIWidget>() ?? go.GetComponentInChildren<UIWidget>(); }

	protected override void OnUpdate(float f) { alpha = Mathf.Lerp(from, to, f); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f) comp.Sample(1f);
		return comp;
	}
}

// Tweens the colour of the widget on its object (its own or the first below it).
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color
	{
		get { var w = TweenAlpha.Widget(gameObject); return w != null ? w.color : Color.black; }
		set { var w = TweenAlpha.Widget(gameObject); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float f) { color = Color.Lerp(from, to, f); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		var comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f) comp.Sample(1f);
		return comp;
	}
}

// Springs a panel's position to target (the clip area stays where it is on screen), then turns off and calls onFinished.
public class SpringPanel : IgnoreTimeScale
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Spring(before, target, strength, UpdateRealTimeDelta());
		bool done = (target - after).magnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		var panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}

	// a step towards to that closes 1 - e^(-strength dt) of the gap
	internal static Vector3 Spring(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, 1f - (float)System.Math.Exp(-strength * deltaTime));
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

// Springs an object's position to target, then turns off.
public class SpringPosition : IgnoreTimeScale
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 after = SpringPanel.Spring(transform.localPosition, target, strength, UpdateRealTimeDelta());
		if ((target - after).magnitude < 0.01f) { after = target; enabled = false; }
		transform.localPosition = after;
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
