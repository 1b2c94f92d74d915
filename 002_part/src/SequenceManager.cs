/*
 * Acts as a singleton that drives screen navigation, where each screen ("sequence") is a prefab
 * loaded by name from Resources under the UI camera. ChangeSequence pushes the current name on a
 * back stack, and LoadPrefab instantiates the next screen while the old one plays a frame-out
 * transition. The completion callback of that transition, GoneSequence, destroys the old screen
 * and clears is_changing, and no change is accepted while is_changing is set. BootSequence steps
 * through boot, login and tutorial state to pick the first screen. RestartFromLogin,
 * GotoMaintenance and GotoReBoot tear everything down with reset_sequence_objects before starting
 * over. The class also creates popups, the header and footer, the game prefab and the connecting
 * popup, and reacts to app resume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class SequenceManager : MonoBehaviour {

	private static SequenceManager instance;					// シングルトン
	/// <summary>
	/// Holds prefab names, top first. cur_prefab is pushed as is, so the entry for the very first
	/// screen can be null.
	/// </summary>
	private Stack			back_stack = new Stack();			// 戻ろうとするシーケンスを保存しておくスタック
	private GameObject		ui_camera;							// UI用カメラの親

	private string			cur_prefab			= null;			// 現在のプレハブ名
	private GameObject		cur_gameobject		= null;			// 現在のプレハブオブジェクト
	private string			prev_prefab			= null;			// 一つ前のプレハブ名
	/// <summary>
	/// The outgoing screen, kept until the frame-out transition calls GoneSequence.
	/// </summary>
	private GameObject		destroy_gameobject	= null;			// 消そうとしているオブジェクト

	public SeqLogin			seq_login;
	/// <summary>
	/// Set by LoadPrefab when an old screen must be removed and cleared by DestroySequence.
	/// ChangeSequence, BackSequence and ChangeSequenceFromPopup return false while it is set, and
	/// SeqPopup's back key also checks it.
	/// </summary>
	private bool			is_changing;						// 演出中フラグ

	private GameObject		obj_common_bg		= null;
	private GameObject		obj_bg_mask_head	= null;
	private GameObject		obj_bg_mask_foot	= null;

	public HeaderAction header_action							= null;

	public bool is_apple_review								= true;
	public bool is_popup_kiyaku								= true;

	//　アニメーションの終わったオブジェクトが破棄される前に呼び出されるメソッドの登録
	public PrevObjectDestroiedDelegate DelegatePrevDestroied	= null;
	/// <summary>
	/// Receives prev_prefab right after the outgoing screen is destroyed.
	/// </summary>
	public delegate void PrevObjectDestroiedDelegate(string prev_name);

	public enum LoadingMode: int{
		Boot				= 0,
		PreMyPage			= 1,
		TutorialStart		= 2,
		TutorialEnd			= 3,
		WaitAssetbundle		= 4,
	}

	// 強制起動項目
	public bool				debug_no_title;	// タイトル出さない
	public bool				debug_game_param;	// ゲーム引数を読みだし先に進む
	public bool				debug_no_game;		// ゲームプレハブ読まない
	public bool				debug_start_match;
	public bool				debug_skip_game;
	public LoadingMode		loading_mode = LoadingMode.Boot;	// この scene の中身を知るため
	public string			next_of_dummy;
	public bool				disp_rep_histry_rank_button = false;	// 対戦履歴ボタンの表示切り替え制御

	// ゲームのプレハブ
	private GameObject		main_game_object		= null;
	private SeqGame			seq_game				= null;

	// extract used from 2nd boot
	public List<string> UrlsThatNeedToBeDownloadedOnBoot	= null;

	public OnTransferFinish onTransferFinish				= null;
	public delegate void OnTransferFinish( int result );

	// ヘッダとフッタ
	public GameObject		prefab_header				= null;
	private GameObject		obj_header					= null;
	public GameObject		prefab_footer				= null;
	private GameObject		obj_footer					= null;


	// 処理中ポップアップ
	private GameObject		obj_connecting				= null;

	public static SequenceManager Instance					{ get{ return instance; } }
	public string PrebPrefabName							{ get{ return prev_prefab; } }
	public GameObject CurGameObject							{ get{ return cur_gameobject; } }
	public string CurPrefabName								{ get{ return cur_prefab; } }

	/**
		起動処理
	*/
	void Awake() {
		// Instance is assigned in Awake so that other components can reach it in their Start.
		instance = this;
		ui_camera = GameObject.Find ("UICamera");
		ResetBackSequence ();
		cur_prefab = null;

		obj_common_bg = GameObject.Find ("CommonBg");
		obj_bg_mask_head = GameObject.Find ("HeaderBgForiPhone5");
		obj_bg_mask_foot = GameObject.Find ("FooterBgForiPhone5");

		is_changing = false;

		Input.multiTouchEnabled = false;

		Application.targetFrameRate = 60;
	}

	/**
		初期化処理
	*/
	void Start () {
		StartCoroutine (BootSequence ());
	}

	void Update () {
	}

	#region お知らせ広告コード
	private static bool				is_noah_banner_cancel	= false;
	#endregion

	/**
		appl_startのレスポンス処理
	*/
	public void ResponseApplStart( JsonData j ){
		// A positive value in this integer field turns on is_apple_review.
		is_apple_review = ( (int)j["58"] > 0 );

		// 対戦履歴ボタン表示切り替え
		if( ((IDictionary)j).Contains( "137" ) && ((IDictionary)j[ "137" ]).Contains( "00" ) ){
			disp_rep_histry_rank_button = ( ( 1 == (int)j[ "137" ][ "00" ] ) ? true : false );
		}

	}

	#region シーケンス操作関係
	/**
		シーケンスを切り替え
	*/
	public bool ChangeSequence(string next, bool is_force = false, bool push_to_stack = true) {
		bool ret = false;
		if (!is_changing) {
			// Requesting the current screen does nothing unless forced. Example: on "ui_title",
			// ChangeSequence("ui_title") returns false, and with is_force it reloads.
			if (next != cur_prefab || is_force == true) {
				if( push_to_stack )
					PushBackSequence (cur_prefab);
				// ここでページ生成
				LoadPrefab (next);
				if( null != Footer.Instance ){
					Footer.Instance.ResetToCollaboSpritesIfExpired();
				}
				ret = true;
			}
		}
		return ret;
	}

	/**
		シーケンスを戻す
	*/
	public bool BackSequence() {
		bool ret = false;
		if (!is_changing) {
			// The current screen is not pushed, so repeated calls walk back through history.
			string next = back_stack.Pop ().ToString();
			LoadPrefab (next);
			if( null != Footer.Instance ){
				Footer.Instance.ResetToCollaboSpritesIfExpired();
			}
			ret = true;
		}
		return ret;
	}

	/**
		ポップアップからシーケンスを切り替え
	*/
	public bool ChangeSequenceFromPopup(string next, bool push_to_stack = true) {
		bool ret = false;
		// Same as ChangeSequence but without a force option.
		if (!is_changing && next != cur_prefab) {
			if( push_to_stack )
				PushBackSequence (cur_prefab);
			// ここでページ生成
			LoadPrefab (next);
			if( null != Footer.Instance ){
				Footer.Instance.ResetToCollaboSpritesIfExpired();
			}
			ret = true;
		}
		return ret;
	}

	/**
		バックスタックに保存する
	*/
	public void PushBackSequence(string prefab_name) {
		back_stack.Push (prefab_name);
	}

	/**
		強制的に一つ前のシーケンスに戻す
	*/
	public string ForcePopSequence() {
		string prefab_name = back_stack.Pop ().ToString();
		return prefab_name;
	}
	/// <summary>
	/// Pops recursively until the target name is popped or the stack is empty. Example: with stack
	/// [a,b,c] and c on top, target b pops c and then b, returns "b" and leaves [a]. If the target
	/// is absent, every entry is popped and string.Empty is returned.
	/// </summary>
	public string ForcePopSequence( string _target_seq_name ){

		string prefab_name = string.Empty;
		if( 0 < back_stack.Count )
		{
			prefab_name = ForcePopSequence();
			if( !string.Equals( _target_seq_name, prefab_name ) )
			{
				prefab_name = ForcePopSequence( _target_seq_name );
			}
		}
			return prefab_name;
	}

	/**
		バックスタックをリセット
	*/
	public void ResetBackSequence() {
		back_stack.Clear ();
	}

	/**
		シーケンスオブジェクトをロードする
	*/
	void LoadPrefab(string prefab_name) {
		// When there is no old screen (first load), is_changing is cleared at once, so boot loads
		// never block later changes.
		is_changing = true;

		if (cur_gameobject != null) {
			destroy_gameobject = cur_gameobject;
			SwitchEffectManager.Instance.SwitchArrayMode();
			// The callback is registered before FrameOut starts the transition that calls it.
			SwitchEffectManager.Instance.comp_out_func = GoneSequence;
			SwitchEffectManager.Instance.FrameOut();
		} else {
			is_changing = false;
		}

		// 移動先読み込み
		string path = "Prefabs/UI_Sequence/" + prefab_name;
		GameObject go = (GameObject)Instantiate(Resources.Load(path));
		go.transform.parent = ui_camera.transform;
		Vector3 parent_scale = ui_camera.transform.localScale;
		// Cancels the UI camera's scale so the prefab keeps its authored size. Example: a camera
		// scale of 0.0025 gives a child scale of 400.
		go.transform.localScale = new Vector3(
			1.0f / parent_scale.x,
			1.0f / parent_scale.y,
			1.0f / parent_scale.z
		);

		// DelegatePrevDestroied later receives this previous name.
		prev_prefab = cur_prefab;
		cur_prefab = prefab_name;
		cur_gameobject = go;

		// The frame-in starts 0.2 s later, without waiting for the frame-out to finish.
		StartCoroutine (StartFrameIn ());
	}

	void LoadGamePrefab(){
		if (main_game_object == null){
			// Created once and kept inactive until StartGame.
			main_game_object = (GameObject)Instantiate(Resources.Load("Prefabs/MainGame"));
			main_game_object.SetActive (false);
		}
	}

	/// <summary>
	/// Needs LoadGamePrefab to have run. The UI camera is hidden during play, and FinishGame
	/// reverses this and hands control back to the stored SeqGame.
	/// </summary>
	public void StartGame(SeqGame sqgm){
		seq_game = sqgm;
		main_game_object.SetActive (true);
		MainGame main = main_game_object.GetComponent<MainGame>();
		main.Initialize ();
		ui_camera.SetActive (false);

		MatchDebug	md = main_game_object.GetComponent<MatchDebug>();
		if( null != md && md.enabled ){
			md.Init();
		}
	}

	public void FinishGame(){
		main_game_object.SetActive (false);
		ui_camera.SetActive (true);
		UICamera ca = ui_camera.GetComponent< UICamera >();
		ca.enabled = true;
		seq_game.FinishGame ();
	}

	/**
		シーケンスオブジェクトを消す
	*/
	void GoneSequence() {
		DestroySequence ();
	}

	public void DestroySequence(){
		// Unity's null check treats an already destroyed object as false.
		if (destroy_gameobject) {
			Destroy (destroy_gameobject);
			destroy_gameobject = null;
			// すべてのアセットを破棄
			Resources.UnloadUnusedAssets();
		}
		if (DelegatePrevDestroied != null) {
			DelegatePrevDestroied (prev_prefab);
		}
		// Cleared even when there was nothing to destroy.
		is_changing = false;
	}

	/**
		シーケンス切り替え中かどうか
	*/
	public bool IsChanging() {
		return is_changing;
	}
	#endregion

	#region 画面開始処理関係
	private IEnumerator BootSequence()
	{	// 起動シーケンス
		loading_mode = LoadingMode.Boot;

		// 起動時にダウンロードされるバージョンの生成
		UrlsThatNeedToBeDownloadedOnBoot = seq_login.GetUrlsThatNeedToBeDownloadedOnBoot();

		LDBManager.Instance.GetTable<LdbCollaboration>().is_boot_finished = false;

		seq_login.BootFirst ();
		while (!seq_login.is_finish_boot_first) {
			yield return null;
		}

		// 本来なんでも DL させるなら いろいろなチェックと
		// やり終わったかどうかのチェックがいる。
		if (!debug_no_title) {
			ui_now_downloading.is_confirm_dl_ab	= false;
			// Loaded directly, so nothing is pushed on the back stack.
			LoadPrefab( "ui_now_downloading" );
			while (!ui_now_downloading.is_confirm_dl_ab) {
				yield return null;
			}
		}

		// 初回起動でタイトルにいけないのは、TblUrl が切り替わるから
		seq_login.Boot ();
		while (seq_login.login_status == SeqLogin.LoginStatus.BEFORE)
			yield return null;

		if (seq_login.login_status == SeqLogin.LoginStatus.TITLE) {
			seq_login.Login ();
			while (!seq_login.is_finish_login) {	// ログイン部分の起動シーケンス
				if (seq_login.login_status == SeqLogin.LoginStatus.FAIL) {
					// After a failed login, a host change is treated as a finished login so boot
					// continues. Otherwise the coroutine ends and the current screen stays.
					if( NetworkManager.Instance.IsChangeHost() ){
						seq_login.is_finish_login = true;
						// 無限ループになるので
						// これで、自動遷移が再度発生する
					}
					else{
						yield break;
					}
				}
				yield return null;
			}
			yield return null;

			LdbTutorial lt = LDBManager.Instance.GetTable< LdbTutorial >();

			// Waits for the title stage, then forces club-edit mode so the pre-game screen opens.
			if( debug_start_match )
			{
				while( !seq_login.is_finish_in_title ){
					yield return null;
				}
				lt.SetFirstTutorialMode(LdbTutorial.FirstTutorialMode.ClubEdit);
			}

			switch( lt.GetFirstTutorialMode() )
			{
			case LdbTutorial.FirstTutorialMode.Boot:
				ChangeSequence( "ui_title_first", false, true );
				break;
			case LdbTutorial.FirstTutorialMode.ClubEdit:
				ChangeSequence( "ui_pre_game", false, true );
				break;
			case LdbTutorial.FirstTutorialMode.Game:
				ChangeSequence( "ui_tutorial_team_select", false, true );
				break;
			case LdbTutorial.FirstTutorialMode.SelectTeam:
				// Set before the forced load so the download screen can read which stage it
				// serves.
				loading_mode = LoadingMode.TutorialEnd;
				ChangeSequence( "ui_now_downloading", true, true );
				break;
			// Makes no screen change here.
			case LdbTutorial.FirstTutorialMode.DataDownload:
				break;
			case LdbTutorial.FirstTutorialMode.Finish:
				if (!debug_no_title) {
					ChangeSequence( "ui_title", false, true );
				}
				break;
			}
		} else if( seq_login.login_status == SeqLogin.LoginStatus.TITLE_SERVICE_TERMINATION ){
			ChangeSequence( "ui_title_service_termination", false, true );
			yield break;
		} else {
			// Any other status loads the first title screen directly, without a push.
			LoadPrefab ("ui_title_first");
		}

		// Reached on every path except termination and a failed login without a host change.
		if (!debug_no_game) {
			LoadGamePrefab ();			// ゲームプレハブ読み込み
		}

		CreateStaticObjects ();
	}

	private IEnumerator StartFrameIn() {
		yield return new WaitForSeconds (0.2f);
		SwitchEffectManager.Instance.FrameIn();
	}

	public void Entry(int invite_type) {
		StartCoroutine (_entry (invite_type));
	}

	private IEnumerator _entry(int invite_type) {
		NetworkManager nm = NetworkManager.Instance;
		NwCmdEntry entry = nm.GetCmd<NwCmdEntry> ();
		entry.ExecCmd (invite_type);
		while (!entry.IsFinished ()) {
			yield return null;
		}
		seq_login.login_status = SeqLogin.LoginStatus.ENTRY;
	}

	// 引き継ぎを実行する
	public void Transfer(int _new_user_id, string _trans_code) {
		StartCoroutine (_transfer (_new_user_id, _trans_code));
	}

	private IEnumerator _transfer(int _new_user_id, string _trans_code) {
		NetworkManager nm = NetworkManager.Instance;
		int		new_user_id = -1;
		// A user_id of -1 selects the transfer command used when there is no entry. The resulting
		// id is passed to the one-shot callback, and only a non-negative id restarts from login.
		if (nm.user_id != -1) {
			NwCmdTransfer transfer = nm.GetCmd<NwCmdTransfer> ();
			transfer.ExecCmd (_new_user_id, _trans_code);
			while (!transfer.IsFinished ()) {
				yield return null;
			}
			yield return null;
			new_user_id	= transfer.new_user_id;
		} else {
			NwCmdTransferNoEntry transfer = nm.GetCmd<NwCmdTransferNoEntry> ();
			transfer.ExecCmd (_new_user_id, _trans_code);
			while (!transfer.IsFinished ()) {
				yield return null;
			}
			yield return null;
			new_user_id	= transfer.new_user_id;
		}
		// 引継ぎ終了後の処理
		if (onTransferFinish != null) {
			onTransferFinish( new_user_id );
			onTransferFinish = null;
		}
		if( 0<=new_user_id )
		{
			RestartFromLogin ();
		}
	}

	public void Login() {
		seq_login.Login ();
	}
	#endregion

	#region ヘッダーフッタ表示コード
	// Iphone5S等のアスペクト比の違う画面で表示崩れを解消するためにマスク画像を表示する
	private void CreateStaticObjects() {
		// The header and footer are created once. Both are hidden after the footer first appears,
		// so Show* calls made before boot ends still work.
		if (obj_header == null) {
			obj_header = AddUIObject (prefab_header);
		}
		if (obj_footer == null) {
			obj_footer = AddUIObject (prefab_footer);

			header_action.EntryObjects ();
			header_action.SetHideHeader ();
			header_action.SetHideFooter ();
		}
	}

	public void ShowHeader() {
		CreateStaticObjects ();
		header_action.ShowHeader();
		Header.Instance.Refresh ();
	}

	public void HideHeader() {
		header_action.HideHeader ();
	}

	public void ShowFooter() {
		CreateStaticObjects ();
		header_action.ShowFooter();
		Footer.Instance.Refresh ();
	}

	public void HideFooter() {
		header_action.HideFooter ();
	}

	public void ShowCommonBg() {
		if (obj_common_bg != null) {
			obj_common_bg.SetActive (true);
		}
	}

	public void HideCommonBg() {
		if (obj_common_bg != null) {
			obj_common_bg.SetActive (false);
		}
	}

	public void ShowBgMask() {
		if (obj_bg_mask_head != null) {
			obj_bg_mask_head.SetActive (true);
		}
		if (obj_bg_mask_foot != null) {
			obj_bg_mask_foot.SetActive (true);
		}
	}

	public void HideBgMask() {
		if (obj_bg_mask_head != null) {
			obj_bg_mask_head.SetActive (false);
		}
		if (obj_bg_mask_foot != null) {
			obj_bg_mask_foot.SetActive (false);
		}
	}

	public void SetActiveUICamera( bool flag ){
		ui_camera.SetActive( flag );
	}
	#endregion

	/**
		追加の UI を画面に表示する
	*/
	public GameObject AddUIObject(GameObject prefab) {
		GameObject go = Instantiate(prefab) as GameObject;
		go.transform.parent = ui_camera.transform;
		Vector3 parent_scale = ui_camera.transform.localScale;
		go.transform.localScale = new Vector3(
			1.0f / parent_scale.x,
			1.0f / parent_scale.y,
			1.0f / parent_scale.z
		);
		return go;
	}

	/**
		SeqBase から追加の UI を表示する
	*/
	public GameObject OpenPopupFromSeqBase(string popup_name, Vector3 local_pos, SeqBase sb) {
		string path = "Prefabs/UI_Popup/" + popup_name;
		// The popup prefab must carry a SeqPopup component.
		GameObject po = Resources.Load(path) as GameObject;
		GameObject go = AddUIObject(po);
		go.transform.localPosition = local_pos;
		SeqPopup spp = go.GetComponent<SeqPopup>();
		spp.OpenPopupFromSeqBase(sb);
		return go;
	}

	/**
		どの SeqBase にも属さない Pop-up を表示する
	*/
	public GameObject OpenSharedPopup(string popup_name) {
		// Placed at z -20 with no parent, so nothing is registered, and a ChangeSequence from this
		// popup only closes it.
		return OpenPopupFromSeqBase(popup_name, new Vector3(0f, 0f, -20f), null);
	}

	/**
		SeqPopup から追加の UI を表示する
	*/
	public GameObject OpenPopupFromPopup(string popup_name, Vector3 local_pos, SeqPopup parent) {
		string path = "Prefabs/UI_Popup/" + popup_name;
		GameObject po = Resources.Load(path) as GameObject;
		GameObject go = AddUIObject(po);
		go.transform.localPosition = local_pos;
		SeqPopup spp = go.GetComponent<SeqPopup>();
		spp.OpenPopupFromPopup(parent);
		return go;
	}

	/**
		シーケンスにある Pop-up をすべて消す
	*/
	private void DestroyAllPopup() {
		// Destroys every SeqPopup in the scene, shared ones included, plus waiting popups. Their
		// OnDestroy still notifies their parents.
		SeqPopup[] pl = FindObjectsOfType(typeof(SeqPopup)) as SeqPopup[];
		foreach (SeqPopup pop in pl) {
			Destroy(pop.gameObject);
		}
		ui_popup_waiting[] wp = FindObjectsOfType(typeof(ui_popup_waiting)) as ui_popup_waiting[];
		foreach (ui_popup_waiting pop in wp) {
			Destroy(pop.gameObject);
		}
	}

	/**
		強制的なポーズ＆再開処理
	*/
	void OnApplicationPause(bool isPause) {
		// Only resuming is handled. On resume, server data is refreshed when logged in with a
		// session, two scheme types force a restart, and a present Tid is saved.
		if (isPause) {
		} else {
			LdbLogin lu = LDBManager.Instance.GetTable< LdbLogin >();
			if (lu.User_id >= 0 && NetworkManager.Instance.sid != string.Empty) {
				StartCoroutine (resume_server_time ());

				if( !AmazonIAPBinding.isAmazonDevice() ){
					FoxPlugin.sendStartSession ();
				}
			}

			// COMMON TILE でアプリ終了したとき用処理
			AtomManager am = AtomManager.Instance;
			am.CheckCustomScheme (false);
			AtomManager.SchemeType stype = am.GetSchemeType ();
			if (AtomManager.SchemeType.INVITE == stype || AtomManager.SchemeType.CAMPAIGN == stype) {
				// ゲーム起動中にSMSで引き継ぎURLを貰い、ゲーム画面に戻ってきた場合は再起動処理
				RestartFromLogin ();
			}

			//ReStart用処理
			PlaybitManager pbm = PlaybitManager.Instance;
			pbm.CheckCustomScheme(false);
			if( ! string.IsNullOrEmpty( pbm.Tid ) ){
				LdbKeyValue lkv = LDBManager.Instance.GetTable< LdbKeyValue >();
				lkv.ReplaceKeyValue( "playbit_save_trade_id_key", pbm.Tid );
			}
		}
	}

	/**
		スリープ復帰時に呼ばれるコルーチン
	*/
	IEnumerator resume_server_time() {
		// Waits about 0.5 s of frame time before refreshing server data.
		float wait_time = 0.5f;
		while (wait_time > 0.0f) {
			wait_time -= Time.deltaTime;
			yield return null;
		}
		LdbUser lu = LDBManager.Instance.GetTable< LdbUser >();
		lu.GetServerTime ();		// データ更新をかける
		NwCmdPlayerGrowth nc_pg = NetworkManager.Instance.GetCmd< NwCmdPlayerGrowth > ();
		nc_pg.ExecCmd ();
	}

	#region 処理中表示のポップアップ
	public void OpenConnectingPopup(bool show_progress = false) {
		// Only one connecting popup exists at a time. It is registered with the current screen's
		// SeqBase, so cur_gameobject must exist.
		if (obj_connecting == null) {
			SeqBase sb = cur_gameobject.GetComponent< SeqBase >();
			obj_connecting = OpenPopupFromSeqBase (
				"ui_popup_connecting",
				new Vector3(0.0f, 0.0f, -5.0f),
				sb
			);
			ConnectingMessage cm = obj_connecting.GetComponent< ConnectingMessage >();
			cm.SetComment ("Now Loading ...");
		}
	}

	public void CloseConnectingPopup() {
		if (obj_connecting != null) {
			SeqPopup sp = obj_connecting.GetComponent< SeqPopup >();
			// Closed without animation, so it disappears at once.
			sp.CloseImmediate ();
			obj_connecting = null;
		}
	}
	#endregion

	// 各画面移動前のリセット処理まとめ
	private void reset_sequence_objects(){
		// Set to empty strings, not null, so the next ChangeSequence compares against an empty
		// string.
		prev_prefab = cur_prefab = string.Empty;
		ResetBackSequence();
		SwitchEffectManager.Instance.ResetObjects ();
		DestroyAllPopup ();
		if (cur_gameobject != null) {
			Destroy (cur_gameobject);
			cur_gameobject = null;
		}

		NetworkManager.Instance.ClearNetworkCommands ();
		header_action.SetHideHeader ();
		header_action.SetHideFooter ();
	}

	// 強制的にローディングからゲームを再開する（引き継ぎ画面から戻ってきた時の挙動）
	public void RestartFromLogin() {
		TutorialManager.FinalizeTutorialNotUpdateFlag();
		// Tears down screens and popups before releasing bundles and rebooting.
		reset_sequence_objects ();
		Singleton<AtlasTextureABManager>.Instance.ReleaseAllAssetBundle();
		StartCoroutine (BootSequence ());
	}

	public void GotoMaintenance() {
		StartCoroutine (goto_maintenance ());
	}

	private IEnumerator goto_maintenance() {
		// Waits for a running transition to finish before tearing down.
		while (is_changing)
			yield return null;

		reset_sequence_objects ();

			// Forced and not pushed, because the stack was just cleared.
			ChangeSequence ("ui_maintenance", true, false);
			yield return null;
	}

	public void GotoReBoot() {
		StartCoroutine (goto_reboot ());
	}

	private IEnumerator goto_reboot() {
		while (is_changing)
			yield return null;

		reset_sequence_objects ();

		ChangeSequence ("ui_force_reboot", true, false );
		yield return null;
	}

	#region おしらせ広告表示コード
	public void OpenNoahBanner(){
		// Resets the cancel flag. The coroutine waits for a connection and stops on an error or if
		// CloseNoahBanner set the flag meanwhile.
		is_noah_banner_cancel = false;

		// 本来はシーケンス遷移と同時に消すためここに入らない
		if( !AmazonIAPBinding.isAmazonDevice() ){
			StartCoroutine( _open_noah_banner() );
		}
	}

	private IEnumerator _open_noah_banner(){

		while( !NoahHandler.is_connect ){
			if(NoahHandler.is_connect_err ){ // 通信終了しているが成功していない
				yield break;
			}
			yield return null;
		}
		if(is_noah_banner_cancel ){ // CM表示が既に終了しているので表示には進まない
			yield break;
		}

		if (!NoahHandler.is_connect_err) {
			NoahUnity.Noah.BannerSize banner_size			= NoahUnity.Noah.BannerSize.BANNER_SIZE_320_50;
			banner_size	= NoahUnity.Noah.BannerSize.BANNER_SIZE_728_90;
			Vector2	size							= NoahUnity.Noah.Instance.GetBannerSize( banner_size );

			//広告を下部中央に配置

			Rect	safe_area						= SafeArea.GetSafeArea();
			// Centers the banner horizontally at the bottom, in screen pixels. Example: a
			// 1080x1920 screen with a 728x90 banner gives x 176 and y 1830.
			float	sa								= Screen.width / 2 - size.x / 2;
			float	sb								= Screen.height - size.y;	// UI座標ではないのでそのまま使用する
			NoahUnity.Noah.Instance.ShowBannerView(banner_size, sa, sb, null);
			NoahUnity.Noah.Instance.SetBannerEffect( NoahUnity.Noah.BannerEffect.EFFECT_FADE_OUT );
		}
		yield return null;
	}

	public void CloseNoahBanner(){
		is_noah_banner_cancel	= true;
		if( !AmazonIAPBinding.isAmazonDevice() )
			NoahUnity.Noah.Instance.CloseBanner();
	}
	
	public void JumpToStore(){
		// Opens one of two store pages depending on the device check, then quits the app.
		if( AmazonIAPBinding.isAmazonDevice() || AmazonIAPBinding.isInstalledFromAmazon() ){
			Application.OpenURL("amzn://apps/android?asin=YOUR_AMAZON_ASIN");
		}
		else{
			Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
		}
		Application.Quit();
	}
	#endregion
}
