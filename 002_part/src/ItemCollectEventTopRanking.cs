/*
 * Shows the event ranking; for no rank it hides the number object and shows the no-rank object,
 * each only when assigned.
 */
using UnityEngine;

public class ItemCollectEventTopRanking : PopupRankIndicator {

	public GameObject go_rank_number = null;

	public GameObject go_no_rank = null;

	protected override int GetRank() {
		return LDBManager.Instance.GetTable<LdbEventCollection>().event_ranking;
	}

	protected override void SetNoRank() {
		if( null != go_rank_number ) {
			go_rank_number.SetActive( false );
		}

		if( null != go_no_rank ) {
			go_no_rank.SetActive( true );
		}
	}
}
