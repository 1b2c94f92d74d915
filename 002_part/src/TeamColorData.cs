/*
 * Serialized table of team color definitions. Each Data row holds up to a set of conditions and a
 * set of effects, each effect with its targets, type and value, plus an apply mode. The enums fix
 * the numeric codes used for these fields. The class only holds data.
 */
using UnityEngine;
using System;

public class TeamColorData : ScriptableObject
{
	public Data[] table;

	/// <summary>
	/// LdbMyPlayer.TeamColor.type の値: 1 枠目はシリーズ, 2 枠目は育成, 習得した 3, 4 枠目は限定 (継承として表示)
	/// </summary>
	public enum TEAM_COLOR_TYPE
	{
		SERIES      = 1,
		TRAINING    = 2,
		LIMITED     = 3,
	}

	/// <summary>
	/// These enums have fixed numbers because Unity stores enum fields as their integer value.
	/// Renumbering or reordering would change what existing assets mean.
	/// </summary>
	public enum ConditionType
	{
		NONE        = -1,
		SKILL       = 0,
		KEYMAN_SKILL   = 1,
		ATTRIBUTE   = 2,
		RARITY      = 3,
		NATION      = 4,
		CLUB        = 5,
	}

	/// <summary>
	/// Each Target pairs one of these codes with an extra int, effectTargetValue, alongside it.
	/// </summary>
	public enum EffectTarget
	{
		POS_GK              = 0,
		POS_LSDF            = 1,
		POS_RSDF            = 2,
		POS_CDF             = 3,
		POS_DMF             = 4,
		POS_LSMF            = 5,
		POS_RSMF            = 6,
		POS_AMF             = 7,
		POS_LWING           = 8,
		POS_RWING           = 9,
		POS_FW              = 10,
		POS_FRONT           = 11,
		POS_MIDDLE          = 12,
		POS_BACK            = 13,
		POS_LSIDE           = 14,
		POS_RSIDE           = 15,
		POS_CENTER          = 16,
		POS_BSDF            = 17,
		POS_BSMF            = 18,
		POS_BWING           = 19,
		POS_BSIDE           = 20,
		ALL                 = 21,
		TEAM                = 22,
		ATTRIBUTE           = 23,
		NATION              = 24,
		CLUB                = 25,
	}

	public enum EffectType
	{
		PARAM_SHOOT                 = 0,
		PARAM_DRIBBLE               = 1,
		PARAM_PASS                  = 2,
		PARAM_TACKLE                = 3,
		PARAM_PASSCUT               = 4,
		PARAM_SAVING                = 5,
		PARAM_HIGHTBALL             = 6,
		PARAM_PKSAVE                = 7,
		PARAM_FEED                  = 8,
		PARAM_RESPONSE              = 9,
		PARAM_SPEED                 = 10,
		PARAM_POWER                 = 11,
		PARAM_SATMINA               = 12,
		PARAM_OFFENSE               = 13,
		PARAM_DEFENCE               = 14,
		PARAM_ALL                   = 15,
		CONSCIOUNESS_SHOOT          = 16,
		CONSCIOUNESS_PASS           = 17,
		CONSCIOUNESS_DRIBBKE        = 18,
		CONSCIOUNESS_LONGSHOOT      = 19,
		CONSCIOUNESS_LONGPASS       = 20,
		CONSCIOUNESS_KEEP           = 21,
	}

	public enum SkillType
	{
		SH              = 0,
		HE              = 1,
		FK              = 2,
		DR              = 3,
		TR              = 4,
		TH              = 5,
		PS              = 6,
		CR              = 7,
		TK              = 8,
		PC              = 9,
		SE              = 10,
		PA              = 11,
	}

	public enum KeymanSkillType
	{
		KM              = 0,
	}

	public enum Apply
	{
		Multiply        = 0,
		Overwrite       = 1,
	}

	[System.Serializable]
	public class Condition
	{
		public int position;
		public ConditionType[] conditionType;
		public int[] conditionValue;

		/// <summary>
		/// Always builds two-slot arrays, so a condition holds at most two checks, and an omitted
		/// pair stays NONE with value 0. For example, new Condition(3, ConditionType.RARITY, 5)
		/// gives types {RARITY, NONE} and values {5, 0}.
		/// </summary>
		public Condition(
			int             position,
			ConditionType   conditionType1  = ConditionType.NONE,
			int             conditionValue1 = 0,
			ConditionType   conditionType2  = ConditionType.NONE,
			int             conditionValue2 = 0)
		{
			this.position       = position;
			this.conditionType  = new ConditionType[]{ conditionType1, conditionType2 };
			this.conditionValue = new int[]{ conditionValue1, conditionValue2 };
		}
	}

	[System.Serializable]
	public class Target
	{
		/// <summary>
		/// The defaults are POS_GK and 0, so an unset target reads as the goalkeeper position.
		/// </summary>
		public EffectTarget effectTarget = EffectTarget.POS_GK;
		public int effectTargetValue = 0;
	}

	[System.Serializable]
	public class Effect
	{
		public LANTEBEX.USER_SIDE  team;
		/// <summary>
		/// Null until assigned, so readers must handle an effect that has no targets array.
		/// </summary>
		public Target[]      targets=null;
		public EffectType    effectType;
		public int           effectValue;
	}

	[System.Serializable]
	public class Data
	{
		public int          id;
		public string       code;
		public string       name;
		public string       description;
		public int          formation;
		public Condition[]  conditions;
		public Effect[]     effects;
		public int          versatile;
		public Apply        apply;
		public string       upperColor;

		public Data()
		{
		}

		/// <summary>
		/// Stores each argument as given. The conditions and effects arrays are kept by reference,
		/// not copied.
		/// </summary>
		public Data(
			int			id,
			string		code,
			string		name,
			string		description,
			int			formation,
			Condition[]	conditions,
			Effect[]	effects,
			int			versatile,
			Apply		apply,
			string		upperColor)
		{
			this.id				= id;
			this.code			= code;
			this.name			= name;
			this.description	= description;
			this.formation		= formation;
			this.conditions		= conditions;
			this.effects		= effects;
			this.versatile		= versatile;
			this.apply			= apply;
			this.upperColor		= upperColor;
		}
	}
}
