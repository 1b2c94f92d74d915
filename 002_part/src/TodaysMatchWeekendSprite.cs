/*
 * At Start, scales the sprite to 60% of its atlas size, so 200 by 50 becomes 120 by 30.
 */
using UnityEngine;

public class TodaysMatchWeekendSprite : MonoBehaviour {
	private void Start() {
		SetScale();
	}

	private void SetScale() {
		UISprite title = GetComponent <UISprite> ();
		float width = title.GetAtlasSprite().inner.width;
		float height = title.GetAtlasSprite().inner.height;
		transform.localScale = new Vector3 (width, height, 1f) * 0.6f;
	}
}
