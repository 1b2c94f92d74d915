/*
 * Match event records hold the time, team side, event kind, scorer and assist ids, plus loop-shot
 * and free-kick flags.
 */
using UnityEngine;

namespace LANTEBEX  {
	public enum MATCH_EVENT_ID {
		GOAL = 0,	
		CARD,		// カード
		INJURY,		// 怪我
		CHANGE,		// 交代
		KICK_OFF,
		/// <summary>
		/// These are aliases of GOAL (0), so switch cases can't list them separately.
		/// </summary>
		SCORE = GOAL,
		SHOOT = GOAL,
		MATCH_GOAL = GOAL,
	}

	public struct MatchEvent {
		public float		clock_time;
		public TEAM_SIDE	team_side;
		public MATCH_EVENT_ID	eventID;
		public int		scorer;
		public int		assist;
		// 今大会内での実績についてとりあえず入れておく
		public int		scorer_goals_today;			// ゴール者の今大会内でのゴール数
		public bool		isLoopShoot;		// シュートがループシュートかどうか
		public bool		isFreeKick;			// フリーキックかどうか
	};

}
