/*
 * Lists every crown match rank reward bracket in the scroll grid. For each rank_rewards entry it
 * creates a banner, copies that bracket's rewards into a Prize, and stacks the banners downward by
 * their measured height. A collider is added to the grid at the end. Init starts the coroutine,
 * which finishes in one step without yielding a frame.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_crownmatch_ranking_reward : OneButtonPopup {

	public GameObject bannerPrefab;

	public GameObject scrollPanelGrid;

	public void Init( ) {
		StartCoroutine( RewardSetting() );
	}

	IEnumerator RewardSetting() {

		{
			LdbCrownMatch ldb = LDBManager.Instance.GetTable<LdbCrownMatch>();
			ldb.GetEventInfo();
			float now_y = 0f;
			Bounds PrefabSize;
			var prize_list = new seq_event_prize_detail_popup.Prize[ ldb.event_info.rank_rewards.Length ];
			for( int n = 0; n < ldb.event_info.rank_rewards.Length; ++n ) {
				GameObject go = NGUITools.AddChild( scrollPanelGrid, bannerPrefab );
				EventPrizeBannerForMultiPrize epb = go.GetComponent<EventPrizeBannerForMultiPrize>();
				epb.rank_range_color = Color.yellow;
				
				{
					prize_list[n].rank_min = ldb.event_info.rank_rewards[n].start_rank;
					prize_list[n].rank_max = ldb.event_info.rank_rewards[n].end_rank;
					prize_list[n].prizes = new seq_event_prize_detail_popup.PrizeOne[ldb.event_info.rank_rewards[n].rewards.Length];
					for( int i = 0; i < prize_list[n].prizes.Length; ++i ) {
						var rewards = ldb.event_info.rank_rewards[n].rewards;
						prize_list[n].prizes[i].type = rewards[i].type;
						prize_list[n].prizes[i].param = rewards[i].param;
						prize_list[n].prizes[i].name = rewards[i].name;
						prize_list[n].prizes[i].num = rewards[i].num;
					}
				}

				prize_list[n].is_me = false;
				epb.Init( prize_list[n], null, this, true, null );
		
				Vector3 tmpLocalPos = go.transform.localPosition;
				tmpLocalPos.y = now_y;
				go.transform.localPosition = tmpLocalPos;
				
				PrefabSize = NGUIMath.CalculateRelativeWidgetBounds(scrollPanelGrid.transform, go.transform);
				// The next banner goes below this one's measured height plus a 20 gap. For
				// example, heights 120 and 100 place the banners at y = 0, -140 and -260.
				now_y -= (PrefabSize.size.y + 20f);
			}

			BoxCollider col = NGUITools.AddWidgetCollider( scrollPanelGrid.gameObject );
			var tmpCenter = col.center;
			tmpCenter.z = -1.0f; // ボタンとの前後関係を入れておく
			col.center = tmpCenter;
		}

		yield break;
	}
}
