/*
 * Builds one banner per point reward over several frames, then sizes the scroll collider to cover
 * all of them. Init only starts the coroutine. The coroutine converts each reward into a Prize,
 * adds a banner below the previous one and yields a frame. Each banner is flagged by whether the
 * user's current points reach its threshold.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_popup_competition_point_reward : OneButtonPopup {

	public GameObject rewardParent;
	public BoxCollider scrollCollider;
	public UIPanel scroll_panel;

	public void Init()
	{
		// Init returns before any banner exists; they appear one per frame as the coroutine runs.
		StartCoroutine("_init");
	}

	private IEnumerator _init()
	{
		LdbCompetition lc = global::LDBManager.Instance.GetTable<LdbCompetition>();

		LdbCompetition.POINT_REWARD[] rewards = lc.point_rewards;

		float one_banner_height = 0;

		// Read once, so every banner is compared against the same point total.
		int now_point = lc.user_info.point.value;

		float y = 0;

		for (int i = 0; i < rewards.Length;i++ )
		{
			seq_event_prize_detail_popup.Prize prize = new seq_event_prize_detail_popup.Prize();
			prize.rank_min = 1;
			prize.rank_max = 2;
			prize.prizes = new seq_event_prize_detail_popup.PrizeOne[rewards[i].rewards.Length];
			for (int j = 0; j < rewards[i].rewards.Length; j++)
			{
				prize.prizes[j].type = rewards[i].rewards[j].type;
				prize.prizes[j].param = rewards[i].rewards[j].param;
				prize.prizes[j].name = rewards[i].rewards[j].name;
				prize.prizes[j].num = rewards[i].rewards[j].num;
			}

			// The banner prefab is loaded by resource path and added under rewardParent on each
			// pass.
			GameObject go = NGUITools.AddChild(rewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
			EventPrizeBannerForMultiPrize epb = go.GetComponent<EventPrizeBannerForMultiPrize>();
			if (epb != null)
			{
				epb.rank_range_color = Color.yellow;
				// The third argument is true when the user's points reach the threshold; with 500
				// points, a 300-point reward gives true and an 800-point reward gives false.
				epb.Init(rewards[i].point, prize, now_point >= rewards[i].point, null, this, true, null);
			}

			go.transform.localPosition = new Vector3(go.transform.localPosition.x, y, go.transform.localPosition.z);
			// The step is the banner's own height plus a 20-unit gap, so banners of different
			// heights still stack without overlap.
			one_banner_height = NGUIMath.CalculateRelativeWidgetBounds(go.transform).size.y + 20;

			y -= (one_banner_height);

			yield return null;
		}

		// Once all banners exist, the collider takes the height of everything under its transform.
		// Its center moves to minus half that height, so it spans downward from the origin like
		// the banners.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollCollider.transform);
		scrollCollider.size = new Vector3(scrollCollider.size.x, bounds.size.y, scrollCollider.size.z);
		scrollCollider.center = new Vector3(scrollCollider.center.x, -bounds.size.y * 0.5f, scrollCollider.center.z);
	}


}
