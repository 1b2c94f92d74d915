/*
 * Runs the screen for editing the current deck's substitution plans. It holds three plan types,
 * each shown in its own slot and backed by a working plan, localPlan, that Start fills from the
 * deck's stored plan and the bench size. The clear, auto and per-entry setting buttons each open a
 * popup and record their target in currentType, currentDeckType and currentIndex. The popup's
 * callback then writes localPlan and refreshes that slot. Leaving through the footer writes
 * localPlan back into the deck and triggers the network deck update. On a first visit a tutorial
 * runs, with hardware back disabled until TutFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// サブデッキ指令画面
/// </summary>
public class SubdeckPlan : SeqBase {
	
	public GameObject slotPlanPrefab;	// サブスロットプレハブ
	public GameObject scrollBass;		// スクロールバス

	// 通信待ち用ポップアップ
	private ui_popup_waiting pp_waiting = null;

	//スロットデータ
	private GameObject[] planSlot;

	//プランデータ
	private LdbPlan currentPlan;
	/// <summary>
	/// localPlan is the only plan this screen edits. currentPlan is read just by CheckWarning as
	/// the source for usable entries, and SavePlan hands localPlan to the deck's plan through Save.
	/// </summary>
	private LdbPlan localPlan;

	//オート用プランデータ
	private LdbPlan.PlanData autoPlan;

	//0以上のメンバー数
	private int benchNum;

	//オート用のポップアップ
	private GameObject popupAuto;
	
	//設定用のポップアップ
	private GameObject popupSet;

	/// <summary>
	/// -1 means no operation is pending. Each Touch handler sets these before opening a popup, and
	/// the matching yes, no or decide callback resets them.
	/// </summary>
	private int currentType = -1;
	private int currentDeckType = -1;
	private int currentIndex = -1;

	//チュートリアルの表示位置
	private float secretary_pos_y = -300f;

	#region Tutorial用テキスト番号
	const int tutorial_msg_01 = 642;
	const int tutorial_msg_02 = 643;
	const int tutorial_msg_03 = 644;
	#endregion
	
	/// <summary>
	/// Reuses a waiting popup that already exists in the scene, so WaitPopup can close it later. It
	/// also routes the footer click to TouchFooterButton, which saves before leaving.
	/// </summary>
	void Awake() {
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.ShowFooter();

		GameObject go  = GameObject.Find("ui_popup_waiting(Clone)");
		if (null != go) {
			pp_waiting = go.GetComponent<ui_popup_waiting>();
		}

		//戻るボタン
		if (Singleton<Footer>.Instance != null) {
			Singleton<Footer>.Instance.methodOnClick = TouchFooterButton;
		}
	}

	//0以下チェック
	public void CheckWarning(int type,bool flg = true) {
		// For each of the three entries of one plan type, indexes below benchNum are refilled from
		// currentPlan when flg is true. Indexes at or above benchNum are forced to -2, which
		// TouchResistButton treats as not settable. For example, benchNum 1 copies entry 0 and
		// sets entries 1 and 2 to -2.
		for(int i = 0;i < 3;i++) {
			if(i < benchNum) {
				if(flg) {
					localPlan.data[type].player[i].stamen_deck_ids = currentPlan.data[type].player[i].stamen_deck_ids;
					localPlan.data[type].player[i].bench_deck_ids = currentPlan.data[type].player[i].bench_deck_ids;
				}
			}
			else {
				localPlan.data[type].player[i].stamen_deck_ids = -2;
				localPlan.data[type].player[i].bench_deck_ids = -2;
			}
		}
	}

	/// <summary>
	/// Keeps the waiting popup visible for 0.7 seconds after Start before closing it. Nothing
	/// happens if Awake found no popup.
	/// </summary>
	IEnumerator WaitPopup() {
		yield return new WaitForSeconds(0.7f);

		if (null != pp_waiting) {
			pp_waiting.Close();
		}
	}

	void Start() {
		LdbDeck tableDeck = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck deck = tableDeck.GetCurDeck();

		localPlan = new LdbPlan();
		currentPlan = deck.plan;
		
		autoPlan = new LdbPlan.PlanData();
		
		// Counts the bench management ids above zero. For example, ids {12, 0, 7} give benchNum 2.
		// That count caps the usable plan entries here and in CreateAutoPlan.
		benchNum = 0;
		for(int i = 0;i < deck.bench_info.player_mng_ids.Length;i++) {
			if(deck.bench_info.player_mng_ids[i] > 0) {
				benchNum += 1;
			}
		}
		
		// This must run before InitSlotData, because the slots are built from localPlan.data.
		for(int i = 0;i < 3;i++) {
			CheckWarning(i);
		}

		InitSlotData();
		
		//チュートリアルの確認
		if (TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.PlanSetting) == false) {
			// チュートリアル中はシーケンスバック無効
			SetBackSequenceFlag(false);

			// チュートリアル設定
			TutorialManager.AddMethodOnClick(Tut1stComment);	// 第一コメント程登録
			TutorialManager.AddMethodOnClick(Tut2ndComment);	// 第二コメント程登録
			TutorialManager.AddMethodOnClick(Tut3rdComment);	// 第三コメント程登録
			TutorialManager.AddMethodOnClick(TutFinish);		// チュートリアル終了時

			// チュートリアルスタート
			TutorialManager.WaitForTutorial();
		}

		// Started whether or not the tutorial runs.
		StartCoroutine(WaitPopup());
	}
	
	private void Tut1stComment() {
		LdbMessage tableMessage = LDBManager.Instance.GetTable<LdbMessage>();
		// Shows tutorial message 642 through the large secretary, pins its y to secretary_pos_y
		// and turns on the gray overlay. The next two steps do the same without the overlay call.
		GameObject sec = TutorialManager.ShowTheLargeSecretarySayingThat(tableMessage.GetMessage(tutorial_msg_01));
		// 位置がまばらなので矯正
		Vector3 sec_pos = sec.transform.localPosition;
		sec_pos.y = secretary_pos_y;
		sec.transform.localPosition = sec_pos;
		TutorialManager.SetIsGrayout(true);
	}

	private void Tut2ndComment() {
		LdbMessage tableMessage = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject sec = TutorialManager.ShowTheLargeSecretarySayingThat(tableMessage.GetMessage(tutorial_msg_02));
		// 位置がまばらなので矯正
		Vector3 sec_pos = sec.transform.localPosition;
		sec_pos.y = secretary_pos_y;
		sec.transform.localPosition = sec_pos;
	}

	private void Tut3rdComment() {
		LdbMessage tableMessage = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject sec = TutorialManager.ShowTheLargeSecretarySayingThat(tableMessage.GetMessage(tutorial_msg_03));
		// 位置がまばらなので矯正
		Vector3 sec_pos = sec.transform.localPosition;
		sec_pos.y = secretary_pos_y;
		sec.transform.localPosition = sec_pos;
	}

	private void TutFinish() {
		// シーケンスバック有効にして
		SetBackSequenceFlag(true);
		// Tutorialを終了させる
		TutorialManager.FinalizeTutorial();
	}

	/// <summary>
	/// チュートリアルによる強制ページ遷移用にシーケンスバック状態の設定
	/// </summary>
	public void SetBackSequenceFlag(bool _enable) {
		// canReturnByHWButton comes from SeqBase. It stays false for the whole tutorial, so the
		// hardware back button can't leave mid-guide.
		canReturnByHWButton = _enable;
	}

	// フッターボタンが押された時の処理
	private void TouchFooterButton() {
		FinishSubdeckPlan();
	}

	/// <summary>
	/// Saves first, then drops the footer callback so it can't fire a second save. If
	/// ChangeSequence to "ui_player_hensei" returns false, this closes the waiting popup it opened
	/// itself.
	/// </summary>
	private void TouchBackButton()
	{
		FinishSubdeckPlan();
		
		// フッターボタンが押されたのでコールバックを解除
		if (Singleton<Footer>.Instance != null) {
			Singleton<Footer>.Instance.methodOnClick = null;
		}
		
		GameObject goPopup = ui_popup_waiting.Open(new Vector3(0f, 0f, -20f));
		if (!ChangeSequence("ui_player_hensei", false, true)) {
			if (goPopup != null) {
				// Popup消去
				ui_popup_waiting sc = goPopup.GetComponent<ui_popup_waiting>();
				sc.Close();
			}
		}
	}

	void FinishSubdeckPlan() {
		// SavePlan must come before UpdateNetworkDeck so the upload carries the edited plan.
		SavePlan();

		// 自動保存
		LdbDeck tableDeck = LDBManager.Instance.GetTable<LdbDeck>();
		tableDeck.UpdateNetworkDeck();
	}

	void SavePlan() {
		LdbDeck tableDeck = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck deck = tableDeck.GetCurDeck();

		deck.plan.Save(localPlan);
	}

	void TouchResistClubButton(int[] param)
	{
		// The param argument isn't read. This only opens a waiting popup and closes it again if
		// the sequence change fails.
		GameObject goPopup = ui_popup_waiting.Open(new Vector3(0f, 0f, -20f));
		if (!ChangeSequence("ui_study_abroad_content", false, true)) {
			if (goPopup != null) {
				// Popup消去
				ui_popup_waiting sc = goPopup.GetComponent<ui_popup_waiting>();
				sc.Close();
			}
		}
	}

	//スロットデータ
	void InitSlotData() {
		//座標管理
		int num = 0;

		planSlot = new GameObject[3];

		// Each slot sits 360 units below the previous one: y = 0, -360, -720, with z 2 less than
		// the prefab's own. num advances even when AddChild returns null, so positions stay fixed,
		// but that planSlot entry stays null.
		for(int i = 0; i < 3;i++) {
			//プランスロット
			GameObject slotPlan = NGUITools.AddChild(scrollBass,slotPlanPrefab);

			if (null != slotPlan) {
				planSlot[i] = slotPlan;

				//プランスロットの座標
				slotPlan.transform.localPosition = new Vector3(16f,num * -360,slotPlan.transform.localPosition.z - 2f);
				//プランスロットの初期化
				slotPlan.GetComponent<SubdeckContentSlotPlan>().SetSlotData(gameObject,i,localPlan.data[i]);
			}
			num++;
		}

		//スコールバー更新
		BoxCollider scrollBase = scrollBass.GetComponent<BoxCollider>();
		if (null != scrollBase) {
			// Sizes the scroll collider to the bounds of every widget under this screen. The
			// center is set to (size.x/2, -size.y/2, 0), so the box extends right and down from
			// the origin. For example, a size of (640, 1080) gives a center of (320, -540).
			scrollBase.size = NGUIMath.CalculateRelativeWidgetBounds(this.gameObject.transform).size;
			
			Vector3 temp = scrollBase.center;
			temp.x = scrollBase.size.x / 2f;//このタイミングでx軸は0で固定！
			temp.y = -scrollBase.size.y/2f;
			temp.z = 0f;
			
			scrollBase.center = temp;
		}
	}

	//全消去ボタン
	public void TouchClearButton (int type) {
		// The yes/no popup calls back by method name on this object, so OnYesClear and OnNoClear
		// must keep those names and stay public.
		currentType = type;

		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno"
			, new Vector3(0f, 0f, -20f), this);

		ui_popup_message_yesno pp = go.GetComponent<ui_popup_message_yesno>();

		pp.SetTitle("確認",0,0,true);

		string message = "項目内の設定を初期状態に戻します";
		pp.SetMessage(message);
		go.GetComponent<ResizePopup>().SizeToFit();
		
		pp.target = gameObject;
		pp.yesFunctionName = "OnYesClear";
		pp.noFunctionName = "OnNoClear";
	}

	//全消去確認
	public void OnYesClear() {
		//消去動作
		localPlan.data[currentType].Clear();

		// flg is false so the cleared entries aren't refilled from currentPlan. Entries beyond the
		// bench count are still forced back to -2.
		CheckWarning(currentType, false);
		planSlot[currentType].GetComponent<SubdeckContentSlotPlan>().ResettingSlotData(localPlan.data[currentType]);
		currentType = -1;
	}
	
	public void OnNoClear() {
		currentType = -1;
	}

	//オートボタン
	public void TouchAutoButton(int type) {
		// With no bench players, auto is refused with the warning popup and currentType is left
		// unchanged.
		if(benchNum <= 0) {
			//ベンチいないならオート不可能
			ShowNoSet();
			return;
		}

		currentType = type;

		//オート用プラン作成
		CreateAutoPlan(type);

		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_plan_auto"
		                                                              , new Vector3(0f, 0f, -20f), this);
		
		ui_popup_plan_auto pp = go.GetComponent<ui_popup_plan_auto>();

		pp.SetPlanData(autoPlan);

		pp.SetTitle("確認");
		
		pp.target = gameObject;
		pp.yesFunctionName = "OnYesAuto";
		pp.noFunctionName = "OnNoAuto";
	}
	
	//オート確認
	public void OnYesAuto() {
		//自動設定
		for(int i = 0;i < 3;i++) {
			// Copies all three entries of the auto plan over the chosen type. autoPlan was built
			// for that type and benchNum in TouchAutoButton.
			localPlan.data[currentType].player[i].stamen_deck_ids = autoPlan.player[i].stamen_deck_ids;
			localPlan.data[currentType].player[i].bench_deck_ids = autoPlan.player[i].bench_deck_ids;
		}
		//更新
		planSlot[currentType].GetComponent<SubdeckContentSlotPlan>().ResettingSlotData(localPlan.data[currentType]);
		currentType = -1;
	}
	
	public void OnNoAuto() {
		currentType = -1;
	}

	/// <summary>
	/// オート用プラン作成
	/// </summary>
	/// <param name="type">Type.</param>
	void CreateAutoPlan(int type) {
		autoPlan.CreateAutoPlan(type,benchNum);
	}

	//設定ボタン
	public void TouchResistButton(int[] param) {
		
		// Taps are ignored while the player detail popup or this screen's settings or explanation
		// popup is open.
		if(seq_player_detail_popup.IsOpen != 0) {
			return;
		}
		if(popupAuto != null || popupSet != null) {
			//ポップアップ表示中なら動かさない
			return;
		}
		
		//パラメーター
		currentType = param[0];
		currentDeckType = param[1];
		currentIndex = param[2];

		//タイプからIDを取得
		int id = -1;
		if(currentDeckType == (int)LdbPlan.DeckType.STAMEN) {
			id = localPlan.data[currentType].player[currentIndex].stamen_deck_ids;
		}
		else {
			id = localPlan.data[currentType].player[currentIndex].bench_deck_ids;
		}
		
		//未登録
		if(id == -2) {
			//設定不可能
			ShowNoSet();
			return;
		}

		//ポップアップ
		popupSet = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_plan_settings"
		                                             , new Vector3(0f, 0f, -20f), this);
		// popupSet stays non-null until OnDecidePlan runs, which blocks further setting taps. The
		// popup reports its choice through the "OnDecidePlan" name.
		popupSet.GetComponent<seq_plan_settings>().Init(gameObject, "OnDecidePlan", currentDeckType, id, localPlan.data[currentType],-10f);
	}

	//ベンチプレイヤーなし
	public void ShowNoSet() {
		string message = "ベンチ選手がいないため\n" + "設定出来ません";

		// ベンチ選手がいないため設定出来ません
		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message"
		                                             , new Vector3(0f, 0f, -20f), this);
		// Reused for every blocked action: auto with no bench players and any entry marked -2.
		go.GetComponent<ui_popup_message>().SetTitle("警告！", false, 0f);
		go.GetComponent<ui_popup_message>().message.text = message;
		go.GetComponent<ResizePopup>().SizeToFit();
	}

	//自動交代
	void OnClickAutoIcon() {
		
	}
	
	//選手情報
	void OnClickPlayerIcon(long _player_id) {
		// シーケンスが変化中はポップアップを開かない
		if (SequenceManager.Instance.IsChanging() == true)
			return;
		
		// 自動設定が開いているならムシ
		if(popupAuto != null) {
			return;
		}

		// ポップアップ表示中ならポップアップ開かない
		if(seq_player_detail_popup.IsOpen == 0) {
			GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0f, 0f, 0f), this);
			if (null != go) {
				back_sequence = string.Empty;
				seq_player_detail_popup sc = go.GetComponent<seq_player_detail_popup>();
				if (null != sc) {
					// The detail popup reports back through OnDecidePlayerDetail and, when closed,
					// through "OnClosedPlayerDetailPP" sent to this object.
					sc.Init(_player_id, UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_SYUUTOKU, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -20f, null, string.Empty, false, -1, -1, -1);
					sc.SetClosedMessageReceiver(this.gameObject, "OnClosedPlayerDetailPP");
					sc.player_detail_result = OnDecidePlayerDetail;
				}
			}
		}
	}

	/// <summary>
	/// Any result other than NONE means the player flow moves on. The settings popup is closed
	/// immediately, and the plan is saved and uploaded first.
	/// </summary>
	public void OnDecidePlayerDetail(UI_PDP_ButtonsController.RESULT _result, long _player_manage_id) {
		if( _result != UI_PDP_ButtonsController.RESULT.NONE ) {
			// ポップアップ表示中なら閉じる
			if(popupSet != null) {
				popupSet.GetComponent<seq_plan_settings>().CloseImmediate();
			}
			
			// ページ破棄
			FinishSubdeckPlan();
		}
	}
	
	/// <summary>
	/// ポップアップ側で決定した時のコールバッ
	/// </summary>
	/// <param name="_selectID">_selectID.</param>
	public void OnDecidePlan(int _selectID) {
		
		//ポップアップクローズ
		if(_selectID != -3) {
			//戻り値が確定ならデータ更新
			if(currentDeckType == (int)LdbPlan.DeckType.STAMEN) {
				// Reached only when _selectID isn't -3. With -3, nothing is written, the pending
				// targets are kept, and only popupSet is released below.
				localPlan.data[currentType].player[currentIndex].stamen_deck_ids = _selectID;
			}
			else {
				localPlan.data[currentType].player[currentIndex].bench_deck_ids = _selectID;
			}

			//更新
			planSlot[currentType].GetComponent<SubdeckContentSlotPlan>().ResettingSlotData(localPlan.data[currentType]);

			// Clears the targets only after the slot refresh, which still reads currentType.
			currentType = -1;
			currentIndex = -1;
			currentDeckType = -1;
		}
		
		//消去
		popupSet = null;
	}

	/// <summary>
	/// Each of these four handlers passes its fixed deck type and side to OnClickAuto.
	/// </summary>
	public void OnClickAutoIconOFS() {
		OnClickAuto((int)LdbPlan.DeckType.OFFENSE,(int)LdbPlan.SideType.STAMEN);
	}

	public void OnClickAutoIconDFS() {
		OnClickAuto((int)LdbPlan.DeckType.DEFENSE,(int)LdbPlan.SideType.STAMEN);
	}

	public void OnClickAutoIconOFB() {
		OnClickAuto((int)LdbPlan.DeckType.OFFENSE,(int)LdbPlan.SideType.BENCH);
	}

	public void OnClickAutoIconDFB() {
		OnClickAuto((int)LdbPlan.DeckType.DEFENSE,(int)LdbPlan.SideType.BENCH);
	}

	public void OnClickAuto(int type,int side) {
		// The explanation popup is kept in popupAuto. While that reference is set,
		// OnClickPlayerIcon and IsButtonEnable both block input.
		popupAuto = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -20f), this);
		popupAuto.GetComponent<ui_popup_message>().SetTitle("AUTO設定について", false, 0f);
		//ポジション
		if(side == (int)LdbPlan.SideType.STAMEN) {
			if(type == (int)LdbPlan.DeckType.OFFENSE) {
				popupAuto.GetComponent<ui_popup_message>().message.text = "スタメンのLMF、RMF、OMF、LWG、RWG、FWに\n"
					+ "配置されている選手を優先し、残りのスタミナが\n"
					+ "少ない選手を自動的に交代させます";
			}
			else {
				popupAuto.GetComponent<ui_popup_message>().message.text = "スタメンのLDF、CDF、RDF、DMFに\n"
					+ "配置されている選手を優先し、残りのスタミナが\n"
					+ "少ない選手を自動的に交代させます";
			}
		}
		//ベンチ
		else {
			if(type == (int)LdbPlan.DeckType.OFFENSE) {
				popupAuto.GetComponent<ui_popup_message>().message.text = "ベンチのLMF、RMF、OMF、LWG、RWG、FWを\n"
					+ "得意としている選手を優先的に交代します";
			}
			else {
				popupAuto.GetComponent<ui_popup_message>().message.text = "ベンチのLDF、CDF、RDF、DMFを\n"
					+ "得意としている選手を優先的に交代します";
			}
		}
		//強制でサイズ変更
		popupAuto.GetComponent<ResizePopup>().SizeToFit();
	}

	/// <summary>
	/// Returns false while the auto explanation reference is held or the player detail popup is
	/// open, and true otherwise.
	/// </summary>
	public bool IsButtonEnable()
	{
		// 自動設定が閉じているかどうか
		if (popupAuto != null || seq_player_detail_popup.IsOpen != 0)
			return false;
		
		return true;
	}
}
