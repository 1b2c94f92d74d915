/*
 * Looks up skill records in the table held by LoadSkillMaster, mapping ids to records and codes,
 * codes back to ids, and ids to a Category from the code's first two letters.
 */
using UnityEngine;
using System;
public class LdbSkillMaster : LDBTableBase {
	public static string[] CategoryName = {"シュート","ヘディング","フリーキック","ドリブル","トラップ","スローイン","パス","クロス","タックル","パスカット","セービング","パッシブ"};

	public enum Category{
		NONE = -1,
		SH=0,
		GOAL=SH,
		HE=1,
		FK=2,
		DR=3,
		TR=4,
		TH=5,
		PS=6,
		CR=7,
		TK=8,
		PC=9,
		SE=10,
		PA=11
	}
	
	public const int NO_SKILL_ID = 0;
	
	public LdbSkillMaster() {}

	public SkillMaster.Data GetSkill(int id){
		return LoadSkillMaster.Instance.skillMaster.table[id];
	}

	public string GetSkillCode(int id){
		return LoadSkillMaster.Instance.skillMaster.table[id].skill_code;
	}

	/// <summary>
	/// Linear search returning the first matching index, or -1 when no code matches.
	/// </summary>
	public int GetSkillId( string code ){
		int ret = -1;
		for(int i = 0 ; i < LoadSkillMaster.Instance.skillMaster.table.Length ; i ++ ){
			if( code == LoadSkillMaster.Instance.skillMaster.table[i].skill_code ){
				ret = i;
				break;
			}
		}		
		return ret;
	}

	// IDからカテゴリーを返す
	public Category GetSkillCategory(int id ){
		// This order matches the Category values 0 to 11 and CategoryName.
		string[] categ   = { "SH", "HE", "FK", "DR", "TR", "TH", "PS", "CR", "TK", "PC", "SE", "PA" };  
		SkillMaster.Data s = LoadSkillMaster.Instance.skillMaster.table[id];
		string s_categ = s.skill_code.Substring(0,2);
		// A code starting "DR" gives index 3, Category.DR; an unknown prefix gives -1,
		// Category.NONE.
		int    i_categ = Array.IndexOf(categ, s_categ);
		Category category = (Category)i_categ;
		return category;
	}
}
