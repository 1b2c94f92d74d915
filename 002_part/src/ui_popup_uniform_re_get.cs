/*
 * Sets up a popup for a uniform received again. It adds an unnamed BonusIcon for the uniform and
 * shows the uniform's name from the master data, shrunk to fit 574 units. It writes the fixed
 * count 3000 into the message label. The three private fields are filled through serialization.
 */
using UnityEngine;

public class ui_popup_uniform_re_get : OneButtonPopup
{
	[SerializeField]
	private	GameObject	icon_root;			//制服
	[SerializeField]
	private	UILabel		lbl_uniform_name;	//制服の名称
	[SerializeField]
	private	UILabel		lbl_message;		//登録制服の差し替えに必要なメダル数表示

	public new void Init( int uniform_id)
	{
		//アイコン作成
		UnityEngine.GameObject					_icon_go		= NGUITools.AddChild(icon_root, UnityEngine.Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as UnityEngine.GameObject);
		BonusIcon								_icon			= _icon_go.GetComponent<BonusIcon>();
		_icon.Init( new LdbUser.BonusData(
											LdbUser.ITEM_TYPE.UNIFORM,
											uniform_id,
											string.Empty,
											1),
					PlayerIconManager.E_ICON_TYPE.NONE,
					null, null,true);
		
		//制服名称、制服に必要なメダル数表示
		LdbMasterDatas			_master_datas	= LDBManager.Instance.GetTable<LdbMasterDatas>();
		lbl_uniform_name.text					= _master_datas.GetUniformName(uniform_id);
		
		//制服の名前がウインドウ幅に収まるように調整
		const float max_width					= 574;
		UnityEngine.Vector3 					_localscale		= lbl_uniform_name.transform.localScale;
		// Only the x scale is reduced, and labels already narrower than the limit keep their
		// scale.
		if ( max_width < _localscale.x * lbl_uniform_name.relativeSize.x )
		{
			float _local = max_width / (_localscale.x * lbl_uniform_name.relativeSize.x);
			_localscale.x *= _local;
			lbl_uniform_name.transform.localScale = _localscale;
		}
		// The existing lbl_message text is the format string, so it needs a {0} slot for the 3000.
		lbl_message.text = string.Format(lbl_message.text, 3000);
	}
}
