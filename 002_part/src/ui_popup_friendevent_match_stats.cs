/*
 * Shows the stats popup for one friend-event match. Init sets the win, lose or draw icon from the
 * two scores and starts _Init. _Init looks up both players in the event's member list and requests
 * each team's profile from LdbProfile one after the other. It builds the goal list, adds two
 * TeamProfile objects and stacks every block vertically. Tapping a player icon runs a second
 * coroutine that fetches that player's profile and opens a detail popup. Both coroutines share
 * waitingPopup, so a waiting popup that is already open is reused and closed only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_friendevent_match_stats : SeqPopup
{
	public UISprite iconSprite;
	public GameObject contentsParent;
	public Transform teamInfo;
	public Transform goalInfo;

	[SerializeField] Transform myTeamCaption;
	[SerializeField] Transform opponentCaption;

	[SerializeField] GameObject teamProfilePrefab;
	Transform myTeamData;
	Transform opTeamData;

	[SerializeField] HistoryTeamInfo teamInfoObject;

	const float CHILD_POPUP_Z_OFFSET = -50;     // 子ポップアップ表示時の奥行きオフセット値

	private GameObject waitingPopup;
	/// <summary>
	/// Index of the match inside the event; with isHome it picks the index sent in each profile
	/// request.
	/// </summary>
	private int matchIndex;
	private bool isHome;
	private LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER myUser;
	private LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER oppoUser;

    void Awake()
	{
    }

    public void Init(LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH match, LANTEBEX.TEAM_SIDE team_side)
    {
		matchIndex = match.match_index;

		// The scores are compared from the viewer's side, so equal scores fall through to the draw
		// icon.
		if(match.my_score > match.op_score) {
			iconSprite.spriteName = "icon_result_win";
		} else if(match.my_score < match.op_score) {
			iconSprite.spriteName = "icon_result_lose";
		} else {
			iconSprite.spriteName = "icon_result_draw";
		}
		iconSprite.MakePixelPerfect();

		StartCoroutine(_Init(match, team_side));
	}

	private IEnumerator _Init(LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH match, LANTEBEX.TEAM_SIDE team_side)
    {
		// isHome decides which side's requests use matchIndex and which use 0 (see the profile
		// requests below and OnClickPlayerIcon).
		isHome = team_side == LANTEBEX.TEAM_SIDE.HOME;

		if (waitingPopup == null)
		{
			waitingPopup = ui_popup_waiting.Open(new Vector3(0, 0, -40f));
		}

		int myID = LDBManager.Instance.GetTable<LdbLogin>().User_id;
		LdbFriendEvent ldbFE = LDBManager.Instance.GetTable<LdbFriendEvent>();

		var events = ldbFE.event_history_detail.members;
		// Starts from an empty MEMBER, so a user ID missing from the list leaves default fields
		// instead of null. If an ID appears twice, the last entry wins.
		myUser = new LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER();
		for (int i = 0; i < events.Count; i++)
		{
			if (events[i].user_id == myID)
			{
				myUser = events[i];
			}
		}

		oppoUser = new LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER();
		for (int i = 0; i < events.Count; i++)
		{
			if (events[i].user_id == match.op_user_id)
			{
				oppoUser = events[i];
			}
		}

		teamInfoObject.Init(match, myUser, oppoUser); 

		var isFinish = false;
		LdbProfile lp = LDBManager.Instance.GetTable<LdbProfile>();
		// The own team uses matchIndex when at home and 0 when away, and the opponent uses the
		// reverse. For example, home with matchIndex 3 requests 3 for the own team and 0 for the
		// opponent.
		lp.GetTeamProfileFriendEvent(
			ldbFE.event_history_detail.event_id,
			isHome ? matchIndex : 0,
			myUser.user_id,
			() => { isFinish = true; });
		// Yields one frame at a time until the request's callback sets the flag. There is no
		// timeout.
		while(isFinish == false)
		{
			yield return null;
		}
		// The player IDs are copied out now because the next request refills the same
		// lp.team_profile.
		List<int> myTeamMenber = new List<int>();
		foreach(var p in lp.team_profile.players)
		{
			myTeamMenber.Add(p.player_id);
		}
		foreach (var p in lp.team_profile.bench_players)
		{
			myTeamMenber.Add(p.player_id);
		}

		// The own team's panel is added under contentsParent, and its transform is kept for the
		// layout pass.
		var myTeam = NGUITools.AddChild(contentsParent, teamProfilePrefab);
		myTeam.GetComponent<TeamProfile>().Init(
			TeamProfile.Type.FriendEventMyDeck,
			matchIndex,
			myUser.keyman_mng_id,
			myUser.user_id,
			true,
			OnClickPlayerIcon);
		myTeamData = myTeam.gameObject.transform;

		isFinish = false;
		lp.GetTeamProfileFriendEvent(
			ldbFE.event_history_detail.event_id,
			isHome ? 0 : matchIndex,
			oppoUser.user_id,
			() => { isFinish = true; });
		while (isFinish == false)
		{
			yield return null;
		}
		List<int> opTeamMenber = new List<int>();
		foreach (var p in lp.team_profile.players)
		{
			opTeamMenber.Add(p.player_id);
		}
		foreach (var p in lp.team_profile.bench_players)
		{
			opTeamMenber.Add(p.player_id);
		}

		// ゴール
		List<LANTEBEX.MatchEvent> goaldatas = new List<LANTEBEX.MatchEvent>();
		// Each stored goal becomes a MatchEvent marked as a goal. The team number is cast to
		// TEAM_SIDE, and the fields the stored data lacks are fixed to zero or false.
		foreach (var goal in match.goals)
		{
			var wk = new LANTEBEX.MatchEvent();
			wk.clock_time = goal.clock;
			wk.team_side = (LANTEBEX.TEAM_SIDE)goal.team;
			wk.eventID = LANTEBEX.MATCH_EVENT_ID.MATCH_GOAL;
			wk.scorer = goal.scorer;
			wk.assist = goal.assist;
			wk.scorer_goals_today = 0;
			wk.isLoopShoot = false;
			wk.isFreeKick = false;
			goaldatas.Add(wk);
		}
		// All goals are wrapped in a single MatchHistory and passed as a one-entry list.
		var hist = new LdbFriendEvent.MatchHistory(goaldatas);
		List<LdbFriendEvent.MatchHistory> match_histories = new List<LdbFriendEvent.MatchHistory>();
		match_histories.Add(hist);

		goalInfo.GetComponent<StatsGoalInfo>().Init(0, myTeamMenber, opTeamMenber, match_histories);

        var opTeam = NGUITools.AddChild(contentsParent, teamProfilePrefab);
		opTeam.GetComponent<TeamProfile>().Init(
			TeamProfile.Type.Other,
			matchIndex,
			oppoUser.keyman_mng_id,
			oppoUser.user_id,
			true,
			OnClickPlayerIcon);
		opTeamData = opTeam.gameObject.transform;

		// The waiting popup is closed before the layout, once both requests have finished.
		if (waitingPopup != null)
        {
            ((ui_popup_waiting)waitingPopup.GetComponent<ui_popup_waiting>()).Close();
			waitingPopup = null;
        }

		// サイズから表示位置を設定する。
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(teamInfo);	// チーム情報
		float py = bounds.size.y + 20;
		if(goalInfo.gameObject.activeSelf)
        {
			goalInfo.localPosition = new Vector3(0, -py, 0);
			py = py + NGUIMath.CalculateRelativeWidgetBounds(goalInfo).size.y + 20;
        }
		myTeamCaption.localPosition = new Vector3(0, -py, 0);
		py = py + NGUIMath.CalculateRelativeWidgetBounds(myTeamCaption).size.y + 20;
		if (myTeamData != null)
		{
			// TeamProfile objects are placed by their centre, so half of Sizey is added before
			// positioning and half after.
			py += myTeamData.GetComponent<TeamProfile>().Sizey / 2 + 20;
			myTeamData.localPosition = new Vector3(0, -py, 0);
			py = py + myTeamData.GetComponent<TeamProfile>().Sizey / 2 + 20;
		}
		opponentCaption.localPosition = new Vector3(0, -py, 0);
		py = py + NGUIMath.CalculateRelativeWidgetBounds(opponentCaption).size.y + 20;
		if (opTeamData != null)
		{
			py += myTeamData.GetComponent<TeamProfile>().Sizey / 2 + 20;
			opTeamData.localPosition = new Vector3(0, -py, 0);
		}

		// コライダー
		bounds = NGUIMath.CalculateRelativeWidgetBounds(contentsParent.transform);
		BoxCollider box_collider = contentsParent.GetComponent<BoxCollider>();
		if(box_collider != null) 
		{
			box_collider.center = new Vector3(0, -bounds.size.y / 2, 0);
			box_collider.size = new Vector3(box_collider.size.x, bounds.size.y, box_collider.size.z);
		}
	}

    /// <summary>
    /// プレイヤーアイコンクリック時処理
    /// </summary>
    private void OnClickPlayerIcon(int user_id, long player_mng_id)
    {
		// Clicks are ignored while a sequence change is in progress.
		if(SequenceManager.Instance.IsChanging()) {
			return;
		}

		int eventID = LDBManager.Instance.GetTable<LdbFriendEvent>().event_history_detail.event_id;
		int match_index = 0;
		// The same home and away index rule as the team requests is used. A user who matches
		// neither member is ignored.
		if(myUser.user_id == user_id) {
			match_index = isHome ? matchIndex : 0;
		} else if(oppoUser.user_id == user_id) {
			match_index = isHome ? 0 : matchIndex;
		} else {
			return;
		}

		StartCoroutine(on_click_player_icon(
			eventID,
			user_id,
			player_mng_id,
			match_index));
    }

	private IEnumerator on_click_player_icon(
		int eventID,
		int user_id,
		long player_mng_id,
		int match_index)
	{
		if(waitingPopup == null) {
			waitingPopup = ui_popup_waiting.Open(new Vector3(0, 0, -40f));  // 通信中に表示するポップアップ
		}

		bool is_finished = false;
		LdbProfile lp = LDBManager.Instance.GetTable<LdbProfile>();
		// Waits on the request the same way _Init does, then reads lp.player_profile.
		lp.GetPlayerProfileFriendEvent(
			eventID,
			match_index,
			user_id,
			player_mng_id,
			()=> { is_finished = true; });

		while(is_finished == false)
		{
			yield return null;
		}

		if (waitingPopup != null)
		{
			((ui_popup_waiting)waitingPopup.GetComponent<ui_popup_waiting>()).Close();
			waitingPopup = null;
		}

		// 選手詳細ポップアップ呼び出し
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0f, 0f, -40f), this);
		if (popup != null)
		{
			// ポップアップ初期化
			LdbGame.GamePlayer p = lp.player_profile;
			seq_player_detail_popup.PARAM param = new seq_player_detail_popup.PARAM();
			param.master_id = p.player_id;
			param.level = p.level;
			param.skill_id_1 = p.skill_id_1;
			param.skill_id_2 = p.skill_id_2;
			param.skill_id_3 = p.skill_id_3;
			param.skill_id_4 = p.skill_id_4;
			param.skill_lv_1 = p.skill_level_1;
			param.skill_lv_2 = p.skill_level_2;
			param.skill_lv_3 = p.skill_level_3;
			param.skill_lv_4 = p.skill_level_4;
			param.param_current = p.current;
			param.param_bonus = p.bonus;
			// No coach skill and no team colours are passed. costup is set to 0 in both the
			// current and the bonus parameters before Init.
			param.skill_coach = -1;
			param.team_color = new LdbMyPlayer.TeamColor[0];
			param.param_current.costup = 0;
			param.param_bonus.costup = 0;
			param.param_study_bonus = p.studied_param;
			popup.GetComponent<seq_player_detail_popup>().Init(
				param,
				UI_PDP_ButtonsController.MODE.ONE_BUTTON, 
				-40f,
				null);
		}
	}

    /// <summary>
    /// ボタンイベント：閉じる
    /// </summary>
	private void TouchCloseButton()
	{
		// Closes this popup from the close button.
		this.Close();
	}
}
