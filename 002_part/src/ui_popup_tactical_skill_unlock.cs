/*
 * Sets up a popup for an unlocked tactical skill. It looks up the skill's data, adds a named
 * BonusIcon under icon_root, and shows the name and description. It shrinks the name label
 * horizontally if it is wider than 574 units, then resizes the popup.
 */
using UnityEngine;

public class ui_popup_tactical_skill_unlock : OneButtonPopup
{
	public	GameObject		icon_root;		//スキル
	public	UILabel			lbl_skill_name;	//スキル名
	public	UILabel			lbl_skill_info;	//スキル情報
	
	public ui_popup_tactical_skill_unlock()
	{}

	public new void Init(int skill_id)
	{
		//アイコン作成
		LdbTacticalSkill		_tactical_skill	= LDBManager.Instance.GetTable<LdbTacticalSkill>();
		TacticalSkillData.Data	_skill_data		= _tactical_skill.GetSkillInfo(skill_id);
		UnityEngine.GameObject					_icon_go		= NGUITools.AddChild(icon_root, UnityEngine.Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as UnityEngine.GameObject);
		BonusIcon								_icon			= _icon_go.GetComponent<BonusIcon>();
		// Each call adds another icon child to icon_root, and earlier ones are not removed here.
		_icon.Init( new LdbUser.BonusData(
											LdbUser.ITEM_TYPE.TACTICAL_SKILL,
											skill_id,
											_skill_data.Name,
											1),
					PlayerIconManager.E_ICON_TYPE.NONE,
					null, null,true);
		
		//スキル名称、スキル情報表示
		lbl_skill_name.text						= _skill_data.Name;
		lbl_skill_info.text						= _skill_data.Description;
		
		//スキル名がウインドウ幅に収まるように調整
		const float max_width					= 574;
		UnityEngine.Vector3 						_localscale		= lbl_skill_name.transform.localScale;
		// Width is the x scale times relativeSize.x. When it is over 574, the scale is multiplied
		// by 574 divided by that width, so the name ends up exactly 574 wide.
		if ( max_width < _localscale.x * lbl_skill_name.relativeSize.x )
		{
			float _local = max_width / (_localscale.x * lbl_skill_name.relativeSize.x);
			_localscale.x *= _local;
			lbl_skill_name.transform.localScale = _localscale;
		}
		
		GetComponent<ResizePopup>().SizeToFit();
	}
}
