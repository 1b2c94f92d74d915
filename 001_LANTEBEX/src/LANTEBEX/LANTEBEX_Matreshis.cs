using System;
using UnityEngine;

namespace LANTEBEX {
	public enum MATRESHIS_TYPE {
		/// <summary>
		/// NONE is zero, so a default MATRESHIS entry has no type.
		/// </summary>
		NONE = 0,

		// 入力
		GOAL,		// ゴール
		CARD,		// カード
		CHANGE,		// 交代
		KEGA,		// 怪我
	}

	public struct MATRESHIS {
		public int					minute;
		public TEAM_SIDE			ha;
		public MATRESHIS_TYPE		type;
		public int					goal;		// ゴール
		public int					assist;		// アシスト
		public bool					loopshoot;	// ループシュートかどうか
		public bool					freekick;	// フリーキックかどうか
	}

	public enum Attribute
	{
		Power,
		Speed,
		Technic,
		Technique = Technic,
	}

}  // namespace LANTEBEX
