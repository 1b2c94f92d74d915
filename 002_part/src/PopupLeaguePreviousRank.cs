/*
 * Supplies yesterday's rank (My_rank_y) to PopupRankIndicator, which displays and positions it.
 */
using UnityEngine;

public class PopupLeaguePreviousRank : PopupRankIndicator
{
	/// <summary>
	/// 昨日の順位を取る
	/// </summary>
	/// <returns></returns>
	protected override int GetRank()
	{
		int rank = LDBManager.Instance.GetTable<LdbLeagueInfo>().My_rank_y;
		return rank;
	}
}
