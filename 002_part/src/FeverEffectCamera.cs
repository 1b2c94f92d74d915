/*
 * Moves the sparkle child of a fever effect camera. Start runs ScaleUp, which brings the sparkle
 * in along z. Rise carries it to destinationPosition, and EffectSkip jumps to that end state. Rise
 * and EffectSkip are the messages FeverTimeTitle sends to its effect camera.
 */
using UnityEngine;

public class FeverEffectCamera : MonoBehaviour {
	private GameObject kirakiraEffect;
	private Vector3 destinationPosition = new Vector3(0f, 0.075f, 0.25f);

	void Awake() {
		kirakiraEffect = transform.Find( "Kirakira" ).gameObject;
	}
	
	void Start() {
		ScaleUp();			
	}
	
	public void ScaleUp() {
		TweenPosition tweenPosition = kirakiraEffect.GetComponent<TweenPosition>();
		tweenPosition.delay = 1f;
		tweenPosition.duration = 0.6f;
		tweenPosition.from = new Vector3(0f, 0f, 2f);
		tweenPosition.to = new Vector3(0f, 0f, 0.25f);
		// The move starts after 1 s and takes 0.6 s, from z 2 to z 0.25, with no Reset call.
		tweenPosition.enabled = true;
	}
	
	public void Rise() {
		TweenPosition tweenPosition = kirakiraEffect.GetComponent<TweenPosition>();
		// The camera itself is first moved to the sparkle's last target, in world space, and that
		// same point becomes the start of the sparkle's next move.
		transform.position = tweenPosition.to;
		tweenPosition.delay = 0.5f;
		tweenPosition.duration = 1f;
		tweenPosition.from = transform.position;
		tweenPosition.to = destinationPosition;
		tweenPosition.Reset();
		tweenPosition.enabled = true;
	}
	
	public void EffectSkip() {
		TweenPosition tweenPosition = kirakiraEffect.GetComponent<TweenPosition>();
		tweenPosition.enabled = false;
		tweenPosition.enabled = false;
		// The sparkle is put at Rise's end point, and the camera at z 0.25, matching ScaleUp's
		// target.
		kirakiraEffect.transform.localScale = Vector3.one;
		kirakiraEffect.transform.localPosition = destinationPosition;
		transform.localPosition = new Vector3(0f, 0f, 0.25f);
	}
}
