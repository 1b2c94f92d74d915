/*
 * Drives the lounge player list screen. Awake hides the shared header and footer and adopts any
 * waiting popup already on screen. The init coroutine requests the lounge list, polls LdbMyPlayer
 * until it reports ready, builds and sorts PlayerSorter info, then initializes member_list and
 * header. WaitPopup closes the waiting popup once both report ready. Short taps toggle players in
 * a selection capped at 20. The move and sell actions send that selection through LdbMyPlayer,
 * poll its completion flags each frame, then rebuild the list the same way init does. Hardware
 * back and the return button both clear the lounge list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class seq_lounge_player_list : SeqBase
{
	public UI_HPL_HeaderManager		header;					// ヘッダーマネージャー
	public UI_HPL_MemberListManager	member_list;			// 選手リスト管理クラス
	
	/// <summary>
	/// Restored when the player detail popup closes, after being cleared while that popup is open.
	/// </summary>
	private const string DEFAULT_BACK_SEQ = "back";
	
	/// <summary>
	/// Held only for the waiting popup shown during the initial load. WaitPopup closes it and sets
	/// it to null, so later WaitPopup runs close nothing and the move and sell coroutines close
	/// their own local waiting popups.
	/// </summary>
	private ui_popup_waiting		pp_waiting = null;
	private LdbMyPlayer				ldb_my_player;

	/// <summary>
	/// Set true before each sale reward popup opens and reset by OnPopupFinish; SellPlayer waits on
	/// it so only one reward popup shows at a time.
	/// </summary>
	private bool isShowingPopup = false;

	/// <summary>
	/// Management id of the player whose detail popup is open; -1 means none.
	/// </summary>
	private long clicked_player_mng_id = -1;

	private void Awake()
	{
		// BackKey用にコールバックを登録
		back_sequence = DEFAULT_BACK_SEQ;
		// Hardware back runs OnFinish, giving it the same cleanup as the on-screen return button.
		on_back_button = OnFinish;

		// 共通項目非表示
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
		
		// Cached in Awake and shared by init, the move coroutines and the sell code.
		ldb_my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// パーティクルUIを完全削除する為に、popup_waiting出した後に、
		// キャッシュデータを削除する
		// そして待ち表示を出しなおす必要がある
		{
			// Unity names instantiated copies with a "(Clone)" suffix, so this finds a waiting
			// popup left open by the previous screen instead of opening a second one.
			GameObject wait_pop = GameObject.Find("ui_popup_waiting(Clone)");
			if (null != wait_pop)
			{
				pp_waiting = wait_pop.GetComponent<ui_popup_waiting>();
			}
		}
		
		// Runs in Awake, before init sorts the list in Start.
		ldb_my_player.ResetPlayerSelectSettingIkuseiMaterial();
		// 左下の成長表示を強制的にONへ
		PlayerIconSwitchInfoController.showSeson = true;
	}
	
	private void Start()
	{
		StartCoroutine(init());
	}

	
	private IEnumerator init()
	{
		// 待ち状態クリアされていなければ、新たに待ち状態を出しなおす
		if (null == pp_waiting)
		{
			// Only runs when Awake found no existing waiting popup.
			GameObject wait_pop = ui_popup_waiting.Open(new Vector3(0, 0, -20));
			if (null != wait_pop)
			{
				pp_waiting = wait_pop.GetComponent<ui_popup_waiting>();
			}
		}
		
		// The request is asynchronous; the loop below yields one frame at a time until
		// Is_update_lounge_list turns true.
		ldb_my_player.UpdateLoungeList();
		
		while (!ldb_my_player.Is_update_lounge_list)
		{
			yield return null;
		}
		
		// 選手一覧表示へ載せるアイコン、アイテム情報を作成する
		PlayerSorter.MakeInfo(new System.Collections.Generic.List<LdbMyPlayer.MyPlayer>(ldb_my_player.LoungePlayers));
		
		// 選手一覧表示へ載せるアイコン、アイテム情報をソートする
		PlayerSorter.SortInfo2();
		
		// member_list and header are initialized only after MakeInfo and SortInfo2 have produced
		// the sorted info.
		if (null != member_list)
		{
			member_list.Init(OnShortClickPLayerIcon);
		}
		
		if (null != header)
		{
			header.Init(this.gameObject);
		}
		
		StartCoroutine("WaitPopup");
	}
	
	
	/// <summary>
	/// Waits a fixed 0.7 s, then until member_list stops initializing, updates the header count and
	/// waits for the header to be ready. Only then does it close pp_waiting. Init, the selection
	/// settings decision and the move and sell coroutines all run it.
	/// </summary>
	private IEnumerator WaitPopup()
	{
		// どういう訳か、waiting popupは１フレームでは削除できない？
		yield return new WaitForSeconds(0.7f);
		
		while(member_list.is_initializing)
		{
			yield return null;
		}
		
		if (null != header)
		{
			header.SetPlayerCount();
		}

		while(!header.is_header_ready)
		{
			yield return null;
		}
		
		if (null != pp_waiting)
		{
			pp_waiting.Close();
			pp_waiting = null;
		}
	}
	
	
	/// <summary>
	/// Public entry that starts WaitSort, which yields one frame and then waits until member_list
	/// has finished initializing.
	/// </summary>
	public void StartWaitSort()
	{
		StartCoroutine("WaitSort");
	}
	
	
	private IEnumerator WaitSort()
	{
		yield return null;
		
		while(member_list.is_initializing)
		{
			yield return null;
		}
	}
	
	
	/// <summary>
	/// Return-button path: runs the same cleanup as hardware back, then returns to the previous
	/// sequence.
	/// </summary>
	private void OnFinishToBack()
	{
		// 終了時の処理
		OnFinish();
		
		SequenceManager.Instance.BackSequence();
	}
	
	
	/// <summary>
	/// Shared cleanup for both exit paths; clears the cached lounge list held by LdbMyPlayer.
	/// </summary>
	private void OnFinish()
	{
		// アクティブ値を戻す
		PlayerIconSwitchInfoController.showSeson = false;
		
		// リスト初期化
		ldb_my_player.LoungePlayerList.Clear();
	}
	
	#region	========================================== ボタンアクション ==========================================
	
	// 戻るボタン
	private void OnClickReturnBack()
	{
		// Taps during a sequence transition are ignored; the other click handlers use the same
		// guard.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		
		OnFinishToBack();
	}
	
	// 詳細ポップアップが閉じたら呼ばれる
	private void	OnClosedPlayerDetailPP()
	{
		// 左下の成長表示を強制的にONへ
		PlayerIconSwitchInfoController.showSeson = true;
		// Restores the back target that was emptied when the detail popup opened.
		back_sequence = DEFAULT_BACK_SEQ;

		// 対象のアイテムのロック状態を変更する
		if(0 < clicked_player_mng_id && null != member_list)
		{
			// お気に入りの状態を変更する
			member_list.SetFavoriteLock(clicked_player_mng_id);
		}
		
		// SetFavoriteLock above runs only for a positive id; resetting to -1 keeps a later close
		// from applying it again.
		clicked_player_mng_id = -1;
	}
	
	
	// 選手アイテムをクリックした際の処理
	private void OnShortClickPLayerIcon(long _player_id)
	{
		// Toggles one player in the selection.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		if(null != member_list)
		{
			// 選択中リストにあるかどうかチェック
			if (0 <= member_list.IsSelectedPlayer(_player_id))
			{
				// 選択中から外す
				member_list.RemoveSelectedPlayer(_player_id);
			}
			else
			{
				// The cap is 20. With 20 selected, tapping an unselected player does nothing, but
				// deselecting always works.
				if(20 > member_list.GetSelectedPlayers().Count)
				{
					// 選択中へ追加
					member_list.AddSelectedPlayer(_player_id);
				}
			}
			
			// 選択数をテキストパネルへ表示
			if (null != header)
			{
				// The header's action buttons are enabled only while at least one player is
				// selected; removing the last one disables them.
				header.OtherButtonsEnable(0 < member_list.GetSelectedPlayersCount());
			}
		}
	}
	
	// 選手アイテムをクリックした際の処理
	private void OnClickPLayerIcon(long _player_id)
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// 左下の成長表示を強制的にOFFへ
		PlayerIconSwitchInfoController.showSeson = false;

		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		// ------------------------------------------------------
		// 選手IDの取得
		int player_id = UI_get_comm_datas.GetMasterId(_player_id);

		// ミサンガか？
		PlayerMasterAsset player = PlayerMasterManager.Instance.Get(player_id);

		// Misanga cards open the skill detail popup. The Ex variant passes the management id and
		// opens only when the SKILL_01 value is positive; other misanga cards pass the master id
		// with the last flag true.
		if (ModelManager.IsMisanga(player))
		{
			// ExミサンガかExミサンガ専用カードか簡易版かを判断して、EX用:丸付きで表示
			if (ModelManager.IsExMisanga(player_id))
			{
				// 詳細の表示
				int value = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01, false));
				// A zero or negative skill value opens nothing.
				if (0 >= value) { return; }
				
				GameObject go =  SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0, 0, 0), this);
				seq_skill4_detail_popup popup = go.GetComponent<seq_skill4_detail_popup>();
				popup.Init(_player_id, -10f, false);
			}
			else
			{
				// 詳細の表示
				GameObject go =  SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail", new Vector3(0, 0, 0), this);
				seq_skill4_detail_popup popup = go.GetComponent<seq_skill4_detail_popup>();
				popup.Init(player_id, -10f, true);
			}
		}
		else
		{
			// The detail popup opens only when no detail popup is already open.
			if (seq_player_detail_popup.IsOpen == 0)
			{
				GameObject go =  SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, 0), this);
				if(null != go)
				{
					// Emptied so the back action does not leave this screen while the detail popup
					// is open; OnClosedPlayerDetailPP sets it back.
					back_sequence = string.Empty;

					seq_player_detail_popup popup = go.GetComponent<seq_player_detail_popup>();
					if(null != popup)
					{
						clicked_player_mng_id = _player_id;
						popup.Init(_player_id
						           , UI_PDP_ButtonsController.MODE.ONE_BUTTON
						           , seq_player_detail_popup.E_PLAYER_CATEGORY.MY
						           , -10f
						           , null, ""
						           , false
						           , -1
						           , -1
						           , -1);
	
						// The close callback is given by method name as a string, so renaming
						// OnClosedPlayerDetailPP breaks it without a compile error.
						popup.SetClosedMessageReceiver(this.gameObject, "OnClosedPlayerDetailPP");
					}
				}
			}
		}
	}
	
	
	// 選択ボタンをクリックした際の処理
	private void OnClickSelection()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		GameObject popup =  SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_selection_settings2", new Vector3(0, 0, -10), this);
		
		if (null != popup)
		{
			// 生成したポップアップの設定
			seq_player_selection_settings_popup com = popup.GetComponent<seq_player_selection_settings_popup>();
			
			if (null != com)
			{
				// Also given by method name, so OnDecideSelectionSettings must keep this exact
				// name.
				com.Init(gameObject, "OnDecideSelectionSettings", -10f, false);
			}
		}
	}
	
	
	// 選択ポップアップで確定時呼ばれる
	private void OnDecideSelectionSettings()
	{
		// ソート処理
		PlayerSorter.SortInfo2();
		
		// Re-sorts the existing info without rebuilding it, then lets member_list adjust the
		// current selection to the new settings.
		PlayerIconBase.ResetGametime();
		
		// プレイヤーリストのリセット
		if (null  != member_list)
		{
			// 選択していた選手は外すように考慮に入れる
			member_list.OnChangeSelection();
		}
		
		// 待ち時間を表示する
		StartCoroutine("WaitPopup");
		
		// Refreshes the header's settings display before deciding which selecting button to show.
		header.SetSelectionViewSetting();
		
		// 初期化状態でなければ、一枚ずらしのボタンを表示
		if (null != header)
		{
			// A non-default setting shows the selecting button; a default setting hides it.
			bool is_default = header.isDefault;
			
			if (!is_default)
			{
				header.ShowSelectingButton(true);
			}
			else
			{
				header.ShowSelectingButton(false);
			}
		}
	}
	
	// 移動させるボタンを押した時
	private void OnClickMoveToPlayerList()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		
		GameObject go = null;
		
		// 最低でも１人は選手を選択する必要がある
		if (1 > member_list.GetSelectedPlayersCount())
		{
			// Moving needs at least one selected player; otherwise the popup explains this and
			// nothing is sent.
			go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			ui_popup_message pp = go.GetComponent<ui_popup_message>();
			pp.SetMessage("\u3000移動させる選手を選択してください。");
			go.GetComponent<ResizePopup>().SizeToFit();
			return;
		}
		
		// やっと移動の開始
		// 移動先
		// どちらに移動して良いか選択させる
		bool is_stuff = false;
		
		// 選択したリストから選手を調査する
		LdbMyPlayer ldb_my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// Scans the selection for any coach, sponsor, manager, coach-for-manager or misanga card.
		foreach(long loop in member_list.GetSelectedPlayers())
		{
			// 選択中の選手情報を取得
			LdbMyPlayer.MyPlayer player = ldb_my_player.GetLoungePlayerByMngId(loop);
			
			// ポジションを調査する
			PlayerMasterAsset ppMasterData = PlayerMasterManager.Instance.Get(player.player_id);
			if (ppMasterData.position == (int)MstDefine.E_POSITION.COACH ||
				ppMasterData.position == (int)MstDefine.E_POSITION.SPONSOR ||
				ppMasterData.position == (int)MstDefine.E_POSITION.MANAGER ||
				ppMasterData.position == (int)MstDefine.E_POSITION.COACH_FOR_MANAGER ||
				ppMasterData.position == (int)MstDefine.E_POSITION.MISANGA)
				
			{
				is_stuff = true;
				// One match is enough to set the flag, so the scan stops there.
				break;
			}
		}
		
		go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_lounge_message", new Vector3(0, 0, -20), this);
		
		ui_popup_lounge_message ppMsg = go.GetComponent<ui_popup_lounge_message>();
		// The lounge message popup receives both destinations as callbacks and the staff flag;
		// whichever callback it invokes starts the matching move coroutine.
		ppMsg.Init(ui_popup_lounge_message.SceneType.Lounge
		           , new System.Action(MoveToPlayerList)
		           , new System.Action(MoveToStaffRoom)
		           , is_stuff
		           );
	}
	
	// スタッフルームへ移動する
	private void MoveToStaffRoom()
	{
		StartCoroutine(move_to_staffroom());
	}
	
	/// <summary>
	/// Sends the selected ids to the staff room and polls Is_move_lounge_player. A non-zero result
	/// means failure: it shows a warning chosen by code, waits for it to close and re-fetches the
	/// lounge list. Both paths then rebuild and sort the list, reset member_list, disable the
	/// header buttons and run WaitPopup. Only a successful move then shows a completion message.
	/// </summary>
	IEnumerator	move_to_staffroom()
	{
		GameObject		go_popup = null;
		
		// 移動中の待ちポップアップを表示する
		GameObject go = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		
		ui_popup_waiting wait_pop = go.GetComponent<ui_popup_waiting>();
		
		// スタッフルームへ移動する
		ldb_my_player.UpdateLoungeMove(member_list.GetSelectedPlayers().ToArray(),
		                               NwCmdLoungeMove.MOVE_TO.STAFF_ROOM,
		                               NwCmdLoungeMove.MOVE_FROM.LOUNGE,
		                               false);
		// 待つ
		while(!ldb_my_player.Is_move_lounge_player)
		{
			yield return null;
		}
		
		bool is_error = false;
		
		// Codes 1 and 2 have their own messages; any other non-zero code gets the generic one.
		if (ldb_my_player.lounge_move_result != 0)
		{
			// 異常時の場合
			// コダワリ無しで強引にBack処理
			wait_pop.Close();
			
			bool is_close_pp = false;
			
			go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			ui_popup_message popup = go_popup.GetComponent<ui_popup_message>();
			
			switch(ldb_my_player.lounge_move_result)
			{
				case 1:
					// 移動できない
					is_error = true;
					popup.SetTitle("警告！");
					popup.SetMessage("スタッフルームに移動できない\nコーチ/スポンサー/ミサンガがありました。");
					break;
				case 2:
					// 保持枠オーバー
					is_error = true;
					popup.SetTitle("警告！");
					popup.SetMessage("スタッフルーム枠が上限の為、\nスタッフルームにコーチ/スポンサー/ミサンガを\n移動できません。");
					break;
				default:
					is_error = true;
					popup.SetTitle("警告！");
					popup.SetMessage("スタッフルームに\nコーチ/スポンサー/ミサンガを\n移動できませんでした。");
					break;
			}
			
			// The delegate captures the local flag, which is what the loop below polls to know the
			// warning was dismissed.
			popup.onClose = delegate{	is_close_pp = true;	};		// 一つ目のボタンへ
			go_popup.GetComponent<ResizePopup>().SizeToFit();
			
			while(!is_close_pp)
			{
				yield return null;
			}
			
			// 移動中の待ちポップアップを再表示する
			go = ui_popup_waiting.Open(new Vector3(0, 0, -20));
			wait_pop = go.GetComponent<ui_popup_waiting>();
			
			// 出所のリストからを更新する
			ldb_my_player.UpdateLoungeList();
			
			while (!ldb_my_player.Is_update_lounge_list)
			{
				yield return null;
			}
		}
		
		// 選手一覧表示へ載せるアイコン、アイテム情報を作成する
		PlayerSorter.MakeInfo(new System.Collections.Generic.List<LdbMyPlayer.MyPlayer>(ldb_my_player.LoungePlayers));
		
		// 選手一覧表示へ載せるアイコン、アイテム情報をソートする
		PlayerSorter.SortInfo2();

		PlayerIconBase.ResetGametime();

		// プレイヤーリストのリセット
		if (null  != member_list)
		{
			member_list.ResetMemberList();
		}
		
		if (null != header)
		{
			// Header buttons stay off until a new tap selects someone.
			header.OtherButtonsEnable(false);
		}
		
		// 待ち時間を表示する
		yield return StartCoroutine("WaitPopup");
		
		// エラー時はそちらの表示を優先する
		if (!is_error)
		{
			// 移動成功時は 終了ポップアップを表示
			go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			ui_popup_message pp2 = go_popup.GetComponent<ui_popup_message>();
			pp2.SetMessage("選択したコーチ/スポンサー/ミサンガを\nスタッフルームへ移動しました。");
			go_popup.GetComponent<ResizePopup>().SizeToFit();
		}
		
		// 最後に待ち処理を終了
		wait_pop.Close();
		
		// Ends the coroutine one frame after the waiting popup is closed.
		yield return null;
	}
	
	private void MoveToPlayerList()
	{
		StartCoroutine(move_to_player_list());
	}
	
	/// <summary>
	/// Same flow as the staff room move, but the destination is the team. On failure it reloads the
	/// team list before the lounge list.
	/// </summary>
	IEnumerator	move_to_player_list()
	{
		GameObject		go_popup = null;
		
		// 移動中の待ちポップアップを表示する
		GameObject go = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		
		ui_popup_waiting wait_pop = go.GetComponent<ui_popup_waiting>();
		
		// やっと移動の開始
		// 移動先
		
		// 選択中の選手から移動
		ldb_my_player.UpdateLoungeMove(member_list.GetSelectedPlayers().ToArray(),
		                               NwCmdLoungeMove.MOVE_TO.TEAM,
		                               NwCmdLoungeMove.MOVE_FROM.LOUNGE,
		                               false);
		
		// 待つ
		while(!ldb_my_player.Is_move_lounge_player)
		{
			yield return null;
		}
		
		bool is_error = false;
		
		// Zero is the only success code; every other value takes the warning path.
		if (ldb_my_player.lounge_move_result != 0)
		{
			// 異常時の場合
			// コダワリ無しで強引にBack処理
			wait_pop.Close();
			
			bool is_close_pp = false;
			
			go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			ui_popup_message popup = go_popup.GetComponent<ui_popup_message>();
			
			switch(ldb_my_player.lounge_move_result)
			{
				case 1:
					// 移動できない
					is_error = true;
					popup.SetTitle("警告！");
					popup.SetMessage("選手一覧に移動できない選手/監督がありました。");
					break;
				case 2:
					// 保持枠オーバー
					is_error = true;
					popup.SetTitle("警告！");
					popup.SetMessage("選手保有枠が上限の為、\n選手一覧に選手を移動させることができません。");
					break;
				default:
					is_error = true;
					popup.SetTitle("警告！");
					popup.SetMessage("選手一覧に選手/監督を移動できませんでした。");
					break;
			}
			
			// Dismissing the warning sets the captured flag that ends the wait below.
			popup.onClose = delegate{	is_close_pp = true;	};		// 一つ目のボタンへ
			go_popup.GetComponent<ResizePopup>().SizeToFit();
			
			while(!is_close_pp)
			{
				yield return null;
			}
			
			// 移動中の待ちポップアップを再表示する
			go = ui_popup_waiting.Open(new Vector3(0, 0, -20));
			wait_pop = go.GetComponent<ui_popup_waiting>();
			
			// 移動先のリストを更新する
			ldb_my_player.ReloadMyTeamList();	// マイチームリストの取得
			
			// The team list is reloaded and awaited first, then the lounge list.
			while (!ldb_my_player.Is_reload_myteam_list)
			{
				yield return null;
			}
			
			// 出所のリストからを更新する
			ldb_my_player.UpdateLoungeList();
			
			while (!ldb_my_player.Is_update_lounge_list)
			{
				yield return null;
			}
		}
		
		// 選手一覧表示へ載せるアイコン、アイテム情報を作成する
		PlayerSorter.MakeInfo(new System.Collections.Generic.List<LdbMyPlayer.MyPlayer>(ldb_my_player.LoungePlayers));
		
		// 選手一覧表示へ載せるアイコン、アイテム情報をソートする
		PlayerSorter.SortInfo2();

		// Called after the info is rebuilt, in the same order the staff room move uses.
		PlayerIconBase.ResetGametime();

		// プレイヤーリストのリセット
		if (null  != member_list)
		{
			member_list.ResetMemberList();
		}
		
		if (null != header)
		{
			header.OtherButtonsEnable(false);
		}
		
		// 待ち時間を表示する
		yield return StartCoroutine("WaitPopup");
		
		// エラー時はそちらの表示を優先する
		if (!is_error)
		{
			// 移動成功時は 終了ポップアップを表示
			go_popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			ui_popup_message pp2 = go_popup.GetComponent<ui_popup_message>();
			pp2.SetMessage("選択した選手を選手一覧へ移動しました。");
			go_popup.GetComponent<ResizePopup>().SizeToFit();
		}
		
		// 最後に待ち処理を終了
		wait_pop.Close();
		
		yield return null;
	}
	
	// 売却する場合
	private void	OnClickSellPlayer()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}
		// Totals are computed before asking for confirmation.
		GameObject		go = null;
		
		// 選手が選択されているか
		if (1 > member_list.GetSelectedPlayersCount())
		{
			go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			ui_popup_message ppMsg = go.GetComponent<ui_popup_message>();
			ppMsg.SetMessage("売却する選手/監督を選択してください。");
			go.GetComponent<ResizePopup>().SizeToFit();
			return;
		}

		// 上限を考慮する
		bool is_high_rarelity = false;
		bool is_high_rarelity_and_locked = false;
		// Only entries with a positive player_id count toward the totals and flags.
		int get_num_coin = 0;
		int get_num_medal = 0;

		for(int loop = 0; loop < member_list.GetSelectedPlayersCount(); loop++)
		{
			// お気に入りかどうか
			LdbMyPlayer.MyPlayer player = ldb_my_player.GetLoungePlayerByMngId(member_list.GetSelectedPlayers()[loop]);
			
			if (0 < player.player_id)
			{
				// マスターデータの取得
				PlayerMasterAsset ppMasterData	= PlayerMasterManager.Instance.Get(player.player_id);
				
				// SAINT rarity or higher switches to the confirmation that also shows medals.
				if (ppMasterData.rarity >= (int)MstDefine.E_RARERITY.SAINT)
				{
					is_high_rarelity = true;
				}
				
				// Set for any locked player, whatever its rarity, and it blocks the whole sale.
				if (player.is_locked)
				{
					is_high_rarelity_and_locked = true;
				}
				
				get_num_coin += UI_get_comm_datas.GetPlayerSalePrice(player.player_id);
				get_num_medal += UI_get_comm_datas.GetPlayerSaleMedalPrice(player.player_id);
			}
		}

		// Balances are long, so the sums below are compared without overflowing. For example,
		// money of 4,294,967,000 plus 500 coins gives 4,294,967,500, which is above uint.MaxValue
		// (4,294,967,295), so the sale is refused. Medals are capped at int.MaxValue.
		long now_money = LDBManager.Instance.GetTable<LdbUser>().Money;
		long now_medal = LDBManager.Instance.GetTable<LdbUser>().Medal;

		// お気に入りが混ざっていると終了
		if(is_high_rarelity_and_locked)
		{
			go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			ui_popup_message pp = go.GetComponent<ui_popup_message>();
			pp.SetTitle("警告！");
			pp.SetMessage("お気に入りの選手/監督が選択されています。");
			go.GetComponent<ResizePopup>().SizeToFit();
			return;
		}
		// コイン上限を調査する
		else if (uint.MaxValue < (now_money + (long)get_num_coin) ||	// 現在のコイン数 + 獲得コイン数
					((long)int.MaxValue < (now_medal + (long)get_num_medal)))	// 現在のメダル数 + 獲得メダル数
		{
			// 上限を超えてしまう
			go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			ui_popup_message pp = go.GetComponent<ui_popup_message>();
			pp.SetTitle("警告！");
			pp.SetMessage("コイン/メダルの所持数上限以上になるので\n選択中の選手/監督を売却することは出来ません。");
			go.GetComponent<ResizePopup>().SizeToFit();
			return;
		}
		else if (is_high_rarelity)
		{
			// 確認ポップアップの表示
			go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, -20), this);
			ui_popup_message_yesno ppMsg = go.GetComponent<ui_popup_message_yesno>();
			ppMsg.SetTitle("確認", 0, 0, true);
			ppMsg.SetMessage(string.Format("[FF0000]★3[FFFFFF]以上の選手/監督が含まれています。\n\nまた[FF0000]★3[FFFFFF]以上の選手/監督は[FF0000]メダルを獲得[FFFFFF]出来ます。\n\nコーチ、スポンサー、監督用コーチ、ミサンガ\nは獲得することができません。\n\n本当に売却しますか?\n\n獲得コイン：{0}\n\n獲得メダル：{1}",
			                                 get_num_coin.ToString("d"), get_num_medal.ToString("d")));
			go.GetComponent<ResizePopup>().SizeToFit();
			// The yes and no handlers are called on this object by method name, so OnYesSellPlayer
			// and OnNoSellPlayer must keep these names.
			ppMsg.target = gameObject;
			ppMsg.yesFunctionName = "OnYesSellPlayer";
			ppMsg.noFunctionName = "OnNoSellPlayer";
		}
		else
		{
			// 確認ポップアップの表示
			go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, -20), this);
			ui_popup_message_yesno ppMsg = go.GetComponent<ui_popup_message_yesno>();
			ppMsg.SetTitle("確認", 0, 0, true);
			ppMsg.SetMessage(string.Format("選択した選手/監督を売却しますか？\n\n獲得コイン：{0}", get_num_coin.ToString("d")));
			go.GetComponent<ResizePopup>().SizeToFit();
			ppMsg.target = gameObject;
			ppMsg.yesFunctionName = "OnYesSellPlayer";
			ppMsg.noFunctionName = "OnNoSellPlayer";
		}
	}

	/// <summary>
	/// Declining leaves the selection unchanged.
	/// </summary>
	private void OnNoSellPlayer()
	{
		// NOボタンを押したら、特に無し
	}


	private void OnYesSellPlayer()
	{
		StartCoroutine(SellPlayer());
	}

	/// <summary>
	/// Opens a waiting popup and issues the sale, then rebuilds the list from LoungePlayers right
	/// after the request is issued and runs WaitPopup. It polls is_finish_sell_player only after
	/// that, and only then closes the waiting popup. It then shows each reward item reported by
	/// NwCmdSaleUpdate in turn.
	/// </summary>
	private IEnumerator SellPlayer()
	{
		{
			// 待ち表示の開始
			GameObject wait_pop = ui_popup_waiting.Open(new Vector3(0, 0, -20));
			ui_popup_waiting waiting_popup = wait_pop.GetComponent<ui_popup_waiting>();
			
			// 売却対象のコイン数
			int get_num_coin = 0;
			int get_num_medal = 0;
			
			// 集計結果を売却対象のコイン数へ
			for(int loop = 0; loop < member_list.GetSelectedPlayersCount(); loop++)
			{
				LdbMyPlayer.MyPlayer player = ldb_my_player.GetLoungePlayerByMngId(member_list.GetSelectedPlayers()[loop]);
				
				if (0 < player.player_id)
				{
					get_num_coin += UI_get_comm_datas.GetPlayerSalePrice(player.player_id);
					get_num_medal += UI_get_comm_datas.GetPlayerSaleMedalPrice(player.player_id);
				}
			}
			
			// 売却を開始する
			ldb_my_player.SellPlayers(member_list.GetSelectedPlayers().ToArray(), LdbMyPlayer.PLAYER_AT.LOUNGE);
			
			// 選手一覧表示へ載せるアイコン、アイテム情報を作成する
			PlayerSorter.MakeInfo(new System.Collections.Generic.List<LdbMyPlayer.MyPlayer>(ldb_my_player.LoungePlayers));
			
			// 選手一覧表示へ載せるアイコン、アイテム情報をソートする
			PlayerSorter.SortInfo2();

			PlayerIconBase.ResetGametime();

			// プレイヤーリストのリセット
			if (null  != member_list)
			{
				member_list.ResetMemberList();
			}
			
			if (null != header)
			{
				header.OtherButtonsEnable(false);
			}
			
			// 待ち時間を表示する
			yield return StartCoroutine("WaitPopup");
			
			// 売却が終了するまで待つ
			while(!ldb_my_player.is_finish_sell_player)
			{
				yield return null;
			}

			// 待ち表示の終了
			waiting_popup.Close();
		}

		// 売却で獲得したアイテムを表示する
		NwCmdSaleUpdate sale = NetworkManager.Instance.GetCmd<NwCmdSaleUpdate>();
		// A null get_items shows no reward popups.
		if (null != sale.get_items)
		{
			foreach (LdbUser.ITEM_DATA item in sale.get_items)
			{
				// ポップアップ表示中はtrue
				isShowingPopup = true;

				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_item_count", new Vector3(0, 0, -10), this);
				popup.GetComponent<ui_popup_item_count>().Init (item.type, item.param, item.num);
				// Closing the popup calls OnPopupFinish, which releases the loop below so the next
				// item can be shown.
				popup.GetComponent<OneButtonPopup>().onClose = OnPopupFinish;
				while(isShowingPopup)
				{
					yield return null;
				}
			}
		}

		yield return null;
	}
	
	// ポップアップ終了検知
	void OnPopupFinish()
	{
		isShowingPopup = false;
	}

	/// <summary>
	/// 戻るボタンの有効、無効切り替え
	/// </summary>
	public void SetBackSequenceFlag(bool _enable)
	{
		// Toggled by the tutorial components so hardware back is off while a guide runs.
		canReturnByHWButton = _enable;
	}

	#endregion
}
