/*
 * Builds one player icon under a UI object and keeps track of it. Init loads an icon prefab by
 * type name from Resources, attaches it to a parent or to a named child of that parent, puts the
 * icon's descendants on a layer and initialises its PlayerIconBase. The spawned object and its
 * component are kept in two fields, and ResetMark and ReplaceIcon then act on them. ReplaceIcon
 * swaps in a clone of another controller's icon and carries over the player id, so Init or
 * ReplaceIcon must run before ResetMark has anything to act on.
 */
using UnityEngine;

public class PlayerIconController
{
	//members
	public PlayerIconBase PlayerIcon
	{
		get{ return this.player_icon; }
		set{ this.player_icon = value; }
	}

	public GameObject GoPlayerIcon
	{
		get{ return this.go_player_icon; }
		set{ this.go_player_icon = value; }
	}

	PlayerIconBase player_icon = null;
	bool is_use_marks = false;

	GameObject go_player_icon = null;

	// Method
	public void Init( long player_id
					, GameObject go_parent
					, string _collider_name
					, string _icon_type_name
					, bool is_use_ofence_defence
					, bool is_use_lock_icon
					, bool _is_use_master_id = false
					, bool _is_my_team = true
					, bool _is_use_marks = false
					, string _layer_name = "UI"
					, bool _is_use_render_texture = false
					)
	{
		is_use_marks = _is_use_marks;
		Transform c_tra = null;
		GameObject cg = null;
		
		// An icon already found under go_parent is destroyed first, so calling Init again on the
		// same parent does not stack icons.
		PlayerIconBase old_plyer_icon = go_parent.GetComponentInChildren<PlayerIconBase>();
		if(null != old_plyer_icon)
		{
			NGUITools.Destroy(old_plyer_icon.gameObject);
		}

		// An empty collider name attaches the icon to go_parent itself; otherwise it goes under
		// the child that Transform.Find locates by that name or path.
		if( string.IsNullOrEmpty(_collider_name) )
		{
			cg = go_parent;
		}
		else
		{
			c_tra = go_parent.transform.Find(_collider_name);
			cg = c_tra.gameObject;
		}

		if( null != cg )
		{
			// The prefab path is the fixed PlayerIcon folder plus _icon_type_name.
			go_player_icon = NGUITools.AddChild(cg, Resources.Load("Prefabs/UI_Parts/PlayerIcon/" + _icon_type_name) as GameObject);
		}
		if( null != go_player_icon )
		{
			// ChangeLayersRecursively only walks children, so the icon root's own layer is not
			// changed by this call.
			PlayerIconController.ChangeLayersRecursively(go_player_icon.transform, _layer_name);
			
			player_icon = go_player_icon.GetComponent<PlayerIconBase>();
			
			if( null != player_icon )
			{
				player_icon.Init(player_id, is_use_ofence_defence, is_use_lock_icon, 0f, _is_use_master_id, _is_my_team, _is_use_marks, _is_use_render_texture, -1, -1, true);

				player_icon.UseStudyingMaskSprite(true);
			}
		}
	}

	/// <summary>
	/// Re-applies the marks flag stored by Init, and does nothing while no icon component is held.
	/// </summary>
	public void ResetMark()
	{
		if( null != player_icon)
		{
			player_icon.SetMark( is_use_marks );
		}
	}
	
	/// <summary>
	/// Depth-first: each child gets the layer, then its own children are visited, so the whole
	/// subtree below trans is covered but trans itself is not.
	/// </summary>
	public static void ChangeLayersRecursively( Transform trans, string name )
	{
		foreach( Transform trans2 in trans )
		{
			trans2.gameObject.layer = LayerMask.NameToLayer( name );
			ChangeLayersRecursively( trans2, name );
		}
	}

	// アイコンの差し替え
	public GameObject ReplaceIcon( PlayerIconController _new_icon, GameObject _this_object ){

		GameObject newObj = null;

		// A null controller makes this a no-op that returns null and keeps the current icon.
		if ( _new_icon != null){

			//　インスタンス化する前に必要な情報を温存しておく
			PlayerIconBase playerIconBase = _new_icon.go_player_icon.GetComponent<PlayerIconBase> ();
			// The id is read from the source before cloning, and it is written onto the clone's
			// component below.
			long player_id = playerIconBase.player_id;				
			
			GameObject newPlayerIconClone = GameObject.Instantiate( _new_icon.go_player_icon) as GameObject;
			newPlayerIconClone.transform.parent = _this_object.transform;
			newPlayerIconClone.transform.localPosition = Vector3.zero;
			//　スケールはリセット
			newPlayerIconClone.transform.localScale = Vector3.one;
			// NGUIに再描画するよう通知
			NGUITools.MarkParentAsChanged(newPlayerIconClone);

			newObj = newPlayerIconClone;
			// The old icon is destroyed and the field is repointed to the clone, so later
			// ResetMark calls act on the clone.
			GameObject.Destroy (go_player_icon);
			
			go_player_icon = newPlayerIconClone;			

			// 複製元から取得したplayer_idを引き継ぐ
			if ( null != go_player_icon) {
				player_icon = go_player_icon.GetComponent<PlayerIconBase>();
				player_icon.player_id = player_id;
				
				//　学習中パックはアイコンの差し替えにつき別処理
				player_icon.UseStudyingMaskSprite(true);
			}
		}
		return newObj;
	}
}
