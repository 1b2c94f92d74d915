/*
 * Picks the league title sprite for the selected day, then scales the transform to that sprite's
 * inner size.
 */
using UnityEngine;

public class LeagueTodaysMatchTitleText : MonoBehaviour {

	void UpdateTitle() {
		UISprite title = GetComponent<UISprite>();
		int dayOfWeek = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		int selectedDay = TodaysMatchUIController.selectedDay;
		int rank = LDBManager.Instance.GetTable<LdbLeagueInfo>().My_friday_rank;
		// When both days are above 4, a weekend sprite is used, with -01 for a rank under 9.
		// Otherwise a selected day before, after or equal to today picks rireki, yotei or weekday;
		// for example, selected 2 with today 3 gives rireki.
		title.spriteName = (((selectedDay > 4) && (dayOfWeek > 4)) ? ((rank < 9) ? "text_title_league_weekend-01" : "text_title_league_weekend-02") : ((selectedDay < dayOfWeek ? "text_title_league_rireki" : (selectedDay > dayOfWeek ? "text_title_league_yotei" : "text_title_league_weekday"))));

		float width = title.GetAtlasSprite().inner.width;
		float height = title.GetAtlasSprite().inner.height;
		transform.localScale = new Vector3(width, height, 1);
	}
}
