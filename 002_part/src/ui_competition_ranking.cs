/*
 * Shows the competition ranking list, either within the user's own team or across all entries,
 * with paging, a jump to the user's own rank, and links to manager profiles. Start either shows a
 * counting-in-progress notice with only the user's own banner, or runs RefreshContents.
 * RefreshContents waits for the ranking and point requests, fills the header labels, builds or
 * reuses the list contents, and updates the page buttons. position, userRankingFlag, IsUpdating,
 * isOpenPopUp and connectingPopup are shared by the touch handlers and coroutines. The static mode
 * persists across sequence changes, so switching modes works by reloading this same sequence.
 */
using UnityEngine;
using System.Collections;

public class ui_competition_ranking : SeqBase
{
	// ----------------------------------------
	public UIDraggablePanel ContentsParent;
	public UILabel teamName;
	public UILabel order;
	public UILabel date;
	public UILabel teamPoint;
	public GameObject allButton;
	public UISprite titleSprite;
	public GameObject prevButton;
	public GameObject nextButton;
	public UILabel orderRange;

	public GameObject parts;
	public GameObject notice;
	public CompetitionRankingBanner noticeBanner;
	public UILabel noticeLabel;

	public GameObject rankingBannerPrefab;
	private LdbCompetition ldbCompetition = null;
	private GameObject contents = null;
	/// <summary>
	/// When true, the ranking request sends 1 as its last argument; the next, previous and top
	/// buttons clear it and the my-rank button sets it.
	/// </summary>
	private bool userRankingFlag = false;
	/// <summary>
	/// One connecting popup is shared by every coroutine here: each opens it only when null, and
	/// closes and nulls it after its wait; OnDestroy closes any popup still open.
	/// </summary>
	private GameObject connectingPopup = null;
	/// <summary>
	/// 1-based first rank of the requested page; after each refresh it is replaced by the server's
	/// user_position.
	/// </summary>
	private int position = 1;

	/// <summary>
	/// Set and cleared by the callbacks handed to the list contents; while set, every touch handler
	/// returns at once.
	/// </summary>
	private bool isOpenPopUp = false;
	public enum Mode
	{
		Team = 0,
		All
	}
	/// <summary>
	/// True for the whole of RefreshContents; it blocks only the four paging handlers, not back,
	/// detail or mode switching.
	/// </summary>
	private bool IsUpdating { get; set; }
	/// <summary>
	/// Static, so it keeps its value when the sequence reloads; back navigation and profile
	/// navigation reset it to Team.
	/// </summary>
	public static Mode mode { get; set;}
	
	void OnDestroy()
	{
		if(connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
	}

	IEnumerator Start()
	{
		ldbCompetition = LDBManager.Instance.GetTable<LdbCompetition> ();
		SequenceManager.Instance.ShowHeader ();
		SequenceManager.Instance.ShowFooter ();
		Footer.Instance.Enabled ();
		
		// The notice is shown during the daily interval only while
		// IsDailyIntervalAndFinishedCounting still returns -1, and during the final interval
		// regardless.
		bool dailyNotice = ldbCompetition.IsDairyInterval (false) && (ldbCompetition.IsDailyIntervalAndFinishedCounting () == -1);
		if(dailyNotice ||
			ldbCompetition.IsFinalInterval (false)) {
			yield return StartCoroutine (ShowNotice ());
		}
		else {
			position = 1;
			StartCoroutine (RefreshContents ());
		}
	}
	
	/// <summary>
	/// Builds text such as "21〜40位" from the contents' TopOrder 21 and LastOrder 40; it does
	/// nothing before the contents exist.
	/// </summary>
	void SetOrderRange()
	{
		if (contents != null)
		{
			CompetitionRankingContents parts = contents.GetComponent<CompetitionRankingContents>();
			orderRange.text = parts.TopOrder.ToString() + "〜" + parts.LastOrder.ToString ()+"位";
		}
	}

	/// <summary>
	/// Hides the list, shows the notice panel, and requests only the own team's ranking from
	/// position 1 with the own-entry flag set, then shows the logged-in user's banner, or hides the
	/// banner when the user list is null or has no matching entry.
	/// </summary>
	IEnumerator ShowNotice()
	{
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin> ();

		// 集計中表示
		notice.SetActive(true);
		parts.SetActive (false);

		// 切り抜きラインに引っかからないように調整
		GameObject creatured = (GameObject)Instantiate (rankingBannerPrefab);
		noticeBanner = creatured.GetComponent<CompetitionRankingBanner> ();
		noticeBanner.transform.parent = notice.transform;
		Vector3 bannerPos = noticeBanner.transform.localPosition;
		bannerPos.y = 225;
		noticeBanner.transform.localPosition = bannerPos;
		noticeBanner.transform.localScale = Vector3.one;

		noticeLabel.text = ldbCompetition.event_data.name + "\nただいま集計中です。\n完了までしばらくおまちください。";

		// 通信中ポップアップ
		if (connectingPopup == null)
		{
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_connecting", new Vector3 (0, 0, -15), this);
		}

		bool rankingFinished = false;
		// The finish callback is replaced on each request and captures the local flag, which the
		// loop below checks once per frame.
		ldbCompetition.actionGetCompetitionRankingFinish = () =>
		{
			rankingFinished = true;
		};

		// 自分自身のみを取得
		ldbCompetition.GetCompetitionRanking(ldbCompetition.user_info.team_id, 1, 1);

		while (!rankingFinished) {
			yield return 0;
		}

		// 通信中ポップアップ
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup> ().Close ();
			connectingPopup = null;
		}
	

		if (ldbCompetition.ranking_info.users != null)
		{
			// 自チームを取得
			LdbCompetition.RANKING_INFO.USER_INFO data = null;
			for (int i = 0; i < ldbCompetition.ranking_info.users.Length; i++) {
				LdbCompetition.RANKING_INFO.USER_INFO u = ldbCompetition.ranking_info.users[i];
				if(u.ranking_user_id == ll.User_id)
				{
					data = u;
					break;
				}
			}

			if (data != null)
			{
				// -1 is passed in the rank slot, and status_ban equal to 1 is passed as a flag.
				noticeBanner.Init(data.ranking_user_id, data.ranking_team_name, data.ranking_team_id, data.ranking_point, data.ranking_win_num, data.keyman_player_mst_id, data.keyman_player_mng_id, data.ranking_emblem, -1, data.status_ban == 1, data.star,
								  true, null, data.keyman_level, data.keyman_offense_bonus);
			}
			else
			{
				noticeBanner.gameObject.SetActive(false);
			}
		}
		else
		{
			noticeBanner.gameObject.SetActive(false);
		}
	}

	private IEnumerator _waitNetworkRanking()
	{
		// 通信中ポップアップ
		if (connectingPopup == null)
		{
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_connecting", new Vector3 (0, 0, -15), this);
		}

		// Both finish callbacks are set before any request is sent. The ranking request passes the
		// own team id in Team mode or -1 in All mode, the current position, and 1 only while
		// userRankingFlag is set; the point request is sent only after the ranking callback fires.
		bool rankingFinished = false;
		ldbCompetition.actionGetCompetitionRankingFinish = () =>
		{
			rankingFinished = true;
		};

		bool pointFinished = false;
		ldbCompetition.actionGetCompetitionPointFinish = () =>
		{
			pointFinished = true;
		};

		// ランキングを再取得
		ldbCompetition.GetCompetitionRanking(mode == Mode.Team ? ldbCompetition.user_info.team_id : -1, position, userRankingFlag ? 1 : 0);

		while (!rankingFinished) {
			yield return 0;
		}
		
		ldbCompetition.GetCompetitionPoint ();
		
		while (!pointFinished) {
			yield return 0;
		}

		// 通信中ポップアップ
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup> ().Close ();
			connectingPopup = null;
		}
	}


	/// <summary>
	/// The contents object is created once under ContentsParent and reused; Init runs on every
	/// refresh, wiring the popup open and close callbacks and TouchDetailButton.
	/// </summary>
	private void CreateRankingContents()
	{
		if (contents == null)
		{
			contents = NGUITools.AddChild (ContentsParent.gameObject, Resources.Load ("Prefabs/UI_Parts/League/Competition/CompetitionRankingContents") as GameObject);
		}
		contents.GetComponent<CompetitionRankingContents>().Init (
		() => {  // ポップアップ開始
			isOpenPopUp = true;
		},
		() => {  // ポップアップ終了
			isOpenPopUp = false;
		},
		this.TouchDetailButton);
	}

	public void TouchBackButton()
	{
		if(isOpenPopUp || SequenceManager.Instance.IsChanging())
			return;

		ui_league_top2.currentTab = ui_league_top2.TabType.Competition;
		ui_competition_ranking.mode = Mode.Team;
		ChangeSequence ("ui_league_top2");
	}
	
	public void TouchDetailButton(int user_id)
	{
		if(isOpenPopUp || SequenceManager.Instance.IsChanging())
			return;

		StartCoroutine (waitGetManagerProfile(user_id));
	}

	/// <summary>
	/// Fetches the profile behind the connecting popup, then shows a restriction message when it is
	/// not browsable, or stores the target id, resets the tab and mode, and changes to the profile
	/// sequence.
	/// </summary>
	private IEnumerator waitGetManagerProfile(int user_id)
	{
		// 通信中ポップアップ
		if (connectingPopup == null) {
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_connecting", new Vector3 (0, 0, -15), this);
		}
		
		LdbFriend lf = LDBManager.Instance.GetTable<LdbFriend> ();
		
		bool is_finished = false;
		lf.onGetManagerProfileFinish = ()=>
		{
			is_finished = true;
		};
		lf.GetManagerProfile (user_id);
		
		while( !is_finished ){
			yield return 0;
		}

        // 通信中ポップアップ
        if (connectingPopup != null)
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }

		if (!lf.manager_profile.browsable) 
		{
			GameObject kiyaku = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0, 0, -15), this);
			kiyaku.GetComponent<ui_popup_message>().SetTitle("閲覧制限", false);
			kiyaku.GetComponent<ui_popup_message>().message.text = "ユーザーの設定により、\n監督プロフィールを閲覧できなくなっております。";
			kiyaku.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			ui_league_top2.currentTab = ui_league_top2.TabType.Competition;
			ui_competition_ranking.mode = Mode.Team;
			seq_manager_profile.TargetUserId = user_id;
			ChangeSequence ("ui_manager_profile");
		}
	}
	
	public void TouchNextButton()
    {
		if(isOpenPopUp || SequenceManager.Instance.IsChanging() || IsUpdating)
			return;
		
		// With ranking_disp_num 20, position 1 becomes 21; there is no upper clamp here, because
		// UpdatePageButton hides this button on the last page.
		position += ldbCompetition.constant_data.ranking_disp_num;
		// 自分のみフラグOFF
		userRankingFlag = false;
        
		StartCoroutine (RefreshContents ());
    }
	
	public void TouchPrevButton()
    {
		if(isOpenPopUp || SequenceManager.Instance.IsChanging() || IsUpdating)
			return;
		
		// Clamped at 1: position 11 minus 20 gives -9, which becomes 1.
		position -= ldbCompetition.constant_data.ranking_disp_num;
		if(position < 1)
			position = 1;
		// 自分のみフラグOFF
		userRankingFlag = false;
		
		StartCoroutine (RefreshContents ());
    }

	public void TouchTopOrderButton()
	{
		if(isOpenPopUp || SequenceManager.Instance.IsChanging() || IsUpdating)
			return;

		position = 1;

		// 自分のみフラグOFF
		userRankingFlag = false;
		
		StartCoroutine (RefreshContents ());
    }

    public void TouchMyOrderButton()
    {
		if(isOpenPopUp || SequenceManager.Instance.IsChanging() || IsUpdating)
			return;

		StartCoroutine (_TouchMyOrderButton());
	}

	/// <summary>
	/// After the refresh, finds the user's index in the returned list and scrolls to it only when
	/// the index is at least 1, so index 0 or -1 (not found) leaves the scroll as it is.
	/// </summary>
	private IEnumerator _TouchMyOrderButton()
	{
		// 自分のみフラグON
		userRankingFlag = true;

        yield return StartCoroutine (RefreshContents());

		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		int index = -1;
		for (int i = 0; i < ldbCompetition.ranking_info.users.Length; i++)
		{
			LdbCompetition.RANKING_INFO.USER_INFO u = ldbCompetition.ranking_info.users[i];

			if (u.ranking_user_id == ll.User_id)
			{
				index = i;
				break;
			}
		}

		if (index >= 1)
		{
			CompetitionRankingContents rankingContents = contents.GetComponent<CompetitionRankingContents>();
			rankingContents.SetScrollPosition(index);
		}
	}

	public void TouchAllButton()
	{
		if(isOpenPopUp || SequenceManager.Instance.IsChanging())
			return;
		
		if( mode == Mode.Team )
			mode = Mode.All;
		else
			mode = Mode.Team;

		// Reloads this sequence so that Start runs again with the toggled mode.
		ChangeSequence ("ui_competition_ranking", true);
	}

	IEnumerator RefreshContents()
	{
        IsUpdating = true;

        // 通信
        yield return StartCoroutine (_waitNetworkRanking ());

        // Only All mode swaps the title, the button label and its width; Team mode keeps the
        // prefab's sprites, which a reload restores.
        if (mode == Mode.All)
        {
            titleSprite.spriteName = "text_title_zentairanking";
            UISprite sprite = allButton.transform.Find("Label").GetComponent<UISprite>();
            sprite.spriteName = "btn_txt_teamnai";
            Vector3 size = sprite.transform.localScale;
            size.x = 90;
            sprite.transform.localScale = size;
        }

		// 自分のチーム名
        teamName.text = ldbCompetition.GetTeamData(ldbCompetition.user_info.team_id).name;
		// 順位
		int myRank = mode == Mode.All ? ldbCompetition.user_info.rank_in_all.value : ldbCompetition.user_info.rank_in_team.value;
		order.text = "あなたの順位  " + myRank.ToString() + "位";

		// ランキングデータ取得日時
		System.DateTime count_date = ldbCompetition.ranking_info.count_date;
		// 日付跨ぎはその時点で集計完了した日時ランキングデータを見る。
		if (ldbCompetition.IsDailyIntervalAndFinishedCounting() != -1)
		{
			// A value other than -1 is taken as the match whose end time replaces count_date,
			// unless that match has match_id -1.
			LdbCompetition.MATCH_DATA match = ldbCompetition.GetMatchData(ldbCompetition.IsDailyIntervalAndFinishedCounting());
			if (match.match_id != -1)
			{
				count_date = match.end;
			}
		}
		// For example, 3 July at 9:05 gives "07/03 09:05時点".
		date.text = count_date.Month.ToString("D2") + "/" + count_date.Day.ToString ("D2") + " " + count_date.Hour.ToString ("D2") + ":" + count_date.Minute.ToString ("D2") + "時点";
		// 集計獲得ポイント
		teamPoint.text = "集計獲得ポイント " + ldbCompetition.user_info.point.value.ToString();

		// Paging continues from the server's page start, not from the requested one.
		position = ldbCompetition.user_position;
		
		// 作る
		CreateRankingContents ();
		// 表示順位切り替えボタン
		SetOrderRange ();

		// ページ移動ボタン
		UpdatePageButton();

        IsUpdating = false;
	}

	/// <summary>
	/// Prev is hidden only at position 1. Next shows while the page's last rank is below the total:
	/// position 21 with 20 per page gives 40, hidden for a total of 40 and shown for 41.
	/// </summary>
	void UpdatePageButton()
	{
		prevButton.SetActive(position != 1);
		nextButton.SetActive(position + ldbCompetition.constant_data.ranking_disp_num - 1 < ldbCompetition.ranking_total_num);
	}
}
