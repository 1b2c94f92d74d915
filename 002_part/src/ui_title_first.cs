/*
 * Title screen for the first-launch flow. Start adapts the layout for review mode and either shows
 * a PlaybitManager user-id error or goes straight to the AtomManager scheme check. It also spawns
 * the particle camera, switches the UI camera to depth-only clearing and hides CommonBg, and
 * OnDestroy undoes all three. Each button sets nextType and calls CheckTermsOfService, which shows
 * the terms popup or agrees at once. TouchAgreeButton then branches on nextType into the
 * entry/login coroutines, the invite-code URL, or data takeover. The coroutines end at the
 * download screen, some after a reward or error popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary> タイトル画面(特殊フロー) </summary>
public class ui_title_first : TitleBase
{

	public GameObject startButton;
	public GameObject invitationCodeButton;
	public GameObject loadDataButton;

	/// <summary>
	/// Remembers which action started the terms check, so TouchAgreeButton knows where to continue
	/// after agreement.
	/// </summary>
	private enum NextType
	{
		Invited,
		Start,
		InviteCodeEnter,
		LoadData
	}

	private NextType nextType;

	/// <summary>
	/// The prefab is instantiated in Start, and the instance is destroyed in OnDestroy.
	/// </summary>
	[SerializeField] private GameObject particleCamera;
	private GameObject particle;
	private Camera uiRoot2D;
	private GameObject commonBG;

	/// <summary> スタートして直ぐの処理 ATOMのチェックなどなど </summary>
	protected override void Start()
	{
		base.Start();

		SetOnBackButton();

		// apple Reviewなら中身を切る
		if( SequenceManager.Instance.is_apple_review ){
			invitationCodeButton.SetActive( false );
			loadDataButton.transform.localPosition = invitationCodeButton.transform.localPosition;
		}

		LdbLogin login_tbl = LDBManager.Instance.GetTable<LdbLogin>();
		PlaybitManager playbit_manager = PlaybitManager.Instance;

		// playbitからのユーザーIDが渡ってたが、ユーザーIDが0 （アプリが落ちたなどにはここに入る)
		if( !string.IsNullOrEmpty( playbit_manager.Tid ) && 0 >= login_tbl.User_id ){
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0f, 0f, -10f), this );
			popup.GetComponent<OneButtonPopup>().onTouchButton = CheckAtomUrlScheme;
			popup.GetComponent<ui_popup_message>().message.text = TEXT_PLAYBIT_USERID_ERROR;
			popup.GetComponent<ResizePopup>().SizeToFit();

			playbit_manager.ResetTid();
			// 保存済みの取引IDも削除しておく
			LdbKeyValue kv = LDBManager.Instance.GetTable<LdbKeyValue>();
			string playbit_tid_value = kv.SelectValue( "playbit_save_trade_id_key" );
			// The stored trade id is deleted only when a real value exists, meaning it is neither
			// null, empty, nor kv.NO_VALUE.
			if( !string.IsNullOrEmpty(playbit_tid_value) && playbit_tid_value != kv.NO_VALUE ){
				kv.DeleteKeyValue( "playbit_save_trade_id_key" );
			}
		}
		else{
			CheckAtomUrlScheme();
		}
		
		particle 	= Instantiate(particleCamera) as GameObject;
		
		uiRoot2D 	= GameObject.Find("UI Root (2D)/UICamera").GetComponent<Camera>();
		commonBG 	= GameObject.Find("UI Root (2D)/UICamera/Panel_back/CommonBg");
		
		// Both changes are reverted in OnDestroy, which restores Skybox clearing and shows
		// CommonBg again.
		uiRoot2D.clearFlags = CameraClearFlags.Depth;
		commonBG.SetActive(false);

	}

	/// <summary> Scheme判定とエラー処理 </summary>
	private void CheckAtomUrlScheme()
	{
		// Atomで招待、キャンペーンの判定
		AtomManager atom_manager = AtomManager.Instance;
		AtomManager.SchemeType scheme_type = atom_manager.GetSchemeType();
		// Only a successful INVITE moves on by itself, to the terms check with nextType Invited.
		// Failed INVITE, CAMPAIGN and JIZEN results show an error popup. Successful CAMPAIGN or
		// JIZEN, and any other scheme type, do nothing here and leave the next step to the
		// buttons.
		switch( scheme_type ){
			case AtomManager.SchemeType.INVITE:
				if( atom_manager.IsOkAtomResult ){
					nextType = NextType.Invited;
					CheckTermsOfService();
				}
				else{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0, 0, -10) , this );
					popup.GetComponent<ui_popup_message>().message.text = TEXT_INVITE_ERROR;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				break;
			case AtomManager.SchemeType.CAMPAIGN:
				// キャンペーンコードが正しくない場合
				if( !atom_manager.IsOkAtomResult ){
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0, 0, -10) , this );
					popup.GetComponent<ui_popup_message>().message.text = TEXT_CAMPAIGN_ERROR;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				break;
			case AtomManager.SchemeType.JIZEN:
				if( !atom_manager.IsOkAtomResult ){
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0, 0, -10) , this );
					popup.GetComponent<ui_popup_message>().message.text = TEXT_JIZEN_ERROR;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				break;
		}
	}


	/// <summary> スタートボタンを押した時の処理 </summary>
	private void TouchStartButton()
	{
		nextType = NextType.Start;
		CheckTermsOfService();
	}

	/// <summary> スタートボタンを押した時の処理 </summary>
	private IEnumerator _wait_entry()
	{
		SequenceManager sm = SequenceManager.Instance;

		// entry
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		// Entry and login run only when User_id is -1, and an existing account skips straight to
		// noah_connect. The entry passes invite type 1 for an INVITE scheme and 0 otherwise.
		if( ll.User_id == -1 ){
			int invite_type = 0;
			AtomManager atom_manager = AtomManager.Instance;
			AtomManager.SchemeType scheme_type = atom_manager.GetSchemeType();
			if( scheme_type == AtomManager.SchemeType.INVITE ){
				invite_type = 1;
			}
			sm.Entry( invite_type );
			// Waits frame by frame until login_status becomes ENTRY before calling Login.
			while( sm.seq_login.login_status != SeqLogin.LoginStatus.ENTRY ){
				yield return null;
			}

			// login
			sm.Login();
			// This flow waits for is_finish_login, whereas _wait_entry_invite waits for
			// login_status to reach LOGIN.
			while( !sm.seq_login.is_finish_login ){
				yield return null;
			}
		}

		// NewNoahと連携
		yield return StartCoroutine(noah_connect());

		string uid = ll.User_id.ToString();
		PnoteManager.Instance.Regist( uid );
		
		// Schemeによって動く先を変更
		SeqLogin.SchemeStatus schemeStatus = sm.seq_login.scheme_status;
		// Campaign or jizen success opens the reward popup, and a duplicate opens an error popup;
		// the button of each popup leads to TouchCloseButton. The default case goes to the
		// download screen at once, so every branch ends up there.
		switch( schemeStatus ){
			case SeqLogin.SchemeStatus.CAMPAIGN:	// 成功時の報酬確認ポップアップを表示
				AtomManager atom_manager = AtomManager.Instance;
				GameObject popup_reward = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_reward", new Vector3( 0, 0, -10) , this );
				popup_reward.GetComponent<OneButtonPopup>().onTouchButton = TouchCloseButton;
				// The campaign reward amount comes from nw_campaign_num, while the jizen reward
				// passes a fixed 1.
				popup_reward.GetComponent<ui_popup_reward>().Init( atom_manager.nw_campaign_num, ui_popup_reward.Mode.Campaign );
				break;
			case SeqLogin.SchemeStatus.CAMPAIGN_DUPLICATION:	// かぶり時のエラーを表示
				GameObject popup_dup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0, 0, -10) , this );
				popup_dup.GetComponent<OneButtonPopup>().onTouchButton = TouchCloseButton;
				popup_dup.GetComponent<ui_popup_message>().message.text = TEXT_CAMPAIGN_DUPLICATION_ERROR;
				popup_dup.GetComponent<ResizePopup>().SizeToFit();
				break;
			case SeqLogin.SchemeStatus.JIZEN:	// 成功時の報酬確認ポップアップを表示
				GameObject popup_jizen = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_reward", new Vector3( 0, 0, -10) , this );
				popup_jizen.GetComponent<OneButtonPopup>().onTouchButton = TouchCloseButton;
				popup_jizen.GetComponent<ui_popup_reward>().Init( 1, ui_popup_reward.Mode.Jizen );
				break;
			case SeqLogin.SchemeStatus.JIZEN_DUPLICATION:	// かぶり時のエラーを表示
				GameObject popup_jzdup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0, 0, -10) , this );
				popup_jzdup.GetComponent<OneButtonPopup>().onTouchButton = TouchCloseButton;
				popup_jzdup.GetComponent<ui_popup_message>().message.text = TEXT_JIZEN_DUPLICATION_ERROR;
				popup_jzdup.GetComponent<ResizePopup>().SizeToFit();
				break;
			default:
				// 通常時はスタート
				SoundManager.Instance.StopBGM();

				sm.loading_mode = SequenceManager.LoadingMode.TutorialStart;
				ChangeSequence( "ui_now_downloading" );
				break;
		}
	}

	private IEnumerator _wait_entry_invite()
	{
		SequenceManager sm = SequenceManager.Instance;

		// entry
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		if( ll.User_id == -1 ){
			int invite_type = 0;
			AtomManager atom_manager = AtomManager.Instance;
			AtomManager.SchemeType scheme_type = atom_manager.GetSchemeType();
			if( scheme_type == AtomManager.SchemeType.INVITE ){
				invite_type = 1;
			}
			sm.Entry( invite_type );
			while( sm.seq_login.login_status != SeqLogin.LoginStatus.ENTRY ){
				yield return null;
			}

			// login
			sm.Login();
			while( sm.seq_login.login_status != SeqLogin.LoginStatus.LOGIN ){	// Login()の続きを読み取るため,ここは最後まで回します.
				yield return null;
			}
		}

		// NewNoahと連携
		yield return StartCoroutine(noah_connect());

		string uid = ll.User_id.ToString();
		PnoteManager.Instance.Regist( uid );

		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_invited", new Vector3( 0, 0, -10) , this );
		// The invited popup's button opens a second popup, and that popup's button ends in
		// TouchCloseButton.
		popup.GetComponent<OneButtonPopup>().onTouchButton = TouchRegisterButton;
		popup.GetComponent<ui_popup_invited>().Init( AtomManager.Instance.nw_invite_team_name );
	}
	private void TouchRegisterButton()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_invited_duplicate" , new Vector3( 0, 0, -10) , this );
		popup.GetComponent<OneButtonPopup>().onTouchButton = TouchCloseButton;
	}

	/// <summary>
	/// The common end of the popup flows: it stops the BGM, sets TutorialStart loading mode and
	/// opens "ui_now_downloading".
	/// </summary>
	private void TouchCloseButton()
	{
		SoundManager.Instance.StopBGM();

		SequenceManager.Instance.loading_mode = SequenceManager.LoadingMode.TutorialStart;
		ChangeSequence( "ui_now_downloading" );
	}

	private void TouchAgreeButton()
	{
		// Once the user agrees, the back button is disabled; only the InviteCodeEnter path turns
		// it back on, because that path stays on this screen.
		DisableBackButton();

		// On every path except the invite URL, the buttons' colliders are turned off so another
		// tap cannot start a second flow. The invite button is handled only when it is active,
		// because review mode hides it.
		if( nextType != NextType.InviteCodeEnter ) {
			startButton.GetComponentInChildren<BoxCollider>().enabled = false;

			if( invitationCodeButton.activeSelf ) {
				invitationCodeButton.GetComponentInChildren<BoxCollider>().enabled = false;
			}

			loadDataButton.GetComponentInChildren<BoxCollider>().enabled = false;
		}

		switch ( nextType ) {
		case NextType.Invited:
			StartCoroutine( _wait_entry_invite() );
			break;
		case NextType.Start:
			StartCoroutine( _wait_entry() );
			break;
		case NextType.InviteCodeEnter:
			Application.OpenURL( UrlInfo.INVITE_CODE_ENTER );
			EnableBackButton ();

			break;
		case NextType.LoadData:
			ChangeSequence ( "ui_take_over_id_input" );
			Footer footer = Footer.Instance;
			// The footer is disabled right after switching to the takeover-id input sequence.
			footer.Disabled();

			break;

		}
	}

	private void TouchDisagreeButton()
	{
		// Disagreeing only shows a message; nextType stays as it was, so pressing a button again
		// repeats the check.
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0, 0, -10) , this );
		popup.GetComponent<ui_popup_message>().message.text = TEXT_TERMS_OF_SERVICE_ERROR;
		popup.GetComponent<ResizePopup>().SizeToFit();
	}

	private void TouchInviteButton()
	{
		nextType = NextType.InviteCodeEnter;
		CheckTermsOfService();
	}


	private void TouchLoadButton()
	{
		nextType = NextType.LoadData;
		CheckTermsOfService();
	}

	/// <summary> データ引継ぎを押した時の処理 </summary>
	private IEnumerator _wait_transfer()
	{
		SequenceManager sm = SequenceManager.Instance;

		// 引継ぎ
		sm.Transfer( 0, "dummy_transfer_code" );	// 引数はサーバーで引き取ってないので適当に
		// After Transfer, waits frame by frame for login_status LOGIN and then moves to
		// "ui_pre_mypage".
		while( sm.seq_login.login_status != SeqLogin.LoginStatus.LOGIN ){
			yield return null;
		}

		// 次のシーケンスへ
		ChangeSequence( "ui_pre_mypage" );
	}

	/// <summary> 利用規約確認をオンオフの判定 </summary>
	private void CheckTermsOfService()
	{
		// オンの場合は利用規約を表示
		if( SequenceManager.Instance.is_popup_kiyaku ) {
			// With is_popup_kiyaku on, the terms popup calls TouchAgreeButton or
			// TouchDisagreeButton; with it off, TouchAgreeButton runs directly as though the user
			// had agreed.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_terms_of_service", new Vector3( 0, 0, -10) , this );
			popup.GetComponent<ui_popup_terms_of_service>().touchAgreeButton = TouchAgreeButton;
			popup.GetComponent<ui_popup_terms_of_service>().touchDisagreeButton = TouchDisagreeButton;
		}
		// オフの場合はもう一度スタートボタンの処理を呼ぶ
		else {
			TouchAgreeButton();
		}
	}

	
	private void OnDestroy()
	{
		base.OnDestroy();
		// Restores the shared UI camera and background that Start changed, then destroys the
		// particle camera instance.
		uiRoot2D.clearFlags = CameraClearFlags.Skybox;
		commonBG.SetActive(true);
		Destroy(particle);
	}

}
