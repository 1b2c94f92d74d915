/*
 * Plays the fever time title. On Awake it creates its own effect camera and starts it. After a
 * delay it scales the title up, and the scale tween's callback starts Rise. Rise lifts the title
 * and the camera sparkle and then calls FinishEffect on the ui_fever_time instance. EffectSkip
 * jumps to the end pose and adds the comment. The effect camera belongs to this title and is
 * destroyed with it.
 */
using UnityEngine;

public class FeverTimeTitle : MonoBehaviour {
	public GameObject effectCameraPrefab;
	private GameObject effectCamera;
	public GameObject commentPrefab;
	private GameObject comment;
	private TweenScale tweenScale;
	private TweenPosition tweenPosition;
	
	public const float scaleUpDelay = 1f;
	public const float seDelay = 1f;
	
	private Vector3 destinationPosition = new Vector3(0, 245, -1);
	
	virtual protected void Awake() {
		tweenScale = GetComponent<TweenScale>();
		tweenPosition = GetComponent<TweenPosition>();
		// The camera is spawned in Awake, so it already exists when Rise or EffectSkip sends it
		// messages.
		SetEffectCamera();
	}
	
	void Start() {
		ScaleUp();
	}
	
	void SetEffectCamera() {
		effectCamera = Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		effectCamera.SendMessage("ScaleUp");
	}

	void ScaleUp() {
		tweenScale.delay = scaleUpDelay;
		tweenScale.duration = 0.3f;
		tweenScale.eventReceiver = gameObject;
		// The scale tween's own from and to values are not set here, so they come from the
		// component.
		tweenScale.callWhenFinished = "Rise";
		tweenScale.Reset();
		tweenScale.enabled = true;
	}
	
	void Rise() {
		tweenPosition.delay = 0.5f;
		tweenPosition.duration = 1f;
		tweenPosition.from = new Vector3(0.0f, 0f, -1f);
		tweenPosition.to = destinationPosition;
		// The end callback goes to an object found by its instance name, not to this title. If no
		// such object is found, the receiver is null.
		tweenPosition.eventReceiver = GameObject.Find("ui_fever_time(Clone)");
		tweenPosition.callWhenFinished = "FinishEffect";
		tweenPosition.Reset();
		tweenPosition.enabled = true;
		
		effectCamera.SendMessage("Rise");
	}
	
	void ShowComment() {
		comment = Instantiate(commentPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		comment.transform.parent = transform;
		comment.transform.localPosition = new Vector3(0f, -400f, 0f);
		comment.transform.localScale = Vector3.one;
		
		UILabel label = comment.GetComponentInChildren<UILabel>();
		if (label != null) {
			LdbEventCollection table_eventcollection = LDBManager.Instance.GetTable<LdbEventCollection>();
			// The label's existing text acts as the format pattern, with the event item name as
			// argument {0}. A pattern with no placeholder stays unchanged.
			label.text = string.Format(label.text, table_eventcollection.item_name);
		}
	}
	
	void EffectSkip() {
		tweenPosition.enabled = false;
		tweenScale.enabled = false;
		transform.localScale = Vector3.one;
		transform.localPosition = destinationPosition;
		// A fresh camera is made only if none exists, so the skip message always has a receiver.
		if (effectCamera == null) {
			effectCamera = Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}
		effectCamera.SendMessage("EffectSkip");
		ShowComment();
	}
	
	private void OnDestroy() {
		// This ties the camera's lifetime to the title, so the instantiated camera is not left
		// behind in the scene.
		Destroy(effectCamera);
	}
}
