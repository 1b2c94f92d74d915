/*
 * Moves the sparkle child of the bonus effect camera with its TweenPosition. ScaleUp pins the
 * sparkle in place after a delay. Rise then lifts it from wherever ScaleUp left it, and SkipEffect
 * jumps straight to Rise's end point.
 */
using UnityEngine;

public class BonusEffectCamera : MonoBehaviour {
	private GameObject kirakiraEffect;
	
	void Awake() {
		kirakiraEffect = transform.Find( "Kirakira" ).gameObject;
	}
	
	public void ScaleUp() {
		TweenPosition tweenPosition = kirakiraEffect.GetComponent<TweenPosition>();
		tweenPosition.delay = 0.3f;
		// With zero duration and from equal to to, the tween only snaps the sparkle to (0, 0, 0.5)
		// after its 0.3 s delay.
		tweenPosition.duration = 0;
		tweenPosition.from = tweenPosition.to = new Vector3(0f, 0f, 0.5f);
		tweenPosition.enabled = true;
	}
	
	public void Rise() {
		TweenPosition tweenPosition = kirakiraEffect.GetComponent<TweenPosition>();
		tweenPosition.delay = 0.2f;
		tweenPosition.duration = 0.5f;
		// Rise starts where the previous tween ended. After ScaleUp this gives a lift from (0, 0,
		// 0.5) to (0, 0.165, 0.5).
		tweenPosition.from = tweenPosition.to;
		tweenPosition.to = new Vector3(tweenPosition.to.x, 0.165f, tweenPosition.to.z);
		tweenPosition.method = UITweener.Method.EaseOut;
		tweenPosition.Reset();
		tweenPosition.enabled = true;
	}
	
	public void SkipEffect() {
		TweenPosition tweenPosition = kirakiraEffect.GetComponent<TweenPosition>();
		tweenPosition.enabled = false;
		// This is the same end point Rise reaches after ScaleUp.
		kirakiraEffect.transform.localPosition = new Vector3(0f, 0.165f, 0.5f);
	}
}
