/*
 * Sets a sub-skill sprite from the ability table's icon id padded to two digits, so id 7 becomes
 * icon_subskill_07. Init also sizes the sprite pixel-perfect, while InitDetail leaves its size as
 * it is.
 */
using UnityEngine;

// サブスキルアイコン
public class SubSkillIcon : MonoBehaviour {

	public UISprite spr_icon;	// アイコン

	// 初期化
	public void Init(int sub_skill_id)
	{
		LdbAbility skill_ldb = LDBManager.Instance.GetTable<LdbAbility>();

		spr_icon.spriteName = string.Format("icon_subskill_{0:D2}", skill_ldb.GetAbilityIconId(sub_skill_id));

		spr_icon.MakePixelPerfect();
	}

	// ディテールポップアップ用
	public void InitDetail(int sub_skill_id)
	{
		LdbAbility skill_ldb = LDBManager.Instance.GetTable<LdbAbility>();
		
		spr_icon.spriteName = string.Format("icon_subskill_{0:D2}", skill_ldb.GetAbilityIconId(sub_skill_id));
	}
}
