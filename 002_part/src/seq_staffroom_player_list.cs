/*
 * Drives the staff-room list screen. Awake hides the header and footer, caches LdbMyPlayer and
 * reuses any waiting popup already open. Start runs init, which requests the staff-room list,
 * sorts it with PlayerSorter, then sets up member_list and header; WaitPopup closes loading once
 * both report ready. Icon taps toggle a selection capped at 20. Footer handlers open the selection
 * settings, move the selection to the lounge or team, or sell it; each coroutine polls LdbMyPlayer
 * flags, then rebuilds the list and reruns WaitPopup. back_sequence is cleared while the player
 * detail popup is open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
// @brief   スタッフルーム選手一覧シーケンス.
//-----------------------------------------------------------------------------
public class seq_staffroom_player_list : SeqBase
{
	//-----------------------------------------------------------------------------
	// 定数.
	//-----------------------------------------------------------------------------
	private const string DEFAULT_BACK_SEQ = "back";

	// UIパーツ
	public UI_HPL_HeaderManager header;
	/// <summary>
	/// Both UI parts are assigned in the Inspector; init and several handlers check them for null
	/// before use.
	/// </summary>
	public UI_HPL_MemberListManager member_list;

	//ローディングインスタンス
	private ui_popup_waiting pp_waiting;

	//DB参照用
	private LdbMyPlayer ldb_my_player = null;

	//-----------------------------------------------------------------------------
	// 変数.
	//-----------------------------------------------------------------------------
	private bool isShowingPopup;
	/// <summary>
	/// Management id of the player whose detail popup was opened; -1 means none, and
	/// OnClosedPlayerDetailPP consumes the id and resets it.
	/// </summary>
	long clicked_player_mng_id = -1;
	//-----------------------------------------------------------------------------
	// @brief   初期化.
	//-----------------------------------------------------------------------------
	void Awake()
	{
		// back_sequence is set back to this value whenever the detail popup closes; OnFinish is
		// registered as the back handler, the same cleanup that OnFinishToBack runs.
		back_sequence = DEFAULT_BACK_SEQ;
		on_back_button = OnFinish;
		
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();

		// Cached once here; every later handler uses this table for the lists, moves and sales.
		this.ldb_my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// A waiting popup left open by the previous screen is reused, so init opens a new one only
		// when none is found.
		GameObject pp_temp = GameObject.Find( "ui_popup_waiting(Clone)" );
		if( null != pp_temp )
		{
			this.pp_waiting = pp_temp.GetComponent< ui_popup_waiting >();
		}

		//育成中・応援中のバッジを表示しないので念のためリセット
		ldb_my_player.ResetPlayerSelectSettingIkuseiMaterial();
		
		//メニュー等のアイコン右上のスイッチ情報表示設定
        PlayerIconSwitchInfoController.showSeson = true;
	}

	//-----------------------------------------------------------------------------
	// @brief	カスタマイズSP-112　
	//-----------------------------------------------------------------------------
	void Start()
	{
		// init is a coroutine because it has to wait frames for the staff-room list request.
		StartCoroutine(init());
	}
	
	//-----------------------------------------------------------------------------
	// @brief   初期化.
	//-----------------------------------------------------------------------------
	IEnumerator init()
	{
		//ローディング開始
		if( null == this.pp_waiting )
		{
			// Opened at z -20; if Open returns null the screen still loads, just with no loading
			// popup to close.
			GameObject go_waiting = ui_popup_waiting.Open( new Vector3( 0.0f, 0.0f, -20.0f ) );
			if( null != go_waiting )
			{
				this.pp_waiting = go_waiting.GetComponent<ui_popup_waiting>();
			}
		}

		// Starts the staff-room list request; the loop polls its completion flag once per frame
		// and has no timeout.
		this.ldb_my_player.UpdateStaffroomList();
		while( this.ldb_my_player.Is_update_staffroom_list == false )
		{
			yield return null;
		}
		
		//情報作成
		PlayerSorter.MakeInfo( new List<LdbMyPlayer.MyPlayer>( this.ldb_my_player.StaffroomPlayers) );
		// SortInfo2 must follow MakeInfo, which gets a new list holding the StaffroomPlayers
		// entries; both run before member_list.Init.
		PlayerSorter.SortInfo2();
		
		//プレイヤーリスト初期化
		if ( null != this.member_list )
		{
			// Icon taps are routed to OnShortClickPLayerIcon, which toggles the selection.
			this.member_list.Init( OnShortClickPLayerIcon );
		}
		
		//ヘッダー処理
		if ( null != this.header )
		{
			// The header is given this sequence's GameObject.
			this.header.Init( gameObject );
		}
		
		//ローディング待ち
		StartCoroutine( "WaitPopup" );
	}
	
	//-----------------------------------------------------------------------------
	// @brief   プレイヤーリスト待ち
	//-----------------------------------------------------------------------------
	IEnumerator WaitPopup()
	{
		// Fixed 0.7 s delay before readiness is checked, so the loading popup stays up for at
		// least that long.
		yield return new WaitForSeconds( 0.7f );

		// Waits until the member list reports it has finished initializing.
		while( this.member_list.is_initializing )
		{
			yield return null;
		}
		
		//ヘッダー
		if (null != this.header)
		{
			// The count is set only after the list has finished initializing.
			this.header.SetPlayerCount();//人数表示設定
		}
		
		// Second wait: the header must also report ready before loading ends.
		while ( !header.is_header_ready )
		{
			yield return null;
		}
		
		// ローディング終了
		if ( null != this.pp_waiting )
		{
			// Nulling the field makes later WaitPopup runs leave loading popups alone; the move
			// and sell coroutines close their own.
			this.pp_waiting.Close();
			this.pp_waiting = null;
		}
	}
	
	//-----------------------------------------------------------------------------
	// @brief   外部から呼ばれるソート処理
	//-----------------------------------------------------------------------------
	public void StartWaitSort()
	{
		// Public entry point for other objects; it only starts WaitSort by name.
		StartCoroutine( "WaitSort" );
	}
	
	//=============================================================================
	// 
	// IEnumerator
	// 
	//=============================================================================
	//-----------------------------------------------------------------------------
	// @brief   ソート待ち ・・・　将来変更可能性が　ある
	//-----------------------------------------------------------------------------
	IEnumerator WaitSort()
	{
		// One frame is yielded before is_initializing is polled; once it clears, nothing else
		// runs.
		yield return null;
		while( this.member_list.is_initializing )
		{
			yield return null;
		}
	}
	
	//=============================================================================
	// 
	// 戻るボタン
	// 
	//=============================================================================
	//-----------------------------------------------------------------------------
	// @brief   戻る.
	//-----------------------------------------------------------------------------
	void OnFinishToBack()
	{
		// Cleanup runs before BackSequence so the switch flag and the list are reset before the
		// sequence change starts.
		OnFinish();

		SequenceManager.Instance.BackSequence();
	}

	//-----------------------------------------------------------------------------
	// @brief   終了.
	//-----------------------------------------------------------------------------
	void OnFinish()
	{
		// switchの設定を戻す
        PlayerIconSwitchInfoController.showSeson = false;
		
		// Empties the StaffroomPlayerList held by the shared LdbMyPlayer table.
		this.ldb_my_player.StaffroomPlayerList.Clear();
	}

	//-----------------------------------------------------------------------------
	// @brief   戻るボタンを押したとき
	//-----------------------------------------------------------------------------
	void OnClickReturnBack()
	{
		//3/17　画面遷移中に、他のボタンを押さないようにする
		if ( SequenceManager.Instance.IsChanging() == true )
		{
			// Input is ignored while SequenceManager is changing sequences; each OnClick handler
			// repeats this guard.
			return ;
		}
		
		OnFinishToBack();
	}
	
	//-----------------------------------------------------------------------------
	// @brief   選手詳細終了
	//-----------------------------------------------------------------------------
	void OnClosedPlayerDetailPP()
	{
		// The season switch display was turned off when the detail popup opened; this turns it
		// back on.
		PlayerIconSwitchInfoController.showSeson = true;
		// OnClickPLayerIcon clears back_sequence while the popup is open; this restores
		// DEFAULT_BACK_SEQ.
		back_sequence = DEFAULT_BACK_SEQ;	//再設定

		// Only a positive id refreshes that player's favorite lock in the list; resetting the id
		// to -1 afterwards makes a later close with no new open do nothing.
		if( 0 < clicked_player_mng_id && null != member_list )
		{
			member_list.SetFavoriteLock( clicked_player_mng_id );
		}
		clicked_player_mng_id = -1;
	}
	
	//=============================================================================
	// 
	// リスト関係
	// 
	//=============================================================================
	//-----------------------------------------------------------------------------
	// @brief   プレイヤーアイコン１回押し
	//-----------------------------------------------------------------------------
	void OnShortClickPLayerIcon( long _player_id)
	{
		//3/17　画面遷移中に、他のボタンを押さないようにする
		if ( SequenceManager.Instance.IsChanging() == true )
		{
			return ;
		}
		// The OK sound plays even when the tap adds nothing because the 20-player cap has been
		// reached.
		SoundManager.Instance.PlaySE( SoundManager.SeId.Ok);
		
		//なかったら追加。あったら削除。
		if ( null != member_list)
		{
			// IsSelectedPlayer returns a non-negative value for a selected id, so a second tap on
			// the same icon deselects it.
			if ( 0 <= member_list.IsSelectedPlayer( _player_id ) )
			{
				member_list.RemoveSelectedPlayer( _player_id );
			}
			else 
			{
				//個数の上限は２０(iOS版より)
				if ( member_list.GetSelectedPlayers().Count < 20)
				{
					// Adds only while fewer than 20 are selected; for example, with 20 already
					// selected a new id is not added.
					member_list.AddSelectedPlayer( _player_id );
				}
			}
			if (null != header)
			{
				// The header's other buttons are enabled only while at least one player is
				// selected.
				header.OtherButtonsEnable( 0 < member_list.GetSelectedPlayersCount() );
			}
		}
	}
	
	
	//-----------------------------------------------------------------------------
	// @brief   プレイヤーアイコンを押したとき
	//-----------------------------------------------------------------------------
	void OnClickPLayerIcon( long _player_id)
	{
		//3/17　画面遷移中に、他のボタンを押さないようにする
		if ( SequenceManager.Instance.IsChanging() == true )
		{
			return ;
		}
        // The season switch display is turned off here and back on in OnClosedPlayerDetailPP.
        PlayerIconSwitchInfoController.showSeson = false;
		//3/17　画面遷移中に、他のボタンを押さないようにする
		if ( SequenceManager.Instance.IsChanging() == true )
		{
			return ;
		}
		
		//ミサンガだったらセレクトで大きく表示する処理
		int player_id = UI_get_comm_datas.GetMasterId( _player_id );
		PlayerMasterAsset master_player = PlayerMasterManager.Instance.Get( player_id );
		
		// Misanga entries open the skill4 detail popup instead of the player detail popup.
		if ( ModelManager.IsMisanga( master_player) )
		{
			if ( ModelManager.IsExMisanga( player_id) )
			{
				//0が入っていたら以下の処理に入らない
				int _skill01 = System.Convert.ToInt32( UI_get_comm_datas.get_my_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01, false ));
				// An Ex misanga whose SKILL_01 value is zero or less opens no popup.
				if ( 0 >= _skill01 )
				{
					return;
				}
				GameObject selectPP = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_skill4_detail", new Vector3 (0, 0, 0), this);
				seq_skill4_detail_popup skill4PP = selectPP.GetComponent<seq_skill4_detail_popup> ();
				// For an Ex misanga, Init gets the management id with false; the other branch
				// passes the master id with true.
				skill4PP.Init ( _player_id, -10, false);
			}
			else
			{
				GameObject selectPP = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_skill4_detail", new Vector3 (0, 0, 0), this);
				seq_skill4_detail_popup skill4PP = selectPP.GetComponent<seq_skill4_detail_popup> ();
				skill4PP.Init ( player_id, -10, true);
			}
		}
		else
		{
			// Opened only when seq_player_detail_popup.IsOpen is 0, so a second tap does not open
			// a second detail popup.
			if ( 0 == seq_player_detail_popup.IsOpen )
			{
				GameObject selectPP = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_player_detail", new Vector3( 0.0f, 0.0f, 0.0f ), this );
				if ( null != selectPP )
				{
					// Emptied while the popup is open; OnClosedPlayerDetailPP restores it.
					back_sequence = string.Empty;

					seq_player_detail_popup selectPPComp = selectPP.GetComponent< seq_player_detail_popup >();
					if ( null != selectPPComp )
					{
						// Recorded only once the component is found, so OnClosedPlayerDetailPP
						// refreshes this player's lock.
						clicked_player_mng_id = _player_id;

						// Opens in ONE_BUTTON mode for one of the user's own players (MY category)
						// at z -10.
						selectPPComp.Init( _player_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -10f, null, string.Empty, false, -1, -1, -1 );
						// The popup calls OnClosedPlayerDetailPP on this GameObject by name when
						// it closes.
						selectPPComp.SetClosedMessageReceiver( gameObject, "OnClosedPlayerDetailPP" );
					}
				}
			}	
		}
	}

	
	//=============================================================================
	// 
	// footerボタンの押された時の処理
	// 
	//=============================================================================

	//-----------------------------------------------------------------------------
	// @brief   右フooターボタン　「選択」
	//-----------------------------------------------------------------------------
	void OnClickSelection()
	{
		//3/17　画面遷移中に、他のボタンを押さないようにする
		if ( SequenceManager.Instance.IsChanging() == true )
		{
			return ;
		}

		// 次へ
		GameObject selectPP = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_player_selection_settings2", new Vector3( 0.0f, 0.0f, -10.0f ), this );
		if ( null != selectPP )
		{
			seq_player_selection_settings_popup selectPPComp = selectPP.GetComponent< seq_player_selection_settings_popup >();
			if( null != selectPPComp )
			{
				// The popup reports a decision by calling OnDecideSelectionSettings on this
				// GameObject.
				selectPPComp.Init( gameObject, "OnDecideSelectionSettings", -10.0f, false);
			}
		}		
	}
	//-----------------------------------------------------------------------------
	// @brief   右フooターボタン　「選択」で閉じられた時の受け取りメソッド
	//-----------------------------------------------------------------------------
	void OnDecideSelectionSettings()
	{
		//ソート
		PlayerSorter.SortInfo2();
		//選手情報無いとき用
		PlayerIconBase.ResetGametime();
		
		//リソース読み込み
		if ( null != this.member_list )
		{
			//NWからの処理が無く、情報の読み直しだけだから、resetではなく
			//Initでやる。
			member_list.OnChangeSelection();
		}
		
		//ローディング待ち
		StartCoroutine( "WaitPopup" );
		
		//ヘッダー
		header.SetSelectionViewSetting();
		if ( null != this.header )
		{
			// isDefault false means a non-default setting is active, so the selecting indicator is
			// shown; true hides it.
			bool decide = header.isDefault;
			if ( false == decide)
			{
				header.ShowSelectingButton( true );//”選択中”表示をオン
			}
			else
			{
				header.ShowSelectingButton( false );//選択中”表示をオフ
			}
		}
		
		return ;
	}
	
	//-----------------------------------------------------------------------------
	// @brief   右フooターボタン　「ラウンジに選手移動」
	//-----------------------------------------------------------------------------
	void OnClickMoveToPlayerList()
	{
		//3/17　画面遷移中に、他のボタンを押さないようにする
		if ( SequenceManager.Instance.IsChanging() == true )
		{
			return ;
		}

		GameObject pp_object = null; // ポップアップUI
		ui_popup_message pp_msg = null; //キャスト

		//選択していないとき
		if ( member_list.GetSelectedPlayersCount() < 1)
		{
			// With nothing selected, a message asks for a selection and the move dialog is not
			// opened.
			pp_object = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0.0f, 0.0f, -20.0f), this);
			pp_msg = pp_object.GetComponent< ui_popup_message >();
			pp_msg.SetMessage ("移動させるコーチ/スポンサー/ミサンガを\n選択してください。");
			pp_object.GetComponent< ResizePopup >().SizeToFit();
			return;
		}
		
		pp_object = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_lounge_message", new Vector3( 0.0f, 0.0f, -20.0f ), this );
		ui_popup_lounge_message messagePopup = pp_object.GetComponent<ui_popup_lounge_message> (); 
		// MoveToPlayerList and MoveToLounge are passed to the lounge dialog as its callbacks.
		messagePopup.Init ( ui_popup_lounge_message.SceneType.StaffRoom, MoveToPlayerList, MoveToLounge, false);
		
		
	}
	
	//-----------------------------------------------------------------------------
	// @brief   ラウンジに移動する
	//-----------------------------------------------------------------------------
	void MoveToLounge()
	{
		//コインの計算はしない
		StartCoroutine( MoveToLoungePlayer() );
	}

	/// <summary>
	/// Moves the selected members from the staff room to the lounge. It sends the request and waits
	/// for it; on a nonzero result it shows an error popup and reloads the staff-room list. It then
	/// rebuilds the list and reports success.
	/// </summary>
	IEnumerator MoveToLoungePlayer()
	{
		//ロード開始
		GameObject go_popup = null;
		// This waiting popup is closed on the error path and reopened after the error popup; the
		// final Close acts on whichever one is open.
		GameObject go = ui_popup_waiting.Open( new Vector3( 0.0f, 0.0f, -20.0f ) );
		ui_popup_waiting wait_pp = go.GetComponent< ui_popup_waiting >();

		//NW通信
		ldb_my_player.UpdateLoungeMove( member_list.GetSelectedPlayers().ToArray(), NwCmdLoungeMove.MOVE_TO.LOUNGE, NwCmdLoungeMove.MOVE_FROM.STAFF_ROOM, false);//スタッフルームからラウンジへ移動

		// Polls the move-finished flag each frame; there is no timeout here.
		while( false == ldb_my_player.Is_move_lounge_player )
		{
			yield return null;
		}

		//2012_12_05エラーがあったかどうか
		bool is_error = false;
		//戻り値で設定を変える
		if ( ldb_my_player.lounge_move_result != 0 )
		{
			//ロード終了
			wait_pp.Close();
			// Captured by the onClose delegate below; the loop waits on it.
			bool is_close_pp = false;//ポップアップを閉じたかどうか
			
			go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f ), this );
			ui_popup_message pp = go_popup.GetComponent< ui_popup_message >();
				
			// 1 and 2 are the two named failure codes and any other nonzero value gets the generic
			// message; every nonzero code sets is_error.
			switch( ldb_my_player.lounge_move_result )
			{
			case 1:
				//選手に移動不能スキルがあった
				is_error = true;
				pp.SetTitle( "警告！" );
				pp.SetMessage( "ラウンジに移動できない\nコーチ/スポンサー/ミサンガがありました。" );
				break;
			case 2:
				//ラウンジが上限
				is_error = true;
				pp.SetTitle( "警告！" );
				pp.SetMessage( "ラウンジ枠が上限の為、\nラウンジにコーチ/スポンサー/ミサンガを\n移動できません。" );
				break;
			default:
				is_error = true;
				//そのた不明なエラー
				pp.SetTitle( "警告！" );
				pp.SetMessage( "ラウンジにコーチ/スポンサー/ミサンガを\n移動できませんでした。" );
				break;
			}
			pp.onClose = delegate(){ is_close_pp = true;};//閉じたらフラグを建てる
			go_popup.GetComponent< ResizePopup >().SizeToFit();
			//ポップアップを閉じたかどうか
			while( false == is_close_pp )
			{
				yield return null;
			}

			//ロード開始

			go = ui_popup_waiting.Open( new Vector3( 0.0f, 0.0f, -20.0f ) );
			// A new waiting popup covers the staff-room reload, and wait_pp now points at it for
			// the final Close.
			wait_pp = go.GetComponent< ui_popup_waiting >();

			//NW通信リロードも
			ldb_my_player.UpdateStaffroomList();
			// Only the failure path fetches the staff-room list again; on success the rebuild
			// reads StaffroomPlayers as LdbMyPlayer holds it after the move.
			while( ldb_my_player.Is_update_staffroom_list == false )
			{
				yield return null;
			}

		}
		
		//
		//
		//再構築
		PlayerSorter.MakeInfo( new List<LdbMyPlayer.MyPlayer>( ldb_my_player.StaffroomPlayers) );
		// The rebuild runs on both the success and the failure path.
		PlayerSorter.SortInfo2();
		//選手情報無いとき用
		PlayerIconBase.ResetGametime();
		
		//リソース読み込み
		if ( null != this.member_list )
		{
			// Unlike the selection-settings path, which calls OnChangeSelection, a move rebuilds
			// the list through ResetMemberList.
			this.member_list.ResetMemberList();
		}
		
		//ヘッダー
		if ( null != this.header )
		{
			// Matches the state OnShortClickPLayerIcon sets when the selection count is zero.
			this.header.OtherButtonsEnable( false );
		}
		
		//ローディング待ち
		yield return StartCoroutine( "WaitPopup" );
		
		// 成功したか？メッセージ
		if ( is_error == false )
		{
			// The success message appears only after WaitPopup has completed and only when no
			// error code came back.
			go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f ), this );
			ui_popup_message pp_msg = go_popup.GetComponent< ui_popup_message >();
			pp_msg.SetMessage( "選択したコーチ/スポンサー/ミサンガを\nラウンジへ移動しました。" );
			go_popup.GetComponent< ResizePopup >().SizeToFit();
		}
		//ロード終了
		wait_pp.Close();
		
		yield return null;
	}
	
	//-----------------------------------------------------------------------------
	// @brief   選手一覧に移動する
	//-----------------------------------------------------------------------------
	void MoveToPlayerList()
	{
		StartCoroutine( MoveToPlayerListPlayer() );
	}
	/// <summary>
	/// Same flow as MoveToLoungePlayer but with the team as destination; on failure the team list
	/// is reloaded before the staff-room list.
	/// </summary>
	IEnumerator MoveToPlayerListPlayer()
	{
		//ロード開始
		GameObject go_popup = null;
		GameObject go = ui_popup_waiting.Open( new Vector3( 0.0f, 0.0f, -20.0f ) );
		ui_popup_waiting wait_pp = go.GetComponent< ui_popup_waiting >();
		
		//NW通信
		ldb_my_player.UpdateLoungeMove( member_list.GetSelectedPlayers().ToArray(), NwCmdLoungeMove.MOVE_TO.TEAM, NwCmdLoungeMove.MOVE_FROM.STAFF_ROOM, false);//スタッフルームからチームへ移動

		// Reuses the lounge-move flag and result; the MOVE_TO value selects the team as
		// destination.
		while( false == ldb_my_player.Is_move_lounge_player )
		{
			yield return null;
		}
		
		//2012_12_05エラーがあったかどうか
		bool is_error = false;
		//戻り値で設定を変える
		if ( ldb_my_player.lounge_move_result != 0 )
		{
			//ロード終了
			wait_pp.Close();
			bool is_close_pp = false;//ポップアップを閉じたかどうか
			
			go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f ), this );
			ui_popup_message pp = go_popup.GetComponent< ui_popup_message >();
			// Same result codes as the lounge move, with messages that name the player list as
			// destination.
			switch( ldb_my_player.lounge_move_result )
			{
			case 1:
				//選手に移動不能スキルがあった
				is_error = true;
				pp.SetTitle( "警告！" );
				pp.SetMessage( "選手一覧に移動できない\nコーチ/スポンサー/ミサンガ\nがありました。" );
				break;
			case 2:
				//ラウンジが上限
				is_error = true;
				pp.SetTitle( "警告！" );
				pp.SetMessage( "選手保有枠が上限の為、\n選手一覧にコーチ/スポンサー/ミサンガを\n移動させることができません。" );
				break;
			default:
				is_error = true;
				//そのた不明なエラー
				pp.SetTitle( "警告！" );
				pp.SetMessage( "選手一覧にコーチ/スポンサー/ミサンガを\n移動できませんでした。" );
				break;
			}
			pp.onClose = delegate(){ is_close_pp = true;};//閉じたらフラグを建てる
			go_popup.GetComponent< ResizePopup >().SizeToFit();
			//ポップアップを閉じたかどうか
			while( false == is_close_pp )
			{
				yield return null;
			}
			
			//ロード開始
			go = ui_popup_waiting.Open( new Vector3( 0.0f, 0.0f, -20.0f ) );
			wait_pp = go.GetComponent< ui_popup_waiting >();
			
			//NW通信リロードも
			ldb_my_player.ReloadMyTeamList();
			// The team list is reloaded first, then the staff-room list, and each is waited on in
			// turn.
			while( ldb_my_player.Is_reload_myteam_list == false )
			{
				yield return null;
			}
			
			//NW通信リロードも
			ldb_my_player.UpdateStaffroomList();
			while( ldb_my_player.Is_update_staffroom_list == false )
			{
				yield return null;
			}
		}
		
		//
		//
		//再構築
		PlayerSorter.MakeInfo( new List<LdbMyPlayer.MyPlayer>( ldb_my_player.StaffroomPlayers) );
		// The rebuild reads StaffroomPlayers only; the team list data is not used on this screen.
		PlayerSorter.SortInfo2();
		//選手情報無いとき用
		PlayerIconBase.ResetGametime();
		
		//リソース読み込み
		if ( null != this.member_list )
		{
			this.member_list.ResetMemberList();
		}
		
		//ヘッダー
		if ( null != this.header )
		{
			this.header.OtherButtonsEnable( false );
		}
		
		//ローディング待ち
		yield return StartCoroutine( "WaitPopup" );
		
		// 成功したか？メッセージ
		if ( is_error == false )
		{
			// Success message only when no error code was returned.
			go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f ), this );
			ui_popup_message pp_msg = go_popup.GetComponent< ui_popup_message >();
			pp_msg.SetMessage( "選択したコーチ/スポンサー/ミサンガを\n選手一覧へ移動しました。" );
			go_popup.GetComponent< ResizePopup >().SizeToFit();
		}
		
		//ロード終了
		wait_pp.Close();
		
		yield return null;
	}
	

	//-----------------------------------------------------------------------------
	// @brief   退団・売却
	//-----------------------------------------------------------------------------
	void OnClickSellPlayer()
	{
		//3/17　画面遷移中に、他のボタンを押さないようにする
		if ( SequenceManager.Instance.IsChanging() == true )
		{
			return ;
		}
		
		GameObject pp_object = null; // ポップアップUI
		ui_popup_message pp_msg = null; //キャスト
		
		
		//選択していないとき
		if ( member_list.GetSelectedPlayersCount() < 1)
		{
			// With nothing selected, the handler prompts and returns before any price is summed.
			pp_object = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0.0f, 0.0f, -20.0f), this);
			pp_msg = pp_object.GetComponent< ui_popup_message >();
			pp_msg.SetMessage ("売却する選手/監督を選択してください。");
			pp_object.GetComponent< ResizePopup >().SizeToFit();
			return;
		}
		
		//試合中の選手は売却不能、通常の売却と同じ
		
		//星３以上の選手がいたら、確認でやる。
		bool flag_3 = false;
		//お気に入りが含まれていたら、お気に入り解除してといって出来ない
		bool flag_favorite = false;
		
		// Coin and medal totals are summed as int across the selection.
		int total_sell_coin = 0;//最大値は、1000万くらい　２０人１万５０００　２０万
		int total_sell_medal = 0;//最大値は、15000くらい
		// Entries whose lookup gives a player_id of 0 or less are skipped and add neither flags
		// nor price.
		for ( int i = 0; i < member_list.GetSelectedPlayersCount(); i++)
		{
			//形状等を得る
			LdbMyPlayer.MyPlayer one_player_info = ldb_my_player.GetStaffroomPlayerByMngId( member_list.GetSelectedPlayers()[i]);
			//空だったら飛ばす
			if ( 0 < one_player_info.player_id)
			{
				//star3以上は3重以上
				PlayerMasterAsset master_player = PlayerMasterManager.Instance.Get(one_player_info.player_id);
				// Any rarity of 3 or more switches to the stronger confirmation, which also shows
				// medals.
				if (3 <= master_player.rarity ){
					flag_3 = true;
				}
				//お気に入りは✓
				if ( one_player_info.is_locked )
				{
					// Any locked (favorite) entry blocks the sale below.
					flag_favorite = true;
				}
				
				//コインを足していく
				total_sell_coin += UI_get_comm_datas.GetPlayerSalePrice( one_player_info.player_id );
				total_sell_medal += UI_get_comm_datas.GetPlayerSaleMedalPrice( one_player_info.player_id );
			}
		}
		//売却するのでコインとメダルの上限確認
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
		// Balances are long, so the int totals are widened before the limit check.
		long now_my_coin = ldb_user.Money;
		long now_my_medal = ldb_user.Medal;
		
		// The favorite check comes first, so a locked entry blocks the sale even if a limit would
		// also be exceeded.
		if ( true == flag_favorite)
		{
			//ロックされた選手がいるよ
			pp_object = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0.0f, 0.0f, -20.0f), this);
			ui_popup_message pp = pp_object.GetComponent< ui_popup_message > ();
			pp.SetTitle ("警告！");
			pp.SetMessage ("お気に入りの選手/監督が選択されています。");
			pp_object.GetComponent< ResizePopup >().SizeToFit();
			return;
			
		}
		
		//合わせて上限越えてたら「それ以上コインかメダルをもてないので売却できません」と出す。
		if ( now_my_coin + total_sell_coin > uint.MaxValue //コインの上限: 4294967295
		    || now_my_medal + total_sell_medal > int.MaxValue )//メダルの上限: 2147483647
		{
			// Example: 4,294,900,000 coins plus 100,000 from the sale gives 4,295,000,000, which
			// is above uint.MaxValue, so the sale is refused; medals are checked against
			// int.MaxValue.
			pp_object = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0.0f, 0.0f, -20.0f), this);
			ui_popup_message pp = pp_object.GetComponent< ui_popup_message > ();
			pp.SetTitle ("警告！");
			pp.SetMessage ("コイン/メダルの所持数上限以上になるので\n選択中の選手/監督を売却することは出来ません。");
			pp_object.GetComponent< ResizePopup >().SizeToFit();
			return;
		}
		

		//星3があったら、確認
		if ( true == flag_3)
		{
			// The rarity-3 confirmation lists both the coin total and the medal total.
			pp_object = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message_yesno", new Vector3 (0.0f, 0.0f, -20.0f), this);
			ui_popup_message_yesno pp = pp_object.GetComponent<ui_popup_message_yesno> ();
			pp.SetTitle ("確認");
			pp.SetMessage (string.Format("[FF0000]★3[FFFFFF]以上の選手/監督が含まれています。\n\nまた[FF0000]★3[FFFFFF]以上の選手/監督は[FF0000]メダルを獲得[FFFFFF]出来ます。\n\nコーチ、スポンサー、監督用コーチ、ミサンガ\nは獲得することができません。\n\n本当に売却しますか?\n\n獲得コイン：{0}\n\n獲得メダル：{1}", total_sell_coin.ToString ("d"),total_sell_medal.ToString ("d")));
			pp_object.GetComponent< ResizePopup >().SizeToFit();
			// Yes and No are routed back to this GameObject by method name.
			pp.target = gameObject;
			pp.yesFunctionName = "OnYesSellPlayer";
			pp.noFunctionName = "OnNoSellPlayer";
		} 
		else
		{
			// The plain confirmation shows only the coin total.
			pp_object = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message_yesno", new Vector3 (0.0f, 0.0f, -20.0f), this);
			ui_popup_message_yesno pp = pp_object.GetComponent<ui_popup_message_yesno> ();
			pp.SetTitle ("確認");
			pp.SetMessage (string.Format( "選択した選手/監督を売却しますか？\n\n獲得コイン：{0}" , total_sell_coin.ToString ("d")));  
			pp_object.GetComponent< ResizePopup >().SizeToFit();
			pp.target = gameObject;
			pp.yesFunctionName = "OnYesSellPlayer";
			pp.noFunctionName = "OnNoSellPlayer";
		}
	}
	/// <summary>
	/// Cancelling does nothing; the selection stays as it was.
	/// </summary>
	void OnNoSellPlayer()
	{
		return;
	}
	void OnYesSellPlayer()
	{
		// The sale runs as a coroutine so it can wait for loading and completion.
		StartCoroutine( SellPlayer() ); 
	}
	/// <summary>
	/// Sells the selected members. It sends the request and rebuilds the list without waiting for
	/// the result. It then waits for WaitPopup and for is_finish_sell_player, and finally shows
	/// each over-limit item popup one at a time.
	/// </summary>
	IEnumerator SellPlayer()
	{ 
		//ロード開始
		GameObject go = ui_popup_waiting.Open( new Vector3( 0.0f, 0.0f, -20.0f ) );
		ui_popup_waiting wait_pp = go.GetComponent< ui_popup_waiting >();
		
		int sell_coin = 0;
		int sell_medal = 0;
		for ( int i = 0; i < member_list.GetSelectedPlayersCount(); i++)
		{
			//形状等を得る
			LdbMyPlayer.MyPlayer one_player_info = ldb_my_player.GetStaffroomPlayerByMngId( member_list.GetSelectedPlayers()[i]);
			//空だったら飛ばす
			if ( 0 < one_player_info.player_id)
			{
				//ミサンガでもおｋ
				sell_coin += UI_get_comm_datas.GetPlayerSalePrice( one_player_info.player_id );
				sell_medal += UI_get_comm_datas.GetPlayerSaleMedalPrice( one_player_info.player_id );
			}
		}

		//サーバへ送信
		ldb_my_player.SellPlayers( member_list.GetSelectedPlayers().ToArray( ), LdbMyPlayer.PLAYER_AT.STAFF_ROOM );

		//情報作成
		PlayerSorter.MakeInfo( new List<LdbMyPlayer.MyPlayer>( this.ldb_my_player.StaffroomPlayers) );
		// MakeInfo runs right after SellPlayers is sent and reads StaffroomPlayers before
		// is_finish_sell_player is checked.
		PlayerSorter.SortInfo2();
		//選手情報無いとき用
		PlayerIconBase.ResetGametime();
		
		//リソース読み込み
		if ( null != this.member_list )
		{
			this.member_list.ResetMemberList();
		}
		
		//ヘッダー
		if ( null != this.header )
		{
			this.header.OtherButtonsEnable( false );
		}	
		
		//ローディング待ち
		yield return StartCoroutine( "WaitPopup" );
		// 売却完了待ち
		while( ldb_my_player.is_finish_sell_player == false )
		{
			// The waiting popup closes only after both WaitPopup and the sale flag have finished.
			yield return null;
		}

		// ロード終了
		wait_pp.Close();
		
	
		
		// 保有上限を超えたアイテムがあればポップアップで表示
        NwCmdSaleUpdate sale = NetworkManager.Instance.GetCmd<NwCmdSaleUpdate>();
        // get_items is read from the sale command after completion; when it is null, no item
        // popups appear.
        if( sale.get_items != null )
        {
			foreach( LdbUser.ITEM_DATA item in sale.get_items )
			{				
				// Set before the popup opens so the loop below waits; onClose or OnPopupFinish
				// clears it and releases the next item.
				isShowingPopup = true;
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_count", new Vector3(0f, 0f, -10f), this);	
				// Each item's type, param and num fill one popup.
				popup.GetComponent<ui_popup_item_count>().Init(item.type, item.param, item.num);
				popup.GetComponent<OneButtonPopup>().onClose = delegate()
				{
					isShowingPopup = false;
				};
				while( isShowingPopup == true )
				{
					yield return null;
				}
			}
		}

		yield return null;

	}
	void OnPopupFinish()
	{
		// A second way to clear the flag that SellPlayer waits on.
		isShowingPopup = false;	
	}
	//=============================================================================
	// その他
	//=============================================================================
	//-----------------------------------------------------------------------------
	// @brief 戻るボタン有効化フラグ設定
	//-----------------------------------------------------------------------------
	public void SetBackSequenceFlag( bool _enable )
	{
		// Lets other objects switch canReturnByHWButton, a SeqBase field.
		canReturnByHWButton = _enable;
	}
}
