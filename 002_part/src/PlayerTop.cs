/*
 * Runs a player screen sequence built on SeqBase: Awake resolves the field, roll and keyman skill
 * panel components by fixed hierarchy paths, and Start fills the defence attribute display and the
 * skill list, then queues a three-step tutorial if it has not been played. Drag-and-drop callbacks
 * forward swaps and moves to the icon manager and keep the field and roll drag-over effects and
 * field priorities in step, with go_drag_over remembering the last hovered icon. The tutorial
 * steps share a copied button column and its button array, so they must run first comment, second
 * comment, then finish. Button handlers switch sequences behind a waiting popup that is closed
 * when the switch is refused.
 */
using UnityEngine;
using System.Collections;

public class PlayerTop : SeqBase{

    // PlayerIconDD
    private PlayerIconDDManager dd_man = null;
    // フィールド関連
    private UI_PG_FieldManager field_man = null;
    // ロール関連
    private UI_PG_RollManager roll_man = null;
    // スキル関連
    private UI_PDP_SkillPanelController skill_ctrl = null;

    // ドラッグオーバー
    private GameObject go_drag_over = null;

    /// <summary>
    /// Sequence name used both as the initial back target and by TouchBackButton.
    /// </summary>
    private          string      DEFAULT_BACK_SEQ = "ui_mypage";

    //==========================================================
    // ■ 初期化
    //==========================================================
    void Awake(){
		// back_sequence comes from SeqBase and gets the same default that TouchBackButton uses.
		back_sequence = DEFAULT_BACK_SEQ;

		LdbTutorial t_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		// The study abroad button stays clickable only once the StudyAbroadRelease guide flag is
		// set; otherwise its UIButton is disabled. go_study_abroad_button is an inspector field
		// and has to be assigned, since it is used here without a null check.
		if (!t_tutorial.GetGuideFlag(LdbTutorial.GuideMode.StudyAbroadRelease)) {
			go_study_abroad_button.GetComponent<UIButton>().isEnabled=false;
		}

        UI_get_comm_datas.SetLdbMyPlayer();
        dd_man              =    this.gameObject.GetComponent<PlayerIconDDManager>();
        
        GameObject go           =   null;

        // Each lookup uses a fixed path under this transform; when a path is missing the matching
        // manager stays null, and every later use of field_man, roll_man and skill_ctrl is guarded
        // by a null check.
        Transform tr            =   this.transform.Find("Anchor(Center)/Panel/Field");
        if( null != tr  ){ go = tr.gameObject; }
        if( null != go  ){ field_man    =   go.GetComponent<UI_PG_FieldManager>(); }

        tr            =   this.transform.Find("Anchor(Left)/Panel/Roll");
        if( null != tr  ){ go = tr.gameObject; }
        if( null != go  ){ roll_man    =   go.GetComponent<UI_PG_RollManager>(); }

        // The panel object is kept in go_skill as well as its controller, so OnChangePlayers can
        // show or hide it.
        tr            =   this.transform.Find("Anchor(Center)/Panel/Skill/01_KeyMan/SkillPanel");
        if( null != tr  ){ go_skill = tr.gameObject; }
        if( null != go_skill  ){ skill_ctrl    =   go_skill.GetComponent<UI_PDP_SkillPanelController>(); }

        // ヘッダー等を表示
        SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.ShowFooter();
    }

    //==========================================================
    // ■ シーケンス開始
    //==========================================================
    void Start(){

        // 防御属性
        UI_get_comm_datas.E_DEFENCE_ATTRIBUTE defence_attribute = UI_get_comm_datas.GetDefenceAttribute( true );
        // 防御属性の GameObject
        GameObject go           =   null;
        // If the object or its controller is absent, the defence attribute display is simply left
        // uninitialised.
        Transform tr            =   this.transform.Find("Anchor(Center)/Panel/DefenceAttribute");
        if( null != tr  ){ go = tr.gameObject; }
        UI_PG_DefAttrController dac     =   null;
        if( null != go ){ dac = go.GetComponent<UI_PG_DefAttrController>(); }
        if( null != dac ){ dac.Init( defence_attribute ); }

        // スキル関連
        ArrayList arr_skill     =   new ArrayList();
        if( UI_get_comm_datas.IsKeymanHasKeymanSkill() ){
            arr_skill.Add( new UI_PDP_SkillManager.s_skill_parameter( UI_get_comm_datas.GetKeymanSkillName(), UI_get_comm_datas.GetKeymanSkillText(), 0, 99, UI_PDP_SkillPanelController.KIND.KEYMAN, UI_get_comm_datas.GetKeymanSkillIconId(), false, false, false, false, null, -1 ) );
        }
        // ArrayList.ToArray(Type) produces the typed array Init expects; skill is an inspector
        // field and is skipped when unassigned.
        if( null != skill ){ skill.Init( (UI_PDP_SkillManager.s_skill_parameter[])arr_skill.ToArray( typeof(UI_PDP_SkillManager.s_skill_parameter) ), null, false ); }

        // The hardware back button is blocked and three click handlers are queued in order;
        // TutFinish turns the back button on again.
        if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.PlayerTop)) {
            SetBackSequenceFlag(false);
            TutorialManager.AddMethodOnClick(Tut1stComment);
            TutorialManager.AddMethodOnClick(Tut2ndComment);
            TutorialManager.AddMethodOnClick(TutFinish);
            TutorialManager.WaitForTutorial();
        }
    }

	//=========================================================
    #region チュートリアル
	
	void Tut1stComment()
	{
		LdbMessage t_ldb = LDBManager.Instance.GetTable<LdbMessage>();


		// The small secretary is moved to secretary_pos_y, keeping the x and z it was given.
		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat(t_ldb.GetMessage(tutorial_msg_01));

		Vector3 v3 = go.transform.localPosition;
		v3.y = secretary_pos_y;
		go.transform.localPosition = v3;

		// The tutorial's own gray-out sprite is hidden and replaced by this screen's go_grayout.
		UISprite grayout = TutorialManager.grayout.GetComponent<UISprite>();
		if(null != grayout)
		{
			grayout.enabled = false;
		}

		if (null != go_grayout)
		{
			go_grayout.SetActive(true);
		}
		if (null != go_leftside_buttons)
		{
			// The copy is parented to go_grayout's parent, so go_grayout has to be assigned
			// whenever go_leftside_buttons is. It is placed 320 units left of the original at z
			// -11.
			GameObject dummy = go_grayout.transform.parent.gameObject;
			go_leftside_buttons_copy = UI_PDP_Utils.CopyGameObject(go_leftside_buttons, new Vector3(go_leftside_buttons.transform.localPosition.x - 320f, go_leftside_buttons.transform.localPosition.y, -11), go_leftside_buttons.transform.localScale, dummy, false, true);
			if (null != go_leftside_buttons_copy) {
				// Switch effects and UIButton components are disabled on the copy, so it only
				// displays the buttons and does not run their effects or button behaviour.
				SwitchEffect[] scripts = go_leftside_buttons_copy.GetComponentsInChildren<SwitchEffect>();
				foreach (SwitchEffect se in scripts) {
					se.enabled = false;
				}

				UIButton[] uibuttons = go_leftside_buttons_copy.GetComponentsInChildren<UIButton>();
				foreach (UIButton uibutton in uibuttons) {
					uibutton.enabled = false;
				}

				// The six slots map in order to 02_Ikusei, 01_Hensei, 03_Kakusei, 04_Syuutoku,
				// 05_Baikyaku and 06_PlayerIchiran, and Tut2ndComment relies on this index order.
				// A slot stays null if its child is not found.
				gos_leftside_button = new GameObject[6];
				Transform tr;
				tr = go_leftside_buttons_copy.transform.Find("02_IkuseiButton");
				if (null != tr) {
					gos_leftside_button [0] = tr.gameObject;
				}
				if (null != gos_leftside_button [0]) {
					gos_leftside_button [0].SetActive (true);
				}

				tr = go_leftside_buttons_copy.transform.Find("01_HenseiButton");
				if (null != tr) {
					gos_leftside_button [1] = tr.gameObject;
				}
				if (null != gos_leftside_button [1]) {
					gos_leftside_button [1].SetActive (true);
				}

				tr = go_leftside_buttons_copy.transform.Find("03_KakuseiButton");
				if (null != tr) {
					gos_leftside_button [2] = tr.gameObject;
				}
				if (null != gos_leftside_button [2]) {
					gos_leftside_button [2].SetActive (true);
				}

				tr = go_leftside_buttons_copy.transform.Find("04_SyuutokuButton");
				if (null != tr) {
					gos_leftside_button [3] = tr.gameObject;
				}
				if (null != gos_leftside_button [3]) {
					gos_leftside_button [3].SetActive (true);
				}

				tr = go_leftside_buttons_copy.transform.Find("05_BaikyakuButton");
				if (null != tr) {
					gos_leftside_button [4] = tr.gameObject;
				}
				if (null != gos_leftside_button [4]) {
					gos_leftside_button [4].SetActive (true);
				}

				tr = go_leftside_buttons_copy.transform.Find("06_PlayerIchiranButton");
				if (null != tr) {
					gos_leftside_button [5] = tr.gameObject;
				}
				if (null != gos_leftside_button [5]) {
					gos_leftside_button [5].SetActive (true);
				}
			}
		}
	}

	void Tut2ndComment()
	{
		LdbMessage t_ldb = LDBManager.Instance.GetTable<LdbMessage>();
		// Same positioning as the first step, with the second message.
		GameObject go = TutorialManager.ShowTheSmallSecretarySayingThat(t_ldb.GetMessage(tutorial_msg_02));
		Vector3 v3 = go.transform.localPosition;
		v3.y = secretary_pos_y;
		go.transform.localPosition = v3;

		// Relies on Tut1stComment having filled gos_leftside_button. Hides every copied button
		// except index 1, the 01_HenseiButton copy.
		if (null != gos_leftside_button [0]) {
			gos_leftside_button [0].SetActive (false);
		}

		if (null != gos_leftside_button [1]) {
			gos_leftside_button [1].SetActive (true);
		}

		if (null != gos_leftside_button [2]) {
			gos_leftside_button [2].SetActive (false);
		}

		if (null != gos_leftside_button [3]) {
			gos_leftside_button [3].SetActive (false);
		}

		if (null != gos_leftside_button [4]) {
			gos_leftside_button [4].SetActive (false);
		}

		if (null != gos_leftside_button [5]) {
			gos_leftside_button [5].SetActive (false);
		}
	}

	void TutFinish()
	{
		// Undoes the first step: re-enables the back button, destroys the copy and hides
		// go_grayout, then ends the tutorial.
		SetBackSequenceFlag(true);
		if (null != go_leftside_buttons_copy)
		{
			Destroy(go_leftside_buttons_copy);
			go_leftside_buttons_copy = null;
		}
		if (null != go_grayout)
		{
			go_grayout.SetActive(false);
		}
		TutorialManager.FinalizeTutorial();
	}

	#endregion
	//=========================================================

    //=========================================================
    // ■プレイヤー情報変更
    //=========================================================
    void OnChangePlayers( GameObject[] _gos ){

        // ドラッグ＆ドロップ
        if( null != dd_man ){ dd_man.ChangePlayers( _gos, false ); 

        // ユニットを入れ替えた時にめくるマーク
            if( null != field_man   ){  field_man.ResetMarks(); }

            // _gos[0] and _gos[1] are the two swapped icons, and every step here runs only when
            // dd_man exists. When _gos[1]'s parent name maps to FIELD_END, the keyman skill panel
            // is refreshed with KEYMAN_HENSEI data, or hidden if the keyman has no skill.
            PlayerIconDDManager.E_PLACE t_Place     =   PlayerIconDDManager.GetPlace( _gos[1].transform.parent.name );

            if( PlayerIconDDManager.E_PLACE.FIELD_END == t_Place && null != skill_ctrl ){
                // キーマンスキル
                if( UI_get_comm_datas.IsKeymanHasKeymanSkill() ){
                    if( null != go_skill ){ go_skill.SetActive(true); }
                    skill_ctrl.Init( UI_PDP_SkillPanelController.KIND.KEYMAN_HENSEI, UI_get_comm_datas.GetKeymanSkillName(), UI_get_comm_datas.GetKeymanSkillText(), UI_get_comm_datas.GetKeymanSkillLevel(), 99, UI_get_comm_datas.GetKeymanSkillIconId(), false, false, null, false, null );
                }else{
                    if( null != go_skill ){ go_skill.SetActive(false); }
                }
            }

            // Place values 0 to 10 are the field slots, whose parent names are the numbers 1 to
            // 11, so a parent named "3" resets priority index 2.
            PlayerIconDDManager.E_PLACE t_Place2    =   PlayerIconDDManager.GetPlace( _gos[0].transform.parent.name );
            // 1 ~ 11番目
            if( 0 <= (int)t_Place2 && 11 > (int)t_Place2 && null != field_man ){
                field_man.ReSetPriority( System.Convert.ToInt32( _gos[0].transform.parent.name )-1 );
            }
        }
    }

    //=========================================================
    // ■移動
    //=========================================================
    void OnMoveFieldPlayer( Hashtable _ht ){
        // A null table is ignored. Only an in_or_out value of "in" moves the player; any other or
        // missing value plays the Cancel sound.
        if( null != _ht ){
            // フィールドに表示
            if( _ht.ContainsKey( "in_or_out" ) && "in" == (_ht["in_or_out"] as string)  ){
                if( null != dd_man ){ dd_man.MoveFieldPlayer( _ht ); }
            }else{ SoundManager.Instance.PlaySE( SoundManager.SeId.Cancel ); }

            // Here the place comes from the object's own name, not its parent's; a name of "11"
            // resets priority index 10.
            if( _ht.ContainsKey( "game_object" ) ){ 
                GameObject go                   =   _ht["game_object"] as GameObject;
                PlayerIconDDManager.E_PLACE t_Place     =   PlayerIconDDManager.GetPlace( go.name );
                // 1 ~ 11番目
                if( 0 <= (int)t_Place && 11 > (int)t_Place && null != field_man ){
                    field_man.ReSetPriority( System.Convert.ToInt32(go.name)-1 );
                }
            }
        }
    }

    //=========================================================
    // ■ドラッグイン(オーバー)オブジェクト
    //=========================================================
    void OnDragOverObject( GameObject[] _gos ){
        // go_drag_over holds the last hovered icon. Effects are recomputed only when the hovered
        // icon's parent name differs from the previous one, so moving within one slot does not
        // repeat the work. With no previous icon t_name is empty, so the first hover normally
        // updates.
        string    t_name = string.Empty;
        if( (GameObject)null != _gos[0] ){
            if( (GameObject)null != go_drag_over ){
                t_name = go_drag_over.transform.parent.name;
            }
            if(  t_name != _gos[0].transform.parent.name ){
                PlayerIconDDManager.E_PLACE t_Place     =   PlayerIconDDManager.GetPlace( _gos[0].transform.parent.name );
                if( null != roll_man    ){  roll_man.SetDragOverEffect( t_Place ); }
                if( null != field_man   ){  field_man.SetDragOverEffect( t_Place ); }
                    // 1 ~ 11番目
                    if( 0 <= (int)t_Place && 11 > (int)t_Place && null != field_man ){
                        field_man.ReSetPriority( System.Convert.ToInt32( _gos[0].transform.parent.name )-1 );
                    }
                // t_Place 決定後
                go_drag_over = _gos[0];
            }
        }else{
            // A null first entry means nothing is hovered: both effects are cleared and
            // go_drag_over becomes null.
            if( null != roll_man    ){  roll_man.SetDragOverEffect( PlayerIconDDManager.E_PLACE.NONE ); }
            if( null != field_man   ){  field_man.SetDragOverEffect( PlayerIconDDManager.E_PLACE.NONE ); }
            go_drag_over = _gos[0];
        }
    }

    //=========================================================
    // ■ドラッグを解除
    //=========================================================
    void OnStopDragIcon(){
        // Same reset as hovering over nothing, used when the drag ends.
        if( null != roll_man    ){  roll_man.SetDragOverEffect( PlayerIconDDManager.E_PLACE.NONE ); }
        if( null != field_man   ){  field_man.SetDragOverEffect( PlayerIconDDManager.E_PLACE.NONE ); }
        go_drag_over = null;
    }

    // ================================================
    // ■ハードウエアバックボタンの可否
    // ================================================
    public      void     SetBackSequenceFlag( bool _enable ){
        // canReturnByHWButton comes from SeqBase; Start clears it for the tutorial and TutFinish
        // sets it back.
        canReturnByHWButton     =   _enable;
    }

    //スキル関連
    // スキルパネル(キーマンスキル)
    public      GameObject      go_skill        =   null;
    /// <summary>
    /// Receives the keyman skill list in Start. It is separate from skill_ctrl, which Awake
    /// resolves from go_skill.
    /// </summary>
    public      UI_PDP_SkillManager    skill    =   null;

    //============================================
    //ボタン動作関連
    public GameObject go_leftside_buttons = null;
    public GameObject go_grayout = null;
    public GameObject go_manager_profile_button = null;
    public GameObject go_study_abroad_button = null; // [SMR-3820]留学ボタン
    /// <summary>
    /// Tutorial-only copy of the left-side buttons, created in Tut1stComment and destroyed in
    /// TutFinish.
    /// </summary>
    private GameObject go_leftside_buttons_copy = null;
    private GameObject[] gos_leftside_button = null;
    /// <summary>
    /// Message ids passed to LdbMessage.GetMessage for the two tutorial steps.
    /// </summary>
    private const int tutorial_msg_01 = 182;
    private const int tutorial_msg_02 = 184;
    /// <summary>
    /// Local y that the secretary is moved to in both tutorial steps.
    /// </summary>
    private float secretary_pos_y = 250f;

    //============================================
    // ボタン押下処理
    private void TouchBackButton(){
        ChangeSequence( DEFAULT_BACK_SEQ, false, true );
    }

    // 管理人プロフィールボタン
    private void TouchManagerProfileButton(){
        // -1 is stored in TargetUserId before switching to the manager profile sequence.
        seq_manager_profile.TargetUserId    =   -1;
        ChangeSequence(  "ui_manager_profile", false, true );
    }

    // [SMR-3820]留学ボタン
    private void TouchStudyAbroadButton () {

		// The waiting popup opens before ChangeSequence. When the switch returns false it is
		// closed here; otherwise it is left open.
		GameObject wait_popup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20));	
		if(ChangeSequence("ui_study_abroad_top", false, true) == false) {
			if( wait_popup != null ) {wait_popup.GetComponent<ui_popup_waiting>().Close();}
		}
    }

    // チームプロフィールボタン
    private void TouchTeamProfileButton(){

        // Ignored while a sequence change is in progress, so the popup cannot open during a
        // transition.
        if( SequenceManager.Instance.IsChanging() ){ return; }

        GameObject go  =   SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_myteam_profile", new Vector3( 0.0f, 0.0f, -10.0f ), this );
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        // The popup is opened for the user's current deck, taken from LdbUser.Deck_id.
        go.GetComponent<ui_popup_team_profile>().Init( ui_popup_team_profile.Type.My, user.Deck_id, -1, true, null, null );
    }

    // 編成ボタン(gmへ)
    private void TouchHenseiButton(){
        var wait_popup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20));
        // The player icons root is hidden before the switch and shown again only if ChangeSequence
        // returns false.
        GameObject obj = GameObject.Find("UI Root (PlayerIcons)(Clone)");
        if (null != obj)
        {
            obj.SetActive(false);
        }
		if(ChangeSequence("ui_player_hensei", false, true) == false) {
			if( wait_popup != null ) {wait_popup.GetComponent<ui_popup_waiting>().Close();}
            if (null != obj){obj.SetActive(true);}
        }
    }

    // 育成ボタン(IKB)
    private void TouchIkuseiButton(){
		var wait_popup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20));
		// On success the new sequence's clone is found by name and told which view to show through
		// SendMessage. The kakusei, syuutoku and baikyaku buttons repeat this pattern.
		if(ChangeSequence("ui_IKB_ikusei", false, true)) {

			GameObject ikb = GameObject.Find("ui_IKB_ikusei(Clone)");
			ikb.SendMessage("ShowIkusei");

        } else {
			if( wait_popup != null ) {wait_popup.GetComponent<ui_popup_waiting>().Close();}
		}
	}

    // 覚醒ボタン(IKB)
    private void TouchKakuseiButton(){
		var wait_popup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20));
		if(ChangeSequence("ui_IKB_kakusei", false, true)) {

			GameObject ikb = GameObject.Find("ui_IKB_kakusei(Clone)");
			ikb.SendMessage("ShowKakusei");

		} else {
			if( wait_popup != null ) {wait_popup.GetComponent<ui_popup_waiting>().Close();}
		}
	}

    // 取得ボタン(IKB)
    private void TouchSyuutokuButton(){
		var wait_popup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20));
		if(ChangeSequence("ui_IKB_syuutoku", false, true)) {

			GameObject ikb = GameObject.Find("ui_IKB_syuutoku(Clone)");
			ikb.SendMessage("ShowSkillSyuutoku");

		} else {
			if( wait_popup != null ) {wait_popup.GetComponent<ui_popup_waiting>().Close();}
		}
	}

    // 売却ボタン(IKB)
    private void TouchBaikyakuButton(){
		var wait_popup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20));
        if (ChangeSequence("ui_IKB_baikyaku", false, true)) {

            GameObject ikb = GameObject.Find("ui_IKB_baikyaku(Clone)");
            ikb.SendMessage("ShowBaikyaku");

        } else {
			if( wait_popup != null ) {wait_popup.GetComponent<ui_popup_waiting>().Close();}
		}
	}

    // プレーヤーリストボタン(mypage)
    private void TouchPlayerIchiranButton(){
		var wait_popup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20));
		// Plain switch with the same close-on-failure handling as the other buttons.
		if(ChangeSequence("ui_hold_player_list", false, true) == false) {
			if( wait_popup != null ) {wait_popup.GetComponent<ui_popup_waiting>().Close();}
		}
	}
}
