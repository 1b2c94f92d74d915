/*
 * Shows the friend event history as a vertical stack of banners on top of the paging base. Start
 * runs a coroutine that shows a connecting popup, waits for the history request callback, adds up
 * to HistoryMaxCount banners, sizes the parent's collider one frame later, closes the popup, and
 * then lists any finished events in a message. Banner callbacks open the rules popup, show a wait
 * message, or load the event detail and switch to the ranking screen. A player icon tap loads the
 * detail, finds the matching match, loads that profile and opens the player detail popup. Update
 * is overridden as empty, so the base's per-frame label pinning does not run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_friendevent_match_history : ui_friendevent_bannerlist_base
{
	public UILabel titleLabel;

	public GameObject bannerPrefab;
	public GameObject bannerParent;
	public GameObject borderLine;
	public GameObject mask;
	public UILabel label_mask_text;

	/// <summary>
	/// Filled with the number of banners shown and the history limit.
	/// </summary>
	const string titleFormat = "イベント数{0}/{1}";

	// 通信中ポップアップ
	private GameObject connectingPopup ;
	/// <summary>
	/// Kept apart from connectingPopup; it covers only the player profile request.
	/// </summary>
	private GameObject waitingPopup ;

	// 初期化処理
	public override void Awake()
	{
		base.Awake();
	}

	// 初期処理
	public override void Start()
	{
		// The coroutine runs until its first yield before base.Start sets the label parent
		// position.
		StartCoroutine(InitTourokuTables());
		base.Start();
	}

	// 毎フレーム実行される処理
	public override void Update()
	{
	}


	// イベント履歴を取得してバナーのリストを作成する
	private IEnumerator InitTourokuTables()
	{
		// An existing list is reused, and new banners are appended to it.
		if (titleList == null)
		{
			titleList = new List<GameObject>();
		}

		ShowConnectingPopup();

		LdbFriendEvent ldb = LDBManager.Instance.GetTable<LdbFriendEvent>();

		bool is_finished = false;
		ldb.GetHistoryList(()=>{ is_finished = true; });

		// Checks once per frame until the request callback sets the flag.
		while (!is_finished){ yield return null; }

		List<LdbFriendEvent.EVENT_HISTORY> list = LDBManager.Instance.GetTable<LdbFriendEvent>().event_histories;

		// The count is clamped to the limit, so 12 histories with a limit of 10 give a count of
		// 10.
		int count = Mathf.Min(list.Count, ldb.HistoryMaxCount);
		titleLabel.text = string.Format(titleFormat, count, ldb.HistoryMaxCount);

		for (int i=0; i<ldb.HistoryMaxCount && i<list.Count; ++i)
		{
			LdbFriendEvent.EVENT_HISTORY dat = list[i];

			GameObject banner = NGUITools.AddChild(bannerParent, bannerPrefab);
			// Banners step down 176 units from y=50: i=0 sits at 50, i=1 at -126, i=2 at -302.
			banner.transform.localPosition = new Vector3(0f, -176f * i + 50f, -1.0f);

			banner.GetComponent<MatchListBanner>().Init(dat, OnClickDetail, OnClickBanner, OnClickPlayerIcon);

			titleList.Add(banner);
		}

		// Waits for the collider sizing, including its one-frame delay, before the popup closes.
		yield return _initCollider();


		DismissConnectingPopup();

		// 終了時にお知らせポップアップ
		List<string> namelist = ldb.FinishedEventNames;
		if(0 < namelist.Count)
		{
			string message_arg = string.Empty;
			for(int i = 0; i <namelist.Count; ++i)
			{
				// Each name gets its own line inside the block that the message's NGUI colour tag
				// shows in yellow.
				message_arg += namelist[i] + "\n";
			}


			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup.GetComponent<ui_popup_message>().SetMessage(string.Format("参加していた下記の選手権が終了しました\n\n[FFFF00]{0}[-]\n大会結果は「開催履歴」よりご確認ください", message_arg));
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	private IEnumerator _initCollider()
	{
		BoxCollider collider = bannerParent.GetComponent<BoxCollider>();
		if (collider != null)
		{
			// Waits one frame so the new banners are laid out before their bounds are measured.
			yield return null;
			Transform tr = bannerParent.transform;
			float height = NGUIMath.CalculateRelativeWidgetBounds(tr).size.y;
			// The stack grows downward from the parent, so centring at minus half the height makes
			// a screen-wide collider span every banner.
			collider.center = new Vector3(0f, -height * 0.5f, 0f);
			collider.size = new Vector3(UiConfig.SCREEN_WIDTH, height, 0f);
		}
	}


	private void OnClickDetail(int eventID)
	{
		// 選手権のルール説明
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_selection_settings", new Vector3(0, 0, -10), this);
		// Opens the event's rules popup with this screen as its owner.
		popup.GetComponent<ui_popup_friendevent_selection_settings>().Init(gameObject, string.Empty, -10f, 2, eventID, null);
	}

	private void OnClickBanner(int eventID, bool isHold)
	{
		// A held banner shows a message saying results can only be seen after the event ends,
		// instead of opening the ranking.
		if (isHold)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup.GetComponent<ui_popup_message>().SetMessage("試合結果は、\nイベント終了後にご確認いただけます。\nイベント終了までお待ちください。");
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			LdbFriendEvent ldb = LDBManager.Instance.GetTable<LdbFriendEvent>();
			ldb.GetHistoryDetail(eventID, ()=>{
				// The event id is stored in a static field before the sequence change so the
				// ranking screen can read it.
				ui_friendevent_ranking_history.EventID = eventID;
				// 順位表へ
				SequenceManager.Instance.ChangeSequence("ui_friendevent_ranking_history", false, true);
			});
		}
	}

	private void OnClickPlayerIcon(int eventid, int user_id, long player_mng_id, int match_index)
	{
		// Taps are ignored while a screen transition is running.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		LdbFriendEvent ldb = LDBManager.Instance.GetTable<LdbFriendEvent>();
		ldb.GetHistoryDetail(eventid, ()=>{

			var list = LDBManager.Instance.GetTable<LdbFriendEvent>().event_history_detail.matches_home;
			int real_index = 0;
			for(int i = 0; i < list.Count; ++i)
			{
				// The last home match whose opponent id equals the tapped user wins; with no match
				// the index stays 0, and this index, not match_index, is passed on.
				if(user_id != list[i].op_user_id){ continue; }
				real_index = i;
			}

			StartCoroutine(on_click_player_icon(eventid, user_id, player_mng_id, real_index));
		});
	}


	// 選手プレビューポップアップを開いた際に呼ばれる
	private IEnumerator on_click_player_icon(int eventid, int user_is, long player_mng_id, int match_index)
	{
		// 通信中ポップアップ
		if (waitingPopup == null)
		{
			// Opened only if none is already showing.
			waitingPopup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -30.0f));
		}

		bool is_finished = false;
		var lp = LDBManager.Instance.GetTable<LdbProfile>();
		lp.GetPlayerProfileFriendEvent(eventid, match_index, user_is, player_mng_id, ()=>{is_finished = true;});
		while(!is_finished){ yield return null; }


		// 通信中ポップアップ閉じる
		if (waitingPopup != null)
		{
			waitingPopup.GetComponent<ui_popup_waiting>().Close();
			waitingPopup = null;
		}

		// 選手プレビューポップアップ
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0.0f, 0.0f, -10.0f), this);
		// If the popup fails to open, the profile is fetched but nothing is shown.
		if (popup != null)
		{
			LdbGame.GamePlayer gamePlayer = lp.player_profile;
			seq_player_detail_popup.PARAM param = new seq_player_detail_popup.PARAM();
			param.master_id			= gamePlayer.player_id;
			param.level				= gamePlayer.level;
			param.skill_id_1		= gamePlayer.skill_id_1;
			param.skill_id_2		= gamePlayer.skill_id_2;
			param.skill_id_3		= gamePlayer.skill_id_3;
			param.skill_id_4		= gamePlayer.skill_id_4;
			param.skill_lv_1		= gamePlayer.skill_level_1;
			param.skill_lv_2		= gamePlayer.skill_level_2;
			param.skill_lv_3		= gamePlayer.skill_level_3;
			param.skill_lv_4		= gamePlayer.skill_level_4;
			param.param_current		= gamePlayer.current;
			param.param_bonus		= gamePlayer.bonus;
			// No coach skill and an empty team colour list are passed, and costup is set to 0 on
			// both parameter values handed to the popup.
			param.skill_coach		= -1;
			param.team_color        = new LdbMyPlayer.TeamColor[0];
			param.param_current.costup = 0;
			param.param_bonus.costup   = 0;
			param.param_study_bonus = gamePlayer.studied_param;
			popup.GetComponent<seq_player_detail_popup>().Init(param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -10.0f, null, "");
		}
	}



	// 通信中ポップアップを開く
	private void ShowConnectingPopup()
	{
		if (connectingPopup == null)
		{
			// Opened only once; later calls reuse the open popup.
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0.0f, 0.0f, -40.0f), this);
		}
	}

	// 通信中ポップアップを閉じる
	private void DismissConnectingPopup()
	{
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			// The field is cleared so that a later show opens a fresh popup.
			connectingPopup = null;
		}
	}

	// 破棄時の処理
	void OnDestroy()
	{
		// Closes the connecting popup if the screen is destroyed while it is still open.
		DismissConnectingPopup();
	}

	// 戻る
	private void TouchBack()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// Back returns to the friend event top sequence.
		SequenceManager.Instance.ChangeSequence("ui_friend_event_top", false, true);
	}
}
