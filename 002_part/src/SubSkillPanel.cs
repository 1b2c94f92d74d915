/*
 * Fills a sub-skill panel with the ability's icon, name and description from the ability table.
 */
using UnityEngine;

// スキルパネル
public class SubSkillPanel : MonoBehaviour {

	public UISprite spr_icon;	// アイコン
	public UILabel lbl_name;	// スキル名
	public UILabel lbl_description; // 説明


	// 初期化
	public void Init(int sub_skill_id)
	{
		LdbAbility skill_ldb = LDBManager.Instance.GetTable<LdbAbility>();
		
		spr_icon.spriteName = string.Format("icon_subskill_{0:D2}", skill_ldb.GetAbilityIconId(sub_skill_id));

		spr_icon.MakePixelPerfect();
		
		lbl_name.text = skill_ldb.GetAbilityName(sub_skill_id);
		Vector3 v = lbl_name.transform.localScale;
		// Long text is squeezed horizontally to a fixed width, 343 for the name and 574 for the
		// description. A name 430 wide at scale 1 gets an x scale of 343/430, about 0.8.
		if (343f < (v.x * lbl_name.relativeSize.x))
		{
			float t = 343f / (v.x * lbl_name.relativeSize.x);
			v.x *= t;
			lbl_name.transform.localScale = v;
		}
		lbl_description.text = skill_ldb.GetAbilityDescription(sub_skill_id);
		
		//オーバーしていたら縮尺する
		v = lbl_description.transform.localScale;
		if (574f < (v.x * lbl_description.relativeSize.x))
		{
			float t = 574f / (v.x * lbl_description.relativeSize.x);
			v.x *= t;
			lbl_description.transform.localScale = v;
		}
	}
}
