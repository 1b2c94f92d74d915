/*
 * Base component for one player icon slot, used by the helper-player and role-slot controllers. It
 * holds the render-texture flag, the root object, the click collider, the message receiver, and
 * two icon controllers created with each instance. Its accessors pass the render-texture id and
 * settings through to render_tex_ctrl.
 */
using UnityEngine;

/// <summary>
/// 選手1人を表す操作GOを管理するBase
/// </summary>
public class UI_PG_MemberControllerBase : MonoBehaviour
{
	//RenderTextureか?
	protected bool is_for_render_texture = false;

	// ルートGO
	public GameObject go_root = null;
	// アイコンコライダ
	protected PLayerIconCollider click_collider = null;
	// メッセージ送信先
	protected GameObject message_receiver = null;

	protected PlayerIconController player_icon_ctrl = new PlayerIconController();
	protected PlayerIconRenderTextureController render_tex_ctrl = new PlayerIconRenderTextureController();


	/// <summary>
	/// renderタイプの場合のみ、描画するrendertextureを指定
	/// </summary>
	public int GetRenderTextureId() {
		// The -1 and null defaults are only returned if render_tex_ctrl has been set to null,
		// since a controller is created with the instance.
		int ret_id = -1;

		if( null != render_tex_ctrl ) {
			ret_id = render_tex_ctrl.Render_tex_id;
		}

		return ret_id;
	}

	/// <summary>
	/// renderタイプの場合のみ、描画するrendertextureを指定
	/// </summary>
	public void SetRenderTextureId( int _id ) {
		if( null != render_tex_ctrl ) {
			render_tex_ctrl.Render_tex_id = _id;
		}
	}

	/// <summary>
	/// renderタイプの場合のみ、描画するrendertexture2のパラメータを取得
	/// </summary>
	public PlayerIconRenderTextureSettings GetRtexSetting() {
		PlayerIconRenderTextureSettings ret_setting = null;

		if( null != render_tex_ctrl ) {
			ret_setting = render_tex_ctrl.Render_tex_settings;
		}

		return ret_setting;
	}

	/// <summary>
	/// renderタイプの場合のみ、描画するrendertexture2のパラメータを保持
	/// </summary>
	public void SetRtexSetting( PlayerIconRenderTextureSettings _setting ) {
		if( null != render_tex_ctrl ) {
			render_tex_ctrl.Render_tex_settings = _setting;
		}
	}
}
