/*
 * Lists a match's goals as a column of rows in alternating colours, split into first and second
 * half. Init gathers goal events either from a stored match history or live from the native match
 * plugin. It counts goals per side and sorts them by half. Each goal row names the scorer and
 * assist, and a side with no goals gets a dashed placeholder row in each half. Rows stack downward
 * through the shared pos_y and color_index, which Init resets before drawing.
 */
using System.Collections.Generic;
using UnityEngine;
using LANTEBEX;

public class StatsGoalInfo : MonoBehaviour
{
	public GameObject goalInfoLabelPrefab;
	public GameObject infoParent;

	private const float GOAL_INFO_HEIGHT = 28f;
	/// <summary>
	/// Dividing clock_time by 1800 gives minutes, so this boundary equals 45 minutes.
	/// </summary>
	private const float HALF_TIME = 81000;
	private readonly Color[] BASE_COLOR = {
			new Color(0f, 0.5f, 1f, 0.2f),
			new Color(0f, 0.5f, 1f, 0.4f)
	};

	private int color_index = 0;
	private float pos_y = 0f;

	public void Init(int history_index = -1,
                     List<int> myTeam = null,
                     List<int> opTeam = null,
                     List<LdbFriendEvent.MatchHistory> match_histories = null)
	{
		// A value of -1 selects live play from the plugin. Any other value indexes
		// match_histories, and myTeam/opTeam then supply player ids by slot.
		bool existHistory = (history_index != -1);

		int le_my = 0;
		int le_op = 0;

		List<MatchEvent> event_list1 = new List<MatchEvent> ();
		List<MatchEvent> event_list2 = new List<MatchEvent> ();
		
		int num = 0;

		if (existHistory) {
			// ログからの再生
			if (0 < match_histories.Count) {
				LdbFriendEvent.MatchHistory data = match_histories [history_index];
				num = data.goal_data_list.Count;
			} else {
				num = 0;
			}
		} else {
			// リアルタイムでの再生
			num = NativeMatchPlugin.Plugin_GetMatchEventNum ();
		}

		for (int i = 0; i < num; i++)
		{
			MatchEvent e = existHistory ? match_histories[history_index].goal_data_list[i] : NativeMatchPlugin.Plugin_GetMatchEvent(i);

			if (e.eventID == MATCH_EVENT_ID.GOAL)
			{
				if (e.team_side == TEAM_SIDE.HOME) le_my++;
				else le_op++;

				// A goal exactly at HALF_TIME counts as first half.
				if (e.clock_time <= HALF_TIME) event_list1.Add(e);
				else event_list2.Add(e);
			}
		}

		pos_y = 0f;
		color_index = 0;

		foreach(MatchEvent e in event_list1)
		{
			CreateGoalInfo(e, history_index, myTeam, opTeam);
		}
		// Placeholders depend on the whole-match goal count, so a side that scored only in the
		// second half gets no first-half placeholder.
		if (le_my == 0) CreateGoalInfo("前半 -- min ----", TEAM_SIDE.HOME);
		if (le_op == 0) CreateGoalInfo("前半 -- min ----", TEAM_SIDE.AWAY);

		foreach (MatchEvent e in event_list2)
		{
			CreateGoalInfo(e, history_index, myTeam, opTeam);
		}
		if (le_my == 0) CreateGoalInfo("後半 -- min ----", TEAM_SIDE.HOME);
		if (le_op == 0) CreateGoalInfo("後半 -- min ----", TEAM_SIDE.AWAY);
	}

	void CreateGoalInfo(MatchEvent e,
						int history_index = -1,
                        List<int> myTeam = null,
                        List<int> opTeam = null)
	{
		bool existHistory = (history_index != -1);

		string goalInfoText = string.Empty;
		if (e.clock_time <= HALF_TIME) {
			// For example, clock_time 54000 gives 54000/1800 = 30, shown as '30 min'. In the
			// second half, 90000 gives (90000-81000)/1800 = 5, shown as '05 min'.
			goalInfoText += string.Format ("前半 {0:D2} min ", Mathf.FloorToInt (e.clock_time / 1800f));
		} else {
			goalInfoText += string.Format ("後半 {0:D2} min ", Mathf.FloorToInt ((e.clock_time - HALF_TIME) / 1800f));
		}

		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		PlayerMasterAsset pa = null;
		if (e.team_side == TEAM_SIDE.HOME) {
			// Slots 0 to 10 are the starting eleven, and slots 11 and up index the bench array at
			// scorer-11. History mode instead indexes the team list by the raw slot.
			if (e.scorer < 11) {
				pa = PlayerMasterManager.Instance.Get (existHistory ? myTeam [e.scorer] : game.my_players [e.scorer].player_id);
			} else {
				pa = PlayerMasterManager.Instance.Get (existHistory ? myTeam [e.scorer] : game.my_bench_players [e.scorer - 11].player_id);
			}
		} else {
			if (e.scorer < 11) {
				pa = PlayerMasterManager.Instance.Get (existHistory ? opTeam [e.scorer] : game.op_players [e.scorer].player_id);
			} else {
				pa = PlayerMasterManager.Instance.Get (existHistory ? opTeam [e.scorer] : game.op_bench_players [e.scorer - 11].player_id);
			}
		}
		if (pa != null) goalInfoText += pa.name_s;

		PlayerMasterAsset assist = GetAssist(e, existHistory, myTeam, opTeam);
		goalInfoText += "\n      アシスト " + (assist != null ? assist.name_s : "  -");
		
		// Goal rows always use the double-height layout to fit the assist line.
		CreateGoalInfo(goalInfoText, e.team_side, true);
	}

	PlayerMasterAsset GetAssist(MatchEvent e, bool existHistory, List<int> myTeam, List<int> opTeam)
	{
		// A negative assist index means no assist, which is shown as '  -'.
		if (e.assist < 0) return null;

		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		
		LdbGame.GamePlayer[] assister_table =
			e.team_side == TEAM_SIDE.HOME ? (e.assist < 11 ? game.my_players : game.my_bench_players) :
		    (e.assist < 11 ? game.op_players : game.op_bench_players);

	    if (e.team_side == TEAM_SIDE.HOME) {
			// For slots 11 and up, assist % 11 gives the bench index, so slot 13 maps to bench
			// entry 2.
			return PlayerMasterManager.Instance.Get (existHistory ? myTeam[e.assist] : assister_table [e.assist % 11].player_id);
		} else {
			return PlayerMasterManager.Instance.Get (existHistory ? opTeam[e.assist] : assister_table [e.assist % 11].player_id);
		}
	}

	void CreateGoalInfo(string text, TEAM_SIDE team_side, bool assist = false, int hisroty_index = -1)
	{
		GameObject obj = NGUITools.AddChild(infoParent, goalInfoLabelPrefab);
		obj.transform.localPosition = new Vector3(0f, pos_y, 0f);
		
		UILabel label = obj.GetComponentInChildren<UILabel>();
		label.text = text;
		// Double-height rows move the label down by doubling its local y. Away rows start their
		// label at x=50.
		label.transform.localPosition = new Vector3(label.transform.localPosition.x, label.transform.localPosition.y * (assist ? 2f : 1f), label.transform.localPosition.z);
		if (team_side == TEAM_SIDE.AWAY)
		{
			label.transform.localPosition = new Vector3(50f, label.transform.localPosition.y, label.transform.localPosition.z);
		}
		
		UISprite back = obj.GetComponentInChildren<UISprite>();
		back.color = BASE_COLOR[color_index];
		if (assist)
		{
			back.transform.localScale = new Vector3(back.transform.localScale.x, back.transform.localScale.y * 2f, back.transform.localScale.z);
		}
		
		color_index = 1 - color_index;

		pos_y -= GOAL_INFO_HEIGHT;
		// Each row advances pos_y by 28 units, and double-height rows by 56.
		if (assist) pos_y -= GOAL_INFO_HEIGHT;
	}
}
