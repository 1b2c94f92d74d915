/*
 * Fills a scroll list with one banner per long-term premium-membership reward tier from LdbUser.
 * Each banner is built on its own frame and placed below the previous one. For each tier, the
 * reward items are converted into a seq_event_prize_detail_popup.Prize whose entries carry names
 * resolved from the type code, and the prize is passed to an EventPrizeBannerForMultiPrize. After
 * the last banner, scrollCollider is resized to the measured height of the content so that
 * dragging covers the whole list.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_pass_buy_count : OneButtonPopup {

	public GameObject rewardParent;
	public BoxCollider scrollCollider;
	public UIPanel scroll_panel;

	public void Init() {
		// The coroutine is started by name, so it can be stopped with StopCoroutine("_init").
		StartCoroutine ("_init");
	}

	IEnumerator _init() {
		var lu = LDBManager.Instance.GetTable<LdbUser>();
		var countRewards = lu.premium_membership_reward_info.long_term_rewards;
		float one_banner_height = 0f;
        // The total purchase count is compared with each non-looping tier's threshold to flag
        // whether the tier has been reached.
        var now_count = lu.PremiumMemberTotalBuyCount;
        float y = 0f;

        for (int i = 0; i < countRewards.Length; i++) {
			seq_event_prize_detail_popup.Prize prize = new seq_event_prize_detail_popup.Prize();
			prize.rank_min = 1;
			prize.rank_max = 2;

			prize.prizes = new seq_event_prize_detail_popup.PrizeOne[countRewards[i].items.Length];
			for (int j = 0; j < countRewards[i].items.Length; j++) {
				string name = string.Empty;
				if (countRewards [i].items [j].type == 1) {
					//キャラ
					PlayerMasterAsset tmp = PlayerMasterManager.Instance.Get (countRewards[i].items[j].param);
					name = tmp.name_l;
				} else if (countRewards [i].items [j].type == 2) {
					//アイテム
					name = LdbUser.GetItemName(countRewards[i].items[j].param);
				} else if (countRewards [i].items [j].type == 3) {
					//コイン
					name = "コイン";
				} else if (countRewards [i].items [j].type == 4) {
					//フレンドポイント
					name = "フレンドポイント";
				} else if (countRewards [i].items [j].type == 5) {
					// 戦術スキル
					LdbTacticalSkill LdbSkill = LDBManager.Instance.GetTable<LdbTacticalSkill> ();
					name = LdbSkill.GetSkillInfo (countRewards [i].items [j].param).Name;
				} else if (countRewards [i].items [j].type == 6) {
					// キャラスキルスロット
					name = "連携スキルスロット";
				} else if (countRewards [i].items [j].type == 7) {
					// 経験値
					name = "経験値";
				} else if (countRewards [i].items [j].type == 8) {
					//規格書  
					LdbMasterDatas LdbMasterData = LDBManager.Instance.GetTable<LdbMasterDatas>();
					name = LdbMasterData.GetUniformName( countRewards [i].items [j].param );
				} else if(countRewards [i].items [j].type == 9) {
					//エンブレム
					LdbMasterDatas LdbMasterData = LDBManager.Instance.GetTable<LdbMasterDatas>();
					name = LdbMasterData.GetEmblemName(countRewards [i].items [j].param);
				}else if( countRewards [i].items [j].type == 10 ) {
					//ガチャ割引パス
					name = "ガチャ割引パス";
				}
				prize.prizes [j].type = countRewards [i].items [j].type;
				prize.prizes [j].param = countRewards [i].items [j].param;
				// The name already includes the "×num" suffix, and num is also stored separately.
				prize.prizes [j].name = name + "×" + countRewards [i].items [j].num;
				prize.prizes [j].num = countRewards [i].items [j].num;
			}

			GameObject prefab = Resources.Load ("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject;
			GameObject go = NGUITools.AddChild (rewardParent, prefab);
			EventPrizeBannerForMultiPrize epb = go.GetComponent<EventPrizeBannerForMultiPrize> ();
            if (epb != null)
            {
				epb.rank_range_color = Color.yellow;
                // Looping tiers get a different label suffix and always pass false. Other tiers
                // pass now_count ≥ total_buy_count. For example, with 3 purchases, a tier at 3
                // passes true and a tier at 5 passes false.
                if (countRewards[i].loop_flag)
                {
                    epb.Init(countRewards[i].total_buy_count + "回目以降", prize, null, this,null, false, true);
                }
                else
                {
                    epb.Init(countRewards[i].total_buy_count + "回目", prize, null, this, null, (now_count >= countRewards[i].total_buy_count), true);
                }
            }
            // Banners start at y 0, and each one moves y down by its measured height plus a 20
            // gap. For example, a banner 120 tall puts the next one at -140.
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, y, go.transform.localPosition.z);
            one_banner_height = NGUIMath.CalculateRelativeWidgetBounds(go.transform).size.y + 20f;
            y -= one_banner_height;
            yield return null;
        }

        // The collider height is the measured height of its content, and the centre is at minus
        // half that height, so the collider extends downward from its origin as the banners do.
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollCollider.transform);
        scrollCollider.size =  new Vector3(scrollCollider.size.x,bounds.size.y,scrollCollider.size.z);
        scrollCollider.center = new Vector3(scrollCollider.center.x, -bounds.size.y * 0.5f, scrollCollider.center.z);
    }
}
