/*
 * Fills the ranking point detail popup for one target event. The Init overloads either find the
 * first GET_RP entry whose target_event_id matches or take an entry directly. The RewardSetting
 * coroutine then fits the scroll clip area and scroll bar to the message and adds one prize banner
 * per rank bracket. If no entry matches, the popup is left untouched.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_crownmatch_getRP_detail : OneButtonPopup {

	public GameObject bannerPrefab;

	public UIPanel scrollPanel;
	public GameObject scrollBar;
	public GameObject scrollPanelGrid;

	public UILabel titleLabel;
	public UILabel messageLabel;

	/// <summary>
	/// These values are compared as ints with target_event_id, so they must equal the ids used in
	/// the table.
	/// </summary>
	public enum RefEvent_id {
		Competition	= 1,
		League		= 2,
		TimeAttack	= 3,
		GoalRush	= 4,
		Representative	= 5	
	}

	public void Init( RefEvent_id ref_event_id ) {
		LdbCrownMatch ldbInfo = LDBManager.Instance.GetTable<LdbCrownMatch>();

		LdbCrownMatch.GET_RP get_rp = null;
		foreach( var _get_rp in ldbInfo.event_info.get_rps ) {
			if ( _get_rp.target_event_id == (int)ref_event_id ) {
				get_rp = _get_rp;
				break;
			}
		}
		if ( get_rp != null ) {
			StartCoroutine( RewardSetting( get_rp) );
		}
	}

	/// <summary>
	/// This does the same lookup as the enum overload, for callers holding a raw id, and the first
	/// matching entry wins.
	/// </summary>
	public void Init( int ref_event_id ) {
		LdbCrownMatch ldbInfo = LDBManager.Instance.GetTable<LdbCrownMatch>();

		LdbCrownMatch.GET_RP get_rp = null;
		foreach( var _get_rp in ldbInfo.event_info.get_rps ) {
			if ( _get_rp.target_event_id == ref_event_id ) {
				get_rp = _get_rp;
				break;
			}
		}
		if ( get_rp != null ) {
			StartCoroutine( RewardSetting( get_rp) );
		}
	}

	public void Init( LdbCrownMatch.GET_RP get_rp_info ) {
		StartCoroutine( RewardSetting( get_rp_info ) );
	}

	IEnumerator RewardSetting(LdbCrownMatch.GET_RP get_rp_info ) {

		messageLabel.text = get_rp_info.detail_text;
		var range = scrollPanel.clipRange;
		float tmpY = range.w;
		// relativeSize.y - 1 counts the message lines beyond the first. The clip height w loses d,
		// that count times the label scale, and its centre y drops by d/2, so the bottom edge
		// stays put and the top moves down by d. For example, 3 lines at scale 20 gives d = 40.
		scrollPanel.clipRange -= new Vector4( 0.0f, (messageLabel.relativeSize.y-1) * messageLabel.transform.localScale.y / 2 , 0.0f, (messageLabel.relativeSize.y-1) * messageLabel.transform.localScale.y );
		scrollBar.transform.localPosition -= new Vector3( 0.0f, (messageLabel.relativeSize.y-1) * messageLabel.transform.localScale.y, 0.0f );
		// tmpY becomes new height over old height, for example 360 / 400 = 0.9. The scroll bar,
		// already moved down by d, is scaled by that ratio.
		tmpY = scrollPanel.clipRange.w / tmpY;
		scrollBar.transform.localScale = new Vector3 (scrollBar.transform.localScale.x, scrollBar.transform.localScale.y * tmpY, scrollBar.transform.localScale.z);


		// Each rps bracket becomes one banner with exactly one prize, whose count and label both
		// come from that bracket's num.
		var prize_list = new seq_event_prize_detail_popup.Prize[ get_rp_info.rps.Length ];
		for( int n = 0; n < get_rp_info.rps.Length; ++n ) {
			GameObject go = NGUITools.AddChild( scrollPanelGrid, bannerPrefab );
			EventPrizeBannerForMultiPrize epb = go.GetComponent<EventPrizeBannerForMultiPrize>();
			epb.rank_range_color = Color.yellow;
			
			{
				prize_list[n].rank_min = get_rp_info.rps[n].start_rank;
				prize_list[n].rank_max = get_rp_info.rps[n].end_rank;
				prize_list[n].prizes = new seq_event_prize_detail_popup.PrizeOne[1];
				for( int i = 0; i < prize_list[n].prizes.Length; ++i ) {
					prize_list[n].prizes[i].type = -4;
					prize_list[n].prizes[i].param = 0;
					prize_list[n].prizes[i].name = "ランキングポイント　×" + get_rp_info.rps[n].num;
					prize_list[n].prizes[i].num = get_rp_info.rps[n].num;
				}
			}

			prize_list[n].is_me = false;
			epb.Init( prize_list[n], null, this, true, null );
		}

		// The scroll value is reset to 0 only after this 0.3 second wait, once all banners above
		// have been added.
		yield return new WaitForSeconds(0.3f);

		scrollBar.GetComponent<UIScrollBar>().scrollValue = 0.0f; // reset

		BoxCollider col = NGUITools.AddWidgetCollider( scrollPanelGrid.gameObject );
		var tmpCenter = col.center;
		tmpCenter.z = -1.0f; // ボタンとの前後関係を入れておく
		col.center = tmpCenter;
	}
}
