/*
 * Runs the post-match stats screen. Awake sets the result icon and builds the goal list from live
 * match data. Start stacks the team, goal, player score and man-of-the-match sections vertically.
 * TouchNextButton leaves the screen.
 */
using UnityEngine;
using LANTEBEX;

public class ui_represent_stats : SeqBase {
	
	public UISprite   iconSprite;
	public GameObject contentsParent;
	public Transform  teamInfo;
	public Transform  goalInfo;
	public Transform  playerScore;
	public Transform  mom;
	
	void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.HideFooter();

		LdbGame ldgGame = LDBManager.Instance.GetTable<LdbGame>();
		if (ldgGame.result == LdbGame.GameResult.WIN)
		{
			iconSprite.spriteName = "icon_result_win";
		}
		else if (ldgGame.result == LdbGame.GameResult.LOSE)
		{
			iconSprite.spriteName = "icon_result_lose";
		}
		else iconSprite.spriteName = "icon_result_draw";
		iconSprite.MakePixelPerfect();
		
		// Passing -1 with no lists selects live plugin data rather than a stored history.
		goalInfo.GetComponent<StatsGoalInfo>().Init(-1, null, null, null);
	}

	void Start()
	{
		// Sections are measured from their widget bounds and placed downward with 20 units between
		// them. Goal rows built in Awake are included in the measurement, and an inactive goal
		// section takes no space.
		float pos_y = 0f;
		Bounds team = NGUIMath.CalculateRelativeWidgetBounds(teamInfo);
		pos_y += team.size.y + 20f;
		if (goalInfo.gameObject.activeSelf)
		{
			goalInfo.localPosition = new Vector3(0f, -pos_y, 0f);
			Bounds goal = NGUIMath.CalculateRelativeWidgetBounds(goalInfo);
			pos_y += goal.size.y + 20f;
		}
		playerScore.localPosition = new Vector3(0f, -pos_y, 0f);
		Bounds player = NGUIMath.CalculateRelativeWidgetBounds(playerScore);
		pos_y += player.size.y + 20f;
		mom.localPosition = new Vector3(0f, -pos_y, 0f);

		Bounds all = NGUIMath.CalculateRelativeWidgetBounds(contentsParent.transform);
		BoxCollider collider = contentsParent.GetComponent<BoxCollider>();
		if (collider != null)
		{
			// The collider spans the full content height and extends below the parent's origin:
			// content 1500 tall gives a centre y of -750.
			collider.center = new Vector3(0, -all.size.y * 0.5f, 0);
			collider.size = new Vector3(collider.size.x, all.size.y, collider.size.z);
		}
	}

	void TouchNextButton()
	{
		// Input is ignored while a sequence change is in progress.
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		LdbGame lgame = LDBManager.Instance.GetTable<LdbGame>();
		LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>();
		// In competition mode, an error value of 2 shows a warning instead of the normal return.
		// The warning's callback opens the competition tab of the league screen.
		if (lgame.game_mode == LdbGame.GameMode.COMPETITION && lc.competition_match_over_error == 2) {
			// 期間時間外に試合終了
			WarningManager.Instance.SetDelegate((n)=>{ui_league_top2.currentTab = ui_league_top2.TabType.Competition; 
				                                   ChangeSequence("ui_league_top2",false,true);}, 0);
            WarningManager.Instance.PopupWarningWithoutUserID("対抗戦集計中", "試合期間外に試合が終了したため、\n獲得ポイントは精算されません。\n集計完了までお待ち下さい。\n\n対抗戦TOP画面に戻ります。", true);
		}
		else {
			ReturnSequenceManager.ReturnFromMatch(this);
		}
	}
}
