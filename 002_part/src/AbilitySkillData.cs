using System;
using UnityEngine;

/// <summary>
/// アビリティ(選手特性)の一覧. アセットバンドルから読まれ、番号がそのまま table の添字になる
/// </summary>
public class AbilitySkillData : ScriptableObject
{
	/// <summary>
	/// 効果の分類
	/// </summary>
	public enum eCATEGORY
	{
		SKILL,
		CONDITION,
		OFFENSE,
		DEFENSE,
		ISIKI,
		WEATHER,
	}

	/// <summary>
	/// 効果の対象. CLUB_nn の nn が値
	/// </summary>
	public enum eTYPE
	{
		ALL,
		STAMINA,
		HE,
		FK,
		PS,
		HURRY,
		DR,
		TK,
		PC,
		SE,
		PARALYS,
		TR,
		CLUB_12,
		CLUB_13,
		CLUB_14,
		CLUB_15,
		CLUB_16,
		CLUB_17,
		CLUB_18,
		CR,
		CLUB_20,
	}

	[Serializable]
	public class Entry
	{
		public string name;
		public string description;
		public int iconId;
		public eCATEGORY category;
		public eTYPE type;
		public float rate;
	}

	[SerializeField]
	public Entry[] table;
}
