/*
 * Sets up one field position's player icon and relays its input events. Init looks up the player's
 * master id, decides whether a bonus effect is wanted, draws the icon, attaches the bonus prefab
 * and initialises the click collider with this object's inspector flags. A player id of 0 or less
 * instead removes and hides the icon child. Skill frame, condition bubble, drop highlight and
 * marks are updated by separate calls, and the private handlers forward each icon event to
 * message_receiver, with some also going to go_root.
 */
using UnityEngine;
using System;

/// <summary>
/// 選手アイコンの制御本体
/// @note フィールド上の各メンバー位置にいるオブジェクト。このスクリプトで、PlayerIconHさん達の制御を行う。
/// </summary>
public class UI_PG_FieldMemberController : UI_PG_MemberControllerBase {

    /* public 変数 */

    /// <value>The default name of the type.</value>
	public static string[]	default_type_name		= new string[8] {
		"PlayerIconTypeA_NoPanel",
		"PlayerIconTypeB_NoPanel",
		"PlayerIconTypeC_NoPanel",
		"PlayerIconTypeD_NoPanel",
		"PlayerIconTypeE_NoPanel",
		"PlayerIconTypeF_NoPanel",
		"PlayerIconTypeH_NoPanel",
		"PlayerIconTypeI_NoPanel"
	};

	public static readonly Vector3[] type_size = new Vector3[8] {
		new Vector3(140,140, 1),
		new Vector3(130,130, 1),
		new Vector3(140,140, 1),
		new Vector3(140,140, 1),
		new Vector3(140,140, 1),
		new Vector3(130,130, 1),
		new Vector3(140,140, 1),
		new Vector3(140,140, 1)
	};
	
	public enum TYPE{
		A,
		B,
		C,
		D,
		E,
		F,
		H,
		I
	}

	// 各エフェクト用の PlayerIconHさんのオーナー情報
	public TYPE							  icon_type;						//!< アイコンのタイプ
	public bool 						  is_use_ofdf;					//!< オフシド・ディフェンス表示
	public bool 						  is_use_lock_icon;				//!< ロックアイコン表示
	public bool 						  is_clickable;					//!< タップ可能かどうか
	public bool 						  is_draggable;					//!< ドラッグ可能かどうか
	public bool 						  is_droppable;					//!< ドロップ可能かどうか
	public bool 						  is_ignore_container;				//!< さっきまで入ってたところに自分が入れる可能性を無視する
	public bool 						  use_special_player_effect;		//!< 特殊効果演出を表示する
	public GameObject					  go_render_tex_sprite;			//!< 追加しました。
	
	// 別オブジェクトに任せる演出用の参照を用意しておく
	public GameObject					  go_icon_effect;				//!< 必要なイベトはgo_rootが送るのを想定
	public UI_PG_PlayerCondition        condition_fukidashi;            //!< コンディションの吹き出し
    
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake() {
        
		// The drop highlight starts hidden until ShowDropEffect turns it on.
		if (null != go_icon_effect) {
			go_icon_effect.SetActive(false);
		}
    }

	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () {
	}
	
	/// <summary>
	/// CabliにViewの受け取りを指定して Model から必要なデータだけ取得して、RenderTexture に対して UISprite で描画を行います。
	/// </summary>
	/// <param name="_message_receiver">Message receiver.</param>
	/// <param name="_player_id">Player identifier.</param>
	/// <param name="_collider_name">Collider name.</param>
	/// <param name="_is_use_master_id">If set to <c>true</c> is use master identifier.</param>
	/// <param name="_is_my_team">If set to <c>true</c> is my team.</param>
	/// <param name="_is_use_marks">If set to <c>true</c> is use marks.</param>
	/// <param name="_skill_eff_type">Skill eff type.</param>
	public void Init(GameObject _message_receiver, long _player_id, string _collider_name,
	                 bool _is_use_master_id=false,bool _is_my_team=true,bool _is_use_marks = false,
	                 PlayerIconBase.E_SKILL_EFFECT_TYPE _skill_eff_type=PlayerIconBase.E_SKILL_EFFECT_TYPE.NOT_USE, bool _require_special_player_effect=true ) {
		
		// The relays below use this receiver, and those that target it do nothing while it is
		// null.
		message_receiver = _message_receiver;

        // 特殊選手のIDかどうか
        object obj = UI_get_comm_datas.get_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.MASTER_ID, _is_use_master_id);
        int master_id = Convert.ToInt32(obj);

        // The bonus lookup runs only when both the inspector flag and the caller's flag are true;
        // otherwise no bonus prefab is added.
        bool bonus_flg = false;
        if( use_special_player_effect ){
        	if( _require_special_player_effect && !bonus_flg ){
                LdbCompetition comp = LDBManager.Instance.GetTable<LdbCompetition>();
                bonus_flg = comp.IsBonusPlayer(master_id);
            }
        }
        
        //  一時的にgameobjectを取得
		Transform tf = null;
		GameObject go = null;

        // テクスチャで表示する場合
		is_for_render_texture = true;
		// A positive id builds the icon, while 0 or a negative id clears the slot in the else-if
		// branch below.
		if (_player_id > 0L ){
			if ( is_for_render_texture ){
				
				// 先にチェックするのはレンダーテクスチャの方
				PlayerIconRenderTextureManager ctrl_render_tex = null;
				
				if (null != go_root) {
					ctrl_render_tex = go_root.GetComponent<PlayerIconRenderTextureManager>();
				}
				
				// Without a PlayerIconRenderTextureManager on go_root, nothing is drawn and no
				// bonus effect is added, but the collider is still initialised.
				if (null != ctrl_render_tex) {
					render_tex_ctrl.Init(ctrl_render_tex, _player_id, _collider_name, icon_type, is_use_ofdf, is_use_lock_icon, _is_use_master_id, _is_my_team, _is_use_marks );
					
					tf = null;
					go = null;
	
					// An empty collider name draws onto this object itself; otherwise drawing goes
					// to the named child.
					if(string.IsNullOrEmpty(_collider_name)) {
						go = gameObject;
					} else {
						// 名前からオブジェクトを探す
						tf = gameObject.transform.Find(_collider_name);
						go = tf.gameObject;
					}
					
					if (null != go) {
						// render_tex_ctrl.SetSprite の場合 CreatePlayerIconForRenderTexture してねー
						go_render_tex_sprite = render_tex_ctrl.SetSprite( go );
						
						if( bonus_flg ){
							// The bonus prefab becomes a child of the same object, and its first
							// UISprite is scaled to the icon type's size; for type A that is 140
							// by 140.
							GameObject new_obj = NGUITools.AddChild( go, Resources.Load ("Prefabs/UI_Parts/PlayerIcon/TokkouEffect") as GameObject );
	                    	new_obj.GetComponentInChildren<UISprite>().transform.localScale = type_size[(int)icon_type];
						}
					}
				}
			} else {
				player_icon_ctrl.Init(_player_id, gameObject, _collider_name, default_type_name[Convert.ToInt32(icon_type)], is_use_ofdf, is_use_lock_icon, _is_use_master_id, _is_my_team, _is_use_marks, "UI");

				if( bonus_flg ){
					GameObject new_obj = NGUITools.AddChild( gameObject, Resources.Load ("Prefabs/UI_Parts/PlayerIcon/TokkouEffect") as GameObject );
	            	new_obj.GetComponentInChildren<UISprite>().transform.localScale = type_size[(int)icon_type];
				}
			}
			
			// The first PLayerIconCollider under this object receives the id, the tap, drag and
			// drop flags, and is_for_render_texture.
			click_collider = transform.GetComponentInChildren<PLayerIconCollider>();
			
			if (null != click_collider) {
				click_collider.Init(_player_id, gameObject, is_clickable, is_draggable, is_droppable, is_ignore_container, is_for_render_texture);
			}
		}else if( is_for_render_texture ){
			tf = null;
			go = null;
			// 名前からオブジェクトを探す
			tf = gameObject.transform.Find(_collider_name);
			go = tf.gameObject;
			if( null != go ){
				// The named child's render texture entry is removed and the child is hidden, so an
				// empty slot shows no old icon.
				render_tex_ctrl.Remove(go);
			}
			go.SetActive(false);
		}
	
		// スキルエフェクト表示
		SetSkillEffect( _skill_eff_type );
		
	}

    /// <summary>
    /// Resets the render texture.
    /// </summary>
    /// <param name="_collider_name">Collider name.</param>
	public void ResetRenderTexture( string _collider_name ){
		// Only the render texture path is reset, by removing the named child's entry from
		// render_tex_ctrl.
		if( is_for_render_texture ){
			
			Transform tf = null;
			GameObject go = null;
			
			// 名前からオブジェクトを探す
			tf = gameObject.transform.Find(_collider_name);
		
			go = tf.gameObject;
			if( null != go ){
				render_tex_ctrl.Remove(go);
			}
		}
	}

	/// <summary>
	/// スキルエフェクトの表示を切り替えます
	/// </summary>
	/// <param name="_skill_eff_type">Skill eff type.</param>
	public void SetSkillEffect( PlayerIconBase.E_SKILL_EFFECT_TYPE	_skill_eff_type = PlayerIconBase.E_SKILL_EFFECT_TYPE.NOT_USE )
	{
		Transform tf = null;
		GameObject go = null;
		UISprite sp = null;

		// 指定するオブジェクト(スキルエフェクト)
		tf = transform.Find("Sprite_SkillEffect/Sprite_Frame");
		if (null != tf) {
			go = tf.gameObject;
		}
		if (null != go) {
			sp = go.GetComponent<UISprite>();
		}
		
		if (null != sp) {
			// Only NOT_USE, KEYMAN and FRIEND are handled, and any other value leaves the frame as
			// it was. The colour table is indexed by the enum's integer value.
			switch (_skill_eff_type) {
			case PlayerIconBase.E_SKILL_EFFECT_TYPE.NOT_USE:
				if (null != go) {
					go.SetActive(false);
				}
				break;
			case PlayerIconBase.E_SKILL_EFFECT_TYPE.KEYMAN:
				if (null != go) {
					go.SetActive(true);
				}
				if (null != sp) {
					sp.color = PlayerIconBase.col_skill_effect[Convert.ToInt32(_skill_eff_type)];
				}
				break;
			case PlayerIconBase.E_SKILL_EFFECT_TYPE.FRIEND:
				if (null != go) {
					go.SetActive(true);
				}
				if (null != sp) {
					sp.color = PlayerIconBase.col_skill_effect[Convert.ToInt32(_skill_eff_type)];
				}
				break;
			}
		}
	}

	/// <summary>
	/// コンディションの吹き出しにコンディションを反映します
	/// </summary>
	/// <param name="_condition">Condition.</param>
	public void SetPlayerCondition( MatchPlayerCondition.Condition _condition){
		if (null != condition_fukidashi) {
			condition_fukidashi.SetCondition(_condition);
		}
	}


	/// <summary>
	/// ドロップ候補表示
	/// </summary>
	/// <param name="_show">If set to <c>true</c> show.</param>
	/// <param name="_go_fukidashi">_go_fukidashi.</param>
	public void ShowDropEffect( bool _show, GameObject _go_fukidashi){
		
		// エフェクト表示
		if (null != go_icon_effect) {
			// The highlight follows _show, but a given bubble is always made active; this method
			// never hides it.
			go_icon_effect.SetActive( _show );
		}

		// 吹き出し表示
		if (null != _go_fukidashi) {
			_go_fukidashi.SetActive( true );
			// The bubble moves under this icon and sits 30 units above its centre, slightly
			// forward on z. MarkParentAsChanged lets NGUI find its new parent after the move.
			_go_fukidashi.transform.parent = transform;
			
			Vector3 pos = _go_fukidashi.transform.localPosition;
			pos.x = 0;
			pos.y = 30;
			pos.z = -0.1f;
	        _go_fukidashi.transform.localPosition = pos;
	        NGUITools.MarkParentAsChanged(_go_fukidashi);
		}
	}
	
	/// <summary>
	/// マーククリア
	/// </summary>
	public void ResetMark(){
		//最新をセットする為にリセット
		if (is_for_render_texture) {
			render_tex_ctrl.ResetMark();
		} else {
			player_icon_ctrl.ResetMark();
		}
	}

    /* 以下はコントローラー要の処理 */

	/* 選手アイコンのクリックイベント */

	// アイコンクリック
	private void OnClickPLayerIcon(long _player_id) {
		
		// Each relay below passes its event on under the same method name through SendMessage and
		// is skipped when no receiver is set.
		if (null != message_receiver) {
			message_receiver.SendMessage("OnClickPLayerIcon", _player_id);
		}
	}
	
	// ドロップ
	private void OnDropPLayerIcon(GameObject[] _gos) {
		
		if (null != message_receiver) {
			message_receiver.SendMessage("OnDropPLayerIcon", _gos);
		}
	}
	
	// AutoListCtrlに対してドロップ
	private void OnDropInContainer(GameObject _go) {
		
		// SendMessage carries a single argument, so the dropped object and this icon are packed
		// into a two-element array, with the dropped object first.
		GameObject[] _gos = new GameObject[2];
		_gos[0] = _go;
		_gos[1] = gameObject;
		
		if (null != message_receiver) {
			message_receiver.SendMessage("OnDropInContainer", _gos);
		}
	}

	// 外部コンテナにドロップしたら元に戻す
	private void OnDropExtContainer(GameObject _go) {
		
		if (null != message_receiver) {
			message_receiver.SendMessage("OnDropExtContainer", _go);
		}
	}

	// 別のドロップオブジェクト
	private void OnDragOverObject(GameObject[] _gos) {
		
		// Drag-over goes to go_root, not to message_receiver.
		if (null != go_root) {
			go_root.SendMessage("OnDragOverObject", _gos);
		}
	}

	// ドラッグ開始
	private void OnStartDrag(long _player_id) {
		if (null != message_receiver) {
			message_receiver.SendMessage("OnStartDrag", _player_id);
		}
	}

	// ドラック終了
	private void OnStopDragIcon() {
		
		// Stopping a drag notifies go_root as OnStopDragIcon and then the receiver as OnStopDrag,
		// in that order.
		if (null != go_root) {
			go_root.SendMessage("OnStopDragIcon");
		}
		if (null != message_receiver) {
			message_receiver.SendMessage("OnStopDrag");
		}
	}

	// 選手長押し
	private void OnPressIcon(long _player_id) {
		
		if (null != message_receiver) {
			message_receiver.SendMessage("OnPressIcon", _player_id);
		}
	}
	
    // 選手長押し開始時ポジション
    private void OnPressIconStart(UI_formation_datas.E_AREA _area) {
        
		if (null != message_receiver) {
			message_receiver.SendMessage("OnPressIconStart", _area);
		}
    }
    
    /// <summary>
    /// プレイヤー長押し離し
    /// </summary>
	private void OnReleaseIcon() {
		
		if (null != message_receiver) {
			message_receiver.SendMessage("OnReleaseIcon");
		}
	}

    /// <summary>
    /// ベンチ選手を置くことが出来る場所をタッチしたら
    /// 通知する
    /// </summary>
    private void OnClickEmptyBench() {

		if (null != message_receiver) {
			message_receiver.SendMessage("OnClickEmptyBench");
		}
    }
}
