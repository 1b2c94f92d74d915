/*
 * Picks the button's text sprite from the grade: PRIMARY (0) gives suffix 01, SUPER (3) gives 04.
 */
using UnityEngine;

public class GradeButtonSprite : MonoBehaviour {

	void SetSprite( ItemCollectEventTop.Grade grade ) {
		string spriteName = "event_top_btn_text_item-collect_0" + ( ( (int)grade ) + 1 ).ToString();	// 現状ハードコーディング
		UISprite buttonSprite = GetComponent< UISprite >();
		buttonSprite.spriteName = spriteName;
	}
}
