/*
 * Supplies the area-clear bonus name for BonusComment's message. It reads the current area's
 * record from the world-tour table or the cup table, depending on the game mode.
 */
using UnityEngine;

public class AreaClearBonusComment : BonusComment {
	
	protected override string GetItemName() {
		string itemName = string.Empty;
		
		LdbMyPage table_mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		if (game.game_mode == LdbGame.GameMode.WORLD_TOUR) {
			LdbMyPage.WTArea area = table_mypage.GetArea(game.area_id);
			// A type 1 name is wrapped in NGUI colour tags: red, then back to white for the text
			// that follows.
			if (area.clear_bonus_type == 1) {
				itemName = "[ff0000]" + area.clear_bonus_name + "[ffffff]";
			} else {
				itemName = area.clear_bonus_name;
			}
		} else {
			LdbMyPage.CUPArea cupArea = table_mypage.GetCupArea(game.area_id);
			if (cupArea.clear_bonus_type == 1) {
				itemName = "[ff0000]" + cupArea.clear_bonus_name + "[ffffff]";
			} else {
				itemName = cupArea.clear_bonus_name;
			}
		}
		
		return itemName;
	}
}
