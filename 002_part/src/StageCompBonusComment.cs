/*
 * Supplies the stage-complete bonus name for BonusComment. It reads the current stage from the
 * world-tour or cup stage table, according to the game mode.
 */
using UnityEngine;

public class StageCompBonusComment : BonusComment {
	
	protected override string GetItemName() {
		string itemName = string.Empty;
		
		LdbMyPage table_mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		if (game.game_mode == LdbGame.GameMode.WORLD_TOUR) {
			LdbMyPage.WTStage stage = table_mypage.GetStage(game.stage_id);
			// Only type 1 is highlighted, in red, with a white reset tag after the name. Other
			// types show the plain name.
			if (stage.comp_bonus_type == 1) {
				itemName = "[ff0000]" + stage.comp_bonus_name + "[ffffff]";
			} else {
				itemName = stage.comp_bonus_name;
			}
		} else {
			LdbMyPage.CUPStage cupStage = table_mypage.GetCupStage(game.stage_id);
			if (cupStage.comp_bonus_type == 1) {
				itemName = "[ff0000]" + cupStage.comp_bonus_name + "[ffffff]";
			} else {
				itemName = cupStage.comp_bonus_name;
			}
		}
		
		return itemName;
	}
}
