/*
 * Awake starts a coroutine that fills a popup for the last league ranking. It chooses which reward
 * buttons to show, downloads and places the ranking banner, shows the user's rank and points, and
 * lists the ranking users as banners in a grid. The reward buttons open
 * ui_popup_league_ranking_reward in the matching mode and move this popup's onTouchButton callback
 * to it before closing.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_league_ranking : OneButtonPopup {

	public GameObject			bannerParent;
	public GameObject			contents;
	public GameObject			rank;
	public GameObject			rank_zenkoku;
	public GameObject			rank_i;
	public GameObject			noRank;
	public UILabel				pointLabel;
	public GameObject			leagueBannerPrefab;
	public GameObject			leagueBannerParent;
	public BoxCollider			scrollPanelCollider;

	public GameObject			buttons_1;
	public GameObject			buttons_2;
	public GameObject			buttons_3;

	void Awake () {
		StartCoroutine("_init");
	}

	IEnumerator _init () {
		//報酬ボタンの表示処理
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		// buttons_3 appears when there is a last ranking reward (rank_1 > 0) and at least one
		// point reward. buttons_2, with only its RankingReward button, appears when there is just
		// a ranking reward. Otherwise buttons_1 appears.
		if (ll2.last_ranking_rewards.rank_1 > 0 && ll2.last_ranking_point_rewards.Length > 0) {
			buttons_3.SetActive(true);
		} else if (ll2.last_ranking_rewards.rank_1 > 0) {
			buttons_2.SetActive(true);
			Transform tr = buttons_2.transform.Find("RankingReward");
			if(tr != null) tr.gameObject.SetActive(true);
		} else {
			buttons_1.SetActive(true);
		}

		//累計ランキングバナーの表示処理
		BannerManager.Instance.StartDownload(new int[] { ll2.ranking_last_banner_id });
		// Polls each frame until the banner download finishes, so CreateBannerSprite can use it.
		while(BannerManager.Instance.isLoading()) {
			yield return null;
		}
		GameObject banner = BannerManager.Instance.CreateBannerSprite(ll2.ranking_last_banner_id, bannerParent, Vector3.zero, Vector3.zero, null);

		//バナーとコンテンツの位置調整
		if(banner != null) {
			banner.GetComponentInChildren<UISprite>().pivot = UIWidget.Pivot.Top;
			banner.GetComponentInChildren<UISprite>().transform.localPosition = Vector3.zero;
			// The contents are moved below the banner by the banner's y scale, and they are
			// activated only when a banner was created.
			contents.transform.localPosition = new Vector3(0, -(banner.transform.localScale.y), 0);
			contents.SetActive(true);
		}

		//順位と獲得ポイントの設定
		if(ll2.ranking_last_order > 0) {
			rank.SendMessage("SetNumber", ll2.ranking_last_order, SendMessageOptions.DontRequireReceiver);
			// The rank digits start at the x scale of rank_zenkoku, and rank_i follows the digits
			// plus 15. For example, 100 plus digits 60 wide puts rank_i at 175.
			float x = rank_zenkoku.transform.localScale.x;
			Vector3 pos = rank.transform.localPosition;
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
		// A negative point total is shown as 0.
		pointLabel.text = "(" + Mathf.Max(ll2.ranking_last_point, 0) + "pt)";

		//ランキングリストの表示処理
		//最後の１人以外が全部同じ ランキング だった場合に、１位がいないことになるため、調整用
		bool isCampionOnlyOne = true;
		// Becomes false if any later user ties with the first user's points. With zero or one user
		// the loop does not run and the flag stays true.
		for (int i = 1; i < ll2.ranking_users.Length; ++i) {
			if(ll2.ranking_users[0].point == ll2.ranking_users[i].point) {
				isCampionOnlyOne = false;
				break;
			}
		}
		
		foreach(LdbLeague2.RankingUser user in ll2.ranking_users) {
			int rank = ll2.ranking_users.Length;;
			// Each user's rank is one more than the index of the first user with equal points, so
			// tied users share a rank. For example, points 50, 50, 30 give ranks 1, 1, 3.
			for(int i = 0; i < ll2.ranking_users.Length; ++i) {
				if(user.point == ll2.ranking_users[i].point) {
					rank = i + 1;
					break;
				}
			}
			
			if(rank == 1) {
				if(isCampionOnlyOne) {
					// A sole first place is passed to LeagueBanner as -1 instead of 1. For
					// example, points 50, 40, 30 give -1, 2, 3.
					rank = -1;
				}
			}
			
			GameObject go = NGUITools.AddChild(leagueBannerParent, leagueBannerPrefab);
			go.GetComponent<LeagueBanner>().Init(user.user_id, user.team_name, user.level, user.point, user.emblem, user.keyman_player_id, rank, false, -1, -1, user.star_num);
		}
		leagueBannerParent.GetComponent<UIGrid>().Reposition();
		
		// Waits one frame after Reposition before the list is measured for the scroll collider.
		yield return null;
		
		//スクロール制御
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollPanelCollider.transform);
		// The collider spans the screen width and the list height, centred half that height below
		// the top.
		scrollPanelCollider.center = new Vector3(0f, -bounds.size.y * 0.5f, 0f);
		scrollPanelCollider.size = new Vector3(UiConfig.SCREEN_WIDTH, bounds.size.y, 0f);
	}

	void TouchRankingRewardButton() {
		// Ignores taps while the popup is already closing, so the reward popup is opened only
		// once.
		if (IsClosing) {
			return;
		}
		ShowLeagueRankingRewardPopup ( ui_popup_league_ranking_reward.Mode.LastRankingReward);
		Close();
	}

	void TouchPointRewardButton() {
		if (IsClosing) {
			return;
		}
		ShowLeagueRankingRewardPopup ( ui_popup_league_ranking_reward.Mode.LastPointReward);
		Close();
	}

	void ShowLeagueRankingRewardPopup(ui_popup_league_ranking_reward.Mode mode) {
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_league_ranking_reward", this.transform.localPosition, this);
		popup.GetComponent<ui_popup_league_ranking_reward>().Init(mode, parent_sb);
		// Moves the callback to the new popup and clears it here, so only the reward popup holds
		// it.
		if(onTouchButton != null) {
			popup.GetComponent<OneButtonPopup>().onTouchButton = onTouchButton;
			onTouchButton = null;
		}
	}
}
