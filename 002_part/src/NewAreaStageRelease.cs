/*
 * Plays a sparkle effect on a banner being released. Each Release method sets the tween's start
 * point, high or middle, ending at zero, and then activates the effect. Reset only hides it, while
 * StopEffect also rewinds the tween.
 */
using UnityEngine;

public class NewAreaStageRelease : MonoBehaviour {

	GameObject kirakiraEffect;

	void Awake() {
		kirakiraEffect = transform.FindChild("NewAreaStageRelease").FindChild("Kirakira").gameObject;
		kirakiraEffect.SetActive(false);
	}

	public void ReleaseHighBanner() {
		TweenPosition tweenPos = kirakiraEffect.GetComponent<TweenPosition>();
		tweenPos.from = new Vector3(0.0f,0.1f,3.0f);
		tweenPos.to = Vector3.zero;
		PlayEffect();
	}

	public void ReleaseMiddleBanner() {
		TweenPosition tweenPos = kirakiraEffect.GetComponent<TweenPosition>();
		tweenPos.from = new Vector3(0.0f,-0.4f,3.0f);
		tweenPos.to = Vector3.zero;
		PlayEffect();
	}

	public void Reset() {
		kirakiraEffect.SetActive(false);
	}

	void PlayEffect() {
		kirakiraEffect.SetActive(true);
	}

	void StopEffect() {
		kirakiraEffect.GetComponent<TweenPosition>().Reset();
		kirakiraEffect.SetActive(false);
	}
}
