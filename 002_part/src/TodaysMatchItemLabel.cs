/*
 * Picks the reward label sprite for a selected day and sizes it to that sprite.
 */
using UnityEngine;

public class TodaysMatchItemLabel : MonoBehaviour {
	private void UpdateLabel(int selectedDay) {
		int dayOfWeek = LDBManager.Instance.GetTable <LdbLeagueInfo> ().Dayofweek;
		UISprite label = GetComponent <UISprite> ();

		// The checks run in order, so today takes priority even on a weekend; with today 2, day 5
		// gives text_02, day 1 gives text_03 and day 3 gives text_04.
		if (selectedDay == dayOfWeek) {
			label.spriteName = "league_rewardspanel_text_01";
		} else if (selectedDay > 4) {
			label.spriteName = "league_rewardspanel_text_02";
		} else if (selectedDay < dayOfWeek) {
			label.spriteName = "league_rewardspanel_text_03";
		} else if (selectedDay > dayOfWeek) {
			label.spriteName = "league_rewardspanel_text_04";
		}

		float width = label.GetAtlasSprite ().inner.width;
		float height = label.GetAtlasSprite ().inner.height;
		transform.localScale = new Vector3 (width, height, 1f);
	}
}
