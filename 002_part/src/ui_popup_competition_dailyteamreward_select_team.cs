/*
 * Lists one button per team that has an in-team daily reward record and opens the daily in-team
 * ranking reward popup for the chosen team at its first daily entry. Init creates the buttons and
 * measures the first one's height. It then centers the column vertically with a 10-unit gap and
 * resizes the popup to fit.
 */
using System.Collections.Generic;
using UnityEngine;


public class ui_popup_competition_dailyteamreward_select_team : OneButtonPopup
{
	//============================================================================
	//メンバ変数
	//============================================================================
	public GameObject go_contents_root;
	public GameObject prefab_contents;

	private LdbCompetition ldb_competition;

	//============================================================================
	//初期化メソッド
	//============================================================================
	public void Init()
	{
		ldb_competition = LDBManager.Instance.GetTable<LdbCompetition>();
		//チーム数繰り返し
		List<GameObject> rew_btn_gr = new List<GameObject>();
		// -1 marks the height as not yet measured; the first button created replaces it.
		float init_y = -1;

		for (int i = 0; i < ldb_competition.daily_in_team_rewards.Length; ++i)
		{
			GameObject brefab_go = NGUITools.AddChild(go_contents_root, prefab_contents);

			if (null != brefab_go)
			{
				LdbCompetition.TEAM_DATA td = ldb_competition.GetTeamData(ldb_competition.daily_in_team_rewards[i].team_id);

				CompetitionRewardSelectTeamCtrl csc = brefab_go.GetComponent<CompetitionRewardSelectTeamCtrl>();
				// The label falls back to "チーム" plus the 1-based position when the team name is
				// empty, e.g. the third button reads "チーム3". The last argument is false only for
				// the final button.
				csc.Init(i, ldb_competition.daily_in_team_rewards[i].team_id, string.IsNullOrEmpty(td.name) ?
																"チーム" + (i + 1).ToString() : td.name,
							TouchRewardButton, (i != ldb_competition.daily_in_team_rewards.Length - 1));

				// Only the first button is measured, so every button is laid out with that one
				// height.
				if (init_y <= 0)
				{
					Bounds b = NGUIMath.CalculateRelativeWidgetBounds(brefab_go.transform.parent, brefab_go.transform);
					init_y = b.size.y;
				}

				rew_btn_gr.Add(brefab_go);
			}
		}

		// If no button was created, init_y is still -1 and the layout pass is skipped.
		if (0 < init_y)
		{
			// Centers the column on y = 0. For example, with height 80 and 3 buttons, the start is
			// 90 * 0.5 * 2 = 90, giving y = 90, 0 and -90.
			float now_y = (init_y + 10) * 0.5f * (rew_btn_gr.Count - 1);
			for (int i = 0; i < rew_btn_gr.Count; i++)
			{
				if (null != rew_btn_gr[i])
				{
					rew_btn_gr[i].transform.localPosition = new Vector3(0, now_y, 0);
					now_y -= init_y + 10;
				}
			}
		}

		ResizePopup rp = gameObject.GetComponent<ResizePopup>();
		if (null != rp)
		{
			rp.SizeToFit();
		}
	}

	private void TouchRewardButton( int _team_id )
	{
		if (IsClosing) return;

		// The child popup is placed 10 units lower on z than this popup.
		Vector3 local_pos = new Vector3(0, 0, transform.localPosition.z - 10);

		GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_competition_daily_in_team_ranking_reward", local_pos, this);
		{
			ui_popup_competition_daily_in_team_ranking_reward csvrpc = go.GetComponent<ui_popup_competition_daily_in_team_ranking_reward>();
			// Index 0 opens the team's first daily entry; the opened popup pages onward from
			// there.
			csvrpc.Init(_team_id, 0);
		}
	}
}
