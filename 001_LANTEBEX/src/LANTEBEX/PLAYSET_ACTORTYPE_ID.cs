/*
 * Playset actor type ids, numbered from BAL = 0; NONE is -1.
 */
using UnityEngine;

namespace LANTEBEX {
	public enum PLAYSET_ACTORTYPE_ID {          // プレイセットアクターの動作タイプＩＤ
		NONE          = -1,
		BAL,
		BLH,
		PSR,
		GKP,
		BM1,
		PM1,
		DFS,
		SPT,
	};

}
