/*
 * Shows the friend events the player can enter, in two tabs: All lists events whose organizer is
 * not a friend, and Friend lists events whose organizer is. Awake records each tab's default
 * scroll-view layout and then calls ChangeTab, which starts the _refresh coroutine. _refresh can
 * fetch the list from the LdbFriendEvent table, resets or restores the scroll layout, and rebuilds
 * one banner per event. Each banner calls back into OnClickPlayerIcon, OnClickDetailButton and
 * OnSelectedEvent, and those open popups or move to another sequence. Static backup fields keep
 * the scroll state and the current tab across screen instances, so a return visit can restore them
 * without refetching.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class ui_friend_event_entriable_list : SeqBase
{
	/// <summary>
	/// Only All and Friend are real tabs; None is used only in backup_tab, to mark that no state
	/// has been saved.
	/// </summary>
	private enum TabType 
	{
		None = -1,
		All,
		Friend,
	}
	/// <summary>
	/// Set by ChangeTab and reused when the list is refreshed after a popup closes or the filter
	/// changes.
	/// </summary>
	private TabType current_tab = TabType.All;
	
	public GameObject bannerPrefab = null;
	public GameObject AllEventBannerParent = null;
	public GameObject FriendEventBannerParent = null;
	public GameObject allContentsRoot = null;
	public GameObject friendContentsRoot = null;
	public GameObject AllTab = null;
	public GameObject FriendTab = null;
	public GameObject AllPanel = null;
	public GameObject FriendPanel = null;

	/// <summary>
	/// ChangeColor reads index 0 for the All tab and index 1 for the Friend tab, so the array needs
	/// at least two entries.
	/// </summary>
	public Color[] TAB_LINE_COLOR;	// 囲み線の色
	
	// フィルタ処理
	[SerializeField] private FriendEventFilterManager filter_manager = null;
	/// <summary>
	/// _refresh keeps exactly one of filter_button and filtering_button active; filtering_button
	/// shows while the event filter is in use.
	/// </summary>
	[SerializeField] private GameObject filter_button = null;
	[SerializeField] private GameObject filtering_button = null;
	/// <summary>
	/// Shown by _refresh when a tab builds zero banners.
	/// </summary>
	[SerializeField] private GameObject AllNoEvent = null;
	[SerializeField] private GameObject FriendNoEvent = null;
	
	/// <summary>
	/// connectingPopup belongs to _refresh's fetch and waitingPopup to the single-request
	/// coroutines; a null check before each open stops the same popup being opened twice, and
	/// OnDestroy closes any still open.
	/// </summary>
	private GameObject connectingPopup = null;
	private GameObject waitingPopup = null;
	
	// 表示範囲
	// 協力(コープ)
	private Vector4 default_cpRange;
	/// <summary>
	/// The default_cp fields hold the All panel's layout and the default_lp fields below hold the
	/// Friend panel's; Awake captures both sets once and _refresh writes them back after every
	/// fetch.
	/// </summary>
	private Vector3 default_cp_scrollPanel_localPosition;
	private Vector3 default_cp_scrollBar_bg_localScale;
	private Vector3 default_cp_scrollBar_bg_localPosition;
	private Vector3 default_cp_scrollBar_fg_localScale;
	private Vector3 default_cp_scrollBar_fg_localPosition;
	private Vector3 default_cp_scrollBar_localPosition;
	// 助っ人
	private Vector4 default_lpRange;
	private Vector3 default_lp_scrollPanel_localPosition;
	private Vector3 default_lp_scrollBar_bg_localScale;
	private Vector3 default_lp_scrollBar_bg_localPosition;
	private Vector3 default_lp_scrollBar_fg_localScale;
	private Vector3 default_lp_scrollBar_fg_localPosition;
	private Vector3 default_lp_scrollBar_localPosition;

	// バックアップデータ
	private static bool use_backup = false;
	/// <summary>
	/// These are static so they outlive this screen's object; BackupDisplayState fills them and
	/// _refresh reads them when use_backup is set.
	/// </summary>
	private static Vector4 backup_cpRange;
	private static Vector3 backup_cp_scrollPanel_localPosition;
	private static Vector3 backup_cp_scrollBar_bg_localScale;
	private static Vector3 backup_cp_scrollBar_bg_localPosition;
	private static Vector3 backup_cp_scrollBar_fg_localScale;
	private static Vector3 backup_cp_scrollBar_fg_localPosition;
	private static Vector3 backup_cp_scrollBar_localPosition;
	private static Vector4 backup_lpRange;
	private static Vector3 backup_lp_scrollPanel_localPosition;
	private static Vector3 backup_lp_scrollBar_bg_localScale;
	private static Vector3 backup_lp_scrollBar_bg_localPosition;
	private static Vector3 backup_lp_scrollBar_fg_localScale;
	private static Vector3 backup_lp_scrollBar_fg_localPosition;
	private static Vector3 backup_lp_scrollBar_localPosition;
	/// <summary>
	/// Stays None until BackupDisplayState runs; Awake restores a backup only when this is not
	/// None.
	/// </summary>
	private static TabType backup_tab = TabType.None;
	
	private LdbFriendEvent ldb_friend_event = null;
	
	/// <summary>
	/// Marks that the next instance should restore the saved tab and scroll state; Awake or
	/// _refresh clears the flag again.
	/// </summary>
	public static void UseBackup()
	{
		use_backup = true;
	}
	
	/// <summary>
	/// Saves both panels' clip ranges, panel positions and scroll-bar transforms, plus the current
	/// tab, into the static backup fields, mirroring what Awake captures as defaults.
	/// </summary>
	private void BackupDisplayState()
	{
		// 協力(コープ)
		UIPanel c_panel = AllPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		backup_cpRange = c_panel.clipRange;
		backup_cp_scrollPanel_localPosition = c_panel.transform.localPosition;
		UIScrollBar c_bar = c_panel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();			
		backup_cp_scrollBar_bg_localScale = c_bar.background.transform.localScale;
		backup_cp_scrollBar_bg_localPosition = c_bar.background.transform.localPosition;
		backup_cp_scrollBar_fg_localScale = c_bar.foreground.transform.localScale;
		backup_cp_scrollBar_fg_localPosition = c_bar.foreground.transform.localPosition;
		backup_cp_scrollBar_localPosition = c_bar.transform.localPosition;
		// 助っ人
		UIPanel h_panel = FriendPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		backup_lpRange = h_panel.clipRange;
		backup_lp_scrollPanel_localPosition = h_panel.transform.localPosition;
		UIScrollBar h_bar = h_panel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();			
		backup_lp_scrollBar_bg_localScale = h_bar.background.transform.localScale;
		backup_lp_scrollBar_bg_localPosition = h_bar.background.transform.localPosition;
		backup_lp_scrollBar_fg_localScale = h_bar.foreground.transform.localScale;
		backup_lp_scrollBar_fg_localPosition = h_bar.foreground.transform.localPosition;
		backup_lp_scrollBar_localPosition = h_bar.transform.localPosition;
		
		backup_tab = current_tab;
	}

	/// <summary>
	/// The default layout must be read before ChangeTab runs, because the first _refresh may write
	/// those defaults back.
	/// </summary>
	private void Awake()
	{
		// Cached here because the entry, fetch and filter code all read and write this same table
		// object.
		ldb_friend_event = LDBManager.Instance.GetTable<LdbFriendEvent>();

		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		// The header back button goes through TouchBackButton, which returns to the friend event
		// top screen.
		on_back_button = TouchBackButton;
		
		// タブ初期設定
		// 不具合回避の為有効化しておく
		AllPanel.SetActive(true);
		// Both panels stay active only while their defaults are read; both are then turned off
		// again, and ChangeTab switches on the chosen one.
		FriendPanel.SetActive(true);
		// 協力(コープ)
		UIPanel c_panel = AllPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		default_cpRange = c_panel.clipRange;
		default_cp_scrollPanel_localPosition = c_panel.transform.localPosition;
		UIScrollBar c_bar = c_panel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();			
		default_cp_scrollBar_bg_localScale = c_bar.background.transform.localScale;
		default_cp_scrollBar_bg_localPosition = c_bar.background.transform.localPosition;
		default_cp_scrollBar_fg_localScale = c_bar.foreground.transform.localScale;
		default_cp_scrollBar_fg_localPosition = c_bar.foreground.transform.localPosition;
		default_cp_scrollBar_localPosition = c_bar.transform.localPosition;
		// 助っ人
		UIPanel h_panel = FriendPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		default_lpRange = h_panel.clipRange;
		default_lp_scrollPanel_localPosition = h_panel.transform.localPosition;
		UIScrollBar h_bar = h_panel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();			
		default_lp_scrollBar_bg_localScale = h_bar.background.transform.localScale;
		default_lp_scrollBar_bg_localPosition = h_bar.background.transform.localPosition;
		default_lp_scrollBar_fg_localScale = h_bar.foreground.transform.localScale;
		default_lp_scrollBar_fg_localPosition = h_bar.foreground.transform.localPosition;
		default_lp_scrollBar_localPosition = h_bar.transform.localPosition;
		// 元に戻しておく
		AllPanel.SetActive(false);
		FriendPanel.SetActive(false);

		// With a backup, the saved tab is opened without a fetch, so banners are built from the
		// events the table already holds and _refresh applies the saved scroll layout; otherwise
		// the flag is cleared and the All tab fetches fresh data.
		if(use_backup && backup_tab != TabType.None){
			ChangeTab(backup_tab, false);
		}else{
			use_backup = false;
			ChangeTab(TabType.All, true);
		}
	}

	/// <summary>
	/// Closes any connecting or waiting popup still open, so none is left on screen after this
	/// screen is gone.
	/// </summary>
	private void OnDestroy()
	{
		if(connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		if(waitingPopup != null)
		{
			waitingPopup.GetComponent<ui_popup_waiting>().Close();
			waitingPopup = null;
		}
	}

	/// <summary>
	/// Does nothing while a sequence change is running; otherwise opens the selection settings
	/// popup, which gets OnDecidedEvent as its callback.
	/// </summary>
	private void OnSelectedEvent(int event_id)
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}

		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_selection_settings", new Vector3(0, 0, -10), this);
		ui_popup_friendevent_selection_settings popup_script = popup.GetComponent<ui_popup_friendevent_selection_settings>();
		int popup_table = 3;
		popup_script.Init(this.gameObject, "OnDecidedEvent", -10f, popup_table, event_id, null);

		// The chosen event id is stored on the table, and waitPreEntry later reads it back from
		// there when the choice is confirmed.
		ldb_friend_event.EntryRequestEventId = event_id;
	}

	/// <summary>
	/// Confirming the choice starts the pre-entry request coroutine, unless a sequence change is
	/// running.
	/// </summary>
	private void OnDecidedEvent()
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}

		StartCoroutine(waitPreEntry());
	}
	
	/// <summary>
	/// Shows a waiting popup, sends the pre-entry request for the stored event id, polls once per
	/// frame until the callback reports a code, then branches on that code.
	/// </summary>
	private IEnumerator waitPreEntry()
	{
		if(waitingPopup == null)
		{
			waitingPopup = ui_popup_waiting.Open(new Vector3(0f, 0f, -30f));
		}
		
		// int.MaxValue marks "no reply yet", and the loop below waits until the callback
		// overwrites it.
		int error = int.MaxValue;
		ldb_friend_event.PreEntry(ldb_friend_event.EntryRequestEventId, delegate(int err)
		{
			error = err;
		}
		);
		while(error == int.MaxValue)
		{
			yield return null;
		}
		
		if(waitingPopup != null)
		{
			waitingPopup.GetComponent<ui_popup_waiting>().Close();
			waitingPopup = null;
		}
		
		// Codes 1 and 2 show the entry-closed message, and code 1 adds a comma after the first
		// clause; the popup button refetches the current tab.
		if(error == 1 || error == 2)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), this);
			popup.GetComponent<ui_popup_message>().message.text = "イベントへの参加受付が終了したため" + ((error == 1) ? "、" : "") + "\nエントリーが完了できませんでした。"; 
			popup.GetComponent<ResizePopup>().SizeToFit();
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnClickRefreshButton;
		}
		else if(error == 3 || error == -1)
		{
			// Codes 3 and -1 show the general error message, with a comma only for 3, and the
			// button also refetches.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -15), this);
			popup.GetComponent<ui_popup_message>().message.text = "エラーのため" + ((error == 3) ? "、" : "") + "エントリーが完了できませんでした。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnClickRefreshButton;
		}
		else
		{
			// Any other code, 0 included, counts as success and moves to the pre-game confirm
			// sequence in friend-event guest mode.
			seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_GUEST;
			ChangeSequence("ui_pre_game_confirm");
		}
	}
	
	/// <summary>
	/// Refetches the current tab's list from the server, unless a sequence change is running.
	/// </summary>
	private void OnClickRefreshButton()
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}
		StartCoroutine(_refresh(current_tab,true));
	}
	
	
	private void TouchBackButton()
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}
		ChangeSequence("ui_friend_event_top");
	}
	
	/// <summary>
	/// Opens the filter popup, which gets OnClosedFilterPopup as its callback; OnClickFilterButton
	/// below opens the same popup, and each handler belongs to one of the two filter buttons.
	/// </summary>
	private void OnClickFilteringButton()
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_filter", new Vector3(0, 0, -10), this);
		ui_popup_friendevent_filter popup_script = popup.GetComponent<ui_popup_friendevent_filter>();
		popup_script.Init(this.gameObject, "OnClosedFilterPopup", -10f);
	}
	private void OnClickFilterButton()
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_filter", new Vector3(0, 0, -10), this);
		ui_popup_friendevent_filter popup_script = popup.GetComponent<ui_popup_friendevent_filter>();
		popup_script.Init(this.gameObject, "OnClosedFilterPopup", -10f);
	}
	
	/// <summary>
	/// Has no IsChanging guard: it refreshes the filter manager, then refetches the list, since the
	/// filter values go into GetEventList.
	/// </summary>
	private void OnClosedFilterPopup()
	{
		filter_manager.Refresh();
		StartCoroutine(_refresh(current_tab, true));
	}
	
	/// <summary>
	/// Looks up the event organizer's manager profile for the given user id, unless a sequence
	/// change is running.
	/// </summary>
	private void OnClickDetailButton(int user_id)
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}
		
		StartCoroutine(waitGetManagerProfile(user_id));
	}
	
	/// <summary>
	/// Sets the finish callback before sending the request so a reply cannot be missed, waits frame
	/// by frame, then shows a restriction message if the profile is not browsable or opens the
	/// profile screen.
	/// </summary>
	private IEnumerator waitGetManagerProfile(int user_id)
	{
		if(waitingPopup == null)
		{
			waitingPopup = ui_popup_waiting.Open(new Vector3(0f, 0f, -30f));
		}
		
		LdbFriend ldb = LDBManager.Instance.GetTable<LdbFriend>();
		
		bool is_finished = false;
		ldb.onGetManagerProfileFinish = delegate()
		{
			is_finished = true;
		};
		ldb.GetManagerProfile(user_id);
		
		while(is_finished == false)
		{
			yield return null;
		}
		
		if(waitingPopup != null)
		{
			waitingPopup.GetComponent<ui_popup_waiting>().Close();
			waitingPopup = null;
		}
		
		// ユーザー情報が閲覧できないなら
		if(! ldb.manager_profile.browsable)
		{
			GameObject m_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -15f), this);
			m_popup.GetComponent<ui_popup_message>().SetTitle("閲覧制限", false);
			m_popup.GetComponent<ui_popup_message>().message.text = "ユーザーの設定により、\n監督プロフィールを閲覧できなくなっております。";
			m_popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			// Before leaving, this sets the league screen's tab and the profile target, then saves
			// the current display state so that a later UseBackup can restore it.
			ui_league_top2.currentTab = ui_league_top2.TabType.Competition;
			seq_manager_profile.TargetUserId = user_id;
			ChangeSequence("ui_manager_profile");
			BackupDisplayState();
		}
	}
	
	/// <summary>
	/// Loads one player's profile in the context of an event and match index, unless a sequence
	/// change is running.
	/// </summary>
	private void OnClickPlayerIcon(int event_id, int user_id, long player_mng_id, int match_index)
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}
		
		StartCoroutine(on_click_player_icon(event_id, user_id, player_mng_id, match_index));
	}
	
	/// <summary>
	/// Waits for the player profile reply, then copies the returned player into the detail popup's
	/// parameter struct.
	/// </summary>
	private IEnumerator on_click_player_icon(int event_id, int user_id, long player_mng_id, int match_index)
	{
		if(waitingPopup == null)
		{
			waitingPopup = ui_popup_waiting.Open(new Vector3(0f, 0f, -30f));
		}
		
		bool is_finished = false;
		LdbProfile ldb = LDBManager.Instance.GetTable<LdbProfile>();
		ldb.GetPlayerProfileFriendEvent(event_id, match_index, user_id, player_mng_id,
			() => is_finished = true);
		
		while(is_finished == false)
		{
			yield return null;
		}
		
		if(waitingPopup != null)
		{
			waitingPopup.GetComponent<ui_popup_waiting>().Close();
			waitingPopup = null;
		}
		
		GameObject	popup;
		
		// 選手詳細
		popup	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0.0f, 0.0f, -10.0f), this);
		
		if(popup != null)
		{
			LdbGame.GamePlayer player = ldb.player_profile;
			// Starts from default(PARAM), so any field not set below stays at its zero value.
			seq_player_detail_popup.PARAM player_param = default(seq_player_detail_popup.PARAM);
			player_param.master_id	        = player.player_id;
			player_param.level		        = player.level;
			player_param.skill_id_1	        = player.skill_id_1;
			player_param.skill_id_2	        = player.skill_id_2;
			player_param.skill_id_3	        = player.skill_id_3;
			player_param.skill_id_4	        = player.skill_id_4;
			player_param.skill_lv_1	        = player.skill_level_1;
			player_param.skill_lv_2	        = player.skill_level_2;
			player_param.skill_lv_3	        = player.skill_level_3;
			player_param.skill_lv_4	        = player.skill_level_4;
			player_param.param_current      = player.current;
			player_param.param_bonus	    = player.bonus;
			// The coach skill is set to -1, the team colour list is empty, and costup is zeroed on
			// both current and bonus values; everything else is copied from the fetched player.
			player_param.skill_coach	    = -1;
			player_param.team_color		    = new LdbMyPlayer.TeamColor[0];
			player_param.param_current.costup = 0;
			player_param.param_bonus.costup   = 0;
			player_param.param_study_bonus	= player.studied_param;

			popup.GetComponent<seq_player_detail_popup>().Init(player_param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -10.0f);
		}
	}

	/// <summary>
	/// Rebuilds one tab's banners. When with_get_info is true it first fetches the list and resets
	/// both scroll views to their defaults. Otherwise, if use_backup is set, it applies the saved
	/// layout once and clears the flag. With neither, the layout is left as it is.
	/// </summary>
	private IEnumerator _refresh(TabType t_type, bool with_get_info)
	{
		// 情報を取得してきて更新する場合、ドラッグやられてると厄介。
		// 表示範囲を初期化しておく
		if(with_get_info)
		{
			if(connectingPopup == null)
			{
				connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -30f), this);
			}
			
			bool is_finished = false;
			// The four filter values are sent with the request, so filtering is applied by the
			// table's fetch and not by the loop below.
			ldb_friend_event.GetEventList(ldb_friend_event.event_filter.weather_id, ldb_friend_event.event_filter.key_number,
				ldb_friend_event.event_filter.rule_type, ldb_friend_event.event_filter.rule_param,
				() => is_finished = true);
			
			while(is_finished == false)
			{
				yield return null;
			}
			
			// 協力(コープ)
			UIPanel c_panel = AllPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
			// Scroll position is reset only after new data arrives, so the list does not keep an
			// old drag offset over content that has changed.
			c_panel.clipRange = default_cpRange;
			c_panel.transform.localPosition = default_cp_scrollPanel_localPosition;
			UIScrollBar c_bar = c_panel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();			
			c_bar.background.transform.localScale = default_cp_scrollBar_bg_localScale;
			c_bar.background.transform.localPosition = default_cp_scrollBar_bg_localPosition;
			c_bar.foreground.transform.localScale = default_cp_scrollBar_fg_localScale;
			c_bar.foreground.transform.localPosition = default_cp_scrollBar_fg_localPosition;
			c_bar.transform.localPosition = default_cp_scrollBar_localPosition;
			// Both panels are reset, not only the visible one, so the hidden tab also opens at its
			// default scroll position.
			c_panel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = false;
			// 助っ人
			UIPanel h_panel = FriendPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
			h_panel.clipRange = default_lpRange;
			h_panel.transform.localPosition = default_lp_scrollPanel_localPosition;
			UIScrollBar h_bar = h_panel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();			
			h_bar.background.transform.localScale = default_lp_scrollBar_bg_localScale;
			h_bar.background.transform.localPosition = default_lp_scrollBar_bg_localPosition;
			h_bar.foreground.transform.localScale = default_lp_scrollBar_fg_localScale;
			h_bar.foreground.transform.localPosition = default_lp_scrollBar_fg_localPosition;
			h_bar.transform.localPosition = default_lp_scrollBar_localPosition;
			h_panel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = false;
		}else if(use_backup){
			// 協力(コープ)
			UIPanel c_panel = AllPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
			// Restores the layout saved by BackupDisplayState; this happens only without a fetch,
			// because a fetch resets to defaults first.
			c_panel.clipRange = backup_cpRange;
			c_panel.transform.localPosition = backup_cp_scrollPanel_localPosition;
			UIScrollBar c_bar = c_panel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();			
			c_bar.background.transform.localScale = backup_cp_scrollBar_bg_localScale;
			c_bar.background.transform.localPosition = backup_cp_scrollBar_bg_localPosition;
			c_bar.foreground.transform.localScale = backup_cp_scrollBar_fg_localScale;
			c_bar.foreground.transform.localPosition = backup_cp_scrollBar_fg_localPosition;
			c_bar.transform.localPosition = backup_cp_scrollBar_localPosition;
			c_panel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = false;
			// 助っ人
			UIPanel h_panel = FriendPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
			h_panel.clipRange = backup_lpRange;
			h_panel.transform.localPosition = backup_lp_scrollPanel_localPosition;
			UIScrollBar h_bar = h_panel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();			
			h_bar.background.transform.localScale = backup_lp_scrollBar_bg_localScale;
			h_bar.background.transform.localPosition = backup_lp_scrollBar_bg_localPosition;
			h_bar.foreground.transform.localScale = backup_lp_scrollBar_fg_localScale;
			h_bar.foreground.transform.localPosition = backup_lp_scrollBar_fg_localPosition;
			h_bar.transform.localPosition = backup_lp_scrollBar_localPosition;
			h_panel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = false;
			// Cleared so the backup is applied once only; later refreshes without a fetch leave
			// the layout alone.
			use_backup = false;
		}
		
		
		// Swaps which of the two filter buttons is active, so the player can see whether the event
		// filter is in use.
		if (ldb_friend_event.event_filter.is_filtering())
		{
			filter_button.SetActive(false);
			filtering_button.SetActive(true);
		}
		else
		{
			filter_button.SetActive(true);
			filtering_button.SetActive(false);
			
		}
		
		if(t_type == TabType.All)
		{
			if(AllEventBannerParent.transform.childCount > 0)
			{
				// Destroy removes objects at the end of the frame, so the yield below lets old
				// banners go before new ones are added and the grid is repositioned.
				foreach(Transform child in AllEventBannerParent.transform)
				{
					Destroy(child.gameObject);
				}
				yield return null;
			}
		
			int banner_count = 0;
			for(int i = 0; i < ldb_friend_event.entriable_events.Count; i++)
			{
				// The All tab takes only events whose organizer is not a friend; the Friend branch
				// below takes the opposite set, so no event appears in both tabs.
				if (!ldb_friend_event.entriable_events[i].is_organizer_friend) {
				
					GameObject banner = NGUITools.AddChild(AllEventBannerParent, bannerPrefab);
					banner.GetComponent<FriendEventEntriableEventBanner>().Init(
						ldb_friend_event.entriable_events[i],
						OnClickPlayerIcon,
						OnClickDetailButton,
						OnSelectedEvent);
					banner_count++;
				}
			}
			
			// The no-event label depends on the banners built for this tab, not on the size of
			// entriable_events; for example, with 5 events all organized by friends, All shows the
			// label.
			if(banner_count == 0)
			{
				AllNoEvent.SetActive(true);
			}
			else
			{
				AllNoEvent.SetActive(false);
			}
			
			AllEventBannerParent.GetComponent<UIGrid>().Reposition();
			// Waits one frame after Reposition before the content bounds are measured for the
			// collider.
			yield return null;
			// 表示内容一杯になるようにBoxColliderのサイズ＆位置調整
			BoxCollider c_col = allContentsRoot.GetComponent<BoxCollider>();
			if(c_col!=null)
			{
				Bounds c_allBounds = NGUIMath.CalculateRelativeWidgetBounds(allContentsRoot.transform);
				// The collider is stretched down from the root to the content's full height; for
				// example, a bounds height of 600 gives center y -300 and size y 600, covering y 0
				// to -600.
				c_col.center = new Vector3(c_col.center.x, c_allBounds.size.y * -0.5f, c_col.center.z);
				c_col.size = new Vector3(c_col.size.x, c_allBounds.size.y, c_col.size.z);
			}
		}
		else if(t_type == TabType.Friend)
		{
			if(FriendEventBannerParent.transform.childCount > 0)
			{
				foreach(Transform child in FriendEventBannerParent.transform)
				{
					Destroy(child.gameObject);
				}
				yield return null;
			}
		
			int banner_count = 0;
			for(int i = 0; i < ldb_friend_event.entriable_events.Count; i++)
			{	
				// Same steps as the All branch, but uses the Friend parent, collider root and
				// no-event label.
				if (ldb_friend_event.entriable_events[i].is_organizer_friend) {
					GameObject banner = NGUITools.AddChild(FriendEventBannerParent, bannerPrefab);
					banner.GetComponent<FriendEventEntriableEventBanner>().Init(
						ldb_friend_event.entriable_events[i],
						OnClickPlayerIcon, 
						OnClickDetailButton,
						OnSelectedEvent);
					banner_count++;
				}	
			}
			
			if(banner_count == 0)
			{
				FriendNoEvent.SetActive(true);
			}
			else
			{
				FriendNoEvent.SetActive(false);
			}
			
			FriendEventBannerParent.GetComponent<UIGrid>().Reposition();
			yield return null;
			// 表示内容一杯になるようにBoxColliderのサイズ＆位置調整
			BoxCollider l_col = friendContentsRoot.GetComponent<BoxCollider>();
			if(l_col!=null)
			{
				Bounds l_allBounds = NGUIMath.CalculateRelativeWidgetBounds(friendContentsRoot.transform);
				l_col.center = new Vector3(l_col.center.x, l_allBounds.size.y * -0.5f, l_col.center.z);
				l_col.size = new Vector3(l_col.size.x, l_allBounds.size.y, l_col.size.z);
			}
		}
		
		// Closes the connecting popup only after the banners and collider are done, so it stays up
		// for the whole rebuild.
		if(connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
	}
	
	/// <summary>
	/// Tab clicks never refetch; they rebuild the chosen tab from the events the table already
	/// holds.
	/// </summary>
	void TouchAllTab()
	{
		ChangeTab(TabType.All, false);
	}
	
	void TouchFriendTab()
	{
		ChangeTab(TabType.Friend, false);
	}
	
	/// <summary>
	/// Raises the selected tab to z -1, tints it white and greys the other, shows only its panel
	/// and disables its own collider so it cannot be clicked again; then it records the tab and
	/// starts _refresh.
	/// </summary>
	void ChangeTab(TabType type,bool with_get_info)
	{
		// Tabの表示切替
		if(type == TabType.All)
		{
			// z -1 puts the selected tab in front of the other tab, which stays at z 0.
			AllTab.transform.localPosition = new Vector3(0, 0, -1);
			FriendTab.transform.localPosition = Vector3.zero;
			ChangeColor(AllTab, Color.white, 0);
			ChangeColor(FriendTab, Color.gray, 1);
			AllPanel.SetActive(true);
			FriendPanel.SetActive(false);
			AllTab.GetComponentInChildren<BoxCollider>().enabled = false;
			FriendTab.GetComponentInChildren<BoxCollider>().enabled = true;
		}
		else if(type == TabType.Friend)
		{
			AllTab.transform.localPosition = Vector3.zero;
			FriendTab.transform.localPosition = new Vector3(0, 0, -1);
			ChangeColor(AllTab, Color.gray, 0);
			ChangeColor(FriendTab, Color.white, 1);
			AllPanel.SetActive(false);
			FriendPanel.SetActive(true);
			AllTab.GetComponentInChildren<BoxCollider>().enabled = true;
			FriendTab.GetComponentInChildren<BoxCollider>().enabled = false;
		}
		
		// Set before _refresh starts, so a refresh from a popup or filter uses the tab now shown.
		current_tab = type;
		StartCoroutine(_refresh(type, with_get_info));
	}
	
	/// <summary>
	/// Tints every widget under go with color, except widgets named Line, which get
	/// TAB_LINE_COLOR[lineColorIndex] multiplied by color channel by channel.
	/// </summary>
	private void ChangeColor(GameObject go, Color color, int lineColorIndex)
	{
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget item in widgets)
		{
			if(item.name.Equals("Line"))
			{
				// For example, a line colour of (1, 0.5, 0, 1) multiplied by Color.gray (0.5, 0.5,
				// 0.5, 1) gives (0.5, 0.25, 0, 1), and white leaves it unchanged.
				Color wk_col = TAB_LINE_COLOR[lineColorIndex];
			
				wk_col.r = wk_col.r * color.r;
				wk_col.g = wk_col.g * color.g;
				wk_col.b = wk_col.b * color.b;
				wk_col.a = wk_col.a * color.a;
				
				item.color = wk_col;
			}
			else
			{
				item.color = color;
			}
		}
	}

}
