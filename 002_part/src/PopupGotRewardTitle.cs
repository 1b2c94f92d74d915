/*
 * Supplies PopupTitle with the "got reward" title sprites: one for the weekday (today) case and
 * one for the weekend (this week) case.
 */
using UnityEngine;

/// <summary> ポップアップのタイトルを制御するクラス </summary>
public class PopupGotRewardTitle : PopupTitle {

	protected override string GetSpriteNameWeekday()
	{
		return "league_popup_text_getreward_today";
	}

	protected override string GetSpriteNameWeekend()
	{
		return "league_popup_text_getreward_thisweek";
	}
}
