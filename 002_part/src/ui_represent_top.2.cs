/*
 * Drives the top screen for the Daihyo ("represent") event. Awake shows the header and footer,
 * wires the back button, and starts a refresh. The refresh may first fetch event data over the
 * network (when CheckNetworkUpdate says so), then rebuilds the screen. It picks one of four view
 * states from LdbRepresent data and the server time, instantiates a matching prefab, and sets
 * buttons, banner and grade label. The join flow runs TouchEntryButton's checks, then a coroutine
 * that waits on a flag cleared by a callback. Several coroutines share the single connectingPopup
 * field, and OnDestroy closes it if it is still open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ui_represent_top : SeqBase
{
	public const float UPDATE_TIME = 60.0f;

	/// <summary>
	/// Written only by _refresh and read by SetJoinedGrade, so the label text depends on the last
	/// refresh having run.
	/// </summary>
	private VIEW_STATUS view_status = VIEW_STATUS.NONE;

	public GameObject team_profile_button;
	public UILabel label_grade;

	public GameObject manager_profile_button;
	public GameObject ranking_button;
	public BoxCollider collider;
	public GameObject banner_parent;
	/// <summary>
	/// Only indexes 0 and 1 are used; the parent of element 0 also hosts the instantiated contents
	/// prefab.
	/// </summary>
	public GameObject[] detail_buttons;
	public GameObject not_join;

	/// <summary>
	/// Prefab instance for the current view state; it is destroyed and replaced on every refresh.
	/// </summary>
	private GameObject contents;
	/// <summary>
	/// One shared connecting popup; each coroutine opens it only when null and nulls it after
	/// closing, so overlapping flows reuse the same popup.
	/// </summary>
	private GameObject connectingPopup;

	private enum VIEW_STATUS
	{
		NONE,
		ENTRY,
		ROUND,
		RESULT,
		NOT_JOIN
	}

	private void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		on_back_button = TouchBackButton;

		// Fetches from the network only when the joined event's phase data looks stale.
		Refresh(CheckNetworkUpdate());
	}


	void OnDestroy()
	{
		// Closes a connecting popup left open if the screen is destroyed while a coroutine is
		// still waiting.
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
	}

	public void Refresh(bool network_update)
	{
		StartCoroutine(_refresh(network_update));
	}
	/// <summary>
	/// Optionally fetches event data, then clears the whole screen and rebuilds it for the current
	/// view state. Finally, one frame later, it fits the collider to the new content.
	/// </summary>
	private IEnumerator _refresh(bool network_update, bool is_get_network_info_only_joined = false)
	{
		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();

		if (network_update)
		{
			// With the joined-only flag set and an event joined, only that event and today's game
			// info are fetched; otherwise every Daihyo event is fetched, plus today's info if
			// joined.
			LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
			//joinしてた時だけ = 参加中の場合は定時情報取得機能を使わず普通に通信する
			if (is_get_network_info_only_joined && lr.JoinedEventId != -1)
			{
				if (connectingPopup == null)
				{
					connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);
				}

				// Commands run one at a time, and each is polled once per frame until finished
				// before the next starts.
				NwCmdEventRepresent event_represent = NetworkManager.Instance.GetCmd<NwCmdEventRepresent>();
				event_represent.ExecCmd(lr.JoinedEventId);

				while (!event_represent.IsFinished())
				{
					yield return null;
				}

				NwCmdTodayRepresentGameInfo today_rerpesent_game_info = NetworkManager.Instance.GetCmd<NwCmdTodayRepresentGameInfo>();
				today_rerpesent_game_info.ExecCmd(lr.JoinedEventId);

				while (!today_rerpesent_game_info.IsFinished())
				{
					yield return null;
				}

				if (connectingPopup != null)
				{
					connectingPopup.GetComponent<SeqPopup>().Close();
					connectingPopup = null;
				}
			}
			else
			{
				if (connectingPopup == null)
				{
					connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);
				}
				// Events are requested serially, each waiting for the previous to finish; with no
				// events only the joined-event request, if any, is sent.
				List<LdbEvent.EventInfo> event_infos = le.SearchEvents(LdbEvent.Event_Type.Daihyo);//全てのイベント情報を取得
				if (0 < event_infos.Count)
				{
					foreach (LdbEvent.EventInfo ei in event_infos)
					{
						NwCmdEventRepresent event_represent = NetworkManager.Instance.GetCmd<NwCmdEventRepresent>();
						event_represent.ExecCmd(ei.event_id);

						while (!event_represent.IsFinished())
						{
							yield return null;
						}
					}
				}
				if (lr.JoinedEventId != -1)
				{
					NwCmdTodayRepresentGameInfo today_rerpesent_game_info = NetworkManager.Instance.GetCmd<NwCmdTodayRepresentGameInfo>();
					today_rerpesent_game_info.ExecCmd(lr.JoinedEventId);

					while (!today_rerpesent_game_info.IsFinished())
					{
						yield return null;
					}
				}

				if (connectingPopup != null)
				{
					connectingPopup.GetComponent<SeqPopup>().Close();
					connectingPopup = null;
				}
			}
		}
		// Old banner sprites are removed here; _load_banner, started below, creates the new one.
		foreach (Transform child in banner_parent.transform)
		{
			Destroy(child.gameObject);
		}

		// Every optional element is hidden first, so each state branch only turns on what it
		// needs.
		manager_profile_button.SetActive(false);
		ranking_button.SetActive(false);
		team_profile_button.SetActive(false);

		DetailButtonsEnable(false);

		not_join.SetActive(false);

		if (contents != null)
		{
			Destroy(contents);
			contents = null;
		}

		// If GetCommonEventId returns -1, nothing is built and view_status stays NONE for
		// SetJoinedGrade.
		view_status = VIEW_STATUS.NONE;
		int temp_event_id = lr.GetCommonEventId();
		if (temp_event_id != -1)
		{
			// Runs alongside the rest of this refresh; the banner appears once its download
			// completes.
			StartCoroutine("_load_banner");
			DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
			// Tested before the entry period, so once entry has closed and the user has no joined
			// event, the screen shows NOT_JOIN whatever the round state.
			if (DateTime.Parse(lr.represent_datas[temp_event_id].entry_end_time) < now && lr.JoinedEventId == -1)
			{
				view_status = VIEW_STATUS.NOT_JOIN;

				DetailButtonsEnable(true);

				not_join.SetActive(true);
			}
			else if (lr.IsEntryTime())
			{
				view_status = VIEW_STATUS.ENTRY;

				//１列に載るだけだから
				this.GetComponentInChildren<UIDraggablePanel>().enabled = false;
				manager_profile_button.SetActive(true);
				team_profile_button.SetActive(true);
				DetailButtonsEnable(true);
				// Parented under the detail buttons' parent so it shares their scroll area.
				contents = NGUITools.AddChild(detail_buttons[0].transform.parent.gameObject, Resources.Load("Prefabs/UI_Parts/EventTop/Represent/RepresentTopEntry") as GameObject);
			}
			else if (lr.IsFinalRoundCalculateFinished(temp_event_id))
			{
				view_status = VIEW_STATUS.RESULT;
				//最終結果が出てるなら他の表示を出す必要はないな
				DetailButtonsEnable(false);

				ranking_button.SetActive(true);
				contents = NGUITools.AddChild(detail_buttons[0].transform.parent.gameObject, Resources.Load("Prefabs/UI_Parts/EventTop/Represent/RepresentTopResult") as GameObject);
				// Taps on rows of the result prefab open a manager profile via
				// TouchUserDetailButton.
				contents.GetComponent<RepresentTopResult>().on_tap_detail_button = TouchUserDetailButton;
			}
			else
			{
				view_status = VIEW_STATUS.ROUND;
				// Round data comes from the joined event when there is one, otherwise from the
				// common event.
				int id = -1;
				if (lr.JoinedEventId != -1)
				{
					id = lr.JoinedEventId;
				}
				else
				{
					id = temp_event_id;
				}
				// The manager profile button shows when user_phase_id is -1 during round time, or
				// before phase 0 has started; in every other case the ranking button shows
				// instead.
				if (
					//敗退したかどうか
					(lr.represent_datas[id].user_phase_id == -1 &&
					//開催中かどうか
					lr.IsRoundTime(id)) ||
					//次の開催までにはまだ少し時間がある
					now < DateTime.Parse(lr.represent_datas[id].phases[0].start_time)
					)
				{
					manager_profile_button.SetActive(true);
				}
				else
				{
					ranking_button.SetActive(true);
				}
				DetailButtonsEnable(true);
				contents = NGUITools.AddChild(detail_buttons[0].transform.parent.gameObject, Resources.Load("Prefabs/UI_Parts/EventTop/Represent/RepresentTopRound") as GameObject);
			}
		}
		// Must run after view_status is set, since the label text is chosen from it.
		SetJoinedGrade();

		// Waits one frame so the new prefab's widgets exist before their bounds are measured.
		yield return null;

		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(collider.transform);
		// The collider spans the full screen width and the measured content height, centred on the
		// content vertically.
		collider.center = new Vector3(0, bounds.center.y, 0);
		collider.size = new Vector3(UiConfig.SCREEN_WIDTH, bounds.size.y, 0);
	}
	/// <summary>
	/// Chooses the label text. When more than one Daihyo event exists and the user has joined one,
	/// the text names the grade at the joined event's position in the search result. For example,
	/// with events [A, B] and B joined, index 1 selects GRADE_NAME[1].
	/// </summary>
	public void SetJoinedGrade(bool joined_just_now = false)
	{
		if (null != label_grade)
		{
			LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
			LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
			List<LdbEvent.EventInfo> available_events = le.SearchEvents(LdbEvent.Event_Type.Daihyo);
			if (1 < available_events.Count && lr.JoinedEventId != -1)
			{
				int joined_index = available_events.FindIndex(info => { return info.event_id == lr.JoinedEventId; });
				// If the joined event is not in the list, the label is left unchanged.
				if (0 <= joined_index)
				{
					if (joined_just_now)
					{
						SetJoinedGrade(string.Format("{0}参加登録完了!", LdbRepresent.GRADE_NAME[joined_index]));
					}
					else if(view_status == VIEW_STATUS.ENTRY)
					{
						SetJoinedGrade(string.Format("{0}参加登録済み", LdbRepresent.GRADE_NAME[joined_index]));

					}
					else
					{
						SetJoinedGrade(string.Format("参加{0}", LdbRepresent.GRADE_NAME[joined_index]));
					}
				}
			}
			else if(joined_just_now)
			{
				// Single-event (or unjoined) path right after a successful join.
				SetJoinedGrade(string.Format("参加登録完了!"));
			}
			else
			{
				switch (view_status)
				{
				case VIEW_STATUS.ENTRY:
					if (lr.JoinedEventId != -1)
					{
						SetJoinedGrade(string.Format("参加登録済み"));
					}
					else
					{
						SetJoinedGrade(string.Format("参加受付中!"));
					}
					break;
				case VIEW_STATUS.ROUND:
					// In ROUND, a joined event with user_phase_id other than -1 gets the
					// midway-elimination text.
					if (lr.JoinedEventId != -1 && lr.represent_datas[lr.JoinedEventId].user_phase_id != -1)
					{
						SetJoinedGrade(string.Format("途中敗退しました"));
					}
					else
					{
						SetJoinedGrade(string.Format("開催中!"));
					}
					break;
				case VIEW_STATUS.RESULT:
					SetJoinedGrade(string.Format("結果発表中!"));
					break;
				case VIEW_STATUS.NOT_JOIN:
					SetJoinedGrade(string.Format("参加受付は終了しました"));
					break;
				default:
					// NONE hides the label instead of leaving stale text.
					label_grade.gameObject.SetActive(false);
					break;
				}
			}
		}
	}
	public void SetJoinedGrade(string text)
	{
		if (null != label_grade)
		{
			label_grade.gameObject.SetActive(true);
			label_grade.text = text;

			// Width is reapplied after every text change.
			UI_PDP_Utils.SetUILabelWidth(label_grade, 620);
		}
	}

	/// <summary>
	/// バナーのロード
	/// </summary>
	private IEnumerator _load_banner()
	{
		// Picks the banner for the event returned by SearchEvent by period: entry, final results,
		// or holding otherwise. It downloads the banner, waits until loading ends, then creates
		// the sprite under banner_parent.
		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
		int banner_id = -1;
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo event_info = le.SearchEvent(LdbEvent.Event_Type.Daihyo);//代表者戦の情報取得
		// Proceeds only if the returned info's type is Daihyo; otherwise no banner is requested.
		if (event_info.type == LdbEvent.Event_Type.Daihyo)
		{
			if (lr.IsEntryTime())
			{
				banner_id = lr.represent_datas[event_info.event_id].banner_id_under_regist;
			}
			else if (lr.IsFinalRoundCalculateFinished())
			{
				banner_id = lr.represent_datas[event_info.event_id].banner_id_all_over;
			}
			else
			{
				banner_id = lr.represent_datas[event_info.event_id].banner_id_under_holding;
			}

			BannerManager.Instance.StartDownload(new int[] { banner_id });

			while (BannerManager.Instance.isLoading())
			{
				yield return null;
			}
			BannerManager.Instance.CreateBannerSprite(banner_id, banner_parent, Vector3.zero);
		}
	}


	/// <summary>
	/// 戻る
	/// </summary>
	private void TouchBackButton()
	{
		// Like the other touch handlers, this ignores taps while a sequence change is already in
		// progress.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		TouchBackMyPage();
	}

	/// <summary>
	/// 監督プロフィールボタンを押した時
	/// </summary>
	private void TouchManagerProfileButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		// Set to -1 here, whereas the tapped-user path sets a real user id before the same
		// transition.
		seq_manager_profile.TargetUserId = -1;
		ChangeSequence("ui_manager_profile", false, true);
	}
	/// <summary>
	/// チームプロフィールの表示
	/// </summary>
	private void TouchTeamProfileButton()
	{
		// Relies on TouchHenseiButton's own transition guard.
		TouchHenseiButton();
	}
	/// <summary>
	/// ランキングボタンを押した時
	/// </summary>
	private void TouchRankingButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		ChangeSequence("ui_represent_ranking", false, true);
	}
	/// <summary>
	/// 開催要項ボタンを押した時
	/// </summary>
	private void TouchEventExplanationButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		GameObject detail = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_representative_event_datail", new Vector3(0, 0, -10), this);
		detail.GetComponent<ui_popup_event_representative_event_datail>().Init();
	}
	/// <summary>
	/// 賞品ボタンを押した時
	/// </summary>
	private void TouchPrizeButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
		// Uses the joined event if any, else the common event; with neither, no popup opens.
		int event_id = lr.JoinedEventId == -1 ? lr.GetCommonEventId() : lr.JoinedEventId;
		if (event_id == -1)
		{
			return;
		}
		ShowPrizeDetailPopup(event_id, lr.GetPhaseId(event_id));
	}
	/// <summary>
	/// Callback from the prize popup; when it reports a valid event and round, another prize popup
	/// opens for them, so browsing can chain.
	/// </summary>
	private void OnClosePrizeDetail(int _next_view_event, int _next_view_round)
	{
		if (_next_view_event != -1 && _next_view_round != -1)
		{
			ShowPrizeDetailPopup(_next_view_event, _next_view_round);
		}
	}
	private void ShowPrizeDetailPopup(int event_id, int round)
	{
		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
		GameObject prize = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_representative_prize_detail", new Vector3(0, 0, -10), this);
		// The round value indexes phases directly to get the popup's title name.
		prize.GetComponent<ui_popup_event_representative_prize_detail>().Init(OnClosePrizeDetail, event_id, round, lr.represent_datas[event_id].phases[round].name);
	}

	/// <summary>
	/// ルールボタンを押した時
	/// </summary>
	public void TouchRuleButton()
	{
		// -1 asks OpenRulePopup for every grade's regulations instead of one event's.
		OpenRulePopup(-1);
	}
	public void OpenRulePopup(int event_id)
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();

		GameObject rule = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_representative_rule_detail", new Vector3(0, 0, -10), this);
		if (event_id == -1)
		{
			LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
			List<LdbEvent.EventInfo> event_infos = le.SearchEvents(LdbEvent.Event_Type.Daihyo);
			// Events are sorted by ascending id, and the i-th sorted event is paired with
			// GRADE_NAME[i]; for example ids 12 and 10 become 10, 12, so 10 gets GRADE_NAME[0].
			event_infos.Sort(
				(LdbEvent.EventInfo a, LdbEvent.EventInfo b) =>
				{
					return a.event_id - b.event_id;
				});
			// Array size follows represent_datas.Count, so event_infos needs at least that many
			// entries for the loop.
			LdbRegulation[] regulations = new LdbRegulation[lr.represent_datas.Count];
			string[] grade_names = new string[regulations.Length];
			for (int i = 0; i < regulations.Length; i++)
			{
				regulations[i] = lr.represent_datas[event_infos[i].event_id].regulation;
				grade_names[i] = LdbRepresent.GRADE_NAME[i];
			}
			rule.GetComponent<ui_popup_event_representative_rule_datail>().Init(regulations, grade_names, true);
		}
		else
		{
			rule.GetComponent<ui_popup_event_representative_rule_datail>().Init(lr.represent_datas[event_id].regulation);
		}
		// Lets the rule popup jump to player formation through this screen's guarded handler.
		rule.GetComponent<ui_popup_event_representative_rule_datail>().jumpPlayerHensei = TouchPlayerHensei;
	}
	/// <summary>
	/// 選手編成に飛ばす
	/// </summary>
	public void TouchPlayerHensei()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		ChangeSequence("ui_player_hensei", false, true);
	}
	/// <summary>
	/// エントリーボタンを押した時
	/// </summary>
	public void TouchEntryButton(int _event_id)
	{
		// Checks run in order: studying players, regulation, deck cost, then a different joined
		// event. The first failure shows its popup and stops; only passing all of them reaches the
		// join.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		LdbStudyAbroad sa = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		if (sa.CheckStudyingPlayerCurrentDeck())
		{
			GameObject error_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_out_of_studying", new Vector3(0, 0, -10), this);
			error_popup.GetComponent<YesNoButtonPopup>().target = base.gameObject;
			// The yes handler is given by name as a string, so GoToHensei must keep that name.
			error_popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToHensei";
			error_popup.GetComponent<ui_popup_out_of_studying>().SetMessage("留学中のスタメン/ベンチ選手がいるため\nエントリーできません\n対象選手の留学を完了させるか\nスタメン/ベンチ選手を入れ替えてください");
			error_popup.GetComponent<ResizePopup>().SizeToFit();
			return;
		}
		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();

		if (!lr.represent_datas[_event_id].regulation.CheckRegulations(true))
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_out_of_regulation", new Vector3(0, 0, -10), this);
			popup.GetComponent<YesNoButtonPopup>().target = base.gameObject;
			popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToHensei";

			// CheckCostOver fills two values, which are passed to SetCost when it returns true.
			int[] temp = new int[2];
			if (lr.represent_datas[_event_id].regulation.CheckCostOver(temp))
			{
				popup.GetComponent<ui_popup_out_of_regulation>().SetCost(temp[0], temp[1], true);
			}

			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else if(!ld.CheckCurrentDeckCost())
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			popup.GetComponent<ui_popup_message>().message.text =
			"チーム編成のコスト上限を超過している為\n"
			+ "エントリーを行う事が出来ません\n"
			+ "編成よりコスト上限が超えないように、\n"
			+ "編成し直してください";
			popup.GetComponent<ui_popup_message>().SetTitle("警告！");
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else if (lr.JoinedEventId != -1 && lr.JoinedEventId != _event_id)
		{
			// This confirmation is opened against IKB_MainSetting.Instance instead of this screen,
			// at z -40.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, -40), IKB_MainSetting.Instance);
			popup.GetComponent<ui_popup_message_yesno>().SetTitle("警告！");
			popup.GetComponent<ui_popup_message_yesno>().SetMessage(
				  "他のグレードの全国選手権に\n" +
				  "同時に参加することはできません。\n" +
				  "その為、こちらの全国選手権を参加する場合、\n" +
				  "別に登録したデータが取り消されますが、\n" +
				  "よろしいでしょうか。");
			popup.GetComponent<YesNoButtonPopup>().onSelected =
				(is_yes) =>
				{
					if (is_yes)
					{
						// The join, which replaces the other registration, starts only on yes.
						StartCoroutine(_network_join(_event_id));
					}
				};
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			StartCoroutine(_network_join(_event_id));
		}
	}
	/// <summary>
	/// Set by _network_join and cleared by OnFinishJoin; the coroutine polls this flag.
	/// </summary>
	private bool is_networking = false;
	private bool is_comm_error = false;
	private IEnumerator _network_join(int join_event_id)
	{
		//ここでも繋いでいるかどうかをはっきりさせないと駄目
		if (connectingPopup == null)
		{
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);
		}
		is_comm_error = false;
		is_networking = true;
		
		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();

		// The callback is assigned before Join, so a quick completion still reaches OnFinishJoin.
		lr.onRepresentJoinFinish = OnFinishJoin;
		lr.Join(join_event_id);

		while (is_networking)
		{
			yield return null;
		}
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		// On a communication error no result popup is shown here. Otherwise, join_error 0 means
		// success, 1 means the entry period is over, and any other value shows the regulation
		// popup.
		if (!is_comm_error)
		{
			GameObject join_popup;
			if (lr.join_error == 0)
			{
				join_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
				join_popup.GetComponent<ui_popup_message>().SetTitle("参加登録終了");
				join_popup.GetComponent<ui_popup_message>().SetMessage("全国選手権への参加登録を\n" +
					"受け付けました！");
				join_popup.GetComponent<ResizePopup>().SizeToFit();

				// Only the entry prefab carries RepresentTopEntry; for other views rte is null and
				// the label is not updated.
				RepresentTopEntry rte = contents.GetComponent<RepresentTopEntry>();
				if (rte != null)
				{
					rte.Join(join_event_id);
					SetJoinedGrade(true);
				}
			}
			else if (lr.join_error == 1)
			{
				join_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
				join_popup.GetComponent<ui_popup_message>().SetTitle("参加登録期間外");
				join_popup.GetComponent<ui_popup_message>().SetMessage("全国選手権への参加登録は\n" +
					"終了しました。");
				// Closing this popup rebuilds the screen from local data without a network fetch.
				join_popup.GetComponent<OneButtonPopup>().onTouchButton = OnJoinErrorPopupFinish;

				join_popup.GetComponent<ResizePopup>().SizeToFit();
			}
			else
			{
				join_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_out_of_regulation", new Vector3(0, 0, -10), this);
				join_popup.GetComponent<YesNoButtonPopup>().target = gameObject;
				join_popup.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToHensei";

				int[] temp = new int[2];
				if (lr.represent_datas[join_event_id].regulation.CheckCostOver(temp))
				{
					join_popup.GetComponent<ui_popup_out_of_regulation>().SetCost(temp[0], temp[1], true);
				}

				join_popup.GetComponent<ResizePopup>().SizeToFit();
			}
		}
	}
	void OnFinishJoin(bool is_error)
	{
		// Error status must be stored before is_networking is cleared, since the waiting coroutine
		// reads it right after the loop ends.
		is_comm_error = is_error;
		is_networking = false;
	}
	/// <summary>
	/// 編成画面に飛ばす
	/// </summary>
	void GoToHensei()
	{
		ChangeSequence("ui_player_hensei", false, true);
	}
	/// <summary>
	/// JoinError時の最後の挙動
	/// </summary>
	private void OnJoinErrorPopupFinish()
	{
		Refresh(false);
	}

	private void TouchSaleYesButton()
	{

	}
	/// <summary>
	/// チームプロフィールのポップアップを開く
	/// </summary>
	public void TouchHenseiButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		GameObject detail = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_myteam_profile", new Vector3(0, 0, -10), this);
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		// Opens the player's own team profile for the current deck id.
		detail.GetComponent<ui_popup_team_profile>().Init(
			ui_popup_team_profile.Type.My,
			lu.Deck_id,
			-1L, false);
	}
	/// <summary>
	/// 代表者戦画面に遷移する
	/// </summary>
	public void TouchRepresentButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		ChangeSequence("ui_represent_matching_result", false, true);
	}

	/// <summary>
	/// prefabから監督プロフィール画面に飛ばす
	/// </summary>
	private void TouchUserDetailButton(int user_id)
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		StartCoroutine(waitGetManagerProfile(user_id));
	}

	private IEnumerator waitGetManagerProfile(int user_id)
	{
		if (connectingPopup == null)
		{
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);
		}
		LdbFriend lf = LDBManager.Instance.GetTable<LdbFriend>();
		// The local flag is captured by the callback lambda and polled each frame until the
		// profile request completes.
		bool is_finished = false;
		lf.onGetManagerProfileFinish =
			() =>
			{
				is_finished = true;
			};
		lf.GetManagerProfile(user_id);
		while (!is_finished)
		{
			yield return null;
		}
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		// A non-browsable profile yields a notice popup instead of a transition.
		if (!lf.manager_profile.browsable)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
			popup.GetComponent<ui_popup_message>().SetTitle("閲覧制限");
			popup.GetComponent<ui_popup_message>().message.text =
				"ユーザーの設定により、\n" +
				"監督プロフィールを閲覧できなくなっております。";
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			seq_manager_profile.TargetUserId = user_id;
			ChangeSequence("ui_manager_profile", false, true);
		}
	}

	/// <summary>
	/// 通信が必要かどうかチェック
	/// </summary>
	private bool CheckNetworkUpdate()
	{
		// Returns false when no event is joined, and otherwise returns true when either of two
		// time-based checks finds the local phase behind the server time.
		LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
		DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
		if (lr.JoinedEventId == -1)
		{
			return false;
		}
		// 次のフェーズの開始時間を越えてて次のフェーズになっていないならtrue
		if (lr.represent_datas[lr.JoinedEventId].user_phase_id == -1)
		{
			// Only when user_phase_id is -1: any phase whose start time has passed but whose index
			// exceeds phase_id means new data. For example, phase_id 0 with phases[1] already
			// started returns true.
			for (int index = 0; index < lr.represent_datas[lr.JoinedEventId].phases.Length; ++index)
			{
				if (now > DateTime.Parse(lr.represent_datas[lr.JoinedEventId].phases[index].start_time) && lr.represent_datas[lr.JoinedEventId].phase_id < index)
				{
					return true;
				}
			}
		}
		// 現在のフェーズの集計終了時間を越えていてまだ最終ラウンドを迎えていないならtrue
		if (!lr.IsFinalRoundCalculateFinished(lr.JoinedEventId)
			&& now > DateTime.Parse(lr.represent_datas[lr.JoinedEventId].phases[lr.GetPhaseId(lr.JoinedEventId)].counting_end_time))
		{
			return true;
		}
		return false;
	}

	private void DetailButtonsEnable(bool disp)
	{
		// Chooses between the two detail buttons. false hides both. true shows button 1 if any
		// Daihyo event has a first-set rule with type above 0, and otherwise shows button 0.
		bool disable_flag = false;
		if (disp)
		{
			LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
			List<LdbEvent.EventInfo> event_infos = le.SearchEvents(LdbEvent.Event_Type.Daihyo);
			LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();

			foreach (LdbEvent.EventInfo info in event_infos)
			{
				// Only rules[0] of each regulation is checked; the break leaves just the inner
				// loop, but the flag stays true.
				LdbRegulation.Rule[] rules = lr.represent_datas[info.event_id].regulation.rules[0];
				for (int i = 0; i < rules.Length; i++)
				{
					//LdbRegulation.TYPE_NONEでなければ1つでもあれば持つために抜ける
					if (rules[i].type > 0)
					{
						disable_flag = true;
						break;
					}
				}
			}
		}

		if (disp && disable_flag != false)
		{
			detail_buttons[0].SetActive(false);
			detail_buttons[1].SetActive(true);
		}
		else if (disp == false)
		{
			detail_buttons[0].SetActive(false);
			detail_buttons[1].SetActive(false);
		}
		else
		{
			detail_buttons[0].SetActive(true);
			detail_buttons[1].SetActive(false);
		}
	}
}
