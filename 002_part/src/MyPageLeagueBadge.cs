/*
 * League badge count: zero while the league is closed, otherwise the number of opponents in the
 * League_week entry indexed by Dayofweek that have no played time.
 */
using UnityEngine;

/// <summary>
/// マイページのリーグアイコンのバッジ機能を制御するスクリプト
/// </summary>
public class MyPageLeagueBadge : BadgeGenerator {
	
	/// <summary>
	/// バッジ数取得処理
	/// </summary>
	/// <returns>マイリーグ内で、試合が行われていない数</returns>
	protected override int GetNumber() {
		if (LDBManager.Instance.GetTable<LdbLeagueInfo>().Is_league_closed)
		{
			return 0;
		}

		int weeknum = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		LdbLeagueInfo.Adversary[] adversaries = LDBManager.Instance.GetTable<LdbLeagueInfo>().League_week[weeknum].adversary;
		int unplayNum = 0;
		for (int i = 0; i < adversaries.Length; i++) {
			// Only an exactly empty played_time counts as unplayed; a null value is not counted.
			if (adversaries[i].played_time == string.Empty) {
				unplayNum++;
			}
		}
		return unplayNum;
	}
}
