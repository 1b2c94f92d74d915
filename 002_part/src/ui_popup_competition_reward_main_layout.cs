/*
 * Lays out the reward menu in Start from the LdbCompetition data. It decides which of six detail
 * buttons to show, in three categories of two buttons each (daily, total, other). Categories left
 * with no buttons are removed, and the background, title and close button shrink to fit. The
 * remaining categories then fill the slots in setPosition from the top, in the order daily, total,
 * other.
 */
using UnityEngine;


public class ui_popup_competition_reward_main_layout : MonoBehaviour {
	/// <summary>
	/// 詳細ボタン
	/// </summary>
	public GameObject[] setPosition;
	/// <summary>
	/// タイトル
	/// </summary>
	public GameObject title;
	/// <summary>
	/// デイリーボタン
	/// </summary>
	public GameObject buttonsDaily;
	/// <summary>
	/// デイリーカテゴリ
	/// </summary>
	public GameObject categoryDaily;
	/// <summary>
	/// トータルボタン
	/// </summary>
	public GameObject buttonsTotal;
	/// <summary>
	/// トータルカテゴリ
	/// </summary>
	public GameObject categoryTotal;
	/// <summary>
	/// その他ボタン
	/// </summary>
	public GameObject buttonsOther;
	/// <summary>
	/// その他カテゴリ
	/// </summary>
	public GameObject categoryOther;
	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public GameObject close;
	/// <summary>
	/// 背景
	/// </summary>
	public GameObject bg;

	// Use this for initialization
	void Start () {
		// Each value becomes -270 when the first button of its group is hidden. The group is then
		// shifted left by that amount during placement.
		float buttonDailyHide = 0.0f;
		float buttonTotalHide = 0.0f;
		float buttonOtherHide = 0.0f;
		LdbCompetition dt = LDBManager.Instance.GetTable<LdbCompetition>();
		// Each category starts at two buttons and loses one for every hidden button. A count of 0
		// means the whole category is removed.
		int categoryDailyCount = 2;
		int categoryTotalCount = 2;
		int categoryOtherCount = 2;

		if(0 < dt.daily_rewards.Length)
		{
			bool isRewardMatch = false;
			// The flag starts true only when GetMatchId() returns -1. The scan below can still
			// overwrite it.
			int matchId = dt.GetMatchId();
			if(matchId == -1)
			{
				isRewardMatch = true;
			}

			for(int i = 0; i < dt.daily_rewards.Length; ++i)
			{
				// match_id holds '#'-separated ids, so "3#5" gives [3, 5]. An empty first part is
				// treated as -1. Any part that is not a number makes int.Parse throw.
				string[] split = dt.daily_rewards[i].match_id.Split('#');
				if(split[0].Equals(string.Empty))
				{
					split[0] = "-1";
				}
				int[] match_ids = null;
				match_ids = new int[split.Length];
				for(int j = 0; j < match_ids.Length; ++j)
				{
					match_ids[j] = int.Parse(split[j]);
				}

				// The scan of an entry stops at its first -1, which sets the flag to false, or at
				// its first id equal to matchId, which sets it to true. The outer loop ends at the
				// first entry that leaves the flag true. If no id matches either case, the
				// starting value survives.
				for(int j = 0; j < match_ids.Length; ++j)
				{
					if(match_ids[j] == -1)
					{
						isRewardMatch = false;
						break;
					}
					else if(match_ids[j] == matchId)
					{
						isRewardMatch = true;
						break;
					}
				}

				if(isRewardMatch)
				{
					break;
				}
			}

			if(!isRewardMatch)
			{
				categoryDailyCount--;
				buttonDailyHide = -270.0f;
			}

			buttonsDaily.transform.Find("01_Button(Daily)").gameObject.SetActive(isRewardMatch);
		}

		if(0 < dt.daily_in_team_rewards.Length)
		{
			bool isRewardTeam = false;
			// This is the same scan keyed on team_id. The flag starts true when event_id is not
			// -1. An entry with team_id -1 clears it, and an entry matching the user's team sets
			// it.
			if(dt.event_id != -1)
			{
				isRewardTeam = true;
			}

			for(int i = 0; i < dt.daily_in_team_rewards.Length; ++i)
			{
				if(dt.daily_in_team_rewards[i].team_id == -1)
				{
					isRewardTeam = false;
					break;
				}
				else if(dt.daily_in_team_rewards[i].team_id == dt.user_info.team_id)
				{
					isRewardTeam = true;
					break;
				}
			}

			if(!isRewardTeam)
			{
				categoryDailyCount--;
			}

			buttonsDaily.transform.Find("02_Button(TeamDaily)").gameObject.SetActive(isRewardTeam);
		}

		if(0 < dt.team_rewards.Length)
		{
			// Only the first entry with start_rank below 1 matters. It hides the total button,
			// decrements the count once and stops the loop.
			for(int i = 0; i < dt.team_rewards.Length; ++i)
			{
				// The first entry with start_rank below 1 hides the button and decrements the
				// count once; later entries are not checked.
				if(dt.team_rewards[i].start_rank < 1)
				{
					buttonsTotal.transform.Find("03_Button(Total)").gameObject.SetActive(false);
					categoryTotalCount--;
					buttonTotalHide = -270.0f;
					break;
				}
			}
		}

		if(0 < dt.ranking_rewards.Length)
		{
			bool isRewardTeamTotal = false;

			if(dt.event_id != -1)
			{
				isRewardTeamTotal = true;
			}

			for(int i = 0; i < dt.ranking_rewards.Length; ++i)
			{
				if(dt.ranking_rewards[i].team_id == -1)
				{
					isRewardTeamTotal = false;
					break;
				}
				else if(dt.ranking_rewards[i].team_id == dt.user_info.team_id)
				{
					isRewardTeamTotal = true;
					break;
				}
			}

			if(!isRewardTeamTotal)
			{
				categoryTotalCount--;
			}

			buttonsTotal.transform.Find("04_Button(Team)").gameObject.SetActive(isRewardTeamTotal);
		}

		// Only the first point reward entry is checked. A point below 1 hides the point button.
		if(dt.point_rewards[0].point < 1)
		{
			buttonsOther.transform.Find("05_Button(Point)").gameObject.SetActive(false);
			categoryOtherCount--;
			buttonOtherHide = -270.0f;
		}

		if(0 < dt.star_get_condition_data.Length)
		{
			for(int i = 0; i < dt.star_get_condition_data.Length; ++i)
			{
				// As with team_rewards, only the first zero-star entry decrements the count.
				if(dt.star_get_condition_data[i].star_count < 1)
				{
					buttonsOther.transform.Find("06_Button(Star)").gameObject.SetActive(false);
					categoryOtherCount--;
					break;
				}
			}
		}

		// The number of fully empty categories, from 0 to 3. It drives both the slot shift and the
		// shrink of the background.
		int hideButtonsCount = 0;
		if(categoryDailyCount == 0)
		{
			hideButtonsCount++;
		}
		if(categoryTotalCount == 0)
		{
			hideButtonsCount++;
		}
		if(categoryOtherCount == 0)
		{
			hideButtonsCount++;
		}

		// Every slot moves down 92.5 per empty category. With one empty category, a slot at y 100
		// moves to 7.5.
		for(int i = 0; i < setPosition.Length; ++i)
		{
			var ct = setPosition[i].transform;
			var pos = setPosition[i].transform.localPosition;
			ct.SetLocalPositionY(pos.y - (92.5f * hideButtonsCount));
		}

		// 全部非表示になっているなら
		if(categoryDailyCount + categoryTotalCount + categoryOtherCount == 0)
		{
			for(int i = 0; i < setPosition.Length; ++i)
			{
				setPosition[i].transform.SetLocalPositionY(0.0f);
			}
		}

		// The height is an int, and 185 is twice 92.5. With one empty category the height is 615.
		// The title is placed at 615/2 - 70 = 237 (integer division) and the close button at -237.
		var bgHeight = 800 - (185 * hideButtonsCount);
		bg.transform.localScale = new Vector3(640.0f, bgHeight, 1.0f);
		title.transform.SetLocalPositionY(bgHeight / 2 - 70);
		close.transform.SetLocalPositionY(-bgHeight / 2 + 70);

		// The counter is reused as the next free slot index. Visible categories take slots 0, 1, 2
		// in order. Only the category in slot 0 has its heading moved, to 90 above its buttons.
		hideButtonsCount = 0;
		if(0 < categoryDailyCount)
		{
			buttonsDaily.transform.SetLocalPositionX(buttonsDaily.transform.localPosition.x + buttonDailyHide);
			buttonsDaily.transform.SetLocalPositionY(setPosition[hideButtonsCount].transform.localPosition.y);
			if(hideButtonsCount == 0)
			{
				categoryDaily.transform.parent.SetLocalPositionY(buttonsDaily.transform.localPosition.y + 90.0f);
			}
			hideButtonsCount++;
		}

		if(0 < categoryTotalCount)
		{
			buttonsTotal.transform.SetLocalPositionX(buttonsTotal.transform.localPosition.x + buttonTotalHide);
			buttonsTotal.transform.SetLocalPositionY(setPosition[hideButtonsCount].transform.localPosition.y);
			if(hideButtonsCount == 0)
			{
				categoryTotal.transform.parent.SetLocalPositionY(buttonsTotal.transform.localPosition.y + 90.0f);
			}
			hideButtonsCount++;
		}

		if(0 < categoryOtherCount)
		{
			buttonsOther.transform.SetLocalPositionX(buttonsOther.transform.localPosition.x + buttonOtherHide);
			buttonsOther.transform.SetLocalPositionY(setPosition[hideButtonsCount].transform.localPosition.y);
			if(hideButtonsCount == 0)
			{
				categoryOther.transform.parent.SetLocalPositionY(buttonsOther.transform.localPosition.y + 90.0f);
			}
			hideButtonsCount++;
		}

		// Empty categories are deactivated only after placement, which runs the same way whether
		// or not they are visible.
		if(categoryDailyCount == 0)
		{
			buttonsDaily.SetActive(false);
			categoryDaily.SetActive(false);
		}
		if(categoryTotalCount == 0)
		{
			buttonsTotal.SetActive(false);
			categoryTotal.SetActive(false);
		}
		if(categoryOtherCount == 0)
		{
			buttonsOther.SetActive(false);
			categoryOther.SetActive(false);
		}
	}
}
