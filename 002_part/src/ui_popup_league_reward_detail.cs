/*
 * A popup that shows one league reward. Init adds a BonusIcon built from the reward's type, param,
 * name and count, and sets the label to name × count.
 */
using UnityEngine;

public class ui_popup_league_reward_detail : OneButtonPopup {
	
	public GameObject			itemIconParent;
	public UILabel				rewardNameLabel;

	public void Init(LdbLeague2.Reward reward) {
		GameObject ic = NGUITools.AddChild(itemIconParent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
		ic.GetComponent<BonusIcon>().Init(new LdbUser.BonusData(reward.type, reward.param, reward.name, reward.num), PlayerIconManager.E_ICON_TYPE.NONE, null, null, true);
		rewardNameLabel.text = reward.name + "×" + reward.num;
	}
}
