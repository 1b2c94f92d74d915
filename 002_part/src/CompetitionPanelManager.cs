/*
 * Builds and lays out the competition (対抗戦) top panel from the LdbCompetition, LdbEvent and
 * LdbUser tables, and handles that panel's buttons. Init fetches the tables, runs a first Refresh
 * and starts WatchRefresh, which refreshes again whenever the fever-time state flips. The _refresh
 * coroutine can first pull fresh server data through two callbacks in a set order. It then resets
 * every block and works out which event phase applies: before entry, entry open, entered before
 * the first match, match term, tallying, or results. For that phase it stacks the blocks downward,
 * using a running pos_y that drops by each block's measured height. Button handlers open popups,
 * run the join and team-transfer requests, and use the shared flags is_refresh_complete and
 * is_open_team_transfer to keep a refresh or a transfer popup from starting twice.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class CompetitionPanelManager : MonoBehaviour {
	public const float UPDATE_TIME = 60.0f;

	/// <summary>
	/// Vertical gap added below a block when stacking the layout. It also serves as the z offset
	/// for the GB-shortage popup.
	/// </summary>
	public const float PARTS_SPACE = 10.0f;
	/// <summary>
	/// Wider vertical gap used between most stacked blocks. It is also subtracted from this panel's
	/// z to place the waiting popup in front of it.
	/// </summary>
	public const float PARTS_SPACE_WIDE = 20.0f;
	
	/// <summary>
	/// Owner passed to every popup opened here and used for every ChangeSequence screen switch.
	/// </summary>
	public SeqBase SequenceBase = null;
	/// <summary>
	/// Its back navigation is turned off while _refresh runs and turned back on when it finishes,
	/// and its leaguePanelManager flag is set on each refresh.
	/// </summary>
	public ui_league_top2 root_seq = null;

	// ボタン用
	public GameObject itemShopButton;
	public GameObject medalShopButton;
	public GameObject managerProfileButton;
	public GameObject feverExplainButton;
	/// <summary>
	/// Resized after each layout to the combined bounds of the widgets under it, so the scrollable
	/// area matches the content height.
	/// </summary>
	public BoxCollider sp_panel_collider;

	public GameObject banner_parent = null;

	// 詳細ボタン類
	public GameObject[] detail_buttons = null;
	/// <summary>
	/// Uses the same index as detail_buttons. The bonus-player button in that group is shown only
	/// until the last match ends.
	/// </summary>
	public GameObject[] bonus_player_buttons = null;
	/// <summary>
	/// Uses the same index as detail_buttons. An entry may be null, and a non-null one has its x
	/// set to 0 when the bonus button is hidden.
	/// </summary>
	public Transform[] slip_buttons_at_bonus_player_deleted = null;

	// オブジェクト用
	public GameObject eventDateObject = null;
	public GameObject myInfoObject = null;
	public GameObject commonTextObject = null;
	public GameObject entryObject = null;
	public GameObject matchObject = null;
	public CompetitionTopMatchOpenManager match_open_man = null;
	public GameObject resultObject = null;
	public CompetitionTopResultManager result_man = null;

	// 判定用
	private bool is_fever_time_now = false;
	private LdbCompetition ldb_competition = null;
	private LdbUser ldb_user = null;
	private LdbEvent ldb_event = null;
	private ui_popup_waiting pp_waiting = null;
	/// <summary>
	/// False while _refresh is running. WatchRefresh will not start a second refresh until it is
	/// true again.
	/// </summary>
	bool is_refresh_complete = false;

	public UIDraggablePanel drag_panel = null;
	public UIPanel pnl_scroll_panel = null;
	bool is_networking = false;
	/// <summary>
	/// Set while a team-transfer flow is open so a second tap opens nothing. Each exit path clears
	/// it, either directly or through _refresh.
	/// </summary>
	bool is_open_team_transfer = false;
	
	//--------------------エントリー用-----------------------------
	public GameObject entry_detail_obj = null;
	public UILabel entry_detail_title_label = null;
	public UILabel entry_detail_label = null;
	
	public GameObject entry_join_info_obj = null;
	public UILabel entry_join_info_label = null;
	
	public GameObject entry_reentry_obj = null;
	public UILabel entry_reentry_info_label_U = null;
	public UILabel entry_reentry_info_label_D = null;
	
	public GameObject entry_button_obj = null;
	
	public GameObject entry_now_date_obj = null;
	public UILabel entry_now_title_label = null;
	public UILabel entry_now_date_label = null;

	// マイ情報周り
	public UILabel myinfo_team_name = null;
	public UILabel myinfo_point = null;
	public UILabel myinfo_rank = null;
	public UILabel myinfo_win_num = null;
	public Transform tr_myinfo_base = null;
	public Transform tr_myinfo_button = null;
	public GameObject go_myinfo_win_num = null;
	[SerializeField]
	private GameObject myinfo_team_bonus_root = null;
	[SerializeField]
	private UILabel myinfo_team_bonus_num = null;
	[SerializeField]
	private GameObject myinfo_team_transfer_root = null;
	[SerializeField]
	private UILabel myinfo_team_transfer_term = null;
	[SerializeField]
	private GameObject myinfo_team_transfer_in_of_term_root = null;
	[SerializeField]
	private GameObject myinfo_team_transfer_out_of_term_root = null;

	// イベント日時
	public UILabel event_date_title_label = null;
	public UILabel event_date_date_label = null;

	// Use this for initialization
	public void	Init () {
		// データベース取得
		ldb_competition = LDBManager.Instance.GetTable<LdbCompetition>();
		ldb_user = LDBManager.Instance.GetTable<LdbUser>();
		ldb_event = LDBManager.Instance.GetTable<LdbEvent>();

		Refresh(true);
		StartCoroutine(WatchRefresh());
	}

	// Update is called once per frame
	void Update () {

	}

	// フィーバーであることにたまに判定する
	private IEnumerator WatchRefresh () {
		// 一回飛ばしで
		yield return new WaitForSeconds(5.0f);

		while(true){
			// Refreshが終わるまでとめる
			if (is_refresh_complete) {
				// Only runs once a refresh has finished, so a refresh already in progress is never
				// overlapped.
				if (is_fever_time_now != ldb_competition.IsFeverTime()) {
					Refresh(true);
					// ドラッグできなくなるチラつきを緩和するため
					ResetScroll();
				}
			}

			yield return new WaitForSeconds(3.0f);
		}
	}

	// 裏技で開かないドラッグパネルを開くようにする（位置調整）
	void LateUpdate() {
		if (null != pnl_scroll_panel) {
			Vector3 _position = pnl_scroll_panel.transform.localPosition;
			_position.x = 0.0f;
			pnl_scroll_panel.transform.localPosition = _position;

			Vector4 _clipRange = pnl_scroll_panel.clipRange;
			_clipRange.x = 0.0f;
			pnl_scroll_panel.clipRange = _clipRange;
		}
	}

	//--------------------------------------------------------------------------
	/*! @brief	対抗戦TOP１画面の状態部表示更新
	* 対抗戦の期間と状況に合わせて、表示を更新する
	*/
	public void Refresh(bool network_update) {
		StartCoroutine(_refresh(network_update));
	}
	/// <summary>
	/// Rebuilds the whole status area. The order is: close or open the waiting popup, optionally
	/// fetch data, reset all blocks, choose the branch for the current phase and stack its blocks,
	/// resize the collider, then wait one second before marking the refresh complete.
	/// </summary>
	private IEnumerator _refresh(bool network_update) {
		// 前の通信上げに重複したポップアップを消す
		if (null != pp_waiting) {
			pp_waiting.Close();
			pp_waiting = null;
		}
		// 通信上げポップアップ
		GameObject popup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, base.transform.localPosition.z - PARTS_SPACE_WIDE));
		if (null != popup) {
			pp_waiting = popup.GetComponent<ui_popup_waiting>();
		}

		is_refresh_complete = false;
		// Back navigation stays blocked until the end of the coroutine re-enables it.
		root_seq.EnableBackSequence(false);

		// Both flags are cleared before drawing. Clearing is_open_team_transfer here lets the
		// transfer button work again after any refresh, including those started from transfer
		// popups.
		is_fever_time_now = false;
		is_open_team_transfer = false;

		// ほんとは、全ての時間データを受信してから表示したいので、
		// 受け取れるように修正すべきだが、それには対抗戦データ構造を大幅に変更する必要があるので、
		// とりあえずは、シンプルに処理して、レスポンスを早めに返すようにその都度更新で対応していることにする。

		// 通信してから更新
		yield return null;
		if(true == network_update) {
			// Network data is fetched only when an event of the Competition type is found.
			// Otherwise the cached table data is drawn as is.
			LdbEvent.EventInfo event_info = ldb_event.SearchEvent(LdbEvent.Event_Type.Competition);
			if(event_info.type == LdbEvent.Event_Type.Competition) {
				bool _connecting = true;		// 通信中
				// Each request reports completion through a callback that clears the local flag.
				// The loop then yields one frame per check until that happens. The event data is
				// fetched first, then the points.
				ldb_competition.actionGetEventCompetitionFinish = delegate() { _connecting = false; };
				ldb_competition.GetEventCompetition();

				while (_connecting) {
					yield return null;
				}

				_connecting = true;
				ldb_competition.actionGetCompetitionPointFinish = delegate() { _connecting = false; };
				ldb_competition.GetCompetitionPoint();

				while (_connecting) {
					yield return null;
				}
			}
		}
		// Read after the fetch, so the value matches the data being drawn. This is the value
		// WatchRefresh later compares against.
		is_fever_time_now = ldb_competition.IsFeverTime();

		//　注：現在はバナーが一つなので、サイズ調整を入れていない。バナーが複数で出る時点でサイズの調整が必要。
		// ベースに乗っかったものを削除（ベースのみのこし）
		foreach(Transform child in banner_parent.transform) {
			GameObject.Destroy(child.gameObject);
		}

		{
			// ItemShop有効期間外ボタン消し
			LdbItemShop lis = LDBManager.Instance.GetTable<LdbItemShop>();
			// When the item shop is closed, the profile button takes its slot and the fever button
			// takes the profile button's former slot. The shift is applied only once, while the
			// item shop button is still shown.
			if(lis.IsShopTimeOk() == false && itemShopButton.activeSelf) {
				itemShopButton.SetActive(false);

				// アイテムショップが消えるので、ボタンずらす
				feverExplainButton  .transform.localPosition   = managerProfileButton.transform.localPosition;
				managerProfileButton.transform.localPosition   = itemShopButton.transform       .localPosition;
			}
			
			// MedalShop有効期間外判定
			LdbMedalShop lms = LDBManager.Instance.GetTable<LdbMedalShop>();
			// The medal shop button stays visible but cannot be pressed outside its shop time.
			medalShopButton.GetComponent<UIButton>().isEnabled = lms.IsShopTimeOK();

			// MyPage（クラブ設備）ボタン表示
			managerProfileButton.SetActive(true);
		}
		
		// フィーバーボタン有効開閉
		feverExplainButton.SetActive(is_fever_time_now);

		// 詳細ボタン
		DetailButtonsEnable(false);

		// 次の日時
		eventDateObject.SetActive(false);

		// チーム情報
		myInfoObject.SetActive(false);

		// テキスト文章項目
		commonTextObject.SetActive(false);

		// 試合開始前のエントリ待受
		entryObject.SetActive(false);

		// 試合中のマッチング
		matchObject.SetActive(false);

		// 結果
		resultObject.SetActive(false);
		
		// 表示位置の初期化
		Vector3 _p = myInfoObject.transform.localPosition;
		// Base y values: myInfo at -10 and the common text at 40. The branches below either add
		// pos_y to these bases or overwrite y completely.
		_p.y = -10.0f;
		myInfoObject.transform.localPosition = _p;

		_p = commonTextObject.transform.localPosition;
		_p.y = 40.0f;
		commonTextObject.transform.localPosition = _p;

		// Set to true on every refresh before the phase is checked.
		root_seq.leaguePanelManager.IsFinishEffectCheck = true;
		
		// 開催期間外
		if(false == ldb_event.IsActiveEvent(LdbEvent.Event_Type.Competition, false) || true == ldb_event.IsEventFinished(LdbEvent.Event_Type.Competition)) {
			OutOfTerm();
			yield break;
		} else {
			// 現在のＹ地点
			float pos_y = 0.0f;

			// バナー入れる
			if(ldb_competition.event_data.banner_id != -1) {
				StartCoroutine(_load_banner());
			}
			
			bool is_entried = false;						// エントリーしているか
			bool after_1stmatch_opened = false;				// 一戦目が開始しているか
			bool is_any_match_term = false;					// 対抗戦期間内か
			bool after_result_anounce_start = false;		// 結果発表開始後か
			bool after_finalmatch_finished = false;			// 最終戦終了後か（日付けで計算したもの）
			bool is_entry_term = false;						// エントリー受付期間内かどうかの判定

			// 試合判定用
			{
				// A team_id of -1 means the user has not entered.
				is_entried = (ldb_competition.user_info.team_id == -1) ? (false) : (true);
				LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
				DateTime now = ldb_user.GetNow();
				after_1stmatch_opened = now >= ldb_competition.match_datas[0].start;
				is_any_match_term = ldb_competition.IsAnyMatchTerm();
				after_result_anounce_start = ldb_competition.IsStartResultInfo();
				after_finalmatch_finished = now >= ldb_competition.match_datas[ldb_competition.match_datas.Length - 1].end;

				// エントリー待受期間かどうかを保持する
				is_entry_term = ldb_competition.IsEntryTerm();
			}

			Vector3 pos;
			
			// エントリー済みで、一戦目から試合が始まっている場合
			if(is_entried == true && after_1stmatch_opened == true) {
				// 対抗戦期間
				if(is_any_match_term == true) {
					// イベント名表示
					eventDateObject.SetActive(true);
					EventDateObjectSetting(EVENT_DATE_TYPE.MATCHING);

					// 座標とる
					Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(eventDateObject.transform.parent, eventDateObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

					// マイ情報
					myInfoObject.SetActive(true);
					MyInfoObjectSetting(true, true);

					// 座標とる
					bounds = NGUIMath.CalculateRelativeWidgetBounds(myInfoObject.transform.parent, myInfoObject.transform);
					pos = myInfoObject.transform.localPosition;
					// Centres a myInfo block of variable height in a 157 unit slot that starts 130
					// below pos_y. With pos_y -80 and a height of 127: -80 - 130 - (157 - 127) / 2
					// = -225.
					pos.y = pos_y - 130.0f - (157.0f - bounds.size.y) / 2.0f;
					myInfoObject.transform.localPosition = pos;

					// マッチング表示
					matchObject.SetActive(true);
					match_open_man.Init(is_fever_time_now);

					// 動的な生成でレイアウトが崩れるため、２フレーム待つ
					yield return null;
					yield return null;

					// マッチング文字上げ調整
					pos = matchObject.transform.localPosition;
					// Placed 180 below the current pos_y. After its height plus PARTS_SPACE is
					// subtracted, pos_y is raised by 25, which pulls the detail buttons up under
					// it.
					pos.y = -180.0f + pos_y;
					matchObject.transform.localPosition = pos;

					// 座標とる
					bounds = NGUIMath.CalculateRelativeWidgetBounds(matchObject.transform.parent, matchObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE;

					// 対抗戦終了までの距離
					pos_y += 25.0f;

					// ボタン類（座標更新はボタン類の中確認のこと）
					const int use_buttons_index = 2;
					DetailButtonsEnable(true, use_buttons_index);
					pos = detail_buttons[use_buttons_index].transform.localPosition;
					pos.y = pos_y;
					detail_buttons[use_buttons_index].transform.localPosition = pos;
				}
				// 結果
				else if(after_result_anounce_start == true) {
					// 最終結果
					resultObject.SetActive(true);
					// The result manager receives the ranking-button handler as its callback. The
					// result block sits at pos_y, which is still 0 in this branch.
					result_man.Init(
						delegate() { TouchCompetitionRankingButton(); }
						);

					Vector3 p = resultObject.transform.localPosition;
					p.y = pos_y;
					resultObject.transform.localPosition = p;
				}
				// 最終戦 終了後〜発表待ち
				else if(after_finalmatch_finished == true) {
					// イベント名表示
					eventDateObject.SetActive(true);
					EventDateObjectSetting(EVENT_DATE_TYPE.FINAL_CORRECTING);

					// 座標とる
					Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(eventDateObject.transform.parent, eventDateObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

					// マイ情報
					myInfoObject.SetActive(true);
					MyInfoObjectSetting(false, false);

					pos = myInfoObject.transform.localPosition;
					// Here y is added to the base of -10 rather than overwritten. With pos_y -80,
					// myInfo ends up at -90.
					pos.y += pos_y;
					myInfoObject.transform.localPosition = pos;

					// 座標とる
					bounds = NGUIMath.CalculateRelativeWidgetBounds(myInfoObject.transform.parent, myInfoObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

					// 対抗戦終了までの文字
					commonTextObject.SetActive(true);
					UILabel l = commonTextObject.GetComponent<UILabel>();
					// The shared text label shows the tallying message. Its y is offset from the
					// base of 40 by the space already used.
					l.text = string.Format("対抗戦は終了いたしました。\n集計完了までお待ちください。");
					
					pos = commonTextObject.transform.localPosition;
					pos.y += pos_y;
					commonTextObject.transform.localPosition = pos;

					// 座標とる
					bounds = NGUIMath.CalculateRelativeWidgetBounds(commonTextObject.transform.parent, commonTextObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

					// ボタン類（座標更新はボタン類の中確認のこと）
					const int portrait_index = 2;
					DetailButtonsEnable(true, portrait_index);
					pos = detail_buttons[portrait_index].transform.localPosition;
					pos.y = pos_y;
					detail_buttons[portrait_index].transform.localPosition = pos;
				}
				// 日毎発表終了（インターバル）
				else if(ldb_competition.IsDailyIntervalAndFinishedCounting() != -1) {
					// イベント名表示
					eventDateObject.SetActive(true);
					EventDateObjectSetting(EVENT_DATE_TYPE.DAILY_CORRECTING_FINISHED);

					// 座標とる
					Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(eventDateObject.transform.parent, eventDateObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

					// マイ情報
					myInfoObject.SetActive(true);
					MyInfoObjectSetting(false, false);

					pos = myInfoObject.transform.localPosition;
					pos.y += pos_y;
					myInfoObject.transform.localPosition = pos;

					// 座標とる
					bounds = NGUIMath.CalculateRelativeWidgetBounds(myInfoObject.transform.parent, myInfoObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

					// 対抗戦終了までの文字
					commonTextObject.SetActive(true);
					UILabel l = commonTextObject.GetComponent<UILabel>();
					l.text = string.Format("集計が終了しました。\n勢力確認、ランキング画面で順位が確認できます。");
					
					pos = commonTextObject.transform.localPosition;
					pos.y += pos_y;
					commonTextObject.transform.localPosition = pos;

					// 座標とる
					bounds = NGUIMath.CalculateRelativeWidgetBounds(commonTextObject.transform.parent, commonTextObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

					// ボタン類（座標更新はボタン類の中確認のこと）
					const int portrait_index = 2;
					DetailButtonsEnable(true, portrait_index);
					pos = detail_buttons[portrait_index].transform.localPosition;
					pos.y = pos_y;
					detail_buttons[portrait_index].transform.localPosition = pos;
				}
				// 日毎集計中
				else {
					// イベント名表示
					eventDateObject.SetActive(true);
					// The remaining entered case after the first match: a daily interval whose
					// counting is still in progress.
					EventDateObjectSetting(EVENT_DATE_TYPE.DAILY_CORRECTING);

					// 座標とる
					Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(eventDateObject.transform.parent, eventDateObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

					// マイ情報
					myInfoObject.SetActive(true);
					MyInfoObjectSetting(false, false);

					pos = myInfoObject.transform.localPosition;
					pos.y += pos_y;
					myInfoObject.transform.localPosition = pos;

					// 座標とる
					bounds = NGUIMath.CalculateRelativeWidgetBounds(myInfoObject.transform.parent, myInfoObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

					// 対抗戦終了までの文字
					commonTextObject.SetActive(true);
					UILabel l = commonTextObject.GetComponent<UILabel>();
					l.text = string.Format("ただいま集計中です。\n完了までお待ちください。");
					
					pos = commonTextObject.transform.localPosition;
					pos.y += pos_y;
					commonTextObject.transform.localPosition = pos;

					// 座標とる
					bounds = NGUIMath.CalculateRelativeWidgetBounds(commonTextObject.transform.parent, commonTextObject.transform);
					pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

					// ボタン類（座標更新はボタン類の中確認のこと）
					const int portrait_index = 2;
					DetailButtonsEnable(true, portrait_index);
					pos = detail_buttons[portrait_index].transform.localPosition;
					pos.y = pos_y;
					detail_buttons[portrait_index].transform.localPosition = pos;
				}
			}
			// 未エントリーで、エントリー受付期間前
			else if(is_entried == false && ldb_competition.NowStateByEntryTerm() == -1) {
				entryObject.SetActive(true);
				int art = EntryObjectSetting(ENTRY_OBJ_STATE.BEFORE_ENTRY_TERM, pos_y);

				// 座標とる
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(detail_buttons[art].transform.parent, detail_buttons[art].transform);
				pos_y -= bounds.size.y + PARTS_SPACE;
				
				pos = entryObject.transform.localPosition;
				pos.y = pos_y;
				entryObject.transform.localPosition = pos;
			}
			// 受付時間内
			else if(is_entry_term == true) {
				entryObject.SetActive(true);

				// 色々エントリーに合わせてみためを変更する処理
				ENTRY_OBJ_STATE state = is_entried ? ENTRY_OBJ_STATE.ENTRIED : ENTRY_OBJ_STATE.UNENTRY;
				int art = EntryObjectSetting(state, pos_y);

				// 座標とる
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(detail_buttons[art].transform.parent, detail_buttons[art].transform);
				pos_y -= bounds.size.y + PARTS_SPACE;
				
				pos = entryObject.transform.localPosition;
				pos.y = pos_y;
				entryObject.transform.localPosition = pos;
			}
			// エントリー済みで受付時間外、試合開始前
			else if(true == is_entried) {
				// 一戦目前詳細ボタン
				const int portrait_index = 1;
				// Entered, outside the entry term and before the first match. Button group 1 keeps
				// its stored position, and the text is pushed down by the button height plus 10.
				// With a 100 unit button, the text goes from 40 to -70.
				DetailButtonsEnable(true, portrait_index);
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(detail_buttons[portrait_index].transform.parent, detail_buttons[portrait_index].transform);
				pos_y -= bounds.size.y + PARTS_SPACE;

				// テキスト文章
				commonTextObject.SetActive(true);
				UILabel l = commonTextObject.GetComponent<UILabel>();
				DateTime dt = ldb_competition.match_datas[0].start;
				// The {n,2} fields are padded to width 2 with spaces and the minute is
				// zero-padded. A start of March 5, 9:05 prints as " 3/ 5  9:05".
				l.text = string.Format("{0}\n\nただいま試合の準備をしております。\n試合開始は{1,2}/{2,2} {3,2}:{4:D2}を予定しております。",
					ldb_competition.event_data.name,
					dt.Month, dt.Day, dt.Hour, dt.Minute);

				pos = commonTextObject.transform.localPosition;
				pos.y += pos_y;
				commonTextObject.transform.localPosition = pos;
			} 
			// 受付時間外
			else {
				// Not entered and the entry term has closed. The text is lowered by 20, from 40 to
				// 20, and button group 1 is placed under it.
				commonTextObject.SetActive(true);
				UILabel l = commonTextObject.GetComponent<UILabel>();
				l.text = "対抗戦参加受付は終了致しました。\nまた次の機会にご参加ください。";

				pos_y -= PARTS_SPACE_WIDE;
				pos = commonTextObject.transform.localPosition;
				pos.y += pos_y;
				commonTextObject.transform.localPosition = pos;

				// 座標とる
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(commonTextObject.transform.parent, commonTextObject.transform);
				pos_y -= bounds.size.y + PARTS_SPACE_WIDE;

				// ボタン類（座標更新はボタン類の中確認のこと）
				const int portrait_index = 1;
				DetailButtonsEnable(true, portrait_index);
				pos = detail_buttons[portrait_index].transform.localPosition;
				pos.y = pos_y;
				detail_buttons[portrait_index].transform.localPosition = pos;
			}
		}
		// One frame passes so widget bounds reflect the new layout before the collider is
		// measured.
		yield return null;

		// あたり判定調整（イベントありで、表示できる端の部分まではうるように）
		Bounds total_Bounds = NGUIMath.CalculateRelativeWidgetBounds(sp_panel_collider.transform);
		sp_panel_collider.center = new Vector3(0, total_Bounds.center.y, 0);
		sp_panel_collider.size   = new Vector3(UiConfig.SCREEN_WIDTH, total_Bounds.size.y, 0);

		// アイコンの再描画順調整（プライオリティを下げる）
		PlayerIconBase[] icons;
		// Every player icon under this panel, including those just created by the match or result
		// views, gets priority 1.0.
		icons = gameObject.GetComponentsInChildren<PlayerIconBase>();
		foreach (PlayerIconBase icon in icons) {
			icon.SetPriority(1.0f);
		}

		// ちょっと待ってから終了
		yield return new WaitForSeconds(1.0f);
		// The one second wait keeps WatchRefresh and a second refresh from acting on a layout that
		// is still settling.
		is_refresh_complete = true;

		// 通信上げポップアップ閉
		if (null != pp_waiting) {
			pp_waiting.Close();
			pp_waiting = null;
		}

		// The refresh ends here only when it passed the out-of-term check. Back navigation is
		// re-enabled after the waiting popup closes.
		root_seq.EnableBackSequence(true);
}

	/*! @brief	Draggable Panelの状態リセット（スクロールなどもとに戻す）
	*/
	private void ResetScroll() {
		// Unlike LateUpdate, this also zeroes the y offset and the clip-range y, returning the
		// list to the top after a re-layout.
		if (null != drag_panel) {
			drag_panel.ResetPosition();
			drag_panel.repositionClipping = true;
		}
		if (null != pnl_scroll_panel) {
			Vector3 _position = pnl_scroll_panel.transform.localPosition;
			_position.y = 0.0f;
			pnl_scroll_panel.transform.localPosition = _position;

			Vector4 _clipRange = pnl_scroll_panel.clipRange;
			_clipRange.x = 0.0f;
			_clipRange.y = 0.0f;
			pnl_scroll_panel.clipRange = _clipRange;
		}
	}

	//--------------------------------------------------------------------------
	/*! @brief DBに合わせて、バナーをロード
	 */
	private IEnumerator _load_banner() {
		// バナーID取得
		int banner_id = -1;
		// Downloads the one banner id, then yields a frame at a time while BannerManager is
		// loading. Afterwards it creates the sprite under banner_parent.
		banner_id = ldb_competition.event_data.banner_id;
	
		// バナー情報取得
		BannerManager.Instance.StartDownload(new int[] {banner_id});
		// ダウンロード待ち
		while (BannerManager.Instance.isLoading())
		{
			yield return null;
		}
		
		// バナー画像を生成
		BannerManager.Instance.CreateBannerSprite(banner_id, banner_parent, Vector3.zero, Vector3.zero);
	}

	// 部分選択肢-------------------------------------------------------------------------------

	// フィーバータイム説明用
	void TouchFeverExplainButton() {
		// 遷移開始していたら何もしない
		if(SequenceManager.Instance.IsChanging() == true) { return; }

		// 表示は全部内部データで判定した情報でだす
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		// Fever windows come from the table's constant data. No server request is made for this
		// popup.
		LdbCompetition.CONSTANT_DATA.FEVER_TIME []fever_data = ldb_competition.constant_data.fever_times;
		LdbCompetition.CONSTANT_DATA.FEVER_TIME now_data = new LdbCompetition.CONSTANT_DATA.FEVER_TIME();

		// フィーバー設定データの中から、現在の時刻が、フィーバータイムに当てはまるかを確認する、
		// 当てはまったものを「現在の時間」として表示する
		for(int i=0;i<fever_data.Length;i++){
			// Picks the first window where now is strictly after open_time and strictly before
			// close_time. If no window matches, the default-constructed FEVER_TIME is passed to
			// the popup.
			DateTime now = lu.GetNow();
			TimeSpan span = now.Subtract(fever_data[i].open_time);
			if(span.TotalMinutes > 0.0){
				if(fever_data[i].close_time.Subtract(lu.GetNow()).TotalMinutes > 0.0){
					now_data = fever_data[i];
					break;
				}
			}
		}

		// 現時刻のフィーバータイムデータを渡してポップアップを表示
		GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_feverexplain", new Vector3(0,0,-10), SequenceBase);
		// The popup's Init is a coroutine, so it is run through this component's StartCoroutine.
		StartCoroutine(obj.GetComponent<ui_popup_feverexplain>().Init(now_data));
	}

	// 対抗戦ランキング表示用
	void TouchCompetitionRankingButton() {
		// 遷移開始していたら何もしない
		if(SequenceManager.Instance.IsChanging() == true) { return; }

		// モードをチームランキング用に
		ui_competition_ranking.mode = ui_competition_ranking.Mode.Team;
		// The ranking screen reads its mode from a static field, so the field must be set before
		// the sequence changes.
		SequenceBase.ChangeSequence("ui_competition_ranking");
	}

	// イベント説明表示用
	void TouchEventExplanationButton() {
		// 遷移開始していたら何もしない
		if(SequenceManager.Instance.IsChanging() == true) { return; }

		// ポップアップ表示
		GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_competition_datail", new Vector3(0,0,-10), SequenceBase);
		// The explanation popup receives SequenceBase so it can open further screens itself.
		obj.GetComponent<ui_popup_event_competition_datail>().Init(SequenceBase);
	}

	// 部分選択肢-------------------------------------------------------------------------------

	void TouchSeiryokuKakunin() {
		// 遷移開始していたら何もしない
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}

		// 対抗戦期間終わってないかチェック
		if (false == ldb_event.IsActiveEvent(LdbEvent.Event_Type.Competition, false) || true == ldb_event.IsEventFinished(LdbEvent.Event_Type.Competition)) {
			// Outside the event the user is sent to the out-of-term popup. Inside it, points are
			// re-fetched first so the power popup shows current values.
			OutOfTerm();
		} else {
			// 通信挟んで表示
			StartCoroutine(ReGetPointAndPutSeiryokuPopup());
		}
	}

	private IEnumerator ReGetPointAndPutSeiryokuPopup() {
		// If no Competition event is found, nothing is shown and the tap has no effect.
		LdbEvent.EventInfo event_info = ldb_event.SearchEvent(LdbEvent.Event_Type.Competition);
		if(event_info.type == LdbEvent.Event_Type.Competition) {
			// 通信上げポップアップ表示
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0,0,-10), SequenceBase);

			// 通信して参加ポイントを取得する
			{
				bool _connecting = true;		// 通信中
				// Overwrites the shared points callback that _refresh also uses. The loop waits
				// for the response before the connecting popup closes.
				ldb_competition.actionGetCompetitionPointFinish = delegate() { _connecting = false; };
				ldb_competition.GetCompetitionPoint();

				while (_connecting) {
					yield return null;
				}
			}

			if(popup != null){
				popup.GetComponent<SeqPopup>().Close();
			}

			// Opened only after the fetch. TouchJuniKakunin opens the same popup without
			// re-fetching.
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_competition_seiryoku", new Vector3(0,0,-10), SequenceBase);
		}
	}

	// 順位確認-------------------------------------------------------------------------------

	void TouchJuniKakunin() {
		// 遷移開始していたら何もしない
		if(SequenceManager.Instance.IsChanging() == true) { return; }

		// ポップアップを表示
		SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_competition_seiryoku", new Vector3(0,0,-10), SequenceBase);
	}

	// 選手ボーナスボタン-------------------------------------------------------------------------------

	/*! @brief	現在のボーナス選手の表示 */
	void TouchBonusPlayers() {
		/* 遷移開始していたら何もしない */
		if(SequenceManager.Instance.IsChanging() == true) { return; }

		// Event info supplies the start and end strings parsed for each bonus player entry.
		LdbEvent.EventInfo ev_info = ldb_event.SearchEvent(LdbEvent.Event_Type.Competition);

		// イベントが未開催ならボタンの押下を無効にする
		if(ev_info.type == LdbEvent.Event_Type.No){
			// An event type of No makes the tap do nothing.
			return;
		}

		// ポップアップ表示
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_bonus_player_information", new Vector3(0, 0, -10), SequenceBase);

		// 対抗戦専用スペシャル選手情報を構築
		LdbLeague2.RankingSpecialPlayer[] SpPlayers = new LdbLeague2.RankingSpecialPlayer[ldb_competition.special_players.Length];
		// Converts each competition special player into the league ranking struct the shared bonus
		// popup expects. The player id becomes a string setting_id under the PlayerId group.
		for(int i=0;i<ldb_competition.special_players.Length;i++) {
			SpPlayers[i].ranking_start_time	= DateTime.Parse(ev_info.start_time);
			SpPlayers[i].ranking_end_time 	= DateTime.Parse(ev_info.end_time);
			SpPlayers[i].group_id			= LdbLeague2.SpecialEffectGroupId.PlayerId;
			SpPlayers[i].setting_id 		= ldb_competition.special_players[i].player_id.ToString();
			SpPlayers[i].bonus_value 		= ldb_competition.special_players[i].bonus;
			SpPlayers[i].disp_flag 			= ldb_competition.special_players[i].disp_flag;
			SpPlayers[i].awake_disp_flag 	= ldb_competition.special_players[i].awake_disp_flag;
			SpPlayers[i].disp_order 		= ldb_competition.special_players[i].disp_order;
		}

		// ポップアップに渡して表示
		popup.GetComponent<ui_popup_bonus_player_information>().Init(ui_popup_bonus_player_information.Mode.Competition,
					SpPlayers,
					"下記の選手が対抗戦に出場すると、試合後に\n獲得できるポイントにボーナスが入ります。",
					"※レベル最大時のステータスが表示されています");
	}

	// 報酬一覧-------------------------------------------------------------------------------

	void TouchPrizeListButton() {
		// 遷移開始していたら何もしない
		if(SequenceManager.Instance.IsChanging() == true) { return; }

		// 報酬一覧ポップアップ表示
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_competition_reward_main", new Vector3(0, 0, -10), SequenceBase);
	}

	/*! @brief	対抗戦期間中なら、「対戦」に切り替わる */
	void TouchGotoMatchingButton() {
		// 遷移開始していたら何もしない
		if(SequenceManager.Instance.IsChanging() == true) { return; }

		// 期間外チェック
		if(false == ldb_event.IsActiveEvent(LdbEvent.Event_Type.Competition, false) || true == ldb_event.IsEventFinished(LdbEvent.Event_Type.Competition))
		{
			// Event-level check first. Within an active event, a tap outside the match term only
			// shows the match-ended popup.
			OutOfTerm();
		}
		else 
		{
			// Match期間外チェック
			if((true == ldb_competition.IsAnyMatchTerm()))
			{
				// The matching data is refreshed before the screen changes, so the matching screen
				// starts from the server's current state.
				StartCoroutine(touchGotoMatchingButton());
			}
			else 
			{
				OutOfMatchTerm();
			}
		}
	}

	/// <summary>
	/// The connecting popup covers the matching request and is closed before the result is checked.
	/// </summary>
	private IEnumerator touchGotoMatchingButton(){
		// 通信上げポップアップ表示
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0,0,-10), SequenceBase);

		// 通信してデータを最新に
		bool _connecting = true;		// 通信中
		// Completion is signalled through the matching callback. This coroutine waits on the local
		// flag one frame at a time.
		ldb_competition.actionGetCompetitionMatchingFinish = delegate() { _connecting = false; };
		ldb_competition.GetCompetitionMatching();

		while (_connecting) {
			yield return null;
		}

		// 通信上げポップアップ閉
		if(popup != null){
			popup.GetComponent<SeqPopup>().Close();
		}

		// 対戦出来る
		if(ldb_competition.matching_error == 0 || ldb_competition.matching_error == 2) // ０以外はエラーではあるが　２ ＝ すでに参加しているので　対戦可
		{
			// Error 2 means the user is already taking part, so, like 0, it proceeds to the
			// matching result screen.
			SequenceBase.ChangeSequence("ui_competition_matching_result");
		}
		// 対戦期間外
		else if(ldb_competition.matching_error == 1)
		{
			// Error 1 shows the out-of-term popup. Any other error value closes the connecting
			// popup with no further action.
			OutOfTerm();
		}
	}
	
	// プレイヤー受付中-------------------------------------------------------------------------------
	// 対抗戦エントリー
	public void TouchEntryButton() {
		// 遷移開始していたら何もしない
		if(SequenceManager.Instance.IsChanging() == true) { return; }

		// Once the first match has started, the team is chosen automatically and only confirmed.
		// Before that, the user picks a team from the list.
		if( ldb_user.GetNow() >= ldb_competition.match_datas[0].start){
			//1戦目が始まってしまっている場合→所属数が少ないチームに自動で参加
			string _less_team_name = ldb_competition.team_datas[0].name;
			int	   _less_user_num  = ldb_competition.team_datas[0].user_num;
			int    _less_team_id   = ldb_competition.team_datas[0].id;

			for(int i=1; i<ldb_competition.team_datas.Length;i++){
				// Because the comparison is >=, ties go to the later team. For user counts [5, 3,
				// 3], index 1 is taken and then replaced by index 2.
				if(_less_user_num >= ldb_competition.team_datas[i].user_num){
					_less_team_name = ldb_competition.team_datas[i].name;
					_less_user_num  = ldb_competition.team_datas[i].user_num;
					_less_team_id   = ldb_competition.team_datas[i].id;
				}
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_confirm", new Vector3(0,0,-10), SequenceBase);
			popup.GetComponent<ui_popup_confirm>().SetTitle("参加チーム選択");
			popup.GetComponent<ui_popup_confirm>().SetMessage(string.Format("対抗戦期間中のため\nチームは自動選択になります。"));
			popup.GetComponent<ui_popup_confirm>().SetButtonText(ui_popup_confirm.BUTTON_TEXT_SET.BACK_DECIDE);
			// Only a confirm (true) joins. The chosen id is captured by the closure and passed on
			// with the DECIDE result.
			popup.GetComponent<ui_popup_confirm>().onSelected = delegate(bool s){
				if(s){
					OnSelectedTeam(ui_popup_select_entry_team_ex.E_RESULT.DECIDE,_less_team_id);
				}
			};
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else{
			// 登録チーム作成
			ui_popup_select_entry_team_ex.TEAM_DATA[] team_datas = new ui_popup_select_entry_team_ex.TEAM_DATA[ldb_competition.team_datas.Length];
			// Copies only the id and name of every team into the popup's own struct array.
			for(int i=0; i<ldb_competition.team_datas.Length; i++)
			{
				team_datas[i].id   = ldb_competition.team_datas[i].id;
				team_datas[i].name = ldb_competition.team_datas[i].name;
			}

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_select_entry_team_ex", new Vector3(0,0,-10), SequenceBase);
			popup.GetComponent<ui_popup_select_entry_team_ex>().SetInformationText("所属したいチームを選択してください。\n[FFFF00]対抗戦期間中にはチームは自動選択になります。[-]");
			// The status-bonus explanation is included only when the event has a status bonus;
			// otherwise an empty string is passed.
			popup.GetComponent<ui_popup_select_entry_team_ex>().Init(
				OnSelectedTeam			// コールバック
				, team_datas	// チームデータ
				, -10.0f					// Z座標
				, string.Empty				// 戻るボタンラベル
				, ((false == ldb_competition.IsStatusBonus())?(string.Empty):("選択したチームによって\nステータスアップボーナスが付与されます。\n\n「イベント説明」＞「ステータスボーナス」で\n詳細をご覧ください。"))			// 説明文章などがあったら
				, true						// 戻るボタンを表示するか
				);

			// タイトル
			popup.GetComponent<ui_popup_select_entry_team_ex>().SetTitle("参加チーム選択");

			// サイズフィット
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	// チーム選択結果
	private void OnSelectedTeam(ui_popup_select_entry_team_ex.E_RESULT _result, int _team_id) {
		// 戻るボタン押した場合抜ける
		if(_result == ui_popup_select_entry_team_ex.E_RESULT.CANCEL || _result == ui_popup_select_entry_team_ex.E_RESULT.NONE) {
			// CANCEL and NONE both leave without contacting the server.
			return;
		}

		// 期間終了等で参加出来なかった場合
		if(false == ldb_event.IsActiveEvent(LdbEvent.Event_Type.Competition, false) || true == ldb_event.IsEventFinished(LdbEvent.Event_Type.Competition))
		{
			// The event is checked again because time may have passed while the selection popup
			// was open.
			OutOfTerm();
			return;
		}

		// 通信上げて参加
		StartCoroutine(_network_join(_team_id));
	}

	// エントリー通信
	private IEnumerator _network_join(int _team_id) {
		// The connecting popup stays open through the join and, on success, through the follow-up
		// re-fetch.
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), SequenceBase);

		// 通信する
		bool _connecting = true;		// 通信中
		ldb_competition.actionGetCompetitionJoinFinish = delegate() { _connecting = false; };
		ldb_competition.GetCompetitionJoin(_team_id);

		while(_connecting) {
			yield return null;
		}

		// 通信成功していたら
		if(0 == ldb_competition.join_error) {
			// データの再取得
			{
				// After a successful join, the event data and then the points are re-fetched in
				// the same order _refresh uses, so the new team_id is in the table.
				bool _connecting2 = true;		// 通信中
				ldb_competition.actionGetEventCompetitionFinish = delegate() { _connecting2 = false; };
				ldb_competition.GetEventCompetition();

				while(_connecting2) {
					yield return null;
				}
			}
			{
				bool _connecting2 = true;		// 通信中
				ldb_competition.actionGetCompetitionPointFinish = delegate() { _connecting2 = false; };
				ldb_competition.GetCompetitionPoint();

				while(_connecting2) {
					yield return null;
				}
			}
		}

		// 通信上げポップアップ閉
		if(popup != null){
			popup.GetComponent<SeqPopup>().Close();
			popup = null;
		}

		// Passed to EntryObjectSetting, so the detail button returns to y 0.
		float pos_y = 0;

		// 登録成功
		if(0 == ldb_competition.join_error) {
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
			popup.GetComponent<ui_popup_message>().SetTitle("参加登録完了", false);
			popup.GetComponent<ui_popup_message>().SetMessage("対抗戦の参加登録を受け付けました！");
			popup.GetComponent<ResizePopup>().SizeToFit();

			// A return of 0 from IsMatchTerm leads to a full network refresh when the message
			// button is pressed. Any other value only redraws the entry block in its ENTRY form
			// and resets the scroll.
			if(0 == ldb_competition.IsMatchTerm()) {
				// 先頭試合が始まってしまっている場合
				popup.GetComponent<OneButtonPopup>().onTouchButton = this.OnJoinAfter1stMatchStarted;
			} else {
				// エントリーの状態に
				EntryObjectSetting(ENTRY_OBJ_STATE.ENTRY, pos_y);

				// スクロール位置を戻す
				ResetScroll();
			}
		}

		// 参加期間外
		else if(1 == ldb_competition.join_error) {
			// Join error 1 means the entry term has closed. Pressing the message button runs a
			// refresh without network data.
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
			popup.GetComponent<ui_popup_message>().SetTitle("対抗戦登録期間外", false);
			popup.GetComponent<ui_popup_message>().SetMessage("対抗戦への参加登録は終了しました。");
			popup.GetComponent<OneButtonPopup>().onTouchButton = this.OnJoinErrorPopupFinish;
			popup.GetComponent<ResizePopup>().SizeToFit();
		}

		// レベル未到達
		else if(2 == ldb_competition.join_error) {
			// Join error 2 is the club-level requirement. Pressing the button clears the back
			// sequence and goes to My Page.
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
			popup.GetComponent<ui_popup_message>().SetMessage("クラブレベルを１０にして対抗戦を解禁してください。\nマイページに戻ります。");
			popup.GetComponent<ui_popup_message>().SetTitle("対抗戦", false);
			popup.GetComponent<OneButtonPopup>().onTouchButton = GotoMyPage;
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	/// <summary>
	/// Redraws from cached data only, with no server request.
	/// </summary>
	void OnJoinErrorPopupFinish() {
		// 参加期間外とかは参加のボタンしか表示されていないはずなので、このリフレッシュだけでいいと判断する
		Refresh(false);
	}

	/// <summary>
	/// Used when the join succeeded after the first match began, so a network refresh is needed to
	/// draw the match view.
	/// </summary>
	void OnJoinAfter1stMatchStarted() {
		// 画面を再描画
		Refresh(true);
	}

	// チーム移籍-------------------------------------------------------------------------------
	// 対抗戦移籍
	public void TouchTeamTransferButton() {
		// 遷移開始していたら何もしない
		if(SequenceManager.Instance.IsChanging() == true) { return; }

		// 重複ポップアップ回避
		if(true == is_open_team_transfer) { return; }
		// Set before any branch. Every path below has to clear it again, directly, through a popup
		// callback, through Refresh, or by leaving this screen.
		is_open_team_transfer = true;

		// 期間外
		GameObject popup;
		// Outside the transfer term, a message is shown, and closing it runs a network refresh,
		// which also clears the guard flag.
		if(false == ldb_competition.event_data.IsTeamTransferTerm()) {
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
			popup.GetComponent<ui_popup_message>().SetTitle("対抗戦", false);
			popup.GetComponent<ui_popup_message>().SetMessage("チーム変更期間外です。");
			popup.GetComponent<OneButtonPopup>().onClose = delegate() { Refresh(true); };
			popup.GetComponent<ResizePopup>().SizeToFit();

		} else {
			// サーバー周りがメダル系有効になっているが、サーバー系をいつかいれるために、うまいこと、受け渡しとポップアップをつくる。

			// スタイルにそって情報を組み込む
			string item_name = string.Empty;
			// The {0} placeholder is filled with the item name and the amount. Golden balls use
			// the short label GB; coin and friend-point costs use their names without the 個
			// counter.
			string str = "変更には{0}";
			int need_item_count = ldb_competition.event_data.team_transfer_item_count;
			int have_item_num = 0;
			int leave_item_num = 0;
			bool style_check = true;
			int bonus_type = ldb_competition.event_data.team_transfer_item_type;
			// The cost type selects how the held amount is read: the item count, the display
			// money, or the display friend points. An unknown type clears style_check, and the
			// cost line is then left out.
			switch (bonus_type) {
			case (int)LdbUser.BonusType.ITEM:
				LdbUser.ItemId itemId = (LdbUser.ItemId)ldb_competition.event_data.team_transfer_item_param;
				switch (itemId) {
				case LdbUser.ItemId.GOLDEN_BALL:
					// GBは略称で表記
					item_name = "GB";
					str = string.Format(str, item_name + need_item_count + "個を消費します");
					break;
				default:
					item_name = LdbUser.GetItemName((LdbUser.BonusType)ldb_competition.event_data.team_transfer_item_type, ldb_competition.event_data.team_transfer_item_param);
					str = string.Format(str, item_name + need_item_count + "個を消費します");
					break;
				}
				have_item_num = ldb_user.GetItemNum(ldb_competition.event_data.team_transfer_item_param, true);
				break;
			case (int)LdbUser.BonusType.COIN:
				item_name = LdbUser.GetItemName((LdbUser.BonusType)ldb_competition.event_data.team_transfer_item_type, ldb_competition.event_data.team_transfer_item_param);
				str = string.Format(str, item_name + need_item_count + "を消費します");
				have_item_num = ldb_user.GetDispMoney();
				break;
			case (int)LdbUser.BonusType.FRIEND_POINT:
				item_name = LdbUser.GetItemName((LdbUser.BonusType)ldb_competition.event_data.team_transfer_item_type, ldb_competition.event_data.team_transfer_item_param);
				str = string.Format(str, item_name + need_item_count + "を消費します");
				have_item_num = ldb_user.GetDispFriendPoint();
				break;
			default:
				style_check = false;
				break;
			}
			// Computed as held minus needed, for example 12 - 10 = 2.
			leave_item_num = have_item_num - need_item_count;

			// 移籍できないチームを削る
			ui_popup_select_entry_team_ex.TEAM_DATA[] team_datas = new ui_popup_select_entry_team_ex.TEAM_DATA[ldb_competition.team_datas.Length-1];
			{
				// j only advances for teams that are kept, so the current team is skipped and the
				// rest are packed into an array one shorter than the team list.
				int j = 0;
				for(int i=0;i<ldb_competition.team_datas.Length;i++)
				{
					// 現在所属のチームは除外する
					if(ldb_competition.team_datas[i].id == ldb_competition.user_info.team_id) {
						// The team the user already belongs to is never offered as a transfer
						// target.
						continue;
					}
					team_datas[j].id = ldb_competition.team_datas[i].id;
					team_datas[j].name = ldb_competition.team_datas[i].name;
					j++;
				}
			}

			// チーム選択ポップアップ
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_select_entry_team_ex", new Vector3(0, 0, -10), SequenceBase);
			// Both branches pass the same notes and callback. They differ only in whether the cost
			// line is added in yellow.
			if(style_check) {
				popup.GetComponent<ui_popup_select_entry_team_ex>().SetInformationText("所属したいチームを選択してください。\n\n[FFFF00]" + str + "[-]");
				popup.GetComponent<ui_popup_select_entry_team_ex>().Init(
					OnSelectedTransferTeam			// コールバック
					, team_datas	// チームデータ
					, -10.0f					// Z座標
					, "変更は試合開催時間のみ可能です。\n変更すると累計獲得ポイントが失われます。\n変更により個人報酬を再び最初から受け取ることができます。"				// 説明文章などがあったら
					, string.Empty
					, true						// 戻るボタンを表示するか
					);
			} else {
				popup.GetComponent<ui_popup_select_entry_team_ex>().SetInformationText("所属したいチームを選択してください。");
				popup.GetComponent<ui_popup_select_entry_team_ex>().Init(
					OnSelectedTransferTeam			// コールバック
					, team_datas	// チームデータ
					, -10.0f					// Z座標
					, "変更は試合開催時間のみ可能です。\n変更すると累計獲得ポイントが失われます。\n変更により個人報酬を再び最初から受け取ることができます。"					// 説明文章などがあったら
					, string.Empty
					, true					// 戻るボタンを表示するか
					);
			}

			// タイトル
			popup.GetComponent<ui_popup_select_entry_team_ex>().SetTitle("所属チーム変更");

			// サイズフィット
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	// チーム移籍選択結果
	private void OnSelectedTransferTeam(ui_popup_select_entry_team_ex.E_RESULT _result, int _team_id) {
		// 戻るボタン押した場合抜ける
		if(_result == ui_popup_select_entry_team_ex.E_RESULT.CANCEL || _result == ui_popup_select_entry_team_ex.E_RESULT.NONE) {
			// Cancelling clears the guard so the transfer button can be used again.
			is_open_team_transfer = false;
			return;
		}

		// 期間終了等で参加出来なかった場合
		if(false == ldb_event.IsActiveEvent(LdbEvent.Event_Type.Competition, false) || true == ldb_event.IsEventFinished(LdbEvent.Event_Type.Competition))
		{
			OutOfTerm();
			return;
		}

		// サーバー周りがメダル系有効になっているが、サーバー系をいつかいれるために、うまいこと、受け渡しとポップアップをつくる。

		// アイテム数で判定する
		GameObject popup;
		// The cost type is resolved a second time here, because holdings may have changed while
		// the popup was open.
		int need_item_count = ldb_competition.event_data.team_transfer_item_count;
		int have_item_num = 0;
		bool is_use_GB = false;
		bool style_check = true;
		int bonus_type = ldb_competition.event_data.team_transfer_item_type;
		switch (bonus_type) {
		case (int)LdbUser.BonusType.ITEM:
			is_use_GB = (LdbUser.ItemId)ldb_competition.event_data.team_transfer_item_param == LdbUser.ItemId.GOLDEN_BALL;
			have_item_num = ldb_user.GetItemNum(ldb_competition.event_data.team_transfer_item_param, true);
			break;
		case (int)LdbUser.BonusType.COIN:
			have_item_num = ldb_user.GetDispMoney();
			break;
		case (int)LdbUser.BonusType.FRIEND_POINT:
			have_item_num = ldb_user.GetDispFriendPoint();
			break;
		default:
			style_check = false;
			break;
		}
		// パターンがしっかりしている場合にアイテム不足等も判定
		if(style_check && have_item_num < need_item_count) {
			// The shortage text reads "変更には" followed by the item name, "が", the count and "必要です".
			string item_name = string.Empty;
			string str = "変更には{0}";
			item_name = LdbUser.GetItemName((LdbUser.BonusType)ldb_competition.event_data.team_transfer_item_type, ldb_competition.event_data.team_transfer_item_param);
			str = string.Format(str, item_name + "が" + need_item_count + "必要です");
			

			// GB不足ポップアップ
			if(is_use_GB)
			{
				// A golden ball shortage gets its own popup, placed 10 units in front of this
				// panel. Its yes button calls GoToGBShop on this object by name.
				popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_GB", new Vector3(0, 0, base.gameObject.transform.localPosition.z - PARTS_SPACE), SequenceBase);
				popup.GetComponent<YesNoButtonPopup>().target = this.gameObject;
				popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToGBShop";
				// Shows how many golden balls are missing. With 5 needed and 2 held, it shows 3.
				popup.GetComponent<ui_popup_lack_of_GB>().SetGBCount(need_item_count - ldb_user.Golden_ball);
				// Either answer clears the guard, so the user can try again after topping up.
				popup.GetComponent<YesNoButtonPopup>().onSelected = delegate(bool _r) { is_open_team_transfer = false; };
			}
			// アイテム不足ポップアップ
			else
			{
				// For other cost types, a message lists the required and held amounts, and closing
				// it clears the guard.
				popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
				popup.GetComponent<ui_popup_message>().SetTitle("アイテム不足", false);
				popup.GetComponent<ui_popup_message>().SetMessage("変更に必要なアイテムが不足しています。\n" + str + "。\n\n所持数：" + have_item_num);
				popup.GetComponent<OneButtonPopup>().onClose = delegate() { is_open_team_transfer = false; };
				popup.GetComponent<ResizePopup>().SizeToFit();
			}
		} else {
			// 通信上げて参加
			StartCoroutine(_network_team_transfer(_team_id));
		}
	}

	// チーム移籍通信
	private IEnumerator _network_team_transfer(int _team_id) {
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), SequenceBase);

		// 通信する
		bool _connecting = true;		// 通信中
		// Uses the re-join request and its own callback. After a successful reply the data is
		// re-fetched as after a first join.
		ldb_competition.actionGetCompetitionReJoinFinish = delegate() { _connecting = false; };
		ldb_competition.GetCompetitionReJoin(_team_id);

		while(_connecting) {
			yield return null;
		}

		// 通信成功していたら
		if(0 == ldb_competition.rejoin_error) {
			// 変更によるコスト引く
			int need_item_count = ldb_competition.event_data.team_transfer_item_count;
			int have_item_count = 0;
			switch (ldb_competition.event_data.team_transfer_item_type) {
			case (int)LdbUser.BonusType.ITEM:
				have_item_count = ldb_user.GetItemNum(ldb_competition.event_data.team_transfer_item_param, false);
				ldb_user.UpdateItemNum(ldb_competition.event_data.team_transfer_item_param, have_item_count - need_item_count);
				break;
			}

			// ヘッダー更新
			Singleton<Header>.Instance.Refresh();

			// データの再取得
			LdbEvent.EventInfo event_info = ldb_event.SearchEvent(LdbEvent.Event_Type.Competition);
			// If the event is gone after the transfer, rejoin_error is set to 1 so the out-of-term
			// message below is shown.
			if(event_info.type != LdbEvent.Event_Type.Competition) {
				// イベント終了している
				ldb_competition.rejoin_error = 1;
			} else {
				{
					bool _connecting2 = true;		// 通信中
					ldb_competition.actionGetEventCompetitionFinish = delegate() { _connecting2 = false; };
					ldb_competition.GetEventCompetition();

					while(_connecting2) {
						yield return null;
					}
				}
				{
					bool _connecting2 = true;		// 通信中
					ldb_competition.actionGetCompetitionPointFinish = delegate() { _connecting2 = false; };
					ldb_competition.GetCompetitionPoint();

					while(_connecting2) {
						yield return null;
					}
				}
			}
		}

		// 通信上げポップアップ閉
		if(popup != null){
			popup.GetComponent<SeqPopup>().Close();
			popup = null;
		}

		// 登録成功
		if(0 == ldb_competition.rejoin_error) {
			// On success, closing the message redraws from cached data. That refresh also clears
			// the transfer guard.
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
			popup.GetComponent<ui_popup_message>().SetTitle("チーム変更完了", false);
			popup.GetComponent<ui_popup_message>().SetMessage("対抗戦参加チームの変更が\n完了しました！");
			popup.GetComponent<OneButtonPopup>().onClose = delegate() { Refresh(false); };
			popup.GetComponent<ResizePopup>().SizeToFit();
		}

		// 参加期間外
		// 基本的にサーバーの状態が開催中としても移籍できないはず
		else if(1 == ldb_competition.rejoin_error) {
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
			popup.GetComponent<ui_popup_message>().SetTitle("対抗戦期間外", false);
			popup.GetComponent<ui_popup_message>().SetMessage("現在対抗戦は開催しておりません。\nマイページに戻ります。");
			// Errors 1 and 2 leave for My Page through GotoMyPage, so the guard is not cleared
			// here.
			popup.GetComponent<OneButtonPopup>().onTouchButton = GotoMyPage;
			popup.GetComponent<ResizePopup>().SizeToFit();
		}

		// レベル未到達
		// ここに来るときはエントリー未入力なのでシステムエラーの一種
		else if(2 == ldb_competition.rejoin_error) {
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
			popup.GetComponent<ui_popup_message>().SetTitle("対抗戦", false);
			popup.GetComponent<ui_popup_message>().SetMessage("クラブレベルを１０にして対抗戦を解禁してください。\nマイページに戻ります。");
			popup.GetComponent<OneButtonPopup>().onTouchButton = GotoMyPage;
			popup.GetComponent<ResizePopup>().SizeToFit();
		}

		// 変更期間外
		else if(3 == ldb_competition.rejoin_error) {
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
			popup.GetComponent<ui_popup_message>().SetTitle("対抗戦", false);
			popup.GetComponent<ui_popup_message>().SetMessage("チーム変更期間外です。");
			// A transfer-term error triggers a network refresh when the message closes, which
			// clears the guard.
			popup.GetComponent<OneButtonPopup>().onClose = delegate() { Refresh(true); };
			popup.GetComponent<ResizePopup>().SizeToFit();
		}

		// 集計中の変更
		else if(4 == ldb_competition.rejoin_error) {
			// During tallying the guard is cleared when the message closes, so the transfer can be
			// retried later.
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
			popup.GetComponent<ui_popup_message>().SetTitle("対抗戦", false);
			popup.GetComponent<ui_popup_message>().SetMessage("現在集計中のためチーム変更できません。\n時間をおいて再度お試しください。");

			// ポップアップを閉じたら再度変更できるようにする
			popup.GetComponent<OneButtonPopup>().onClose = delegate() { is_open_team_transfer = false; };
			popup.GetComponent<ResizePopup>().SizeToFit();
		}

		else {
			// Unlisted error values show no message and clear the guard straight away.
			is_open_team_transfer = false;
		}
	}

	// 期間外-------------------------------------------------------------------------------
	// 試合期間外
	private void OutOfMatchTerm() {
		// 期間外ポップアップ
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
		// Shown when the event is active but no match is running. It has no title and no close
		// action.
		popup.GetComponent<ui_popup_message>().SetMessage("対抗戦試合終了時間となりました。");
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	// 期間外判定
	private void OutOfTerm() {
		// 期間外ポップアップ
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), SequenceBase);
		// A shared out-of-term message for the refresh, the buttons and the join and transfer
		// flows.
		popup.GetComponent<ui_popup_message>().SetTitle("期間外", false);
		popup.GetComponent<ui_popup_message>().SetMessage("対抗戦は開催していません。\nマイページに戻ります。");
		// The button leads to GotoMyPage, which leaves this screen.
		popup.GetComponent<OneButtonPopup>().onTouchButton = GotoMyPage;
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	// マイページに戻る
	private void GotoMyPage() {
		// バックシーケンスをクリアしてマイページに飛ぶ
		SequenceManager.Instance.ResetBackSequence();
		// The back history is cleared first, so back navigation cannot return to this panel.
		SequenceBase.ChangeSequence("ui_mypage");
	}

	// GB不足からGBショップに飛ぶ関数
	private void GoToGBShop() {
		// Called by name through the GB popup's yesFunctionName, which is why it has no direct
		// caller here.
		SequenceBase.ChangeSequence("ui_shop_GB");
	}

	// 表示オブジェクト有効化
	private void DetailButtonsEnable(bool disp , int target_buttons_index = 0) {
		// Hides all three groups first, so at most one detail button group is shown after each
		// call.
		detail_buttons[0].SetActive(false);
		detail_buttons[1].SetActive(false);
		detail_buttons[2].SetActive(false);

		if(true == disp) {
			detail_buttons[target_buttons_index].SetActive(true);
			
			// ボーナス選手ボタンの表示非表示は集計か否か
			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			// The bonus-player button is shown until the last match ends. After that it is hidden
			// and the group's alternate transform, if set, moves to x 0.
			if(lu.GetNow() < ldb_competition.match_datas[ldb_competition.match_datas.Length - 1].end) {
				bonus_player_buttons[target_buttons_index].SetActive(true);
			} else {
				bonus_player_buttons[target_buttons_index].SetActive(false);

				// ボーナスボタン消す時に代わりのトランスフォームが必要な場合
				if(null != slip_buttons_at_bonus_player_deleted[target_buttons_index]) {
					// Only x is changed; y and z keep their current values.
					slip_buttons_at_bonus_player_deleted[target_buttons_index].localPosition = new Vector3(
						0, slip_buttons_at_bonus_player_deleted[target_buttons_index].localPosition.y, slip_buttons_at_bonus_player_deleted[target_buttons_index].localPosition.z);
				}
			}
		}
	}

	// エントリー表示、戻り値は詳細ボタンの場所
	private int EntryObjectSetting(ENTRY_OBJ_STATE _state, float _pos_y) {
		// 受付オブジェクトの表示非表示一旦全部消して、、
		entry_detail_obj.SetActive(true);
		// The entry detail block stays visible while the other sub-blocks are hidden, and each
		// state then turns on its own.
		entry_join_info_obj.SetActive(false);
		entry_reentry_obj.SetActive(false);
		entry_button_obj.SetActive(false);
		entry_now_date_obj.SetActive(false);

		// 受付期間は常に変わらないので、ステータスで分岐する必要なし
		// ボタン類の位置決定には使用する
		entry_detail_title_label.text = "エントリー受付期間";
		// Shows the entry term in the same padded month/day hour:minute format used elsewhere.
		DateTime _start = ldb_competition.event_data.entry_start;
		DateTime _end   = ldb_competition.event_data.entry_end;
		entry_detail_label.text = string.Format("{0,2}/{1,2} {2,2}:{3:D2} 〜 {4,2}/{5,2} {6,2}:{7:D2} まで",
			_start.Month, _start.Day, _start.Hour, _start.Minute,
			_end.Month, _end.Day, _end.Hour, _end.Minute);

		// 絶対更新するところ
		{
			entry_now_date_obj.SetActive(true);
			// The competition period always runs from the first match's start to the last match's
			// end.
			_start = ldb_competition.match_datas[0].start;
			_end   = ldb_competition.match_datas[ldb_competition.match_datas.Length-1].end;
			entry_now_date_label.text = string.Format("{0,2}/{1,2} {2,2}:{3:D2} 〜 {4,2}/{5,2} {6,2}:{7:D2} まで",
					_start.Month, _start.Day, _start.Hour, _start.Minute,
					_end.Month, _end.Day, _end.Hour, _end.Minute);
			entry_now_title_label.text = string.Format("対抗戦期間");
		}

		float pos_y = _pos_y;
		// State to button group: UNENTRY and BEFORE_ENTRY_TERM use 0, ENTRY and ENTRIED use 1. The
		// chosen index is returned so the caller can measure that group.
		int portrait_index = 0;
		if(ENTRY_OBJ_STATE.UNENTRY == _state) {
			portrait_index = 0;
			DetailButtonsEnable(true, portrait_index);

			// エントリーボタン
			entry_button_obj.SetActive(true);
		} else if(ENTRY_OBJ_STATE.ENTRY == _state) {
			portrait_index = 1;
			DetailButtonsEnable(true, portrait_index);

			// エントリー完了お知らせ文言差し込み
			entry_join_info_label.text = string.Format("エントリーを受け付けました。");
			entry_join_info_obj.SetActive(true);
		} else if(ENTRY_OBJ_STATE.ENTRIED == _state) {
			portrait_index = 1;
			DetailButtonsEnable(true, portrait_index);

			// 再エントリーの場合
			// 再エントリー終了日書き換えと所属チーム名の開示
			entry_detail_title_label.text = "再エントリー受付期間";
			{
				// Re-entry closes one minute before the first match when that match starts before
				// entry_end. For example, a first match at 20:00 with entry_end at 21:00 shows an
				// end time of 19:59.
				if(ldb_competition.match_datas[0].start < ldb_competition.event_data.entry_end){
					// エントリー終了前に試合が始まっていれば、その時間の一分前までOKにしている（対戦でエントリーしてすぐに棄権できないようにする）
					_start = ldb_competition.event_data.entry_start;
					TimeSpan _ts = new TimeSpan(0, 1, 0);
					_end   = ldb_competition.match_datas[0].start - _ts;

					entry_detail_label.text = string.Format("{0,2}/{1,2} {2,2}:{3:D2} 〜 {4,2}/{5,2} {6,2}:{7:D2} まで",
						_start.Month, _start.Day, _start.Hour, _start.Minute,
						_end.Month, _end.Day, _end.Hour, _end.Minute);
				}
			}

			// The entered user's team is looked up by id to show its name in the re-entry note.
			LdbCompetition.TEAM_DATA _team_data = ldb_competition.GetTeamData(ldb_competition.user_info.team_id);
			entry_reentry_info_label_U.text = string.Format("エントリー済み・再登録可能");
			entry_reentry_info_label_D.text = string.Format("所属チーム：{0}", _team_data.name);
			entry_reentry_obj.SetActive(true);
		} else {
			portrait_index = 0;
			DetailButtonsEnable(true, portrait_index);

			// エントリー開始前
			entry_join_info_label.text = string.Format("エントリー開始までしばらくお待ちください。");
			entry_join_info_obj.SetActive(true);
		}


		// 詳細ボタンの座標を決定する
		Vector3 pos = detail_buttons[portrait_index].transform.localPosition;
		// Only y is set, to the y passed in; x and z keep the prefab values.
		pos.y = pos_y;
		detail_buttons[portrait_index].transform.localPosition = pos;

		return portrait_index;
	}

	// マイ情報表示
	private void MyInfoObjectSetting(bool show_team_bonus, bool show_team_transfer) {
		// チーム名
		LdbCompetition.TEAM_DATA _team_data = ldb_competition.GetTeamData(ldb_competition.user_info.team_id);
		// The team is looked up from the user's current team_id.
		myinfo_team_name.text = _team_data.name;

		// 累計ポイント

		LdbCompetition.DAILY_CLAN_INFO.CLAN_INFO tt = ldb_competition.GetTotalMyClanInfoData();
		// Uses the user's clan total. The label width is set to 400 for the point text.
		myinfo_point.text = string.Format("{0}pt", tt.point.ToString() );
		UI_PDP_Utils.SetUILabelWidth(myinfo_point, 400);

		// 累計順位
		if ((!ldb_competition.IsDairyInterval(true) || ldb_competition.IsDailyIntervalAndFinishedCounting() != -1) && !ldb_competition.IsFinalInterval(true)) {
			// The rank is shown outside daily intervals or once a daily count is finished, and
			// never during the final interval. Otherwise the rank label is hidden.
			myinfo_rank.text = string.Format("累計{0}位", ldb_competition.GetTotalMyClanRank().ToString() );
		} else { // インターバルや最終集計中は表示しない
			myinfo_rank.gameObject.SetActive(false);
		}

		// flag::対戦中フィーバータイムでなら連勝数表示
		bool is_offset = false;
		if (ldb_competition.IsFeverTimeWithSuccessiveWin()) {
			// The win streak is clamped to 0..99 before display.
			myinfo_win_num.text = string.Format("{0}勝目", Mathf.Clamp(ldb_competition.user_info.successive_win, 0, 99));
			// The base height is 142 with the streak row and 113 without it. The button moves to
			// -38 or -5 to match.
			tr_myinfo_base.localScale = new Vector3(tr_myinfo_base.localScale.x, 142, tr_myinfo_base.localScale.z);
			tr_myinfo_button.localPosition = new Vector3(tr_myinfo_button.localPosition.x, -38, tr_myinfo_button.localPosition.z);
			go_myinfo_win_num.SetActive(true);
			is_offset = true;
		} else {
			tr_myinfo_base.localScale = new Vector3(tr_myinfo_base.localScale.x, 113, tr_myinfo_base.localScale.z);
			tr_myinfo_button.localPosition = new Vector3(tr_myinfo_button.localPosition.x, -5, tr_myinfo_button.localPosition.z);
			go_myinfo_win_num.SetActive(false);
		}

		// flag::チームボーナス表示判定
		bool lower_is_offset = false;
		// The team bonus row appears only when the caller allows it and the bonus is at least 1.0.
		// It adds 30 to the base height.
		if(show_team_bonus && 1.0f <= ldb_competition.user_info.team_bonus ) {
			myinfo_team_bonus_root.SetActive(true);
			lower_is_offset = true;

			// 小数第一位までで切り捨てたものを表示する
			float d = Mathf.Floor(ldb_competition.user_info.team_bonus * 10.0f) / 10.0f;
			// The value is floored to one decimal before formatting. 1.57 becomes 1.5 and prints
			// "×1.5"; 2.0 prints "×2".
			myinfo_team_bonus_num.text = string.Format("×{0:##0.#;-##0.#;#0}", d);
			tr_myinfo_base.localScale = new Vector3(tr_myinfo_base.localScale.x, tr_myinfo_base.localScale.y + 30, tr_myinfo_base.localScale.z);

			// 上の箱が出てたらズラす
			if(is_offset) {
				// Moved a further 30 down when the streak row is shown.
				myinfo_team_bonus_root.transform.localPosition = new Vector3(
					(myinfo_team_bonus_root.transform.localPosition.x) ,
					(myinfo_team_bonus_root.transform.localPosition.y) - 30.0f ,
					(myinfo_team_bonus_root.transform.localPosition.z) );
			}
		} else {
			myinfo_team_bonus_root.SetActive(false);
		}

		// flag::チーム移籍表示判定
		myinfo_team_transfer_root.SetActive(true);
		// Shows the transfer deadline only when the caller allows it and the event is within the
		// transfer term. Otherwise the out-of-term variant is shown.
		if(show_team_transfer && true == ldb_competition.event_data.IsTeamTransferTerm()) {
			myinfo_team_transfer_in_of_term_root.SetActive(true);
			myinfo_team_transfer_out_of_term_root.SetActive(false);

			DateTime _tr_end = ldb_competition.event_data.team_transfer_end;
			// The deadline text carries a note that changes are allowed during match hours only.
			// The label width is set to 280.
			myinfo_team_transfer_term.text = string.Format("{0,2}/{1,2} {2,2}:{3:D2}まで(試合開催時間のみ)"
				, _tr_end.Month, _tr_end.Day, _tr_end.Hour, _tr_end.Minute);
			UI_PDP_Utils.SetUILabelWidth(myinfo_team_transfer_term, 280);

		} else {
			myinfo_team_transfer_in_of_term_root.SetActive(false);
			myinfo_team_transfer_out_of_term_root.SetActive(true);
		}

		// 全体の高さを広げる
		tr_myinfo_base.localScale = new Vector3(tr_myinfo_base.localScale.x, tr_myinfo_base.localScale.y + 24, tr_myinfo_base.localScale.z);

		// The transfer row goes down 30 for each optional row above it: 0, -30 or -60.
		float distance = 0;
		if(is_offset) {
			distance += 30.0f;
		}
		if(lower_is_offset) {
			distance += 30.0f;
		}

		// Only y is changed. Together with the +24 added to the base height, this keeps the
		// transfer row below the optional rows.
		myinfo_team_transfer_root.transform.localPosition = new Vector3(myinfo_team_transfer_root.transform.localPosition.x, -1.0f * distance, myinfo_team_transfer_root.transform.localPosition.z);
	}

	// エントリー表示状態
	private enum ENTRY_OBJ_STATE {
		/// <summary>
		/// Selects which entry sub-blocks and detail button group EntryObjectSetting shows.
		/// </summary>
		UNENTRY,
		ENTRIED,
		ENTRY,
		BEFORE_ENTRY_TERM,
	};

	// 現在の日時文章
	void EventDateObjectSetting(EVENT_DATE_TYPE _type) {
		// Both labels are assigned at the end even when no case matched or the index was -1, so
		// they are then cleared to empty strings.
		string title_str = string.Empty;
		string date_str  = string.Empty;
		switch(_type) {
		case EVENT_DATE_TYPE.MATCHING:
			{
				// 	titleラベルの、イベント名
				//	{n日目・イベント名}を表示する
				int index = ldb_competition.GetMatchIndex();
				// The 0-based match index is shown as a 1-based day. Index 0 shows "1日目", with
				// that match's start and end times.
				if(index != -1) {
					title_str = string.Format("{0}日目・{1}", (index + 1).ToString(), ldb_competition.event_data.name);

					DateTime _start = ldb_competition.match_datas[index].start;
					DateTime _end = ldb_competition.match_datas[index].end;
					date_str = string.Format("{0,2}/{1,2} {2,2}:{3:D2} 〜 {4,2}/{5,2} {6,2}:{7:D2} まで",
						_start.Month, _start.Day, _start.Hour, _start.Minute,
						_end.Month, _end.Day, _end.Hour, _end.Minute);
				}
			}
			break;
		case EVENT_DATE_TYPE.DAILY_CORRECTING:
			{
				// 現在のdateラベルの、日次インターバル
				int index = ldb_competition.GetIntervalIndex();
				if(index != -1) {
					// Names the day whose results are being tallied, shown as index + 1.
					title_str = string.Format("{0}日目・{1} - 結果集計中", (index + 1).ToString(), ldb_competition.event_data.name);
					date_str  = string.Format("集計終了次第発表します。");
				}
			}
			break;
		case EVENT_DATE_TYPE.DAILY_CORRECTING_FINISHED:
			{
				// 現在のdateラベルの、日次インターバル
				int index = ldb_competition.GetIntervalIndex();
				if(index != -1) {
					// After a daily count finishes, the title names the next day and the date
					// shows match_datas[index + 1].start. Index 0 shows "2日目" and the second
					// match's start.
					title_str = string.Format("{0}日目・{1} - インターバル", (index + 1 + 1).ToString(), ldb_competition.event_data.name);
					DateTime _start = ldb_competition.match_datas[index+1].start;
					date_str  = string.Format("{0,2}/{1,2} {2,2}:{3:D2}から試合開始予定！"
						, _start.Month, _start.Day, _start.Hour, _start.Minute);
				}
			}
			break;
		case EVENT_DATE_TYPE.FINAL_CORRECTING:
			{
				// In final tallying the day number equals the number of matches.
				title_str = string.Format("{0}日目・{1} - 結果集計中", ldb_competition.match_datas.Length.ToString(), ldb_competition.event_data.name);
				date_str  = string.Format("集計終了次第発表します。");
			}
			break;
		case EVENT_DATE_TYPE.RESULT:
			{
				// Reads the event's end time string to say until when the results can be viewed.
				LdbEvent.EventInfo info = ldb_event.SearchEvent(LdbEvent.Event_Type.Competition);
				if(info.type == LdbEvent.Event_Type.Competition) {
					title_str = string.Format("{0} - 最終結果発表中", ldb_competition.event_data.name);
					DateTime _end = DateTime.Parse(info.end_time);
					date_str  = string.Format("{0,2}/{1,2} {2,2}:{3:D2}まで確認できます。"
						, _end.Month, _end.Day, _end.Hour, _end.Minute);
				}
			}
			break;
		default:
			break;
		}

		// 代入
		event_date_title_label.text = title_str;
		event_date_date_label.text = date_str;
	}
	// 現在の日時文章
	private enum EVENT_DATE_TYPE : int {
		/// <summary>
		/// Each value selects one case in EventDateObjectSetting.
		/// </summary>
		MATCHING,
		DAILY_CORRECTING,
		DAILY_CORRECTING_FINISHED,
		FINAL_CORRECTING,
		RESULT,
	}
}
