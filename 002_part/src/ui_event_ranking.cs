/*
 * Shows a paged event ranking for one of four event types, chosen by the static mode, together
 * with the player's own record for that event. Each refresh resolves an event id for the mode and
 * then fetches the ranking page, plus a personal record for time attack and goal rush. It fills a
 * record panel and builds or reuses a scrolling list. The list is re-initialised each time, or a
 * notice appears when there is no data. Paging, jumping to the player's own rank and opening a
 * user's profile all run as coroutines. A shared connecting popup stays open during each request,
 * and the IsUpdating and isOpenPopUp flags block input while work is under way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//イベントランキング画面
public class ui_event_ranking : SeqBase
{
    /// <summary>
    /// 開催中のイベント種類
    /// </summary>
    public enum Mode
    {
        TimeAttack = 0, //タイムアタック
        GoalRush,       //ゴールラッシュ
        CrownMatch,     //クラウンリーグ
        Penetrate,      //知力・体力の女神復活祭
    };

    /// <summary>
    /// ランキング情報
    /// </summary>
    public class RANKING_INFO
    {
        public class USER_INFO
        {
            public int		ranking_user_id;	//ランキング情報ユーザID
            public string	ranking_team_name;	//ユーザのランキング表示設定チーム名
            public int		ranking_emblem;	//ユーザのマスクデータ
            public int		ranking_order;	//ユーザの現在の順位
            public int		score_1;	//ふたつのスコアのうちのひとつ目のスコア値
            public int		score_2;	//ふたつのスコアのうちのふたつ目のスコア値
            public int		keyman_player_mst_id;	//キーマンの選手マスタデータID
            public long		keyman_player_mng_id;	//キーマンの選手キャラ管理データID
            public int		status_ban;	//アカウントステータスロック
            public int		star;	//選手の★
        };

        //情報本体
        public RANKING_INFO.USER_INFO[] users;
        public Mode mode;		//イベントのタイプ
        /// <summary>
        /// After each refresh the screen copies this value into its own position field, so the next
        /// and previous buttons step from the page the server actually returned.
        /// </summary>
        public int start_position;		//開始順位
        /// <summary>
        /// Compared against position to decide whether a next page exists.
        /// </summary>
        public int ranking_total_num;		//参加者数
        /// <summary>
        /// Read only for the Penetrate record panel, where a value of zero or less counts as not
        /// taking part.
        /// </summary>
        public int my_rank;		//自分の順位
    };

	[SerializeField] private Transform tr_title_line_R; //ランキング開催中

	[SerializeField] private GameObject go_record_root; //自分の記録領域親
	[SerializeField] private GameObject go_timeattack_root; //タイムアタック
	[SerializeField] private UILabel label_timeattack_rank; //ランキングN位
	[SerializeField] private UILabel label_timeattack_time; //N分N秒
	[SerializeField] private GameObject go_goalrush_root; //ゴールラッシュ
	[SerializeField] private UILabel label_goalrush_rank; //順位
	[SerializeField] private UILabel label_goalrush_count; //自チームのゴール数N回
	[SerializeField] private UILabel label_goalrush_total_count; //全体のゴール数N回
	[SerializeField] private GameObject go_crownmatch_root; //クラウンリーグ
	[SerializeField] private UILabel label_crownmatch_rank; //ランク
	[SerializeField] private UILabel label_crownmatch_get_rp; //獲得RPN
	[SerializeField] private UILabel label_crownmatch_count_date; // 集計終了日
	[SerializeField] private GameObject go_penetrate_root; //知力・体力の女神復活祭
	[SerializeField] private UILabel label_penetrate_eventname;	//イベント名
	[SerializeField] private UILabel label_penetrate_rank; //ランク
	[SerializeField] private UILabel label_penetrate_wincount; //累計勝利回数
	[SerializeField] private GameObject go_my_order_button; //自分の順位を見る

	public UIDraggablePanel ContentsParent;
	public UISprite titleSprite;
	public GameObject prevButton;
	public GameObject nextButton;
	public UILabel orderRange;
	public GameObject parts;
	public GameObject notice;
	public UILabel noticeLabel;
	/// <summary>
	/// Tables are fetched once in Start and reused. Their completion callbacks are replaced on
	/// every request.
	/// </summary>
	private LdbEvent ldbEvent;
	//各イベントタイプ用のLdbEvent
	private LdbEventTimeAtack ldbTimeattack;
	private LdbEventGoalRush ldbGoalrush;
	private LdbCrownMatch ldbCrownmatc;
	private LdbPenetrateEvent ldbPenetrate;
	private GameObject contents = null;
	/// <summary>
	/// When true, the ranking request asks for the page around the player's own rank. It stays true
	/// after a my-rank jump until a next, previous or top tap clears it.
	/// </summary>
	private bool userRankingFlag = false;
	/// <summary>
	/// Shared by the ranking fetch, the profile fetch and OnDestroy. Because of the null check
	/// before opening, at most one connecting popup is open at a time.
	/// </summary>
	private GameObject connectingPopup = null;

	private const int USER_COUNT_ON_PAGE = 10;	//1ページ当り表示ユーザ数
	/// <summary>
	/// One-based rank of the first row requested. Paging moves it in steps of USER_COUNT_ON_PAGE.
	/// </summary>
	private int position = 1;
	private RANKING_INFO ranking_info = null;		//ランキングデータ

	/// <summary>
	/// True while RefreshContents runs. Only the paging and my-rank buttons check it.
	/// </summary>
	private bool IsUpdating { get; set; }
	/// <summary>
	/// Static, so the event type is shared across instances. Every branch on this screen reads it,
	/// and a value outside the four modes hides the title and fetches nothing.
	/// </summary>
	public static Mode mode { get; set; }
	private bool isOpenPopUp = false;

	private void OnDestroy()
	{
		// Closes the connecting popup if the screen is destroyed while a request coroutine still
		// holds it open.
		if (this.connectingPopup != null)
		{
			SeqPopup seq_popup_connecting = this.connectingPopup.GetComponent<SeqPopup>();
			seq_popup_connecting.Close();
			this.connectingPopup = null;
		}
	}

	void Start()
	{
		this.ldbEvent = LDBManager.Instance.GetTable<LdbEvent>();
		this.ldbTimeattack = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
		this.ldbGoalrush = LDBManager.Instance.GetTable<LdbEventGoalRush>();
		this.ldbCrownmatc = LDBManager.Instance.GetTable<LdbCrownMatch>();
		this.ldbPenetrate = LDBManager.Instance.GetTable<LdbPenetrateEvent>();

		// An empty back_sequence, with TouchBackButton as the back handler, lets the back button
		// go through the open-popup and scene-change guards first.
		back_sequence = string.Empty;
		on_back_button = TouchBackButton;

		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		Singleton<Footer>.Instance.Enabled();

		// Starts from the first rank. The flag is still false from its initialiser, so the first
		// page is requested rather than the player's own rank.
		this.position = 1;
		StartCoroutine(RefreshContents());
	}

	/// <summary>
	/// 表示順位設定
	/// </summary>
	/// <returns></returns>
	private void SetOrderRange()
	{
		if (this.contents != null)
		{
			if (this.ranking_info != null)
			{
				// TopOrder equal to int.MaxValue, or a TopOrder above LastOrder, is treated as
				// having no rows to show. For example, TopOrder 11 and LastOrder 20 display
				// "11〜20位"; otherwise "集計中" is displayed.
				EventRankingContents ERC = contents.GetComponent<EventRankingContents>();
				if (ERC.TopOrder != int.MaxValue && ERC.TopOrder <= ERC.LastOrder)
				{
					this.orderRange.text = ERC.TopOrder + "〜" + ERC.LastOrder + "位";
				}
				else
				{
					this.orderRange.text = "集計中";
				}
			}
			else
			{
				this.orderRange.text = "集計中";
			}
		}
	}

	/// <summary>
	/// Swaps the ranking parts for a text notice. It finishes in one step even though it is a
	/// coroutine.
	/// </summary>
	private IEnumerator ShowNotice(string notice_text)
	{
		this.notice.SetActive(true);
		this.parts.SetActive(false);
		this.noticeLabel.text = notice_text;

		yield break;
	}

	/// <summary>
	/// Each completion callback sets a local flag that the loop polls once per frame. The callbacks
	/// are assigned before the request is sent, so a reply that arrives at once is not missed. The
	/// ranking is copied from the table before the record request goes out. Crown match and
	/// Penetrate make only the ranking request here, since their record values are read from the
	/// table later in SetRecord.
	/// </summary>
	private IEnumerator _waitNetworkRanking(int event_id)
	{
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -20), this);
		}

		ranking_info = null;
		bool rankingFinished = false;
		bool pointFinished = false;
		if (mode == Mode.TimeAttack)
		{
			ldbTimeattack.actionGetTimeAtackRankingFinish = delegate()
			{
				rankingFinished = true;
			};

			ldbTimeattack.actionGetTimeAtackRecordFinish = delegate()
			{
				pointFinished = true;
			};

			// The last argument is 1 to request the page around the player's own rank, and 0 to
			// request the page starting at position.
			ldbTimeattack.GetTimeAtackRanking(event_id, position, userRankingFlag ? 1 : 0);
			while (rankingFinished == false)
			{
				yield return null;
			}
			ranking_info = ldbTimeattack.ranking_info;

			ldbTimeattack.GetTimeAtackRecord(event_id);
			while (pointFinished == false)
			{
				yield return null;
			}
		}
		else if (mode == Mode.GoalRush)
		{
			ldbGoalrush.actionGetGoalRushRankingFinish = delegate()
			{
				rankingFinished = true;
			};

			ldbGoalrush.actionGetGoalRushRecordFinish = delegate()
			{
				pointFinished = true;
			};

			ldbGoalrush.GetGoalRushRanking(event_id, position, userRankingFlag ? 1 : 0);
			while (rankingFinished == false)
			{
				yield return null;
			}
			ranking_info = ldbGoalrush.ranking_info;

			ldbGoalrush.GetGoalRushRecord(event_id);
			while (pointFinished == false)
			{
				yield return null;
			}
		}
		else if (mode == Mode.CrownMatch)
		{
			ldbCrownmatc.actionGetRankingFinish = delegate()
			{
				rankingFinished = true;
			};

			ldbCrownmatc.GetRanking(event_id, position, userRankingFlag ? 1 : 0);
			while (rankingFinished == false)
			{
				yield return null;
			}
			ranking_info = ldbCrownmatc.ranking_info;
		}
		else if (mode == Mode.Penetrate)
		{
			ldbPenetrate.actionGetRankingFinish = delegate()
			{
				rankingFinished = true;
			};

			ldbPenetrate.GetRanking(event_id,position, userRankingFlag ? 1 : 0);
			while (rankingFinished == false)
			{
				yield return null;
			}
			ranking_info = ldbPenetrate.ranking_info;
		}

		// Runs for every mode, including a mode matching no branch, which leaves ranking_info
		// null.
		if (this.connectingPopup != null)
		{
			SeqPopup seq_popup_connecting = this.connectingPopup.GetComponent<SeqPopup>();
			seq_popup_connecting.Close();
			this.connectingPopup = null;
		}
	}

	private void CreateRankingContents()
	{
		if (this.contents == null)
		{
			// The prefab is instantiated only once. Later refreshes re-initialise the same
			// instance with the new data.
			this.contents = NGUITools.AddChild(this.ContentsParent.gameObject, Resources.Load("Prefabs/UI_Parts/EventRanking/EventRankingContents") as GameObject);
		}

		EventRankingContents ERC = this.contents.GetComponent<EventRankingContents>();
		// The first two callbacks keep isOpenPopUp in step with popups opened from the list, so
		// back, detail and paging taps are ignored while one is open. The close callback also puts
		// TouchBackButton back as the back handler.
		ERC.Init(
			this.ranking_info,
			delegate()
			{
				isOpenPopUp = true;
			},
			delegate()
			{
				isOpenPopUp = false;
				on_back_button = TouchBackButton;
			},
			TouchDetailButton);
	}

	public void TouchBackButton()
	{
		if (this.isOpenPopUp || SequenceManager.Instance.IsChanging())
			return;

		TouchBack();
	}

	public void TouchDetailButton(int user_id)
	{
		if (this.isOpenPopUp || SequenceManager.Instance.IsChanging())
			return;

		// The profile popup and the following screen change happen only after the server reply
		// arrives.
		StartCoroutine(waitGetManagerProfile(user_id));
	}

	/// <summary>
	/// 統率者の名前でクリックしたとき
	/// </summary>
	/// <param name="user_id">タップしたユーザID</param>
	private IEnumerator waitGetManagerProfile(int user_id)
	{
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -20), this);
		}

		// The same wait pattern as the ranking fetch: set a completion flag, send the request,
		// then poll it each frame.
		LdbFriend lf = LDBManager.Instance.GetTable<LdbFriend>();

		bool is_finished = false;
		lf.onGetManagerProfileFinish = delegate ()
		{
			is_finished = true;
		};
		lf.GetManagerProfile(user_id);
		while (is_finished == false)
		{
			yield return null;
		}

		if (this.connectingPopup != null)
		{
			SeqPopup seq_popup_connecting = this.connectingPopup.GetComponent<SeqPopup>();
			seq_popup_connecting.Close();
			this.connectingPopup = null;
		}

		//ユーザプロフィール取得に失敗したので
		if (!lf.manager_profile.browsable)
		{
			// When the profile is not browsable, a restriction message is shown and the screen
			// does not change.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), this);
			popup.GetComponent<ui_popup_message>().SetTitle("閲覧制限");
			popup.GetComponent<ui_popup_message>().message.text = "ユーザーの設定により、\n監督プロフィールを閲覧できなくなっております。";
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			//画面遷移
			seq_manager_profile.TargetUserId = user_id;
			base.ChangeSequence("ui_manager_profile");
		}
	}
		



	/// <summary>
	/// Nextボタン押下時の処理
	/// </summary>
	public void TouchNextButton()
	{
		if (this.isOpenPopUp || SequenceManager.Instance.IsChanging() || this.IsUpdating)
			return;

		// Moves one page down without checking the total. UpdatePageButton hides the next button
		// once no further rows exist.
		this.position += USER_COUNT_ON_PAGE;
		this.userRankingFlag = false;
		StartCoroutine(RefreshContents());
	}

	/// <summary>
	/// prevボタン押下時の処理
	/// </summary>
	public void TouchPrevButton()
	{
		if (this.isOpenPopUp || SequenceManager.Instance.IsChanging() || this.IsUpdating)
			return;

		// Clamped to the first rank. For example, position 5 becomes -5 and is then set to 1.
		this.position -= USER_COUNT_ON_PAGE;
		if (this.position < 1)
		{
			this.position = 1;
		}
		this.userRankingFlag = false;
		StartCoroutine(RefreshContents());
	}

	public void TouchTopOrderButton()
	{
		if (this.isOpenPopUp || SequenceManager.Instance.IsChanging() || this.IsUpdating)
			return;

		this.position = 1;
		this.userRankingFlag = false;
		StartCoroutine(RefreshContents());
	}

	/// <summary>
	/// 自分の順位ボタン押下時の処理
	/// </summary>
	public void TouchMyOrderButton()
	{
		if (this.isOpenPopUp || SequenceManager.Instance.IsChanging() || this.IsUpdating)
			return;

		StartCoroutine(_TouchMyOrderButton());
	}
	private IEnumerator _TouchMyOrderButton()
	{
		// The flag is set before the refresh so the request asks for the player's own
		// neighbourhood. Waiting on the refresh ensures ranking_info holds the new page before it
		// is searched.
		this.userRankingFlag = true;
		yield return StartCoroutine(RefreshContents());

		LdbLogin ld = LDBManager.Instance.GetTable<LdbLogin>();
		if (this.ranking_info != null)
		{
			// This local shadows the position field, so the paging position set by the refresh
			// stays unchanged. It holds the player's row index in the returned page, or -1 if the
			// player is not found.
			int position = -1;
			for (int i = 0; i < this.ranking_info.users.Length; i += 1)
			{
				//ランキング情報領域にいたら
				if (this.ranking_info.users[i].ranking_user_id == ld.User_id)
				{
					position = i;
					break;
				}
			}

			//ランキング情報領域にいたら
			if (1 <= position)
			{
				EventRankingContents ERC = contents.GetComponent<EventRankingContents>();
				ERC.SetScrollPosition(position);
			}
		}
	}
		
	/// <summary>
	/// ユーザ関係のサブメニュー表示用コンテンツ情報更新
	/// </summary>
	/// <returns></returns>
	private IEnumerator RefreshContents()
	{
		this.IsUpdating = true;

		this.SetTitle();

		//リセット
		ranking_info = null;
		LdbEvent.EventRankingTermInfo.TermInfo ranking_term = null;

		if (mode == Mode.TimeAttack)
		{
			ranking_term = this.ldbEvent.RankinTermInfo.GetInfo(LdbEvent.Event_Type.TimeAttack);
		}
		else if (mode == Mode.GoalRush)
		{
			ranking_term = this.ldbEvent.RankinTermInfo.GetInfo(LdbEvent.Event_Type.GoalRush);
		}
		else if (mode == Mode.CrownMatch)
		{
			LdbEvent.EventInfo ei = this.ldbEvent.SearchEvent(LdbEvent.Event_Type.CrownMatch);
			// SearchEvent's result is used only when its type is really crown match. Otherwise
			// ranking_term stays null and no request is made.
			if (ei.type == LdbEvent.Event_Type.CrownMatch)
			{
				ranking_term = new LdbEvent.EventRankingTermInfo.TermInfo();
				ranking_term.event_id = ei.event_id;
			}
		}
		else if (mode == Mode.Penetrate)
		{
			// Penetrate always gets a term, built from the table's currently selected event id.
			ranking_term = new LdbEvent.EventRankingTermInfo.TermInfo();
			ranking_term.event_id = this.ldbPenetrate.SelectedEventId;
		}

		//イベント期間が存在していたら
		if (ranking_term != null)
		{
			//スコア表示B-2対応。ランキングをネットワークから取得
			yield return StartCoroutine(_waitNetworkRanking(ranking_term.event_id));
		}

		//記録更新
		SetRecord();

 		//ランキング表示内容更新
		if (this.ranking_info != null && 0 < this.ranking_info.users.Length)
		{
			// The field is overwritten with the server's start position. With the my-rank flag
			// this can be any rank, and later paging steps from it.
			position = this.ranking_info.start_position;
			this.CreateRankingContents();
		}
		else
		{
			//ランキング情報が存在しなかったら
			StartCoroutine(ShowNotice("現在ランキングの表示はできません"));
		}

		//ページ表示番号
		this.SetOrderRange();

		//Nextボタン表示設定
		this.UpdatePageButton();

		this.IsUpdating = false;
	}

	/// <summary>
	/// ページ送りボタンの表示切替
	/// </summary>
	private void UpdatePageButton()
	{
		if (this.ranking_info != null)
		{
			// Worked example: the next button shows when position + 9 < total. At position 11 with
			// 20 entries, 20 < 20 is false and the button is hidden. With 21 entries it is shown.
			prevButton.SetActive(!(this.position == 1));
			nextButton.SetActive((this.position + (USER_COUNT_ON_PAGE - 1) < this.ranking_info.ranking_total_num));
		}
		else
		{
			prevButton.SetActive(false);
			nextButton.SetActive(false);
		}
	}

	/// <summary>
	/// イベント名にあわせてタイトルバナーを作成
	/// </summary>
	private void SetTitle()
	{
		if (mode == Mode.TimeAttack)
		{
			this.titleSprite.spriteName = "text_title_timeattack_ranking";
		}
		else if (mode == Mode.GoalRush)
		{
			this.titleSprite.spriteName = "text_title_goalrush_ranking";
		}
		else if (mode == Mode.CrownMatch)
		{
			this.titleSprite.spriteName = "text_title_crownmatch_ranking";
		}
		else if (mode == Mode.Penetrate)
		{
			this.titleSprite.spriteName = "text_title_rannyu_ranking";
		}
		else
		{
			// An unknown mode hides the banner and returns before the decoration line is moved.
			this.titleSprite.gameObject.SetActive(false);
			return;
		}

		//サイズ補正
		this.titleSprite.MakePixelPerfect();

		//装飾線の長さを伸ばしてタイトルに合わせて、横幅の調整を行う。
		float x = this.titleSprite.transform.localPosition.x + this.titleSprite.transform.localScale.x;
		x += 15f; //装飾線と文字の隙間分
		this.tr_title_line_R.localPosition = new Vector3(x, this.tr_title_line_R.localPosition.y, this.tr_title_line_R.localPosition.z);
	}

	/// <summary>
	/// 記録
	/// </summary>
	private void SetRecord()
	{
		// Without ranking data, the whole record area is hidden instead of showing stale or empty
		// values.
		if (ranking_info != null)
		{
			//表示台の高さ調整用
			float pos_y = 0.0f;

			//一度すべて非表示
			this.go_timeattack_root.SetActive(false);
			this.go_goalrush_root.SetActive(false);
			this.go_crownmatch_root.SetActive(false);

			if (mode == Mode.TimeAttack)
			{
				// -1 for both values marks a missing record. It is shown as "未参加" and "----:--".
				int rank = (ldbTimeattack.record == null)?(-1):(ldbTimeattack.record.GetRank());
				int time = (ldbTimeattack.record == null)?(-1):(ldbTimeattack.record.GetTotalClearTime());

				//順位
				if (0 < rank)
				{
					this.label_timeattack_rank.text = string.Format("{0}位", rank);
				}
				else
				{
					this.label_timeattack_rank.text = "未参加";
					// Without a rank there is nothing to jump to, so the my-rank button is hidden.
					this.go_my_order_button.SetActive(false);
				}

				//タイム
				if (time != -1)
				{
					// Time is in seconds, shown as minutes and zero-padded seconds, with minutes
					// capped at 9999. For example, 125 gives "2:05", and 600000 gives "9999:00".
					this.label_timeattack_time.text = string.Format(
						"{0}:{1}",
						((time / 60) <= 9999) ? (time / 60).ToString() : ("9999"), 
						(time % 60).ToString("D2")
						);
				}
				else
				{
					this.label_timeattack_time.text = "----:--";
				}

				this.go_timeattack_root.SetActive(true);

				//お知らせの下に座標を合わせる
				pos_y = 25;
			}
			else if (mode == Mode.GoalRush)
			{
				if (ldbGoalrush.record != null)
				{
					//順位
					if (0 < ldbGoalrush.record.rank)
					{
						this.label_goalrush_rank.text = string.Format("{0}位", ldbGoalrush.record.rank);

						//自チームのゴール数
						this.label_goalrush_count.text = ldbGoalrush.record.user_goal_count.ToString();
					}
					else
					{
						this.label_goalrush_rank.text = "未参加";

						//自チームのゴール数
						this.label_goalrush_count.text = "0";
						this.go_my_order_button.SetActive(false);
					}

					//全体のゴール数
					this.label_goalrush_total_count.text = ldbGoalrush.record.total_goal_count.ToString();
				}
				else
				{
					//順位
					this.label_goalrush_rank.text = "未参加";
					this.go_my_order_button.SetActive(false);

					//自チームのゴール数
					this.label_goalrush_count.text = "--";

					//全体のゴール数
					this.label_goalrush_total_count.text = "--";
				}
				//台の高さを少しだけ伸ばす
				pos_y = 5;
				this.go_goalrush_root.SetActive(true);
			}
			else if (mode == Mode.CrownMatch)
			{
				//順位
				if (0 < ldbCrownmatc.UserRank)
				{
					this.label_crownmatch_rank.text = string.Format("{0}位", ldbCrownmatc.UserRank);
					//ゴット獲得RP
					this.label_crownmatch_get_rp.text = ldbCrownmatc.UserRP.ToString() + "pt";
					//集計終了日時
					this.label_crownmatch_count_date.text = string.Format(
						"{0}/{1} {2}:{3}時点の順位です。",
						ldbCrownmatc.CountDate.Month.ToString("D2"),
						ldbCrownmatc.CountDate.Day.ToString("D2"),
						ldbCrownmatc.CountDate.Hour.ToString("D2"),
						ldbCrownmatc.CountDate.Minute.ToString("D2")
						);
				}
				//ランク外
				else
				{
					this.label_crownmatch_rank.text = "ランク外";
					this.label_crownmatch_get_rp.text = "0pt";
					this.label_crownmatch_count_date.text = "";
					this.go_my_order_button.SetActive(false);
				}

				//台の高さを少しだけ伸ばす
				pos_y = 5;
				this.go_crownmatch_root.SetActive(true);
			}
			else if (mode == Mode.Penetrate)
			{
				// Penetrate takes its rank from the ranking info copied during the fetch, not from
				// a separate record request. The event name is shown whether or not the player
				// took part.
				if (this.ldbPenetrate.ranking_info != null && 0 < this.ldbPenetrate.ranking_info.my_rank)
				{
					//イベント名
					this.label_penetrate_eventname.text = this.ldbPenetrate.ranking_event_name;
					//順位
					this.label_penetrate_rank.text = string.Format("{0}位", this.ldbPenetrate.ranking_info.my_rank);
					//累計勝利回数
					this.label_penetrate_wincount.text = string.Format("{0}", this.ldbPenetrate.ranking_win_count);
				}
				else
				{
					//イベント名
					this.label_penetrate_eventname.text = this.ldbPenetrate.ranking_event_name;
					//順位
					this.label_penetrate_rank.text = "未参加";
					//累計勝利回数
					this.label_penetrate_wincount.text = "0";
					this.go_my_order_button.SetActive(false);
				}

				//台の高さを少しだけ伸ばす
				pos_y = 5;
				this.go_penetrate_root.SetActive(true);
			}

			//領域の高さ調整
			this.parts.transform.localPosition = new Vector3(this.parts.transform.localPosition.x, pos_y, this.parts.transform.localPosition.z);
		}
		else
		{
			this.go_record_root.SetActive(false);
		}
	}
}
