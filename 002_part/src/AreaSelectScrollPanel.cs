/*
 * Slides this panel down after a delay, then hands off to the area select screen. Down arms the
 * motion, and Update waits out the countdown before moving the panel 20 units a frame. The clip
 * region is moved by the opposite amount so the visible area stays in place.
 */
using UnityEngine;

public class AreaSelectScrollPanel : ScrollPanel {
	/// <summary>
	/// Static, so every instance shares one countdown; Start resets it to two seconds.
	/// </summary>
	static float timer = 0;
	const float moveVerocity = 20f;
	const float timeToStartEffect = 2f;
	bool isMoving;

	void Start() {
		timer = timeToStartEffect;
	}

	void Update() {
		if(isMoving) {
			timer -= Time.deltaTime;
			if(timer < 0) {
				// This is checked before moving, so from -100 the panel goes to -180 and then
				// snaps back to -170. It then stops, rearms the timer and sends WhiteOutToNewArea.
				if(transform.localPosition.y < -170) {
					transform.localPosition = new Vector3(transform.localPosition.x, -170, transform.localPosition.z);
					uiPanel.clipRange = new Vector4(uiPanel.clipRange.x, 170, uiPanel.clipRange.z, uiPanel.clipRange.w);
					isMoving = false;
					timer = timeToStartEffect;
					GameObject.Find(SequenceList.ui_worldtour_area_select + "(Clone)").SendMessage("WhiteOutToNewArea");
				} else {
					float y = transform.localPosition.y - moveVerocity;
					transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
					uiPanel.clipRange = new Vector4(uiPanel.clipRange.x, -y, uiPanel.clipRange.z, uiPanel.clipRange.w);
				}
			}
		}
	}

	void Down() {
		isMoving = true;
	}
}
