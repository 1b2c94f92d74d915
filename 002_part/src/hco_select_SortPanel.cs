/*
 * Formats the team cost line from the current cost, the cost cap and an optional cap bonus.
 */
using UnityEngine;

public class hco_select_SortPanel : MonoBehaviour
{
	public GameObject numPlayerTitle;
	public GameObject numPlayer;
	public GameObject numPlayerSlash;
	public GameObject numPlayerTotal;
	public UILabel teamCostLabel;


	public string TEXT_TEAMCOST_FORMAT;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// チームコストを更新する
	/// </summary>
	/// <param name="cost">チームコスト合計</param>
	/// <param name="costMax">チームコスト上限値</param>
	public void SetTeamCostLabel(int cost, int costMax, int costMaxBonus)
	{
		// The format receives {0} = cost, {1} = cap and {2} = bonus suffix. For example, 45, 50
		// and 5 pass "45", "50" and "+5", while a bonus of 0 passes an empty string.
		teamCostLabel.text = string.Format(
			TEXT_TEAMCOST_FORMAT,
			cost.ToString(),
			costMax.ToString(),
			((costMaxBonus != 0) ? "+" + costMaxBonus.ToString() : string.Empty)
		);
	}
}
