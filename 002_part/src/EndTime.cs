/*
 * Shows a time string in red in the child Value label; Awake must run before SetTime.
 */
using UnityEngine;

public class EndTime : MonoBehaviour {

	UILabel label;

	void Awake () {
		label = gameObject.transform.FindChild("Value").gameObject.GetComponent<UILabel>();
	}

	void SetTime(string time) {
		label.text = "[FF0000]" + time;
	}
}
