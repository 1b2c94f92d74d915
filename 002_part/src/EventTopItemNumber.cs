/*
 * Supplies a fixed 999 as the rank through the GetRank override.
 */
using UnityEngine;

public class EventTopItemNumber : PopupRankIndicator
{
	protected override int GetRank(){
		int rank = 999;
		return rank;
	}
}
