/*
 * Stores tactical skill records as a Unity asset, with no behaviour of its own. Each record
 * carries its display fields, an apply mode and an array of effects, and each effect names its
 * targets, a status, a scene and several group ids.
 */
using System;
using UnityEngine;

public class TacticalSkillData : ScriptableObject
{
	/// <summary>
	/// In each enum here, Start shares its value with the first real member and Max is one past the
	/// last, so valid values run from Start to Max - 1, and None (-1) lies outside that range.
	/// </summary>
	public enum MainTarget
	{
		None = -1,
		Start = 1,
		Own = 1,
		Opponent = 2,
		Both = 3,
		Max = 4,
	}

	public enum SubTarget
	{
		None = -1,
		Start = 1,
		Attribute = 1,
		Position = 2,
		Formation_p = 3,
		OriginalTeam = 4,
		Nationality = 5,
		Max = 6,
	}

	public enum LimitedCommand
	{
		None = -1,
		Start = 1,
		Center = 1,
		RightSide = 2,
		LeftSide = 3,
		Counter = 4,
		Max = 5,
	}

	public enum Status
	{
		None = -1,
		Start = 1,
		AbnormalStatusInvalid = 1,
		AbnormalConditionInvalid = 2,
		SkillActuate = 3,
		SkillEffect = 4,
		DefenceRecover = 5,
		StaminaRecover = 6,
		Foul = 7,
		DefenceBreak = 8,
		Exp = 9,
		Coin = 10,
		Defence = 11,
		Offence = 12,
		Shoot = 13,
		Dribble = 14,
		Pass = 15,
		PassCut = 16,
		Tackle = 17,
		Power = 18,
		Speed = 19,
		Stamina = 20,
		Saving = 21,
		PkSave = 22,
		Feed = 23,
		Responce = 24,
		HighBall = 25,
		ConditionUp = 26,
		ConditionDown = 27,
		TacticalskillExp = 28,
		Max = 29,
	}

	public enum UnlockTermsCategory
	{
		None = -1,
		Start = 1,
		ClubLevel = 1,
		Coin = 2,
		Cost = 3,
		OF = 4,
		DF = 5,
		WtWin = 6,
		CupWin = 7,
		Max = 8,
	}

	public enum Scene
	{
		None = -1,
		Start = 1,
		Result = 1,
		Start2ndHalf = 2,
		Match = 3,
		Max = 4,
	}

	public enum Apply
	{
		Multiply,
		Overwrite
	}

	[Serializable]
	public class Effect
	{
		public MainTarget MainTarget;

		public SubTarget SubTarget;

		public int SubTargetParam;

		public LimitedCommand LimitedCommand;

		public Status TargetStatus;

		public Scene TargetScene;

		public int EffectCorrectValueGroupId;

		public int ExpTableGroupId;

		public int WeatherId;
	}

	[Serializable]
	public class Data
	{
		public int Id;

		public int IconId;

		public string Name;

		public string Description;

		public Apply apply;

		/// <summary>
		/// Every effect in this array shares the single apply mode stored on its record.
		/// </summary>
		public Effect[] effects;
	}

	/// <summary>
	/// Holds one entry per skill; Unity serializes this public array with the asset.
	/// </summary>
	public Data[] table;
}
