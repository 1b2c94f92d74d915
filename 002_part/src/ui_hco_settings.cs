/*
 * Drives the head-coach settings screen: Start builds a contents prefab for the current head
 * coach, and the touch handlers change sequence or open popups. The static is_finishing flag
 * blocks a second navigation or popup while one is pending. It is cleared in Awake and OnDestroy,
 * after a failed sequence change, and when the player detail popup returns BACK. Clearing the
 * coach edits the local deck, then syncs it in a coroutine behind a waiting popup. Deleting an
 * inherited team color chains the detail popup, two confirmations, a server request and a polling
 * coroutine, with delete_tc_index carrying the slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ui_hco_settings : SeqBase
{
	public GameObject	go_banners_root	= null;
	public hco_settings_info_manager	info_manager	= null;

	public HcoSkillAndTeamColorContents	skill_and_tc_ctrl	= null;
	public GameObject	go_label_nothing	= null;

	private ui_popup_waiting	pp_waiting			= null;

	private ui_popup_team_color_detail	pp_team_color_detail	= null;
	/// <summary>
	/// 1-based team color slot taken from the open detail popup, -1 when none; only 1 to 3 is sent
	/// for deletion.
	/// </summary>
	private int			delete_tc_index			= -1;
	/// <summary>
	/// Reset before each request and set by the LdbMyPlayer callback; WaitDeleteTc polls it.
	/// </summary>
	private bool		is_finish_skill_delete	= false;	// スキル削除通信完了フラグ
	private GameObject	connectingPopup			= null;		// コネクティングポップアップ

	private static ui_hco_settings instance = null;
	/// <summary>
	/// Static, so it is shared by every user of Instance and outlives this object; Awake and
	/// OnDestroy both reset it.
	/// </summary>
	private static bool		is_finishing	= false;

	public static ui_hco_settings	Instance	{ get { return instance; } }
	public static bool				IsFinishing	{ get { return is_finishing; } }

	// Use this for initialization
	void Awake()
	{
		// The latest screen to wake becomes Instance, and a leftover waiting popup is closed by
		// its clone name.
		instance = this;
		is_finishing = false;

		back_sequence = string.Empty;
		on_back_button = TouchBackButton;
		canReturnByHWButton = true;


		if( SequenceManager.Instance != null )
		{
			SequenceManager.Instance.HideHeader();
			SequenceManager.Instance.HideFooter();
		}

		GameObject waitingPopup = GameObject.Find( "ui_popup_waiting(Clone)" );
		if( null != waitingPopup )
		{
			waitingPopup.GetComponent< ui_popup_waiting >().Close();
		}
	}

	void OnDestroy()
	{
		is_finishing = false;

		if( null != pp_waiting )
		{
			pp_waiting.Close();
			pp_waiting = null;
		}
	}

	// Use this for initialization
	void Start ()
	{

		UpdateScreenUI();
		return;
	}

	// 画面更新 
	void UpdateScreenUI()
	{
		long hco_mng_id = hco_select_TeamPanel.GetCurrentHcoManageId();
		info_manager.UpdateScreenUI( hco_mng_id );

		// Each call discards the previous contents and instantiates the prefab again, so it can be
		// rerun after a clear or a deletion.
		UI_PDP_Utils.DeleteChildren( go_banners_root, false );

		GameObject go_sub_base = ( GameObject )NGUITools.AddChild( go_banners_root, Resources.Load( "Prefabs/UI_Parts/HcoSettings/HcoSkillAndTeamColorContents" )as GameObject );
		if( null != go_sub_base )
		{
			skill_and_tc_ctrl	= go_sub_base.GetComponent< HcoSkillAndTeamColorContents >();
		}

		if( null != skill_and_tc_ctrl )
		{
			// Contents appear only for a positive id with at least one skill or team color;
			// otherwise the nothing label is shown instead.
			if( 0 < hco_mng_id && ( 0 < hco_select_TeamPanel.GetHcoSkillIds( hco_mng_id ).Count
			 || 0 < hco_select_TeamPanel.GetHcoTeamColorIds( hco_mng_id ).Count )
			)
			{
				skill_and_tc_ctrl.Init( hco_mng_id, hco_settings_banner_controller.TITLE.A, true, OnClickDetail, true );
			}
			else
			{
				skill_and_tc_ctrl.gameObject.SetActive( false );
				go_label_nothing.SetActive( true );
			}
		}

	}

	//戻るボタンを押した時の動作
	void TouchBackButton()
	{
		if( is_finishing )
		{
			return;
		}
		is_finishing = true;

        // The flag is set before the change and dropped if ChangeSequence fails, so the button
        // works again.
        if (!this.ChangeSequence("ui_player_hensei", false, false)) is_finishing = false;
	}

	void TouchFormationButton()
	{
		if( is_finishing )
		{
			return;
		}
		is_finishing = true;

		// ユニット編成の解放を監視
		if( !this.ChangeSequence("ui_formation_select", false, true) ) is_finishing = false;
	}

	// プレイヤーアイコンのベースを押した時
	public void TouchPlayerIconBase()
	{
		if( is_finishing )
		{
			return;
		}
		is_finishing = true;

		if( !this.ChangeSequence("ui_hco_select", false, true) ) is_finishing = false;
	}

	// プレイヤーアイコンを押した時の動作
	public void TouchPlayerIcon( Int64 _mng_id )
	{
		if( is_finishing )
		{
			return;
		}
		is_finishing = true;

		// is_finishing stays set while the detail popup is open; OnDecidePlayerDetail releases it.
		GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_player_detail", new Vector3(0f,0f,0f), this );
		if( null != go_popup )
		{
			seq_player_detail_popup playerdetailpopup = go_popup.GetComponent<seq_player_detail_popup>();
			if( null != playerdetailpopup )
			{
				UI_PDP_ButtonsController.MODE mode = UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_SYUUTOKU;
				playerdetailpopup.Init( _mng_id, mode, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -10 );
				playerdetailpopup.player_detail_result = OnDecidePlayerDetail;
                // Deleting a team color from the player popup rebuilds this screen's contents.
                playerdetailpopup.on_delete_team_color = UpdateScreenUI;
			}
		}
	}


	public void OnDecidePlayerDetail( UI_PDP_ButtonsController.RESULT _result, Int64 _player_manage_id )
	{
		is_finishing = false;
		// Only BACK unlocks the screen; any other result leaves is_finishing true.
		if( _result != UI_PDP_ButtonsController.RESULT.BACK )
		{
			is_finishing = true;
		}
		return;
	}


	// クリアボタンを押した時の動作
	void TouchClearButton()
	{
		if( is_finishing )
		{
			return;
		}

		Int64 hco_mng_id = hco_select_TeamPanel.GetCurrentHcoManageId();
		// The confirmation opens only for a positive head-coach id when CheckDeckCost(-1, true,
		// this) returns false; its Yes button calls TouchClearYesButton by name on this object.
		if( 0 < hco_mng_id && !hco_select_TeamPanel.CheckDeckCost( -1, true, this ) )
		{
			GameObject popupYesNo	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, -20),this);
			
			popupYesNo.GetComponent<ui_popup_message_yesno>().SetMessage("監督の設定を初期状態に戻します");
			popupYesNo.GetComponent<YesNoButtonPopup>().target = base.gameObject;
			popupYesNo.GetComponent<YesNoButtonPopup>().yesFunctionName = "TouchClearYesButton";
			popupYesNo.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	// クリア確認
	void TouchClearYesButton()
	{
		// Deckに登録
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		int deck_id = lu.Deck_id;
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
		for( int ii=0; ii < ld.decks.Length; ii++ )
		{
			// Only the first deck matching the user's Deck_id is changed; with no match the deck
			// is left as is but still sent.
			if( deck_id == ld.decks[ii].deck_id )
			{
				// 念のため先に変更しておく
				ld.decks[ii].headcoach_mng_id = -1;
				break;
			}
		}

		// The screen is rebuilt right away, without waiting for the network update to finish.
		StartCoroutine( UpdateNetworkDeck() );
		UpdateScreenUI();
	}

	// Deck情報の更新
	IEnumerator UpdateNetworkDeck()
	{	
		// A waiting popup left by an earlier run is closed before a new one opens 5 units in front
		// of the screen.
		if( null != pp_waiting )
		{
			pp_waiting.Close();
			pp_waiting = null;
		}

		GameObject go = ui_popup_waiting.Open( new Vector3(0f, 0f, this.transform.localPosition.z - 5f) );
		if( null != go )
		{
			pp_waiting = go.GetComponent<ui_popup_waiting>();
		}

		LDBManager.Instance.GetTable<LdbDeck>().UpdateNetworkDeck();

		// Polls once per frame, with no timeout, until the deck table reports the update done.
		while( !LDBManager.Instance.GetTable<LdbDeck>().is_finish_update_deck )
		{
			yield return null;
		}
		if( null != pp_waiting )
		{
			pp_waiting.Close();
			pp_waiting = null;
		}
	}

	/// 詳細ボタンがタップされた
	private void OnClickDetail( UI_PDP_SkillPanelController.KIND _kind, int _id )
	{
		if( is_finishing )
		{
			return;
		}

		// Coach skills open the skill popup by id; team skills and inherited colors look the id up
		// in the head coach's team_color array.
		if( _kind == UI_PDP_SkillPanelController.KIND.COACH_SKILL )
		{
			GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_headcoach_skill", new Vector3(0f,0f,this.transform.localPosition.z - 10f), this );
			if( null != go_popup )
			{
				ui_popup_headcoach_skill	pp = go_popup.GetComponent< ui_popup_headcoach_skill >();
				if( null != pp )
				{
					pp.Init( _id );
				}
			}
		}
		else if( _kind == UI_PDP_SkillPanelController.KIND.TEAM_SKILL
		|| _kind == UI_PDP_SkillPanelController.KIND.TEAM_INHERITANCE )
		{
			GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_team_color_detail", new Vector3(0f,0f,this.transform.localPosition.z - 10f), this );
			if( null != go_popup )
			{
				pp_team_color_detail = go_popup.GetComponent< ui_popup_team_color_detail >();
				if( null != pp_team_color_detail )
				{
					Int64 hco_mng_id = hco_select_TeamPanel.GetCurrentHcoManageId();

					LdbMyPlayer lmp	= LDBManager.Instance.GetTable< LdbMyPlayer >();
					LdbMyPlayer.MyPlayer mp	= lmp.GetPlayerByMngId( hco_mng_id );
					for( int index = 0; index < mp.team_color.Length; ++index )
					{
						if( _id == mp.team_color[ index ].id )
						{
							delete_tc_index = ( index + 1 );	// 1 から数えるので 
							// Type 3 marks the color as inherited; closing the popup resets the
							// slot to -1 through OnCloseTcDetail.
							pp_team_color_detail.Init( mp.team_color[ index ], true, 3 == mp.team_color[ index ].type, this.gameObject );	// TYPE_INHERITANCE
							pp_team_color_detail.SetStartCloseCallBack(()=>{ OnCloseTcDetail(); });
							break;
						}
					}
				}
			}
		}
	}

	/// スキル削除ボタンがタップされた
	private void OnClickDeleteSkill( UI_PDP_SkillPanelController.KIND _kind )
	{
		// Only inherited team colors can be deleted, and only while the detail popup is open; the
		// first confirmation's Yes calls OnConfirmDeleteTc_1st by name.
		if( _kind == UI_PDP_SkillPanelController.KIND.TEAM_INHERITANCE )
		{
			if( null != pp_team_color_detail )
			{
				GameObject go_popup_confirm = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_confirm", new Vector3(0,0, pp_team_color_detail.transform.localPosition.z - 20f),this );
				ui_popup_confirm popup = go_popup_confirm.GetComponent<ui_popup_confirm>();
				popup.message.text = "習得したチームカラーを\n削除します。\nよろしいですか？";
				go_popup_confirm.GetComponent<YesNoButtonPopup>().target = this.gameObject;
				go_popup_confirm.GetComponent<YesNoButtonPopup>().yesFunctionName = "OnConfirmDeleteTc_1st";

				go_popup_confirm.GetComponent<ResizePopup>().SizeToFit();
			}
		}
	}

	private void OnConfirmDeleteTc_1st()
	{
		// The second confirmation opens at the same depth, 20 in front of the detail popup, and
		// its Yes leads to OnConfirmDeleteTc_2nd.
		GameObject go_popup_confirm = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_confirm", new Vector3(0,0, pp_team_color_detail.transform.localPosition.z - 20f),this );
		ui_popup_confirm popup2 = go_popup_confirm.GetComponent<ui_popup_confirm>();
		popup2.message.text = "削除したチームカラーは\n元に戻せません。\n本当に削除しますか？";
		go_popup_confirm.GetComponent<YesNoButtonPopup>().target = this.gameObject;
		go_popup_confirm.GetComponent<YesNoButtonPopup>().yesFunctionName = "OnConfirmDeleteTc_2nd";

		go_popup_confirm.GetComponent<ResizePopup>().SizeToFit();
	}

	private void OnConfirmDeleteTc_2nd()
	{
		// A slot outside 1 to 3, such as -1 after the detail popup closed, sends nothing.
		if( 1 <= delete_tc_index && 3 >= delete_tc_index )
		{
			LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
			// The callback and the cleared flag are set before the request starts, so WaitDeleteTc
			// waits for this request's finish.
			lmp.onSkillDeleteFinish = OnFinishSkillDelete;
			is_finish_skill_delete = false;

			Int64 hco_mng_id = hco_select_TeamPanel.GetCurrentHcoManageId();
			lmp.StartSkillDelete( hco_mng_id, delete_tc_index );

			// コネクティングポップアップがあれば削除しておく
			if( null != connectingPopup )
			{
				connectingPopup.GetComponent< SeqPopup >().Close();
				connectingPopup = null;
			}
			// コネクティングポップアップ発動
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, pp_team_color_detail.transform.localPosition.z - 20f), this);
			// The coroutine is started by its name string, so that string must match the method
			// name.
			StartCoroutine( "WaitDeleteTc" );
		}
	}

	private void OnFinishSkillDelete()
	{
		is_finish_skill_delete = true;	//@ 削除完了
	}

	private IEnumerator WaitDeleteTc()
	{
		while( !is_finish_skill_delete )
		{
			yield return ( null );
		}

		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// A non-zero error code keeps the detail popup open and shows a failure message; zero
		// rebuilds the screen and shows a success message whose button closes the detail popup.
		if( 0 != lmp.Skill_delete_res_error )
		{
			if( null != connectingPopup )
			{
				connectingPopup.GetComponent< SeqPopup >().Close();
				connectingPopup = null;
			}

			GameObject go_message = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3(0,0, pp_team_color_detail.transform.localPosition.z - 20f),this );
			ui_popup_message popup = go_message.GetComponent<ui_popup_message>();
			popup.message.text = "チームカラーが削除できませんでした。";
			popup.SetTitle( "削除失敗" );
			go_message.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			UpdateScreenUI();

			if( null != connectingPopup )
			{
				connectingPopup.GetComponent< SeqPopup >().Close();
				connectingPopup = null;
			}

			GameObject go_message = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3(0,0, pp_team_color_detail.transform.localPosition.z - 20f),this );
			ui_popup_message popup = go_message.GetComponent<ui_popup_message>();
			popup.message.text = "習得チームカラーを削除しました。";
			popup.onTouchButton = OnFinishDeleteTc;
			go_message.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	private void OnCloseTcDetail()
	{
		delete_tc_index = -1;
	}

	private void OnFinishDeleteTc()
	{
		// Runs when the success message is dismissed: clears the slot and closes the detail popup.
		delete_tc_index = -1;

		if( null != pp_team_color_detail )
		{
			pp_team_color_detail.Close();
			pp_team_color_detail = null;
		}
	}

	/// <summary>
	/// Toggles whether the hardware back button may return from this screen.
	/// </summary>
	public void SetBackSequenceFlag(bool _enable) { this.canReturnByHWButton = _enable; }
}
