/*
 * A reward title whose weekday or weekend sprite follows the selected day rather than the current
 * day.
 */
using UnityEngine;

/// <summary> ポップアップのタイトルを制御するクラス </summary>
public class PopupTodaysRewardTitle : PopupTitle {

	protected override bool IsWeekday()
	{
		int day = TodaysMatchUIController.selectedDay;
		// Days 0–4 count as weekday; for example, selectedDay 4 gives the weekday sprite and 5 or
		// 6 give the weekend sprite.
		return day < 5 ;
	}
	
	
	protected override string GetSpriteNameWeekday()
	{
		return "league_popup_text_reward_weekday";
	}
	
	protected override string GetSpriteNameWeekend()
	{
		return "league_popup_text_reward_weekend";
	}
}
