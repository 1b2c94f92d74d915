/*
 * Fills the level-up popup with the TP and cost maximums for the levels before and after, looked
 * up from the level table.
 */
using UnityEngine;

public class ui_popup_levelup : OneButtonPopup {
	public UILabel prevTPLabel;
	public UILabel prevCostLabel;
	public UILabel nextTPLabel;
	public UILabel nextCostLabel;

	public void Init( int beforeLevel, int afterLevel ) {

		int TP_max = UserLevelTableManager.Instance.GetTpMax( beforeLevel );
		int COST_max = UserLevelTableManager.Instance.GetCostMax( beforeLevel );

		int TP_nextLevel = UserLevelTableManager.Instance.GetTpMax( afterLevel );
		int COST_nextLevel = UserLevelTableManager.Instance.GetCostMax( afterLevel );

		prevTPLabel.text  = TP_max.ToString();
		prevCostLabel.text = COST_max.ToString();

		// The NGUI color tag colors only the after-level values.
		nextTPLabel.text = "[00FFE6]" + TP_nextLevel.ToString();
		nextCostLabel.text = "[00FFE6]" + COST_nextLevel.ToString();

	}
}
