/// <summary>
/// Shows a popup for a gained tactical skill. It looks up the skill's data by id and adds a new
/// BonusIcon for it under icon_root. It writes the name in angle brackets with the description on
/// the next line, then resizes the popup to fit. Init hides the base Init rather than overriding
/// it.
/// </summary>
public class ui_popup_tactical_skill_get : OneButtonPopup
{
	public	UnityEngine.GameObject	icon_root;		//スキル
	public	UILabel					lbl_skill_info;	//スキル情報
	
	public ui_popup_tactical_skill_get()
	{}
	
	public new void Init(int skill_id)
	{
		LdbTacticalSkill		_tactical_skill	= LDBManager.Instance.GetTable<LdbTacticalSkill>();
		TacticalSkillData.Data	_skill_data		= _tactical_skill.GetSkillInfo(skill_id);
		
		//アイコン作成
		UnityEngine.GameObject					_icon_go		= NGUITools.AddChild(icon_root, UnityEngine.Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as UnityEngine.GameObject);
		BonusIcon								_icon			= _icon_go.GetComponent<BonusIcon>();
		_icon.Init( new LdbUser.BonusData(
											LdbUser.ITEM_TYPE.TACTICAL_SKILL,
											skill_id,
											_skill_data.Name,
											1),
					PlayerIconManager.E_ICON_TYPE.NONE,
					null, null,true);
		lbl_skill_info.text = "<" + _skill_data.Name + ">" + "\n" + _skill_data.Description;

		GetComponent<ResizePopup>().SizeToFit();
	}
}
