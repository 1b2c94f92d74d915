/*
 * Supplies a fixed 99999 as the rank through the GetRank override.
 */
using UnityEngine;

public class EventTopRanking : PopupRankIndicator
{
	protected override int GetRank(){
		int rank = 99999;
		return rank;
	}
}
