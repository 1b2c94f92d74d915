/*
 * Sets up one on-screen player icon slot. Setting registers the click handling through the
 * inherited Init, stores the drag panel and calls InitialSetting, which returns early if the
 * object is inactive or player_id is negative. InitialSetting turns the BoxCollider and
 * UIDragPanelContents on or off by layer and by whether a click receiver or drag panel is set. It
 * then replaces any earlier icon child with a freshly loaded prefab chosen by icon_type and layer,
 * and initialises that icon. StartSpread and the Spread coroutine grow the object from 0.1 to full
 * scale.
 */
using UnityEngine;
using System.Collections;

public class PlayerIconSettings : PLayerIconColliderSimpleWithClick {
	/// <summary>
	/// プレイヤーのアイコン
	/// </summary>
	public PlayerIconManager.E_ICON_TYPE		icon_type			= PlayerIconManager.E_ICON_TYPE.NONE;

	/// <summary>
	/// プレイヤーのID
	/// </summary>
	public long									player_id			= -1L;
	
	/// <summary>
	/// レイヤー種類.
	/// </summary>
	public PlayerIconManager.E_LAYER			layer				= PlayerIconManager.E_LAYER.NONE;
	
	/// <summary>
	/// オフェンス,ディフェンスシンボルを表示するか
	/// </summary>
	public bool									is_use_ofence_defence = false;

	/// <summary>
	/// お気に入りロックアイコンを使用するか
	/// </summary>
	public bool									is_use_favorite_lock_icon = false;

	/// <summary>
	/// マスターIDを使用するか
	/// </summary>
	public bool									is_master_id		= false;

	/// <summary>
	/// 深度の調整用変数
	/// </summary>
	public float								pos_z				= 0.0f;
	
	//ボーナスプレートの表示設定
	public PlayerIconBase.E_BONUS				bonus_plate			= PlayerIconBase.E_BONUS.NONE;

	/// <summary>
	/// 実際に使用するプレイヤーアイコン
	/// </summary>
	public GameObject							go_player_icon		= null;
	/// <summary>
	/// Set by Setting before InitialSetting reads it.
	/// </summary>
	private UIDraggablePanel draggablePanel = null;

	/// <summary>
	/// 更新時にSetActiveを実行するプレイヤーアイコンの取得
	/// </summary>
	public bool									use_set_active_on_update = true;
	/// <summary>
	/// 下地を使用するか否か
	/// </summary>
	public bool 								is_use_base_sprite = false;
	
	/// <summary>
	/// 起動時
	/// </summary>
	void Awake()
	{
	
	}

	/// <summary>
	/// 起動初期設定.
	/// </summary>
	void Start ()
	{
		
	}

	/// <summary>
	/// 消去時
	/// </summary>
	void OnDestroy()
	{
		StopCoroutine ("Spread");
	}

	/// <summary>
	/// 広がるエフェクト開始
	/// </summary>
	public void StartSpread()
	{
		this.transform.localScale = new Vector3 (0.1f, 0.1f, 1f);
		StartCoroutine ("Spread");
	}

	/// <summary>
	/// 広がっていくエフェクト
	/// </summary>
	IEnumerator Spread()
	{
		while (true) {
			Vector3 scl = this.transform.localScale;
			if (scl.x < 1.0f && scl.y < 1.0f) {
				// Each step adds 0.2, giving 0.1, 0.3, 0.5, 0.7 and 0.9; the next step reaches
				// 1.1, which is clamped to exactly 1. The steps are about 0.01 s apart.
				scl.x += 0.2f;
				scl.y += 0.2f;
				if (( scl.x < 1.0f ) && ( scl.y < 1.0f )){
					this.transform.localScale = scl;
				}else{
					this.transform.localScale = Vector3.one;
				}
			}
			else {
				break;
			}
			yield return new WaitForSeconds(0.01f);
		}
		this.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	private void InitialSetting( System.Action<PlayerIconBase> pre_icon_init = null )
	{
		if( ! this.gameObject.activeInHierarchy ){
			return;	
		}
			
		if( 0 > player_id ){
			return;		
		}
		
		//▼ドラッグパネルの有効無効設定
		var 			collider	= this.gameObject.GetComponent<BoxCollider>();
		UIDragPanelContents udpc	= this.gameObject.GetComponent<UIDragPanelContents>();
		// Only the FRAME and COMBINED layers can take input; on other layers the collider and the
		// drag contents are switched off.
		if( PlayerIconManager.E_LAYER.FRAME == layer ||
		    PlayerIconManager.E_LAYER.COMBINED == layer ){
			if ( (null != udpc) ){
				udpc.draggablePanel = draggablePanel;
			}
			
			// With neither message_receiver nor draggablePanel set, the collider is disabled;
			// otherwise it is enabled, and the drag contents stay enabled only when a drag panel
			// exists.
			if( null == message_receiver &&	null == draggablePanel ){
				if( null != collider ){
					collider.enabled = false;
				}
			}
			else{
				if( null != collider ){
					collider.enabled = true;
				}
				
				if( null == draggablePanel ){
					if( null != udpc ){
						udpc.enabled = false;
					}
				}
				else{
					if( null != udpc ){
						udpc.enabled = true;
					}
				}
			}
		}
		else{
			if( null != collider ){
				collider.enabled = false;
			}
			if ( (null != udpc) ){
				udpc.enabled = false;
			}
		}
		
		//▼プレイヤーアイコンの生成
		if (PlayerIconManager.E_ICON_TYPE.NONE != icon_type &&
		    PlayerIconManager.E_LAYER.NONE != layer) {
			//アイコン生成
			string icon_name = PlayerIconManager.prefab_name[System.Convert.ToInt32(icon_type)] + PlayerIconManager.layer_name[System.Convert.ToInt32(layer)];
			GameObject go_tmp_icon = null;
			// A clone left by an earlier call is found by the name Unity gives instantiated
			// prefabs and is destroyed, so repeated Setting calls do not stack icons.
			Transform tf = this.transform.Find(icon_name + "(Clone)");
			if (null != tf){
				go_tmp_icon = tf.gameObject;
			}
			if (null != go_tmp_icon) {
				Destroy(go_tmp_icon);
			}
			
			//プレイヤーアイコンの生成
			go_player_icon = NGUITools.AddChild(this.gameObject, 
				Resources.Load("Prefabs/UI_Parts/PlayerIcon/" + PlayerIconManager.prefab_name[System.Convert.ToInt32(icon_type)] + PlayerIconManager.layer_name[System.Convert.ToInt32(layer)]) as GameObject);
			
			//アイコンを初期化
			if (null != go_player_icon) {
				go_player_icon.transform.localPosition = Vector3.zero;
				go_player_icon.transform.localScale    = Vector3.one;
				
				PlayerIconBase tmp_piconbase = go_player_icon.GetComponent<PlayerIconBase>();
				if (null != tmp_piconbase){
					tmp_piconbase.use_set_active_on_update = use_set_active_on_update;
					//アイコンを表示する場所有効
					tmp_piconbase.SettingDispInfo();

					// pre_icon_init runs after SettingDispInfo but before Init, so callers can
					// adjust the icon before it receives player_id. Init is always given my-team
					// true, marks and render texture off, level and bonus value -1, and special
					// bonus rate shown.
					if( null != pre_icon_init ){
						pre_icon_init(tmp_piconbase);
					}
					
					//共通部分は基底クラスで
					tmp_piconbase.Init( player_id, 
						is_use_ofence_defence,
						is_use_favorite_lock_icon,
						pos_z,
						is_master_id,
						true,
						false,
						false,
						-1,
						-1,
						true );
				
				    //ボーナスプレートの表示設定
				    tmp_piconbase.UseStudyingMaskSprite(true);
					tmp_piconbase.SetBonusPlate(bonus_plate);
				}

				if( PlayerIconManager.E_LAYER.FRAME == layer ){		//枠登録だけの例外設定
					//Baseスプライトの設定
					tf = go_player_icon.transform.Find("Sprite_Base");
					if(null != ( tf ).gameObject){
						// Only the H icon type keeps its base sprite, and only when
						// is_use_base_sprite is set; every other case hides it.
						bool b = is_use_base_sprite;
						if( b ){
							switch (icon_type){
							case PlayerIconManager.E_ICON_TYPE.H:
								break;
							default:
								b = false;
								break;
							}
						}
						if( b ){
							tf.gameObject.SetActive( true );
						}else{
							tf.gameObject.SetActive( false );
						}
					}
				}
			}
		}
		
		//▼コライダーの有効無効設定.
		NGUITools.AddWidgetCollider(this.gameObject);
	}

	/// <summary>
	/// 設定関数
	/// </summary>
	/// <param name="_click_message_receiver">クリック時のメッセージ受信先</param>
	/// <param name="_click_message_receiver_func_name">クリック時に呼ぶ関数名</param>
	/// <param name="_draggable_panel">ドラッグパネル</param>
	/// <param name="_on_click">クリック時のコールバック</param>
	/// <param name="pre_icon_init">アイコン初期化前に呼ぶ処理</param>
	public void Setting( GameObject _click_message_receiver = null, string _click_message_receiver_func_name = "",  UIDraggablePanel _draggable_panel = null,
		PLayerIconColliderSimpleWithClick.OnClickIcon _on_click = null, System.Action<PlayerIconBase> pre_icon_init = null ){
		// The inherited Init receives player_id and the click settings. The drag panel must be
		// stored before InitialSetting, which hands it to UIDragPanelContents.
		Init( player_id, _click_message_receiver, true, _click_message_receiver_func_name, true, _on_click );
		draggablePanel = _draggable_panel;
		InitialSetting(pre_icon_init);
	}
}
