/*
 * A Unity ScriptableObject asset that stores a serializable array of skill records. Each record
 * pairs a side, a target selector and an effect with numeric parameters. The record type and its
 * two enums are nested here. Nothing in this class reads or applies them, so the meaning of each
 * number depends on the code that consumes the table.
 */
using System;
using UnityEngine;

public class HeadCoachSkillData : ScriptableObject
{
	/// <summary>
	/// Serializable lets Unity save Data elements inside the table array and show them in the
	/// Inspector.
	/// </summary>
	[Serializable]
	public class Data
	{
		public int id;
		public string skillCode;
		public string name;
		public string description;
		public LANTEBEX.USER_SIDE team;
		public Target target;
		public int targetValue;
		public Effect effect;
		/// <summary>
		/// effectValue is the only float parameter, so fractional amounts fit here, while
		/// targetValue, duration, interval, leadTime and count stay whole numbers.
		/// </summary>
		public float effectValue;
		public int duration;
		public int interval;
		public int leadTime;
		public int count;

		/// <summary>
		/// Leaves every field at its default: zero, null strings, Effect.NONE and Target.POS_GK.
		/// </summary>
		public Data() { }
		/// <summary>
		/// Copies each argument into the field of the same name, except value, which goes into
		/// targetValue.
		/// </summary>
		public Data(int id, string skillCode, string name, string description,
			LANTEBEX.USER_SIDE team, Target target, int value, Effect effect, float effectValue,
			int duration, int interval, int leadTime, int count)
		{
			this.id = id;
			this.skillCode = skillCode;
			this.name = name;
			this.description = description;
			this.team = team;
			this.target = target;
			this.targetValue = value;
			this.effect = effect;
			this.effectValue = effectValue;
			this.duration = duration;
			this.interval = interval;
			this.leadTime = leadTime;
			this.count = count;
		}
	}
	/// <summary>
	/// Holds every record. Nothing here checks that ids are unique or sorted.
	/// </summary>
	public Data[] table;
	/// <summary>
	/// Members take implicit values counting up from 0 at NONE. Unity stores enums as integers, so
	/// inserting or reordering a member shifts the meaning of every later value already saved in
	/// assets.
	/// </summary>
	public enum Effect
	{
		NONE,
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
		CONDITION_UP_INVALIDATION,
		CONDITION_DOWN_INVALIDATION,
		CONDITION_UP_RESET,
		CONDITION_DOWN_RESET,
		STATE_FEAR,
		STATE_FEAR_INVALIDATION,
		STATE_FEAR_RESET,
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
		WEATHER_SKILL_INVALIDATION,
		RAIN_SKILL_INVALIDATION,
		SNOW_SKILL_INVALIDATION,
		NATU_SKILL_INVALIDATION,
		RAIN_WEAK_SKILL_INVALIDATION,
		RAIN_HARD_SKILL_INVALIDATION,
		SNOW_WEAK_SKILL_INVALIDATION,
		SNOW_HARD_SKILL_INVALIDATION,
		NATU_WEAK_SKILL_INVALIDATION,
		NATU_HARD_SKILL_INVALIDATION,
		STAMINA_DAMAGE,
		STAMINA_RECOVER,
		STAMINA_DECREASE_INVALIDATION,
		STAMINA_DAMAGE_DEFENSE,
		STAMINA_RECOVER_INVALIDATION,
		STATE_GOOD,
		STATE_GOOD_INVALIDATION,
		STATE_GOOD_RESET,
		STATE_ANGRY,
		STATE_ANGRY_INVALIDATION,
		STATE_ANGRY_RESET,
		STATE_HURRY,
		STATE_HURRY_INVALIDATION,
		STATE_HURRY_RESET,
		STATE_EXCITE,
		STATE_EXCITE_INVALIDATION,
		STATE_EXCITE_RESET,
		STATE_WEAK,
		STATE_WEAK_INVALIDATION,
		STATE_WEAK_RESET,
		STATE_BAD,
		STATE_BAD_INVALIDATION,
		STATE_BAD_RESET,
		STATE_STRESS,
		STATE_STRESS_INVALIDATION,
		STATE_STRESS_RESET,
		STATE_PARALYS,
		STATE_PARALYS_INVALIDATION,
		STATE_PARALYS_RESET,
		STATE_CLR,
	}
	/// <summary>
	/// Values are pinned explicitly from 0 to 25, so saved targets keep their meaning even if
	/// members are reordered in source.
	/// </summary>
	public enum Target
	{
		POS_GK = 0,
		POS_LSDF = 1,
		POS_RSDF = 2,
		POS_CDF = 3,
		POS_DMF = 4,
		POS_LSMF = 5,
		POS_RSMF = 6,
		POS_AMF = 7,
		POS_LWING = 8,
		POS_RWING = 9,
		POS_FW = 10,
		POS_FRONT = 11,
		POS_MIDDLE = 12,
		POS_BACK = 13,
		POS_LSIDE = 14,
		POS_RSIDE = 15,
		POS_CENTER = 16,
		POS_BSDF = 17,
		POS_BSMF = 18,
		POS_BWING = 19,
		POS_BSIDE = 20,
		ALL = 21,
		TEAM = 22,
		ATTRIBUTE = 23,
		NATION = 24,
		CLUB = 25,
	}
}
