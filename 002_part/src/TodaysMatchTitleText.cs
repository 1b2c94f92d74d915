/*
 * Chooses the header title sprite from today, the selected day and Updown_status, then scales it
 * to the sprite's size.
 */
using UnityEngine;

public class TodaysMatchTitleText : MonoBehaviour {
	private void UpdateTitle() {
		UISprite title = GetComponent <UISprite> ();
		int dayOfWeek = LDBManager.Instance.GetTable <LdbLeagueInfo> ().Dayofweek;
		int selectedDay = TodaysMatchUIController.selectedDay;
		int updown_status = LDBManager.Instance.GetTable <LdbLeagueInfo> ().Updown_status;

		// Weekend sprites apply only when both days are above 4. Otherwise an earlier day gives
		// rireki, a later day gives yotei and the same day gives weekday; for example, today 5 and
		// selected 2 gives rireki.
		if (selectedDay <= 4 || dayOfWeek <= 4) {
			if (selectedDay < dayOfWeek) {
				title.spriteName = "text_title_league_rireki";
			} else if (selectedDay > dayOfWeek) {
				title.spriteName = "text_title_league_yotei";
			} else {
				title.spriteName = "text_title_league_weekday";
			}
		} else {
			if (updown_status == 1) {
				title.spriteName = "text_title_league_weekend-01";
			} else {
				title.spriteName = "text_title_league_weekend-02";
			}
		}

		float width = title.GetAtlasSprite().inner.width;
		float height = title.GetAtlasSprite().inner.height;
		transform.localScale = new Vector3(width, height, 1f);
	}
}
