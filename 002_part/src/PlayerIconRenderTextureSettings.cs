/*
 * Component added to each render-texture cell. It keeps its own Transform and a
 * PlayerIconController, and passes Init, ResetMark and ReplaceIcon on to that controller so the
 * manager can fill, reset and swap the cell's icon.
 */
using UnityEngine;

public class PlayerIconRenderTextureSettings : MonoBehaviour
{
	// ////////////////////////////////////
	// Member
	private Transform					my_transform		= null;
	/// <summary>
	/// Created with the component and never reassigned here, so PlayerIconCtrl is never null.
	/// </summary>
	private	PlayerIconController		player_icon_ctrl	= new PlayerIconController();
	
	public		string					layer_name			= "PICON_RTEX";


	// ////////////////////////////////////
	// Property
	public PlayerIconController PlayerIconCtrl
	{
		get{ return player_icon_ctrl; }
	}

	public Transform MyTransform
	{
		get{ return my_transform; }
	}

	// ////////////////////////////////////
	// Method
	/// <summary>
	/// 起動時
	/// </summary>
	void Awake()
	{
		// Cached in Awake, so MyTransform is null until Awake has run.
		my_transform = this.transform;
	}
	
	/// <summary>
	/// 起動初期設定.
	/// </summary>
	void Start ()
	{	
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( long _player_id, string _collider_name, UI_PG_FieldMemberController.TYPE _icon_type,
		bool _is_use_ofdf, bool _is_use_lock_icon,
		bool _is_use_master_id = false, bool _is_my_team = true, bool _is_use_marks = false )
	{
		// The icon is built under this cell's object on layer_name.
		player_icon_ctrl.Init( _player_id, 
			this.gameObject, 
			null, 
			default_type_name[ System.Convert.ToInt32(_icon_type) ], 
			_is_use_ofdf, _is_use_lock_icon, _is_use_master_id, _is_my_team, _is_use_marks,
			this.layer_name, 
			true );
	} 

	/// <summary>
	/// MARK表示をリセットする
	/// </summary>
	public void ResetMark()
	{
		player_icon_ctrl.ResetMark();
	}

	/// <summary>
	/// プレイヤーアイコンを置き換える
	/// </summary>
	/// <returns>置き換え対象のオブジェクト</returns>
	public GameObject ReplaceIcon( PlayerIconController _go_new_icon )
	{
		GameObject go = null;
		if( null != player_icon_ctrl ){
			go = player_icon_ctrl.ReplaceIcon( _go_new_icon, this.gameObject ); 
		}
		return go;
	}

	/// <summary>
	/// Entry 0 maps to the A prefab, and entries 1 to 7 share the B prefab.
	/// </summary>
	public static string[] default_type_name =
														{ "PlayerIconTypeA_NoPanel_ForRT",
														"PlayerIconTypeB_NoPanel_ForRT",
														"PlayerIconTypeB_NoPanel_ForRT",
														"PlayerIconTypeB_NoPanel_ForRT",
														"PlayerIconTypeB_NoPanel_ForRT",
														"PlayerIconTypeB_NoPanel_ForRT",
														"PlayerIconTypeB_NoPanel_ForRT",
														"PlayerIconTypeB_NoPanel_ForRT" };
}
