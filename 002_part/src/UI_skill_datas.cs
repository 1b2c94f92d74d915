/*
 * Maps skill ids to display data read from the LdbSkillMaster table held by LDBManager. The
 * icon_type stored for a skill is 1-based and picks an entry in icon_sp_name. One overload returns
 * a single field selected by SKILL_DATA_INDEX as a boxed object, and the other returns the whole
 * record.
 */
using UnityEngine;

public class UI_skill_datas : MonoBehaviour {
	/// <summary>
	/// Index is a skill's icon_type minus one, so icon_type 1 selects the first entry.
	/// </summary>
	static public string[] icon_sp_name = {
		"icon_skill_KM_01",		// レーザー
		"icon_skill_KM_02",		// ミサイル
		"icon_skill_KM_03",		// バルカン
		"icon_skill_KM_04",		// マシンガン
		"icon_skill_pl_01",		// 射撃
		"icon_skill_pl_02",		// 格闘
		"icon_skill_pl_03",		// 見切り
		"icon_skill_pl_04",		// 迎撃
		"icon_skill_KM_05",		// エネルギードロップ
		"icon_skill_bench",		// 待機
		"icon_skill_hco",		// 無効化
		"icon_skill_tmc",		// 時間調整
		"icon_skill_ex",		// EXスキル
	};

	//スキルが持つデータ
	public enum SKILL_DATA_INDEX
	{
		/// <summary>
		/// NAME and EFFECT return strings, ICON_ID returns a boxed int, and ICON_SPRITE_NAME
		/// returns a sprite name string.
		/// </summary>
		NAME = 0,			//スキル名//
		EFFECT,				//スキル効果//
		ICON_ID,			//使用しているアイコンのindex//
		ICON_SPRITE_NAME,	//使用しているアイコンのSprite名//
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	static public object get_skill_data( int _skill_id, SKILL_DATA_INDEX index ) {
		// Stays null when the table is missing, or when ICON_SPRITE_NAME finds no matching icon.
		object value = null;

		LdbSkillMaster ldb = LDBManager.Instance.GetTable<LdbSkillMaster>();

		if( null != ldb )
		{
			SkillMaster.Data skill_data = ldb.GetSkill(_skill_id);

			int icon_index = -1;
			
			switch( index )
			{
			case SKILL_DATA_INDEX.NAME:
				{
					value = skill_data.name;
				}
				break;

			case SKILL_DATA_INDEX.EFFECT:
				{
					value = skill_data.description;
				}
				break;

			case SKILL_DATA_INDEX.ICON_ID:
				{
					// For example icon_type 1 gives 0; icon_type 0 or a value past the 13 names
					// gives -1.
					icon_index = skill_data.icon_type - 1;
					if( 0 <= icon_index && icon_sp_name.Length > icon_index )
					{
						value = icon_index;
					}
					else
					{
						value = -1;
					}
				}
				break;

			case SKILL_DATA_INDEX.ICON_SPRITE_NAME:
				{
					icon_index = skill_data.icon_type - 1;
					if( 0 <= icon_index && icon_sp_name.Length > icon_index )
					{
						value = icon_sp_name[icon_index];
					}
				}
				break;
			}
		}
		
		return value;
	}

	static public SkillMaster.Data get_skill_data( int _skill_id )
	{
		// A placeholder named "NONE" is returned when the skill table is not available.
		SkillMaster.Data skill_data = new SkillMaster.Data("NONE", string.Empty, string.Empty, SkillMaster.Color.PLEFF_COLOR_NONE, SkillMaster.Type.PLEFF_TYPE_NONE, string.Empty, 0, 0, SkillMaster.DefenseGaugeType.None, SkillMaster.DefenseGaugeSide.None, 0);;

		LdbSkillMaster ldb = LDBManager.Instance.GetTable<LdbSkillMaster>();

		if( null != ldb )
		{
			skill_data = ldb.GetSkill(_skill_id);
		}
		
		return skill_data;
	}

}
