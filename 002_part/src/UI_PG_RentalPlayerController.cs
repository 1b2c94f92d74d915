/*
 * Drives the single helper-player slot. Awake finds the label, arrow and two drop-effect children,
 * and hides the effects. Start calls Init, which reads the rental player id. When there is a
 * player, Init registers a render-texture icon and activates the click collider; otherwise it
 * removes any icon an earlier Init registered and hides the collider. Drag, drop and click
 * callbacks arriving by SendMessage are forwarded to go_root or field_man, except clicks, which
 * open the player detail popup here.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 助っ人選手1人を表す操作GOを管理する
/// </summary>
public class UI_PG_RentalPlayerController : UI_PG_MemberControllerBase
{
	//助っ人ラベルGO
	private GameObject go_title = null;
	//助っ人矢印GO
	private GameObject go_arrow = null;
	//ドロップエフェクトベースGO
	private GameObject go_base_effect = null;
	//ドロップエフェクトアイコンGO
	private GameObject go_icon_effect = null;


	/// <summary>
	/// Receives the press, press-start and release callbacks; when it is null those callbacks are
	/// dropped.
	/// </summary>
	public UI_PG_FieldManager field_man = null;


	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Awake() {

		//ラベルGO
		Transform tr_title = transform.Find( "Sprite_Title" );
		if( null != tr_title ) {
			go_title = tr_title.gameObject;
		}
		//矢印GO
		Transform tr_arrow = transform.Find( "Sprite_Arrow" );
		if( null != tr_arrow ) {
			go_arrow = tr_arrow.gameObject;
		}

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
		Init();
	}

	/// <summary>
	/// UnityEngine関数
	/// </summary>
	void Update() {
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {

		//IDを取得
		long rental_player_id = UI_get_comm_datas.GetRentalPlayerId( false );

		// Passing true also finds an inactive collider, which matters because a previous Init with
		// no player deactivates it.
		click_collider = this.transform.GetComponentInChildren<PLayerIconCollider>( true );
		// A negative id means there is no helper player; zero and above are treated as a valid
		// player.
		if( 0 <= rental_player_id ) {
			is_for_render_texture = true;
			if( is_for_render_texture ) {
				//renderタイプ

				//rt管理クラス
				PlayerIconRenderTextureManager rt_man = null;
				if( null != go_root ) {
					// The render-texture manager must sit on go_root; without it no icon is
					// registered, but the collider below is still initialised.
					rt_man = go_root.GetComponent<PlayerIconRenderTextureManager>();
				}
				if( null != rt_man ) {
					// Registers the icon against the child named "PlayerIconCollider" with type B,
					// so the SetSprite target below must be that same child.
					render_tex_ctrl.Init( rt_man, rental_player_id,
						"PlayerIconCollider",
						UI_PG_FieldMemberController.TYPE.B,	//助っ人アイコンはBタイプ限定とする
						true, false, false, true, false );

					//エイリアス表示
					Transform tr_root = null;	//コライダがぶら下がるGO
					// This local go_root hides the field go_root, so the sprite goes onto the
					// collider child rather than the slot's root.
					GameObject go_root = null;	//コライダがぶら下がるGO
					tr_root = this.gameObject.transform.Find( "PlayerIconCollider" );
					go_root = tr_root.gameObject;

					//エイリアスのセット
					if( null != go_root ) {	//念のためヌルチェック
						render_tex_ctrl.SetSprite( go_root );
					}
				}
			}
			else {
				//playerコンポーネントを生成し、アタッチ
				player_icon_ctrl.Init( rental_player_id, this.gameObject,
					"PlayerIconCollider",
					"PlayerIconTypeB_NoPanel",	//助っ人アイコンはBタイプ限定とする
					true, false, false, true, false,
					"UI" );
			}

			if( null != click_collider ) {
				click_collider.gameObject.SetActive( true );
				// The collider reports clicks and drags back to this GameObject, which is how the
				// On* callbacks below are reached.
				click_collider.Init( rental_player_id, this.gameObject, true, true, true, true, is_for_render_texture );
			}
		}
		else {
			//選手がいない場合は乗っているキャラクタをdestroy
			if( is_for_render_texture ) {
				//renderタイプの場合は削除する
				//エイリアス表示
				Transform tr_root = null;	//コライダがぶら下がるGO
				// is_for_render_texture starts false and is set only in the branch above, so this
				// removal runs only when an earlier Init found a player.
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

			if( null != click_collider ) {
				click_collider.gameObject.SetActive( false );
			}
		}
		//初期化時は常にフレンド表示
		ChangeStatus( true );
	}

	/// <summary>
	/// renderタイプの場合のみ登録されているレンダーテクスチャを削除する
	/// これを削除しないと、次に構築した際のRenderTextureManager.OnComponentDataComplitedで
	/// ターゲットが見つからず大きなリソースが残ってしまう事象が発生してしまう
	/// hco_rental_status_manager.csから呼び出す
	/// </summary>
	public void ResetRenderTexture() {
		// Does nothing until an Init call has found a player and set is_for_render_texture.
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
	/// フレンドの表示状態を切り替える
	/// </summary>
	/// <param name="_is_friend">If set to <c>true</c> is friend.</param>
	public void ChangeStatus( bool _is_friend ) {
		//ラベル
		if( null != go_title ) {
			// Label and arrow are always shown or hidden together.
			go_title.SetActive( _is_friend );
		}
		//矢印
		if( null != go_arrow ) {
			go_arrow.SetActive( _is_friend );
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
	/// ドラッグ中のオブジェクトがドラッグオーバーしてきた
	/// </summary>
	/// <param name="_place">ドラッグオーバー先</param>
	public void SetDragOverEffect( PlayerIconDDManager.E_PLACE _place ) {
		// Both effects are cleared first, so only ROLL_END lights them and every other place
		// leaves them off.
		ShowDropEffect( false );
		switch( _place ) {
		case PlayerIconDDManager.E_PLACE.ROLL_END:
			ShowDropEffect( true );
			break;
		}
	}

	/// <summary>
	/// アイコンクリックコールバック
	/// </summary>
	/// <param name="_player_id">選手ID</param>
	void OnClickPLayerIcon( long _player_id ) {

		//シークエンスが変化中の場合は何もしない
		if( SequenceManager.Instance.IsChanging() ) {
			// Clicks during a sequence transition are ignored so that no popup is opened
			// mid-change.
			return;
		}

		//選手詳細ポップアップ表示
		if( 0 == seq_player_detail_popup.IsOpen ) {
			// A popup is only opened when IsOpen reads 0, which keeps a second detail popup from
			// stacking on an open one.
			GameObject go_popup = null;
			// The popup is opened through the SeqBase found under this camera path; if either the
			// camera or the SeqBase is missing, no popup appears.
			GameObject go_sequence_camera = GameObject.Find( "UI Root (2D)/UICamera" );
			SeqBase seqbase = null;
			if( null != go_sequence_camera ) {
				seqbase = go_sequence_camera.GetComponentInChildren<SeqBase>();
				if( null != seqbase ) {
					go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_player_detail", new Vector3( 0f, 0f, 0f ), seqbase );
				}
			}

			if( null != go_popup ) {
				seq_player_detail_popup player_detail_popup = go_popup.GetComponent<seq_player_detail_popup>();

				// The category is MY when IsMyPlayer accepts the id and FRIEND otherwise; both use
				// one-button mode.
				if( null != player_detail_popup ) {
					//自分の選手かフレンドの選手か
					seq_player_detail_popup.E_PLAYER_CATEGORY category = UI_get_comm_datas.IsMyPlayer( _player_id ) ?
						seq_player_detail_popup.E_PLAYER_CATEGORY.MY :
						seq_player_detail_popup.E_PLAYER_CATEGORY.FRIEND;

					player_detail_popup.Init( _player_id,
						UI_PDP_ButtonsController.MODE.ONE_BUTTON,
						category,
						-10f );	//モンスターバトルと同じ angle
				}
			}
		}
	}

	/// <summary>
	/// PlayerDDManagerからのコールバック
	/// 選手ドロップ時
	/// </summary>
	/// <param name="_gos">対象選手GO</param>
	void OnDropPLayerIcon( GameObject[] _gos ) {
		if( null != go_root ) {
			// The dropped objects are handed to the root unchanged as OnChangePlayers.
			go_root.SendMessage( "OnChangePlayers", _gos );
		}
	}

	/// <summary>
	/// PlayerDDManager.csからのコールバック
	/// 選手ドラッグの途中、選手領域外にある時に放すとここにくる。
	/// 親に横流しする。
	/// </summary>
	void OnDropExtContainer( GameObject _go ) {
		if( null == _go ) {
			return;
		}

		// The root's OnMoveFieldPlayer reads the dragged object from "game_object" and the
		// direction from "in_or_out", here always "out".
		Hashtable ht = new Hashtable();
		ht.Add( "game_object", _go );
		ht.Add( "in_or_out", "out" );

		if( null != go_root ) {
			//_goの外に出たので、親を元居た場所に戻す
			go_root.SendMessage( "OnMoveFieldPlayer", ht );
		}
	}

	/// <summary>
	/// PlayerIconColliderからのコールバック
	/// </summary>
	/// <param name="_gos">対象GO</param>
	void OnDragOverObject( GameObject[] _gos ) {
		if( null != go_root ) {
			// Forwarded under the same message name with the same array.
			go_root.SendMessage( "OnDragOverObject", _gos );
		}
	}

	/// <summary>
	/// PlayerIconColliderからのコールバック
	/// ドラッグが押したままスタートしたとき
	/// </summary>
	/// <param name="_player_id">プレイヤーID</param>
	void OnStartDrag( long _player_id ) {
	}

	/// <summary>
	/// PlayerIconColliderからのコールバック
	/// ドラッグ終了時
	/// </summary>
	void OnStopDragIcon() {
		if( null != go_root ) {
			// Only the root is told that the drag stopped; field_man is updated separately through
			// OnReleaseIcon.
			go_root.SendMessage( "OnStopDragIcon" );
		}
	}

	/// <summary>
	/// PlayerIconColliderからのコールバック
	/// 押下中
	/// </summary>
	/// <param name="_player_id">プレイヤーID</param>
	void OnPressIcon( long _player_id ) {
		//UI_PG_Managerで管理
		if( null != field_man ) {
			// A press starts a drag in field_man for this player id.
			field_man.OnStartPlayerIconDrag( _player_id );
		}
	}

	/// <summary>
	/// PlayerIconColliderからのコールバック
	/// 押下中
	/// </summary>
	/// <param name="_area">ドラッグ時に所属しているエリア</param>
	void OnPressIconStart( UI_formation_datas.E_AREA _area ) {
		//UI_PG_Managerで管理
		if( null != field_man ) {
			// Passes the area the icon belonged to when pressed, so field_man knows where the drag
			// began.
			field_man.GetAreaNow( _area );
		}
	}

	/// <summary>
	/// PlayerIconColliderからのコールバック
	/// タップ
	/// </summary>
	void OnReleaseIcon() {
		//UI_PG_Managerで管理
		if( null != field_man ) {
			// A release ends the field_man drag whether or not the icon moved.
			field_man.OnStopPlayerIconDrag();
		}
	}

}
