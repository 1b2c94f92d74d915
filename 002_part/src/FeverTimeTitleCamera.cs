/*
 * Forwards ScaleUp, Rise and EffectSkip from the fever title root to its child UICamera/Title
 * object.
 */
using UnityEngine;

public class FeverTimeTitleCamera : MonoBehaviour {
	private GameObject title;

	void Awake() {
		title = transform.Find("UICamera").transform.Find("Title").gameObject;
	}

	void ScaleUp() {
		title.SendMessage("ScaleUp");
	}
	
	void Rise() {
		title.SendMessage("Rise");
	}
	
	void EffectSkip() {
		title.SendMessage("EffectSkip");
	}
}
