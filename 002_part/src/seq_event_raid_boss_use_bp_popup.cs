/*
 * Confirms battle points (BP) before attacking a raid boss and decides where to go next. Init
 * stores the boss id and the top sequence, then fills the header with the current BP (fixed at 3
 * in debug mode) and the friend banners. The normal and full attack buttons start
 * CheckNextSequence with a cost of 1 or 3. It refreshes raid status and then event raid data
 * behind a connecting popup, waits for both, and branches on event end, boss state and rental
 * players. The back button and the close paths refresh the top sequence before closing.
 */
using UnityEngine;
using System.Collections;

public class seq_event_raid_boss_use_bp_popup : SeqPopup
{
	public UI_ERBUBP_FriendBannerController banner_ctrl;
	public UI_ERBUBP_HeaderManager			header_man;

	/// <summary>
	/// Optional top sequence, refreshed when this popup closes or reports a boss result.
	/// </summary>
	private EventRaidBossTop seq_top;
	private int raid_boss_id = -1;
	private GameObject connectingPopup;

	/// <summary>
	/// Written by the update callbacks and polled by CheckNextSequence; both are reset at the start
	/// of every check.
	/// </summary>
	private bool is_comm_error;
	private bool is_comm_done;

	void Awake()
	{
		// The hardware back button is enabled and routed to OnClickClose.
		this.canReturnByHWButton = true;
		back_sequence = string.Empty;

		this.on_back_button = OnClickClose;
	}

	void OnDestroy()
	{	
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

		// Stopping by name works because the coroutine is always started with its string name.
		StopCoroutine("CheckNextSequence");

		base.OnDestroy();
	}


	public void Init( int _raid_boss_id, EventRaidBossTop _seq_top )
	{
		int use_bp_cnt = 0;

		raid_boss_id = _raid_boss_id;
		seq_top = _seq_top;
		
		LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();
		
		// DEBUG 使用ＢＰは３に固定
		if( EventRaidBossTop.RAID_BOSS_DEBUG == false )
		{
			use_bp_cnt = ler.GetCurrentBp();
		}
		else
		{
			use_bp_cnt = 3;
		}
			
		if( null != banner_ctrl )
		{
			banner_ctrl.Init(raid_boss_id, base.gameObject);
		}
		if( null != header_man )
		{
			header_man.Init( use_bp_cnt, ler.full_power_attack_rate );
		}
	}

	/// <summary>
	/// 通常攻撃ボタン押下処理
	/// </summary>
	private void OnClickNormalAttack()
	{
		if( is_closing ) return;
		
		// Started by name so OnDestroy can stop it; a normal attack costs 1 BP.
		StartCoroutine("CheckNextSequence", 1);
	}

	/// <summary>
	/// フル装備攻撃ボタン押下処理
	/// </summary>
	private void OnClickFullAttack()
	{
		if( is_closing ) return;

		// A full attack costs 3 BP.
		StartCoroutine("CheckNextSequence", 3);
	}

	IEnumerator CheckNextSequence( int _use_bp )
	{
		// The back button stays disabled while the check runs.
		canReturnByHWButton = false;

		LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		
		is_comm_error = false;
		is_comm_done = false;
		
		connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0f, 0f, -20f), this);
		
		// Two requests run in a chain. This callback starts the event raid update, and
		// is_comm_done becomes true only after that update or after the first error.
		ler.onUpdateRaidStatusFinish = OnFinishedUpdateRaidStatus;

		ler.UpdateRaidStatus( 3 );
		
		while( !is_comm_done ) yield return null;


		// The status is read after both refreshes, so it reflects the latest server data.
		LdbEventRaid.RaidStatus	game_rid	= ler.GetRaidStatus( raid_boss_id );

		if( connectingPopup != null )
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		
		// ----------------------------------------
		// イベント終了チェック --------------------
		if( le.IsEventFinished( LdbEvent.Event_Type.Raid ) == true )
		{
			// イベント終了時刻を過ぎている
			GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			
			go.GetComponent<ui_popup_message>().message.text = "残念ながら\nイベント終了時刻を過ぎています。" + "\n\n" + "ホーム画面へ戻ります。";
			go.GetComponent<ui_popup_message>().SetTitle("イベント終了", false, 0);
			go.GetComponent<OneButtonPopup>().onTouchButton = onCloseWarningPopupAtEventFinish;
			go.GetComponent<ResizePopup>().SizeToFit();
		}
		else if( (is_comm_error == false)&&
				 (game_rid.raid_boss_id != -1)&&
				 (game_rid.status == (int)LdbEventRaid.RAID_BOSS_STATE.WIN) )
		{
			// 力尽きた
			if( null != seq_top )
			{
				seq_top.RenewalInformation();
			}
			
			GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			
			go.GetComponent<ui_popup_message>().message.text = "フレンドが既にライバルクラブを\n撃破していました。" + "\n\n" + "イベントTOPへ戻ります。";
			go.GetComponent<ui_popup_message>().SetTitle("フレンドが撃破", false, 0);
			go.GetComponent<OneButtonPopup>().onTouchButton = onCloseWarningPopup;
			go.GetComponent<ResizePopup>().SizeToFit();
		}
		else if( ((is_comm_error == false)&&
				  (game_rid.raid_boss_id == -1))||
				 (game_rid.status == (int)LdbEventRaid.RAID_BOSS_STATE.LOSE) )
		{
			// 退散した
			if( null != seq_top )
			{
				seq_top.RenewalInformation();
			}
			
			GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", new Vector3(0f, 0f, -20f), this);
			
			go.GetComponent<ui_popup_message>().message.text = "残念ながらライバルクラブが\n退散してしまいました…" + "\n\n" + "イベントTOPへ戻ります。";
			go.GetComponent<ui_popup_message>().SetTitle("ライバルクラブ退散", false, 0);
			go.GetComponent<OneButtonPopup>().onTouchButton = onCloseWarningPopup;
			go.GetComponent<ResizePopup>().SizeToFit();
		}
		else if( (is_comm_error == false)&&
				 (game_rid.raid_boss_id != -1)&&
				 (game_rid.status == (int)LdbEventRaid.RAID_BOSS_STATE.BATTLE) )
		{
			// 時間切れでなくまだ攻撃可能だったら
			LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
			// Only a boss still in BATTLE with no error starts a game with the chosen BP cost.
			ler.SetUpForGame( raid_boss_id, _use_bp );
			lg.SetupRaid(_use_bp);
			
			LdbRentalList.RentalPlayer[] o_rental_players = LDBManager.Instance.GetTable<LdbRentalList>().Rental_players;

			// With no rental candidates, the rental fields are reset to -1 and the flow skips
			// straight to the pre-game confirmation.
			if( (o_rental_players == null)||
			    (o_rental_players.Length == 0) )
			{
				LDBManager.Instance.GetTable<LdbUser>().Rental_user_id		  = -1;
				LDBManager.Instance.GetTable<LdbUser>().Rental_player_mng_id  = -1;
				LDBManager.Instance.GetTable<LdbUser>().Rental_player_mst_id  = -1;
				
				seq_pre_game_confirm.request_type							  = seq_pre_game_confirm.TYPE.DEFAULT;
				ChangeSequence("ui_pre_game_confirm", false);
			}
			else
			{
				ChangeSequence("ui_rental_player_select", false);
			}
		}
		else
		{
			// Any other outcome, such as an error with a non-LOSE status, just closes the popup.
			Close();
		}

	}

	private void OnFinishedUpdateRaidStatus(bool _is_error)
	{
		// The error is ORed in so one failure anywhere in the chain sticks.
		is_comm_error = is_comm_error || _is_error;
		
		if( is_comm_error == true )
		{
			is_comm_done = true;
		}
		else
		{
			LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();
			ler.onUpdateEventRaidFinish = OnFinishedUpdateEventRaid;
			ler.UpdateEventRaid();
		}
	}
	
	private void OnFinishedUpdateEventRaid(bool _is_error)
	{
		is_comm_error = is_comm_error || _is_error;
		is_comm_done = true;
	}

	/// <summary>
	/// 撃破閉じる
	/// </summary>
	private void onCloseWarningPopup()
	{
		if( null != seq_top )
		{
			seq_top.RenewalInformation();
		}
		
		this.Close();
	}

	/// <summary>
	/// 時間切れ閉じる
	/// </summary>
	private void onCloseWarningPopupAtEventFinish()
	{
		// The popup closes first, then the top sequence is sent to the home screen if one was
		// given.
		this.Close();

		if( null != seq_top )
		{
			seq_top.ChangeSequence("ui_mypage", false, true);
		}
	}
	
	/// <summary>
	/// シーケンスを戻す＋ポップアップを閉じる
	/// </summary>
	private void OnClickClose()
	{
		if( null != seq_top )
		{
			seq_top.RenewalInformation();
		}
		
		this.Close();
	}
	
	/// <summary>
	/// プレイヤー詳細ボタン押下
	/// </summary>
	/// <param name="_player_mst_id"> プレイヤーマスタID </param>
	private void OnClickPLayerIcon(int _player_mst_id)
	{
		// --------------------------------------
		// 暗転中ははじく
		if ( IsClosing == true ) return;
		// --------------------------------------
		GameObject go = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_player_detail", new Vector3( 0.0f, 0.0f, 0.0f ), this );
		// Missing popups or components are skipped silently.
		if ( go != null ) {
			var er_dialog = go.GetComponent<seq_player_detail_popup>();
			if ( er_dialog != null ) {
				er_dialog.Init( (long)_player_mst_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON,
				                seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
				                -20f, null, string.Empty, false, -1, -1, -1 );
			}
		}
	}
}
