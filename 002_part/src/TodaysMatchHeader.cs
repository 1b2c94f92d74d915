/*
 * On start, tells the title sprite to pick its image and the right line to reposition, both by
 * SendMessage to children cached in Awake.
 */
using UnityEngine;

public class TodaysMatchHeader : MonoBehaviour {
	GameObject text;
	GameObject line;

	void Awake() {
		text = transform.FindChild("TitleSprite").gameObject;
		line = transform.FindChild("Lines").FindChild("RightLine").gameObject;
	}

	// Use this for initialization
	void Start () {
		UpdateHeader();
	}
	
	void UpdateHeader() {
		text.SendMessage("UpdateTitle");
		line.SendMessage("UpdatePosition");
	}
}
