/*
 * Checks whether the current area id from the game table equals the cup_id of the cup area record
 * looked up for that same id. When it does not, it first clears the five cup clear and complete
 * effect flags on the my-page table, then returns false.
 */
using UnityEngine;

public static class CupAreaChecker {

	//現在地のエリアが、現在挑戦中のカップエリアかどうかチェック
	public static bool TheAreaExists()
	{
		bool isExist = true;
		int nowAreaId = LDBManager.Instance.GetTable<LdbGame>().area_id;
		LdbMyPage.CUPArea dataArea = LDBManager.Instance.GetTable<LdbMyPage>().GetCupArea(nowAreaId);
		// The initial true is always replaced here, so the result depends only on this comparison.
		isExist = ( nowAreaId == dataArea.cup_id );

		//カップエリアではない場合、各演出フラグをfalseにしておく
		if( isExist == false )
		{
			LdbMyPage ldbMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
			ldbMyPage.is_cup_area_clear_effect_flag = false;		// カップエリアクリアごとの演出発生フラグ
			ldbMyPage.is_cup_area_clear_effect_flag_2 = false;		// カップエリアクリアごとの演出発生フラグ(最後のエリアの時に使用)
			ldbMyPage.is_cup_stage_clear_effect_flag = false;		// カップステージクリアごとの演出発生フラグ
			ldbMyPage.is_cup_area_complete_effect_flag = false;		// カップエリアコンプリートの演出発生フラグ
			ldbMyPage.is_cup_stage_complete_effect_flag = false;	// カップステージコンプリートの演出発生フラグ	
		}
		return isExist;
	}

}
