/*
 * Sets up a popup for a tactical skill received again. It adds a BonusIcon for the skill and shows
 * the skill's name, shrunk horizontally to fit 574 units. It fills the message label with the
 * medal count that GetSkillChangeMedal returns for that skill.
 */
using UnityEngine;

public class ui_popup_tactical_skill_re_get : OneButtonPopup
{
	public	GameObject		icon_root;		//スキル
	public	UILabel			lbl_skill_name;	//スキル名
	public	UILabel			lbl_message;	//登録スキルの差し替えに必要なメダル数表示
	
	public new void Init(int skill_id)
	{
		//アイコン作成
		UnityEngine.GameObject					_icon_go		= NGUITools.AddChild(icon_root, UnityEngine.Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as UnityEngine.GameObject);
		BonusIcon								_icon			= _icon_go.GetComponent<BonusIcon>();
		_icon.Init( new LdbUser.BonusData(
											LdbUser.ITEM_TYPE.TACTICAL_SKILL,
											skill_id,
											string.Empty,
											1),
					PlayerIconManager.E_ICON_TYPE.NONE,
					null, null,true);
		
		//スキル名称、スキルに必要なメダル数表示
		LdbTacticalSkill		_tactical_skill	= LDBManager.Instance.GetTable<LdbTacticalSkill>();
		TacticalSkillData.Data	_skill_data		= _tactical_skill.GetSkillInfo(skill_id);
		lbl_skill_name.text						= _skill_data.Name;
		
		//スキル名がウインドウ幅に収まるように調整
		const float max_width					= 574;
		UnityEngine.Vector3 						_localscale		= lbl_skill_name.transform.localScale;
		// Only the x scale shrinks, and only when the rendered width exceeds the limit. For
		// example, scale 30 with relative width 25 renders 750 wide, so the scale becomes 30 ×
		// 574/750 ≈ 22.96.
		if ( max_width < _localscale.x * lbl_skill_name.relativeSize.x )
		{
			float _local = max_width / (_localscale.x * lbl_skill_name.relativeSize.x);
			_localscale.x *= _local;
			lbl_skill_name.transform.localScale = _localscale;
		}
		// The label's current text is used as the format string, so it must hold a {0} placeholder
		// when Init runs.
		lbl_message.text = string.Format(lbl_message.text, _tactical_skill.GetSkillChangeMedal(skill_id));
	}
}
