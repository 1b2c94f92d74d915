/*
 * Runs a manager profile screen for either the logged-in user or another user chosen through the
 * static target_user_id. Start queues a one-time tutorial for the user's own page, or hides the
 * crown match button for other users. It then runs the Init coroutine, which waits for tactical
 * skill data, loads competition, representative and crown match histories one after another, and
 * fills the club, match and skill controllers. Skill slot buttons store the slot in
 * change_slot_number and open popups that call back into OnClosePopup or OnFinishReleaseSkill to
 * rebuild the skill controller. The single connectingPopup field tracks whichever connecting popup
 * is open, so Init, the release flow and OnDestroy can close it.
 */
using UnityEngine;
using System.Collections;

public class seq_manager_profile : SeqBase // NGUI
{
	#region タブ
	public UI_MP_ClubStatusController	club_status;
	public UI_MP_MatchStatusController	match_status;
	public UI_MP_SkillController		skill_ctrl;
	#endregion
	#region ボタン
	public SwitchableButton				competition_history_button;
	public SwitchableButton				represent_history_button;
	public GameObject					scroll_panel;
	#endregion
	#region その他
	private GameObject					connectingPopup			= null;
	[SerializeField] private GameObject	go_crownmatch_button;
	public UILabel						labelName;
	#endregion

	#region CONST
	/// <summary>
	/// Line width given to the skill description label in the release confirmation popup built by
	/// OnGotoReleaseConfirmPopup.
	/// </summary>
	protected const int					SKILL_DESC_AREA_WIDTH 	= 400;
	#endregion

	/// <summary>
	/// Message ids passed to LdbMessage.GetMessage by Tut1stComment through Tut4thComment, in that
	/// order.
	/// </summary>
	private const int		tutorial_msg_01	= 548;
	private const int		tutorial_msg_02	= 549;
	private const int		tutorial_msg_03	= 550;
	private const int		tutorial_msg_04	= 551;

	/// <summary>
	/// Slot chosen by the last change, add or release button, and -1 before any press. The release
	/// path subtracts one to index ex_slots, so slot numbers there start at 1.
	/// </summary>
	private int change_slot_number		= -1;

	// Initial pos
	private float secretary_pos_y = -45;

	/// <summary>
	/// -1 stands for the logged-in user. Being static, the value outlives this screen and stays as
	/// set until another caller changes it.
	/// </summary>
	public static int target_user_id = -1;

	// 自身のページかどうかのチェック
	public static int TargetUserId
	{
		set
		{
			target_user_id = value;
		}
		// Resolves -1 to the login table's User_id, so requests always receive a concrete id.
		get
		{
			LdbLogin lg = LDBManager.Instance.GetTable<LdbLogin>();
			return (target_user_id != -1 ? target_user_id : lg.User_id);
		}
	}
	/// <summary>
	/// True both for -1 and for an explicit id equal to the login user's, so opening one's own
	/// profile by id still counts as the user's own page.
	/// </summary>
	private bool		is_me()
	{

		LdbLogin lg = LDBManager.Instance.GetTable<LdbLogin>();
		return target_user_id == -1 ? true : (target_user_id == lg.User_id ? true : false);
	}

	/// <summary>
	/// Routes the back button to OnClickReturnBack and clears back_sequence before the screen
	/// starts, then hides the header and shows the footer.
	/// </summary>
	void		Awake()
	{
		on_back_button			= OnClickReturnBack;
		back_sequence			= string.Empty;
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.ShowFooter();
	}

	void		Start()
	{
		// 自身のページの場合はチュートリアルを開始
		if (is_me())
		{
			// The tutorial is queued only on the user's own page and only if it has never been
			// played. The five callbacks are added in order, and TutFinish comes last so the
			// hardware back key stays disabled until the final step.
			if (TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.ManagerProfile) == false)
			{
				// HWBキーを効かないようにする
				canReturnByHWButton		= false;

				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Tut1stComment));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Tut2ndComment));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Tut3rdComment));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Tut4thComment));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(TutFinish));
				TutorialManager.WaitForTutorial();
			}
		}
		else
		{
			// On another user's page the crown match button is hidden, so OnClickCrownMatchTop
			// cannot be reached from here.
			go_crownmatch_button.SetActive(false);
		}

		// 通信開始
		StartCoroutine("Init");
	}

	void		OnDestroy()
	{
		// Init was started by name, so it can be stopped by name. Closing the tracked popup keeps
		// a connecting popup from outliving this screen.
		StopCoroutine("Init");

		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
	}	

	IEnumerator	Init()
	{
		// CSV登録判定
		LdbUser lu			= LDBManager.Instance.GetTable<LdbUser>();
		LdbTacticalSkill lts		= LDBManager.Instance.GetTable<LdbTacticalSkill>();
		// Skill data not ready yet: an existing connecting popup that is not closing is reused
		// rather than stacking a second one.
		if (lts.IsReady == false)
		{
			bool open_connecting_popup = true;
			if (ui_popup_connecting.InstantiatedObject != null)
			{
				ui_popup_connecting connecting_c = ui_popup_connecting.InstantiatedObject.GetComponent<ui_popup_connecting>();
				if (connecting_c.IsClosing == false)
				{
					open_connecting_popup = false;
					connectingPopup = ui_popup_connecting.InstantiatedObject;
				}
			}

			// 通信中/接続中
			if (open_connecting_popup == true)
			{
				connectingPopup				= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0.0f, 0.0f, -20.0f), this);	
			}

			// Polled once per frame. The loop ends either when the table becomes ready or when it
			// reports IsLastError.
			while (lts.IsReady == false)
			{
				if (lts.IsLastError)
				{
					break;
				}
				yield return null;
			}

			// On error the popup is closed and a message popup is shown whose button runs
			// OnClickReturnBack. Init stops here, so none of the controllers are initialized.
			if (lts.IsLastError)
			{
				if (connectingPopup != null)
				{
					connectingPopup.GetComponent<SeqPopup>().Close();
					connectingPopup = null;
				}

				GameObject showpopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, transform.localPosition.z - 10.0f), this);	//通信エラーポップアップ
				showpopup.GetComponent<ui_popup_message>().message.text = "戦術スキル情報が正しく取得できませんでした。";
				showpopup.GetComponent<ui_popup_message>().SetTitle("通信失敗");
				showpopup.GetComponent<OneButtonPopup>().onTouchButton = new OneButtonPopup.OnTouchButton(this.OnClickReturnBack);
				showpopup.GetComponent<ResizePopup>().SizeToFit();

				yield break;	// マネージャの情報取得に失敗しているので、ここで終了。
			}
		}

		// Even when skill data was already loaded, a connecting popup is found or opened here so
		// that it covers the history requests below.
		if (ui_popup_connecting.InstantiatedObject != null)
		{
			ui_popup_connecting connecting_c = ui_popup_connecting.InstantiatedObject.GetComponent<ui_popup_connecting>();
			if (connecting_c.IsClosing == false)
			{
				connectingPopup = ui_popup_connecting.InstantiatedObject;
			}
		}
		if (connectingPopup == null)
		{
			connectingPopup				= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0.0f, 0.0f, -20.0f), this);	
		}

		//
		// 通信開始
		//
		bool is_finished			= false;

		LdbCompetition lc			= LDBManager.Instance.GetTable<LdbCompetition>();
		// One local flag is_finished serves all requests. Each callback sets it, and it is reset
		// before the next request, so the histories load strictly one after another. The callback
		// is assigned before the request starts so a completion raised during the call is not
		// missed.
		lc.actionGetCompetitionHistoryFinish = () =>
		{
			is_finished				= true;
		};
		lc.GetCompetitionHistory(TargetUserId);
		while (is_finished == false)
		{
			yield return null;
		}
		is_finished					= false;

		LdbRepresent lr				= LDBManager.Instance.GetTable<LdbRepresent>();
		lr.actionGetRepresentHistoryFinish = () =>
		{
			is_finished				= true;
		};
		lr.GetRepresentHistory(TargetUserId);
		while (is_finished == false)
		{
			yield return null;
		}
		is_finished					= false;

		// The crown match history comes third. Its first entry supplies crownmatch_rank below.
		LdbCrownMatch lcm			= LDBManager.Instance.GetTable<LdbCrownMatch>();
		lcm.actionGetHistoryFinish	= () =>
		{
			is_finished				= true;
		};
		lcm.GetHistory(TargetUserId);
		while (is_finished == false)
		{
			yield return null;
		}

		// チーム情報を通信で取得
		LdbFriend lf				= LDBManager.Instance.GetTable<LdbFriend>();
		LdbLeague2 ll2				= LDBManager.Instance.GetTable<LdbLeague2>();

		// Only another user's page needs the extra GetManagerProfile request. The user's own
		// values come from the LdbUser and LdbLeague2 tables already held locally.
		if (is_me() == false)
		{
			is_finished = false;
			lf.onGetManagerProfileFinish	= () =>
				{
					is_finished				= true;
				};
			lf.GetManagerProfile(TargetUserId);
			while (is_finished == false)
			{
				yield return null;
			}
		}

		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup				= null;
		}

		// Returning from ui_represent_ranking_history with a saved page index of 0 or more reopens
		// the representative history popup at that page with the saved scroll positions.
		if (ui_popup_represent_history.param_for_returned >= 0)
		{
			if (SequenceManager.Instance.PrebPrefabName == "ui_represent_ranking_history")
			{
				OpenRepresentHistory(ui_popup_represent_history.param_for_returned, ui_popup_represent_history.scroll_trans_pos_y, ui_popup_represent_history.scroll_clip_center_y);
			}
		}

		int rep_trophy_g			= lr.GetTotalTrophyCount(LdbRepresent.HISTORY_INFO.TROPHY_TYPE.GOLD);
		int rep_trophy_s			= lr.GetTotalTrophyCount(LdbRepresent.HISTORY_INFO.TROPHY_TYPE.SILVER);
		int rep_trophy_b			= lr.GetTotalTrophyCount(LdbRepresent.HISTORY_INFO.TROPHY_TYPE.BRONZE);
		// Uses the rank of the first history entry, or -1 when the history is null or empty.
		int crownmatch_rank			= lcm.history_infos == null || lcm.history_infos.Length <= 0 ? -1 : lcm.history_infos[0].rank;
		
		// クラブ情報
		int			use_deck_id;
		int			emblem;
		string		team_name;
		string		stronghold_name;
		int			team_level;
		int			rep_win;
		int			rep_lose;
		int			rep_draw;
		int			friendevent_win;
		int			friendevent_lose;
		int			friendevent_draw;
		LdbUser.PremiumMemberType pm_type;
		System.DateTime			  pm_limit;

		// マッチ時情報
		int			league;
		int			league_win_pnt;
		int			league_ranking_exist;
		int			league_ranking_order;
		string		represent_last_name;
		string		represent_last_phase_name;
		int			represent_last_phase_rank;
		
		// 自身の情報を取得する場合
		if (is_me())
		{
			use_deck_id				= lu.Deck_id;
			emblem					= lu.Emblem;
			team_name				= lu.Team_name;
			stronghold_name			= lu.GetStrongHoldName();
			team_level				= lu.Level;
			rep_win					= lu.RepresentMatchRecordWin;
			rep_lose				= lu.RepresentMatchRecordLose;
			rep_draw				= lu.RepresentMatchRecordDraw;
			friendevent_win			= lu.FriendEventRecordWin;
			friendevent_lose		= lu.FriendEventRecordLose;
			friendevent_draw		= lu.FriendEventRecordDraw;
			pm_type					= lu.GetUserPremiumMemberType(true);
			pm_limit				= lu.PremiumMemberLimit;
			league					= ll2.GetDispLeague();
			league_win_pnt			= ll2.GetDispWinPoints();
			league_ranking_exist	= ll2.ranking_exist_flag;
			league_ranking_order	= ll2.ranking_last_order;

			// The tournament and phase names are blanked unless the phase rank is above 0, while
			// the rank itself is passed on unchanged even when it is 0.
			represent_last_name			= lu.LastRepresentPhaseRank > 0 ? lu.LastRepresentName : "";
			represent_last_phase_name	= lu.LastRepresentPhaseRank > 0 ? lu.LastRepresentPhaseName : "";
			represent_last_phase_rank	= lu.LastRepresentPhaseRank;
		}
		// 自身以外の情報を取得する場合
		else
		{
			use_deck_id				= lf.manager_profile.deck_id;
			// マネージャー情報を取得する専用IFのため、フル値にしておく
			emblem					= lf.manager_profile.emblem;
			team_name				= lf.manager_profile.team_name;
			// The stronghold number received from the server is used as an index into the static
			// LdbUser.StrongHoldName array.
			stronghold_name			= LdbUser.StrongHoldName[lf.manager_profile.stronghold];
			team_level				= lf.manager_profile.level;
			rep_win					= lf.manager_profile.represent_match_record_win;
			rep_lose				= lf.manager_profile.represent_match_record_lose;
			rep_draw				= lf.manager_profile.represent_match_record_draw;
			friendevent_win			= lf.manager_profile.friend_event_total_record_win;
			friendevent_lose		= lf.manager_profile.friend_event_total_record_lose;
			friendevent_draw		= lf.manager_profile.friend_event_total_record_draw;
			// Premium membership is not shown for other users, so it gets NON and
			// DateTime.MinValue as filler.
			pm_type					= LdbUser.PremiumMemberType.NON;	// 表示しないのでNON
			pm_limit				= System.DateTime.MinValue;			// 表示しないので0
			// The same display helpers used for the user's own league are called with the other
			// user's league and win points.
			league					= ll2.GetDispLeague(lf.manager_profile.my_league);
			league_win_pnt			= ll2.GetDispWinPoints(lf.manager_profile.my_league, lf.manager_profile.my_win_points);
			league_ranking_exist	= lf.manager_profile.ranking_exist_flag;
			league_ranking_order	= lf.manager_profile.league_ranking_last_order;

			represent_last_name			= lf.manager_profile.last_represent_phase_rank > 0 ? lf.manager_profile.last_represent_name : "";
			represent_last_phase_name	= lf.manager_profile.last_represent_phase_rank > 0 ? lf.manager_profile.last_represent_phase_name : "";
			represent_last_phase_rank	= lf.manager_profile.last_represent_phase_rank;
		}

		// 使用中のデッキ
		if (is_me())
		{
			LdbDeck ldb_deck		= LDBManager.Instance.GetTable<LdbDeck>();
			// On the user's own page the deck name comes from LdbDeck. A null or empty name falls
			// back to a one-based number, e.g. deck id 0 is shown as deck 1. Other users always
			// get the numbered label.
			if (string.IsNullOrEmpty(ldb_deck.decks[use_deck_id].deck_name))
			{
				labelName.text		= "使用デッキ : デッキ" + (use_deck_id + 1).ToString();
			}
			else
			{
				labelName.text		= "使用デッキ : " + ldb_deck.decks[use_deck_id].deck_name;
			}
		}
		else
		{
			labelName.text			= "使用デッキ : デッキ" + (use_deck_id + 1).ToString();
		}

		// The competition history button is disabled when no last rank is found (-1).
		if (lc.IsLastRankFromHistory() == -1)
		{
			competition_history_button.isEnabled2	= false;
		}

		// The representative history button is disabled when the loaded history has no entries.
		if (lr.history_infos.Length <= 0)
		{
			represent_history_button.isEnabled2		= false;
		}

		// クラブ情報 Init
		if (null != club_status)
		{
			// Receives either the user's own values or another user's values gathered above. For
			// other users, premium type and limit are the filler values.
			club_status.Init(emblem, team_name, stronghold_name, team_level, 
				rep_win, rep_lose, rep_draw, friendevent_win, friendevent_lose, friendevent_draw,
				pm_type, pm_limit);
		}

		// マッチ時情報 Init
		if (null != match_status)
		{
			// The last competition rank and star count are read straight from LdbCompetition.
			// Trophies are passed as separate gold, silver and bronze totals.
			match_status.Init(league, league_win_pnt, league_ranking_exist, league_ranking_order,
				represent_last_name, represent_last_phase_name, represent_last_phase_rank,
				lc.IsLastRankFromHistory(), lc.IsLastStarCountFromHistory(), rep_trophy_g, rep_trophy_s, rep_trophy_b, crownmatch_rank);
		}

		// スキル情報 Init
		if (null != skill_ctrl)
		{
			// The same call is repeated after every skill popup closes and after a release
			// finishes, rebuilding the slots from current data.
			skill_ctrl.Init(gameObject, is_me());
		}

		// The collider below is added one frame after the controllers are initialized.
		yield return null;

		// 背景クリック無効対策
		if (scroll_panel != null)
		{
			// AddWidgetCollider sizes a box collider to the scroll panel's widgets. Its center z
			// is then zeroed so the collider lies in the panel's own plane.
			BoxCollider bc = NGUITools.AddWidgetCollider(scroll_panel);
			Vector3 center = bc.center;
			center.z = 0.0f;
			bc.center = center;
		}
	}

	// 解体ボタン
	void OnClickSale()
	{
		// The sale popup gets -1 and the name of OnClosePopup, so the skill controller is rebuilt
		// when the popup closes.
		GameObject popup			= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_sale_tactical_skill", new Vector3(0.0f, 0.0f, 0.0f), this);

		if (popup != null)
		{
			seq_sale_tactical_skill_popup c = popup.GetComponent<seq_sale_tactical_skill_popup>();
			if(c != null)
			{
				c.Init(-1, gameObject, "OnClosePopup", -10.0f);
			}
		}
	}


	//---------------------------

	//
	// 大会成績ポップアップ
	//
	void OnClickCompetitionHistory ()
	{
		LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>();
		// The popup receives LdbCompetition.history_infos as Init already loaded it, without a new
		// request.
		GameObject pop = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_competition_history", new Vector3 (0.0f, 0.0f, -10.0f), this);
		if (null != pop) {
			ui_popup_competition_history tmp_c = pop.GetComponent<ui_popup_competition_history> ();
			if (null != tmp_c) {
				tmp_c.Init (lc.history_infos);
			}
		}
	}
	
	//
	// 代表戦競績ポップアップ
	//
	void OnClickRepresentHistory ()
	{
		// A button press always opens page 0 with scroll offset -78 and the popup's default clip
		// center. Only Init reopens it at a saved page.
		OpenRepresentHistory(0, -78.0f, ui_popup_represent_history.default_scroll_clip_center_y);
	}

	void OpenRepresentHistory(int default_page_index, float scroll_pos_y, float clip_pos_y)
	{
		GameObject pop			= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_represent_history", new Vector3(0.0f, 0.0f, -10.0f), this);
		if (pop != null)
		{
			ui_popup_represent_history tmp_c = pop.GetComponent<ui_popup_represent_history>();
			if (tmp_c != null)
			{
				// Passes this screen and the resolved TargetUserId, so the popup shows the same
				// user's history.
				tmp_c.Init(default_page_index, this, TargetUserId, scroll_pos_y, clip_pos_y);
			}
		}
	}

	void		OnClickReturnBack()
	{
		// Presses during a sequence change are ignored. When the previous screen is one of the two
		// listed friend event screens, its UseBackup is called before going back.
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}

		if (SequenceManager.Instance.PrebPrefabName == "ui_friend_event_entriable_list"){
			ui_friend_event_entriable_list.UseBackup();
		}
		if (SequenceManager.Instance.PrebPrefabName == "ui_friendevent_ranking_history"){
			ui_friendevent_ranking_history.UseBackup();
		}

		// 戻る
		SequenceManager.Instance.BackSequence();
	}

	//
	// PUSH : クラブステータスページ : クラウンマッチに向かう ボタン
	//
	void OnClickCrownMatchTop()
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}

		LdbEvent lds		= LDBManager.Instance.GetTable<LdbEvent>();
		// The crown match screen opens only when SearchEvent returns an event of CrownMatch type
		// that has not finished. Any other result shows an out-of-period message instead.
		if(lds.SearchEvent(LdbEvent.Event_Type.CrownMatch).type == LdbEvent.Event_Type.CrownMatch && lds.IsEventFinished(LdbEvent.Event_Type.CrownMatch) == false)
		{
			// 開催期間内
			ChangeSequence("ui_crownmatch_top", false, true);
		}
		else
		{
			// 開催期間外
			GameObject showpopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, transform.localPosition.z - 10.0f), this);
			showpopup.GetComponent<ui_popup_message>().message.text		= "現在クラウンマッチは開催しておりません。\n次回開催までお待ちください。";
			showpopup.GetComponent<ui_popup_message>().SetTitle("クラウンマッチ開催期間外");
			showpopup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	//
	// 戦術スキルの交換ボタンを押したときの挙動
	//
	void OnClickChangeSkill(int _number)
	{
		ChangeSkill(_number);
	}
	//
	// 追加スロット部分の戦術スキルの交換ボタンを押したときの挙動
	//
	void OnClickChangeExSlotsSkill(int _number)
	{
		ChangeSkill(_number, true);
	}
	/// <summary>
	/// Shared by regular and extra slots. is_ex_slots is passed on to the selection popup, whose
	/// OnClosePopup callback rebuilds the skill controller.
	/// </summary>
	void ChangeSkill(int _number, bool is_ex_slots = false)
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}

		change_slot_number				= _number;
		GameObject popup				= SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_select_tactical_skill", new Vector3 (0.0f, 0.0f, 0.0f), this);
		if (popup != null) 
		{
			seq_select_tactical_skill_popup c = popup.GetComponent<seq_select_tactical_skill_popup>();
			if(c != null)
			{
				c.Init (seq_select_tactical_skill_popup.E_MODE.SELECT_SKILL, change_slot_number, gameObject, "OnClosePopup", is_ex_slots, -10.0f);
			}
		}
	}

	//
	// 戦術スキルの追加ボタンを押したときの挙動
	//
	void OnClickAddSkill(int _number)
	{
		AddSkill(_number);
	}
	//
	// 追加スロット部分の戦術スロットの追加ボタンを押したときの挙動
	//
	void OnClickAddExSlotsSkill(int _number)
	{
		AddSkill(_number, true);
	}
	void AddSkill(int _number, bool is_ex_slots = false)
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// 未設定の戦術スキルが無い場合
		LdbTacticalSkill lts	= LDBManager.Instance.GetTable<LdbTacticalSkill>();
		// With no unassigned unlocked skill, only a message popup is shown and change_slot_number
		// is left untouched.
		if (lts.hasFreeUnlockedSkill() == false)
		{
			GameObject popup	= SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0.0f, 0.0f, -10.0f), this);
			popup.GetComponent<ui_popup_message>().SetTitle("戦術スキルをセット");
			popup.GetComponent<ui_popup_message>().SetMessage("追加できる戦術スキルが\nありません");
			popup.GetComponent<ResizePopup>().SizeToFit();
			return;
		}

		change_slot_number				= _number;
		GameObject popup2				= SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_select_tactical_skill", new Vector3 (0.0f, 0.0f, 0.0f), this);
		if (popup2 != null) 
		{
			seq_select_tactical_skill_popup c = popup2.GetComponent<seq_select_tactical_skill_popup>();
			if(c != null)
			{
				c.Init (seq_select_tactical_skill_popup.E_MODE.SELECT_SKILL, change_slot_number, gameObject, "OnClosePopup", is_ex_slots, -10.0f);
			}
		}
	}

	//
	// 追加スロット部分の戦術スキルの解除
	//
	void OnClickReleaseExSlotsSkill(int _number)
	{
		change_slot_number				= _number;
		// Started with wait set to true, so the confirmation popup appears after a 0.5 second
		// delay.
		StartCoroutine("OnGotoReleaseConfirmPopup", true);
	}
	
	IEnumerator OnGotoReleaseConfirmPopup(bool wait)
	{
		if (wait)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		LdbTacticalSkill lts	= LDBManager.Instance.GetTable<LdbTacticalSkill>();
		// ex_slots is zero-based, so slot 1 reads ex_slots[0].
		int target_skill_id		= lts.ex_slots[change_slot_number - 1].skill_id;
		
		LdbTacticalSkill.UnLockedSkill ul_skill_info = lts.GetUnLockedSkillInfo(target_skill_id);
		TacticalSkillData.Data skill_info = lts.GetSkillInfo(target_skill_id);
		int level				= ul_skill_info.level;
		string name				= skill_info.Name;
		string text				= skill_info.Description;
		
		// ポップアップ表示
		GameObject popup		= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tactical_skill_confirm", new Vector3(0.0f, 0.0f, transform.localPosition.z - 20.0f), this);
		if (popup != null)
		{
			popup.GetComponent<ui_popup_tactical_skill_confirm>().message.text					= "\n戦術スキル";
			// NGUI color tags: [FFFF00] makes the name, level and description yellow, and [-] in
			// message7 restores the previous color.
			popup.GetComponent<ui_popup_tactical_skill_confirm>().message3.text					= string.Format("[FFFF00]＜{0}＞\nLv.{1}", name, level);
			popup.GetComponent<ui_popup_tactical_skill_confirm>().message5.text					= string.Format("[FFFF00]{0}", text);
			popup.GetComponent<ui_popup_tactical_skill_confirm>().message5.transform.localScale = new Vector3(20.0f, 20.0f, 1.0f);
			popup.GetComponent<ui_popup_tactical_skill_confirm>().message5.lineWidth			= SKILL_DESC_AREA_WIDTH;
			popup.GetComponent<ui_popup_tactical_skill_confirm>().message7.text					= "[-]を解除します。\n\nよろしいですか？\n\n";
			popup.GetComponent<ui_popup_tactical_skill_confirm>().SetTitle("戦術スキルを解除");
			// The popup calls OnClickYesReleaseConfirm by name on this gameObject, so renaming
			// that method breaks the Yes button.
			popup.GetComponent<YesNoButtonPopup>().target										= gameObject;
			popup.GetComponent<YesNoButtonPopup>().yesFunctionName								= "OnClickYesReleaseConfirm";
			popup.GetComponent<ResizePopup>().SizeToFit();
			
			SeqPopup seq_popup		= popup.GetComponent<SeqPopup>();
			// The coroutine ends once the popup reports IsOpened, or at once if it has no
			// SeqPopup.
			while (seq_popup != null && seq_popup.IsOpened == false)
			{
				yield return null;
			}
		}
	}
	
	void OnClickYesReleaseConfirm()
	{			
		// Any tracked connecting popup is closed first, so the field never loses hold of an open
		// one when it is reassigned.
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup						= null;
		}
		connectingPopup							= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0.0f, 0.0f, transform.localPosition.z - 10.0f), this);

		LdbTacticalSkill lts					= LDBManager.Instance.GetTable<LdbTacticalSkill>();
		lts.onSetSkillToExSlotFinish			= OnFinishReleaseSkill;
		// Passes -1 as the skill for the zero-based slot index, and OnFinishReleaseSkill is set as
		// the finish callback just before the request.
		lts.SetSkillToExSlot(-1, change_slot_number - 1);
	}
	
	/// <summary>
	/// Closes the connecting popup and rebuilds the skill controller so the slot shows its new
	/// contents.
	/// </summary>
	void OnFinishReleaseSkill(bool _is_error)
	{
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup						= null;
		}
		
		skill_ctrl.Init(gameObject, is_me());
	}

	//
	// ポップアップを閉じたときの挙動
	//
	void OnClosePopup()
	{
		skill_ctrl.Init(gameObject, is_me());
	}

	//-------------------------------
	void Tut1stComment()
	{
		// Each tutorial step shows the small secretary with its message and moves it to
		// secretary_pos_y, keeping its x and z.
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();

		GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(tutorial_msg_01));
		Vector3 sec_lpos = secretary.transform.localPosition;
		sec_lpos.y = secretary_pos_y;
		secretary.transform.localPosition = sec_lpos;
	}
	
	void Tut2ndComment()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();

		GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(tutorial_msg_02));
		Vector3 sec_lpos = secretary.transform.localPosition;
		sec_lpos.y = secretary_pos_y;
		secretary.transform.localPosition = sec_lpos;
	}
	
	void Tut3rdComment()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		
		GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(tutorial_msg_03));
		Vector3 sec_lpos = secretary.transform.localPosition;
		sec_lpos.y = secretary_pos_y;
		secretary.transform.localPosition = sec_lpos;
	}

	void Tut4thComment()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		
		GameObject secretary = TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(tutorial_msg_04));
		Vector3 sec_lpos = secretary.transform.localPosition;
		sec_lpos.y = secretary_pos_y;
		secretary.transform.localPosition = sec_lpos;
	}

	/// <summary>
	/// Last queued tutorial callback. It ends the tutorial and re-enables the hardware back key
	/// that Start disabled.
	/// </summary>
	void TutFinish()
	{
		TutorialManager.FinalizeTutorial();

		// HWBキーを有効にする
		canReturnByHWButton		= true;
	}
}
