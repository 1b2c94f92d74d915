/*
 * Sets the sprite for param 1 or 6, then scales the object to the sprite's inner pixel size. For 6
 * the size is reduced to 80% and the object is raised by 30.
 */
using UnityEngine;

public class RewardSprite : MonoBehaviour {
	
	private void SetSprite(int param) {
		UISprite spr = GetComponent<UISprite>();
		float mul = 1f;
		if (param == 1) {
			spr.spriteName = "image_goldenball_XL";
		} else if (param == 6) {
			spr.spriteName = "ticket_gacha";
			mul = 0.8f;
			transform.localPosition = new Vector3(0, 30, 0);
		}
		float w = spr.GetAtlasSprite().inner.width;
		float h = spr.GetAtlasSprite().inner.height;
		transform.localScale = new Vector3(w, h, 1f) * mul;
	}	
}
