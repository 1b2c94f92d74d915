/*
 * Drives the friend event top screen. Refresh starts a coroutine that, when asked, shows a
 * connecting popup and fetches event info and the entered event's details. Past the entry term, or
 * outside WAIT_MATCHING, it also fetches match info, waiting frame by frame on each callback. It
 * then hides all four panels and activates one: not open, event top, entry wait or match confirm,
 * falling back to event top when match info failed. Every touch handler ignores taps during a
 * sequence change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_friend_event_top : SeqBase {

	// プレハブ参照
	[SerializeField] private FriendEventTop event_top_root = null;

	[SerializeField] private FriendEventWaitEntry wait_entry_root = null;

	[SerializeField] private FriendEventMatchConfirm match_confirm_root = null;

	[SerializeField] private GameObject not_open_root = null;

	// 子階層
	private GameObject contents = null;

	/// <summary>
	/// Closed both after the fetch and in OnDestroy, so leaving the screen mid-fetch does not leave
	/// the popup open.
	/// </summary>
	private GameObject connectingPopup;

	private LdbFriendEvent ldb_friend_event;

	private void Awake() {
		ldb_friend_event = LDBManager.Instance.GetTable< LdbFriendEvent >();

		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		on_back_button = new OnBackButton( TouchBackButton );

		back_sequence = string.Empty;

		Refresh( true );

	}

	void OnDestroy() {
		if( connectingPopup != null ){
			connectingPopup.GetComponent< SeqPopup >().Close();
			connectingPopup = null;
		}
	}

	/// <summary>
	/// Each call starts a separate coroutine; a connecting popup that is still open is reused
	/// instead of a second one being opened.
	/// </summary>
	public void Refresh( bool network_update ) {
		this.StartCoroutine( _refresh( network_update ) );
	}

	private IEnumerator _refresh( bool network_update ) {

		LdbUser            lu  		          = LDBManager.Instance.GetTable< LdbUser >();
		LdbLogin           ll  		          = LDBManager.Instance.GetTable< LdbLogin >();

		// Stays 0 unless match info is fetched, so without a network update an entered user
		// outside the entry term always gets the match confirm panel.
		int        match_info_error   = 0 ;


		// ネットワーク情報を更新する場合
		if( network_update ){
			if( connectingPopup == null ){
				connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_connecting", new Vector3( 0f, 0f, -10f ), this );
			}

			bool is_finished = false;
			// The callback only flips the flag; the loop below yields one frame at a time until it
			// does.
			ldb_friend_event.GetInfo( () => {
				is_finished = true;
			});

			while( !is_finished ) {
				yield return null;
			}

			// エントリー中のイベントの情報を取得
			if( ( ldb_friend_event.IsOpen && ( ldb_friend_event.info.entried_event_id > 0 ) ) ) {

				is_finished = false;

				ldb_friend_event.GetEntriedEventInfo( ldb_friend_event.info.entried_event_id, () => {
					is_finished = true;
				});

				while( !is_finished ) {
					yield return null;
				}

				// エントリー期間外の場合はマッチング情報の取得
				if( ldb_friend_event.entried_event.IsEntryTermOver() || ( ldb_friend_event.EventStatus != LdbFriendEvent.Event_Status.WAIT_MATCHING ) ) {

					// int.MaxValue marks that no answer has come yet, so the wait ends only when
					// GetMatchInfo reports some other code.
					int error = int.MaxValue;

					ldb_friend_event.GetMatchInfo( ( int err ) => {
						error = err;
					} );

					while( error == int.MaxValue ) {
						yield return null;
					}

					match_info_error = error;
				}
			}

			if( connectingPopup != null ){
				connectingPopup.GetComponent< SeqPopup >().Close();
				connectingPopup = null;
			}
		}

		// Every panel is hidden first so only the one chosen below is visible.
		event_top_root.gameObject.SetActive( false );
		
		wait_entry_root.gameObject.SetActive( false );

		match_confirm_root.gameObject.SetActive( false );

		not_open_root.SetActive( false );

		// 画面切り替え
		bool  is_event_open          = false;
		bool  is_entried             = false;
		bool  is_entry_term          = false;
		bool  is_organizer           = false;

		is_event_open                = ldb_friend_event.IsOpen;

		is_entried                   = ( is_event_open && ( ldb_friend_event.info.entried_event_id > 0 ) );

		// Each flag implies the one before it; the entry term also needs WAIT_MATCHING status and
		// an entry period that is not yet over.
		is_entry_term                = ( is_entried && ( ldb_friend_event.EventStatus == LdbFriendEvent.Event_Status.WAIT_MATCHING ) && ( !ldb_friend_event.entried_event.IsEntryTermOver() ) );

		is_organizer                 = ( is_entried && ldb_friend_event.entried_event.IsOrganizer( ll.User_id ) );


		// Example: an open event with entered id 5, status WAIT_MATCHING and the term still
		// running gives the entry wait panel; with the term over and match error 1, control falls
		// to the last branch.
		if( !is_event_open ) {
			not_open_root.SetActive( true );
		}
		else if( is_entried == false ){
			event_top_root.gameObject.SetActive( true );

			event_top_root.Init( this );

			// マッチングしていて終了したイベントの通知がある場合
			List< string > finished_event_names = ldb_friend_event.FinishedEventNames;

			if( finished_event_names.Count > 0 ){

				string message = string.Empty;

				foreach( string event_name in finished_event_names ) {
					// Each name ends with a newline, and the whole list is placed inside colour
					// markup in the notice text.
					message += event_name + "\n";
				}

				// 通知表示
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0f, 0f, -10f ), this );
				popup.GetComponent<ui_popup_message>().SetMessage( string.Format( "参加していた下記の選手権が終了しました\n\n[FFFF00]{0}[-]\n大会結果は「開催履歴」よりご確認ください", message ) );
				popup.GetComponent<ResizePopup>().SizeToFit();
			}

		}
		else if( is_entry_term == true ){
			
			wait_entry_root.gameObject.SetActive( true );

			wait_entry_root.Init( this );
		}
		else if( match_info_error == 0 ){
			match_confirm_root.gameObject.SetActive( true );

			match_confirm_root.Init( this );
		}
		else{
			// マッチング情報が取得できなかった場合
			// 未エントリーとして表示する
			ldb_friend_event.info.entried_event_id = -1;
				
			// With the entered id reset to −1 just above, later entered checks (id > 0) fail,
			// which matches the not-entered event top panel shown here.
			event_top_root.gameObject.SetActive( true );

			event_top_root.Init( this );
		}

	}


	/// <summary>
	/// バナー画像の読み込みを行う
	/// </summary>
	/// <param name="banner_id">Banner identifier.</param>
	/// <param name="banner_parent">Banner parent.</param>
	public IEnumerator LoadBanner( int banner_id, GameObject banner_parent ){
			
		// Ids of 0 or below skip loading and leave the existing children in place.
		if( banner_id <= 0 ){
			yield break;
		}
		foreach( Transform child in banner_parent.transform ) {
			Destroy( child.gameObject );
		}
		// Destroy takes effect at the end of the frame, so waiting one frame removes the old
		// banner before the new one is made.
		yield return null;
		BannerManager.Instance.StartDownload( new int[]{ banner_id } );
		// Waits while the banner manager reports any download in progress, not only this id.
		while( BannerManager.Instance.isLoading() ) {
			yield return null;
		}
		BannerManager.Instance.CreateBannerSprite( banner_id, banner_parent, Vector3.zero, Vector3.zero );

	}


	// 戻る
	void TouchBackButton(){
		if( SequenceManager.Instance.IsChanging() ) return;
		TouchBackMyPage();
	}

	// マネジメントプロフィール画面へ
	void TouchManagerProfileButton() {
		if (SequenceManager.Instance.IsChanging()) return;
		seq_manager_profile.TargetUserId = -1;
		ChangeSequence( "ui_manager_profile");
	}

	// イベント説明ポップアップを開く
	void TouchEventExplanationButton(){
		if( SequenceManager.Instance.IsChanging() ) return;
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_event_detail_banner_2text", new Vector3( 0f, 0f, -10f ), this );
		popup.GetComponent< ui_popup_event_detail_banner_2text >().Init( ldb_friend_event.info.event_desc_banner_id, ldb_friend_event.info.event_desc_text );
	}

	// デッキボタン
	void TouchDeckButton() {
		if( SequenceManager.Instance.IsChanging() ) return;
		ChangeSequence( "ui_player_hensei");
	}

	// 開催履歴ボタン
	void TouchHistoryButton() {
		if( SequenceManager.Instance.IsChanging() ) return;
		ChangeSequence( "ui_friendevent_match_history");
	}

	// イベント開催ボタン
	void TouchOrganizeEventButton() {
		if( SequenceManager.Instance.IsChanging() ) return;
		ChangeSequence( "ui_friendevent_settings");
	}

	// イベント参加ボタン
	void TouchEntryEventButton() {
		if( SequenceManager.Instance.IsChanging() ) return;
		ChangeSequence( "ui_friend_event_entriable_list");
	}
}
