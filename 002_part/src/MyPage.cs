/*
 * Runs the home screen. Awake sets up sound, header, footer and the scene-switch hook, and starts
 * polling for limited-time battle terms. Start then launches the Initialize coroutine, which
 * fetches server state and shows tutorials and notice popups strictly one after another. Each
 * popup is paired with a bool that its close callback sets, and the coroutine polls that bool
 * before moving on. While Initialize runs, is_initializing makes Update skip its back-key and
 * network-timer work. canReturnByHWButton_mp is lowered around each popup, which keeps the back
 * key and the game-mode buttons inert. The touch handlers share one guard: they do nothing while a
 * sequence change is under way or the back button is disabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MyPage : SeqBase {

	public						ScrollSelector				scrollSelector;

	public						GameObject					pickupPrefab;

	public						GameObject					uiNewInformation;

	/// <summary>
	/// Static, so its value outlives this page instance.
	/// </summary>
	public static				bool						hasCalledFromTitle;

	/// <summary>
	/// Static flag that is true only after Initialize has received the friend event status. Awake
	/// and OnDestroy reset it, so it is false whenever no page has finished that fetch.
	/// </summary>
	public static				bool						hasFriendEventStatus;

	/// <summary>
	/// Any Inspector value is replaced in Awake by the RaidBossArrivalChecker on this same
	/// GameObject, which may be null.
	/// </summary>
	public						RaidBossArrivalChecker		raidBossChecker;

	public              GameObject managerProfileButton;

    /// <summary>
    /// Renders into renderTexture for the button reflection effect. Its orthographic size is set
    /// from the reflection widget's on-screen height.
    /// </summary>
    public Camera topCamera;

    /// <summary>
    /// Reflection widget that is shown only when some mode button effect is due.
    /// DismissButtonEffect hides it again.
    /// </summary>
    public GameObject reflection;

    /// <summary>
    /// Holds the beginner mission popup. While it is non-null, ShowPopupForBeginner refuses to open
    /// another.
    /// </summary>
    GameObject popupForBeginner;

    /// <summary>
    /// Shared by every message popup that Initialize opens. CheckAssetbundleVersion closes
    /// whichever one is still referenced before it forces the download screen.
    /// </summary>
    GameObject popupRepresent;

    RenderTexture renderTexture;

    /// <summary>
    /// Page-local back-key gate, separate from the base class canReturnByHWButton. The back key
    /// needs both to be true. The game-mode buttons test this one as well, so lowering it during a
    /// popup blocks both.
    /// </summary>
    bool				canReturnByHWButton_mp			= true;

	/// <summary>
	/// The "connecting" popup. Every code path that closes it also nulls this field, so the null
	/// checks show whether it is open.
	/// </summary>
	GameObject			connectingPopup;

	/// <summary>
	/// Set by the two "what is" buttons, so that the back key can close this popup before opening
	/// the quit confirmation.
	/// </summary>
	GameObject			leaguePopup;

	/// <summary>
	/// Handshake with GoToLoginBonus. The coroutine clears both flags, starts the login bonus
	/// check, then waits until on_finish_check_lb turns true before reading has_new_bonus.
	/// </summary>
	bool				on_finish_check_lb				= false;

	bool				has_new_bonus					= false;

	[SerializeField]
	GameObject			shortCutIcons;

	/// <summary>
	/// Static, so the quit confirmation can exist only once across instances. While it is non-null,
	/// further Escape presses are ignored.
	/// </summary>
	static GameObject	quitPopup;

	void Awake(){
		MyPage.hasFriendEventStatus = false;
		// The base class's back destination, the application quit confirmation.
		back_sequence = "ui_application_quit_confirm";
		
		SoundManager.Instance.PlayBGM( SoundManager.BgmId.Normal );
		Singleton<Footer>.Instance.Enabled();
		Singleton<Footer>.Instance.HomeButtonIsActive();
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		
		// Called once the scene-switch effect completes. OnSequenceChangeFinish clears the hook
		// straight away, so it runs only once.
		SwitchEffectManager.Instance.comp_in_func = this.OnSequenceChangeFinish;

		raidBossChecker = gameObject.GetComponent<RaidBossArrivalChecker>();
        managerProfileButton.SetActive(true);

		// Starts the periodic battle-term label update, but only when term data already exists.
		SetPenetrateTex();

		// 非表示ウィンドウを一度全部初期化する
		MyPageWindow[] windows = this.GetComponentsInChildren<MyPageWindow>();
		foreach(MyPageWindow window in windows){
			window.Init(false);
		}
	}

	bool is_initializing = false;

	void Update(){

		// The back key and the network timer stay off until Initialize finishes. The early exits
		// through yield break never clear this flag, so after them this page stops reacting here
		// for the rest of its life.
		if( is_initializing == true ) return;

		// Escape is the Android back key in Unity. The quit confirmation opens only when both back
		// gates are up, no quit popup exists and no sequence change is running.
		if( Input.GetKeyDown( KeyCode.Escape ) && canReturnByHWButton && canReturnByHWButton_mp && quitPopup == null && !SequenceManager.Instance.IsChanging() ){
			// リーグ(ランキング・ルール)が表示されてる場合

			if( leaguePopup != null ){
				leaguePopup.SendMessage("Close");
			}

			quitPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_application_quit_confirm", new Vector3(0.0f, 0.0f, -30.0f), this );
		}

		// マイページ表示のチェックは常にかかる（MPを戻す機能があるのでポップアップが表示されている時だけ通信を禁止しておく
		LdbMyPage lmp = LDBManager.Instance.GetTable<LdbMyPage>();
		// Polled every frame once initialization is done. The final call in Initialize passes
		// true.
		lmp.CheckNetworkTimer();
	}

	void OnSequenceChangeFinish(){
		SwitchEffectManager.Instance.comp_in_func = null;

		//切り替わり演出を表示するかどうか
		LdbMyPage lmp = LDBManager.Instance.GetTable<LdbMyPage>();
		// The reflection effect is set up only if at least one of the mode buttons wants it.
		if(lmp.IsWorldtourButtonEffect() || lmp.IsCupButtonEffect() || lmp.IsLeagueButtonEffect() || lmp.IsRepresentButtonEffect() || lmp.IsArenaButtonEffect()){
			Camera uicamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI") );
			reflection.SetActive(true);
			//高さ
			reflection.GetComponent<UIWidget>().pivot = UIWidget.Pivot.TopLeft;
			Vector3 backTop = uicamera.WorldToScreenPoint(reflection.transform.position);
			reflection.GetComponent<UIWidget>().pivot = UIWidget.Pivot.BottomRight;
			Vector3 backBottom = uicamera.WorldToScreenPoint(reflection.transform.position);
			reflection.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
			// Example: the top at screen y 900, the bottom at 500, and a screen height of 1000
			// give an orthographic size of 0.4.
			topCamera.orthographicSize = (backTop.y - backBottom.y)/Screen.height;
			
			//座標は自動で取る
			renderTexture = new RenderTexture(256, 256, 0, RenderTextureFormat.ARGB32);
			renderTexture.Create();
			topCamera.targetTexture = renderTexture;
			topCamera.rect = new Rect(0f, 0f, 1f, 1f);
			
			MyPageButtonEffect[] mypageButton = this.GetComponentsInChildren<MyPageButtonEffect>();
			foreach(MyPageButtonEffect p in mypageButton){
				p.SetRenderTexture(renderTexture);
			}
		}

	}

	void OnDestroy(){
		// Stops only the string-started Initialize. Closing the connecting popup here keeps it
		// from outliving the page.
		StopCoroutine("Initialize");

		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

		// Cleared so that no stale "status received" state survives this page.
		MyPage.hasFriendEventStatus = false;
	}

	void Start(){
		// Started by name so that OnDestroy can stop it by name.
		StartCoroutine( "Initialize" );
	}
	
	IEnumerator Initialize(){
		// Set before anything else so that Update stays idle until the end of the sequence.
		is_initializing = true;

		// パスギフトなど、ログインボーナス制度等を取得が初期化処理を走らせるタイミングに間に合わない場合に、伝家の宝刀有線接続待ちをやってください
		bool on_finish_get_present_list = false;
		LdbPresent ldb_present = LDBManager.Instance.GetTable<LdbPresent>();
		// The callback is assigned before the request is sent, so a fast reply still sets the
		// local flag, which the loop then polls once per frame.
		ldb_present.onGetNwFinish_Act = () => {
			on_finish_get_present_list = true;
		};
		ldb_present.GetNetworkPresentList();
		while (!on_finish_get_present_list)
		{
			yield return null;
		}
		
		// 誘導タグの見るところを出現させる
		shortCutIcons.SetActive(true);

		// Opened before the friend event status request. Each branch below decides whether to
		// close it or leave it up for later network work.
		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -20f), this );

		LdbFriendEvent lfe = LDBManager.Instance.GetTable<LdbFriendEvent>();
		bool is_finished = false;
		// Waits for the friend event status. The flag it raises is read by other screens, and this
		// coroutine reads lfe later for the friend championship notice.
		lfe.GetStatus(()=>
		              {
						 is_finished = true;
					  }
		);

		while (!is_finished)
		{
			yield return null;
		}

		MyPage.hasFriendEventStatus = true;


		// 最初のページ表示ならば，チュートリアルに飛ぶ
		if( !TutorialManager.HasPlayedTutorialEverAt( LdbTutorial.GuideMode.TutorialSummary ) ){
			if (connectingPopup != null)
			{
				connectingPopup.GetComponent<SeqPopup>().Close();
				connectingPopup = null;
			}

			EnableBackButton_mp(false);

			// Starts the tutorial on this GameObject. The loop below then waits until something
			// sets comeToMypageFirstTime; AfterPopup is one setter.
			SendMessage("ShowTutorial");

			while (!MypageWorldtourWindow.comeToMypageFirstTime) {
				yield return null;
			}

            //イベント中は、ミッションを飛ばす
            LdbLogin ldb_logiin = LDBManager.Instance.GetTable<LdbLogin>();
            //ログイン、Representのイベントフラグチェックちょっと冗長だけどユーザーの状態起こった際のための安全策！
            if (ldb_logiin.IsLoginBonus())
            {
                DismissButtonEffect();
                ChangeSequence("ui_login_bonus");
                yield break;
            }
            
            is_close_beginner_popup = false;
            // Plays mission effect 1 and waits on is_close_beginner_popup. That flag is raised by
            // OnCloseBeginnerPopup once the popup from ShowPopupForBeginner is closed.
            SendMessage("PlayMissionEffect", 1);

            while (!is_close_beginner_popup)
            {
                yield return null;
            }

            // Asks the content area to build its prefab only after the beginner popup has closed.
            // A missing "Contents" child is skipped, but missing intermediate children would make
            // Find return null before this check.
            Transform content = transform.Find("Anchor(Center)").Find("Panel").Find("Contents");
            if (content != null)
            {
                content.SendMessage("InstantiatePrefab");
            }
            
            // Cleared so that this first-arrival flow does not repeat on the next visit.
            MypageWorldtourWindow.comeToMypageFirstTime = false;
            EnableBackButton_mp(true);

		}else if( MypageWorldtourWindow.comeToMypageFirstTime ){
			if (connectingPopup != null)
			{
				connectingPopup.GetComponent<SeqPopup>().Close();
				connectingPopup = null;
			}

			EnableBackButton_mp(false);

			is_close_beginner_popup = false;
			SendMessage("PlayMissionEffect", 1);

			while (!is_close_beginner_popup)
			{
				yield return null;
			}

			Transform content = transform.Find("Anchor(Center)").Find("Panel").Find("Contents");
			if (content != null)
			{
				content.SendMessage("InstantiatePrefab");
			}

			MypageWorldtourWindow.comeToMypageFirstTime = false;
			EnableBackButton_mp(true);
		}else {

			// 何かごちゃごちゃ動作している途中で問答が入ったせいだ切迫した確認時にはコネクティングが出ていないと思われる？
			if (connectingPopup == null)
			{
				connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -20f), this );
			}

			EnableBackButton_mp(false);

			// 通常処理
			on_finish_check_lb = false;
			has_new_bonus = false;
			// GoToLoginBonus receives the result and raises on_finish_check_lb, which releases the
			// wait below.
			LDBManager.Instance.GetTable<LdbLogin>().onCheckLoginBonusFinish = this.GoToLoginBonus;
			LDBManager.Instance.GetTable<LdbLogin>().CheckLoginBonus();

			while( ! on_finish_check_lb ) yield return null;

			if( has_new_bonus ){
	
				// こっちだと、ネット処理を待って画面遷移ができない
				while( SequenceManager.Instance.IsChanging() ){
					yield return null;
				}
				DismissButtonEffect();

				if (connectingPopup != null)
				{
					connectingPopup.GetComponent<SeqPopup>().Close();
					connectingPopup = null;
				}

				ChangeSequence("ui_login_bonus");

				// Leaves without the later notices. is_initializing stays true because the page is
				// being replaced.
				yield break;
			}
	
			if (connectingPopup != null)
			{
				LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
				LdbEvent.EventInfo einfo = ldb_event.SearchEvent( LdbEvent.Event_Type.Daihyo );
				
				LdbEvent.EventInfo con_info = ldb_event.SearchEvent(LdbEvent.Event_Type.Competition);

				// 開催中イベントがないか、先に表示するものがあればコネクティングは前もって消しておこう
				if( ( einfo.type != LdbEvent.Event_Type.Daihyo &&  con_info.type != LdbEvent.Event_Type.Competition) || // 開催中イベントがない
				   		( LDBManager.Instance.GetTable<LdbUser>().mission_status[1] > 0 ||
				     		LDBManager.Instance.GetTable<LdbUser>().mission_status[2] > 0 ||
				     		LDBManager.Instance.GetTable<LdbTutorial>().beginner_mission_2_start ||
				     		LDBManager.Instance.GetTable<LdbTutorial>().CheckGameModeRelease() ||
				     		LDBManager.Instance.GetTable<LdbUser>().CheckPlayerMaxOver() > 0
				    )
				 )
				{
					connectingPopup.GetComponent<SeqPopup>().Close();
					connectingPopup = null;
				}
			}

			EnableBackButton_mp(true);
		}

		// 初心者ミッションが発生しているかどうか
		LdbUser ldb_user         = LDBManager.Instance.GetTable<LdbUser>();
		// Beginner mission tutorial. It is shown when either mission status slot is above zero.
		// One extra frame is yielded after the tutorial ends.
		if( ldb_user.mission_status[ 1 ] > 0 || ldb_user.mission_status[ 2 ] > 0 )
		{
			EnableBackButton_mp(false);

			MyPageTutorial mpt = GetComponent<MyPageTutorial>();
			if (mpt != null) {
				mpt.ShowBeginnerMissionTutorial();

				while (mpt.IsTutorialing) {
					yield return null;
				}
				
				yield return null;
			}

			EnableBackButton_mp(true);
		}
		
		// 初心者ミッションの2が解禁されたかどうか
		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		// Unlock notice for beginner mission 2. It reuses the mission effect and the beginner
		// popup close flag.
		if( ldb_tutorial.beginner_mission_2_start ){
			EnableBackButton_mp(false);

			//ポップアップを表示
			is_close_beginner_popup = false;
			SendMessage("PlayMissionEffect", 2);

			while (!is_close_beginner_popup) {
				yield return null;
			}
			
			EnableBackButton_mp(true);
		}
		
		// 対戦モードの解禁チュートリアルを表示する
		while( ldb_tutorial.CheckGameModeRelease() ){
			EnableBackButton_mp(false);
			
			MyPageTutorial mpt = GetComponent<MyPageTutorial>();
			if( mpt != null ){
				mpt.ShowModeReleaseTutorial();
				
				while( mpt.IsTutorialing ){
					yield return null;
				}
			}
			
			EnableBackButton_mp(true);
		}

		// プレイヤーの数が上限を超えてたらポップアップ表示
		if( CheckPlayerNumber() ){
			EnableBackButton_mp(false);
			while( LackPlayerStockSeqManager.IsWorking() ){
				yield return null;
			}
			
			EnableBackButton_mp(true);
		}

		// 最初のページ表示を抜けた際の情報掲示をとるための部分
		{
			LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
			LdbEvent.EventInfo einfo = ldb_event.SearchEvent( LdbEvent.Event_Type.Daihyo );

			if( einfo.type == LdbEvent.Event_Type.Daihyo ){
				LdbRepresent ldb_represent = LDBManager.Instance.GetTable<LdbRepresent>();

				// Shown only if the home message flag is set and the player has joined an event.
				// JoinedEventId is -1 when there is no joined event.
				if( ldb_represent.home_message_flag == true && ldb_represent.JoinedEventId != -1 ){
					// 誘導タグ常駐画面にポップアップをおくらえてね(興味ある人だけ押すので)

					EnableBackButton_mp(false);

					if (connectingPopup == null)
					{
						connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -20f), this );
					}

					int event_id = ldb_represent.JoinedEventId;
					if( event_id != -1 ){

						{
							NwCmdEventRepresent cmd_er = NetworkManager.Instance.GetCmd<NwCmdEventRepresent>();
							// The two requests run one after the other, each polled until it
							// finishes, so the event data exists before the message text is built
							// from it.
							cmd_er.ExecCmd( event_id );
							while( cmd_er.IsFinished() == false ) yield return null;
						}

						{
							NwCmdTodayRepresentGameInfo cmd_tr = NetworkManager.Instance.GetCmd<NwCmdTodayRepresentGameInfo>();
							cmd_tr.ExecCmd( event_id );
							while( cmd_tr.IsFinished() == false ) yield return null;
						}

						if (connectingPopup != null)
						{
							connectingPopup.GetComponent<SeqPopup>().Close();
							connectingPopup = null;
						}

						LdbKeyValue ldb_val = LDBManager.Instance.GetTable<LdbKeyValue>();
						// ここ変更したらSequenceManagerの中も変更するのだよ
						int batch_flag = -1;
						int user_phase_id = -1;
						// The stored value has the form "batch,phase". Any other shape, or a
						// missing key, leaves both numbers at -1.
						string val = ldb_val.SelectValue("represent_home_message_flag");
						if (val != ldb_val.NO_VALUE){
							string[] grs = val.Split(',');
							if( grs.Length == 2 ){
								batch_flag = int.Parse( grs[0] );
								user_phase_id = int.Parse( grs[1] );
							}
						}

						string title = null;
						string message = null;
						// With a phase id the player was eliminated in that phase. Otherwise the
						// message depends on the batch. With 5 phases, a value of "2,-1" reports
						// advancing to phases[3] with prizes from phases[2]. A value of "4,-1"
						// reports the end of the final phase.
						if( user_phase_id != -1 ){
							// 敗退した場合
							title = string.Format("{0} 敗退", ldb_represent.represent_datas[event_id].phases[ user_phase_id ].name );
							message = string.Format("残念ながら\n次のラウンドへ進めませんでした。\nイベントTOPから\n最終順位を確認してください。\n\n次回参加もお待ちしております。\n\n{0}の賞品は\nプレゼントBOXへ送られました。", ldb_represent.represent_datas[event_id].phases[ user_phase_id ].name );
						}else if( batch_flag < ldb_represent.represent_datas[event_id].phases.Length - 1 ){
							// バッチが進行した
							title = string.Format("{0} 進出!", ldb_represent.represent_datas[event_id].phases[ batch_flag + 1 ].name );
							message = string.Format("おめでとうございます!\n{0}にて\n{1}\nへ進出しました。\n\n{2}の賞品は\nプレゼントBOXへ送られました。\n\n次のラウンドも\n頑張って行きましょう!", ldb_represent.represent_datas[event_id].grade_name, ldb_represent.represent_datas[event_id].phases[ batch_flag + 1 ].name, ldb_represent.represent_datas[event_id].phases[ batch_flag ].name );
						}else{
							// バッチが終了した
							title = string.Format("{0} 終了!", ldb_represent.represent_datas[event_id].phases[ ldb_represent.represent_datas[event_id].phases.Length - 1 ].name );
							message = string.Format("全国選手権の最終順位が確定しました。\nイベントTOPから\n最終順位を確認してください。\n\n{0}の賞品は\nプレゼントBOXへ送られました。", ldb_represent.represent_datas[event_id].phases[ ldb_represent.represent_datas[event_id].phases.Length - 1 ].name );
						}

					
						// Preset to true so that, without text, the wait below passes at once and
						// no popup appears.
						is_close_represent_popup = true;
						if( string.IsNullOrEmpty( title ) == false && string.IsNullOrEmpty( message ) == false ){
							is_close_represent_popup = false;
							popupRepresent = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
							popupRepresent.GetComponent<ui_popup_message>().SetTitle( title, false );
							popupRepresent.GetComponent<ui_popup_message>().message.text = message;
							popupRepresent.GetComponent<OneButtonPopup>().onTouchButton = OnCloseRepresentPopup;
							popupRepresent.GetComponent<ResizePopup>().SizeToFit();
						}

						// Cleared once the message has been built, so the notice appears only
						// once.
						ldb_represent.home_message_flag = false;
					}	

					while( is_close_represent_popup == false ) yield return null;

					EnableBackButton_mp(true);
				}
			}

			// 対抗戦 evnetということです
			einfo = ldb_event.SearchEvent( LdbEvent.Event_Type.Competition );
			if( einfo.type == LdbEvent.Event_Type.Competition ){
				if (connectingPopup == null)
				{
					connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0f, 0f, -20f), this );
				}

				LdbCompetition competition = LDBManager.Instance.GetTable<LdbCompetition>();
				bool connecting = true;
				competition.actionGetCompetitionUpdateInfoFinish = () => {
					connecting = false;
				};
				competition.GetCompetitionUpdateInfo();
				while (connecting) {
					yield return null;
				}

				connecting = true;
				competition.actionGetEventCompetitionFinish = () => {
					connecting = false;
				};
				competition.GetEventCompetition();
				while (connecting) {
					yield return null;
				}

				if (connectingPopup != null)
				{
					connectingPopup.GetComponent<SeqPopup>().Close();
					connectingPopup = null;
				}

				// Each entry in info_list opens a popup in turn and waits for it to close. DAILY
				// shows team rank and rank within the team from para2 and para3. FINAL shows team
				// rank from para1.
				foreach( LdbCompetition.INFO_DATA info in competition.info_list )
				{
					EnableBackButton_mp(false);

					string title = null;
					string message = null;

					if( info.type == LdbCompetition.INFO_TYPE.START )
					{
						title   = string.Format("{0}\n開催！", competition.event_data.name);
						message = string.Format("エントリーを開始いたしました。\n\n対抗戦のバナーか、\nリーグ戦のタブで\n対抗戦に参加できます。\n");
					}
					else if( info.type == LdbCompetition.INFO_TYPE.DAILY )
					{
						title   = string.Format("{0}\nデイリー結果報告", competition.event_data.name);
						message = string.Format("あなたの所属チームは現在[FFFF00]{0}[-]位です。\nあなたのチーム内の順位は現在[FFFF00]{1}[-]位です。\n\nデイリー報酬はプレゼントBOXに送られました。\n対抗戦TOP画面から順位を確認できます。\n", info.para2.ToString(), info.para3.ToString() );
					}
					else if( info.type == LdbCompetition.INFO_TYPE.FINAL )
					{
						title   = string.Format("{0}\n最終結果発表", competition.event_data.name);
						message = string.Format("あなたの所属チームの順位は[FFFF00]{0}[-]位でした。\n\n対抗戦TOP画面から結果を確認できます。\n賞品はプレゼントBOXへ送られました。\n\nおつかれさまでした！\n", info.para1.ToString() );
					}
					else if( info.type == LdbCompetition.INFO_TYPE.GET_STAR )
					{
						title   = string.Format("スタークラブ" );
						message = string.Format("対抗戦で優秀な成績を修めたので\nスタークラブに認定されました。\n\nスターが送られます。\n" );
					}

					// An entry whose type matches no branch leaves the title null. The flag stays
					// true, so the entry is skipped without a popup.
					is_close_competition_popup = true;
					if( string.IsNullOrEmpty( title ) == false && string.IsNullOrEmpty( message ) == false ){
						is_close_competition_popup = false;
						popupRepresent = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
						popupRepresent.GetComponent<ui_popup_message>().SetTitle( title, true );
						popupRepresent.GetComponent<ui_popup_message>().message.text = message;
						popupRepresent.GetComponent<OneButtonPopup>().onTouchButton = OnCloseCompetitionPopup;
						popupRepresent.GetComponent<ResizePopup>().SizeToFit();
					}

					while( is_close_competition_popup == false ) yield return null;
				}
				// Cleared after display so the same notices are not shown on the next visit.
				competition.info_list.Clear();
				EnableBackButton_mp(true);
			}




			LdbCrownMatch competition_crown = LDBManager.Instance.GetTable<LdbCrownMatch>();
			// The crown match end notice appears once, because disp_flag is lowered after the
			// popup closes.
			if (competition_crown.finish_info != null && competition_crown.finish_info.disp_flag == true)
			{
				if (connectingPopup != null)
				{
					connectingPopup.GetComponent<SeqPopup>().Close();
					connectingPopup = null;
				}

				EnableBackButton_mp(false);

				is_close_competition_popup = false;
				popupRepresent = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
				popupRepresent.GetComponent<ui_popup_message>().SetTitle(competition_crown.finish_info.event_name , true );
				popupRepresent.GetComponent<ui_popup_message>().message.text = "クラウンマッチにおける全イベントが終了しました。\n\nクラウンマッチＴＯＰ画面より、結果が確認できます。\n\nランクインされた方には賞品が付与されます。\n付与された賞品はプレゼントBOXに送られます。\n\nお疲れ様でした！";
				popupRepresent.GetComponent<OneButtonPopup>().onTouchButton = OnCloseCompetitionPopup;
				popupRepresent.GetComponent<ResizePopup>().SizeToFit();

				while( is_close_competition_popup == false ) yield return null;

				competition_crown.finish_info.disp_flag = false;

				EnableBackButton_mp(true);
			}

			#region 乱入戦情報
			{
                LdbPenetrateEvent ldb_penetrate = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
                List<string> new_penetrate_names = ldb_penetrate.HomeInfoNewEventNames;
                // Needs at least one new event name and a club level at or above the display
                // threshold.
                if (0 < new_penetrate_names.Count && LdbPenetrateEvent.ShowPenetrateClubLevelAtHome <= ldb_user.Level)
                {
                    if (connectingPopup != null)
					{
						connectingPopup.GetComponent<SeqPopup>().Close();
						connectingPopup = null;
                    }
					EnableBackButton_mp(false);

					string event_name = string.Empty;
					for(int i = 0; i < new_penetrate_names.Count; i++)
					{
						string name = new_penetrate_names[i];
						// Every name is followed by a newline, so ["A", "B"] becomes "A\nB\n" and
						// each name sits on its own line in the popup.
						event_name += name + "\n";
					}
                    // Local flag captured by the onClose lambda. This popup signals through
                    // onClose, not onTouchButton.
                    bool is_close_penetrate_popup = false;

                    popupRepresent = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this);
                    popupRepresent.GetComponent<ui_popup_message>().SetTitle("「乱入戦」開催！", true);
                    popupRepresent.GetComponent<ui_popup_message>().message.text = string.Format("[FFFF00]{0}[-]\nワールドツアー（テクニカルツアー）のどこかに\n特定の時間になると乱入戦が発生します。\n\n乱入確率は試合参加時に\nTPの追加消費で100%にすることが可能です。", event_name);
					popupRepresent.GetComponent<OneButtonPopup>().onClose = () => { is_close_penetrate_popup = true; };
                    popupRepresent.GetComponent<ResizePopup>().SizeToFit();

                    while (!is_close_penetrate_popup) yield return null;

                    EnableBackButton_mp(true);
                }
            }
			#endregion
		}

		// Whatever path was taken, the connecting popup is closed before the player-facing notices
		// below.
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

		/* プレミアムメンバーシップに関する差し込み処理 */
		bool show_premiam_membership_expired = false;
        // An expired membership is reset here and the header is refreshed at once. The expiry
        // popup itself is held back until later.
        if( ldb_user.GetUserPremiumMemberType(true) == LdbUser.PremiumMemberType.EXPIRED )
        {
			ldb_user.ResetUserPremiumInfo();
			Singleton<Header>.Instance.Refresh();
			show_premiam_membership_expired = true;
        }

		// フレンド選手権
		if( lfe.IsOpen && lfe.EntryFinishedFlag != LdbFriendEvent.FINISH_FLAG.NONE ){
			EnableBackButton_mp(false);
			is_close_message_popup = false;
			popupRepresent = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
			popupRepresent.GetComponent<ui_popup_message>().SetTitle("フレンド選手権", true );
			if (lfe.EntryFinishedFlag == LdbFriendEvent.FINISH_FLAG.ENTRY_FINISH) {
				popupRepresent.GetComponent<ui_popup_message>().message.text = "エントリー期間が終了しました！\nフレンド選手権TOPから試合を行ってください。";
			} else if (lfe.EntryFinishedFlag == LdbFriendEvent.FINISH_FLAG.NO_PARTICIPANTS) {
				popupRepresent.GetComponent<ui_popup_message>().message.text = "参加ユーザーが0人だったため、\n試合期間へ進めませんでした。\n\n再度フレンド選手権TOPより\nイベントを主催いただくか、\n他のイベントへ参加をお願いいたします。";
			}
			popupRepresent.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMessagePopup;
			popupRepresent.GetComponent<ResizePopup>().SizeToFit();

			while( is_close_message_popup == false ) yield return null;

			lfe.EntryFinishedFlag = LdbFriendEvent.FINISH_FLAG.NONE;
			EnableBackButton_mp(true);
		}

		LdbMyPage ldb_mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		// Runs only on the first home visit. The flag is lowered first, so a yield break below
		// still counts that visit.
		if( ldb_mypage.isFirstMyPage ){
			ldb_mypage.isFirstMyPage = false;

			// 乱入戦アナウンスチェック
			if( null != raidBossChecker ){
				is_finish_raidboss_arrival_announce = false;
				raidBossChecker.onFinishArrivalAnnounce = OnFinishRaidBossArrivalAnnounce;
				// The checker is told which page to use and calls OnFinishRaidBossArrivalAnnounce
				// when it is done, which releases the wait.
				raidBossChecker.CheckAtHome( this );
				while( !is_finish_raidboss_arrival_announce ) yield return null;
			}

			// プレミアムパス
			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			
			LdbUser.PREMIUM_MEMBERSHIP_INFO pmi = lu.GetUserPremiumMemberShipInfo(true);
			DateTime now = lu.GetNow();
			if( null != pmi ){
				#region プレミアムメンバーシップ制度残り日数通知
				// TimeSpan.Days truncates. A limit 3 days and 5 hours away gives 3, which passes
				// the under-7 check and is shown as 4 remaining days. 0 switches to the "until
				// today" wording.
				int days_of_remain = (lu.PremiumMemberLimit - now).Days;
				if( 7 > days_of_remain ){
					// The notice is skipped when a reservation is pending.
					// IsShowPremiumMembershipRemainDayNotice decides whether it is shown for this
					// remaining-days value.
					if( lu.IsShowPremiumMembershipRemainDayNotice(days_of_remain) && !lu.PremiumMemberUnderReservation ){
						// メンバーシップの期限までに１週間切ってるって時に一日一回警告を出してあげます
						GameObject go_pp = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_goto_premiumpack_shop", new Vector3(0.0f, 0.0f, -10.0f), this );
						if( null != go_pp ){
							EnableBackButton_mp(false);

							ui_popup_goto_premiumpack_shop popup_pp = go_pp.GetComponent<ui_popup_goto_premiumpack_shop>();
							if( null != popup_pp ){
								string remain_text = ( 0 == days_of_remain ? "本日までとなっております。" : string.Format("残り{0}日となっております。", days_of_remain + 1) );
								int pp_result = -1;
								popup_pp.Init("パスの有効期間",string.Format("所持しているパスの有効期間につきまして、\n{0}\n\nパスの有効期間が切れた時点で、特典が\n受けられなくなりますので、お気を付けください。\n\n所持しているパスの期間が切れるまでの間、\n同じ種類のパスの継続購入をすることができます。", remain_text), (result)=>{ pp_result = result; }, true);
								popup_pp.shopButton.transform.Find("Message").GetComponent<UILabel>().text = "プレミアムパスの購入はこちらで";

								// pp_result stays -1 until the popup callback fires. A result of 2
								// opens the shop on its membership tab and ends initialization
								// there.
								while( -1 == pp_result )
									yield return null;

								if( 2 == pp_result ){
									while( SequenceManager.Instance.IsChanging() )
										yield return null;
									DismissButtonEffect();
									ui_shop_GB.active_tab = ui_shop_GB.ShopType.MemberShip;
									if( ChangeSequence("ui_shop_GB") )
										Singleton<Footer>.Instance.ShopButtonIsActive();
									yield break;
								}
							}
							EnableBackButton_mp(true);
						}
					}
				}
				#endregion
			}else if( lu.IsLimitOverPremiumMemberShip ){
				// プレミアムメンバーシップの期限が切れました
				lu.IsLimitOverPremiumMemberShip = false;
				// A limit-over flag on the user also triggers the expiry popup below, and is
				// cleared so it fires once.
				show_premiam_membership_expired = true;
			}
		}

		if( show_premiam_membership_expired ){
			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			// メンバーシップ本体が見えなくなったのでショップで購入品に差し込みがありました、ならすぐにメンバーシップショップ見せる！
			if (!lu.PremiumMemberUnderReservation) {
				GameObject go_pp = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_goto_premiumpack_shop", new Vector3(0.0f, 0.0f, -10.0f), this );
				if( null != go_pp ){
					EnableBackButton_mp(false);
					
					ui_popup_goto_premiumpack_shop popup_pp = go_pp.GetComponent<ui_popup_goto_premiumpack_shop>();
					if( null != popup_pp ){
						int pp_result = -1;
						popup_pp.Init("パスの有効期間",string.Format("所持していましたパスの有効期間が切れました。\n\n今まで受け取っていたパスの特典が受けられなく\nなりますのでご注意ください。\n\nパスの特典を引き続き受けたい場合は、\n下記の購入所にてパスを追加購入してください。"), (result)=>{ pp_result = result; }, true);
						popup_pp.shopButton.transform.Find("Message").GetComponent<UILabel>().text = "プレミアムパスの購入はこちらで";

						while( -1 == pp_result )
							yield return null;

						// As with the remaining-days notice, result 2 moves to the membership shop
						// and leaves the coroutine.
						if( 2 == pp_result ){
							while( SequenceManager.Instance.IsChanging() )
								yield return null;
							DismissButtonEffect();
							ui_shop_GB.active_tab = ui_shop_GB.ShopType.MemberShip;
							if( ChangeSequence("ui_shop_GB") )
								Singleton<Footer>.Instance.ShopButtonIsActive();
							yield break;
						}
					}

					EnableBackButton_mp(true);
				}
			}
		}

		// マイページ表示のチェックは常にかかる（MPを戻す機能があるのでポップアップが表示されている時だけ通信を禁止しておく
		ldb_mypage.CheckNetworkTimer( true );

		// The asset check is delayed 0.8 s and runs only once. If a sequence change is under way
		// at that moment, nothing happens.
		Invoke("CheckAssetbundleVersion", 0.8f);

		// Cleared only here, on the path that runs to the end, so Update resumes the back key and
		// the timer.
		is_initializing = false;

		CheckWarningPopup();
	}

	private void CheckWarningPopup()
	{
		// Started as a separate coroutine, so Initialize ends without waiting for the warning.
		StartCoroutine( _checkWarningPopup() );
	}

	private IEnumerator _checkWarningPopup()
	{
		// Uses the same 0.8 s delay as the asset check, so the two fire at about the same moment.
		yield return new WaitForSeconds(0.8f);

		LdbMyPage lmp = LDBManager.Instance.GetTable<LdbMyPage>();
		// Only a non-empty message opens the popup. A fixed line width of 560 and left alignment
		// keep long warnings readable.
		if (lmp.warning_message != string.Empty)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this );
			ui_popup_message popup_message = popup.GetComponent<ui_popup_message>();
			
			popup_message.SetTitle("警告！", false);
			popup_message.message.text = lmp.warning_message;
			popup_message.message.lineWidth = 560;
			popup_message.message.pivot = UIWidget.Pivot.Left;

			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		yield return null;
	}

	/// <summary>
	/// The bools below each pair with a popup callback. Initialize sets the bool to false, opens
	/// the popup, and polls until the callback sets it to true.
	/// </summary>
	bool is_close_represent_popup = false;
	void OnCloseRepresentPopup(){
		is_close_represent_popup = true;
	}

	bool is_finish_raidboss_arrival_announce = false;
	void OnFinishRaidBossArrivalAnnounce(){
		is_finish_raidboss_arrival_announce = true;
	}

	bool is_close_competition_popup = false;
	void OnCloseCompetitionPopup(){
		is_close_competition_popup = true;
	}

	bool is_close_message_popup = false;
	void OnCloseMessagePopup(){
		is_close_message_popup = true;
	}

	void CheckAssetbundleVersion(){
		if( !SequenceManager.Instance.IsChanging() ){
			// ロードしてないアセットがあるかどうか伏してモードにすっ飛んで処理するだけ
			if( !AssetBundleManager.Instance.IsExistAllFiles() ){
				
				if( null != popupRepresent ){
					popupRepresent.GetComponent<SeqPopup>().Close();
					popupRepresent = null;
				}
				
				DismissButtonEffect();
				SequenceManager.Instance.loading_mode = SequenceManager.LoadingMode.WaitAssetbundle;
				ChangeSequence("ui_now_downloading");
			}
		}
	}

	/// プレイヤーの人数が多すぎるかどうかをチェックしポップアップを生成する
	/// @return 真ならポップアップが表示されている
	bool CheckPlayerNumber(){
		bool ret = false;
		
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
		// A positive overflow count starts the stock manager on this GameObject. The return value
		// tells Initialize to wait on LackPlayerStockSeqManager.IsWorking.
		if( 0 < ldb_user.CheckPlayerMaxOver() ){
			LackPlayerStockSeqManager.CreateMe( gameObject );
			ret = true;
		}
		
		return ret;
	}

	/// ログインボーナスシーン行ツールフラグが帰ってきた時
	void GoToLoginBonus( bool hasNewBonus ){
		has_new_bonus = hasNewBonus;
		on_finish_check_lb = true;
	}

	void AfterPopup() {
		// Raising this flag releases the wait in the never-played-tutorial path of Initialize.
		MypageWorldtourWindow.comeToMypageFirstTime = true;
	}

	#region 初心者ミッションチュートとタスク画面起動
	void ShowPopupForBeginner(int kadai_id){
		// Re-enables the back gate before the duplicate check, so it is raised even when no popup
		// opens.
		EnableBackButton_mp(true);
		if( popupForBeginner != null ) return;

		// Cleared before opening, and raised again by OnCloseBeginnerPopup. Initialize's mission
		// effect waits depend on it.
		is_close_beginner_popup = false;

		popupForBeginner = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tutorial_beginner_mission", new Vector3(0f, 0f, -10.0f), this );
		popupForBeginner.GetComponent<ui_popup_tutorial_beginner_mission>().Init(kadai_id);
		popupForBeginner.GetComponent<OneButtonPopup>().onTouchButton = OnCloseBeginnerPopup;
	}

	bool is_close_beginner_popup = false;
	void OnCloseBeginnerPopup(){
		is_close_beginner_popup = true;
	}
	#endregion
	#region ボタンアクション

	void TouchRightScrollButton(){
		scrollSelector.ScrollToLeft();
	}

	void TouchLeftScrollButton(){
		scrollSelector.ScrollToRight();
	}

	/// プラチナ選手団ボタンでポップアップ生成
	void TouchPlatinumIcon(){
		// Ignored during a sequence change or while the back button is disabled, like the other
		// icons.
		if (SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() ) return;
		print("Touch Platinum Icon");
		ui_popup_platinum_logbo_list.OpenPopup(this, -10.0f);
	}

	/// 新着情報
	void TouchInformationIcon(){
		if( SequenceManager.Instance.IsChanging() || !IsBackButtonEnabled() ) return;
		// Dismissing first detaches the switch-effect hook and releases the render texture before
		// the page is left.
		DismissButtonEffect();
		ChangeSequence("ui_information");
	}
	void TouchPresentIcon(){
		if( SequenceManager.Instance.IsChanging() || !IsBackButtonEnabled() ) return;
		DismissButtonEffect();
		ChangeSequence("ui_presentbox_2");
	}
	void TouchFriendIcon(){
		if( SequenceManager.Instance.IsChanging() || !IsBackButtonEnabled() ) return;
		DismissButtonEffect();
		ChangeSequence("ui_friend_list");
	}

	void TouchManagerProfileIcon()
	{
		if( SequenceManager.Instance.IsChanging() || !IsBackButtonEnabled() ) return;
		DismissButtonEffect();
		// Set before the sequence change so that the profile screen reads it on arrival.
		seq_manager_profile.TargetUserId = -1;
		ChangeSequence("ui_manager_profile");
	}

	void TouchLobiIcon()
	{
	}

	///
	void TouchWorldTourButton(){
		// The mode buttons also test canReturnByHWButton_mp, so they stay inert while Initialize
		// shows a popup.
		if (SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() || ! canReturnByHWButton_mp) return;

		DismissButtonEffect();
		// Cleared so that returning to this page does not replay the first-arrival flow.
		MypageWorldtourWindow.comeToMypageFirstTime = false;

		// Asks for the friend list before switching.
		LDBManager.Instance.GetTable<LdbFriend>().GetFriendList();
		ChangeSequence("ui_worldtour_area_select2");
	}


	/// ワールドツアー的な日までも多分このメソッドと一緒を経由するのだよ
	void TouchCupButton(){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() || !canReturnByHWButton_mp ) return;


		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		// A locked mode shows its unlock mission text in place of the change. 3 is the mission id
		// looked up for that text.
		if( ldb_tutorial.GetGuideFlag( LdbTutorial.GuideMode.CupRelease ) == false ){
			
			ShowGameModeLockPopup( 3, "カップ戦" );
			
			return;
		}
		
		DismissButtonEffect();
		LDBManager.Instance.GetTable<LdbFriend>().GetFriendList();
		ChangeSequence("ui_cup_area_select");
	}

	/// ランキング的な話はまとめて上で実行されると思います
	void TouchLeagueButton(){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() || !canReturnByHWButton_mp ) return;

		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		if( ldb_tutorial.GetGuideFlag( LdbTutorial.GuideMode.LeagueRelease ) == false ){
			
			ShowGameModeLockPopup( 4, "リーグ戦" );
			
			return;
		}
		
		DismissButtonEffect();
		LDBManager.Instance.GetTable<LdbFriend>().GetFriendList();
		LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
		// Opens the league screen on its competition tab only when a competition is active, not
		// finished and in a match term.
		if(ldb_event.IsActiveEvent( LdbEvent.Event_Type.Competition, false) && !ldb_event.IsEventFinished(LdbEvent.Event_Type.Competition)){
			LdbCompetition competition = LDBManager.Instance.GetTable<LdbCompetition>();
			if(competition.IsAnyMatchTerm()){
				ui_league_top2.currentTab = ui_league_top2.TabType.Competition;
			}
		}
		ChangeSequence("ui_league_top2");
	}

	void ToutchArenaButton(){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() || !canReturnByHWButton_mp ) return;

		LdbArena ldb_arena = LDBManager.Instance.GetTable<LdbArena>();
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();

		GameObject popup = null;
		// A closed arena shows a warning. A club level below EntryableLevel shows the level
		// needed. Only when neither holds does the page switch.
		if( ! ldb_arena.IsArenaOpen ){
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
			popup.GetComponent<ui_popup_message>().SetTitle("警告!", false);
			popup.GetComponent<ui_popup_message>().message.text = "現在アリーナ戦は開催しておりません。\n開催までお待ちください。";
			popup.GetComponent<ResizePopup>().SizeToFit();
			return;
		}else if( ldb_user.Level < ldb_arena.EntryableLevel ){
			popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
			popup.GetComponent<ui_popup_message>().SetTitle("アリーナ戦", false);
			popup.GetComponent<ui_popup_message>().message.text = string.Format("クラブレベルを[ffff00]{0}[-]にして\nアリーナ戦を解禁せよ！", ldb_arena.EntryableLevel);
			popup.GetComponent<ResizePopup>().SizeToFit();
			return;
		}
		

		DismissButtonEffect();
		ChangeSequence("ui_arena_top");
	}

	void TouchEventBanner(){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() || !canReturnByHWButton_mp ) return;
		
		DismissButtonEffect();
		LDBManager.Instance.GetTable<LdbFriend>().GetFriendList();
		ChangeSequence("ui_cup_area_select");
	}

	void TouchRepresentButton(){
		if (SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() || ! canReturnByHWButton_mp) return;
		
		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		if( ldb_tutorial.GetGuideFlag( LdbTutorial.GuideMode.RepresentRelease ) == false ){

			ShowGameModeLockPopup( 6, "全国選手権" );

			return;
		}

		DismissButtonEffect();
		ChangeSequence("ui_represent_top");
	}

	void TouchFriendEventButton(){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() || ! canReturnByHWButton_mp ) return;

		LdbFriendEvent lfe = LDBManager.Instance.GetTable<LdbFriendEvent>();
		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();

		// Each blocking popup lowers the back gate, and OnGameModeLockPopupFinish raises it again
		// when the button is pressed.
		if (!lfe.IsOpen) {
			EnableBackButton_mp(false);

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
			popup.GetComponent<ui_popup_message>().SetTitle("フレンド選手権期間外です", false);
			popup.GetComponent<ui_popup_message>().SetMessage("現在フレンド選手権は開催しておりません。\n次回開催までお待ちください。");
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnGameModeLockPopupFinish;
			popup.GetComponent<ResizePopup>().SizeToFit();

			return;
		}

		if( ldb_tutorial.GetGuideFlag( LdbTutorial.GuideMode.FriendEventRelease ) == false ){
			EnableBackButton_mp(false);

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f, 0f, -10f), this );
			popup.GetComponent<ui_popup_message>().SetTitle("フレンド選手権", false);
			popup.GetComponent<ui_popup_message>().SetMessage( string.Format( "クラブレベルを{0}にしてフレンド選手権を解禁せよ！", lfe.EntryableLevel ) );
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnGameModeLockPopupFinish;
			popup.GetComponent<ResizePopup>().SizeToFit();
			
			return;
		}
		
		DismissButtonEffect();
		ChangeSequence("ui_friend_event_top");
	}

	void TouchStudyAbroadButton(){
		if (SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() ) return;
		
		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		if( ldb_tutorial.GetGuideFlag( LdbTutorial.GuideMode.StudyAbroadRelease ) == false ){
			
			ShowGameModeLockPopup( 5, "選手留学" );
			
			return;
		}

		DismissButtonEffect();
		// The waiting popup stays up for the next screen on success. It is closed here only when
		// ChangeSequence reports failure.
		GameObject popup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f,-20.0f));
		if( !ChangeSequence("ui_study_abroad_top") && null != popup )
			popup.GetComponent<ui_popup_waiting>().Close();
	}

	void TouchMissionButton(){
		if (SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() ) return;
		DismissButtonEffect();
		ChangeSequence("ui_mission");
	}

	#region 対戦系モードロックに関する実装
	private void ShowGameModeLockPopup( int mission_id, string title ){
		LdbMission ldb_mission = LDBManager.Instance.GetTable<LdbMission>();
		LdbMission.Mission mission = ldb_mission.SearchMission( mission_id );
		// SearchMission's result is used only when its id matches the request. If it does not, no
		// popup opens and the back gate is left as it was.
		if( mission.mission_id == mission_id ){
			EnableBackButton_mp(false);

			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this );
			ui_popup_message popup_message = popup.GetComponent<ui_popup_message>();
			popup_message.SetTitle( title, false );
			popup_message.SetMessage( mission.description );
			popup_message.GetComponent<OneButtonPopup>().onTouchButton = OnGameModeLockPopupFinish;
			popup_message.GetComponent<ResizePopup>().SizeToFit();
		}
	}
	
	private void OnGameModeLockPopupFinish(){
		EnableBackButton_mp(true);
	}

	#endregion
	#endregion

	void OnClickWhatIsLeagueButton(){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() ) return;
		// Kept in leaguePopup so that the back key can close it. SetTarget hands this GameObject
		// to the popup.
		leaguePopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_league_what_is_league", new Vector3(0f, 0f, -20f), this );
		leaguePopup.SendMessage("SetTarget", this.gameObject);
	}

	void OnClickWhatIsRankingButton(){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() ) return;
		leaguePopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_league_what_is_ranking", new Vector3(0f, 0f, -20f), this );
		leaguePopup.SendMessage("SetTarget", this.gameObject);
	}

	void OnClickRewardButton(){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() ) return;
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_league_reward", new Vector3(0f, 0f, -20f), this );
		popup.SendMessage("SetTarget", this.gameObject);
	}

	void ShowNewInformation(){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() ) return;
		GameObject information = (GameObject)Instantiate(uiNewInformation, Vector3.zero, Quaternion.identity);
		// Parented under the object named "UICamera". The scale is reset afterwards so that
		// reparenting does not leave it scaled.
		information.transform.parent = GameObject.Find("UICamera").transform;
		information.transform.localScale = Vector3.one;
	}

	#region ホームバナー関連
	/// 開催中の対抗戦、選手留学へ直行できるように改修
	/// target はシーケンスの名前が入る（開催中じゃないとか途中から実行すると先の位置で実行されかねない）
	void ChangeSequenceFromBanner(string target){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() ) return;

		// An empty target is ignored. The remaining targets play the OK sound and dismiss the
		// effect before switching.
		if( target != string.Empty ){
			SoundManager.Instance.PlaySE( SoundManager.SeId.Ok );

			DismissButtonEffect();
			if(target.Equals("ui_study_abroad_top")){
				// isPlayNowFlagがおかしくなるオマジナイ
				GameObject popup = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f,-20.0f));
				if( !ChangeSequence(target) && null != popup )
					popup.GetComponent<ui_popup_waiting>().Close();
			}else if(target.Equals("ui_IKB_baikyaku")){
				ChangeSequence(target);
				// Relies on the baikyaku screen's clone existing right after ChangeSequence, so
				// that the message reaches it immediately.
				GameObject.Find("ui_IKB_baikyaku(Clone)").SendMessage("ShowBaikyakuWithOutGotoIkusei");
			}else{
				ChangeSequence(target);
			}
		}
	}
	/// ホームバナーから情報画面開かせてやります
	void OpenInformationPopupFromBanner( int infoId ){
		if( SequenceManager.Instance.IsChanging() || ! IsBackButtonEnabled() ) return;

		LdbInformation ldb_info = LDBManager.Instance.GetTable<LdbInformation>();
		LdbInformation.Information info = ldb_info.SearchInformation( infoId );
		// An info_id of -1 means no matching entry was found, so no popup opens.
		if( info.info_id != -1 ){
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_information", new Vector3(0f, 0f, -20f), this );
			popup.GetComponent<ui_popup_information>().Init( info );
			SoundManager.Instance.PlaySE( SoundManager.SeId.Ok );
		}
	}
	#endregion

    //バックボタンが効かないように
	public void EnableBackButton_mp(bool _enable) {
		// Controls only the page-local gate. The base class gate is left unchanged.
		canReturnByHWButton_mp = _enable;
	}

    #region 切り替えエフェクト

    /// <summary>
    /// シーケンス切り替わり後演出を始める
    /// </summary>
    public void WaitButtonEffect()
    {
        StartCoroutine("_wait_button_effect");
    }

    IEnumerator _wait_button_effect()
    {
        // After a 2 s delay, the reflection's position tween is reset and re-enabled, so the sweep
        // plays from its start.
        yield return new WaitForSeconds(2.0f);
        TweenPosition ps = reflection.GetComponent<TweenPosition>();

        if (ps != null)
        {
            ps.Reset();
            ps.enabled = true;
        }
    }

    //ポップアップから戻ってきた時に演出終わらせる
    void DismissButtonEffect()
    {
		// Clears the switch-effect hook, hides the reflection and releases the render texture. The
		// texture reference is kept, so a second call releases it again.
		SwitchEffectManager.Instance.comp_in_func = null;

        reflection.SetActive(false);
        if (renderTexture != null)
        {
            renderTexture.Release();
        }

    }
    #endregion

	#region 乱入戦情報
	private IEnumerator setPenetrateTex()
	{
		LdbPenetrateEvent ldb_penetrate = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();

		// The level is checked once, when the coroutine starts. Below the threshold, the labels
		// are never touched.
		if(ldb_user.Level >= LdbPenetrateEvent.ShowPenetrateClubLevelAtHome)
		{
			while(true)
			{
				// Runs every 5 seconds for the life of the component. Both bounds are strict, so a
				// term is shown only between its start and end, never at those exact instants.
				DateTime userTime = ldb_user.GetNow();

				bool showAny = false;

				if (ldb_penetrate.HomeInfoBattleTerms != null)
				{
					for (int i = 0; i < ldb_penetrate.HomeInfoBattleTerms.Count; i++)
					{
						if(ldb_penetrate.HomeInfoBattleTerms[i].start < userTime && ldb_penetrate.HomeInfoBattleTerms[i].end > userTime)
						{
							penetrateTex.gameObject.SetActive(true);
							penetrateEffectTex.gameObject.SetActive(true);
							penetrateTex.spriteName = "rannyu_ravel_hasseichu";
							penetrateEffectTex.spriteName = "rannyu_ravel_eff_hasseichu";

							showAny = true;

							break;
						}
					}
				}

				// Battle terms take precedence. Event terms are checked only when no battle term
				// is active, and each picks its own sprite pair.
				if(showAny == false && ldb_penetrate.HomeInfoEventTerms != null)
				{
					for (int i = 0; i < ldb_penetrate.HomeInfoEventTerms.Count; i++)
					{
						if(ldb_penetrate.HomeInfoEventTerms[i].start < userTime && ldb_penetrate.HomeInfoEventTerms[i].end > userTime)
						{
							penetrateTex.gameObject.SetActive(true);
							penetrateEffectTex.gameObject.SetActive(true);
							penetrateTex.spriteName = "rannyu_ravel_kaisaichu";
							penetrateEffectTex.spriteName = "rannyu_ravel_eff_kaisaichu";

							showAny = true;

							break;
						}
					}
				}

				// When no term is active, both sprites are hidden.
				if(showAny == false)
				{
					penetrateTex.gameObject.SetActive(false);
					penetrateEffectTex.gameObject.SetActive(false);
				}

				yield return new WaitForSeconds(5);
			}
		}
	}

	private void SetPenetrateTex()
	{
        LdbPenetrateEvent ldb_penetrate = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        // Polling starts only when either term list has entries, so with no terms the labels keep
        // their scene state.
        if ((ldb_penetrate.HomeInfoBattleTerms != null && 0 < ldb_penetrate.HomeInfoBattleTerms.Count) || (ldb_penetrate.HomeInfoEventTerms != null && 0 < ldb_penetrate.HomeInfoEventTerms.Count))
        {
			//iPhone5s発熱対策
            StartCoroutine(setPenetrateTex());
        }
	}

	[SerializeField]
	private UISprite penetrateTex;
	[SerializeField]
	private UISprite penetrateEffectTex;
	#endregion


}
