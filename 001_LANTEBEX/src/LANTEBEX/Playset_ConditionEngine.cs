/*
 * Defines the vocabularies for match skills: targets and effects for player skills, and targets,
 * conditions and effects for keyman skills. Player skill targets carry explicit, sparse codes.
 * Every other enum here numbers its members by position from its first entry. The keyman enums
 * begin at NONE = -1, so their first real member is 0.
 */
using UnityEngine;

namespace LANTEBEX {
	/// <summary>
	/// Every value is explicit, so reordering members keeps their numbers; ALL here is 30 and is
	/// unrelated to the effect enum's ALL.
	/// </summary>
	public enum MATCH_PLAYER_SKILL_TARGET {
		MYSELF		= 1,
		POS_GK		= 9,
		POS_FRONT	= 20,
		POS_MIDDLE	= 21,
		POS_BACK	= 22,
		ALL			= 30,
		POWER		= 61,
		SPEED		= 62,
		TECHNIC		= 63,
	}

	/// <summary>
	/// Values count up from CAPTAIN_CHANGE = 0, so ALL is 2, TSKILL_TIME_ADD is 42 and DEFENSE_MAG
	/// is 113. Inserting a member renumbers everything after it.
	/// </summary>
	public enum MATCH_PLAYER_SKILL_EFFECT {
		CAPTAIN_CHANGE		= 0,				// キャプテンの交代
		KEYMAN_CHANGE,							// キーマンの交代
		ALL,
		OFFENSE,
		SHOOT,
		PASS,
		DRIBBLE,
		DEFENSE,
		PHYSICAL,
		HP_ADD,
		MP_ADD,
		HP_MUL,
		MP_MUL,
		STATE_GOOD,
		STATE_ANGRY,
		STATE_HURRY,
		STATE_FEAR,
		STATE_EXCITE,
		STATE_WEAK,
		STATE_BAD,
		STATE_STRESS,
		STATE_PARALYS,
		STATE_CLR,
		AI_CENTER_ATTACK,
		AI_WSIDE_ATTACK,
		AI_SIDE_ATTACK,
		AI_SHOOT_ATTACK,
		AI_PASS_ATTACK,
		AI_DRIBBLE_ATTACK,
		AI_CENTER_DEFENSE,
		AI_WSIDE_DEFENSE,
		AI_SIDE_DEFENSE,
		AI_SHOOT_DEFENSE,
		AI_PASS_DEFENSE,
		AI_DRIBBLE_DEFENSE,
		AI_PRESS,
		AI_COUNTER,
		AI_OFFENSIVE,
		AI_DEFENSIVE,
		AI_POWERPLAY,
		AI_OFFSIDE_TRAP,
		AI_TOTAL_FOOTBALL,
		TSKILL_TIME_ADD,					// チームスキルの秒数を変更します
		TSKILL_FORCE_CANCEL,				// チームスキルを強制キャンセルします
		TSKILL_CANNOT_CANCEL,				// チームスキルをキャンセルできない状態にします
		TSKILL_IMPOSSIBLE,					// チームスキルが打てない状態にします
		SIJI_UP_SPEED,
		SIJI_UP_HALF,
		SIJI_UP_DOUBLE,
		UP_OFFSIDE_TRAP,
		UP_POSITIONING,
		SUCCSESS_GRT,
		FAIL_HVY,
		FAIL_FAIL_HVY,
		FOUL,
		SHOOT_PRB_2,
		SIJI,
		HP_SPEED,
		MP_SPEED,
		CLR_DWN_ALL,
		CLR_DWN_OFFENSE,
		CLR_DWN_DEFENSE,
		CLR_DWN_PHYSICAL,
		RATE_DWN_OFFENSE,
		RATE_DWN_DEFENSE,
		RATE_DWN_PHYSICAL,
		RATE_DWN_HP,
		RATE_DWN_MP,
		RATE_FOUL,
		SKILL_PRB_SHOOT,
		SKILL_PRB_LONG,
		SKILL_PRB_VOLLEY,
		SKILL_PRB_HEAD,
		SKILL_PRB_FK,
		SKILL_PRB_DRIBBLE,
		SKILL_PRB_KEEP,
		SKILL_PRB_PASS,
		SKILL_PRB_FEED,
		SKILL_PRB_CROSS,
		SKILL_PRB_TACKLE,
		SKILL_PRB_CHARGE,
		SKILL_PRB_PASSCUT,
		SKILL_PRB_SAVING,
		SKILL_PRB_TOBIDASI,
		SKILL_PRB_TRAP,
		OFFENSE_FANTASISTA,
		CLR_CAPTAIN,
		STOP_SKILL_KEYMAN,
		STOP_TEAMSKILL_LESS,
		STOP_TEAMSKILL_OVER,
		BOOST_LESS,
		BOOST_OVER,
		BOOST_SIJI_LOW,
		BOOST_SIJI_HIGH,
		CHARGE,
		CHARGE_FIX,
		COPY_TEAMSKILL,
		ALL_TEMP,
		OFFENSE_TEMP,
		SHOOT_TEMP,
		PASS_TEMP,
		DRIBBLE_TEMP,
		DEFENSE_TEMP,
		PHYSICAL_TEMP,
		TACKLE_TEMP,
		PASSCUT_TEMP,
		SAVING_TEMP,
		DEFENSE_ADD,
		DEFENSE_MUL,
		DEFENSE_MUL_MAX,
		DEFENSE_RANDOM,
		DEFENSE_RANDOM_MAX,
		CONDITION_ADD,
		DEFENSE_MAG,
	}

	/// <summary>
	/// ATTRIBUTE is 0, NATION is 1 and CLUB is 2.
	/// </summary>
	public enum KEYMAN_SKILL_TARGET {
		NONE	= -1,
		ATTRIBUTE,
		NATION,
		CLUB,
	}

	/// <summary>
	/// Values run from DEFENSE_L = 0 to HCO_OFFENSE = 11.
	/// </summary>
	public enum KEYMAN_SKILL_CONDITION {
		NONE	= -1,
		DEFENSE_L,							// 現在のディフェンスゲージ残量以下
		DEFENSE_G,							// 現在のディフェンスゲージ残量以上
		WEATHER,
		NATION,
		CLUB,
		NATION_INC,
		CLUB_INC,
		DEFENSE_CL,
		MANAGER_SKILL_HAPPEN,				// 自分のスキルが発動したとき
		HCO_NATION,							// HCO発動の時に対象監督と対象国が一致するかどうか
		HCO_CLUB,							// HCO発動の時に対象監督と対象クラブが一致するかどうか
		HCO_OFFENSE,
		/// <summary>
		/// This is an alias of WEATHER; both equal 2.
		/// </summary>
		KEYMAN_SKILL_CONDITION_WEATHER = WEATHER,
	}

	/// <summary>
	/// Values run from OFFENSE = 0 to HP_RECOVER = 16, and the nine SKILLINVOCATION entries span 5
	/// to 13.
	/// </summary>
	public enum KEYMAN_SKILL_EFFECT {
		NONE	= -1,
		OFFENSE,		// 攻撃力
		CONDITION,		// コンディション
		STAMINA,		// スタミナ
		DEFENSE,		// ディフェンスゲージ量
		OFFENSEDEFENSE,	// オプションによって変動
		SKILLINVOCATION_CR,			// チームスキルの発動確率
		SKILLINVOCATION_DR,			// チームスキルの発動確率
		SKILLINVOCATION_HE,			// チームスキルの発動確率
		SKILLINVOCATION_PC,			// チームスキルの発動確率
		SKILLINVOCATION_PS,			// チームスキルの発動確率
		SKILLINVOCATION_SE,			// チームスキルの発動確率
		SKILLINVOCATION_SH,			// チームスキルの発動確率
		SKILLINVOCATION_TK,			// チームスキルの発動確率
		SKILLINVOCATION_TR,			// チームスキルの発動確率
		SKILLINVOCATION_ALL,		// チームスキルの発動確率(全ての事象)
		CUT_HP,
		HP_RECOVER,
	}

}
