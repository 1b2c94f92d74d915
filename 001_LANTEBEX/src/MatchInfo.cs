using UnityEngine;

public struct MatchInfo
{
		// 対戦カード
		public int	teamOwner1;				// チームオーナーのインデックス
		public int	teamOwner2;				// チームオーナーのインデックス
		public int	teamOperatorID1;		// チームマネージャーのピースID
		public int	teamOperatorID2;		// チームマネージャーのピースID
		
		// 試合
		public int	phase;					// 0:前半, 1:後半, 2:前半延長, 3:後半延長, 4:PK本戦, 5:PK延長
		/// <summary>
		/// Time runs on across halves, e.g. 60.0 is 15 minutes into the second half.
		/// </summary>
		public float	time;					// 試合時間(0.0 - 45.0 , 45.0 - 90.0 ...)
		public int	frame_count;			// マッチフレーム
		public int	startFrameCount;		// マッチ開始フレーム
		public int	event_num;				// 発生したゴールとかイベントのカウント
		/// <summary>
		/// For example, speed 8 is 8/16 = 0.5 seconds.
		/// </summary>
		public int	speed;					// プレイセットの速度(1/16秒単位) minusは倍速
		public int	matchState;				// 通常時、スロー中、セットプレイ中などの試合状態
		public int	outofplayID;			// プレイが途切れた要因
		public int	restartID;				// 試合再開の種類
		public int	offenseSide;			// 攻撃側
		/// <summary>
		/// These ushort counters wrap back to 0 after 65535.
		/// </summary>
		public ushort	updateParamCount;		// ランダムシードの更新用パラメータ
		public ushort	outOfPlayCount;			// プレーの切れた回数カウンタ

		public int	state;
		
		public int historyStep;
		public float histTime;
		
		// マッチコンテキスト
		public int MatchContext_step;
		public int	playsetID;				// 再生したプレイセットID
		public int dummy0;
		public int dummy1;
		public int dummy2;
		public int dummy3;
}
