namespace LANTEBEX {

	/// <summary>
	/// プレイヤー状態列挙型
	/// </summary>
	public enum MATCH_PLAYER_STATE {
		/// <summary>
		/// Values count up from zero in this order, so inserting or reordering members changes
		/// their numbers.
		/// </summary>
		GOOD,
		ANGRY,
		HURRY,
		FEAR,
		EXCITE,
		WEAK,
		BAD,
		STRESS,
		PARALYS,
	}

}
