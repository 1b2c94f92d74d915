using UnityEngine;

namespace LANTEBEX {
	public enum HISTORY_PLAY_INFO_STATE {
		/// <summary>
		/// EMPTY is zero and is the default state.
		/// </summary>
		EMPTY,
		BEFORE,		// 再生前
		READY,		// 再生準備
		PLAYING,	// 再生中
		FINISHED,	// 再生終了
		AFTER,		//	バッファリング完了だけど、まだフレームは進んでない状態
	};

}
