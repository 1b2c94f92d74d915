/*
 * Drives the content screen for one study-abroad slot, where a player and a club are paired and
 * the registration is sent. Awake reads the slot number from the LdbStudyAbroad table and derives
 * contentState from that slot's state. It then builds one player row and one club row, whose
 * touches come back here by message and lead to the player select, country or club screens.
 * Registration goes through a yes/no popup and then the ResistCmd coroutine, which sends the
 * network command, branches on the table's result and returns to the study-abroad top screen.
 * Start chooses between two tutorials, one for the screen itself and one for the registration
 * step.
 */
using UnityEngine;
using System.Collections;

public class StudyAbroadContent : SeqBase {
	public GameObject slotPlayerPrefab;
	public GameObject slotClubPrefab;
	public GameObject scrollBass;
	public GameObject btnResist;
	public UISprite btnRText;
	public GameObject tutorialPanelContetnt;
	public GameObject tutorialPanelResist;
	public GameObject lblSlot;

	//  留学content画面、留学Resist window の状態
	private const string DEFAULT_BACK_SEQ = "ui_player_top";
	/// <summary>
	/// 1 while the slot's state is below 2, so the rows can still be edited; 0 once the state is 2
	/// or more. It decides which slot data is shown and whether the buttons are live.
	/// </summary>
	private int contentState;	// lsa.IsEditResist() と同じ意味 ただしlsaを使うので、ローカルで持つ

	// ローカルのスロット状態管理用
	private int slotNo;
	private LdbStudyAbroad lsa;
	private LdbStudyAbroad.SlotData localSlot;
	
	// ui_popup_waiting の参照
	private ui_popup_waiting pp_waiting;
	// ui_popup_connecting の参照
	private GameObject connectingPopup;
	// プレイヤー情報
	private StudyAbroadContentSlotPlayer playerGo;
	
	// -------------------------------------------------- チュートリアル用変数
	private const int tutorial_content_msg_01 = 608;
	private const int tutorial_content_msg_02 = 184;
	private const int tutorial_resist_msg_01 = 614;
	private const int tutorial_resist_msg_02 = 615;
	private float secretary_pos_y = -250;
	
//-----------------------------------------------------------------------------
// 標準的に実装されている関数群
//-----------------------------------------------------------------------------
	/// <summary>
	/// 初期処理
	/// </summary>
	private void Awake()
	{
		// スロット状態の取得
		lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		// slotNo is zero-based, so the label shows it plus one: slot 0 reads as スロット1.
		slotNo = lsa.currentNo;
		lblSlot.GetComponent<UILabel>().text = "スロット" + (slotNo + 1).ToString();

		// スロットの状態で画面内の扱いを変更する
		if(lsa.slotData[slotNo].state < 2) contentState = 1;
		else contentState = 0;

		// チュートリアルパネルは 場合に拠って表示するものを決める
		tutorialPanelContetnt.SetActive(false);
		// Both tutorial panels start hidden; each tutorial's first step shows only the panel it
		// needs.
		tutorialPanelResist.SetActive(false);

		// ローカルのスロットデータ初期化
		InitSlotData();

		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.ShowFooter();

		// ui_popup_waiting の参照、捜す
		GameObject popup_waiting_go = GameObject.Find("ui_popup_waiting(Clone)");
		// Same hand-over as on the club screen: the popup opened by the previous screen is closed
		// by WaitPopup after a delay.
		if(null != popup_waiting_go) {
			pp_waiting = popup_waiting_go.GetComponent<ui_popup_waiting>();
		}
	}
	/// <summary>
	/// ui_popup_waiting のCloseを待つためのコルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator WaitPopup() {
		// popupのCloseを待つ
		yield return new WaitForSeconds(0.7f);
		if(null != pp_waiting) {
			pp_waiting.Close();
		}
	}

	/// <summary>
	/// start
	/// </summary>
	private void Start() {
		// The content tutorial takes priority. The registration tutorial runs only when it has
		// never played and the local slot already has a player, country and club, that is, none of
		// the three is -1. Only the first branch turns the back button off, but TutFinish turns it
		// on in both.
		if(!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.StudyAbroadContent)) {
			SetBackSequenceFlag(false);
			TutorialManager.AddMethodOnClick(Tut1stCommentContent);
			TutorialManager.AddMethodOnClick(TutFinish);
			TutorialManager.WaitForTutorial();
		} else if(!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.StudyAbroadResist) &&
			localSlot.playerId != -1 && localSlot.countryId != -1 && localSlot.clubId != -1
		) {
			TutorialManager.AddMethodOnClick(Tut1stCommentResist);
			TutorialManager.AddMethodOnClick(Tut2ndCommentResist);
			TutorialManager.AddMethodOnClick(TutFinish);
			TutorialManager.WaitForTutorial();
		}

		StartCoroutine(WaitPopup());	// ui_popup_waiting
	}
	
	// チュートリアルのメソッド群
	// １ページ目はResistではない方画面でみせる
	private void Tut1stCommentContent() {
		LdbMessage lm = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject g = TutorialManager.ShowTheSmallSecretarySayingThat( lm.GetMessage(tutorial_content_msg_01) );
		Vector3 p = g.transform.localPosition;
		p.y = secretary_pos_y;
		g.transform.localPosition = p;
		tutorialPanelContetnt.SetActive(true);
		TutorialManager.SetIsGrayout(false);
	}
	private void Tut2ndCommentContent() {
		LdbMessage lm = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject g = TutorialManager.ShowTheSmallSecretarySayingThat( lm.GetMessage(tutorial_content_msg_02) );
		Vector3 p = g.transform.localPosition;
		p.y = secretary_pos_y;
		g.transform.localPosition = p;
	}
	private void Tut1stCommentResist() {
		LdbMessage lm = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject g = TutorialManager.ShowTheSmallSecretarySayingThat( lm.GetMessage(tutorial_resist_msg_01) );
		Vector3 p = g.transform.localPosition;
		p.y = secretary_pos_y;
		g.transform.localPosition = p;
		tutorialPanelResist.SetActive(true);
		TutorialManager.SetIsGrayout(false);
	}
	private void Tut2ndCommentResist() {
		LdbMessage lm = LDBManager.Instance.GetTable<LdbMessage>();
		GameObject g = TutorialManager.ShowTheSmallSecretarySayingThat( lm.GetMessage(tutorial_resist_msg_02) );
		Vector3 p = g.transform.localPosition;
		p.y = secretary_pos_y;
		g.transform.localPosition = p;
	}
	private void TutFinish() {
		// なんか紫に明るくなってる時があるので、とりあえずOFF
		tutorialPanelContetnt.SetActive(false);
		tutorialPanelResist.SetActive(false);
		SetBackSequenceFlag(true);
		TutorialManager.FinalizeTutorial();
	}
	
//-----------------------------------------------------------------------------
// basic function
//-----------------------------------------------------------------------------
	/// <summary>
	/// 特殊バックシーケンスフラグ処理(これ以降は戻るボタン押せないよ）
	/// </summary>
	public void SetBackSequenceFlag(bool _enable) {
		canReturnByHWButton = _enable;
	}
	
	/// <summary>
	/// 戻るボタンを押した際のシーケンス
	/// </summary>
	private void TouchBackButton()
	{
		// ローカルのスロットデータクリア
		lsa.localDataClear();

		GameObject go_pp = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		if(!ChangeSequence("ui_study_abroad_top", false, true) && (null != go_pp)) {
			go_pp.GetComponent<ui_popup_waiting>().Close();
		}
	}

	/// <summary>
	/// 留学スロット得点決定ボタン処理
	/// </summary>
	private void TouchResistButton()
	{
		// The popup calls back by method name on pm.target, so OnYesResist and OnNoResist must
		// keep these exact names on this object. No does nothing and leaves the screen as it was.
		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno", new Vector3(0, 0, -20), this);
		ui_popup_message_yesno pm = go.GetComponent<ui_popup_message_yesno>();
		pm.SetTitle("留学最終確認", 0, 0, true);
		string str = lsa.GetSlotResistMessage();
		pm.SetMessage(str);
		go.GetComponent<ResizePopup>().SizeToFit();

		pm.target = gameObject;
		pm.yesFunctionName = "OnYesResist";
		pm.noFunctionName = "OnNoResist";
	}

	/// <summary>
	/// はいボタンを押したとき
	/// </summary>
	private void OnYesResist() {
		StartCoroutine(ResistCmd());
	}
	private void OnNoResist() {
	}

	/// <summary>
	/// 留学決定押下コルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator ResistCmd()
	{
		// connecting ON
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);

		// 倶楽部データ取得
		LdbStudyAbroad.ClubData cd = lsa.countryData[localSlot.countryId].club[localSlot.clubId];

		// 留学コマンド処理
		// slot state = 2に変更する判定などはここで行っているため
		// コマンドを発行する前にコマンドの作成を行う
		NwCmdStudyAbroadRegist sar = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadRegist>();
		// localSlot holds array positions (converted in GetLdbSlotData), so countryData and club
		// are indexed with them, and the stored IDs of that country and club are what is sent,
		// along with the condition fields from cd.
		sar.ExecCmd(slotNo, localSlot.playerId, lsa.countryData[localSlot.countryId].id, lsa.countryData[localSlot.countryId].club[localSlot.clubId].id,
			cd.conditionBonusType, cd.conditionItemId, cd.conditionNum);
		// Polled once per frame; the coroutine stays here until IsFinished returns true.
		while(!sar.IsFinished()) {
			yield return null;
		}

		// connecting OFF
		if(null != connectingPopup) {
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

		// The result is read from the table after the command. 0 refreshes the header, 1 warns
		// that the item count was not confirmed, and 2 warns that the study data was not confirmed
		// and hands the follow-up to OnErrorPopupFinish. Any other value opens nothing but still
		// reaches the return below.
		int resist = lsa.GetIsResist();
		switch ( resist ) {
		case 0:
			// ヘッダーのみ表示＆消費アイテムリフレッシュ
			Singleton<Header>.Instance.Refresh();
			break;
		case 1:
			GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			ui_popup_message pm = go.GetComponent<ui_popup_message>();
			pm.SetTitle("警告！", false);
			pm.SetMessage("アイテム数の確認がとれず\n留学ができませんでした");
			go.GetComponent<ResizePopup>().SizeToFit();
			break;
		case 2:
			GameObject go2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -20), this);
			ui_popup_message pm2 = go2.GetComponent<ui_popup_message>();
			pm2.SetTitle("警告！", false);
			pm2.SetMessage("留学情報の確認がとれず\n留学ができませんでした");
			go2.GetComponent<ResizePopup>().SizeToFit();
			// For result 2 the popup's button, not this coroutine, starts the refetch and the
			// screen change.
			pm2.GetComponent<OneButtonPopup>().onTouchButton = OnErrorPopupFinish;
			break;
		}
		
		// 留学データを取りなおす ※ error 2はinfo()の取得が失敗しているのでやらない
		if(resist != 2) {
			// 選手は状態を変更
			LdbStudyAbroad.SlotData[] slot_data = lsa.slotData;
			// Only this slot's player is marked, read from slotData after the command finished; -1
			// means the slot has no player.
			if (-1 != slot_data[slotNo].playerId) LDBManager.Instance.GetTable<LdbMyPlayer>().SetIsStudyAbroad(slot_data[slotNo].playerId,1);

			// 戻りシーケンスへ
			GameObject go_pp = ui_popup_waiting.Open(new Vector3(0, 0, -20));
			if(!ChangeSequence("ui_study_abroad_top", false, true) && (null != go_pp)) {
				go_pp.GetComponent<ui_popup_waiting>().Close();
			}

			yield return null;
		}
	}

	private void OnErrorPopupFinish()
	{
		// The coroutine is started by its name as a string, so that name must match the method
		// exactly.
		StartCoroutine("_on_error_popup_finish");
	}

	/// <summary>
	/// ポップアップ表示処理のコルーチン
	/// </summary>
	/// <returns></returns>
	private IEnumerator _on_error_popup_finish() {
		// connecting ON
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);

		// Fetches the study-abroad info again after result 2, then marks the player of every slot
		// that has one, not only this slot.
		NwCmdStudyAbroadInfo cmd = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadInfo>();
		cmd.ExecCmd();
		while(!cmd.IsFinished()) {
			yield return null;
		}

		// 選手は状態を変更
		LdbStudyAbroad.SlotData[] slot_data = lsa.slotData;
		for (int i = 0; i < lsa.GetSlotNum (); i++)
		{
			if (-1 != slot_data[i].playerId) LDBManager.Instance.GetTable<LdbMyPlayer>().SetIsStudyAbroad(slot_data[i].playerId,1);
		}

		// connecting OFF
		popup.GetComponent<SeqPopup>().Close();

		// 戻りシーケンスへ
		GameObject go_pp = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		if(!ChangeSequence("ui_study_abroad_top", false, true) && (null != go_pp)) {
			go_pp.GetComponent<ui_popup_waiting>().Close();
		}
		yield return null;
	}

	/// <summary>
	/// 選手調整ボタン処理
	/// </summary>
	private void TouchResistPlayerButton()
	{
		GameObject go_pp = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		// Only on success is the new player select screen looked up by its instance name and told
		// to show itself. The waiting popup is left for that screen and is closed here only on
		// failure.
		if(ChangeSequence("ui_study_abroad_player_select", false, true)) {
			// player_select の存在するタイミングを狙っている
			GameObject go2 = GameObject.Find("ui_study_abroad_player_select(Clone)");
			go2.SendMessage("ShowSAPlayerSelect");
		} else
		if(null != go_pp) {
			go_pp.GetComponent<ui_popup_waiting>().Close();
		}
	}

	/// <summary>
	/// 留学先決定ボタンの処理
	/// </summary>
	private void TouchResistClubButton()
	{
		// 留学先決定後なら、そのまま留学先変更するが、それ以外なら倶楽部選択
		string seqName = "ui_study_abroad_country";
		GameObject go_pp = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		// With contentState 0 the slot is already registered with a club, so the button goes
		// straight to club choice; otherwise it starts from country choice.
		if(0 == contentState) seqName = "ui_study_abroad_club";
		if(!ChangeSequence(seqName, false, true) && (null != go_pp)) {
			go_pp.GetComponent<ui_popup_waiting>().Close();
		}
	}

	/// <summary>
	/// ローカルのスロットデータ初期化
	/// </summary>
	private void InitSlotData()
	{
		// スロットデータ
		GetLdbSlotData();

		// プレイヤー
		GameObject sp = NGUITools.AddChild(scrollBass, slotPlayerPrefab);
		if(sp != null) {
			sp.transform.localPosition = new Vector3( 16, 0, sp.transform.localPosition.z);
			playerGo = sp.GetComponent<StudyAbroadContentSlotPlayer>();
			// The ternary passes true only when contentState is 1, making the row editable.
			playerGo.SetSlotData(gameObject, (0==contentState)?false:true, localSlot.playerId );
		}
		// 倶楽部
		GameObject sc = NGUITools.AddChild(scrollBass, slotClubPrefab);
		if(sc != null) {
			// The club row sits 222 units below the player row, which is at y 0.
			sc.transform.localPosition = new Vector3( 16, -222, sc.transform.localPosition.z);
			sc.GetComponent<StudyAbroadContentSlotClub>().SetSlotData(gameObject, (0==contentState)?false:true, localSlot.countryId, localSlot.clubId);
		}
		
		// コンテンツの状態でボタン状態を変更
		if(0 == contentState) {
			btnResist.GetComponent<UIButton>().isEnabled = false;
			btnRText.color = Color.gray;
		} else {
			// プレイヤーと国と倶楽部ができたら、留学するボタンを有効に
			if(localSlot.playerId >= 0 && localSlot.countryId >= 0 && localSlot.clubId >= 0) {
				btnResist.GetComponent<UIButton>().isEnabled = true;
				btnRText.color = Color.white;
			} else {
				btnResist.GetComponent<UIButton>().isEnabled = false;
				btnRText.color = Color.gray;
			}
		}

		// スクロールのコライダーを変更
		BoxCollider col = scrollBass.GetComponent<BoxCollider>();
		if(col != null) {
			// Same collider fitting as on the club screen: sized to this screen's bounds, with the
			// center at half the size right and down.
			col.size = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform).size;
			Vector3 pos = col.center;
			pos.x = col.size.x / 2;
			pos.y = -col.size.y / 2;
			pos.z = 0;
			col.center = pos;
		}
	}

	/// <summary>
	/// LDBからスロット情報を取得 ※ lsa.currentSlot とは違って、ランダムのIDは変更しない
	/// 変数を%ローカル%で持っている理由は、LNQでデータを保存してしまうと次の留学情報画面まで
	/// データが残ってしまうから。留学は1画面ないで完結させる
	/// </summary>
	private void GetLdbSlotData()
	{
		LdbStudyAbroad.SlotData sd;
		// A registered slot (contentState 0) shows its stored slotData entry; an editable one
		// shows the table's current working slot.
		if(0 == contentState) {
			sd = lsa.slotData[slotNo];
		} else {
			sd = lsa.currentlSlot;
		}
		localSlot.playerId = sd.playerId;
		// Country and club IDs become array positions here, and every later use in this class
		// indexes countryData with them.
		localSlot.countryId = lsa.ChangeCountryIDToIndex( sd.countryId );
		localSlot.clubId = lsa.ChangeClubIDToIndex( sd.clubId );
	}

	/// <summary>
	/// プレイヤーのアイコンを押したとき
	/// </summary>
	private void OnClickPlayerIcon( long _player_id )
	{
		// Taps are ignored during a sequence change and while a detail popup is already open.
		if( SequenceManager.Instance.IsChanging() ){ return; }
		
		if( seq_player_detail_popup.IsOpen == 0 )
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0,0,0), this);
			if( null != popup ) {
				// back_sequence is emptied while the popup is up, so that the back button acts on
				// the popup.
				back_sequence = string.Empty;
				seq_player_detail_popup popup_script = popup.GetComponent<seq_player_detail_popup>();
				if( null != popup_script ) {
					// これ以降バックボタン押したときにポップアップ閉じるようにする
					popup_script.Init(_player_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -20f);
					// 画面が閉じた時の通知
					popup_script.SetClosedMessageReceiver(gameObject , "CloseDetailPopup" );
				}
			}
		}
	}
	/// <summary>
	/// 「CloseDetailPopup」ポップアップが閉じた時のメッセージ受け取り
	/// </summary>
	public void CloseDetailPopup() {
		// playerGo is set in InitSlotData only if the player row was created.
		playerGo.SetSubSkillIcon();
	}

	// 倶楽部詳細画面に遷移
	private void TouchClubResistButton()
	{
		GameObject go_pp = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		if(!ChangeSequence("ui_study_abroad_club", false, true) && (null != go_pp)) {
			go_pp.GetComponent<ui_popup_waiting>().Close();
		}
	}
}
