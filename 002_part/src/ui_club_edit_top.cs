/*
 * Runs the club edit screen, where the team name, home ground, emblem and uniform are chosen and
 * saved. Awake fills the four values with random ones in first-tutorial mode, or from the user
 * table otherwise. Start opens a connecting popup and runs _loading, which loads the emblem,
 * builds the player model that previews the uniform, closes the popup and preloads emblem
 * variants. The pulldown and select popups report back through hidePulldownPanel and
 * SetSelectPopupResult, and the text input is checked through OnSelect and OnSubmit.
 * TouchDecisionButton writes all four values through UpdateTeamInfo and then either continues the
 * tutorial or goes back.
 */
using System.Collections;

using RestNames = RestAPINames;

using UnityEngine;

public class ui_club_edit_top : SeqBase
{
	// チーム名
	private string teamname;
	public GameObject pulldownWindowPrefab;
	public GameObject teamnameEntryform; // チーム名入力欄
	public UIInput teamnameInput; // チーム名入力欄
	// 本拠地
	private int homeground;
	public UILabel homegroundLabel; // 本拠地の値表示ラベル
	// エンブレム
	public GameObject emblemTexture; // エンブレムのテクスチャ

	public GameObject emblemDummy; // エンブレムのロード用ダミー
	/// <summary>
	/// Built as category * 10000 + texture number, as the random defaults in Awake show.
	/// </summary>
	private int emblem; // エンブレムのID
	// ユニフォーム
	private int uniform; // ユニフォームのID
	// フリック空間内ボタン
	public SwitchableButton randomButton;
	public SwitchableButton pulldownButton;
	public SwitchableButton emblemButton;
	public SwitchableButton uniformButton;
	public SwitchableButton decisionButton;
	// 戻るボタン
	public SwitchableButton backButton;
	// リストウィンドウ
	private GameObject pulldownWindow;
	// 途中ポップアップ
	private GameObject emblemSelectPopup; // エンブレム
	private GameObject uniformSelectPopup; // ユニフォーム
	// テクスチャ用ダミーオブジェクト
	private GameObject homeUniform; // ユニフォーム
	// その他
	private bool hasSubmitted = false; // 確定フラグ
	/// <summary>
	/// Tracks at most one connecting popup; null whenever none is open.
	/// </summary>
	private GameObject connectingPopup;
	/// <summary>
	/// Set only at the very end of _loading; until then the emblem button defers its popup.
	/// </summary>
	private bool isLoadingFinished = false;
	private bool openEmblemSelectPopupFlag = false; // ローディングが終わった後にポップアップを開くかどうか
	private bool isTutorial = false;
	/// <summary>
	/// Player whose model shows the uniform. Awake replaces this default with the keyman of the
	/// user's current deck outside the tutorial; if no deck matches, the default stays.
	/// </summary>
	private int uniformPlayerId = 763;

	/// <summary>
	/// Read by the uniform scroll selector through its popup's clubEditTop reference.
	/// </summary>
	public int UniformPlayerId
	{
		get { return uniformPlayerId; }
	}

	private void Awake()
	{
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
		ModelManager.Instance.DeleteAllModel();
		// The first-tutorial flow is active until the tutorial mode has reached ClubEdit. The
		// tutorial present popup later sets that mode.
		isTutorial = LDBManager.Instance.GetTable<LdbTutorial>().GetFirstTutorialMode() < LdbTutorial.FirstTutorialMode.ClubEdit;
		if (isTutorial) {
			// チーム設定をランダムにする
			teamname = GetRandomTeamname();
			int countHomeground = LdbUser.StrongHoldName.Length;
			// The integer Random.Range excludes its upper bound, so this gives a valid index from
			// 0 to Length - 1 into StrongHoldName.
			homeground = UnityEngine.Random.Range(0, countHomeground); // デフォルトの本拠地
			// Category 1-5 and texture 1-137; for example category 3 with texture 42 gives 30042.
			int emblemCategoryNo = UnityEngine.Random.Range(1, 6);
			int emblemTextureNo = UnityEngine.Random.Range(1, 138);
			emblem = emblemCategoryNo * 10000 + emblemTextureNo; // デフォルトのエンブレム
			// Category 1-7 and player 1-40; for example 2 and 15 give 2015.
			int uniformCategoryNo = UnityEngine.Random.Range(1, 8);
			int uniformPlayerNo = UnityEngine.Random.Range(1, 41);
			uniform = uniformCategoryNo * 1000 + uniformPlayerNo; // デフォルトのユニフォーム
		} else {
			// テーブルから各種情報を取得
			var tableUser = LDBManager.Instance.GetTable<LdbUser>();
			teamname = tableUser.Team_name; // デフォルトのチーム名
			homeground = tableUser.Stronghold; // デフォルトの本拠地
			emblem = tableUser.Emblem; // デフォルトのエンブレム
			uniform = tableUser.Uniform; // デフォルトのユニフォーム
			var ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
			// Looks up the user's current deck and takes its keyman player; the loop stops at the
			// first match.
			foreach (var deck in ldbDeck.decks) {
				if (deck.deck_id == tableUser.Deck_id) {
					var ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
					uniformPlayerId = ldbMyPlayer.GetPlayerByMngId(deck.keyman_player_mng_id).player_id;
					break;
				}
			}
		}
		// ベースの表示を更新
		teamnameInput.validator = EmojiValidator.Validator;
		teamnameInput.text = teamname; // デフォルトのチーム名を表示
		homegroundLabel.text = LdbUser.StrongHoldName[homeground]; // デフォルトの本拠地を表示
	}

	private void Start()
	{
		// During the tutorial the back button is disabled; otherwise the hardware back button is
		// routed to TouchBackButton.
		if (isTutorial) {
			backButton.isEnabled = false;
		} else {
			on_back_button = TouchBackButton;
		}
		// The popup stays up until _loading has loaded the emblem and the player model.
		ShowConnectingPopup();
		StartCoroutine("_loading"); // ローディング開始
	}

	// ローディング中
	private IEnumerator _loading()
	{
		while (SequenceManager.Instance.IsChanging()) yield return null;
		
		// エンブレムのロード
		LoadABEmblem.Instance.CreateEmblem(emblemTexture, emblem);
		while (LoadABEmblem.Instance.isLoading) yield return null;
		// Each emblem load is followed by unloading its asset bundle before the next load starts.
		LoadABEmblem.Instance.UnloadAssetBundle();

		// 選手のロード
		homeUniform = ModelManager.Instance.CreatePlayer(uniformButton.gameObject, new Vector3(0f, 0.0f, 0f), new Vector3(350f, 350f, 1f));
		// The coroutine yields once before it applies textures, so its body runs after the head
		// has been attached and released below.
		StartCoroutine("_initUniformModel");
		PlayerModelHeadManager.Instance.AttachHeadToModelManager(homeUniform, uniformPlayerId);
		PlayerModelHeadManager.Instance.Release();

		// Closed before the tutorial starts, so the tutorial messages are not covered.
		DismissConnectingPopup();
		if (isTutorial) {
			// Steps run one per click in this order, and the last one ends the tutorial.
			TutorialManager.AddMethodOnClick(Tutorial_1_0);
			TutorialManager.AddMethodOnClick(Tutorial_1_1);
			TutorialManager.AddMethodOnClick(Tutorial_1_2);
			TutorialManager.AddMethodOnClick(Tutorial_1_3);
			TutorialManager.AddMethodOnClick(TutorialManager.FinalizeTutorial);
			TutorialManager.StartTutorial();
		}
		// フリーズ軽減対策で選択画面で同じエンブレムをロードするのをここに挿入
		int emblemTexNo = LoadABEmblem.Instance.GetTextuerNo(emblem); // IDからテクスチャNo取得
		for (int category = 1; category <= 5; category++) // 1カテゴリーは5例あることが前提
		{
			// The current texture number is combined with every category. If that number is 42,
			// ids 10042 through 50042 are loaded into the dummy object.
			LoadABEmblem.Instance.CreateEmblem(emblemDummy, (category * 10000) + emblemTexNo);
			while (LoadABEmblem.Instance.isLoading) yield return null;
			LoadABEmblem.Instance.UnloadAssetBundle();
		}
		// Handles an emblem tap that arrived during loading: it closes the connecting popup that
		// TouchEmblemButton opened, then opens the emblem popup.
		if (openEmblemSelectPopupFlag) {
			openEmblemSelectPopupFlag = false;
			DismissConnectingPopup();
			CreateSelectPopup(ClubEditSelectPopup.PopupType.EmblemSelectPopup);
		}
		isLoadingFinished = true;
	}

	void OnDestroy()
	{
		// Releases the head manager only if its instance still exists when this screen is
		// destroyed.
		if (PlayerModelHeadManager.Instance != null) {
			PlayerModelHeadManager.Instance.Release();
		}
	}

	//---------------------------------------------------------------------------------------------------
	// 本拠地プルダウン系
	public void showPulldownPanel()
	{		
		// フリック中の要素を暗くする
		teamnameEntryform.GetComponent<BoxCollider>().enabled = false;
		// Greys every sprite of the name field and disables its collider while the list is open;
		// hidePulldownPanel reverses both.
		UISprite[] teamnameEntryformSpriteArray = teamnameEntryform.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in teamnameEntryformSpriteArray) {
			sprite.color = Color.gray;
		}
		
		// Every button is locked so that nothing else can be opened on top of the list.
		randomButton.isEnabled = false;
		pulldownButton.isEnabled = false;
		emblemButton.isEnabled = false;
		uniformButton.isEnabled = false;
		decisionButton.isEnabled = false;
		
		// リストの表示
		pulldownWindow = SequenceManager.Instance.AddUIObject(pulldownWindowPrefab);
		// The list receives the home-ground names and calls hidePulldownPanel with the chosen
		// index.
		pulldownWindow.GetComponent<PulldownWindow>().Init (LdbUser.StrongHoldName, hidePulldownPanel);
	}
	
	/// <summary>
	/// state is an index into StrongHoldName. The list window is destroyed and the controls are
	/// unlocked.
	/// </summary>
	public void hidePulldownPanel(int state)
	{
		// リストを非表示
		homeground = state;
		homegroundLabel.text = LdbUser.StrongHoldName[homeground];

		Destroy(pulldownWindow);
		
		teamnameEntryform.GetComponent<BoxCollider>().enabled = true;
		UISprite[] teamnameEntryformSpriteArray = teamnameEntryform.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in teamnameEntryformSpriteArray) {
			sprite.color = Color.white;
		}
		
		// The decision button is handled separately from the other four, because it depends on the
		// team name.
		randomButton.isEnabled = true;
		pulldownButton.isEnabled = true;
		emblemButton.isEnabled = true;
		uniformButton.isEnabled = true;
		
		if (!string.IsNullOrEmpty(teamname))
		{
			// チーム名が空じゃなければ確定ボタンを押せる
			decisionButton.isEnabled = true;
		}
	}

	/// <summary>
	/// Opens the named popup prefab and passes it this screen and the current ID. onFinish is set
	/// to SetSelectPopupResult, so the popup reports back with its own type.
	/// </summary>
	public void CreateSelectPopup(ClubEditSelectPopup.PopupType type) {
		switch (type) {
		case ClubEditSelectPopup.PopupType.EmblemSelectPopup:
			emblemSelectPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_club_edit_emblem_select", new Vector3(0f, 0f, -10f), this);
			var emblemPopup = emblemSelectPopup.GetComponent<ClubEditSelectPopup>();
			emblemPopup.clubEditTop = this;
			emblemPopup.SelectID = emblem;
			emblemPopup.GetComponent<ClubEditSelectPopup>().onFinish = SetSelectPopupResult;
			break;
		case ClubEditSelectPopup.PopupType.UniformSelectPopup:
			uniformSelectPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_club_edit_uniform_select", new Vector3(0f, 0f, -10f), this);
			var uniformPopup = uniformSelectPopup.GetComponent<ClubEditSelectPopup>();
			uniformPopup.clubEditTop = this;
			uniformPopup.SelectID = uniform;
			uniformPopup.GetComponent<ClubEditSelectPopup>().onFinish = SetSelectPopupResult;
			break;
		default:
			break;
		}
	}

	// 途中ポップアップの情報を取得
	public void SetSelectPopupResult(ClubEditSelectPopup.PopupType type) {
		// Reads the chosen ID back from the stored popup object and reapplies it: the emblem is
		// reloaded into the texture, and the uniform is reapplied to the model.
		switch (type) {
		case ClubEditSelectPopup.PopupType.EmblemSelectPopup:
			emblem = emblemSelectPopup.GetComponent<ClubEditSelectPopup>().SelectID;
			// The coroutine is started by name, with the emblem id as its argument.
			StartCoroutine("_loadEmblem", emblem);
			break;
		case ClubEditSelectPopup.PopupType.UniformSelectPopup:
			uniform = uniformSelectPopup.GetComponent<ClubEditSelectPopup>().SelectID;
			StartCoroutine("_initUniformModel");
			break;
		default:
			break;
		}
	}
	
	//---------------------------------------------------------------------------------------------------
	// テキストフォームタッチ系
	public void ResetTeamname()
	{
		// Called from the bad-word popup when it closes; with the name empty, the decision button
		// stays off.
		teamname = string.Empty;
		teamnameInput.text = string.Empty;
		decisionButton.isEnabled = false;
	}

	private void OnSubmit(string inputString)
	{
		// Text is handled once per edit: OnSelect(true) clears this flag, and it is set at the end
		// whatever the outcome.
		if (hasSubmitted) {
			return;
		}
		LdbBadword ldbBadword = LDBManager.Instance.GetTable<LdbBadword>();
		// This does not return. If the text is also non-empty and not mail-like, it is accepted
		// below, and the popup's ResetTeamname clears it again when the popup closes.
		if (ldbBadword.CheckBadword(inputString))
		{
			GameObject popupObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_club_edit_badword", new Vector3(0, 0, -15), this);
			ui_popup_club_edit_badword popup = popupObj.GetComponent<ui_popup_club_edit_badword>();
			popup.clubEditTop = this;
		}
		
		// An empty name is stored as empty and blocks the decision button.
		if (string.IsNullOrEmpty(inputString))
		{
			teamname = string.Empty;
			decisionButton.isEnabled = false;
		}
		else if (ldbBadword.CheckMailAddress(inputString))// メールアドレスらしき文字列でした
		{
			// For mail-like text the input shows the previous name again until the popup's
			// ResetTeamname clears both.
			GameObject popupObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_club_edit_badword", new Vector3(0, 0, -15), this);
			ui_popup_club_edit_badword popup = popupObj.GetComponent<ui_popup_club_edit_badword>();
			popup.clubEditTop = this;
			teamnameInput.text = teamname;
		}
		else
		{
			teamname = inputString;
			decisionButton.isEnabled = true;
		}

		hasSubmitted = true;
	}
	
	/// <summary>
	/// Gaining focus starts a new edit; losing focus submits whatever the input holds.
	/// </summary>
	private void OnSelect(bool selected)
	{
		if (selected) {
			hasSubmitted = false;
		} else {
			OnSubmit(teamnameInput.text);
		}
	}
	
	//---------------------------------------------------------------------------------------------------
	// ボタン系
	private void TouchBackButton()
	{
		// Like every touch handler here, this ignores input while a sequence change is in
		// progress.
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		// The list window is removed so it does not outlive the screen.
		if (pulldownWindow != null) {
			Destroy(pulldownWindow);
		}
		TouchBack();
	}
	
	private void TouchRandomButton()
	{
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		// A generated name is never empty, because a two-letter prefix or suffix is always added,
		// so enabling the decision button is consistent.
		teamname = GetRandomTeamname();
		teamnameInput.text = teamname;
		decisionButton.isEnabled = true;
	}
	
	private void TouchPulldownButton()
	{
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		var ldbEvent = LDBManager.Instance.GetTable<LdbEvent>();
		// While the Daihyo event is active and not finished, a user with a joined event id other
		// than -1 gets a message, and the list is not opened.
		if (ldbEvent.IsActiveEvent(LdbEvent.Event_Type.Daihyo) && !ldbEvent.IsEventFinished(LdbEvent.Event_Type.Daihyo)) {
			// 代表戦のエントリー期間中は本拠地を変えられない
			var table = LDBManager.Instance.GetTable<LdbRepresent>();
			if (table.JoinedEventId != -1) {
				GameObject popupObj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
				popupObj.GetComponent<ui_popup_message>().SetTitle("全国選手権参加中です!", false, 0.0f);
				popupObj.GetComponent<ui_popup_message>().message.text = "全国選手権参加中は\n本拠地を変更できません。\n\n全国選手権期間終了後に\n変更してください。";
				popupObj.GetComponent<ResizePopup>().SizeToFit();
				return;
			}
		}
		showPulldownPanel();
	}

	private void TouchEmblemButton()
	{
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		// Until loading finishes, the tap only sets a flag and shows the connecting popup;
		// _loading opens the emblem popup once it is done.
		if (isLoadingFinished) {
			CreateSelectPopup(ClubEditSelectPopup.PopupType.EmblemSelectPopup);
		} else {
			openEmblemSelectPopupFlag = true;
			ShowConnectingPopup();
		}
	}

	private void TouchUniformButton()
	{
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		CreateSelectPopup(ClubEditSelectPopup.PopupType.UniformSelectPopup);
	}

	private void TouchDecisionButton()
	{
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		// テーブルに記録
		var ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		// The table is written before the tutorial or back transition begins.
		ldbUser.UpdateTeamInfo(teamname, homeground, emblem, uniform);
		// In the tutorial, steps 2_0 through 2_6 run one per click; 2_6 ends the tutorial and
		// opens the present popup.
		if (isTutorial) {
			TutorialManager.AddMethodOnClick(Tutorial_2_0);
			TutorialManager.AddMethodOnClick(Tutorial_2_1);
			TutorialManager.AddMethodOnClick(Tutorial_2_2);
			TutorialManager.AddMethodOnClick(Tutorial_2_3);
			TutorialManager.AddMethodOnClick(Tutorial_2_4);
			TutorialManager.AddMethodOnClick(Tutorial_2_5);
			TutorialManager.AddMethodOnClick(Tutorial_2_6);
			TutorialManager.StartTutorial();
		} else {
			TouchBack();
		}
	}
	
	//---------------------------------------------------
	// ポップアップの表示
	void ShowConnectingPopup()
	{
		// Opens a popup only when none is tracked, so repeated calls do not stack popups.
		if (connectingPopup == null) {
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -10f), this);
		}
	}

	void DismissConnectingPopup()
	{
		// Clears the reference after closing, so a later ShowConnectingPopup can open a new one.
		if (connectingPopup != null) {
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
	}

	IEnumerator _loadEmblem(int emblemId)
	{
		LoadABEmblem.Instance.CreateEmblem(emblemTexture, emblemId);
		while (LoadABEmblem.Instance.isLoading) yield return null;
		LoadABEmblem.Instance.UnloadAssetBundle();
	}

	IEnumerator _initUniformModel()
	{
		// Waits one frame before applying textures; see the call in _loading.
		yield return null;
		// ユニフォーム設定
		PlayerMasterAsset playerAsset = PlayerMasterManager.Instance.Get(uniformPlayerId);
		// When the player's master asset is missing, the texture is skipped, but the collider and
		// button are still added.
		if (playerAsset != null) {
			var texData = this.GetComponent<PlayerModelTextureManager>().GetTexture(false, playerAsset.skincolor_id, uniform,
			                                                                        PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME);
			ModelManager.Instance.ChangeTexture(homeUniform, texData);
			Resources.UnloadUnusedAssets(); // アセットバンドル画像のアンロード処理
		}
		
		// 後段の処理のために、BoxColliderとUIButtonが無ければ付与しておく
		if (homeUniform.GetComponent<BoxCollider>() == null) {
			var boxCollider = homeUniform.AddComponent<BoxCollider>();
			boxCollider.size = Vector3.zero;
		}
		if (homeUniform.GetComponent<UIButton>() == null) {
			var uiButton = homeUniform.AddComponent<UIButton>();
			uiButton.tweenTarget = homeUniform;
			uiButton.hover = Color.white;
		}

		// Has the uniform button re-check its children, which now include the components added
		// above.
		uniformButton.GetComponent<SwitchableButton>().CheckChildren();
	}
	
	// リストを見て勝手にチーム名をランダムにしてくれるところ
	public string[] RANDOM_TEAMNAME_FIRST;
	/// <summary>
	/// Both arrays must be non-empty, or the indexing in GetRandomTeamname fails.
	/// </summary>
	public string[] RANDOM_TEAMNAME_SECOND;
	private string GetRandomTeamname()
	{
		// Takes one entry from each list, then, with equal odds, prefixes "AC" or "AS" or appends
		// "FC". For example, "X" and "Y" give "ACXY" or "XYFC".
		int nameMax1 = RANDOM_TEAMNAME_FIRST.Length;
		int randName1 = UnityEngine.Random.Range(0, nameMax1);
		int nameMax2 = RANDOM_TEAMNAME_SECOND.Length;
		int randName2 = UnityEngine.Random.Range(0, nameMax2);
		string name = RANDOM_TEAMNAME_FIRST[randName1] + RANDOM_TEAMNAME_SECOND[randName2];
		// The integer Range(0,3) yields only 0, 1 or 2, so the default case is never taken.
		int randPrefix = UnityEngine.Random.Range(0,3); // AC or AS or FC
		switch (randPrefix) {
		case 0:
			name = "AC" + name;
			break;
		case 1:
			name = "AS" + name;
			break;
		case 2:
			name = name + "FC";
			break;
		default:
			break;
		}
		return name;
	}


	/// <summary>
	/// Steps 1_x each show one message-table entry in the small secretary box, in the order queued
	/// in _loading.
	/// </summary>
	private void Tutorial_1_0()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(109));
	}

	private void Tutorial_1_1()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(220));
	}

	private void Tutorial_1_2()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(110));
	}

	private void Tutorial_1_3()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(ldbMessage.GetMessage(221));
	}

	/// <summary>
	/// Steps 2_x use the large secretary box, and some of them also show an image first.
	/// </summary>
	private void Tutorial_2_0()
	{
		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameTeamInfo);
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowImage("tut_image_kantoku-shunin", 0);
		TutorialManager.ShowTheLargeSecretarySayingThat(ldbMessage.GetMessage(111));
	}

	private void Tutorial_2_1()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheLargeSecretarySayingThat(ldbMessage.GetMessage(112));
	}

	private void Tutorial_2_2()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheLargeSecretarySayingThat(ldbMessage.GetMessage(113));
	}

	private void Tutorial_2_3()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheLargeSecretarySayingThat(ldbMessage.GetMessage(114));
	}

	private void Tutorial_2_4()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowImage("tut_image_renshu-jiai", 0);
		TutorialManager.ShowTheLargeSecretarySayingThat(ldbMessage.GetMessage(115));
	}

	private void Tutorial_2_5()
	{
		LdbMessage ldbMessage = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheLargeSecretarySayingThat(ldbMessage.GetMessage(116));
	}

	private void Tutorial_2_6()
	{
		// The tutorial is finalized before the present popup opens.
		TutorialManager.FinalizeTutorial();
		// 選手入手ポップアップへ
		SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tutorial_present", new Vector3(0f, 0f, -10f), this);
	}
}
