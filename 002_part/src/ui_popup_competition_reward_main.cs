/*
 * Opens the detail popup for each competition reward category when its button is pressed. Each
 * handler ignores taps while this popup is closing, opens the child popup in front of this one (10
 * units lower on z), and then calls that child's Init with values read from the LdbCompetition
 * table.
 */
using UnityEngine;



/// <summary>
/// 対抗戦報酬メイン画面
/// </summary>
public class ui_popup_competition_reward_main : OneButtonPopup
{
	// 個人持ち点数ランキング報酬詳細ボタンを押した時の処理
	void TouchPointRewardButton()
	{
		// The guard stops a child popup from being opened on top of a popup that is already
		// closing.
		if (IsClosing) return;

		// ポップアップ開く
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_competition_point_reward",
			new Vector3(0, 0, transform.localPosition.z - 10.0f), this);
		//	 個人持ち点数ランキング報酬画面の初期化を行う
		ui_popup_competition_point_reward content = popup.GetComponent<ui_popup_competition_point_reward>();
		content.Init();
	}

	// チームランキング報酬詳細ボタンを押した時の処理
	void TouchTeamRewardButton()
	{
		if (IsClosing) return;

		LdbCompetition dt = LDBManager.Instance.GetTable<LdbCompetition>();
		// ポップアップ開く
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_competition_ranking_reward",
			new Vector3(0, 0, transform.localPosition.z - 10.0f), this);
		// チームランキング報酬画面の初期化を行う
		ui_popup_competition_ranking_reward content = popup.GetComponent<ui_popup_competition_ranking_reward>();
		// The second argument is 0 when IsMatchTerm() returns anything other than 0, or when the
		// user has no team (team_id -1). Otherwise it is -1. For example, a return of 0 from
		// IsMatchTerm with team_id 5 passes -1.
		content.Init(ui_popup_competition_ranking_reward.MODE.TEAM_REWARD, (dt.IsMatchTerm() != 0 || dt.user_info.team_id == -1) ? 0 : -1);
	}

	// デイリーランキング報酬詳細ボタンを押した時の処理
	void TouchDailyRewardButton()
	{
		if (IsClosing) return;

		// ポップアップ開く
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_competition_ranking_reward",
			new Vector3(0, 0, transform.localPosition.z - 10.0f), this);
		//	 デイリーランキング報酬画面の初期化を行う
		ui_popup_competition_ranking_reward content = popup.GetComponent<ui_popup_competition_ranking_reward>();
		content.Init(ui_popup_competition_ranking_reward.MODE.DAILY_REWARD, 0);
	}

	// チーム内デイリーランキング報酬詳細ボタンを押した時の処理
	void TouchTeamDailyRewardButton()
	{
		if (IsClosing) return;

		LdbCompetition dt = LDBManager.Instance.GetTable<LdbCompetition>();
		// A team_id of -1 means the user belongs to no team. In that case the team-select popup
		// opens instead of the in-team ranking popup, which needs a real team id.
		if (dt.user_info.team_id != -1) {
			// ポップアップ開く
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_competition_daily_in_team_ranking_reward",
				new Vector3(0, 0, transform.localPosition.z - 10.0f), this);
			// チーム内デイリーランキング報酬画面の初期化を行う
			ui_popup_competition_daily_in_team_ranking_reward content = popup.GetComponent<ui_popup_competition_daily_in_team_ranking_reward>();
			content.Init(dt.user_info.team_id, 0);
		} else {
			// ポップアップ開く
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_competition_dailyteamreward_select_team",
				new Vector3(0, 0, transform.localPosition.z - 10.0f), this);
			//	 チームを選択して報酬画面の初期化を行う
			ui_popup_competition_dailyteamreward_select_team content = popup.GetComponent<ui_popup_competition_dailyteamreward_select_team>();
			content.Init();
		}
	}

	// トータルランキング報酬詳細ボタンを押した時の処理
	void TouchTotalRewardButton()
	{
		if (IsClosing) return;

		// ポップアップ開く
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_competition_total_ranking_reward",
			new Vector3(0, 0, transform.localPosition.z - 10.0f), this);
		//	 トータルランキング報酬画面の初期化を行う
		ui_popup_competition_total_ranking_reward content = popup.GetComponent<ui_popup_competition_total_ranking_reward>();
		// Passing null sets no message receiver, so closing the total ranking popup sends
		// OnCloseCompetitionPrizeDetail to nothing.
		content.Init(null);
	}

	// スター報酬詳細ボタンを押した時の処理
	void TouchStarRewardButton()
	{
		if (IsClosing) return;

		// ポップアップ開く
		GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_competition_star_reward",
			new Vector3(0, 0, transform.localPosition.z - 10.0f), this);
		// スター報酬詳細画面の初期化を行う
		ui_popup_competition_star_reward content = popup.GetComponent<ui_popup_competition_star_reward>();
		content.Init();
	}
}
