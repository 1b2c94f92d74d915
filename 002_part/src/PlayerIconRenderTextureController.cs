/*
 * Holds one player icon's slot in a PlayerIconRenderTextureManager. Init reserves or reuses a slot
 * id, fetches that slot's settings component and initialises it. SetSprite builds a sprite showing
 * the slot, and Remove frees the slot and sets the id back to -1.
 */
using UnityEngine;

public class PlayerIconRenderTextureController
{
	// /////////////////////////////////////
	// Member
	private PlayerIconRenderTextureManager		render_tex_manager		= null;
	private PlayerIconRenderTextureSettings		render_tex_settings		= null;
	private int									render_tex_id			= -1;


	/// ///////////////////////////////////
	/// / Property
	/// ////////////////////////////////////
	public PlayerIconRenderTextureSettings Render_tex_settings
	{
		get{ return render_tex_settings; }
		set{ render_tex_settings = value; }
	}

	public int Render_tex_id
	{
		get{ return render_tex_id; }
		set{ render_tex_id = value; }
	}

	// ///////////////////////////////////
	// Method
	public void Init( PlayerIconRenderTextureManager rtex_man, 
		long _player_id, string _collider_name, UI_PG_FieldMemberController.TYPE _icon_type,
		bool _is_use_ofdf, bool _is_use_lock_icon,
		bool _is_use_master_id = false, bool _is_my_team = true, bool _is_use_marks = false )
	{
		render_tex_manager	= rtex_man;
		if( null != render_tex_manager )
		{
			// An id of 0 or more comes back unchanged, so calling Init again keeps the same slot;
			// -1 asks for a new one.
			render_tex_id = render_tex_manager.CreateOne(render_tex_id);
		}
		render_tex_settings		= render_tex_manager.GetRtexSettings( render_tex_id );
		if (null != render_tex_settings){
			render_tex_settings.Init(_player_id, _collider_name, _icon_type, _is_use_ofdf, _is_use_lock_icon
				, _is_use_master_id, _is_my_team, _is_use_marks);
		}
	}
	
	public void Remove( GameObject _sprite_parent )
	{
		if( null != render_tex_manager && 0 <= render_tex_id ){
			render_tex_manager.RemoveOne( render_tex_id, _sprite_parent );
		}
		// This is reset even when nothing was removed, so a later Init reserves a fresh slot.
		render_tex_id = -1;
	}

	/// <summary>
	/// MARK表示をリセットする
	/// </summary>
	public void ResetMark()
	{
		if (null != render_tex_settings){
			render_tex_settings.ResetMark();
		}
	}

	public GameObject SetSprite( GameObject _go_parent )
	{
		GameObject go = null;
		if(null != render_tex_manager){
			go = render_tex_manager.SetSprite( render_tex_id, _go_parent );
		}
		return go;
	}
}
