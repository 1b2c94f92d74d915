/*
 * Drives the study-abroad top screen. It builds one StudyAbroadTopSlot row for each opened slot
 * plus one more. The rows' taps arrive here by method name through SendMessage and become
 * confirmation popups, screen changes or server commands. Slot state lives in the shared
 * LdbStudyAbroad table; the network coroutines update it once their command finishes and then
 * redraw the affected row. currentSlot and isOpenEnable carry the chosen slot and payment from the
 * tap handler, through the yes/no popup, to the coroutine, and show_connecting_popup blocks
 * further taps until the command's result popup is dismissed. A first visit, or a first finished
 * study, queues a tutorial sequence in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StudyAbroadTop : SeqBase
{
	/// <summary>
	/// Prefab instantiated once per slot row by AddSlot; it must carry a StudyAbroadTopSlot
	/// component, since AddSlot calls SetSlotData on it straight away.
	/// </summary>
	public GameObject slotPrefab;
	/// <summary>
	/// Parent of the slot rows; its BoxCollider is resized in Awake to the bounds of this screen's
	/// widgets.
	/// </summary>
	public GameObject scrollBass;
	/// <summary>
	/// Guide UI, shown only from Tut1stCommentTop until TutFinish.
	/// </summary>
	public GameObject tutorialPanel;

	private const string DEFAULT_BACK_SEQ = "ui_player_top";

	/// <summary>
	/// Every instantiated slot row, in creation order.
	/// </summary>
	List<GameObject> slideList = new List<GameObject>();
	/// <summary>
	/// Index of the slot that a pending open or shortening popup refers to; -1 means none, and it
	/// is reset when the user answers no or when a command finishes.
	/// </summary>
	private int currentSlot = -1;
	/// <summary>
	/// True when the slot is paid for with its listed unlock item, false when it is paid with GB;
	/// OpenSlotCmd reads it to choose what to send to the server.
	/// </summary>
	private bool isOpenEnable;
	private LdbStudyAbroad lsa;
	/// <summary>
	/// Row components indexed by slot number, sized to the slot maximum so that rows added later by
	/// OpenSlotCmd still fit.
	/// </summary>
	private StudyAbroadTopSlot[] goSlot;
	/// <summary>
	/// Waiting popup left open by the previous screen, if there is one; WaitPopup closes it.
	/// </summary>
	private ui_popup_waiting pp_waiting;

	private GameObject connectingPopup;
	/// <summary>
	/// Set when a network command starts and cleared only by OnFinishPopup, so every tap handler
	/// ignores input until the result popup is dismissed.
	/// </summary>
	private bool show_connecting_popup = false;

    #region チュートリアルメッセージ
    const int tutorial_top_msg_a01 = 604;	//全てを知る秘書 チーム所属選手の留学紹介
	const int tutorial_top_msg_a02 = 605;	//全てを知る秘書 留学ボーナスアイテム紹介
	const int tutorial_top_msg_a03 = 606;	//全てを知る秘書 留学と特訓・ビルーダーの比較
	const int tutorial_top_msg_01 = 607;	//小さい秘書さん ガイドの紹介
	const int tutorial_top_msg_02 = 184;	//小さい秘書さん
	const int tutorial_result_msg_01 = 616;	//全てを知る秘書 留学の終了紹介
	const int tutorial_result_msg_02 = 184;	//小さい秘書さん
	
	private float secretary_pos_y = -250f;	//秘書のmessageウィンドウのy位置

	#endregion
		
	void Awake ()
	{
		// Back navigation defaults to the player top screen; Start records the screen to actually
		// return to.
		back_sequence = DEFAULT_BACK_SEQ;

		UI_get_comm_datas.SetLdbMyPlayer();
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.ShowFooter();
		currentSlot = -1;

		tutorialPanel.SetActive(false);

		lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		// Shows every opened slot plus one locked slot to open next, capped at the maximum. With 5
		// slots max and 2 open, max is 3 (rows 0 to 2); with all 5 open, it stays 5.
		goSlot = new StudyAbroadTopSlot[lsa.GetSlotMax()];
		int n = lsa.GetSlotNum();
		int max = (lsa.GetSlotMax() > (n + 1)) ? n + 1 : lsa.GetSlotMax();
		// States are refreshed before the rows are built, because each row reads its state from
		// slotData when it is created.
		lsa.StateUpdate();
		for (int i = 0; i < max; i++)
		{
			AddSlot(i);
		}

		//スクロールバーの調整
		BoxCollider bc = scrollBass.GetComponent<BoxCollider>();
		if (null != bc)
		{
			// Runs after the rows are added, so the bounds include them. The collider is then
			// shifted so that its top-left corner sits at the local origin: a size of 640 by 660
			// gives a center of (320, -330).
			bc.size = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform).size;
			Vector3 centerPos = bc.center;
			centerPos.x = bc.size.x / 2;
			centerPos.y = - bc.size.y / 2;
			centerPos.z = 0f;
			bc.center = centerPos;
		}

		//ボタンタイプ用の保管データを破棄
		lsa.localDataClear();

		// Looks up the waiting popup by its instantiated clone name; if none is found, pp_waiting
		// stays null and WaitPopup does nothing.
		GameObject ppw = GameObject.Find("ui_popup_waiting(Clone)");
		if (null != ppw)
		{
			pp_waiting = ppw.GetComponent<ui_popup_waiting>();
		}
	}

	/// <summary>
	/// Closes the inherited waiting popup after a fixed delay of 0.7 seconds.
	/// </summary>
	IEnumerator WaitPopup()
	{
		yield return new WaitForSeconds(0.7f);

		if (null != pp_waiting)
		{
			pp_waiting.Close();
		}
	}

	void Start ()
	{
		//チュートリアル再生判定
		if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.StudyAbroadTop))
		{
			// Hardware back is disabled while the tutorial runs and is restored by TutFinish. Each
			// queued method is one tutorial step, and TutFinish is the last.
			SetBackSequenceFlag(false);
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(TutAll1stCommentTop));
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(TutAll2ndCommentTop));
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(TutAll3rdCommentTop));
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Tut1stCommentTop));
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(TutFinish));
			TutorialManager.WaitForTutorial();
		}
		//留学終了
		else if (lsa.IsStateResult() && !TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.StudyAbroadResult))
		{
			// The result guide plays only when a finished study is waiting and that guide has
			// never been shown.
			SetBackSequenceFlag(false);
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Tut1stCommentResult));
			TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(TutFinish));
			TutorialManager.WaitForTutorial();
		}
		StartCoroutine(WaitPopup());

		// Coming back from the content or result screens keeps the recorded start screen, so the
		// back button still leads to the screen study abroad was entered from.
		if ((SequenceManager.Instance.PrebPrefabName != "ui_study_abroad_content")
		&& (SequenceManager.Instance.PrebPrefabName != "ui_study_abroad_result"))
		{
			lsa.startSequence = SequenceManager.Instance.PrebPrefabName;
		}
	}

	#region チュートリアルメッセージ関数

	//全てを知る秘書 チーム所属選手の留学紹介メッセージ
	void TutAll1stCommentTop(){
		// Each tutorial step loads its text from the message table by id and moves the secretary
		// window to secretary_pos_y. This first step also turns gray-out on, and Tut1stCommentTop
		// turns it off again.
		LdbMessage ldbMsg = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject window = TutorialManager.ShowTheLargeSecretarySayingThat(ldbMsg.GetMessage(tutorial_top_msg_a01));
		Vector3 pos = window.transform.localPosition;
		pos.y = secretary_pos_y;
		window.transform.localPosition = pos;
		TutorialManager.SetIsGrayout(true);
	}
	//全てを知る秘書 留学ボーナスアイテム紹介メッセージ
	void TutAll2ndCommentTop(){
		LdbMessage ldbMsg = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject window = TutorialManager.ShowTheLargeSecretarySayingThat(ldbMsg.GetMessage(tutorial_top_msg_a02));
		Vector3 pos = window.transform.localPosition;
		pos.y = secretary_pos_y;
		window.transform.localPosition = pos;
	}
	//全てを知る秘書 留学と特訓・ビルダーの比較メッセージ
	void TutAll3rdCommentTop(){
		LdbMessage ldbMsg = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject window = TutorialManager.ShowTheLargeSecretarySayingThat(ldbMsg.GetMessage(tutorial_top_msg_a03));
		Vector3 pos = window.transform.localPosition;
		pos.y = secretary_pos_y;
		window.transform.localPosition = pos;
	}
	//小さい秘書さん ガイド矢印紹介メッセージ
	void Tut1stCommentTop(){
		//メッセージ
		LdbMessage ldbMsg = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject window = TutorialManager.ShowTheSmallSecretarySayingThat(ldbMsg.GetMessage(tutorial_top_msg_01));
		Vector3 pos = window.transform.localPosition;
		pos.y = secretary_pos_y;
		window.transform.localPosition = pos;
		TutorialManager.SetIsGrayout(false);
		//チュートリアルUI
		tutorialPanel.SetActive(true);
	}
	//小さい秘書さん ガイド矢印をタップしてメッセージ
	void Tut2ndCommentTop(){
		//メッセージ
		LdbMessage ldbMsg = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject window = TutorialManager.ShowTheSmallSecretarySayingThat(ldbMsg.GetMessage(tutorial_top_msg_02));
		Vector3 pos = window.transform.localPosition;
		pos.y = secretary_pos_y;
		window.transform.localPosition = pos;
	}
	//全てを知る秘書 留学の終了紹介メッセージ
	void Tut1stCommentResult(){
		LdbMessage ldbMsg = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject window = TutorialManager.ShowTheLargeSecretarySayingThat(ldbMsg.GetMessage(tutorial_result_msg_01));
		Vector3 pos = window.transform.localPosition;
		pos.y = secretary_pos_y;
		window.transform.localPosition = pos;
		TutorialManager.SetIsGrayout(true);
	}
	//全てを知る秘書 留学の終了メッセージ
	void Tut2ndCommentResult(){
		LdbMessage ldbMsg = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject window = TutorialManager.ShowTheLargeSecretarySayingThat(ldbMsg.GetMessage(tutorial_result_msg_02));
		Vector3 pos = window.transform.localPosition;
		pos.y = secretary_pos_y;
		window.transform.localPosition = pos;
	}

	//チュートリアルを終わりにする関数
	void TutFinish(){
		TutorialManager.SetIsGrayout(false);
		tutorialPanel.SetActive(false);
		SetBackSequenceFlag(true);
		TutorialManager.FinalizeTutorial();
	}

	#endregion チュートリアルメッセージ
		
	
	//StartSequenceに返すフラグ設定
	public void SetBackSequenceFlag(bool _enable)
	{
		canReturnByHWButton = _enable;
	}

	//戻るボタン
	private void TouchBackButton() 
	{
		// Like every tap handler here, this ignores input while a command popup is showing or a
		// screen change is in progress.
		if (show_connecting_popup)
		{
			return;
		}
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// The two my-page screens return through TouchBackMyPage; any other recorded start screen
		// is changed to directly.
		if(lsa.startSequence!="ui_mypage" && lsa.startSequence!="ui_pre_mypage"){
			ChangeSequence(lsa.startSequence);
		}else{
			TouchBackMyPage();
		}
	}
	
	//開放ボタン
	private void TouchOpenButton(int no)
	{
		if (show_connecting_popup)
		{
			return;
		}
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		currentSlot = no;

		GameObject ppy = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_message_yesno", new Vector3(0, 0, -20), this
		);
		ui_popup_message_yesno ppmessageyesno = ppy.GetComponent<ui_popup_message_yesno>();
		ppmessageyesno.SetTitle("スロット解放確認", 0, 0, true);
		// If the unlock item is held, yes opens the slot with that item. Otherwise the GB message
		// is shown, and yes either opens with GB, when IsSlotGBNeed returns zero or less, or goes
		// to the GB shop.
		isOpenEnable = lsa.IsSlotOpenItemEnable(no);
		string msg;
		if (isOpenEnable)
		{
			msg = lsa.GetSlotOpenMessage(no);
			// The popup is given handler names as strings together with target, so these strings
			// must match the method names in this class.
			ppmessageyesno.yesFunctionName = "OnYesSlotOpen";
		}
		//必要なアイテムが持ってない場合
		else
		{
			msg = lsa.GetSlotOpenMessageGB(no, false);
		
			int need = lsa.IsSlotGBNeed(currentSlot);
			if(need <= 0){
				// テストでメッセージは出させるが解放する
				ppmessageyesno.yesFunctionName = "OnYesSlotOpen";
			}else{
				ppmessageyesno.yesFunctionName = "OnYesGBBuy";
			}
		}
		ppmessageyesno.SetMessage(msg);
		ppy.GetComponent<ResizePopup>().SizeToFit();
		ppmessageyesno.target = gameObject;
		ppmessageyesno.noFunctionName = "OnNoSlotOpen";
	}
	
	//開放のyesが押された場合
	private void OnYesSlotOpen()
	{
		StartCoroutine(OpenSlotCmd());
	}
	
	//開放のnoが押された場合
	private void OnNoSlotOpen()
	{
		// Clears the selection so that no later handler acts on the declined slot.
		currentSlot = -1;
	}
	
	//GB開放のyesが押された場合
	private void OnYesSlotOpneGB()
	{
		int need = lsa.IsSlotGBNeed(currentSlot);
		if (need <= 0)
		{
			isOpenEnable = false;
			StartCoroutine(OpenSlotCmd());
		}
		else
		{
			GameObject ppy = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_message_yesno", new Vector3(0, 0, -20), this
			);
			ui_popup_message_yesno ppmessageyesno = ppy.GetComponent<ui_popup_message_yesno>();
			ppmessageyesno.SetTitle("スロット解放確認", 0, 0, true);
			string msg = lsa.GetSlotOpenMessageGB(currentSlot, false);
			ppmessageyesno.SetMessage(msg);
			ppmessageyesno.yesFunctionName = "OnYesGBBuy";
			ppmessageyesno.noFunctionName = "OnNoSlotOpen";
		}
	}
	
	//GB開放ボタン
	private void TouchGbOpenButton(int no)
	{
		if (show_connecting_popup)
		{
			return;
		}
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		currentSlot = no;
		// Forces GB payment, so OpenSlotCmd sends the slot's gbNum whatever the item stock.
		isOpenEnable = false;
		
		GameObject ppy = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_message_yesno", new Vector3(0, 0, -20), this
		);
		ui_popup_message_yesno ppmessageyesno = ppy.GetComponent<ui_popup_message_yesno>();
		ppmessageyesno.SetTitle("スロット解放確認", 0, 0, true);
		
		int need = lsa.IsSlotGBNeed(currentSlot);
		string msg = lsa.GetSlotOpenMessageGB(currentSlot, true);
		if(need <= 0){
			//テストでメッセージは出させるが解放する
			ppmessageyesno.yesFunctionName = "OnYesSlotOpen";
		}else{
			ppmessageyesno.yesFunctionName = "OnYesGBBuy";
		}
		ppmessageyesno.SetMessage(msg);
		ppy.GetComponent<ResizePopup>().SizeToFit();
		ppmessageyesno.target = gameObject;
		ppmessageyesno.noFunctionName = "OnNoSlotOpen";
	}
	
	//GB開放のbuy処理
	private void OnYesGBBuy()
	{
		// Opens the GB shop popup instead of opening the slot; nothing here opens the slot after
		// the purchase.
		GameObject ppy = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_shop", new Vector3(0, 0, -20), this
		);
		ui_shop_GB.ShopType shopType = ui_shop_GB.ShopType.GbShop;
		ppy.GetComponent<ui_popup_shop>().Init(shopType);
	}
	
	//設定ボタン
	private void TouchSettingButton(int no)
	{
		if (show_connecting_popup)
		{
			return;
		}
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// currentNo tells the content screen which slot to work on.
		lsa.currentNo = no;

		// The waiting popup stays up across the screen change and is closed here only when
		// ChangeSequence returns false.
		GameObject waiting = ui_popup_waiting.Open();
		if (ChangeSequence("ui_study_abroad_content") == false)
		{
			if (null != waiting)
			{
				waiting.GetComponent<ui_popup_waiting>().Close();
			}
		}
	}
	
	//留学中ボタン
	private void TouchStudyingButton(int no)
	{
		if (show_connecting_popup)
		{
			return;
		}
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// Same flow as TouchSettingButton, reached from a row whose study is in progress.
		lsa.currentNo = no;
		
		GameObject waiting = ui_popup_waiting.Open();
		if (ChangeSequence("ui_study_abroad_content") == false)
		{
			if (null != waiting)
			{
				waiting.GetComponent<ui_popup_waiting>().Close();
			}
		}
	}
	
	//留学結果ボタン
	private void TouchResultButton(int no)
	{
		if (show_connecting_popup)
		{
			return;
		}
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		LdbStudyAbroad lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		// resultSlotNo tells the result screen which slot to show; the screen changes only after
		// yes.
		lsa.resultSlotNo = no;
		
		GameObject ppy = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_message_yesno", new Vector3(0, 0, -20), this
		);
		ui_popup_message_yesno ppmessageyesno = ppy.GetComponent<ui_popup_message_yesno>();
		ppmessageyesno.SetTitle("帰国", 0, 0, true);
		ppmessageyesno.SetMessage("留学結果を確認しますか?");
		ppmessageyesno.target = gameObject;
		ppmessageyesno.yesFunctionName = "TouchResultPopupYesButton";
		ppy.GetComponent<ResizePopup>().SizeToFit();
	}
	
	private void TouchResultPopupYesButton()
	{
		ChangeSequence("ui_study_abroad_result");
	}
	
	//すでに終わってましたアラート
	private void TouchNoShorteningButton(int no)
	{
		if (show_connecting_popup)
		{
			return;
		}
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		GameObject ppm = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_message", new Vector3(0, 0, -20), this
		);
		ui_popup_message ppmessage = ppm.GetComponent<ui_popup_message>();
		ppmessage.SetTitle("現在留学中", false, 0f);
		ppmessage.SetMessage("留学が既に完了していたため\nゴールデンボールは使われませんでした");
		ppm.GetComponent<ResizePopup>().SizeToFit();
		// States are refreshed and the row is redrawn, so it stops offering shortening for a study
		// that has already ended.
		lsa.StateUpdate();
		goSlot[no].SetSlotData(gameObject, no);
	}
	//短縮ボタン
	private void TouchShorteningButton(int no)
	{
		if (show_connecting_popup)
		{
			return;
		}
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		GameObject ppy = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_message_yesno", new Vector3(0, 0, -20), this
		);
		ui_popup_message_yesno ppmessageyesno = ppy.GetComponent<ui_popup_message_yesno>();
		ppmessageyesno.SetTitle("現在留学中", 0, 0, true);
		
		string msg = "";
		// A value of zero or less from IsShorteningGBNeed lets yes shorten directly; otherwise yes
		// goes to the GB shop.
		int need = lsa.IsShorteningGBNeed();
		msg = lsa.GetSlotShorteningMessage();
		if(need <= 0){
			ppmessageyesno.yesFunctionName = "OnYesSlotShortening";
		}else{
			ppmessageyesno.yesFunctionName = "OnYesGBBuy";
		}
	
		ppmessageyesno.SetMessage(msg);
		ppy.GetComponent<ResizePopup>().SizeToFit();
		ppmessageyesno.noFunctionName = "OnNoSlotShortening";
		ppmessageyesno.target = gameObject;
		// The slot is stored only here, after the popup is built; OnYesSlotShortening and
		// ShorteningCmd both read it.
		currentSlot = no;
	}
	
	//短縮保留のyesが押された場合
	private void OnYesSlotShortening()
	{
		// The countdown may reach zero while the popup is open, and the row then turns
		// isGBShortning off. In that case the already-finished alert is shown instead of the
		// command being sent.
		if (goSlot[currentSlot].GetIsGBShortning())
		{
			StartCoroutine(ShorteningCmd());
		}
		else
		{
			TouchNoShorteningButton(currentSlot);
		}
	}
	
	//短縮保留のnoが押された場合
	private void OnNoSlotShortening()
	{
		currentSlot = -1;
	}

	// プレイヤーアイコンの押下
	private void OnClickPlayerIcon(long _player_id)
	{
		if (show_connecting_popup)
		{
			return;
		}
		
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		// Opens player detail only when no such popup is already open.
		if (seq_player_detail_popup.IsOpen == 0)
		{
			GameObject ppGo = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, 0), this);
			if (null != ppGo)
			{
				back_sequence = string.Empty;
				SeqBase pPlayerDetailSeq = ppGo.GetComponent<seq_player_detail_popup>();
				if (null != pPlayerDetailSeq)
				{
					seq_player_detail_popup playerDetailPopup = pPlayerDetailSeq as seq_player_detail_popup;
					// ポップアップの初期化
					playerDetailPopup.Init(
						_player_id,
						UI_PDP_ButtonsController.MODE.ONE_BUTTON,
						seq_player_detail_popup.E_PLAYER_CATEGORY.MY,
						-20f, null, string.Empty
					);
					//ポップアップを閉じた際のメッセージ送信先を指定
					playerDetailPopup.SetClosedMessageReceiver(this.gameObject, "OnClosedPlayerDetailPP");
				}
			}
		}
	}
	
	//短縮保留コマンド
	private IEnumerator ShorteningCmd()
	{
		// Blocks input, shows the connecting popup, then polls the command once per frame until it
		// finishes.
		show_connecting_popup = true;
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_connecting", new Vector3(0, 0, -10), this
		);
		
		NwCmdStudyAbroadShortening nwsas = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadShortening>();
		nwsas.ExecCmd(currentSlot, lsa.GetShorteningGBNum());
		while(!nwsas.IsFinished())
		{
			yield return null;
		}
		
		if (null != connectingPopup)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		// The row applies the shortening to the table, the slot is marked finished, and the row is
		// redrawn from that state so it shows its result button.
		goSlot[currentSlot].ProccessShortening();
		
		lsa.slotData[currentSlot].state = 3;	//留学終了
		goSlot[currentSlot].SetSlotData(gameObject, currentSlot);
		Header.Instance.Refresh();

		GameObject ppm = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_message", new Vector3(0, 0, -20), this
		);
		ui_popup_message ppmessage = ppm.GetComponent<ui_popup_message>();
		ppmessage.SetTitle("現在留学中", false, 0f);
		ppmessage.SetMessage("留学が完了しました");
		// Dismissing this popup calls OnFinishPopup, which is what re-enables input.
		ppm.GetComponent<OneButtonPopup>().onTouchButton = new OneButtonPopup.OnTouchButton(OnFinishPopup);
		ppm.GetComponent<ResizePopup>().SizeToFit();
		
		currentSlot = -1;
		yield return null;
	}
	
	//開放コマンド
	private IEnumerator OpenSlotCmd()
	{
		show_connecting_popup = true;
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_connecting", new Vector3(0, 0, -10), this
		);

		int type;
		int param;
		int num;
		// isOpenEnable picks the payment: the slot's configured item, or GB sent as a SPEC item
		// with the slot's gbNum count.
		if (isOpenEnable)
		{
			type = lsa.openSlot[currentSlot].itemType;
			param = lsa.openSlot[currentSlot].itemParam;
			num = lsa.openSlot[currentSlot].itemNum;
		}
		else
		{
			type = (int)FieldItem.TYPE.SPEC;
			param = (int)FieldItem.SPEC_ID.GB;
			num = lsa.openSlot[currentSlot].gbNum;
		}
		NwCmdStudyAbroadSlotOpen nwsas = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadSlotOpen>();
		nwsas.ExecCmd(currentSlot, type, param, num);
		// Polled once per frame; the screen stays blocked by show_connecting_popup meanwhile.
		while(!nwsas.IsFinished())
		{
			yield return null;
		}
		
		if (null != connectingPopup)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
		
		// A zero from GetIsSlotOpen is treated as success; any other value leaves the slot locked
		// and shows the warning popup.
		if (lsa.GetIsSlotOpen() == 0)
		{
			lsa.slotData[currentSlot].state = 1;	//スロット開放済み
			// slotNum grows by one but never past the maximum, and a new locked row is appended at
			// that index while room remains. With 5 slots max, opening slot 2 when slotNum was 2
			// makes it 3 and adds row 3; opening the last slot adds nothing.
			if (lsa.slotNum < lsa.GetSlotMax())
			{
				lsa.slotNum++;
			}
			goSlot[currentSlot].SetSlotData(gameObject, currentSlot);

			//スロットが足りなかったら追加
			int curSlotNum = lsa.slotNum;
			if (curSlotNum < lsa.GetSlotMax())
			{
				AddSlot(curSlotNum);
			}
			
			Header.Instance.Refresh();

			GameObject ppm = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_message", new Vector3(0, 0, -20), this
			);
			ui_popup_message ppmessage = ppm.GetComponent<ui_popup_message>();
			ppmessage.SetTitle("スロット解放確認", false, 0f);
			// Slot numbers are shown from 1, so slot index 2 appears as slot 3.
			ppmessage.SetMessage("スロット" + (currentSlot + 1).ToString() + "を解放しました");
			ppm.GetComponent<OneButtonPopup>().onTouchButton = new OneButtonPopup.OnTouchButton(OnFinishPopup);
			ppm.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			GameObject ppm = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_message", new Vector3(0, 0, -20), this
			);
			ui_popup_message ppmessage = ppm.GetComponent<ui_popup_message>();
			ppmessage.SetTitle("警告！", false, 0f);
			ppmessage.SetMessage("アイテム数の確認がとれず\n解放ができませんでした");
			ppm.GetComponent<OneButtonPopup>().onTouchButton = new OneButtonPopup.OnTouchButton(OnFinishPopup);
			ppm.GetComponent<ResizePopup>().SizeToFit();
		}
		yield return null;
	}

	// ダイアログを閉じた
	void OnFinishPopup()
	{
		// Only the result popups of the two command coroutines register this method, so input
		// stays blocked from the start of a command until the user closes its popup.
		show_connecting_popup = false;
	}
	
	//SLOT追加
	private void AddSlot(int no)
	{
		//新規作成
		GameObject go = NGUITools.AddChild(scrollBass, slotPrefab);
		if (null != go)
		{
			slideList.Add(go);
			// Rows stack downward 220 units apart, starting just below the top: row 0 sits at y -1
			// and row 2 at y -441.
			go.transform.localPosition = new Vector3(16, no * -220 - 1, go.transform.localPosition.z);
			// The row is stored in goSlot before SetSlotData, so handlers can reach it by slot
			// number. This screen's object is passed as the target for the row's taps.
			goSlot[no] = go.GetComponent<StudyAbroadTopSlot>();
			go.GetComponent<StudyAbroadTopSlot>().SetSlotData(gameObject, no);
			
		}
	}

}
