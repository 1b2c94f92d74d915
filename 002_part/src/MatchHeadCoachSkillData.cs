/*
 * Defines a ScriptableObject that has no fields of its own and only nests types. These are a
 * serializable Data record pairing an id with an EffectTarget and a float value, plus the
 * EffectTarget and EffectType enums.
 */
using UnityEngine;

public class MatchHeadCoachSkillData : ScriptableObject {

	/// <summary>
	/// Serializable lets Unity store Data instances inside serialized assets and show them in the
	/// Inspector.
	/// </summary>
	[System.Serializable]
	public class Data {
		public int id;
		public EffectTarget target;
		public float targetValue;
	}

	/// <summary>
	/// Members are numbered from 0 in declaration order, so inserting or reordering them changes
	/// what already-serialized numbers mean.
	/// </summary>
	public enum EffectTarget
	{
		PLY_FRIEND,
		PLY_OF,
		PLY_DF,
		PLY_GK,
		POS_GK,
		POS_LSDF,
		POS_RSDF,
		POS_CDF,
		POS_DMF,
		POS_LSMF,
		POS_RSMF,
		POS_AMF,
		POS_LWING,
		POS_RWING,
		POS_FW,
		POS_FRONT,
		POS_MIDDLE,
		POS_BACK,
		POS_LSIDE,
		POS_RSIDE,
		POS_CENTER,
		POS_BSDF,
		POS_BSMF,
		POS_BWING,
		POS_BSIDE,
		ALL,
		TEAM,
		ATTRIBUTE,
		ATTRIBUTE_ENEMY,
		CLUB,
		CLUB_ENEMY,
		NATION,
		NATION_ENEMY
	}

	public enum EffectType
	{
		PARAM_OFFENSE,
		PARAM_DEFENCE,
		SKILLINVOCATION_CR,
		SKILLINVOCATION_DR,
		SKILLINVOCATION_HE,
		SKILLINVOCATION_PC,
		SKILLINVOCATION_PS,
		SKILLINVOCATION_SE,
		SKILLINVOCATION_SH,
		SKILLINVOCATION_TK,
		SKILLINVOCATION_TR,
		SKILLINVOCATION_ALL,
		DF_DAMAGE,
		DF_RECOVER,
		CONDITION,
		CONDITION_INVALIDATION,
		STATE_FEAR,
		STATE_FEAR_INVALIDATION,
		WEATHER_INVALIDATION,
		RAIN_INVALIDATION,
		SNOW_INVALIDATION,
		NATU_INVALIDATION,
		RAIN_WEAK_INVALIDATION,
		RAIN_HARD_INVALIDATION,
		SNOW_WEAK_INVALIDATION,
		SNOW_HARD_INVALIDATION,
		NATU_WEAK_INVALIDATION,
		NATU_HARD_INVALIDATION,
		STAMINA_DECREASE_INVALIDATION,
		STAMINA_RECOVER,
		STAMINA_DAMAGE
	}

}
