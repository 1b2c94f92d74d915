using UnityEngine;

/// <summary>
/// Switches a stage status badge between its New and Clear sprites, and each Show method enables
/// one and disables the other. Awake fills icons, which is indexed by the NEW and CLEAR constants.
/// </summary>
public class Status : MonoBehaviour {
	UISprite[] icons = new UISprite[2];

	const int NEW = 0;
	const int CLEAR = 1;

	void Awake () {
		icons[NEW] = gameObject.transform.FindChild("New").gameObject.GetComponent<UISprite>();
		icons[CLEAR] = gameObject.transform.FindChild("Clear").gameObject.GetComponent<UISprite>();
	}

	public void ShowClearIcon() {
		icons[NEW].enabled = false;
		icons[CLEAR].enabled = true;
	}

	public void ShowNewIcon() {
		icons[NEW].enabled = true;
		icons[CLEAR].enabled = false;
	}
}
