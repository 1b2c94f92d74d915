/*
 * Base for bonus comment labels. A subclass provides the item name, and SetItemName writes the
 * present message into either one multi-line label or four child labels. SetItemName is reached by
 * name through SendMessage from BonusEffectManager.ShowComment. BonusIsGB checks the current
 * stage's completion bonus fields for the active game mode.
 */
using UnityEngine;

public abstract class BonusComment : MonoBehaviour {
	
	protected abstract string GetItemName();

	protected virtual void SetItemName() {
		UILabel comment = this.GetComponent<UILabel>();
		// When this object has its own UILabel, the whole message goes into it, with line breaks.
		if (null != comment) {
			string itemName = "<" + GetItemName() + ">";
			comment.text = itemName + "を\nプレゼント!\n"
						 + itemName + "は\nプレゼントBOXへ送られました。";
			comment.enabled = true;
		} else {
			UILabel[] uiLabels = this.GetComponentsInChildren<UILabel>();
			// The children layout needs at least four labels. With fewer, nothing is written and
			// the labels stay as they were. The item-name lines are given a width of 600.
			if (4 <= uiLabels.Length) {
				string itemName = "<" + GetItemName() + ">";
				uiLabels[0].text = itemName + "を";
				UI_PDP_Utils.SetUILabelWidth(uiLabels[0], 600);
				uiLabels[0].enabled = true;
				uiLabels[1].text = "プレゼント!";
				uiLabels[1].enabled = true;
				uiLabels[2].text = itemName + "は";
				UI_PDP_Utils.SetUILabelWidth(uiLabels[2], 600);
				uiLabels[2].enabled = true;
				uiLabels[3].text = "プレゼントBOXへ送られました。";
				uiLabels[3].enabled = true;
			}
		}
	}
	
	protected bool BonusIsGB() {
		int stage_id = LDBManager.Instance.GetTable<LdbGame>().stage_id;
		
		int comp_bonus_type = 0;
		int comp_bonus_param = 0;
		if (LDBManager.Instance.GetTable<LdbGame>().game_mode == LdbGame.GameMode.WORLD_TOUR) {
			LdbMyPage.WTStage stage = LDBManager.Instance.GetTable<LdbMyPage>().GetStage(stage_id);
			comp_bonus_type = stage.comp_bonus_type;
			comp_bonus_param = LDBManager.Instance.GetTable<LdbMyPage>().GetStage(stage_id).comp_bonus_param;
		} else {
			LdbMyPage.CUPStage cupStage = LDBManager.Instance.GetTable<LdbMyPage>().GetCupStage(stage_id);
			comp_bonus_type = cupStage.comp_bonus_type;
			comp_bonus_param = LDBManager.Instance.GetTable<LdbMyPage>().GetCupStage(stage_id).comp_bonus_param;
		}
		// True only when the stage's comp_bonus_type is 2 and comp_bonus_param is 1. Any other
		// pair returns false.
		return comp_bonus_type == 2 && comp_bonus_param == 1;
	}
}
