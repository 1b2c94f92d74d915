/*
 * Refreshes the header by sending UpdateTitle to TitleSprite and UpdatePosition to
 * Lines/RightLine, at Start and whenever UpdateHeader is received.
 */
using UnityEngine;

public class TodaysMatchLeagueHeader : MonoBehaviour {
	private GameObject text;
	private GameObject line;

	private void Awake() {
		text = transform.Find("TitleSprite").gameObject;
		line = transform.Find("Lines").Find("RightLine").gameObject;
	}

	private void Start() {
		UpdateHeader();
	}

	private void UpdateHeader() {
		text.SendMessage("UpdateTitle");
		line.SendMessage("UpdatePosition");
	}
}
