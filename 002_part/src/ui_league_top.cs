/*
 * Drives the league top screen. Awake hides or moves the item shop, ranking and profile buttons
 * based on the item shop, league and medal shop tables. It then either downloads the ranking
 * banner first or goes straight to _initContents. _initContents rebuilds the weather icons, the
 * league label, the reward table for the league shown and the rival banners, and sets
 * isInitialized last. When the screen transition finishes, _checkEffect waits for that flag and
 * starts at most one follow-up: tutorial, rank-up request, league change or rematch. The tutorial,
 * rank-up and rematch paths route back into OnSequenceChangeFinish, so the check repeats until no
 * follow-up applies and the back button is enabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ui_league_top : SeqBase
{
	public GameObject rankingButton;
	public GameObject itemShopButton;
	public GameObject medalShopButton;
	public GameObject managerProfileButton;
	
	public GameObject bannerParent;
	public GameObject rankingRewardButton;
	public UILabel bannerInfoLabel;
	
	public GameObject contents;
	public GameObject rewardPrefab;
	public GameObject rewardParent;
	public GameObject leagueBannerPrefab;
	public GameObject leagueBannerParent;
	public BoxCollider scrollPanelCollider;

	/// <summary>
	/// The reward table instance currently shown; _initContents destroys it and replaces it on
	/// every call.
	/// </summary>
	private GameObject reward;
	public GameObject Reward
	{
		get { return this.reward; }
		set { this.reward = value; }
	}
	
	/// <summary>
	/// Set only at the end of _initContents; _checkEffect polls it so no follow-up starts before
	/// the reward table and banners exist.
	/// </summary>
	private bool isInitialized = false;

	public UILabel	InfoBarLabel;             // League label

	public GameObject weatherProbInfoPrefab;  //  気象確率プレファブ
	public GameObject weatherProbInfoParent;  //  気象確率親のオブジェクト

	private void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		on_back_button = TouchBackButton;
		// Taps on back stay off until _checkEffect reaches its final branch, so the user cannot
		// leave in the middle of an effect.
		DisableBackButton();


		// Called by the transition manager when the screen finishes sliding in;
		// OnSequenceChangeFinish clears it again so it fires once per entry.
		SwitchEffectManager.Instance.comp_in_func = OnSequenceChangeFinish;

		// 販売時間外はアイテムショップを非表示にする。
		LdbItemShop itemShopTable = LDBManager.Instance.GetTable<LdbItemShop>();
		// The order of the two moves matters. The profile button takes the ranking slot, and only
		// then does ranking take the hidden item shop slot, so both read the old positions.
		if (itemShopTable.IsShopTimeOk() == false)
		{
			itemShopButton.SetActive (false);
			managerProfileButton.transform.localPosition = rankingButton.transform.localPosition;
			rankingButton.transform.localPosition = itemShopButton.transform.localPosition;
		}

		// ランキングが存在するかどうか
		LdbLeague2 league2Table = LDBManager.Instance.GetTable<LdbLeague2>();
		// If the item shop branch already ran, the ranking position read here is the former item
		// shop slot, so the profile button moves there too.
		if( league2Table.ranking_exist_flag != 1)
		{
			rankingButton.SetActive(false);
			// rankingButtonの場所に、managerProfileButtonを配置する
			managerProfileButton.transform.localPosition = rankingButton.transform.localPosition;
		}

		// 期間中かどうか
		LdbMedalShop medalShopTable = LDBManager.Instance.GetTable<LdbMedalShop>();
		medalShopButton.GetComponent<UIButton>().isEnabled = medalShopTable.IsShopTimeOK();

		// マネージャーパネル
		managerProfileButton.SetActive (true);

		// During a ranking period the banner must be loaded first, and _loadBanner then starts
		// _initContents itself; otherwise contents are built immediately.
		if(league2Table.IsRanking())
		{
			StartCoroutine("_loadBanner");
		}
		else
		{
			// While a promotion is pending, the previous league's rewards are shown. The second
			// argument is true when that league id is above top_league, which makes every reward
			// of that league show as collected.
			if(league2Table.up_down_status == LdbLeague2.UP_STATUS || league2Table.up_down_status == LdbLeague2.UP_FINAL_STATUS)
			{
				StartCoroutine(_initContents(league2Table.before_league_id, league2Table.before_league_id > league2Table.top_league));
			}
			else
			{
				StartCoroutine(_initContents(league2Table.my_league, false));
			}
		}
	}

	/// <summary>
	/// Starts the banner download, keeps a connecting popup open while the download runs, then
	/// builds the banner and continues into _initContents. Because _initContents runs after the
	/// banner is active, the contents get shifted below it.
	/// </summary>
	private IEnumerator _loadBanner()
	{
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		BannerManager.Instance.StartDownload(new int[]{ll2.ranking_banner_id});
		// The popup appears only if the download is still running after StartDownload, so a banner
		// already loaded causes no popup flash.
		if(BannerManager.Instance.isLoading())
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f,0f,-10f), this);
			while(BannerManager.Instance.isLoading())
			{
				yield return null;
			}
			popup.GetComponent<SeqPopup>().Close();
		}

		// A null result leaves bannerParent inactive, and _initContents then keeps the contents at
		// their original height.
		GameObject banner = BannerManager.Instance.CreateBannerSprite(ll2.ranking_banner_id, bannerParent, Vector3.zero, Vector3.zero, null);
		if(banner != null)
		{
			bannerParent.SetActive(true);
			banner.GetComponentInChildren<UISprite>().pivot = UIWidget.Pivot.Top;
			banner.GetComponentInChildren<UISprite>().transform.localPosition = Vector3.zero;

			// 全国ランキング表示
			int point = ll2.ranking_point <= 0 ? 0 : ll2.ranking_point;
			bannerInfoLabel.text = point + "pt " + (point > 0 && ll2.ranking_order > 0 ? "全国" + ll2.ranking_order + "位": "順位なし");
		}

		if(ll2.up_down_status == LdbLeague2.UP_STATUS || ll2.up_down_status == LdbLeague2.UP_FINAL_STATUS)
		{
			StartCoroutine(_initContents(ll2.before_league_id, ll2.before_league_id > ll2.top_league));
		}
		else
		{
			StartCoroutine(_initContents(ll2.my_league, false));
		}
	}

	/// <summary>
	/// Removes any weather icons left from an earlier build so SetTopInfoBar does not stack a
	/// second set; nothing happens when the parent has no children.
	/// </summary>
	private void isWeatherInfo()
	{
		bool isWeather = false;
		int count = weatherProbInfoParent.transform.childCount;
		if(0 < count)
		{
			isWeather = true;
		}
		if(isWeather)
		{
			DestroyWeatherInfo(count);
		}
	}

	private void DestroyWeatherInfo(int count)
	{
		for(int i = 0; i < count; i++)
		{
			Destroy(weatherProbInfoParent.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Rebuilds the screen body for the given 1-based league id; it is safe to call again, because
	/// it clears the old weather icons and reward table first.
	/// </summary>
	public IEnumerator _initContents(int league, bool countstop_league_promotion)
	{
		isWeatherInfo();
		SetTopInfoBar();

		// The banner's measured height becomes the downward offset of contents. For example, a
		// 180-unit-tall banner puts contents at y = -180.
		if(bannerParent.activeSelf)
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(bannerParent.transform);
			float height = bounds.size.y;
			Vector3 pos = contents.transform.localPosition;
			pos.y = -height;
			contents.transform.localPosition = pos;
		}

		if(this.reward != null)
		{
			Destroy(this.reward);
			this.reward = null;
		}

		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();

		this.reward = NGUITools.AddChild(rewardParent, rewardPrefab);
		LeagueRewardTable lrt = this.reward.GetComponent<LeagueRewardTable>();

		// Init with false and every stamp shown marks all rewards of the league as already taken.
		// ll2.rewards is indexed league - 1, so league must be at least 1.
		if(countstop_league_promotion)//一時リーグ上への移行が止まっていたら
		{
			lrt.Init(league, false);
			for(int i = 0; i < ll2.rewards[league - 1].Length; i++)
			{
				lrt.ShowGetStamp(i);
			}
		}else{
			lrt.Init(league, true);
		}
		
		lrt.HideHeaderTab();
		
		// The reward table is nudged 26 units up from where the prefab places it, because its
		// header tab is hidden just above.
		Vector3 pos2 = this.reward.transform.localPosition;
		pos2.y += 26f;
		this.reward.transform.localPosition = pos2;

		// The table fills asynchronously; its Size is read next and is only valid after
		// IsInitialized.
		while(!lrt.IsInitialized)
		{
			yield return null;
		}

		// ライバルバナー表示用
		Vector3 bannerPos = this.leagueBannerParent.transform.localPosition;
		
		// The banner list starts 10 units below the bottom of the reward table. For example, a
		// table 400 units tall puts the banners at y = -410.
		bannerPos.y = -(lrt.Size.y + 10f);
		this.leagueBannerParent.transform.localPosition = bannerPos;

		CreateLeagueBanner();

		// Releases _checkEffect, which may already be waiting.
		isInitialized = true;
	}

	/// <summary>
	/// Entry point for every follow-up. It runs both after the transition and as the onFinish of
	/// each effect, so _checkEffect is evaluated again after each one.
	/// </summary>
	private void OnSequenceChangeFinish()
	{
		SwitchEffectManager.Instance.comp_in_func = null;
		StartCoroutine("_checkEffect");
	}

	private IEnumerator _checkEffect()
	{
		while(!isInitialized)
		{
			yield return null;
		}
		
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		
		// The conditions are checked in priority order. The tutorial comes first, then a pending
		// rank-up, then a promotion display, then a rematch; only when none applies is the screen
		// made interactive.
		if(!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.League))
		{
			this.GetComponent<LeagueTutorial>().onFinish = OnSequenceChangeFinish;
			this.GetComponent<LeagueTutorial>().StartTutorial();
		}
		else if(shouldShowRankUpEffect())
		{
			// A rank-up is requested from the server instead of shown directly, because the new
			// league is only known after the refresh.
			StartCoroutine("_networkLimitUp");
		}
		else if(ll2.up_down_status == LdbLeague2.UP_STATUS || ll2.up_down_status == LdbLeague2.UP_FINAL_STATUS)
		{
			// 一時リーグ移行中は、リーグの再描画処理
			this.GetComponent<ReMatchEffect>().onFinish = OnSequenceChangeFinish;
			this.GetComponent<LeagueRewardChangeEffect>().Action();
		}
		else if(ll2.is_all_game_finish_trigger)
		{
			this.GetComponent<ReMatchEffect>().onFinish = OnSequenceChangeFinish;
			this.GetComponent<ReMatchEffect>().Action();
		}
		else
		{
			// This is the only branch that re-enables back, so the screen stays locked until every
			// follow-up has finished.
			EnableBackButton();

			CheckRaidBossArrival();
		}
	}

	/** リーグに出現するレイドボスの登場通知を行う
	 *  ※キャラ確認ポップアップのことではない
	 */ 
	private void CheckRaidBossArrival()
	{
		// The checker receives this screen as its argument.
		GetComponent<RaidBossArrivalChecker>().Check(this);
	}

	// ランクアップ演出を表示する？
	private bool shouldShowRankUpEffect()
	{
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		
		// Rewards for the current league; the last element is treated as the highest win-point
		// threshold.
		LdbLeague2.Reward[] rewards = ll2.rewards[ll2.my_league-1];
		
		bool hasPromotion = ll2.my_league < ll2.top_league;
		// For example, with my_league 2, top_league 5 and a last reward at 30 win points, a player
		// with 30 or more points qualifies; a player already in top_league never does.
		bool winPointMax = ll2.my_win_points >= rewards[rewards.Length-1].win_point;
		
		return hasPromotion && winPointMax;
	}
	
	/// <summary>
	/// Sends the limit-up command, then refreshes league game info, and compares the league before
	/// and after to decide whether the rank-up effect plays when the connecting popup closes.
	/// </summary>
	private IEnumerator _networkLimitUp()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f,0f,-10f), this);
		
		// ランクアップ前のリーグIDを保持しておく
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		// Stored before the commands run so the effect can animate from the old league;
		// ShowRankUpEffect reads it.
		ll2.before_league_id = ll2.my_league;
		
		NwCmdLeague2LimitUp limitup = NetworkManager.Instance.GetCmd<NwCmdLeague2LimitUp>();
		limitup.ExecCmd();
		
		while(!limitup.IsFinished())
		{
			yield return null;
		}
		
		// リーグゲーム情報取得
		NwCmdLeague2GameInfo league2 = NetworkManager.Instance.GetCmd<NwCmdLeague2GameInfo>();
		league2.ExecCmd();
		while (!league2.IsFinished())
		{
			yield return null;
		}

		// Read after the game info refresh so it reflects the league the refreshed table now
		// holds.
		ll2.after_league_id	= ll2.my_league;

		// Only an actual increase marks the promotion status and plays the effect; otherwise the
		// flow simply re-checks through OnSequenceChangeFinish.
		if ( ll2.before_league_id < ll2.after_league_id )
		{
			ll2.up_down_status = LdbLeague2.UP_STATUS;
			popup.GetComponent<ui_popup_connecting>().onFinish = ShowRankUpEffect;
		}
		else
		{
			popup.GetComponent<ui_popup_connecting>().onFinish = OnSequenceChangeFinish;
		}
		
		popup.GetComponent<SeqPopup>().Close();
	}
	
	private void ShowRankUpEffect()
	{
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		// Placed at z -100 so it renders in front of the screen contents.
		GameObject effect = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/ResultWinPoint/LeagueChangeEffect") as GameObject);
		effect.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
		effect.GetComponent<LeagueChangeEffect>().onFinish = OnSequenceChangeFinish;
		effect.GetComponent<LeagueChangeEffect>().Action(ll2.before_league_id, true, true);  // UpDown状態のリーグIDが必要。
	}
	
	/// <summary>
	/// Handler for a rival banner tap. It starts a league game against that user, unless a
	/// transition is running or the player lacks the CP the rival costs.
	/// </summary>
	public void TouchBanner(int userId)
	{
		if(SequenceManager.Instance.IsChanging()) return;
		
		LdbUser userTable = LDBManager.Instance.GetTable<LdbUser>();
		LdbLeague2 league2Table = LDBManager.Instance.GetTable<LdbLeague2>();
		LdbLeague2.Adversary enemy = league2Table.SearchAdversary(userId);
		
		// SearchAdversary's result is compared with the requested id to confirm a match; on a
		// mismatch the tap does nothing.
		if(enemy.user_id == userId)
		{
			// CPが不足している場合は、CP不足ポップアップを表示する
			if(userTable.GetCurrentCp() < enemy.cp)
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_CP", new Vector3(0f,0f,-10f), this);
				popup.GetComponent<YesNoButtonPopup>().target = gameObject;
				return;
			}
			
			// もらった報酬の表記を更新
			GetComponent<LeagueTutorial>().Clear();
			
			LdbGame gameTable = LDBManager.Instance.GetTable<LdbGame>();
			gameTable.SetupLeagueGame(userId);
			
			// -1 clears any rental player choice left from earlier, so the league game starts
			// without one.
			userTable.Rental_user_id = -1;
			userTable.Rental_player_mng_id = -1;
			userTable.Rental_player_mst_id = -1;
			
			seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
			ChangeSequence("ui_pre_game_confirm", false, true);
		}
	}

	private void GoToGBShop()
	{
		GetComponent<LeagueTutorial>().Clear();
		ChangeSequence("ui_shop_GB", false, true);
	}
	
	public void CreateLeagueBanner()
	{
		StartCoroutine("_createLeagueBanner");
	}
	
	/// <summary>
	/// Rebuilds the rival banner list from ll2.adversary and then resizes the scroll collider to
	/// the new list height.
	/// </summary>
	private IEnumerator _createLeagueBanner()
	{
		// リーグバナーを削除
		if(leagueBannerParent.transform.childCount > 0)
		{
			// Children are destroyed from last to first, and one frame is waited so the old
			// banners are gone before the grid repositions.
			for(int i = leagueBannerParent.transform.childCount - 1; i >= 0; --i)
			{
				GameObject child = leagueBannerParent.transform.GetChild(i).gameObject;
				Destroy(child);
			}
			yield return null;
		}
		
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		
		List<LdbLeague2.Adversary> adversaryList = new List<LdbLeague2.Adversary>(ll2.adversary);
		
		// Sorts ascending by game_status through subtraction, so lower status values come first in
		// the list.
		adversaryList.Sort(
			delegate (LdbLeague2.Adversary x, LdbLeague2.Adversary y)
			{
				return x.game_status - y.game_status;
			}
		);

		// Walking the list backwards adds the highest-status banners to the grid first.
		for(int i = adversaryList.Count-1;i >= 0; i--)
		{
			GameObject banner = NGUITools.AddChild(leagueBannerParent, leagueBannerPrefab);
			// Each banner is named after its index in the sorted list; GetFirstLeagueBanner looks
			// banners up by that name.
			banner.name = i.ToString();
			
			LdbLeague2.Adversary adv = adversaryList[i];
			banner.GetComponent<LeagueBanner>().Init(adv.user_id, adv.team_name, adv.user_level, adv.cp, adv.total_of, adv.total_df, adv.emblem, adv.keyman_player_id, adv.game_status == (int)LdbLeague2.ADVERSARY_GAME_STATUS.NONE, adv.isBan, adv.rankType, adv.leagueId, adv.star_num);

		}
		leagueBannerParent.GetComponent<UIGrid>().Reposition();
		
		// Waits one frame after Reposition so the measured bounds include the banners in their new
		// layout.
		yield return null;
		
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(scrollPanelCollider.transform);
		// Centering half the height below the origin makes the collider span from y = 0 down to
		// -height. For example, a height of 600 gives a center of -300.
		scrollPanelCollider.center = new Vector3(0.0f, -b.size.y * 0.5f, 0.0f);
		scrollPanelCollider.size = new Vector3(UiConfig.SCREEN_WIDTH, b.size.y, 0.0f);
	}
	
	public GameObject GetFirstLeagueBanner()
	{
		// Returns the banner at sorted index 2, or null when fewer than three rivals exist.
		Transform ban = leagueBannerParent.transform.Find("2");
		if(ban != null) return ban.gameObject;
		return null;
	}
	
	private void TouchBackButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		// もらった報酬の表記を更新
		GetComponent<LeagueTutorial>().Clear();
		TouchBackMyPage();
	}

	private void TouchRankingButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;

		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		
		// The ranking list is fetched from the server only when it has not been loaded yet; later
		// taps open the popup directly.
		if(ll2.ranking_users == null)
		{
			StartCoroutine("_waitNetworkRanking");
		}
		else
		{
			OpenRankingPopup();
		}
	}

	private IEnumerator _waitNetworkRanking()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f,0f,-10f), this);
		
		NwCmdLeague2Ranking ranking = NetworkManager.Instance.GetCmd<NwCmdLeague2Ranking>();
		ranking.ExecCmd();
		while (!ranking.IsFinished())
		{
			yield return null;
		}
		
		// The ranking popup opens only after the connecting popup has finished closing.
		popup.GetComponent<ui_popup_connecting>().onFinish = OpenRankingPopup;
		popup.GetComponent<SeqPopup>().Close();
	}

	private void OpenRankingPopup()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_league_ranking_reward", new Vector3(0f,0f,-10f), this);
		popup.GetComponent<ui_popup_league_ranking_reward>().Init(ui_popup_league_ranking_reward.Mode.LastPointReward, this);
	}

	private void TouchItemShopButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		// もらった報酬の表記を更新
		GetComponent<LeagueTutorial>().Clear();
		ChangeSequence("ui_item_shop", false, true);
	}

	private void TouchMedalShopButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		// もらった報酬の表記を更新
		GetComponent<LeagueTutorial>().Clear();
		ChangeSequence("ui_medal_shop", false, true);
	}

	private void TouchManagerProfileButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		// もらった報酬の表記を更新
		GetComponent<LeagueTutorial>().Clear();
		seq_manager_profile.TargetUserId = -1;				// -1は自分のプロフィールに。
		ChangeSequence("ui_manager_profile", false, true);
	}
	
	private void TouchRankingRewardButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;

		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		LdbInformation imp = LDBManager.Instance.GetTable<LdbInformation>();
		
        LdbInformation.Information imformation = imp.SearchInformation(ll2.ranking_reward_info_id);
        // An info_id of -1 means no information entry exists, so the built-in point reward popup
        // is shown instead.
        if (imformation.info_id != -1) {
            GameObject p = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_information", new Vector3(0f,0f,-10f), this);
            p.GetComponent<ui_popup_information>().ChangeHeaderText("league_popup_text_midashi_rewards", 25f);
            p.GetComponent<ui_popup_information>().SetTitleSkipFlag(true);
            p.GetComponent<ui_popup_information>().Init(imformation);
        } else {
            GameObject p = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_league_ranking_reward", new Vector3(0f,0f,-10f), this);
            p.GetComponent<ui_popup_league_ranking_reward>().Init(ui_popup_league_ranking_reward.Mode.PointReward, this);
        }
	}

	private void TouchSpecialEffectBonusButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_specialeffect_information", new Vector3(0f,0f,-10f), this);
		popup.GetComponent<ui_popup_specialeffect_information>().Init();
	}

	private void SetTopInfoBar()
	{
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		int league = ll2.my_league;
		// The displayed league number is capped at top_league, so a stored league above the top
		// shows as the top.
		InfoBarLabel.text = "リーグ" + Mathf.Min(league, ll2.top_league) ;
		
		List<System.Collections.Generic.KeyValuePair<int, float>> weater_pairs = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, float>>(ll2.w_pairs);
		int count = 0;
		float sp = 66;                         // 気象確率アイコンの間隔
		
		LdbWeather.GameWindow window = LdbWeather.GameWindow.LEAGUE_TOP;   // リーグの左上の場合
		// Icons are placed in reverse weather_order, each 66 units further left than the previous
		// one, with zero-probability weathers skipped. For example, three non-zero weathers sit at
		// x offsets 0, -66 and -132, and the last one in weather_order is rightmost.
		for(int i = LdbWeather.weather_order.Length - 1; i >= 0; i--)
		{
			for(int j = 0; j < weater_pairs.Count; j++)
			{
				if(weater_pairs[j].Key == LdbWeather.weather_order[i] )
				{
					// 気象の値が0の場合は表示しない。
					if(weater_pairs[j].Value != 0f)
					{
						GameObject go = NGUITools.AddChild(weatherProbInfoParent, weatherProbInfoPrefab);
						WeatherProbInfo script = go.GetComponent<WeatherProbInfo>();
                        script.Init(weater_pairs[j].Key, weater_pairs[j].Value, window);

						Vector3 pos = go.transform.localPosition;
						pos.x -= sp * count;
						// z -2 keeps the icons in front of their parent's widgets.
						pos.z = -2;
						go.transform.localPosition = pos;
						
						count++;
					}
				}
			}
		}  

	}
}
