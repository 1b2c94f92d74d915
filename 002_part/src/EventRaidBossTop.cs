/*
 * Drives the raid event top screen. Start checks that the raid event is still running, fills in
 * the banner, BP, recovery timer, break count and gacha points from the raid and user tables,
 * shows the boss-on or boss-off panel and starts the coroutines. OpeningSequence shows result
 * popups one at a time, each waiting for a callback that sets is_finish_one_seq, then sets
 * is_info_auto_renewal so RenewalBp refreshes BP each second. A boss banner tap pauses that
 * refresh and runs a chain of server updates whose callbacks end in is_comm_done. It then opens
 * the popup that fits the fresh boss data and BP, and RenewalInformation redraws the screen after
 * popups close.
 */
using System.Collections;
using UnityEngine;

public class EventRaidBossTop : SeqBase
{
	public static bool RAID_BOSS_DEBUG = false;

	/// <summary>
	/// BP slot objects, one per point; SetBpRemain uses them only when their count equals bp_max.
	/// </summary>
	public GameObject[] go_BPs;
	public GameObject go_banner_base;
	public UILabel label_recover_time;
	public EventRankDisplayNumber dn_break_count;
	public UI_ERBT_GachaPointController ctrl_break_count;
	public UILabel label_gacha_p;
	public GameObject go_main_visual;
	public GameObject go_boss_on;
	public GameObject go_boss_off;
	public GameObject go_boss_end;
	public EventRankDisplayNumber remain_day;
	public UI_EPDP_NowRankController ctrl_remain_day;

	/// <summary>
	/// Gates the once-a-second BP refresh in RenewalBp. It stays false until OpeningSequence ends
	/// and is cleared whenever a popup opens from a banner tap, so the BP display stays frozen
	/// while that popup is up.
	/// </summary>
	private bool is_info_auto_renewal = false;

	private const string DEFAULT_BACK_SEQ = "ui_mypage";

	public const string STR_EVENT_END_TITLE = "イベント終了";
	public const string STR_EVENT_END_1 = "残念ながら\nイベント終了時刻を過ぎています。";
	public const string STR_EVENT_END_2 = "\n\nホーム画面へ戻ります。";
	public const string STR_EVENT_END = STR_EVENT_END_1 + STR_EVENT_END_2;

	public const string STR_BOSS_ESCAPE_TITLE = "ライバルクラブ退散";
	public const string STR_BOSS_ESCAPE_1 = "残念ながらライバルクラブが\n退散してしまいました…";
	public const string STR_BOSS_ESCAPE_2 = "\n\nイベントTOPへ戻ります。";
	public const string STR_BOSS_ESCAPE = STR_BOSS_ESCAPE_1 + STR_BOSS_ESCAPE_2;

	public const string STR_BOSS_BRAKE_TITLE = "フレンドが撃破";
	public const string STR_BOSS_BRAKE_1 = "フレンドが既にライバルクラブを\n撃破していました。";
	public const string STR_BOSS_BRAKE_2 = "\n\nイベントTOPへ戻ります。";
	public const string STR_BOSS_BRAKE = STR_BOSS_BRAKE_1 + STR_BOSS_BRAKE_2;

	/// <summary>
	/// is_comm_done ends the wait in on_click_boss_banner. is_comm_error is sticky across the three
	/// chained update callbacks, so once one step fails the chain stops.
	/// </summary>
	private bool is_comm_done = false;
	/// <summary>
	/// Set while OpeningSequence runs; a run that starts while it is set does nothing.
	/// </summary>
	private bool is_doing_first_seq = false;
	/// <summary>
	/// Reset before each popup in OpeningSequence and set by OnFinishOneSeq when that popup
	/// finishes.
	/// </summary>
	private bool is_finish_one_seq = false;
	private bool is_comm_error = false;
	/// <summary>
	/// Static, so these survive leaving and re-entering this screen: the friend activity check and
	/// the rival owner tutorial each run at most once while the app runs.
	/// </summary>
	private static bool is_first_login = true;
	private static bool is_first_login_for_rival_owner = true;
	/// <summary>
	/// True while the rival owner tutorial is on screen; OpeningSequence waits on it before
	/// re-enabling the back button.
	/// </summary>
	private bool show_rival_clubowner = false;

	private void Awake()
	{
		back_sequence = DEFAULT_BACK_SEQ;
		SoundManager.Instance.PlayBGM(SoundManager.BgmId.Normal);
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
	}

	private void OnDestroy()
	{
		// StopCoroutine by name stops only coroutines started with the string form of
		// StartCoroutine, which is how Start launches these three.
		StopCoroutine("OpeningSequence");
		StopCoroutine("RenewalBp");
		StopCoroutine("RenewalComm");
	}

	private void Start()
	{
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		// If the event is not active or has already finished, show the event-end popup, whose
		// button goes back to DEFAULT_BACK_SEQ, and return before any panel is shown or coroutine
		// started.
		if (!le.IsActiveEvent(LdbEvent.Event_Type.Raid, false) || le.IsEventFinished(LdbEvent.Event_Type.Raid))
		{
			GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			go_popup.GetComponent<ui_popup_message>().message.text = STR_EVENT_END;
			go_popup.GetComponent<ui_popup_message>().SetTitle(STR_EVENT_END_TITLE, false);
			go_popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseRaidErrorPopup;
			go_popup.GetComponent<ResizePopup>().SizeToFit();
			return;
		}

		int banner_id = 1000;
		int remain_bp = 3;
		int max_bp = 3;
		System.TimeSpan remain_time = new System.TimeSpan(1, 23, 45);
		int break_count = 999999;
		int gacha_point = 9999999;
		int boss_status = 0;

		LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();

		banner_id = ler.banner_id;
		remain_bp = ler.GetCurrentBp();
		max_bp = ler.bp_max;
		remain_time = ler.GetTimeSpanToFull();
		break_count = ler.shoot_point;
		gacha_point = lu.RaidGachaPoint;
		// 0 means at least one boss is still in play and 1 means none is; see GetEventStatus.
		boss_status = GetEventStatus();

		if (null != go_main_visual)
		{
			go_main_visual.SetActive(true);
			SetMainBanner(banner_id);
			SetBpRemain(remain_bp, max_bp);
			SetRecoverTime(remain_time, remain_bp, max_bp);
			SetBreakCount(break_count);
			SetGachaPoint(gacha_point);
		}

		// Only the panel matching the status is turned on here; go_boss_end is left as set in the
		// scene.
		switch (boss_status)
		{
			case 0:
				if (null != go_boss_on)
				{
					go_boss_on.SetActive(true);

					UI_ERBT_BossBannerController ctrl_boss_banners = go_boss_on.GetComponent<UI_ERBT_BossBannerController>();
					if (null != ctrl_boss_banners)
					{
						// Banner taps go to OnClickedBossBanner, which ignores them during a scene
						// change and otherwise starts on_click_boss_banner.
						ctrl_boss_banners.onClickedBanner = OnClickedBossBanner;
					}
				}
				break;
			case 1:
				if (null != go_boss_off)
				{
					go_boss_off.SetActive(true);
				}
				break;
		}

		// OpeningSequence is what sets is_info_auto_renewal to true, so RenewalBp only ticks idly
		// until that sequence ends.
		StartCoroutine("OpeningSequence");
		StartCoroutine("RenewalBp");
		StartCoroutine("RenewalComm");
	}

	private IEnumerator RenewalBp()
	{
		// The table is fetched once and reused on every tick. Each tick waits one second first, so
		// the first refresh comes a second after Start.
		LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();
		while (true)
		{
			yield return new WaitForSeconds(1.0f);

			if (is_info_auto_renewal)
			{
				int remain_bp = ler.GetCurrentBp();
				int max_bp = ler.bp_max;
				System.TimeSpan remain_time = ler.GetTimeSpanToFull();
				SetBpRemain(remain_bp, max_bp);
				SetRecoverTime(remain_time, remain_bp, max_bp);
			}
		}
	}

	private IEnumerator RenewalComm()
	{
		yield return null;
	}

	private void OnFinishOneSeq()
	{
		is_finish_one_seq = true;
	}

	private IEnumerator OpeningSequence()
	{
		// The status is read once here and used for both the friend activity check and the
		// tutorial, however long the popups below stay open.
		int event_status = GetEventStatus();

		// Guards against overlap: OnFinishAlreadyBreakPopup starts this coroutine again, and an
		// earlier run may still be waiting on a popup.
		if (is_doing_first_seq == false)
		{
			is_doing_first_seq = true;

			LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();
			LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
			int mine_id = ll.User_id;

			//ボス破壊記録の存在を確認してポップアップを表示

			//I=完 F=未 、I=自分 F=フレンド
			//自分が撃破
			is_finish_one_seq = false;
			// Each of the four passes below picks bosses by comparing who found them (finder_id)
			// and who beat them (kill_user_id) with mine_id; in this pass both are mine. Entries
			// with join_flag 2 and bosses already flagged by CheckRaidBossStatus(id, 1) are
			// skipped. Because of the break after the first match, each pass shows at most one
			// popup.
			if (null != ler.raid_status)
			{
				foreach (LdbEventRaid.RaidStatus rs in ler.raid_status)
				{
					if (rs.join_flag == 2)
					{//出撃不要、終了済み
						continue;
					}
					if (rs.status == LdbEventRaid.BossStatusEnd && mine_id == rs.finder_id && mine_id == rs.kill_user_id)
					{
						if (ler.CheckRaidBossStatus(rs.raid_boss_id, 1))
						{
							continue;
						}

						// If the popup cannot be opened, the loop still breaks without waiting, so
						// the next pass starts at once.
						GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_raid_boss_break", new Vector3(0, 0, -10), this);
						if (null != go)
						{
							seq_raid_boss_break_popup pp = go.GetComponent<seq_raid_boss_break_popup>();
							pp.Init(seq_raid_boss_break_popup.E_KIND.I_I);
							pp.onFinished = OnFinishOneSeq;

							// Yields each frame until the popup's onFinished calls OnFinishOneSeq,
							// so popups appear one after another and are never stacked.
							while (is_finish_one_seq == false)
							{
								yield return null;
							}
						}
						break;
					}
				}
			}

			//フレンドが発見したボスを自分が撃破
			is_finish_one_seq = false;
			if (null != ler.raid_status)
			{
				foreach (LdbEventRaid.RaidStatus rs in ler.raid_status)
				{
					if (rs.join_flag == 2)
					{//出撃不要、終了済み
						continue;
					}
					if (rs.status == LdbEventRaid.BossStatusEnd && mine_id != rs.finder_id && mine_id == rs.kill_user_id)
					{
						if (ler.CheckRaidBossStatus(rs.raid_boss_id, 1))
						{
							continue;
						}

						GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_raid_boss_break", new Vector3(0, 0, -10), this);
						if (null != go)
						{
							seq_raid_boss_break_popup pp = go.GetComponent<seq_raid_boss_break_popup>();
							pp.Init(seq_raid_boss_break_popup.E_KIND.F_I);
							pp.onFinished = OnFinishOneSeq;

							while (is_finish_one_seq == false)
							{
								yield return null;
							}
						}
						break;
					}
				}
			}

			//フレンド活動
			if (is_first_login && event_status == 0)
			{
				// Cleared before the check, so the friend activity popup is only looked for on the
				// first visit to this screen while a boss is in play.
				is_first_login = false;
				is_finish_one_seq = false;

				LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
				// Both dates default to now. last_date is replaced by the stored raid history time
				// unless that equals NO_VALUE, in which case the date counts as unknown.
				System.DateTime last_date = lu.GetNow();
				System.DateTime attack_date = lu.GetNow();

				string str_last_date = ler.GetRaidHistoryTime();
				bool is_last_date_parse_error = false;
				LdbKeyValue lkv = LDBManager.Instance.GetTable<LdbKeyValue>();
				if (str_last_date.CompareTo(lkv.NO_VALUE) != 0)
				{
					// DateTime.Parse throws FormatException on a string it cannot read as a date.
					last_date = System.DateTime.Parse(str_last_date);
				}
				else
				{
					is_last_date_parse_error = true;
				}

				bool is_attacked_anyone = false;
				//ボス一覧全てに対してフレンドチェック
				if (null != ler.raid_status && null != ler.raid_friend)
				{
					foreach (LdbEventRaid.RaidStatus rs in ler.raid_status)
					{
						if (rs.join_flag == 2)
						{//出撃不要、終了済み
							continue;
						}

						foreach (LdbEventRaid.RaidFriend rf in ler.raid_friend)
						{
							bool is_time_error = false;
							if (string.IsNullOrEmpty(rf.last_attack_time) == false)
							{
								// attack_date is overwritten for each friend entry that has a
								// time. When the time is empty the old value stays, but
								// is_time_error makes the match succeed anyway.
								attack_date = System.DateTime.Parse(rf.last_attack_time);
							}
							else
							{
								is_time_error = true;
							}

							// A friend counts when their entry is for this boss, they fought it
							// (match_count non-zero) and the time check passes. For example, with
							// last_date 10:00 an attack at 10:05 counts and one at 09:55 does not;
							// an unknown time on either side always counts.
							if (rf.raid_boss_id == rs.raid_boss_id && 0 != rf.match_count && (is_last_date_parse_error || is_time_error || last_date <= attack_date))
							{//戦闘済みかつ（時間が不明または最終出撃以降）
								is_attacked_anyone = true;
								break;
							}
						}
						// One hit is enough for the single activity popup, so both loops stop.
						if (is_attacked_anyone)
						{
							break;
						}
					}
				}

				if (is_attacked_anyone)
				{
					// Unlike the break popups, this popup signals through onTouchButton.
					GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_raid_boss_friend_activity", new Vector3(0, 0, -10), this);
					if (null != go)
					{
						ui_popup_raid_boss_friend_activity pp = go.GetComponent<ui_popup_raid_boss_friend_activity>();
						pp.onTouchButton = OnFinishOneSeq;
						while (is_finish_one_seq == false)
						{
							yield return null;
						}
					}
				}
			}

			//自分が発見したボスをフレンドが撃破
			is_finish_one_seq = false;
			if (null != ler.raid_status)
			{
				foreach (LdbEventRaid.RaidStatus rs in ler.raid_status)
				{
					if (rs.join_flag == 2)
					{//出撃不要、終了済み
						continue;
					}
					if (rs.status == LdbEventRaid.BossStatusEnd && mine_id == rs.finder_id && mine_id != rs.kill_user_id)
					{
						if (ler.CheckRaidBossStatus(rs.raid_boss_id, 1))
						{
							continue;
						}

						GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_raid_boss_break", new Vector3(0, 0, -10), this);
						if (null != go)
						{
							seq_raid_boss_break_popup pp = go.GetComponent<seq_raid_boss_break_popup>();
							pp.Init(seq_raid_boss_break_popup.E_KIND.I_F);
							pp.onFinished = OnFinishOneSeq;

							while (is_finish_one_seq == false)
							{
								yield return null;
							}
						}
						break;
					}
				}
			}

			//フレンドが発見したボスをフレンドが撃破
			is_finish_one_seq = false;
			// Bosses neither found nor beaten by me, shown with E_KIND.F_F.
			if (null != ler.raid_status)
			{
				foreach (LdbEventRaid.RaidStatus rs in ler.raid_status)
				{
					if (rs.join_flag == 2)
					{//出撃不要、終了済み
						continue;
					}
					if (rs.status == LdbEventRaid.BossStatusEnd && mine_id != rs.finder_id && mine_id != rs.kill_user_id)
					{
						if (ler.CheckRaidBossStatus(rs.raid_boss_id, 1))
						{
							continue;
						}

						GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_raid_boss_break", new Vector3(0, 0, -10), this);
						if (null != go)
						{
							seq_raid_boss_break_popup pp = go.GetComponent<seq_raid_boss_break_popup>();
							pp.Init(seq_raid_boss_break_popup.E_KIND.F_F);
							pp.onFinished = OnFinishOneSeq;

							while (is_finish_one_seq == false)
							{
								yield return null;
							}
						}
						break;
					}
				}
			}

			//雇い主チュートリアル（初回起動時のみ）
			if (event_status == 1 && is_first_login_for_rival_owner)
			{
				// Runs only when no boss is in play, and only once while the app runs. The back
				// button is disabled and two click handlers are queued with TutorialManager: the
				// first shows the rival owner and the second closes the tutorial.
				is_first_login_for_rival_owner = false;

				DisableBackButton();
				TutorialManager.AddMethodOnClick(ShowRivalClubOwner);
				TutorialManager.AddMethodOnClick(HideRivalClubOwner);
				TutorialManager.StartTutorial();
			}
			// Waits while the owner is on screen; ShowRivalClubOwner sets show_rival_clubowner and
			// HideRivalClubOwner clears it.
			while (show_rival_clubowner)
			{
				yield return null;
			}
			EnableBackButton();

			// From here RenewalBp starts refreshing BP, and a new run of this sequence may start.
			is_info_auto_renewal = true;
			is_doing_first_seq = false;
		}
	}

	private void OnFinishedUpdateRaidStatus(bool _is_error)
	{
		// Once true, the error flag stays true even if this step succeeded.
		is_comm_error = is_comm_error ? true : _is_error;

		if (is_comm_error)
		{
			is_comm_done = true;
		}
		else
		{
			LdbEventRaid ld = LDBManager.Instance.GetTable<LdbEventRaid>();
			ld.onUpdateRaidFriendFinish = OnFinishedUpdateRaidFriend;
			// Second step of the chain started by on_click_boss_banner: raid status, then friends,
			// then event data. Each step sets the next callback before making its call.
			ld.UpdateRaidFriend((int)LdbEventRaid.RaidFriendDataType.UpdateStatus);
		}
	}

	private void OnFinishedUpdateRaidFriend(bool _is_error)
	{
		is_comm_error = is_comm_error ? true : _is_error;

		if (is_comm_error)
		{
			is_comm_done = true;
		}
		else
		{
			LdbEventRaid ld = LDBManager.Instance.GetTable<LdbEventRaid>();
			ld.onUpdateEventRaidFinish = OnFinishedUpdateEventRaid;
			ld.UpdateEventRaid();
		}
	}

	private void OnFinishedUpdateEventRaid(bool _is_error)
	{
		is_comm_error = is_comm_error ? true : _is_error;

		if (is_comm_error)
		{
			is_comm_done = true;
		}
		else
		{
			// Last step: the chain is done in either case, and is_comm_error tells whether any
			// step failed.
			is_comm_done = true;
		}
	}

	private void OnCloseRaidErrorPopup()
	{
		ChangeSequence(DEFAULT_BACK_SEQ);
	}

	private GameObject connectingPopup = null;
	/// <summary>
	/// Redraws break count, gacha points and the boss panels from the current tables and turns BP
	/// auto refresh back on. Popups opened from on_click_boss_banner call it through their button
	/// callbacks.
	/// </summary>
	public void RenewalInformation()
	{
		is_info_auto_renewal = true;

		LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();

		int boss_status = -1;
		int break_count = 999999;
		int gacha_point = 9999999;

		break_count = ler.shoot_point;

		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();

		gacha_point = lu.RaidGachaPoint;
		boss_status = GetEventStatus();

		SetBreakCount(break_count);
		SetGachaPoint(gacha_point);

		// Unlike Start, each case hides the other two panels, because the status may have changed
		// while this screen was open. Banners are rebuilt with SetBanners.
		switch (boss_status)
		{
			case 0:
				if (null != go_boss_off)
				{
					go_boss_off.SetActive(false);
				}
				if (null != go_boss_end)
				{
					go_boss_end.SetActive(false);
				}
				if (null != go_boss_on)
				{
					go_boss_on.SetActive(true);

					UI_ERBT_BossBannerController ctrl_boss_banners = go_boss_on.GetComponent<UI_ERBT_BossBannerController>();
					if (null != ctrl_boss_banners)
					{
						ctrl_boss_banners.SetBanners();
					}
				}
				break;
			case 1:
				if (null != go_boss_on)
				{
					go_boss_on.SetActive(false);
				}
				if (null != go_boss_end)
				{
					go_boss_end.SetActive(false);
				}
				if (null != go_boss_off)
				{
					go_boss_off.SetActive(true);
				}
				break;
		}
	}

	private void ShowRivalClubOwner()
	{
		show_rival_clubowner = true;
		LdbMessage lm = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowRivalClubOwner("event_EF_RIVALCLUB_kantoku_01", lm.GetMessage(525));
	}

	private void HideRivalClubOwner()
	{
		TutorialManager.FinalizeTutorial();
		// Clearing the flag releases the wait at the end of OpeningSequence.
		show_rival_clubowner = false;
	}

	private void SetMainBanner(int _banner_id)
	{
		if (null != go_banner_base)
		{
			go_banner_base.SetActive(true);

			// Requests the download before creating the sprite for the same id.
			BannerManager.Instance.StartDownload(new int[] { _banner_id });
			BannerManager.Instance.CreateBannerSprite(_banner_id, go_banner_base, Vector3.zero, Vector3.zero, null);
		}
	}

	private void SetBpRemain(int _remain_bp, int _max_bp)
	{
		// Slots are used only when their count equals bp_max; otherwise nothing is changed.
		if (null != go_BPs && _max_bp == go_BPs.Length)
		{
			if (0 <= go_BPs.Length && _max_bp < go_BPs.Length)
			{
				return;
			}

			// Turns on slots from remain minus one down to 0. With 3 slots and 2 BP, go_BPs[1] and
			// go_BPs[0] are shown. Nothing is turned off here, so slots beyond the remaining BP
			// keep their current state.
			for (int i = _remain_bp; 0 < i; --i)
			{
				if (null != go_BPs[i - 1])
				{//consider that the index start from 1
					go_BPs[i - 1].SetActive(true);
				}
			}
		}
	}

	private void SetRecoverTime(System.TimeSpan _timeSpanToFull, int _remain_bp, int _max_bp)
	{
		if (null != label_recover_time)
		{
			// The cast drops any fraction of a second.
			int recover_sec = (int)_timeSpanToFull.TotalSeconds;
			string recover_str = string.Empty;

			// At full BP the time is ignored and the full-attack text is shown instead.
			if (_max_bp <= _remain_bp)
			{
				recover_str = "全力攻撃できます";
			}
			else
			{
				// For example, 5025 seconds gives 1 hour, 23 minutes and 45 seconds, shown as
				// 01:23:45. Hours are not capped at 24.
				int hour = recover_sec / (60 * 60);
				int min = (recover_sec % (60 * 60)) / 60;
				recover_str = "回復まであと " + hour.ToString("00") + ":" + min.ToString("00") + ":" + (recover_sec % 60).ToString("00");
			}

			label_recover_time.text = recover_str;
		}
	}

	private void SetBreakCount(int _break_count)
	{
		if (null != dn_break_count)
		{
			dn_break_count.SetNum(_break_count, false);
		}
	}

	private void SetGachaPoint(int _gacha_point)
	{
		if (null != label_gacha_p)
		{
			label_gacha_p.text = _gacha_point + "RP";
		}
	}

	private void Update()
	{
		base.Update();
	}

	private void SetGachaRemainDay(System.TimeSpan _gacha_limit)
	{
		if (null != go_boss_end)
		{
			go_boss_end.SetActive(true);

			int remain_sec = (int)_gacha_limit.TotalSeconds;
			// The largest nonzero unit is shown. 90000 s gives 1 day, 7200 s gives 2 hours and
			// 3000 s gives 50 minutes.
			int day = (int)remain_sec / ((24) * 60 * 60);
			int hour = (int)(remain_sec % ((24) * 60 * 60)) / (60 * 60);
			int min = (remain_sec % (60 * 60)) / 60;

			if (null != remain_day)
			{
				if (0 < day)
				{
					remain_day.SetNum(day, false);
					if (null != ctrl_remain_day)
					{
						ctrl_remain_day.OffsetPosition();
						ctrl_remain_day.ChangePostSprite("event-top_rivalteam_text_day");
					}
				}
				else if (0 < hour)
				{
					remain_day.SetNum(hour, false);
					if (null != ctrl_remain_day)
					{
						ctrl_remain_day.OffsetPosition();
						ctrl_remain_day.ChangePostSprite("event-top_rivalteam_text_hour");
					}
				}
				else
				{
					// Under one minute still shows 1, so the count never reads 0.
					remain_day.SetNum((0 < min) ? min : 1, false);
					if (null != ctrl_remain_day)
					{
						ctrl_remain_day.OffsetPosition();
						ctrl_remain_day.ChangePostSprite("event-top_rivalteam_text_min");
					}
				}
			}
		}
	}

	/// <summary>
	/// 0 = OPEN -> ボス参戦中　出撃指令不要、終了済みを除いたボスが一体でも存在していると
	/// 1 = TERM -> ボス開拓中 出撃指令不要、終了済みを除いたボスが一体も存在していない
	/// </summary>
	/// <returns></returns>
	private int GetEventStatus()
	{
		// Counts bosses still in play. && binds tighter than ||, so a boss counts when it has
		// started (any join flag) or has ended with join_flag equal to JoinFlagJoin.
		int status = 0;

		LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();

		if (null != ler.raid_status)
		{
			//出撃指令不要、終了済みを除いたボスが存在しているか？
			int joined_num = 0;
			foreach (LdbEventRaid.RaidStatus rs in ler.raid_status)
			{
				if (rs.status == LdbEventRaid.BossStatusStart || rs.status == LdbEventRaid.BossStatusEnd && rs.join_flag == LdbEventRaid.JoinFlagJoin)
				{

					//ボス消されてたら
					if (ler.CheckRaidBossStatus(rs.raid_boss_id, 1))
					{
						continue;
					}

					System.TimeSpan res_check1 = ler.TimeToEnd(rs.raid_boss_id);
					if (rs.status == LdbEventRaid.BossStatusStart && res_check1 <= System.TimeSpan.Zero)
					{//This is timeover。
						continue;
					}
					++joined_num;
				}
			}
			// Returns 0 when any boss remains, and 1 when none do or raid_status is null.
			if (0 < joined_num)
			{
				status = 0;
			}
			else
			{
				status = 1;
			}
		}
		else
		{
			status = 1;
		}

		return status;
	}

	private void TouchBackButton()
	{
		// Taps during a scene change are ignored; the handlers below use the same guard.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		ChangeSequence(DEFAULT_BACK_SEQ);
	}

	private void OnClickEventExplanation()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_raid_boss_event_datail", new Vector3(0, 0, -10.0f), this);
	}

	private void OnClickPlizeDetail()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		//今回はカレントを見せます
		SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_raid_boss_prize_detail", new Vector3(0, 0, -10.0f), this);
	}

	private void OnClickToGacha()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		ChangeSequence("ui_gacha");
	}

	private void OnClickToWorldTour()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		ChangeSequence("ui_worldtour_area_select");
	}

	private void OnClickedBossBanner(int _selected_boss_id)
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// The string form of StartCoroutine passes the boss id as the coroutine's single argument.
		StartCoroutine("on_click_boss_banner", _selected_boss_id);
	}

	private IEnumerator on_click_boss_banner(int _selected_boss_id)
	{
		LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		// Pauses the BP refresh and covers the screen with a connecting popup until the update
		// chain finishes.
		is_info_auto_renewal = false;
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -20f), this);

		is_comm_done = false;
		is_comm_error = false;
		ler.onUpdateRaidStatusFinish = OnFinishedUpdateRaidStatus;
		// Starts the three-step update; the loop below waits for is_comm_done from whichever
		// callback ends the chain.
		ler.UpdateRaidStatus((int)LdbEventRaid.RaidDataType.UpdateBossStatus);
		while (is_comm_done == false)
		{
			yield return null;
		}

		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

		int remain_bp = 0;
		int remain_gb = 5;
		int remain_bottle = 0;
		bool already_break = false;
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEventRaid.RaidStatus boss_data = ler.GetRaidStatus(_selected_boss_id);

		remain_bp = ler.GetCurrentBp();
		remain_gb = lu.Golden_ball;
		remain_bottle = lu.Bp_Recovery_bottle;

		// A boss that is broken and already flagged by CheckRaidBossStatus(id, 1) gets the defeat
		// log. The kill is marked as announced, and closing the log redraws the screen.
		already_break = (boss_data.raid_boss_id != -1)
					  && (boss_data.status == LdbEventRaid.BossStatusEnd)
					  && ler.CheckRaidBossStatus(_selected_boss_id, 1);

		if (already_break)
		{
			GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_raid_boss_defeat_log", new Vector3(0, 0, -10), this);

			if (null != go)
			{
				ui_popup_raid_boss_defeat_log pp = go.GetComponent<ui_popup_raid_boss_defeat_log>();
				if (null != pp)
				{
					is_info_auto_renewal = false;

					pp.Init(_selected_boss_id);
					pp.onTouchButton = RenewalInformation;
				}
				ler.SetKillAnnounced(_selected_boss_id);
			}
		}
		else if (1 <= remain_bp)
		{
			// With at least one BP the checks run in order: event over, boss ended but not yet
			// flagged, boss gone (id -1) or timed out, and only then the use-BP popup.
			if (le.IsEventFinished(LdbEvent.Event_Type.Raid))
			{
				is_info_auto_renewal = false;

				GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
				go_popup.GetComponent<ui_popup_message>().message.text = STR_EVENT_END;
				go_popup.GetComponent<ui_popup_message>().SetTitle(STR_EVENT_END_TITLE, false);
				go_popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseRaidErrorPopup;
				go_popup.GetComponent<ResizePopup>().SizeToFit();
			}
			else if ((boss_data.raid_boss_id != -1) && (boss_data.status == LdbEventRaid.BossStatusEnd))
			{
				// RenewalInformation turns auto refresh back on, so it is switched off again right
				// after while the popup is open.
				RenewalInformation();

				is_info_auto_renewal = false;

				GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
				go_popup.GetComponent<ui_popup_message>().message.text = STR_BOSS_BRAKE;
				go_popup.GetComponent<ui_popup_message>().SetTitle(STR_BOSS_BRAKE_TITLE, false);
				// Closing this popup refreshes the screen and reruns OpeningSequence so the new
				// break popup can show.
				go_popup.GetComponent<OneButtonPopup>().onTouchButton = OnFinishAlreadyBreakPopup;
				go_popup.GetComponent<ResizePopup>().SizeToFit();
			}
			else if ((boss_data.raid_boss_id == -1) || (boss_data.status == LdbEventRaid.BossStatusTimeover))
			{//This is timeover。
				RenewalInformation();

				is_info_auto_renewal = false;

				GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
				go_popup.GetComponent<ui_popup_message>().message.text = STR_BOSS_ESCAPE;
				go_popup.GetComponent<ui_popup_message>().SetTitle(STR_BOSS_ESCAPE_TITLE, false);
				go_popup.GetComponent<OneButtonPopup>().onTouchButton = RenewalInformation;
				go_popup.GetComponent<ResizePopup>().SizeToFit();
			}
			else
			{
				GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_event_raid_boss_use_bp", new Vector3(0, 0, -10), this);

				if (null != go)
				{
					seq_event_raid_boss_use_bp_popup pp = go.GetComponent<seq_event_raid_boss_use_bp_popup>();
					if (null != pp)
					{
						is_info_auto_renewal = false;
						pp.Init(_selected_boss_id, this);
					}
				}
			}
		}
		else
		{
			// With no BP the lack-of-BP popup offers a recovery bottle first, then a golden ball.
			// With neither, it still names the golden ball and asks whether to buy one.
			GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lack_of_BP", new Vector3(0, 0, -10), this);
			if (null != go)
			{
				seq_lack_of_bp_popup pp = go.GetComponent<seq_lack_of_bp_popup>();
				if (null != pp)
				{
					is_info_auto_renewal = false;

					pp.SetTitleText("BP不足です！");
					if (1 <= remain_bottle)
					{
						// Shows the count before and after using one; for example, 3 bottles reads
						// 3→2.
						pp.SetCommentText(string.Format("BPを全回復するには\n[e0d800]BP回復ボトル[ffffff]を１個消費します。\n\n所持数{0}→[ff0000]{1}[ffffff]\nBPを全回復しますか？", remain_bottle, remain_bottle-1));
						pp.SetUseItem(LdbUser.ItemId.BP_RECOVER_BOTTLE, 1, remain_bottle);
					}
					else if (1 <= remain_gb)
					{
                        pp.SetCommentText(string.Format("BPを全回復するには\n[e0d800]ゴールデンボール[ffffff]を１個消費します。\n\n所持数{0}→[ff0000]{1}[ffffff]\nBPを全回復しますか？", remain_gb, remain_gb - 1));
						pp.SetUseItem(LdbUser.ItemId.GOLDEN_BALL, 1, remain_gb);
					}
					else
					{
                        pp.SetCommentText(string.Format("BPを全回復するには\n[e0d800]ゴールデンボール[ffffff]を１個消費します。\n\n[e0d800]ゴールデンボール[ffffff]を所持していません。\n購入しますか？"));
                        pp.SetUseItem(LdbUser.ItemId.GOLDEN_BALL, 1, remain_gb);
					}

					// The popup is given this object and the OnFinishLackOfBpPopup name as its
					// receiver; that handler ignores the choice and always refreshes the screen.
					pp.SetMessageReceiver(this.gameObject, "OnFinishLackOfBpPopup");
				}
			}
		}
	}

	private void OnFinishLackOfBpPopup(bool _select_yes)
	{
		RenewalInformation();
	}

	private void OnFinishAlreadyBreakPopup()
	{
		RenewalInformation();

		StartCoroutine("OpeningSequence");
	}
}
