/*
 * Controls one role slot that UI_PG_RollManager owns. Awake finds and hides the two drop-effect
 * children. Start does nothing, so the owner must call Init with a message receiver and a player
 * id. A non-negative id registers a render-texture icon, shows the collider child and initialises
 * the click collider. A negative id removes an earlier icon and hides that child. Clicks go to the
 * stored message receiver, while drop, drag-over and stop-drag callbacks go to go_root.
 */
using UnityEngine;

/// <summary>
/// ロール1枠を表す操作GOを管理するBase
/// </summary>
public class UI_PG_RollController : UI_PG_MemberControllerBase
{
	//ドロップエフェクトベースGO
	private GameObject go_base_effect = null;
	//ドロップエフェクトアイコンGO
	private GameObject go_icon_effect = null;


	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Awake() {

		//ドロップエフェクトベースGO
		Transform tr_base_effect = transform.Find( "Sprite_Base_ef" );
		if( null != tr_base_effect ) {
			go_base_effect = tr_base_effect.gameObject;
		}
		if( null != go_base_effect ) {
			go_base_effect.SetActive( false );
		}
		//ドロップエフェクトアイコンGO
		Transform tr_icon_effect = transform.Find( "Sprite_IconDrop_ef" );
		if( null != tr_icon_effect ) {
			go_icon_effect = tr_icon_effect.gameObject;
		}
		if( null != go_icon_effect ) {
			go_icon_effect.SetActive( false );
		}

	}

	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Start() {
	}

	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Update() {
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( GameObject _message_receiver, long _player_id ) {
		//選手IDから初期化
		if( 0 <= _player_id ) {

			//メッセージ送信先をメンバ変数へ保持しておく
			message_receiver = _message_receiver;

			is_for_render_texture = true;
			if( is_for_render_texture ) {
				//renderタイプ

				//rt管理クラス
				PlayerIconRenderTextureManager rt_man = null;
				if( null != go_root ) {
					rt_man = go_root.GetComponent<PlayerIconRenderTextureManager>();
				}
				if( null != rt_man ) {
					// Uses the same child name and type B as the helper slot, so the collider
					// child must be named "PlayerIconCollider".
					render_tex_ctrl.Init( rt_man, _player_id,
						"PlayerIconCollider",
						UI_PG_FieldMemberController.TYPE.B,
						true, false, false, true, false );

					//エイリアス表示
					Transform tr_root = null;	//コライダがぶら下がるGO
					// This local go_root is the collider child, not the field go_root that holds
					// the render-texture manager.
					GameObject go_root = null;	//コライダがぶら下がるGO
					tr_root = this.gameObject.transform.Find( "PlayerIconCollider" );
					go_root = tr_root.gameObject;

					//エイリアスのセット
					if( null != go_root ) {	//念のためヌルチェック
						render_tex_ctrl.SetSprite( go_root );
					}
					// Showing the child here pairs with hiding it in the empty branch, so a slot
					// can switch between filled and empty on repeated Init calls.
					go_root.SetActive( true );
				}
			}
			else {
				//playerコンポーネントを生成し、アタッチ
				player_icon_ctrl.Init( _player_id, this.gameObject,
					"PlayerIconCollider",
					"PlayerIconTypeB_NoPanel",
					true, false, false, true, false,
					"UI" );
			}

			//コライダ
			click_collider = this.transform.GetComponentInChildren<PLayerIconCollider>();
			// Unlike the helper slot, this search skips inactive objects, so the collider is only
			// found if its object is active at this point.
			if( null != click_collider ) {
				click_collider.Init( _player_id, this.gameObject, true, false, true, true, is_for_render_texture );
			}
		}
		else {
			//選手がいない場合は乗っているキャラクタをdestroy
			if( is_for_render_texture ) {
				//renderタイプの場合は削除する
				//エイリアス表示
				Transform tr_root = null;	//コライダがぶら下がるGO
				// This branch only runs after an earlier Init has found a player, because
				// is_for_render_texture is false until then.
				GameObject go_root = null;	//コライダがぶら下がるGO
				tr_root = this.gameObject.transform.Find( "PlayerIconCollider" );
				go_root = tr_root.gameObject;

				//エイリアスの削除
				//なぜか違うGOの削除をつかんでしまう場合がある。
				//GOとrenderindex等が配列がずれることがあるようだが、再現性等不明だったため
				//ここでGOを指定して取得し、そのGOで削除することにした
				if( null != go_root ) {	//nullチェックが必須
					render_tex_ctrl.Remove( go_root );
				}
				go_root.SetActive( false );
			}
		}
	}

	/// <summary>
	/// renderタイプの場合のみ登録されているレンダーテクスチャを削除する
	/// これを削除しないと、次に構築した際のRenderTextureManager.OnComponentDataComplitedで
	/// ターゲットが見つからず大きなリソースが残ってしまう事象が発生してしまう
	/// hco_rental_status_manager.csから呼び出す
	/// </summary>
	public void ResetRenderTexture() {
		// Does nothing until an Init has found a player.
		if( is_for_render_texture ) {
			//renderタイプの場合は削除する
			//エイリアス表示
			Transform tr_root = null;	//コライダがぶら下がるGO
			GameObject go_root = null;	//コライダがぶら下がるGO
			tr_root = this.gameObject.transform.Find( "PlayerIconCollider" );
			go_root = tr_root.gameObject;

			//エイリアスの削除
			//なぜか違うGOの削除をつかんでしまう場合がある。
			//GOとrenderindex等が配列がずれることがあるようだが、再現性等不明だったため
			//ここでGOを指定して取得し、そのGOで削除することにした
			if( null != go_root ) {	//nullチェックが必須
				render_tex_ctrl.Remove( go_root );
			}
		}
	}




	/// <summary>
	/// ドロップエフェクト点滅
	/// </summary>
	public void ShowDropEffect( bool _show ) {
		//ベースエフェクト
		if( null != go_base_effect ) {
			go_base_effect.SetActive( _show );
		}
		//アイコンドロップエフェクト
		if( null != go_icon_effect ) {
			go_icon_effect.SetActive( _show );
		}
	}

	/// <summary>
	/// アイコンクリックコールバック
	/// </summary>
	/// <param name="_player_id">選手ID</param>
	void OnClickPLayerIcon( long _player_id ) {
		// Clicks are relayed to the receiver, which is the roll manager, and the popup is opened
		// there.
		if( null != message_receiver ) {
			message_receiver.SendMessage( "OnClickPLayerIcon", _player_id );
		}
	}

	/// <summary>
	/// PlayerDDManagerからのコールバック
	/// 選手ドロップ時
	/// </summary>
	/// <param name="_gos">対象選手GO</param>
	void OnDropPLayerIcon( GameObject[] _gos ) {
		//UI_PG_Managerで管理
		if( null != go_root ) {
			// The dropped objects go to the root as OnChangePlayers.
			go_root.SendMessage( "OnChangePlayers", _gos );
		}
	}

	/// <summary>
	/// PlayerIconColliderからのコールバック
	/// </summary>
	/// <param name="_gos">対象GO</param>
	void OnDragOverObject( GameObject _gos ) {
		//UI_PG_Managerで管理
		if( null != go_root ) {
			// The value is passed on unchanged under the same message name.
			go_root.SendMessage( "OnDragOverObject", _gos );
		}
	}

	/// <summary>
	/// PlayerIconColliderからのコールバック
	/// ドラッグ終了時
	/// </summary>
	void OnStopDragIcon() {
		if( null != go_root ) {
			// Tells the root the drag stopped.
			go_root.SendMessage( "OnStopDragIcon" );
		}
	}



}
