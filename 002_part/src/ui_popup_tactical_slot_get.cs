/// <summary>
/// Shows a popup for a gained tactical slot. It adds a BonusIcon of type TACTICAL_SLOT under
/// icon_root, with id 0, an empty name and count 1, then resizes the popup to fit.
/// </summary>
public class ui_popup_tactical_slot_get : OneButtonPopup
{
	public	UnityEngine.GameObject	icon_root;		//スロット
	
	public ui_popup_tactical_slot_get()
	{}
	
	public new void Init()
	{
		UnityEngine.GameObject					_icon_go		= NGUITools.AddChild(icon_root, UnityEngine.Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as UnityEngine.GameObject);
		BonusIcon								_icon			= _icon_go.GetComponent<BonusIcon>();
		_icon.Init( new LdbUser.BonusData(
											LdbUser.ITEM_TYPE.TACTICAL_SLOT,
											0,
											string.Empty,
											1),
					PlayerIconManager.E_ICON_TYPE.NONE,
					null, null,true);
		
		GetComponent<ResizePopup>().SizeToFit();
	}
}
