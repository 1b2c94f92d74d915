/*
 * Shows the competition matchmaking result. It builds one banner for each of three rank slots from
 * the competition table's adversary list, puts the event name and today's non-zero weather chances
 * in the top bar, and sizes a scroll collider to fit the banners. Awake runs initContents, which
 * clears old weather cards before adding new ones and rebuilds the banners in a coroutine. Tapping
 * a banner checks stamina and the match term, sets up the match on the server and locally, and
 * moves to the pre-game screen. A team picked from the filter popup is stored in selectTeamId,
 * matching data is fetched again, and the banners are rebuilt with that filter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/**
 * 対抗戦 マッチング結果表示シーン
 */
public class ui_competition_matching_result : SeqBase 
{
	public GameObject contents;
    public GameObject leagueBannerPrefab;
    public GameObject leagueBannerParent;
	public BoxCollider scrollPanelCollider;	// スクロールパネルのコライダー
    public UILabel InfoBarLabel = null;

    public GameObject weatherProbInfoPrefab;
    public GameObject weatherProbInfoParent;
	/// <summary>
	/// Team filter for banner selection; -1 means no filter, so any adversary of a rank qualifies.
	/// </summary>
	private int selectTeamId;

	void Awake()
	{
		selectTeamId = -1;
		
		SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.ShowFooter();

		on_back_button = TouchBackButton;
		// The back button stays off until initContents has built the screen and turns it back on.
		DisableBackButton();

    	initContents();
	}

	private void isWeatherInfo()
	{
		bool isWeather = false;
		// Clears weather cards left from an earlier initContents so SetTopInfoBar does not stack a
		// second set.
		int child_count = weatherProbInfoParent.transform.childCount;
		if (child_count > 0) {
			isWeather = true;
		}

		if (isWeather) {
			DestroyWeatherInfo(child_count);
		}
	}

	private void DestroyWeatherInfo(int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Indexing forward while destroying works because Unity defers the actual removal to
			// the end of the frame, so the children keep their indices during this loop.
			UnityEngine.Object.Destroy(weatherProbInfoParent.transform.GetChild(i).gameObject);

		}
	}

    public void initContents()
    {
		isWeatherInfo();
        SetTopInfoBar();
        CreateLeagueBanner();

		// 戻るボタンを有効化
		EnableBackButton();
	}

	/// <summary>
	/// Runs as a coroutine so it can wait on popups; cp is the stamina cost. Nothing happens if the
	/// lookup returns an adversary whose user_id differs from the tapped one.
	/// </summary>
	public IEnumerator TouchBanner(int userId, int cp=1)
    {
        if (SequenceManager.Instance.IsChanging())
            yield break;

        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        LdbCompetition ldbComp = LDBManager.Instance.GetTable<LdbCompetition>();
		LdbCompetition.Adversary ad = ldbComp.SearchAdversary(userId);	// adversaryを検索で取得
		if (ad.user_id == userId)
		{
			// スタミナチェック
			if(ldbUser.GetCurrentCp() < cp) {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
					"ui_popup_lack_of_CP", new Vector3(0f, 0f, -20f), this);
				popup.GetComponent<YesNoButtonPopup>().target = gameObject;
				ui_popup_lack_of_CP popup_lack_cp = popup.GetComponent<ui_popup_lack_of_CP>();
				popup_lack_cp.match_mode = NwCmdCpRecovery.MATCH_TYPE.COMPETITION;
				// Polls each frame until the player answers; only No aborts, and Yes lets the
				// match start proceed.
				while (!popup_lack_cp.TouchYes && !popup_lack_cp.TouchNo) {
					yield return null;
				}
				if (popup_lack_cp.TouchNo) {
					yield break;	// 抜ける
				}
			}

			// 対抗戦が時間外
			if(!ldbComp.IsAnyMatchTerm()) {
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
					"ui_popup_message", new Vector3(0f, 0f, -20f), this);
				popup.GetComponent<ui_popup_message>().SetMessage("対抗戦試合終了時間となりました。");
				popup.GetComponent<OneButtonPopup>().onTouchButton = GotoCompetitionTop;
				popup.GetComponent<ResizePopup>().SizeToFit();
				yield break;
			}

			// SERVER SETUP
			ldbComp.DecideMatchingPlayer(userId, cp);

			// LOCAL SETUP
			LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();		
			ldbGame.SetupCompetition();

			// Clears any rental player so the match uses the player's own cards.
			ldbUser.Rental_user_id = -1;
			ldbUser.Rental_player_mng_id = -1;
			ldbUser.Rental_player_mst_id = -1; // -1なら持ちカード指示
			seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
			ChangeSequence("ui_pre_game_confirm");
		}
    }

    public void CreateLeagueBanner()
    {
        StartCoroutine("_createLeagueBanner");
    }

	private IEnumerator _createLeagueBanner()
	{
		// Old banners are destroyed and one frame is yielded so they are gone before the new ones
		// are added and the grid repositions.
		if (leagueBannerParent.transform.childCount > 0)
		{
			for (int i = leagueBannerParent.transform.childCount - 1; i >= 0; --i)
			{
				UnityEngine.Object.Destroy(leagueBannerParent.transform.GetChild(i).gameObject);
			}
		
			yield return null;
		}

        LdbCompetition ldbComp = LDBManager.Instance.GetTable<LdbCompetition>();
        List<LdbCompetition.Adversary> adversaryList = new List<LdbCompetition.Adversary>(ldbComp.adversary);

		// ランク別のバナーを生成
		for (int i = 0; i< 3; ++i)
		{
			LdbCompetition.Adversary adv = new LdbCompetition.Adversary();
			adv.user_id = -1;
			
			for (int j = 0; j < adversaryList.Count; ++j)
			{
				var item = adversaryList[j];
				if(item.rankType == i)
				{
					if (selectTeamId != -1)
					{
						if (adversaryList[j].team_id != selectTeamId)
						{
							continue;
						}
					}

					adv = adversaryList[j];
					break;
				}
			}
            
			GameObject go = NGUITools.AddChild(leagueBannerParent, leagueBannerPrefab);
			go.name = i.ToString();
			var td = ldbComp.GetTeamData(adv.team_id);
			go.GetComponent<CompetitionMatchingPlayerBanner>().Init(adv.user_id, td.name, adv.team_name, adv.user_level, adv.cp, adv.total_of, adv.total_df, adv.emblem, adv.keyman_player_id, adv.isBan, adv.rankType, adv.leagueId, adv.point_bonus, adv.star_num, td.glaph_color);
		}
		
        leagueBannerParent.GetComponent<UIGrid>().Reposition();
		
	    // Gridの更新が非同期で行われているため更新が終わるまでWaitをかける
		yield return null;
		
		
		// スクロールバーのためのコライダー設定
		Bounds widget_bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollPanelCollider.transform);
		// Centring at minus half the height puts the collider's top at the parent's origin so it
		// spans the banners downward; 600 units of banners give centre y -300 and height 600, as
		// wide as the screen.
		scrollPanelCollider.center = new Vector3(0, -widget_bounds.size.y * 0.5f, 0);
		scrollPanelCollider.size = new Vector3(UiConfig.SCREEN_WIDTH, widget_bounds.size.y, 0);

	}


	/**
	 * 戻るボタンを押した
	 */
	void TouchBackButton()
	{
		// シーケンスが変更中なら処理しない
		if ( SequenceManager.Instance.IsChanging() )
			return;
		TouchBack();
	}

	private void ShowFilterPopup()
	{
		LdbCompetition ldbComp = LDBManager.Instance.GetTable<LdbCompetition>();

		// 対抗戦シーズンマスターのデータから対象チームの数を設定
		ui_popup_select_entry_team_ex.TEAM_DATA[] teamData = new ui_popup_select_entry_team_ex.TEAM_DATA[ldbComp.team_datas.Length - 1];

		// 所属チーム以外の参加チームをポップアップに登録
		int index = 0;
		for (int i = 0; i < ldbComp.team_datas.Length; ++i)
		{
			if (ldbComp.team_datas[i].id != ldbComp.user_info.team_id)
			{
					teamData[index].id = ldbComp.team_datas[i].id;
					teamData[index].name = ldbComp.team_datas[i].name;
					++index;
			}
		}

		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_select_entry_team_ex", 
			new Vector3(0f, 0f, -10f), this);
		popup.GetComponent<ui_popup_select_entry_team_ex>().SetInformationText("対戦したいチームに所属する相手を\n優先して抽出します");
		popup.GetComponent<ui_popup_select_entry_team_ex>().Init(SelectCompetitionTeam, teamData
			, -10f, string.Empty, string.Empty,false);

		popup.GetComponent<ui_popup_select_entry_team_ex>().SetTitle("対戦チーム選択");
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	void SelectCompetitionTeam(ui_popup_select_entry_team_ex.E_RESULT _result, int _team_id)
	{
		// Cancel or the enum's default value closes the popup without changing the filter.
		if ( _result == ui_popup_select_entry_team_ex.E_RESULT.CANCEL || _result == default(ui_popup_select_entry_team_ex.E_RESULT) )
		{
			// ポップアップを閉じる
			return;
		}

		selectTeamId = _team_id;
		// The chosen team is kept so the rebuilt banners favour it, and the matching request is
		// sent with it.
		StartCoroutine(touchGotoMatchingButton(selectTeamId));
	}

	private IEnumerator touchGotoMatchingButton(int team_id = -1) {

		var ldb_competition = LDBManager.Instance.GetTable<LdbCompetition>();

		// 接続中ポップアップ表示
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting",
				new Vector3(0f, 0f, -10f), this);
		bool connecting = true;
		// The finish callback clears connecting; the loop below yields each frame until it fires,
		// then the connecting popup is closed.
		ldb_competition.actionGetCompetitionMatchingFinish = () =>
		{
			connecting = false;
		};
        ldb_competition.GetCompetitionMatching(team_id);
		while (connecting)
		{
			yield return null;
		}
		if (popup != null) {
			popup.GetComponent<SeqPopup>().Close();
		}

		// 0 or 2 シーケンス切り替え
		if (ldb_competition.matching_error == 0 || ldb_competition.matching_error == 2) {
			ChangeSequence("ui_competition_matching_result");
		}

		// 1 帰る
		if (ldb_competition.matching_error == 1) {
			yield break;
		}
		CreateLeagueBanner();
	}

	void OutOfTerm()
	{
		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_message", new Vector3(0f, 0f, -10f), this);
		go.GetComponent<ui_popup_message>().SetTitle("期間外", false, 0);
		go.GetComponent<ui_popup_message>().SetMessage("対抗戦は開催していません。\nマイページに戻ります。");
		// The popup's single button leads to GotoMyPage, which clears the back history before
		// leaving.
		go.GetComponent<OneButtonPopup>().onTouchButton = GotoMyPage;
		go.GetComponent<ResizePopup>().SizeToFit();
	}
	
	void GotoMyPage()
	{
		SequenceManager.Instance.ResetBackSequence();
		ChangeSequence("ui_mypage");
	}

    /// <summary>
    /// 上の情報バー表示設定
    /// </summary>
    private void SetTopInfoBar()
    {
		// ラベルにイベント名表示
		LdbCompetition ldbComp = LDBManager.Instance.GetTable<LdbCompetition>();
        InfoBarLabel.text = ldbComp.event_data.name;

		// 天候表示処理
		LdbCompetition.MATCH_DATA matchData = ldbComp.GetTodayMatchData(false);
		// match_id -1 means no match today, so the top bar keeps only the event name and gets no
		// weather cards.
		if (matchData.match_id == -1) { return; } 

		List<KeyValuePair<int, float>> weatherPairs = new List<KeyValuePair<int, float>>(matchData.weather_pairs);
		int childCount = 0;
		const float WEATHER_INTERVAL = 66.0f;
		LdbWeather.GameWindow window = LdbWeather.GameWindow.LEAGUE_TOP;
		// weather_order is walked from its end, and each weather with a non-zero chance is placed
		// 66 units left of the previous card; three such weathers land at x offsets 0, -66 and
		// -132 from the prefab's position, so earlier entries of weather_order end up further
		// left.
		for (int i = LdbWeather.weather_order.Length - 1; i >= 0; --i) {
			for (int j = 0; j < weatherPairs.Count; ++j) {
				if (weatherPairs[j].Key == LdbWeather.weather_order[i]) {
					if (weatherPairs[j].Value != 0) {
						// 天候フリップカード全てを生成し対象の天候カードを表示する
						GameObject go = NGUITools.AddChild(weatherProbInfoParent, weatherProbInfoPrefab);
						WeatherProbInfo script = go.GetComponent<WeatherProbInfo>();
						script.Init(weatherPairs[j].Key, weatherPairs[j].Value, window);
						
						Vector3 position = go.transform.localPosition;
						position.x -= WEATHER_INTERVAL * childCount;
						position.z = -2;
						go.transform.localPosition = position;
						
						// 横にどんどんカードを増やしていく
						childCount += 1;
					}
				}
			}
		}
    }

	private void GotoCompetitionTop()
	{
		// Reached from the term-ended popup in TouchBanner.
		ChangeSequence("ui_league_top2");
	}
}
