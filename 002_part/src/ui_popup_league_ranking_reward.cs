/*
 * Shows league rewards in one of four modes: ranking or point rewards, for either the current or
 * the last ranking period. Init stores the mode and the parent sequence and starts _init. _init
 * enables the button that switches to the other reward type, sets the header, places the banner,
 * shows the previous rank in the last-period modes, then stacks reward banners and sizes the
 * scroll collider. Switching sets a flag and closes this popup; OnDestroy then opens a fresh
 * instance in the paired mode and passes it onTouchButton.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_league_ranking_reward : OneButtonPopup  {

	public enum Mode {
		RankingReward,
		PointReward,
		LastRankingReward,
		LastPointReward,
	}

	public UISprite				headerTextSprite;
	public UISprite				headerLineL;
	public UISprite				headerLineC;
	public UISprite				headerLineR;
	public GameObject			bannerParent;
	public GameObject			rankContents;
	public GameObject			rank;
	public GameObject			rank_zenkoku;
	public GameObject			rank_i;
	public GameObject			noRank;
	public UILabel				pointLabel;
	public GameObject			rewardParent;
	public BoxCollider			scrollCollider;
	public GameObject			buttons_1;
	public GameObject			buttons_2;

	ui_popup_league_ranking_reward.Mode mode;
	SeqBase parent_seq;
	/// <summary>
	/// Set only by TouchOtherRewardButton. OnDestroy reads it to decide whether to reopen this
	/// popup in the paired mode.
	/// </summary>
	bool is_open_other_reward_pp;

	public void Init(Mode mode, SeqBase _parent_seq) {
		parent_seq = _parent_seq;
		this.mode = mode;
		StartCoroutine("_init");
	}

	IEnumerator _init () {
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();

		buttons_2.SetActive(true);
		// Ranking modes enable the PointReward button and point modes enable the RankingReward
		// button, so the visible button always leads to the other reward type.
		if (isRankingRewardMode()) {
			Transform tr = buttons_2.transform.Find("PointReward");
			if(tr != null) tr.gameObject.SetActive(true);
		} else if(isPointRewardMode()) {
			Transform tr = buttons_2.transform.Find("RankingReward");
			if(tr != null) tr.gameObject.SetActive(true);
		}

		// Both last-period modes share the same header sprite.
		if(mode == Mode.RankingReward) ChangeHeaderText("league_popup_text_ranking-reward");
		else if(mode == Mode.PointReward) ChangeHeaderText("league_popup_text_rankpoint-reward");
		else ChangeHeaderText("league_popup_text_midashi_ranking");

		//累計ランキングバナーの表示処理
		int banner_id = isLastRankingMode() ? ll2.ranking_last_banner_id : ll2.ranking_reward_banner_id;
		BannerManager.Instance.StartDownload(new int[] { banner_id});
		while(BannerManager.Instance.isLoading()) {
			yield return null;
		}
		GameObject banner = BannerManager.Instance.CreateBannerSprite(banner_id, bannerParent, Vector3.zero, Vector3.zero, null);

		Vector3 pos;

		//バナーとコンテンツの位置調整
		if(banner !=  null) {
			banner.GetComponentInChildren<UISprite>().pivot = UIWidget.Pivot.Top;
			banner.GetComponentInChildren<UISprite>().transform.localPosition = Vector3.zero;
			pos = rankContents.transform.localPosition;
			// The rank block and the reward list are both shifted down by the banner sprite's y
			// scale.
			pos.y -= banner.GetComponentInChildren<UISprite>().transform.localScale.y; 
			rankContents.transform.localPosition = pos;
			pos = rewardParent.transform.localPosition;
			pos.y -= banner.GetComponentInChildren<UISprite>().transform.localScale.y; 
			rewardParent.transform.localPosition = pos;
		}

		
		// Only the last-period modes fill in and activate the rank block. The current modes leave
		// rankContents as it is in the prefab.
		if(isLastRankingMode()) {
			rankContents.SetActive(true);
			if(ll2.ranking_last_order > 0) {
				rank.SendMessage("SetNumber", ll2.ranking_last_order, SendMessageOptions.DontRequireReceiver);
				float x = rank_zenkoku.transform.localScale.x;
				pos = rank.transform.localPosition;
				pos.x = x;
				rank.transform.localPosition = pos;
				x += rank.GetComponent<DisplayNumber>().TotalWidth + 15;
				pos = rank_i.transform.localPosition;
				pos.x = x;
				rank_i.transform.localPosition = pos;
			} else {
				rank.SetActive(false);
				rank_zenkoku.SetActive(false);
				rank_i.SetActive(false);
				noRank.SetActive(true);
			}
			pointLabel.text = "(" + Mathf.Max(ll2.ranking_last_point, 0) + "pt)";
		
			pos = rewardParent.transform.localPosition;
			// Pushes the reward list below the rank block, adding a 20-unit gap.
			pos.y -= (NGUIMath.CalculateRelativeWidgetBounds(rankContents.transform).size.y + 20);
			rewardParent.transform.localPosition = pos;
		}

		float y = 0;
		//報酬リストの表示処理
		if(isRankingRewardMode()) {
			// The last period has one reward entry, wrapped in an array so the same loop can
			// handle both periods.
			LdbLeague2.RankingReward[] rankRewards = isLastRankingMode() ? new LdbLeague2.RankingReward[]{ll2.last_ranking_rewards} : ll2.ranking_rewards;
			foreach(LdbLeague2.RankingReward rankRward in rankRewards) {
				// アイテムが０個かもしれないので
				if(rankRward.rank_1 > 0) {
					seq_event_prize_detail_popup.Prize prize = new seq_event_prize_detail_popup.Prize();
					
					prize.rank_min = rankRward.rank_1;
					prize.rank_max = rankRward.rank_2;
					prize.prizes = new  seq_event_prize_detail_popup.PrizeOne[rankRward.reward.Length];
					for(int i = 0; i < rankRward.reward.Length; ++i) {
						prize.prizes[i].type = rankRward.reward[i].type;
						prize.prizes[i].param = rankRward.reward[i].param;
						prize.prizes[i].name = rankRward.reward[i].name;
						prize.prizes[i].num = rankRward.reward[i].num;
					}
					
					GameObject eventPrizeBannerObj = NGUITools.AddChild(rewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
					EventPrizeBannerForMultiPrize eventPrizeBanner = eventPrizeBannerObj.GetComponent<EventPrizeBannerForMultiPrize>();
					if(eventPrizeBanner != null) {
						eventPrizeBanner.rank_range_color = Color.yellow;
						eventPrizeBanner.Init(prize, null,this,true);
					}
					pos = eventPrizeBannerObj.transform.localPosition;
					pos.y = y;
					eventPrizeBannerObj.transform.localPosition = pos;
					// Stacks the banners downward with a 20-unit gap. For example, banners 120
					// high are placed at y = 0, -140 and -280.
					y -= NGUIMath.CalculateRelativeWidgetBounds(eventPrizeBannerObj.transform).size.y + 20;
					// Yields once per banner, so the list is built across several frames.
					yield return null;
				}
			}
		} else if(isPointRewardMode()) {
			LdbLeague2.Reward[] pointRewards = isLastRankingMode() ? ll2.last_ranking_point_rewards : ll2.ranking_point_rewards;

			foreach(LdbLeague2.Reward pointRward in pointRewards) {
				seq_event_prize_detail_popup.PrizeOne prize = new seq_event_prize_detail_popup.PrizeOne();
				prize.type = pointRward.type;
				prize.param = pointRward.param;
				prize.name = pointRward.name;
				prize.num = pointRward.num;

				GameObject eventPrizeBannerObj = NGUITools.AddChild(rewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
				EventPrizeBannerForMultiPrize eventPrizeBanner = eventPrizeBannerObj.GetComponent<EventPrizeBannerForMultiPrize>();
				if(eventPrizeBanner != null) {
					eventPrizeBanner.rank_range_color = Color.yellow;
					// A nonzero status is passed to the banner as a bool flag, alongside the
					// points needed to win.
					eventPrizeBanner.Init(pointRward.win_point, prize, pointRward.status != 0, null,this,true);
				}
				eventPrizeBannerObj.transform.localPosition = new Vector3(eventPrizeBannerObj.transform.localPosition.x, y, eventPrizeBannerObj.transform.localPosition.z);
				y -= NGUIMath.CalculateRelativeWidgetBounds(eventPrizeBannerObj.transform).size.y + 20;
				yield return null;
			}
		}

		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollCollider.transform);
		// The collider keeps its width and depth; its height follows the content, and its centre
		// is placed half that height down.
		scrollCollider.size = new Vector3(scrollCollider.size.x, bounds.size.y, scrollCollider.size.z);
		scrollCollider.center = new Vector3(scrollCollider.center.x, -bounds.size.y * 0.5f, scrollCollider.center.z);
	}

	void OnDestroy() {
		// Runs the base teardown first. If the switch flag is set, it then opens a new popup from
		// parent_seq at the same position.
		base.OnDestroy();
		if(is_open_other_reward_pp) {
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_league_ranking_reward", this.transform.localPosition, parent_seq);
			// Each mode maps to its partner with the same period but the other reward type.
			switch(this.mode) {
				case Mode.RankingReward: 
				popup.GetComponent<ui_popup_league_ranking_reward>().Init(Mode.PointReward, parent_seq);
				break;
				case Mode.PointReward: 
				popup.GetComponent<ui_popup_league_ranking_reward>().Init(Mode.RankingReward, parent_seq);
				break;
				case Mode.LastRankingReward: 
				popup.GetComponent<ui_popup_league_ranking_reward>().Init(Mode.LastPointReward, parent_seq);
				break;
				case Mode.LastPointReward: 
				popup.GetComponent<ui_popup_league_ranking_reward>().Init(Mode.LastRankingReward, parent_seq);
				break;
			}
			if(onTouchButton != null) {
				popup.GetComponent<OneButtonPopup>().onTouchButton = onTouchButton;
				onTouchButton = null;
			}
		}
	}

	void TouchOtherRewardButton() {
		if (IsClosing) {
			return;
		}
		// The switch to the other popup happens in OnDestroy after Close, not here.
		is_open_other_reward_pp = true;
		Close();
	}

	void ChangeHeaderText(string spriteName, float space = 25f) {
		headerTextSprite.spriteName = spriteName;
		// MakePixelPerfect resizes the header sprite to its new image before the lines are placed
		// around it.
		headerTextSprite.MakePixelPerfect();
		float centerX = UiConfig.SCREEN_WIDTH * 0.5f;
		
		headerTextSprite.pivot = UIWidget.Pivot.Right;
		headerLineC.transform.localPosition = new Vector3(headerTextSprite.transform.localPosition.x + space, headerLineC.transform.localPosition.y, headerLineC.transform.localPosition.z);
		headerLineC.pivot = UIWidget.Pivot.Left;
		headerLineL.transform.localPosition = new Vector3(headerLineC.transform.localPosition.x + 1, headerLineL.transform.localPosition.y, headerLineL.transform.localPosition.z);
		// The scale is centerX + x, the distance from x to the left screen edge at -centerX. For
		// example, with centerX 320 and x = -100 the scale is 220.
		headerLineL.transform.localScale = new Vector3(centerX + headerLineL.transform.localPosition.x, headerLineL.transform.localScale.y, headerLineL.transform.localScale.z);
		
		headerLineC.pivot = UIWidget.Pivot.Right;
		headerLineR.transform.localPosition = new Vector3(headerLineC.transform.localPosition.x - 1, headerLineR.transform.localPosition.y, headerLineR.transform.localPosition.z);
		// The scale is centerX - x, the distance from x to the right edge at +centerX. For
		// example, with centerX 320 and x = 99 the scale is 221.
		headerLineR.transform.localScale = new Vector3(centerX - headerLineR.transform.localPosition.x, headerLineR.transform.localScale.y, headerLineR.transform.localScale.z);
		
		// The temporary pivots are set back to Center and Left once both lines are placed.
		headerLineC.pivot = UIWidget.Pivot.Center;
		headerTextSprite.pivot = UIWidget.Pivot.Left;
	}

	bool isRankingRewardMode() {
		return mode == Mode.RankingReward || mode == Mode.LastRankingReward;
	}
	
	bool isPointRewardMode() {
		return mode == Mode.PointReward || mode == Mode.LastPointReward;
	}
	
	bool isCurrentRankingMode() {
		return mode == Mode.RankingReward || mode == Mode.PointReward;
	}
	
	bool isLastRankingMode() {
		return mode == Mode.LastRankingReward || mode == Mode.LastPointReward;
	}

}
