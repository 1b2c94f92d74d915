using UnityEngine;

/// <summary>
/// ポップアップ画面のタイトル
/// </summary>
public class PopupLeagueTitle : PopupTitle
{
	/// <summary>
	/// 平日のスプライト名を取得
	/// </summary>
	/// <returns> 平日のスプライト名 </returns>
	protected override string GetSpriteNameWeekday()
	{
		return "league_popup_text_leagueinfo";
	}

	/// <summary>
	/// 休日のスプライト名を取得
	/// </summary>
	/// <returns> 休日のスプライト名 </returns>
	protected override string GetSpriteNameWeekend()
	{
		return "league_popup_text_leagueinfo02";
	}
}
