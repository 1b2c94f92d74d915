/*
 * Enumerates match player states; HURRY_UP and PARALYSIS are aliases that hold the same values as
 * HURRY and PARALYS.
 */
namespace LANTEBEX {

	/// <summary>
	/// プレイヤー状態列挙型
	/// </summary>
	public enum MATCH_PLAYER_STATE {
		GOOD,
		ANGRY,
		HURRY,
		FEAR,
		EXCITE,
		WEAK,
		BAD,
		STRESS,
		PARALYS,
		HEADING_EFFECT,
		FREE_KICK,
		PENALTY_SHOT,
		DIRECT,
		TACKLE_EFFECT,
		PASS_CUT,
		SAVING_EFFECT,
		HURRY_UP = HURRY,
		PARALYSIS = PARALYS,
	}

}
