/*
 * Controls the starting-lineup field. Awake finds the member manager, the field effect controller
 * and the area manager by child name and clears any area display, then Start calls Init. Init
 * gathers eleven player ids and positions, the bench ids, the head coach id and the defence
 * attribute, hands them to the member manager and colours the field effect. The other public
 * methods forward to those components and do nothing when one was not found, and the drag methods
 * show or clear placement areas.
 */
using UnityEngine;
using System;

/*! @brief 先発組グラウンドの制御
 */

public class UI_PG_FieldManager : MonoBehaviour
{
    /// <summary>
    /// MAX stays here until GetAreaNow stores an area; OnStartPlayerIconDrag passes whatever is
    /// stored to SetLines.
    /// </summary>
    private UI_formation_datas.E_AREA Nowarea = UI_formation_datas.E_AREA.MAX;
    
	/* private */
	private		GameObject				go_member;
	private		UI_PG_FieldMemberManager	member;
	
	private		GameObject				go_def_eff;
	private		UI_PG_FieldEffectController	ctlr_def_eff;
	
    private		GameObject              go_area;
    private     UI_PH_AreaManager       ctrl_area;
	
	/// <summary>
	///! パラメータを参照する都合上 Awake より Start の方が先に呼ばれるパターンのために、各種初期化
	/// </summary>
	void Awake(){

		// 名前からオブジェクトを探す
		Transform tf_member = transform.Find("Members");

		/* 先発組メンバー */
		// 名前からオブジェクトを取ってこれた？
		if (null != tf_member) {
			go_member = tf_member.gameObject;
		}
		
		// 名前からオブジェクトを取ってこれた？
		if (null != go_member) {
			member = go_member.GetComponent<UI_PG_FieldMemberManager>();
		}
		
		/* 守備エフェクト */
		
		// 名前からオブジェクトを探す
		Transform tf_def_eff = transform.Find("FieldEffect");

		// 名前からオブジェクトを取ってこれた？
		if (null != tf_def_eff) {
			go_def_eff = tf_def_eff.gameObject;
		}
		
		// 名前からオブジェクトを取ってこれた？
		if (null != go_def_eff) {
			ctlr_def_eff = go_def_eff.GetComponent<UI_PG_FieldEffectController>();
		}
        
		// 名前からオブジェクトを探す
		Transform tf_poshoge_move_target = transform.Find("Area");
        
		// 名前からオブジェクトを取ってこれた？
		if (null != tf_poshoge_move_target) {
			go_area = tf_poshoge_move_target.gameObject;
		}
        
		// 名前からオブジェクトを取ってこれた？
		if (null != go_area) {
            ctrl_area = go_area.GetComponent<UI_PH_AreaManager>();
            if(null != ctrl_area) {
                // Both the area marks and their lines are cleared, so nothing is shown before a
                // drag begins.
                ctrl_area.Clear();
                ctrl_area.ClearLines();
            }
        }
	}

	// Use this for initialization
    void Start () {
        
        Init();
	}
	
	void Update () {
	
	}

	/// <summary>
	/// SetDataで取得したデータを元に、周囲のオブジェクトを触る。
	/// </summary>
	public void Init(){
		
		// プレイヤー取得
		long[] player_ids = new long[11];

		// There are eleven fixed slots, and each slot index asks shared data for its deck player
		// id.
		for (int i = 0; i < player_ids.Length; i++) {
			player_ids[i] = UI_get_comm_datas.GetDeckPlayerId(true, i);
		}

		LdbDeck ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();

		long[] TA = ldb_deck.GetCurDeck().bench_info.player_mng_ids;

		// The bench array takes its length from the current deck's bench id list, but each entry
		// is read from GetDeckBenchPlayerId by index rather than copied from that list.
		long[] bench_player_ids = new long[TA.Length];

		for (int i = 0; i < bench_player_ids.Length; i++) {
			bench_player_ids[i] = UI_get_comm_datas.GetDeckBenchPlayerId(true, i);
		}

		// 監督を取得
		long headcoach_mng_id = -1;
		// A negative stored head coach id leaves -1 in place. For example, 0 is passed on, while
		// -5 becomes -1.
		if( 0L <= ldb_deck.GetCurDeck().headcoach_mng_id ){
			headcoach_mng_id = ldb_deck.GetCurDeck().headcoach_mng_id;
		}
	
		// 位置取得
		Vector2[] Data = new Vector2[11];
		
		for (int i = 0; i < Data.Length; i++) {
			Data[i] = UI_get_comm_datas.GetPLayerPosition(true, i);
		}
		
		UI_get_comm_datas.E_DEFENCE_ATTRIBUTE defence_attribute = UI_get_comm_datas.GetDefenceAttribute(true);
		
		if (null != member) {
			// Positions, starters and bench go over in one call. The effect colour is set
			// afterwards even when the member manager was not found.
			member.Init(gameObject, Data, player_ids, bench_player_ids, headcoach_mng_id, false, true, true);
		}
		
		SetDeffenceAttributeColor(defence_attribute);
	}
	
	/// <summary>
	/// 画面を開いた時にRenderTextureが
	/// なぜか 0,0,0,0 になってるような
	/// そんな感じで多分なってるとおもうてきな
	/// Texture をリセット
	/// MyFieldManager.ResetRenderTexture();
	/// </summary>
	public void ResetRenderTexture(){
		if( null != member ){
			member.ResetRenderTexture();
		}
	}

	/// <summary>
	/// 守備属性の色を変える
	/// </summary>
	/// <param name="_defence_attribute">_defence_attribute.</param>
	public void SetDeffenceAttributeColor(UI_get_comm_datas.E_DEFENCE_ATTRIBUTE _defence_attribute){
	
		if (null != ctlr_def_eff) {
			// The enum's integer value becomes the effect index, and alpha animation is always
			// requested, so each call starts a new alpha tween.
			ctlr_def_eff.Init( Convert.ToInt32(_defence_attribute), true );
		}
		
	}

	/// <summary>
	/// iTweenをポーズ・再開します
	/// </summary>
	/// <param name="_pause">If set to <c>true</c> pause.</param>
	public void PauseEffectAnimation( bool _pause ){
		if( null != ctlr_def_eff ){
			ctlr_def_eff.PauseEffectAnimation(_pause);
		}
	}
	
	/// <summary>
	/// 位置を変える
	/// </summary>
	/// <param name="_player_poses">Player positions.</param>
	public void SetPosition( Vector2[] _player_poses ){
		if (null != member) {
			member.SetPosition( _player_poses );
		}
	}
	
	/// <summary>
	/// プライオリティ反映
	/// </summary>
	/// <param name="_field_player_index">Field player index.</param>
	public void ReSetPriority( int _field_player_index ){
		if (null != member) {
			member.ReSetPriority( _field_player_index );
		}
	}
	
	/// <summary>
	/// マークを変化させる
	/// </summary>
	public void ResetMarks(){
		if( null != member ){
			member.ResetMarks();
		}
	}

	/// <summary>
	/// 必要な演出を表示
	/// </summary>
	/// <param name="_place">Place.</param>
	public void SetDragOverEffect( PlayerIconDDManager.E_PLACE _place ){
        
		if (null != member) {
			member.SetDragOverEffect(_place);
		}
	}

    /// <summary>
    /// 特色を使う選手がドラッグ開始後
    /// どこに配置できるか確認します
    /// </summary>
    /// <param name="_player_id"></param>
    public void OnStartPlayerIconDrag(long _player_id) {

		LdbDeck ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();

		// Placement areas are shown only when CheckDeckBench returns false for the user's current
		// deck and this player.
		bool ret = ldb_deck.CheckDeckBench( ldb_user.Deck_id, _player_id );

		if( !ret ){
			// 特色チェック
			int[] TargetArray = UI_get_comm_datas.GetPlayerSpecialityArea(_player_id, false);
		
			if (null != ctrl_area) {
		        ctrl_area.Init(TargetArray[0],
		                       TargetArray[1],
		                       TargetArray[2],
		                       TargetArray[3],
		                       TargetArray[4],
		                       TargetArray[5],
		                       TargetArray[6],
		                       TargetArray[7],
		                       TargetArray[8],
		                       TargetArray[9],
		                       TargetArray[10]);

                // Lines are drawn for the area last stored by GetAreaNow, which is MAX if none was
                // stored.
                ctrl_area.SetLines(Nowarea);

			}
		}

	}

    /// <summary>
    /// 特色を使う選手がドラッグ終了後
    /// もろもろを初期化します
    /// </summary>
    public void OnStopPlayerIconDrag() {

		if (null != ctrl_area) {
            // This is the same clearing as in Awake, returning the field to its pre-drag state.
            ctrl_area.Clear();
            ctrl_area.ClearLines();
        }
    }

    /// <summary>
    /// 選手長押し時のエリア
    /// </summary>
    /// <param name="_area"></param>
    public void GetAreaNow(UI_formation_datas.E_AREA _area) {
        // This only stores the area; nothing is redrawn until the next drag start.
        Nowarea = _area;
        
    }
}
