/*
 * Runs the mission screen. On wake it refreshes missions from the server behind a connecting
 * popup, then builds the tabs and banner list, runs the first-visit tutorial and enables the back
 * button. Tabs 0, 1 and 2 list missions of that type, and _change_tab rebuilds the list for one
 * tab. Banners call back into TouchReceiveButton and TouchProcessButton, and a receive refreshes
 * the list through Init. A date change, checked every minute or on resume, reloads everything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ui_mission : SeqBase {

	public GameObject daily_tab;
	public GameObject normal_tab;
	public GameObject event_tab;
	public UIPanel scroll_panel;
	public GameObject banner_parent;
	
	/// <summary>
	/// Clip range captured in Awake. Each tab change restores it, so the new list starts
	/// unscrolled.
	/// </summary>
	Vector4 scroll_panel_clip_range;
	
	/// <summary>
	/// Current tab. A value of -1 means no tab is chosen yet, which makes _init pick one through
	/// GetFirstTab.
	/// </summary>
	int cur_tab;
	float delta;
	/// <summary>
	/// Time of the last Init. CheckDayChange compares its day number with the current time.
	/// </summary>
	DateTime init_dt;
	/// <summary>
	/// Set when an empty event tab was requested. _init then waits until the no-event popup's
	/// button clears it.
	/// </summary>
	bool show_no_event;
	
	/// <summary>
	/// Set after a successful single receive, so leaving the screen refreshes the present list.
	/// </summary>
	bool need_update_presentbox;
	bool is_networking_presentbox;
	
	/// <summary>
	/// Indexed by tab number: 0 daily, 1 event, 2 normal.
	/// </summary>
	readonly Color[] TAB_LINE_COLOR = {
		new Color(0, 0.5f, 1),		//daily tab color
		new Color(1, 0.5f, 0),		//event tab color
		new Color(1, 0.5f, 0),		//normal tab color
	};
	
	[SerializeField]
	GameObject all_receive_button_enabled;
	
	[SerializeField]
	GameObject all_receive_button_disabled;
	
	void Awake() {
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		
		scroll_panel_clip_range = scroll_panel.clipRange;
		cur_tab = -1;
		
		StartCoroutine("_init_with_network");
	}
	
	IEnumerator _init_with_network() {
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -20), this);
		
		LdbMission ldb = LDBManager.Instance.GetTable<LdbMission>();
		// IsNetworking stays true while the update runs, so the loop polls once per frame until it
		// finishes.
		ldb.UpdateMission();
		while ( ldb.IsNetworking ) {
			yield return null;
		}
		
		ui_popup_connecting connecting = popup.GetComponent<ui_popup_connecting>();
		connecting.Close();
		// Init runs only after the connecting popup has fully closed.
		while ( connecting.IsClosing ) {
			yield return null;
		}
		
		Init();
	}
	
	void Init() {
		init_dt = LDBManager.Instance.GetTable<LdbUser>().GetNow();
		StartCoroutine("_init");
	}

	IEnumerator _init() {
		LdbMission ldb = LDBManager.Instance.GetTable<LdbMission>();
		if ( ldb.HasClearMission ) {
			all_receive_button_enabled.SetActive(true);
			all_receive_button_disabled.SetActive(false);
		} else {
			all_receive_button_enabled.SetActive(false);
			all_receive_button_disabled.SetActive(true);
		}
		
		show_no_event = false;
		
		// The unset -1 is replaced, and so is a leftover event tab that no longer has event
		// missions.
		if ( cur_tab == -1 || ( cur_tab == 1 && ldb.GetMissionsByType(1).Length == 0 ) ) {
			// 非表示タブから遷移してきた場合、デイリータブにセットする
			cur_tab = GetFirstTab();
		}
		
		// Waiting for _change_tab to finish means show_no_event, which GetFirstTab may set, is
		// checked only after the list is built.
		yield return StartCoroutine("_change_tab", cur_tab);

		if ( show_no_event ) {
			ShowNoEventMissionPopup();
			while ( show_no_event ) { yield return null; }
		}
		
		// チュートリアル
		if ( !TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.Mission) ) {
			TutorialManager.AddMethodOnClick(Tutorial_01);
			TutorialManager.AddMethodOnClick(Tutorial_02);
			TutorialManager.AddMethodOnClick(Tutorial_03);
			TutorialManager.AddMethodOnClick(Tutorial_04);
			TutorialManager.WaitForTutorial();
		} else {
			on_back_button = TouchBackButton;
		}
	}

	/// <summary>
	/// Picks the starting tab. A tab stored in open_tab is used once and cleared. The exception is
	/// an empty event tab, which flags the no-event popup and falls through to the normal choice.
	/// That choice looks at in-time missions whose progress exactly equals the maximum: daily if
	/// any daily is done, else event, else normal, else daily. For example, if only a normal
	/// mission is done, the result is tab 2.
	/// </summary>
	public int GetFirstTab() {
		int set_tab = 0;
		LdbMission ldb = LDBManager.Instance.GetTable<LdbMission>();

		//!イベント、通常のミッションの場合は、上記ベージになる。そこからミッション画面に戻ってきた時は、
		if (ldb.open_tab != -1) {
			set_tab = ldb.open_tab;
			ldb.open_tab = -1;
			//ただし、遷移してきたタブに、ミッションが0件の場合は、デフォルトのタブ参照に戻す
			if ( set_tab == 1 && ldb.GetMissionsByType(1).Length == 0 ) {
				show_no_event = true;
			} else {
				return set_tab;
			}
		}
		
		bool has_daily_clear = false;
		bool has_event_clear = false;
		bool has_normal_clear = false;
		
		foreach (var mission in ldb.missions) {
			if (ldb.IsTimeOK(mission.mission_id) == false) {
				continue;
			}
			
			// This is exact equality, so progress above the maximum is not counted here, unlike
			// the receive button in MissionBanner.
			if (mission.progress != mission.progress_max) {
				continue;
			}

			switch ( mission.type ) {
				case 0:
				has_daily_clear = true;
				break;
				case 1:
				has_event_clear = true;
				break;
				case 2:
				has_normal_clear = true;
				break;
			}
		}
		
		if ( !has_daily_clear && has_event_clear ) {
			set_tab = 1;
		} else if ( !has_daily_clear && !has_event_clear && has_normal_clear ) {
			set_tab = 2;
		} else {
			set_tab = 0;
		}
		
		return set_tab;
	}

	void CheckDayChange() {
		LdbUser ldb = LDBManager.Instance.GetTable<LdbUser>();
		DateTime now = ldb.GetNow();
		// Only the day of the month is compared, so any difference in day number from the last
		// Init triggers a full reload.
		if ( now.Day != init_dt.Day ) {
			// アプリ起動から日付が変更されていた場合、ミッションの情報を更新しておく
			StartCoroutine("_init_with_network");
		}
	}
	
	void Update() {
		base.Update();
		
		// １分ごとに日付を確認するようにしておく
		delta += Time.deltaTime;
		// Checks about once a minute. delta is reset to 0 instead of having 60 subtracted, so
		// leftover time is dropped.
		if ( delta >= 60 ) {
			CheckDayChange();
			delta = 0;
		}
	}
	
	void OnApplicationPause(bool pause) {
		if ( pause == false ) {
			CheckDayChange();		// 起動時のみ呼ばれる
		}
	}
	
	void OnDestroy() {
		// プレゼントボックスにプレゼントが届いているか調べてプレゼント中央の表示を更新させておく
		if ( need_update_presentbox ) {
			LdbPresent ldb = LDBManager.Instance.GetTable<LdbPresent>();
			ldb.GetNetworkPresentList();
		}
	}

	void TouchBackButton() {
		if ( SequenceManager.Instance.IsChanging() ) {
			return;
		}
		StartCoroutine("_touch_back_button");
	}
	
	IEnumerator _touch_back_button() {
		// Before leaving, the present list is fetched behind a connecting popup.
		// OnNetworkPresentFinish, set as the finish callback, ends the wait.
		if ( need_update_presentbox ) {
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -20), this);
			
			LdbPresent ldb = LDBManager.Instance.GetTable<LdbPresent>();
			ldb.onGetNwFinish = OnNetworkPresentFinish;
			is_networking_presentbox = true;
			ldb.GetNetworkPresentList();
			while ( is_networking_presentbox ) { yield return null; }
			
			popup.GetComponent<SeqPopup>().Close();
			
			// Cleared so that OnDestroy does not fetch the list a second time.
			need_update_presentbox = false;
		}
		
		TouchBackMyPage();
	}
	
	void OnNetworkPresentFinish() {
		is_networking_presentbox = false;
	}
	
	void TouchPresentBoxButton() {
		if ( SequenceManager.Instance.IsChanging() ) {
			return;
		}
		
		
		is_networking_presentbox = false;
		
		ChangeSequence("ui_presentbox_2", false, true);
	}

	void TouchDailyTab() {
		if ( SequenceManager.Instance.IsChanging() ) {
			return;
		}
		
		if ( cur_tab != 0 ) {
			cur_tab = 0;
			StartCoroutine("_change_tab", 0);
		}
	}
	
	void TouchNormalTab() {
		if ( SequenceManager.Instance.IsChanging() ) {
			return;
		}
		
		if ( cur_tab != 2 ) {
			cur_tab = 2;
			StartCoroutine("_change_tab", 2);
		}
	}

	void TouchEventTab() {
		if ( SequenceManager.Instance.IsChanging() ) {
			return;
		}
	
		LdbMission ldb = LDBManager.Instance.GetTable<LdbMission>();
		// The event tab opens only when event missions exist. Otherwise a message popup shows and
		// the current tab stays.
		if ( ldb.GetMissionsByType(1).Length > 0 ) {
			if ( cur_tab != 1 ) {
				cur_tab = 1;
				StartCoroutine("_change_tab", 1);
			}
		} else {
			ShowNoEventMissionPopup();
		}
	}
	
	void ShowNoEventMissionPopup() {
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
		popup.GetComponent<ui_popup_message>().SetMessage("現在、イベントミッションはありません。");
		popup.GetComponent<ResizePopup>().SizeToFit();
		// The popup's button clears show_no_event, which releases the wait in _init.
		popup.GetComponent<OneButtonPopup>().onTouchButton = OnNoEventPopupFinish;
	}
	
	void OnNoEventPopupFinish() {
		show_no_event = false;
	}
	
	/// <summary>
	/// Rebuilds the list for one tab. It restyles and layers the tabs, destroys the old banners,
	/// sorts the missions into new banners and sizes the scroll collider to them. The panel stays
	/// at alpha 0 until the end, so the rebuild is not shown half done.
	/// </summary>
	IEnumerator _change_tab(int tab) {
		cur_tab = tab;
		
		daily_tab.SetActive(true);
		normal_tab.SetActive(true);
		event_tab.SetActive(true);
		
		// The selected tab moves to z -2 and is drawn white. The normal tab otherwise sits at -1
		// and the rest at 0, all drawn gray.
		switch ( tab ) {
		case 0:
			daily_tab.transform.localPosition = new Vector3(0, 0, -2);
			normal_tab.transform.localPosition = new Vector3(0, 0, -1);
			event_tab.transform.localPosition = Vector3.zero;
			ChangeColor(daily_tab, Color.white, TAB_LINE_COLOR[0]);
			ChangeColor(normal_tab, Color.gray, TAB_LINE_COLOR[2]);
			ChangeColor(event_tab, Color.gray, TAB_LINE_COLOR[1]);
			break;
		case 2:
			daily_tab.transform.localPosition = Vector3.zero;
			normal_tab.transform.localPosition = new Vector3(0, 0, -1);
			event_tab.transform.localPosition = Vector3.zero;
			ChangeColor(daily_tab, Color.gray, TAB_LINE_COLOR[0]);
			ChangeColor(normal_tab, Color.white, TAB_LINE_COLOR[2]);
			ChangeColor(event_tab, Color.gray, TAB_LINE_COLOR[1]);
			break;
		case 1:
			daily_tab.transform.localPosition = Vector3.zero;
			normal_tab.transform.localPosition = new Vector3(0, 0, -1);
			event_tab.transform.localPosition = new Vector3(0, 0, -2);
			ChangeColor(daily_tab, Color.gray, TAB_LINE_COLOR[0]);
			ChangeColor(normal_tab, Color.gray, TAB_LINE_COLOR[2]);
			ChangeColor(event_tab, Color.white, TAB_LINE_COLOR[1]);
			break;
		}
		
		scroll_panel.alpha = 0;
		scroll_panel.transform.localPosition = Vector3.zero;
		scroll_panel.clipRange = scroll_panel_clip_range;
		
		if ( banner_parent.transform.childCount > 0 ) {
			foreach ( Transform child in banner_parent.transform ) {
				Destroy(child.gameObject);
			}
			
			yield return null;	// 消したgameobjectは1フレーム待たないとbounds計算時に取り出せなかったため1フレーム待つ
		}
		
		LdbMission ldb = LDBManager.Instance.GetTable<LdbMission>();
		LdbMission.Mission[] missions = ldb.GetMissionsByType(tab);
		// Receivable missions, whose progress is at or above the maximum, come first, then
		// ascending mission ID. For two unfinished missions with IDs 5 and 3, 3 - 5 is negative,
		// so 3 goes first.
		Array.Sort(missions, delegate(LdbMission.Mission x, LdbMission.Mission y) {
			bool x_cond = x.progress >= x.progress_max;
			bool y_cond = y.progress >= y.progress_max;
			if ( x_cond && !y_cond ) {
				// 報酬が受取れるのはリストの前に出す
				return -1;
			} else if ( y_cond && !x_cond ) {
				return 1;
			} else {
				// それ以外はIDが若い方(=上にあるミッション)が前
				return x.mission_id - y.mission_id;
			}
		});
		
		foreach ( LdbMission.Mission mission in missions ) {
			GameObject banner = NGUITools.AddChild(banner_parent, Resources.Load("Prefabs/UI_Parts/Mission/MissionBanner") as GameObject);
			banner.GetComponent<MissionBanner>().Init(mission);
		}
		banner_parent.GetComponent<UIGrid>().Reposition();
		
		// ドラッグして使わない場合、BoxCollider[では無くアタッチした箇所]が使われてしまうてめスクロールできない箇所が出来てしまうので、ここで対策をしている
		yield return null;	// ここで一度フレーム送りをしないとWidgetの範囲が取れない
		BoxCollider col = banner_parent.GetComponent<BoxCollider>();
		if ( col != null ) {
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(banner_parent.transform);
			// The collider is moved down by half the content height. With 600 units of banners its
			// center sits at -300, so it spans the whole list downward from banner_parent.
			col.center = new Vector3(col.center.x, bounds.size.y * -0.5f, col.center.z);
			col.size = new Vector3(col.size.x, bounds.size.y, col.size.z);
		}
		
		scroll_panel.alpha = 1;
	}

	/// <summary>
	/// Tints every widget under the tab with color. Widgets named Line instead get line_color
	/// multiplied channel by channel by color, so gray also dims the line color.
	/// </summary>
	void ChangeColor(GameObject go, Color color, Color line_color) {
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		foreach ( UIWidget widget in widgets ) {
			if ( widget.name.Equals("Line") ) {
				line_color.r *= color.r;
				line_color.g *= color.g;
				line_color.b *= color.b;
				line_color.a *= color.a;
				widget.color = line_color;
			} else {
				widget.color = color;
			}
		}
	}
	
	public void TouchReceiveButton(LdbMission.Mission mission) {
		if ( SequenceManager.Instance.IsChanging() ) {
			return;
		}
		
		StartCoroutine("_receive", mission);
	}
	
	IEnumerator _receive(LdbMission.Mission mission) {
		LdbMission ldb = LDBManager.Instance.GetTable<LdbMission>();
		
		// 時間内だった場合受取処理をする
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -20), this);
		SeqPopup seq_popup = popup.GetComponent<SeqPopup>();
		
		// A mission past its time window is not sent to the server. RE_SEND is set locally
		// instead, so it takes the failure path below.
		if ( ldb.IsTimeOK(mission.mission_id) ) {
			ldb.Receive(mission.mission_id);
			while ( ldb.IsNetworking ) {
				yield return null;
			}
		} else {
			ldb.error_code = (int)LdbMission.ERROR_CODE.RE_SEND;
		}
		
		if ( ldb.error_code != (int)LdbMission.ERROR_CODE.NO_ERROR ) {		//ユーザから報酬ボタンのあるミッションハブに遷移できており、かつ、報酬受け取りができないのは、「タイムアウト」しかこない
			// 失敗した場合再読み込みして一覧を更新する
			ldb.UpdateMission();
			while ( ldb.IsNetworking ) {
				yield return null;
			}
		}
		// 再read
		Init();
		
		// The connecting popup closes before any result popup opens.
		seq_popup.Close();
		while ( seq_popup.IsClosing ) {
			yield return null;
		}
		
		// On success the rewards are shown under the received title. Any error shows the time-over
		// popup.
		if ( ldb.error_code == (int)LdbMission.ERROR_CODE.NO_ERROR ) {		//報酬受け取り成功
			// プレゼントボックスを更新する必要あり
			need_update_presentbox = true;
			
			// 受取った内容を表示する
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_mission_reward", new Vector3(0, 0, -10), this);
			popup.GetComponent<ui_popup_mission_reward>().Init(mission.rewards, true);
		} else {								//報酬受け取り失敗
			ShowTimeOverPopup();
		}
	}
	
	void OnClickAllReceive() {
		if ( SequenceManager.Instance.IsChanging() ) {
			return;
		}
		
		StartCoroutine(_receive_all());
	}
	
	IEnumerator _receive_all() {
		LdbMission ldb = LDBManager.Instance.GetTable<LdbMission>();
		
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -20), this);
		SeqPopup seq_popup = popup.GetComponent<SeqPopup>();
		
		int error = -1;
		// AllReceive answers through the callback. -1 marks that no answer has arrived yet, so the
		// loop waits for any other value.
		ldb.AllReceive(delegate(int err) { error = err; });
		while ( error == -1 ) {
			yield return null;
		}
		
		// The list is reloaded whatever the result. A single receive, by contrast, reloads only on
		// error.
		ldb.UpdateMission();
		while ( ldb.IsNetworking ) {
			yield return null;
		}
		
		Init();
		
		seq_popup.Close();
		while ( seq_popup.IsClosing ) {
			yield return null;
		}
		
		// Error 0 means all rewards went to the present box. 1 means the box would go past 999
		// items, and 2 means nothing was receivable. Any other value shows no popup.
		if ( error == 0 ) {
			// 成功報酬獲得メッセ
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			popup.GetComponent<ui_popup_message>().message.text = string.Format("達成したミッションの報酬はすべて\nプレゼントBOXに送られました");
			popup.GetComponent<ui_popup_message>().SetTitle(string.Format("報酬受け取り"));
			popup.GetComponent<ResizePopup>().SizeToFit();
		} else if ( error == 1 ) {
			// プレゼントの上限オーバー
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			popup.GetComponent<ui_popup_message>().message.text = string.Format("一括受け取りにより\nプレゼントBOXのアイテム数が999を超えるため\nミッション報酬の一括受け取りができません\n\n[FFFF00]プレゼントBOXを整理してください[-]\n");
			popup.GetComponent<ui_popup_message>().SetTitle(string.Format("報酬受け取り"));
			popup.GetComponent<ResizePopup>().SizeToFit();
		} else if ( error == 2 ) {
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			popup.GetComponent<ui_popup_message>().message.text = string.Format("受け取れるミッション報酬がありませんでした");
			popup.GetComponent<ui_popup_message>().SetTitle(string.Format("報酬受け取り"));
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	/// <summary>
	/// Unfinished missions only preview their rewards, under the check title, and nothing is
	/// received.
	/// </summary>
	public void TouchProcessButton(LdbMission.Mission mission) {
		if ( SequenceManager.Instance.IsChanging() ) {
			return;
		}
		
		// 報酬確認ポップアップ
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_mission_reward", new Vector3(0, 0, -10), this);
		popup.GetComponent<ui_popup_mission_reward>().Init(mission.rewards, false);
	}
	
	void ShowTimeOverPopup() {
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
		popup.GetComponent<ui_popup_message>().SetTitle("受け取り失敗", false, 0);
		popup.GetComponent<ui_popup_message>().SetMessage("報酬受け取り時間を過ぎてしまいました。\n残念ながら報酬を受け取ることはできません。");
		popup.GetComponent<ResizePopup>().SizeToFit();
	}
	
	// チュートリアル
	void Tutorial_01() {
		// The tutorial steps run in the order _init queued them. Steps 01 to 03 show messages from
		// the message table.
		LdbMessage ldb = LDBManager.Instance.GetTable<LdbMessage>();
		string message = ldb.GetMessage(590);
		TutorialManager.ShowTheSmallSecretarySayingThat(message);
	}
	
	void Tutorial_02() {
		LdbMessage ldb = LDBManager.Instance.GetTable<LdbMessage>();
		string message = ldb.GetMessage(603);
		TutorialManager.ShowTheSmallSecretarySayingThat(message);
	}
	
	void Tutorial_03() {
		LdbMessage ldb = LDBManager.Instance.GetTable<LdbMessage>();
		string message = ldb.GetMessage(599);
		TutorialManager.ShowTheSmallSecretarySayingThat(message);
	}
	
	void Tutorial_04() {
		// The last step enables the back button and ends the tutorial.
		on_back_button = TouchBackButton;
		TutorialManager.FinalizeTutorial();
	}
}
