/*
 * Shows the my-page arena button effect only while the LdbMyPage table's IsArenaButtonEffect check
 * returns true.
 */
using UnityEngine;

/// <summary>
/// マイページ上のアリーナボタン演出コンポーネント
/// </summary>
public class MyPageArenaButtonEffect : MyPageButtonEffect {
	
	/// <summary>
	/// アリーナボタンエフェクトを出す条件
	/// </summary>
	public override bool isEffectEnable() {
		LdbMyPage ldb = LDBManager.Instance.GetTable<LdbMyPage>();
		return ldb.IsArenaButtonEffect();
	}
}
