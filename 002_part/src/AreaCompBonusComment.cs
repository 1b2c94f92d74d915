/*
 * Supplies the area-complete bonus name for BonusComment's message. It uses the comp_bonus fields
 * of the current area, taken from the world-tour or cup table by game mode.
 */
using UnityEngine;

public class AreaCompBonusComment : BonusComment {
	
	protected override string GetItemName() {
		
		string itemName = string.Empty;
		
		LdbMyPage table_mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		if (game.game_mode == LdbGame.GameMode.WORLD_TOUR) {
			LdbMyPage.WTArea area = table_mypage.GetArea(game.area_id);
			// A type 1 name gets red colour tags and is reset to white after it, so only the name
			// is highlighted.
			if (area.comp_bonus_type == 1) {
				itemName = "[ff0000]" + area.comp_bonus_name + "[ffffff]";
			} else {
				itemName = area.comp_bonus_name;
			}
		} else {
			LdbMyPage.CUPArea cupArea = table_mypage.GetCupArea(game.area_id);
			if (cupArea.comp_bonus_type == 1) {
				itemName = "[ff0000]" + cupArea.comp_bonus_name + "[ffffff]";
			} else {
				itemName = cupArea.comp_bonus_name;
			}
		}
		
		return itemName;
	}
}
