/*
 * Animates a bonus title with one TweenPosition, reused for three stages. SlideIn triggers
 * ShowPrize when it ends, and Rise triggers TitleGoOut. Both callbacks go to whatever
 * eventReceiver the manager set. GoOut clears the receiver so the chain stops there.
 */
using UnityEngine;

public class BonusTitle : MonoBehaviour {
	private TweenPosition tweenPosition;

	void Awake() {
		tweenPosition = GetComponent<TweenPosition>();
	}

	void SlideIn() {
		tweenPosition.from = new Vector3(600f, 0, 0);
		tweenPosition.to = Vector3.zero;
		// The tween calls this method name on its eventReceiver when it finishes, which is how the
		// manager learns that the slide-in is done.
		tweenPosition.callWhenFinished = "ShowPrize";
		tweenPosition.delay = 0;
		tweenPosition.duration = 0.3f;
		tweenPosition.method = UITweener.Method.EaseOut;
		tweenPosition.Reset();
		tweenPosition.enabled = true;
	}
	
	void Rise() {
		tweenPosition.delay = 0.2f;
		tweenPosition.duration = 0.5f;
		tweenPosition.from = new Vector3(0f, 0, 0);
		tweenPosition.to = new Vector3(0f, 300f, 0);
		// This is the manager's next step. The manager also sets the receiver again after sending
		// Rise.
		tweenPosition.callWhenFinished = "TitleGoOut";
		tweenPosition.method = UITweener.Method.EaseOut;
		// Enables the tween again, since it disables itself after SlideIn.
		tweenPosition.Reset();
		tweenPosition.enabled = true;
	}
	
	void GoOut() {
		tweenPosition.delay = 0.2f;
		tweenPosition.duration = 0.5f;
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = new Vector3(0f, 700, 0);
		tweenPosition.method = UITweener.Method.EaseOut;
		// With no receiver, the leftover callWhenFinished name from Rise is never called.
		tweenPosition.eventReceiver = null;
		tweenPosition.Reset();
		tweenPosition.enabled = true;
	}
}
