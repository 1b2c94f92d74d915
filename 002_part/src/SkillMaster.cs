/*
 * Defines a ScriptableObject table of skill definitions. Each Data row holds a code, display text,
 * a colour category, a type, related-skill fields and defense-gauge settings, and the file also
 * declares the enums those rows use.
 */
using System;
using UnityEngine;


public class SkillMaster : ScriptableObject {

	[SerializeField]
	public Data[] table;
	
	[Serializable]
	public class Data {
		public string skill_code;		// 内部ID
		public string	name;					// 表示するスキル名称
		public string description;		// 説明文
		public Color color;
		public Type type;
		public string upper_skill_id;	// FOXインカレ２.上位スキルID
		public int versatile_skill;		// FOXインカレ２.汎用スキル

		public int icon_type; // LOCK550
		
		public DefenseGaugeType defenseGaugeType;
		public DefenseGaugeSide defenseGaugeSide;
		public int defenseGaugeValue;
		
	
		public Data() {}
		/// <summary>
		/// Callers that omit the optional arguments get icon_type 0 and both gauge settings at None
		/// (-1), with gauge value 0.
		/// </summary>
		public Data(string code, string name, string description, Color col, Type type, string upper_skill_id, int versatile_skill, int icon_type=0, DefenseGaugeType dfType = DefenseGaugeType.None, DefenseGaugeSide dfSide = DefenseGaugeSide.None, int _dfValue=0) {
			this.skill_code = code;
			this.name = name;
			this.description = description;
			this.color = col;
			this.type = type;
			this.upper_skill_id = upper_skill_id;
			this.versatile_skill = versatile_skill;
			
			this.icon_type = icon_type; // LOCK550
			
			this.defenseGaugeType = dfType;
			this.defenseGaugeSide = dfSide;
			this.defenseGaugeValue = _dfValue;
		}

	}

	private int skillNum;

	public int SkillNum
	{
		get { return this.skillNum; }
		set { this.skillNum = value; }
	}
	
	/// <summary>
	/// Inside this class this nested enum hides UnityEngine.Color, so Color in Data means this
	/// enum; the nested Type likewise hides System.Type.
	/// </summary>
	public enum Color {
		PLEFF_COLOR_NONE,			// なし（ダミー）
		PLEFF_COLOR_YELLOW,		// 基礎
		PLEFF_COLOR_GREEN,		// オフェンス
		PLEFF_COLOR_BLUE,			// ディフェンス
		PLEFF_COLOR_PURPLE,		// ドリブル
		PLEFF_COLOR_ORANGE,		// パス
		PLEFF_COLOR_LIGHTBLUE,	// 個人戦
		PLEFF_COLOR_MAGENTA,		// ゴールキーパー
		PLEFF_COLOR_RED,			// シュート
	}
	
	public enum Type {
		PLEFF_TYPE_NONE,	// なし（ダミー）
		PLEFF_TYPE_LV1,	// レアリティ１
		PLEFF_TYPE_LV2,	// レアリティ２
		PLEFF_TYPE_LV3,	// レアリティ３
		PLEFF_TYPE_LV4,	// レアリティ４
		PLEFF_TYPE_LV5,	// レアリティ５
		PLEFF_TYPE_LV3_D,	// FOXカウンターアタック　レアリティ３
		PLEFF_TYPE_LV4_D,	// FOXカウンターアタック　レアリティ４
		PLEFF_TYPE_LV5_D,	// FOXカウンターアタック	レアリティ５
	}

	/// <summary>
	/// None is -1, so Normal and Home start at 0.
	/// </summary>
	public enum DefenseGaugeType {
		None = -1,
		Normal,
		PassSuccess,
	}
	public enum DefenseGaugeSide {
		None = -1,
		Home,
		Away,
		Both
	}
}
