/*
 * Shows a friend event's participants in two tabs: a ranking of members sorted by points, and a
 * history of home and away matches. Banners for each tab are built once, on first visit. While
 * they are built, a connecting popup stays open and a parent BoxCollider is sized to fit them.
 * Tapping a member, a match or a player icon opens a profile, a match-stats popup or a player
 * detail popup. Before switching to the manager profile sequence, the tab and the scroll state of
 * both panels are saved in static fields. A later instance restores them once if UseBackup was
 * called before it starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_friendevent_ranking_history : ui_friendevent_bannerlist_base
{
	public GameObject rankingBannerPrefab;
	public GameObject rankingBannerParent;
	public GameObject rankingPanel;
	public GameObject historyBannerPrefab;
	public GameObject historyBannerParent;
	public GameObject historyPanel;
	public GameObject homeLine;
	public GameObject awayLine;
	/// <summary>
	/// homeNoEvent and awayNoEvent are activated when the home or away match list is empty,
	/// respectively.
	/// </summary>
	public GameObject homeNoEvent;
	public GameObject awayNoEvent;

	public GameObject mask;
	public UILabel label_mask_text;


	private const string titleFormat = "イベント数{0}/5";

	[SerializeField]
	private GameObject rankingTab;

	[SerializeField]
	private GameObject historyTab;

	/// <summary>
	/// Set only after a tab's banners and collider are finished. Revisiting a tab then just toggles
	/// the parents instead of adding duplicate banners.
	/// </summary>
	private bool rankingLoadFlag;

	private bool historyLoadFlag;

	/// <summary>
	/// Static, so it is shared by every instance and set from outside. on_click_player_icon passes
	/// it to the profile request.
	/// </summary>
	private static int eventID;

	public static int EventID
	{
		get
		{
			return ui_friendevent_ranking_history.eventID;
		}
		set
		{
			ui_friendevent_ranking_history.eventID = value;
		}
	}

	private GameObject connectingPopup;

	private GameObject waitingPopup;

	private const int lineHeight = 20;

	/// <summary>
	/// Extra vertical space reserved for the "no event" text. It is multiplied by noEvent when
	/// placing the away section.
	/// </summary>
	private const int textHeight = 80;

	/// <summary>
	/// 0 normally, 1 when there are no home matches. This shifts the away line and the away banners
	/// down by textHeight (80).
	/// </summary>
	private int noEvent;

	/// <summary>
	/// Static one-shot flag. When set, the next instance opens the saved tab and restores the saved
	/// scroll state, then clears the flag.
	/// </summary>
	private static bool use_backup = false;

	public enum TabType {
		None,
		Ranking,
		History,
	};

	private TabType current_tab = TabType.None;

	/// <summary>
	/// Static so they outlive this screen across the sequence change. "cp" fields belong to the
	/// ranking panel and "lp" fields to the history panel.
	/// </summary>
	private static TabType backup_tab = TabType.None;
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
	/// Must be called before the next instance's Start runs its first ChangeTab, otherwise the
	/// backup is ignored.
	/// </summary>
	public static void UseBackup() {
		ui_friendevent_ranking_history.use_backup = true;
	}

	/// <summary>
	/// Expects each panel to have a child named "ScrollPanel" holding a UIPanel, with a sibling
	/// "ScrollBar" holding a UIScrollBar. Find returns null otherwise, and the chained calls then
	/// fail.
	/// </summary>
	void BackupDisplayState() {
		var cpPanel = this.rankingPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		backup_cpRange = cpPanel.clipRange;
		backup_cp_scrollPanel_localPosition = cpPanel.transform.localPosition;
		var cpBar = cpPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
		backup_cp_scrollBar_bg_localScale = cpBar.background.transform.localScale;
		backup_cp_scrollBar_bg_localPosition = cpBar.background.transform.localPosition;
		backup_cp_scrollBar_fg_localScale = cpBar.foreground.transform.localScale;
		backup_cp_scrollBar_fg_localPosition = cpBar.foreground.transform.localPosition;
		backup_cp_scrollBar_localPosition = cpBar.transform.localPosition;
		
		var lpPanel = this.historyPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
		backup_lpRange = lpPanel.clipRange;
		backup_lp_scrollPanel_localPosition = lpPanel.transform.localPosition;
		var lpBar = lpPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
		backup_lp_scrollBar_bg_localScale = lpBar.background.transform.localScale;
		backup_lp_scrollBar_bg_localPosition = lpBar.background.transform.localPosition;
		backup_lp_scrollBar_fg_localScale = lpBar.foreground.transform.localScale;
		backup_lp_scrollBar_fg_localPosition = lpBar.foreground.transform.localPosition;
		backup_lp_scrollBar_localPosition = lpBar.transform.localPosition;

		backup_tab = this.current_tab;
	}

	public override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// The coroutine starts before base.Start, so its synchronous part (building banners up to the
	/// first yield) runs first.
	/// </summary>
	public override void Start()
	{
		base.StartCoroutine(this.InitTourokuTables());
		base.Start();
	}

	/// <summary>
	/// Overrides without calling base, so any per-frame logic of the base class does not run here.
	/// </summary>
	public override void Update()
	{
	}

	private IEnumerator InitTourokuTables()
	{
		// Banners are appended to titleList, so the list must exist before either tab is built.
		if (this.titleList == null) {
			this.titleList = new List<GameObject>();
		}
		// If the saved tab is None, ChangeTab builds no banners and only applies the saved scroll
		// state.
		if (ui_friendevent_ranking_history.use_backup) {
			yield return this.ChangeTab(backup_tab);
		} else {
			yield return this.ChangeTab(TabType.Ranking);
		}
	}

	/// <summary>
	/// Orders members descending by gtrs_points, then gain_point, then all_points. For example, x
	/// with 10 and y with 30 gives 20, so x sorts after y. Members equal on all three return 0, and
	/// List.Sort does not keep their original order.
	/// </summary>
	private int RankingSorter(LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER x, LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER y)
	{
		int ret;
		ret = y.gtrs_points - x.gtrs_points;
		if (ret != 0) return ret;
		ret = y.gain_point - x.gain_point;
		if (ret != 0) return ret;
		ret = y.all_points - x.all_points;
		return ret;
	}

	/// <summary>
	/// Shows one banner parent and hides the other, builds that tab's banners if not yet loaded,
	/// and then applies any pending backup. It always ends by closing the connecting popup.
	/// </summary>
	private IEnumerator ChangeTab(TabType tabType)
	{
		LdbFriendEvent lde = LDBManager.Instance.GetTable<LdbFriendEvent>();
		this.current_tab = tabType;
		if (tabType == TabType.Ranking)
		{
			this.historyBannerParent.SetActive(false);
			this.rankingBannerParent.SetActive(true);
			if (!this.rankingLoadFlag)
			{
				ShowConnectingPopup();
				var participants = lde.event_history_detail;
				// Sorts the table's own member list in place, so the list held by LdbFriendEvent
				// keeps this order afterwards.
				participants.members.Sort(RankingSorter);
				for (int i = 0; i < participants.members.Count; i++)
				{
					LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER target = participants.members[i];
					GameObject banner = NGUITools.AddChild(this.rankingBannerParent, this.rankingBannerPrefab);
					// Banners are spaced 176 units apart going down. For example, i = 2 gives y =
					// -352.
					banner.transform.localPosition = new Vector3(0f, (float)(-176 * i), -1f);
					banner.GetComponent<FriendEventRankingBanner>().Init(target, new Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER>(this.TouchDetail), new Action<int, long, int>(OnClickPlayerIcon));
					this.titleList.Add(banner);
				}
				yield return _initCollider(tabType);
				this.rankingLoadFlag = true;
			}
		}
		else if (tabType == TabType.History) {
			this.historyBannerParent.SetActive(true);
			this.rankingBannerParent.SetActive(false);
			if (!this.historyLoadFlag)
			{
				ShowConnectingPopup();
				LdbFriendEvent.EVENT_HISTORY_DETAIL participants = lde.event_history_detail;
				List<LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH> homeMatch = participants.matches_home;
				int matchCount = 0;
				if (homeMatch.Count == 0)
				{
					this.homeNoEvent.SetActive(true);
					this.noEvent = 1;
				}
				for (int i = 0; i < homeMatch.Count; i++)
				{
					LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH target = homeMatch [i];
					LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER opponent = new LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER();
					// Linear scan in which the last member with a matching user_id wins. If none
					// matches, the banner gets a freshly constructed MEMBER.
					for (int j = 0; j < participants.members.Count; j++)
					{
						if (participants.members [j].user_id == target.op_user_id)
						{
							opponent = participants.members [j];
						}
					}
					var banner = NGUITools.AddChild(this.historyBannerParent, this.historyBannerPrefab);
					// Home banners start 30 units below the top. For example, the first is at -30
					// and the second at -206.
					banner.transform.localPosition = new Vector3(0f, (float)(-176 * matchCount - 20 - 10), -1f);
					banner.GetComponent<FriendEventHistoryBanner>().Init(target, opponent, true, new Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER>(this.TouchDetail), new Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH, LANTEBEX.TEAM_SIDE>(this.TouchMatchDetail), OnClickPlayerIcon);
					this.titleList.Add(banner);
					matchCount++;
				}
				// Placed after the home banners, 40 units lower, plus 80 if the home list was
				// empty. With two home matches it sits at -392, with none at -120.
				awayLine.transform.localPosition = new Vector3(0f, (float)((-176 * matchCount) - 20 - 20 - noEvent * textHeight), -1f);

				List<LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH> awayMatch = participants.matches_away;
				if (awayMatch.Count == 0)
				{
					this.awayNoEvent.SetActive(true);
				}
				for (int i = 0; i < awayMatch.Count; i++)
				{
					LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH target = awayMatch [i];
					LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER opponent = new LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER();
					for (int j = 0; j < participants.members.Count; j++)
					{
						if (participants.members [j].user_id == target.op_user_id)
						{
							opponent = participants.members [j];
						}
					}
					var banner = NGUITools.AddChild(this.historyBannerParent, this.historyBannerPrefab);
					// matchCount continues from the home count. With two home matches, the first
					// away banner is at -352 - 70 = -422. With none, it is at -70 - 80 = -150.
					banner.transform.localPosition = new Vector3(0f, (float)(-176 * matchCount - 20 * 2 - 30 - noEvent * textHeight), -1f);
					banner.GetComponent<FriendEventHistoryBanner>().Init(target, opponent, false, new Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER>(this.TouchDetail), new Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH, LANTEBEX.TEAM_SIDE>(this.TouchMatchDetail), OnClickPlayerIcon);
					this.titleList.Add(banner);
					matchCount++;
				}
				yield return _initCollider(tabType);
				this.historyLoadFlag = true;
			}
		}
		// Restores both panels regardless of which tab was built, because the saved state covers
		// both.
		if (ui_friendevent_ranking_history.use_backup) {
			var cpPanel = this.rankingPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
			cpPanel.clipRange = backup_cpRange;
            cpPanel.transform.localPosition = backup_cp_scrollPanel_localPosition;
			var cpBar = cpPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
			cpBar.background.transform.localScale = backup_cp_scrollBar_bg_localScale;
			cpBar.background.transform.localPosition = backup_cp_scrollBar_bg_localPosition;
			cpBar.foreground.transform.localScale = backup_cp_scrollBar_fg_localScale;
			cpBar.foreground.transform.localPosition = backup_cp_scrollBar_fg_localPosition;
			cpBar.transform.localPosition = backup_cp_scrollBar_localPosition;
			// Turns off repositionClipping so the draggable panel does not re-fit its clipping
			// over the restored values.
			cpPanel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = false;
			
			var lpPanel = this.historyPanel.transform.Find("ScrollPanel").gameObject.GetComponent<UIPanel>();
			lpPanel.clipRange = backup_lpRange;
            lpPanel.transform.localPosition = backup_lp_scrollPanel_localPosition;
			var lpBar = lpPanel.transform.parent.Find("ScrollBar").gameObject.GetComponent<UIScrollBar>();
			lpBar.background.transform.localScale = backup_lp_scrollBar_bg_localScale;
			lpBar.background.transform.localPosition = backup_lp_scrollBar_bg_localPosition;
			lpBar.foreground.transform.localScale = backup_lp_scrollBar_fg_localScale;
			lpBar.foreground.transform.localPosition = backup_lp_scrollBar_fg_localPosition;
			lpBar.transform.localPosition = backup_lp_scrollBar_localPosition;
			lpPanel.gameObject.GetComponent<UIDraggablePanel>().repositionClipping = false;

			// Mirrors the positions and colours set by TouchHistoryTab and TouchRankingTab, so the
			// restored tab looks selected. If the saved tab is None, no tab is changed.
			if (backup_tab == TabType.History) {
				historyTab.transform.localPosition = new Vector3(0f, 0f, -2f);
				rankingTab.transform.localPosition = new Vector3(0f, 0f, -1f);
				this.ChangeColor(rankingTab, Color.gray, new Color(0f, 0.25f, 0.5f));
				this.ChangeColor(historyTab, Color.white, new Color(1f, 0.5f, 0f));
			} else if (backup_tab == TabType.Ranking) {
				rankingTab.transform.localPosition = new Vector3(0f, 0f, -2f);
				historyTab.transform.localPosition = new Vector3(0f, 0f, -1f);
				this.ChangeColor(rankingTab, Color.white, new Color(0f, 0.5f, 1f));
				this.ChangeColor(historyTab, Color.gray, new Color(0.5f, 0.25f, 0f));
			}
			// Cleared here so the backup applies to one ChangeTab only.
			ui_friendevent_ranking_history.use_backup = false;
		}
		DismissConnectingPopup();
	}

	/// <summary>
	/// Sizes the tab's BoxCollider to the banners' combined height. It does nothing when the parent
	/// has no BoxCollider.
	/// </summary>
	private IEnumerator _initCollider(TabType type)
	{
		var collider = (type == TabType.Ranking) ? this.rankingBannerParent.GetComponent<BoxCollider>() : this.historyBannerParent.GetComponent<BoxCollider>();
		var transform = (type == TabType.Ranking) ? this.rankingBannerParent.transform : this.historyBannerParent.transform;

		if (collider != null && transform != null) {
			// Waits one frame before measuring, so the banners added in the same frame are
			// included in the bounds.
			yield return null;
			float height = NGUIMath.CalculateRelativeWidgetBounds(transform).size.y;
			// Centred half the height below the parent's origin, so the box spans from the parent
			// downward over all banners, at screen width.
			collider.center = new Vector3(0f, -height * 0.5f, 0f);
			collider.size = new Vector3(UiConfig.SCREEN_WIDTH, height, 0f);
		}
	}

	/// <summary>
	/// The coroutine runs up to its first yield before the tab visuals are set. The selected tab is
	/// moved to z -2, in front of the other at -1.
	/// </summary>
	private void TouchRankingTab()
	{
		StartCoroutine(this.ChangeTab(TabType.Ranking));
		rankingTab.transform.localPosition = new Vector3(0f, 0f, -2f);
		historyTab.transform.localPosition = new Vector3(0f, 0f, -1f);
		this.ChangeColor(rankingTab, Color.white, new Color(0f, 0.50f, 1f));
		this.ChangeColor(historyTab, Color.gray, new Color(0.50f, 0.25f, 0f));
	}

	private void TouchHistoryTab()
	{
		StartCoroutine(this.ChangeTab(TabType.History));
		historyTab.transform.localPosition = new Vector3(0f, 0f, -2f);
		rankingTab.transform.localPosition = new Vector3(0f, 0f, -1f);
		this.ChangeColor(rankingTab, Color.gray, new Color(0f, 0.25f, 0.5f));
		this.ChangeColor(historyTab, Color.white, new Color(1f, 0.5f, 0f));
	}

	/// <summary>
	/// Widgets named "Line" take lineColor. Every other widget under go takes color.
	/// </summary>
	public void ChangeColor(GameObject go, Color color, Color lineColor)
	{
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget w in widgets)
		{
			if (w.name.Equals("Line"))
			{
				w.color = lineColor;
				continue;
			}
			w.color = color;
		}
	}

	private void TouchDetail(LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER menber)
	{
		// Taps are ignored while a sequence change is in progress. The same guard is used in
		// TouchMatchDetail and OnClickPlayerIcon.
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}
		StartCoroutine(waitGetManagerProfile(menber.user_id));
	}

	private void TouchMatchDetail(LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH match, LANTEBEX.TEAM_SIDE team_side)
	{
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}
		// The popup opens at z -10, in front of this screen. It is initialised with the tapped
		// match and the side it was shown for.
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friendevent_match_stats", new Vector3(0f, 0f, -10f), this);
		popup.GetComponent<ui_popup_friendevent_match_stats> ().Init (match, team_side);
	}

	private void OnClickPlayerIcon (int user_id, long player_mng_id, int match_index) {
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}
		StartCoroutine (on_click_player_icon(user_id, player_mng_id, match_index));
	}

	private IEnumerator on_click_player_icon (int user_id, long player_mng_id, int match_index)
	{
		// Opened at z -30 and reused if already open.
		if (this.waitingPopup == null)
		{
			this.waitingPopup = ui_popup_waiting.Open(new Vector3(0f, 0f, -30f));
		}
		bool is_finished = false;
		var lpm = LDBManager.Instance.GetTable<LdbProfile>();
		// The callback only raises is_finished. The loop below checks it once per frame until the
		// request finishes.
		lpm.GetPlayerProfileFriendEvent(ui_friendevent_ranking_history.eventID, match_index, user_id, player_mng_id, () => {
			is_finished = true;
		});
		while (!is_finished)
		{
			yield return null;
		}
		if (this.waitingPopup != null)
		{
			this.waitingPopup.GetComponent<ui_popup_waiting>().Close();
			this.waitingPopup = null;
		}

		// Filled from lpm.player_profile, which the request above has just loaded. Nothing is
		// opened if the popup fails to appear.
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3 (0f, 0f, -10f), this);
		if (popup != null) {
			LdbGame.GamePlayer player = lpm.player_profile;
			seq_player_detail_popup.PARAM setupParam = new seq_player_detail_popup.PARAM ();
			setupParam.master_id = player.player_id;
			setupParam.level = player.level;
			setupParam.skill_id_1 = player.skill_id_1;
			setupParam.skill_id_2 = player.skill_id_2;
			setupParam.skill_id_3 = player.skill_id_3;
			setupParam.skill_id_4 = player.skill_id_4;
			setupParam.skill_lv_1 = player.skill_level_1;
			setupParam.skill_lv_2 = player.skill_level_2;
			setupParam.skill_lv_3 = player.skill_level_3;
			setupParam.skill_lv_4 = player.skill_level_4;
			setupParam.param_current = player.current;
			setupParam.param_bonus = player.bonus;
			// Fixed values for this view: no coach skill (-1), no team colours, and costup zeroed
			// in both the current and the bonus parameters.
			setupParam.skill_coach = -1;
			setupParam.team_color = new LdbMyPlayer.TeamColor[]{};
			setupParam.param_current.costup = 0;
			setupParam.param_bonus.costup = 0;
			setupParam.param_study_bonus = player.studied_param;

			popup.GetComponent<seq_player_detail_popup> ().Init (setupParam, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -10f, null, string.Empty, false, -1, -1, -1, -1,false);
		}
	}

	/// <summary>
	/// Fetches the manager's profile, then either shows a viewing-restricted message or switches to
	/// the manager profile sequence.
	/// </summary>
	private IEnumerator waitGetManagerProfile(int user_id)
	{
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3 (0f, 0f, -10f), this);
		}
		LdbFriend lf = LDBManager.Instance.GetTable<LdbFriend>();
		bool is_finished = false;
		// Assignment replaces any callback already set on the shared LdbFriend table.
		lf.onGetManagerProfileFinish = delegate
		{
			is_finished = true;
		};
		lf.GetManagerProfile(user_id);
		while (!is_finished)
		{
			yield return null;
		}

		// The connecting popup is closed before the message is shown, so the two popups do not
		// stack.
		if (!lf.manager_profile.browsable)
		{
			if (this.connectingPopup != null)
			{
				this.connectingPopup.GetComponent<SeqPopup>().Close();
				this.connectingPopup = null;
			}
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
			popup.GetComponent<ui_popup_message>().SetTitle("閲覧制限", false, 0f);
			popup.GetComponent<ui_popup_message>().message.text = "ユーザーの設定により、\n監督プロフィールを閲覧できなくなっております。";
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			// The target is set before the sequence change. The state is backed up afterwards so
			// that UseBackup can restore this screen later.
			seq_manager_profile.TargetUserId = user_id;
			ChangeSequence("ui_manager_profile", false, true);
			BackupDisplayState();
		}
	}

	/// <summary>
	/// Opens at most one connecting popup at a time; the field is shared with
	/// waitGetManagerProfile.
	/// </summary>
	void ShowConnectingPopup()
	{
		if (this.connectingPopup == null)
		{
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3 (0f, 0f, -40f), this);
		}
	}

	void DismissConnectingPopup()
	{
		if (this.connectingPopup != null)
		{
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
	}
	
	/// <summary>
	/// Closes any connecting popup still open when this object is destroyed, such as the one left
	/// open on the browsable path of waitGetManagerProfile.
	/// </summary>
	void OnDestroy()
	{
		DismissConnectingPopup();
	}
}
