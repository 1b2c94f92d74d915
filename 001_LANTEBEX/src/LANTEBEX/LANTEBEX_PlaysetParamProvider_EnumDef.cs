using UnityEngine;

namespace LANTEBEX {
	/// <summary>
	/// These numbers differ from SCENE_EVENT_TYPE for the same names. SHOOT is 3 here but 2 there,
	/// so never cast between the two.
	/// </summary>
	public enum PLAY_AIM_CATEGORY_ID {          // プレー目的のカテゴリ定義
		NONE          = -1,
		DRIBBLE       = 0,  // ドリブル
		SHORT_PASS    = 1,  // ショートパス
		LONG_PASS     = 2,  // ロングパス
		SHOOT         = 3,  // シュート
		GK_SAVE       = 4,  // セービング
		TRAP          = 5,  // トラップ
		DF            = 6,  // ディフェンス
		LONG_SHOOT    = 7,
		MOVING_SHOOT  = 8,
	};

	public enum SCENE_EVENT_TYPE {              // シーンに対するイベント種別
		NONE          = -1,
		SHORT_PASS    = 0,  // ショートパス
		LONG_PASS     = 1,  // ロングパス
		SHOOT         = 2,  // シュート
		TRAP          = 3,  // トラップ
		GK_SAVE       = 4,  // セービング
		GK_CATCH      = 5,  // ハンドリング
		GK_THROW      = 6,  // ロングスロー
		THROWIN       = 7,  // スローイン
		CLEARANCE     = 8,
		FLICK         = 9,
		PASS          = SHORT_PASS,
		LONGPASS      = LONG_PASS,
		SAVE          = GK_SAVE,
		CUTBALL       = GK_CATCH,
		THROW         = GK_THROW,
	};

}   // namespace LANTEBEX
