/*
 * Sets up a popup for an unlocked uniform. It reads the name once from the master data and uses it
 * for both the BonusIcon and the name label. It shrinks that label horizontally if it is wider
 * than 574 units, then resizes the popup.
 */
using UnityEngine;

public class ui_popup_uniform_unlock : OneButtonPopup
{
	[SerializeField]
	private	GameObject	icon_root;			//制服
	[SerializeField]
	private	UILabel		lbl_uniform_name;	//制服の名称
	
	public new void Init(int uniform_id)
	{
		//アイコン作成
		LdbMasterDatas							_master_datas	= LDBManager.Instance.GetTable<LdbMasterDatas>();
		string									_name			= _master_datas.GetUniformName(uniform_id);
		UnityEngine.GameObject					_icon_go		= NGUITools.AddChild(icon_root, UnityEngine.Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as UnityEngine.GameObject);
		BonusIcon								_icon			= _icon_go.GetComponent<BonusIcon>();
		_icon.Init( new LdbUser.BonusData(
											LdbUser.ITEM_TYPE.UNIFORM,
											uniform_id,
											_name,
											1),
					PlayerIconManager.E_ICON_TYPE.NONE,
					null, null,true);
		
		//制服名表示
		lbl_uniform_name.text					= _name;
		
		//制服名がウインドウ幅に収まるように調整
		const float max_width					= 574;
		UnityEngine.Vector3 					_localscale		= lbl_uniform_name.transform.localScale;
		// For example, scale 20 with relative width 35 renders 700 wide. Since 574/700 = 0.82,
		// scale.x becomes 16.4 and the label renders 574 wide.
		if ( max_width < _localscale.x * lbl_uniform_name.relativeSize.x )
		{
			float _local = max_width / (_localscale.x * lbl_uniform_name.relativeSize.x);
			_localscale.x *= _local;
			lbl_uniform_name.transform.localScale = _localscale;
		}
		
		GetComponent<ResizePopup>().SizeToFit();
	}
}
