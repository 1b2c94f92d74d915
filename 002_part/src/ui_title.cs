/*
 * Title screen. Start runs two coroutines. _waitLoading keeps the tap area off until title loading
 * ends, then fades out the loading mark and pulses the start button. _waitLogin waits for login
 * and the noah connection, swaps the background for a particle camera and registers push notices.
 * It then runs a chain of reward popups: noah reward, then CheckAtomReward, then
 * CheckPlaybitReward, then FinishRewardCheck. Each popup's button calls the next step. A screen
 * tap starts _waitApplstart, which waits for that chain and app start before showing the terms or
 * moving to ui_pre_mypage.
 */
using System.Collections;
using UnityEngine;

public class ui_title : TitleBase {
	public GameObject startButton;
	public GameObject nowLoading;

	/// <summary>
	/// Set only by FinishRewardCheck, at the end of the reward popup chain.
	/// </summary>
	private bool isRewardChecked = false;

	[SerializeField]
	private GameObject particleCamera;

	private GameObject particle;
	private Camera uiRoot2D;
	private GameObject commonBG;

	protected override void Start()
	{
		base.Start();

		StartCoroutine (_waitLoading ());
		
		StartCoroutine (_waitLogin ()); 
	}

	IEnumerator _waitLoading ()
	{
		// Turns the tap area off so TouchScreen cannot fire before loading is done.
		GetComponentInChildren<BoxCollider> ().enabled = false;

		if (null != startButton) {
			startButton.SetActive (false);
		}

		if (null != nowLoading) {
			nowLoading.SetActive (true);
		}

		// ロード待ち
		while (!SequenceManager.Instance.seq_login.is_finish_in_title_pm) {
			yield return null;
		}
		// Waits one more frame after the flag turns true.
		yield return null;

		// Fades the loading mark from alpha 1 to 0 over 0.3 s. OnFinishEraseLoading then
		// deactivates it.
		iTween.ValueTo (nowLoading, iTween.Hash (
								"time", 0.3f, 
								"from", 1.0f, 
								"to", 0.0f, 
								"onupdate", "SetAlphaInChildren", 
								"onupdatetarget", nowLoading, 
								"looptype", iTween.LoopType.none,
			"oncomplete", "OnFinishEraseLoading",
			"oncompletetarget", this.gameObject));

		if (null != startButton) {
			startButton.SetActive (true);
		}

		// Pulses the start button between alpha 0 and 1, each way taking 1 s, with no end.
		iTween.ValueTo(startButton, iTween.Hash(
													"time", 1f, 
													"from", 0.0f, 
													"to", 1.0f, 
													"onupdate", "SetAlphaInChildren", 
													"onupdatetarget", startButton, 
													"looptype", iTween.LoopType.pingPong));

		GetComponentInChildren<BoxCollider> ().enabled = true;
	}

	IEnumerator _waitLogin()
	{
		// ロード待ち
		while (!SequenceManager.Instance.seq_login.is_finish_login) {
			yield return null;
		}

		// NOAH 起動
		yield return StartCoroutine (noah_connect ());

		particle = Instantiate(particleCamera) as GameObject;
		uiRoot2D = GameObject.Find("UI Root (2D)/UICamera").GetComponent<Camera>();
		commonBG = GameObject.Find("UI Root (2D)/UICamera/Panel_back/CommonBg");
		
		// Clearing depth only, with CommonBg hidden, leaves the particle camera's picture visible
		// behind the 2D UI. OnDestroy restores both.
		uiRoot2D.clearFlags = CameraClearFlags.Depth;
		commonBG.SetActive(false);
		
		
		// プッシュ通知登録
		LdbOption lo = LDBManager.Instance.GetTable<LdbOption>();
		// Registers the login user ID for push notices unless the player turned them off.
		if (lo.IsDisablePush() == false)
		{
			LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();
			string userid = login.User_id.ToString();
			
			PnoteManager.Instance.Regist(userid);
		}

		// ロード完了
		while (!SequenceManager.Instance.seq_login.is_finish_in_title_pm) {
			yield return null;
		}

		int noahRewardNum = 0;
		if (!AmazonIAPBinding.isAmazonDevice()) {
		  // Stays 0 when isAmazonDevice() is true, so no noah reward popup opens there.
		  noahRewardNum = NoahUnity.Noah.Instance.GetRewardNum ();
		}
		if (noahRewardNum > 0) {
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_reward", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup.GetComponent<OneButtonPopup>().onTouchButton = CheckAtomReward;
			popup.GetComponent<ui_popup_reward>().Init(noahRewardNum, ui_popup_reward.Mode.NoahReward);
		}
		else {
		  CheckAtomReward();
		}
	}

	// 画面タップ
	void TouchScreen()
	{
		gameObject.GetComponentInChildren<BoxCollider>().enabled = false;
		// The tap area stays off until the terms are declined, or the sequence changes.
		StartCoroutine("_waitApplstart");
	}		
	
	IEnumerator _waitApplstart()
	{
		// Both app start and the whole reward popup chain must be done before moving on.
		while (
			!SequenceManager.Instance.seq_login.is_finish_applstart ||
			!isRewardChecked
			) {
			yield return null;
		}

		// 同意してたらきっとスキップ
		if (SequenceManager.Instance.is_popup_kiyaku == true)
		{
			// 利用規約を読ませる
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_terms_of_service", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup.GetComponent<ui_popup_terms_of_service>().touchAgreeButton = TouchAgreeButton;
			popup.GetComponent<ui_popup_terms_of_service>().touchDisagreeButton = TouchDisagreeButton;
		}
		else
		{
			SoundManager.Instance.StopBGM();
			ChangeSequence("ui_pre_mypage", false, true);
		}
	}

	void CheckAtomReward()
	{
		// Every listed status ends in CheckPlaybitReward, either directly for NONE or through the
		// popup's button. CAMPAIGN shows nw_campaign_num and JIZEN always shows 1. The three
		// invite statuses share TEXT_INVITE_ERROR.
		switch (SequenceManager.Instance.seq_login.scheme_status)
		{
		case SeqLogin.SchemeStatus.NONE:
			CheckPlaybitReward();
			break;

		case SeqLogin.SchemeStatus.CAMPAIGN:
			AtomManager atom = AtomManager.Instance;
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_reward", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup.GetComponent<OneButtonPopup>().onTouchButton = CheckPlaybitReward;
			popup.GetComponent<ui_popup_reward>().Init(atom.nw_campaign_num, ui_popup_reward.Mode.Campaign);
			break;

		case SeqLogin.SchemeStatus.JIZEN:
			GameObject popup2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_reward", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup2.GetComponent<OneButtonPopup>().onTouchButton = CheckPlaybitReward;
			popup2.GetComponent<ui_popup_reward>().Init(1, ui_popup_reward.Mode.Jizen);
			break;

		case SeqLogin.SchemeStatus.INVITE:
		case SeqLogin.SchemeStatus.INVITE_ERR:
		case SeqLogin.SchemeStatus.INVITE_DUPLICATION:
			GameObject popup3 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup3.GetComponent<OneButtonPopup>().onTouchButton = CheckPlaybitReward;
			popup3.GetComponent<ui_popup_message>().message.text = TEXT_INVITE_ERROR;
			popup3.GetComponent<ResizePopup>().SizeToFit();
			break;

		case SeqLogin.SchemeStatus.CAMPAIGN_ERR:
			GameObject popup4 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup4.GetComponent<OneButtonPopup>().onTouchButton = CheckPlaybitReward;
			popup4.GetComponent<ui_popup_message>().message.text = TEXT_CAMPAIGN_ERROR;
			popup4.GetComponent<ResizePopup>().SizeToFit();
			break;
			
		case SeqLogin.SchemeStatus.CAMPAIGN_DUPLICATION:
			GameObject popup5 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup5.GetComponent<OneButtonPopup>().onTouchButton = CheckPlaybitReward;
			popup5.GetComponent<ui_popup_message>().message.text = TEXT_CAMPAIGN_DUPLICATION_ERROR;
			popup5.GetComponent<ResizePopup>().SizeToFit(); 
			break;
			
		case SeqLogin.SchemeStatus.JIZEN_ERR:
			GameObject popup6 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup6.GetComponent<OneButtonPopup>().onTouchButton = CheckPlaybitReward;
			popup6.GetComponent<ui_popup_message>().message.text = TEXT_JIZEN_ERROR;
			popup6.GetComponent<ResizePopup>().SizeToFit();
			break;

		case SeqLogin.SchemeStatus.JIZEN_DUPLICATION:
			GameObject popup7 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup7.GetComponent<OneButtonPopup>().onTouchButton = CheckPlaybitReward;
			popup7.GetComponent<ui_popup_message>().message.text = TEXT_JIZEN_DUPLICATION_ERROR;
			popup7.GetComponent<ResizePopup>().SizeToFit();
			break;
		}
	}

	void CheckPlaybitReward()
	{
		// A non-null trade result gets at most one message. ResetResult clears it on every path.
		// Codes map to texts: 0 to the reward text, 4 to the user ID error, -1, 1 to 3 and 100 to
		// 104 to the authentication error, and 105 to the already-traded error. Any other code
		// finishes with no popup.
		if (PlaybitManager.Instance.ResultSendTradeId != null) {
			PlaybitManager.RESULT_SEND_TRADE_ID result = PlaybitManager.Instance.ResultSendTradeId;
			switch (result.last_error) {
			case 0:
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0.0f, 0.0f, -10.0f), this);
				popup.GetComponent<OneButtonPopup> ().onTouchButton = FinishRewardCheck;
				popup.GetComponent<ui_popup_message> ().message.text = TEXT_PLAYBIT_GET_REWARD;
				popup.GetComponent<ResizePopup> ().SizeToFit ();
				PlaybitManager.Instance.ResetResult();
			}
				break;

			case 4:
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0.0f, 0.0f, -10.0f), this);
				popup.GetComponent<OneButtonPopup> ().onTouchButton = FinishRewardCheck;
				popup.GetComponent<ui_popup_message> ().message.text = TEXT_PLAYBIT_USERID_ERROR;
				popup.GetComponent<ResizePopup> ().SizeToFit ();
				PlaybitManager.Instance.ResetResult();
			}
				break;

			case -1:
			case 1:
			case 2:
			case 3:
			case 100:
			case 101:
			case 102:
			case 103:
			case 104:
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0.0f, 0.0f, -10.0f), this);
				popup.GetComponent<OneButtonPopup> ().onTouchButton = FinishRewardCheck;
				popup.GetComponent<ui_popup_message> ().message.text = TEXT_PLAYBIT_AUTHENTICATE_ERROR;
				popup.GetComponent<ResizePopup> ().SizeToFit ();
				PlaybitManager.Instance.ResetResult();
			}
				break;

			case 105:
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_message", new Vector3 (0.0f, 0.0f, -10.0f), this);
				popup.GetComponent<OneButtonPopup> ().onTouchButton = FinishRewardCheck;
				popup.GetComponent<ui_popup_message> ().message.text = TEXT_PLAYBIT_ALREADY_TRADE_ERROR;
				popup.GetComponent<ResizePopup> ().SizeToFit ();
				PlaybitManager.Instance.ResetResult();
			}
				break;

			default:
				PlaybitManager.Instance.ResetResult();
				FinishRewardCheck();
				break;
			}
		}
		else
		{
			FinishRewardCheck();
		}
	}

	// 利用規約同意
	void TouchAgreeButton()
	{
		SoundManager.Instance.StopBGM();
		
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		// Records the acceptance through LdbUser before leaving the title screen.
		user.NetworkKiyaku();
		ChangeSequence("ui_pre_mypage", false, true);
	}
	
	// 利用規約拒否
	void TouchDisagreeButton()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this);
		popup.GetComponent<ui_popup_message>().message.text = TEXT_TERMS_OF_SERVICE_ERROR;
		popup.GetComponent<ResizePopup>().SizeToFit();

		// Turns the tap area back on, so a new tap shows the terms again.
		gameObject.GetComponentInChildren<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Marks the chain done for _waitApplstart and only now arms the back key with the quit
	/// confirmation.
	/// </summary>
	void FinishRewardCheck()
	{
		isRewardChecked = true;
		this.SetOnBackButton();
	}

	void OnFinishEraseLoading()
	{
		if (null != nowLoading) {
			nowLoading.SetActive (false);
		}
	}

	private void OnDestroy ()
	{
		base.OnDestroy ();

		// Undoes the camera and background changes from _waitLogin and removes the particle camera
		// copy.
		uiRoot2D.clearFlags = CameraClearFlags.Skybox;
		commonBG.SetActive(true);
		Destroy (particle);
	}
}
