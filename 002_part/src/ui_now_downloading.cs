/*
 * Drives a loading screen whose work depends on SequenceManager's loading mode: Start launches one
 * coroutine for that mode, and the coroutine waits on login steps, network commands and asset
 * bundle loads while moving the shared progress value toward 1. Update polls the mode's finish
 * flag each frame (or progress itself in boot mode), then moves to the next sequence and stops the
 * comment message, and it redraws the gauge from progress every frame. Before a bulk download,
 * _ask_download_assetbundle fetches the total size and shows a confirmation popup, with a
 * connecting popup during the size query. Every step in a coroutine must finish before the next
 * starts, because each loop yields until its manager reports done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_now_downloading : SeqBase
{
	/// <summary>
	/// Written by whichever mode coroutine is running and read by Update for the gauge. Most waits
	/// raise it through calc_progress toward a per-stage cap, and a few steps set it directly.
	/// </summary>
	private float progress	= 0f;			// プログレス [0,1]
	public GameObject root_panel		= null;
	private GameObject gauge			= null;	// ゲージ
	public GameObject comment		= null;

	[SerializeField] private GameObject panel_mask = null;

	/// <summary>
	/// Static, so its value outlives this instance. start_boot clears it, and the boot download
	/// confirmation callback sets it back to true.
	/// </summary>
	public static bool is_confirm_dl_ab = false;
	/// <summary>
	/// Rate per second for calc_progress. At 0.1 it takes 10 seconds to climb from 0 to 1, and some
	/// modes lower it to 0.05 or 0.03 so the bar creeps more slowly during longer waits.
	/// </summary>
	private float progress_speed = 0.1f;
	[SerializeField] private GameObject go_collabo_bg = null;	// コラボ「背景」歯車のやつ

	void Awake ()
	{
		// The prefab must contain this exact child path, because Find returns null on a miss and
		// the .gameObject access would then throw.
		gauge		= transform.Find( "Anchor(Center)/Panel/Secretary/Comment/Progress Bar" ).gameObject;

		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
	}

	void Start ()
	{
		// Only one of these starters runs. A mode not listed here starts no coroutine, so Update
		// never sees a finish flag for it.
		switch( SequenceManager.Instance.loading_mode ){
			case SequenceManager.LoadingMode.Boot:
				start_boot();
				break;
			case SequenceManager.LoadingMode.PreMyPage:
				start_premypage();
				break;
			case SequenceManager.LoadingMode.TutorialStart:
				SoundManager.Instance.PlayBGM(SoundManager.BgmId.Tutorial);
				start_tutorial_start();
				break;
			case SequenceManager.LoadingMode.TutorialEnd:
				start_tutorial_end();
				break;
			case SequenceManager.LoadingMode.WaitAssetbundle:
				start_wait_assetbundle();
				break;
		}
		// The mode's coroutine has already run up to its first yield inside StartCoroutine, so any
		// progress it set before that yield is reset here.
		progress	= 0f;
	}

	void Update ()
	{
		switch( SequenceManager.Instance.loading_mode ){
			case SequenceManager.LoadingMode.Boot:
				// Boot mode ends with a slide-out instead of ChangeSequence, and it keys off
				// progress reaching 1 rather than a finish flag.
				if( 1f <= progress ){
					SlideOut();
					comment.SendMessage( "StopMessage" );
				}
				break;
			case SequenceManager.LoadingMode.PreMyPage:
				if( is_finish_premypage ){
					ChangeSequence( "ui_mypage", false, true );
					comment.SendMessage( "StopMessage" );
				}
				break;
			case SequenceManager.LoadingMode.TutorialStart:
				if( is_finish_tutorial_start ){
					ChangeSequence( "ui_club_edit_top", false, true );
					comment.SendMessage( "StopMessage" );
				}
				break;
			case SequenceManager.LoadingMode.TutorialEnd:
				if( is_finish_tutorial_end ){
					SoundManager.Instance.StopBGM();
					ChangeSequence( "ui_mypage", false, true );
					comment.SendMessage( "StopMessage" );
				}
				break;
			case SequenceManager.LoadingMode.WaitAssetbundle:
				if( is_finish_wait_assetbundle ){
					ChangeSequence( "ui_mypage", false, true );
					comment.SendMessage( "StopMessage" );
				}
				break;
		}
		// Draws progress against a full value of 1 every frame, whatever the mode.
		gauge.GetComponent<Gauge> ().UpdateGauge(progress, 1f );
	}

	private void start_boot(){
		is_confirm_dl_ab = false;
		// The flag is cleared before the coroutine starts so it reads true only after this run's
		// download prompt has finished.
		StartCoroutine( _start_boot() );
	}

	// ブート時
	IEnumerator _start_boot()
	{
		// Boot flow: confirm the boot download list, let the boot panel set up, then track
		// seq_login.boot_progress until it reaches 1.
		List<string> file_urls = new List<string>();

		// ブート時のファイルURLリストを追加
		file_urls.AddRange( SequenceManager.Instance.UrlsThatNeedToBeDownloadedOnBoot );

		// ダウンロードするファイルがあるなら
		yield return StartCoroutine( _ask_download_assetbundle( file_urls, () => {
			is_confirm_dl_ab = true;
		}) );
		// Cleared after the prompt so the same boot list is not offered again.
		SequenceManager.Instance.UrlsThatNeedToBeDownloadedOnBoot = null;
		
		// ログインシーケンスの進行状況を取得
		yield return StartCoroutine( _wait_boot() );
		
		while( true ){
			// boot_progress serves as the cap for calc_progress, so the bar creeps at
			// progress_speed but never passes the login's real progress. With boot_progress at 0.4
			// the bar stops at 0.4 until the login advances.
			float boot_progress = SequenceManager.Instance.seq_login.boot_progress;
			calc_progress( boot_progress );
			if( 1f <= boot_progress ){
				break;
			}
			yield return null;
		}
		
		// Forcing progress to exactly 1 is what triggers the boot branch of Update.
		progress = 1f;
		yield return null;
	}
	bool is_finish_tutorial_start = false;
	bool is_load_icon_face = false;
	
	IEnumerator _wait_boot(){
		LdbCollaboration lc = LDBManager.Instance.GetTable<LdbCollaboration>();
		// The mask covers the screen and the panel stays hidden until the collaboration data has
		// finished booting, so the panel is never drawn with stale collaboration parts.
		panel_mask.SetActive( true );
		root_panel.SetActive( false );
		while( ! lc.is_boot_finished ){
			yield return null;
		}
		// パネルを初期化するのはこのタイミング (リソースの更新直後にコラボデータを使用する可能性がある場合があるので)
		yield return StartCoroutine( SetCollaboParts( true ) );
		root_panel.SetActive( true );
		// Fades the mask to alpha 0 over 0.1 seconds to reveal the panel.
		TweenAlpha.Begin( panel_mask, 0.1f, 0f );
	}
	
	/// <summary>
	/// Turns on the collaboration background only when collaboration is active and info exists.
	/// With with_load_ab set, it first loads the collaboration texture bundle and waits for it,
	/// which only the boot path requests. root_panel is re-enabled on every path.
	/// </summary>
	IEnumerator SetCollaboParts( bool with_load_ab )
	{
		LdbCollaboration lc = LDBManager.Instance.GetTable<LdbCollaboration>();
		var info = lc.GetCollaboInfo();
		if( LdbCollaboration.DoCollaboration && (info != null) ){
			if( with_load_ab ){
				LoadABCollaboTexture.Instance.LoadAB();
				while( ! LoadABCollaboTexture.Instance.IsLoaded ){
					yield return null;
				}
			}
			
			if( null != go_collabo_bg ){
				go_collabo_bg.SetActive( true );
			}
		}
		root_panel.SetActive( true );
	}
	
	
	
	// ---------------------------------------------------
	// チュートリアル開始時のアセットバンドルダウンロード
	// ---------------------------------------------------

	private void start_tutorial_start(){
		// Update checks this flag, so it is cleared before the coroutine begins.
		is_finish_tutorial_start = false;
		StartCoroutine( _start_tutorial_start() );
	}
	
	/// <summary>
	/// Collects the download URLs of every manager this tutorial start loads, plus the BGM URLs, so
	/// that one size prompt covers them all.
	/// </summary>
	IEnumerator _attention_ab_size_on_start_tutorial()
	{
		List<string> file_urls = new List<string>();

		file_urls.AddRange( LoadABCollaboTexture.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( TextMasterManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( HairNameMasterManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadABEmblem.Instance.GetUrlsThatNeedToBeDownloaded(false)  );	// エンブレム
		file_urls.AddRange( LoadABIconFace.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( FaceTextureManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( HairTextureManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( PlayerMasterManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( ExpTableManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( UserLevelTableManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadAbilitySkill.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadTacticalSkill.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadKeymanSkill.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadSkillMaster.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadMatchPlayerSkill.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadHeadCoachSkill.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadTeamColor.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( TokkouCorrectionValueManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadABHeadModels.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadABUniformMaster.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadABBodyModel.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadABUniformTexture.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( SoundManager.Instance.GetBGMUrlsThatNeedToBeDownloaded() );

		bool ok_dl = false;
		yield return StartCoroutine( _ask_download_assetbundle( file_urls, () => { ok_dl = true; }) );
	}
	
	/// <summary>
	/// Tutorial start sequence: tutorial atlas, app-start command, size prompt, a possible
	/// representative reward, master data, then the bundles in a fixed order with rising progress
	/// caps (0.1, 0.12, emblem up to 0.37, 0.5, 0.75, 0.8, 1).
	/// </summary>
	IEnumerator _start_tutorial_start()
	{
		yield return StartCoroutine( SetCollaboParts( false ) );
		NetworkManager nm = NetworkManager.Instance;
		
		
		Singleton<TutorialAtlasManager>.Instance.LoadAssetBundle();

		while( ! Singleton<TutorialAtlasManager>.Instance.is_loaded_ab ){
			yield return null;
		}
		
		// まだ代表戦を獲得していないユーザーかどうか調べる
		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		// Captured before the app-start command so the later check can tell whether that command
		// changed the event's finished state.
		bool is_closed_represent = le.IsEventFinished( LdbEvent.Event_Type.Daihyo );
		
		// 初回
		// ハロウィン等のAB差分ダウンロードの頭出し(api_applstart)
		NwCmdApplStart applstart = nm.GetCmd<NwCmdApplStart>();
		applstart.ExecCmd();
		while( ! applstart.IsFinished() ){
			yield return null;
		}
		
		yield return StartCoroutine( _attention_ab_size_on_start_tutorial() );

		// Runs only when the event counted as finished before app-start but not after it. The
		// reward request reports back through its callback, and the loop waits for that callback.
		if( is_closed_represent && ! le.IsEventFinished( LdbEvent.Event_Type.Daihyo ) ){
			bool _is_finish = false;
			LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
			lr.GetRepresentReward( () => {
				_is_finish = true;
			});
			while( ! _is_finish ){
				yield return null;
			}
		}

		// マスター取得(api_getmasterdata)
		NwCmdMasterData nc_mst = nm.GetCmd<NwCmdMasterData>();
		nc_mst.ExecCmd();
		while( ! nc_mst.IsFinished() ){
			yield return null;
		}

		// Spins until AssetBundleManager reports an emblem version above 1, which comes after the
		// master data request has completed.
		while( AssetBundleManager.Instance.version_emblem <= 1 ){
			yield return null;
		}
				// ■テキストバンドルのDL開始
		TextMasterManager.Instance.LoadAB();

		while( ! TextMasterManager.Instance.IsLoaded ){
			// The cap of 0.1 holds the bar at or below 10% while the text bundle loads.
			calc_progress( 0.1f );
			yield return null;
		}
		// ↑を待ってからの処理
		
		HairNameMasterManager.Instance.LoadAB();
		while( ! HairNameMasterManager.Instance.IsLoaded ){
			calc_progress( 0.120f );
			yield return null;
		}

		// DownloadAll fetches the emblem files, and is_download_all_finish signals completion.
		LoadABEmblem.Instance.DownloadAll();
		while( !LoadABEmblem.Instance.is_download_all_finish )
		{
			// Maps emblem progress onto the 0.12 to 0.37 band, so a download_progress of 0.5 shows
			// 0.12 + 0.125 = 0.245.
			progress = 0.12f + LoadABEmblem.Instance.download_progress * 0.25f;
			yield return null;
		}

		is_load_icon_face = false;
		// Requests one icon face texture with -1 arguments only so the icon face bundle gets
		// loaded. delegate_icon_face sets the flag that ends the wait.
		LoadABIconFace.Instance.GetIconFaceTexture( -1, delegate_icon_face, -1 );
		while( ! is_load_icon_face ){
			calc_progress( 0.5f );
			yield return null;
		}
		// ↑を待ってからの処理

		// ■顔テクスチャバンドルのDL開始
		FaceTextureManager.Instance.LoadAB();
		while( ! FaceTextureManager.Instance.IsLoaded ){
			calc_progress( 0.75f );
			yield return null;
		}
		// ↑を待ってからの処理
		
		// ■ヘアーテクスチャバンドルのDL開始
		HairTextureManager.Instance.LoadAB();
		while( ! HairTextureManager.Instance.IsLoaded ){
			calc_progress( 0.8f );
			yield return null;
		}
		// ↑を待ってからの処理
		
		// ダウンロード
		SequenceManager.Instance.seq_login.DownloadInTitle();
		while( ! SequenceManager.Instance.seq_login.is_finish_in_title ){
			calc_progress( 1f );
			yield return null;
		}
		progress = 1f;
		yield return null;

		// The bar has been shown full for one frame before this flag lets Update change sequence.
		is_finish_tutorial_start = true;

		// BGM download starts only after the tutorial start loading has completed.
		SoundManager.Instance.StartBgmDownload();
	}
	
	/// <summary>
	/// Adds frame time × progress_speed and clamps to max. At 60 fps with speed 0.1, each frame
	/// adds about 0.0017. If progress is already above a lower max, the clamp pulls it down to that
	/// max.
	/// </summary>
	private void calc_progress( float max )
	{
		progress += Time.deltaTime * progress_speed;
		if( max <= progress ){
			progress = max;
		}
	}
	/// <summary>
	/// The arguments are ignored. The callback only marks the load done and releases the icon face
	/// bundle.
	/// </summary>
	private void delegate_icon_face( int player_id, Texture2D tex, int key )
	{
		is_load_icon_face = true;
		LoadABIconFace.Instance.UnloadAssetBundle();
	}
	
	
	
	
	// ---------------------------------------------------
	// チュートリアル終了時のアセットバンドルダウンロード
	// ---------------------------------------------------
	bool is_finish_tutorial_end = false;
	private void start_tutorial_end(){
		// Cleared before starting so Update does not switch sequence early.
		is_finish_tutorial_end = false;
		StartCoroutine( _start_tutorial_end() );
	}
	
	/// <summary>
	/// Tutorial end sequence: follow the login steps after the first team edit, send the league
	/// info command, send an optional invite, mark the tutorial finished, then wait for the
	/// tutorial update command.
	/// </summary>
	IEnumerator _start_tutorial_end()
	{
		yield return StartCoroutine( SetCollaboParts( false ) );
		NetworkManager nm = NetworkManager.Instance;
		// Slower speed for the league wait, then lowered again to 0.03 for the later stages.
		progress_speed = 0.05f;
		// Starts the remaining login steps, whose completion flags the loops below poll in order.
		SequenceManager.Instance.seq_login.AfterFirstTeamEdit();
		
		while( ! SequenceManager.Instance.seq_login.is_finish_league ){
			calc_progress( 0.2f );
			yield return null;
		}
		progress_speed = 0.03f;
		
		while( ! SequenceManager.Instance.seq_login.is_finish_mypage ){
			calc_progress( 0.4f );
			yield return null;
		}
		
		while( ! SequenceManager.Instance.seq_login.is_finish_after_login ){
			calc_progress( 0.5f );
			yield return null;
		}

		// 重複起動しないので問題なし		
		NwCmdLeague2GameInfo league2 = nm.GetCmd<NwCmdLeague2GameInfo>();
		league2.ExecCmd();
		while( ! league2.IsFinished() ){
			calc_progress( 0.7f );
			yield return null;
		}
		
		// A single bump rather than a loop, so the bar gains at most one frame's increment here.
		calc_progress( 0.8f );
		
		LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
		// The invite command is sent only when the stored invite user id is not -1.
		if( ll.Invite_user_id != -1 ){
			NwCmdInvite nc_invite = nm.GetCmd<NwCmdInvite>();
			nc_invite.ExecCmd( 1 );
			while( ! nc_invite.IsFinished() ){
				yield return null;
			}
		}
		
		
		LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();
		// Sets the local first-tutorial mode to Finish before the update command is polled below.
		lt.UpdateFirstTutorialMode( LdbTutorial.FirstTutorialMode.Finish );
	
		NwCmdTutorialUpdate nc = nm.GetCmd<NwCmdTutorialUpdate>();
		while( ! nc.IsFinished() ){
			calc_progress( 0.95f );
			yield return null;
		}
		
		if( ! AmazonIAPBinding.isAmazonDevice() ) {
			FoxPlugin.sendLtv(FoxManager.LTV_TAG_TUTORIAL_COMP);
		}
		
		// Setting progress to 1 and yielding one frame lets Update draw the full gauge before the
		// finish flag switches sequence.
		progress = 1f;
		yield return null;

		is_finish_tutorial_end = true;
	}






	// ---------------------------------------------------
	// ブート画面〜マイページ遷移途中
	// ---------------------------------------------------

	bool is_finish_premypage = false;
	private void start_premypage(){
		// Cleared before starting so Update does not switch sequence early.
		is_finish_premypage = false;
		StartCoroutine( _start_premypage() );
	}
	
	/// <summary>
	/// Shows login progress on the way to my page by capping the bar at 0.2, 0.4, 0.6 and 0.8 while
	/// waiting on each login stage flag in turn.
	/// </summary>
	IEnumerator _start_premypage()
	{
		yield return StartCoroutine( SetCollaboParts( false ) );
		NetworkManager nm = NetworkManager.Instance;
		progress_speed = 0.05f;
		
		while( ! SequenceManager.Instance.seq_login.is_finish_information ){
			calc_progress( 0.2f );
			yield return null;
		}

		while( ! SequenceManager.Instance.seq_login.is_finish_league ){
			calc_progress( 0.4f );
			yield return null;
		}
		// Slower creep for the later, longer stages.
		progress_speed = 0.03f;

		while( ! SequenceManager.Instance.seq_login.is_finish_mypage ){
			calc_progress( 0.6f );
			yield return null;
		}
		
		while( ! SequenceManager.Instance.seq_login.is_finish_after_login ){
			calc_progress( 0.8f );
			yield return null;
		}
		
		// A full gauge for one frame, and then the flag lets Update move to my page.
		progress = 1f;
		yield return null;
		is_finish_premypage = true;
	}




	// ---------------------------------------------------
	// イベント開題後などのアセットバンドルダウンロード
	// ---------------------------------------------------
	bool is_finish_wait_assetbundle = false;
	private void start_wait_assetbundle(){
		// Cleared before starting so Update does not switch sequence early.
		is_finish_wait_assetbundle = false;
		StartCoroutine( _download_assetbundle() );
	}
	
	/// <summary>
	/// Gathers URLs for the bundles that may have changed (this list has no BGM, unlike the
	/// tutorial one), prompts once for their size, then runs the reload pass.
	/// </summary>
	IEnumerator _download_assetbundle()
	{
		List<string> file_urls = new List<string>();

		file_urls.AddRange( LoadABCollaboTexture.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadABEmblem.Instance.GetUrlsThatNeedToBeDownloaded(false)  );	// エンブレム
		file_urls.AddRange( LoadABIconFace.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( FaceTextureManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( HairTextureManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( TextMasterManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( PlayerMasterManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( HairNameMasterManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadABHeadModels.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadABUniformMaster.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadABBodyModel.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadABUniformTexture.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( ExpTableManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( UserLevelTableManager.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadAbilitySkill.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadTacticalSkill.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadKeymanSkill.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadSkillMaster.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadMatchPlayerSkill.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadHeadCoachSkill.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( LoadTeamColor.Instance.GetUrlsThatNeedToBeDownloaded() );
		file_urls.AddRange( TokkouCorrectionValueManager.Instance.GetUrlsThatNeedToBeDownloaded() );

		bool ok_dl = false;
		yield return StartCoroutine( _ask_download_assetbundle( file_urls, () => { ok_dl = true; }) );

		yield return StartCoroutine(_start_wait_assetbundle());
	}

	/// <summary>
	/// For each bundle whose current version is not in Unity's cache (Caching.IsVersionCached with
	/// the URL and the version from AssetBundleManager), unloads it, waiting where the manager
	/// exposes is_unload_finish, then loads it again. Caps rise from 0.5 to 0.99 in the order
	/// listed.
	/// </summary>
	IEnumerator _start_wait_assetbundle()
	{
		yield return StartCoroutine( SetCollaboParts( false ) );
		
		NetworkManager nm = NetworkManager.Instance;
		progress_speed = 0.05f;
		
		// The emblem check tests its files directly instead of the cache version.
		if( ! LoadABEmblem.Instance.IsExistAllFiles() ){
			LoadABEmblem.Instance.UnloadAssetBundle();
			while( ! LoadABEmblem.Instance.is_unload_finish ){
				yield return null;
			}
			LoadABEmblem.Instance.DownloadAll();
			while( !LoadABEmblem.Instance.is_download_all_finish ){
				// Assigned rather than capped, so the bar follows the emblem download across 0 to
				// 0.25. A download_progress of 0.6 shows 0.15.
				progress = LoadABEmblem.Instance.download_progress * 0.25f;
				yield return null;
			}
		}
		
		// The icon face texture request only serves to pull the bundle in again, and the callback
		// releases it afterwards.
		if( ! Caching.IsVersionCached( LoadABIconFace.Instance.GetUrl(), AssetBundleManager.Instance.version_icon_face ) ){
			is_load_icon_face = false;
			LoadABIconFace.Instance.UnloadAssetBundle();
			while( ! LoadABIconFace.Instance.is_unload_finish ){
				yield return null;
			}
			LoadABIconFace.Instance.GetIconFaceTexture( -1, delegate_icon_face, -1 );
			while( ! is_load_icon_face ){
				calc_progress( 0.5f );
				yield return null;
			}
		}
		
		if( ! Caching.IsVersionCached( FaceTextureManager.Instance.GetUrl(), AssetBundleManager.Instance.version_face_texture ) ){
			FaceTextureManager.Instance.UnloadAB();
			while( ! FaceTextureManager.Instance.is_unload_finish ){
				yield return null;
			}
			FaceTextureManager.Instance.LoadAB();
			while( ! FaceTextureManager.Instance.IsLoaded ){
				calc_progress( 0.525f );
				yield return null;
			}
		}
		
		if( ! Caching.IsVersionCached( HairTextureManager.Instance.GetUrl(), AssetBundleManager.Instance.version_hair_texture ) ){
			HairTextureManager.Instance.UnloadAB();
			while( ! HairTextureManager.Instance.is_unload_finish ){
				yield return null;
			}
			HairTextureManager.Instance.LoadAB();
			while( ! HairTextureManager.Instance.IsLoaded ){
				calc_progress( 0.55f );
				yield return null;
			}
		}
		
		// This manager has no unload wait, so LoadAB follows UnloadAB directly.
		if( ! Caching.IsVersionCached( TextMasterManager.Instance.GetUrl(), AssetBundleManager.Instance.version_text_master ) ){
			TextMasterManager.Instance.UnloadAB();
			TextMasterManager.Instance.LoadAB();
			while( ! TextMasterManager.Instance.IsLoaded ){
				calc_progress( 0.575f );
				yield return null;
			}
		}
		
		// Uses text URLs for parts A and B, each with its own version number.
		if( ! Caching.IsVersionCached( PlayerMasterManager.Instance.GetTextUrl( PlayerMasterManager.ASSET_PART.A ), AssetBundleManager.Instance.version_player_master_A ) ||
			! Caching.IsVersionCached( PlayerMasterManager.Instance.GetTextUrl( PlayerMasterManager.ASSET_PART.B ), AssetBundleManager.Instance.version_player_master_B ) )
		{
			// どっちかがキャッシュされていなかったら両方リセットし直し
			PlayerMasterManager.Instance.LoadTextAB();
			while( ! PlayerMasterManager.Instance.is_loaded ){
				calc_progress( 0.6f );
				yield return null;
			}
			// ↑を待ってからの処理
		}
		
		if( ! Caching.IsVersionCached( HairNameMasterManager.Instance.GetUrl(), AssetBundleManager.Instance.version_hair_name_master ) )
		{
			HairNameMasterManager.Instance.UnloadAB();
			HairNameMasterManager.Instance.LoadAB();
			while( ! HairNameMasterManager.Instance.IsLoaded ){
				calc_progress( 0.625f );
				yield return null;
			}
			// ↑を待ってからの処理
		}
		
		if( ! Caching.IsVersionCached( LoadABHeadModels.Instance.GetUrl(), AssetBundleManager.Instance.version_head_models ) ){
			LoadABHeadModels.Instance.UnloadAB();
			while( ! LoadABHeadModels.Instance.is_unload_finish ){
				yield return null;
			}
			LoadABHeadModels.Instance.LoadAB();
			while( ! LoadABHeadModels.Instance.IsLoaded ){
				calc_progress( 0.65f );
				yield return null;
			}
		}
		
		if( ! Caching.IsVersionCached( LoadABUniformMaster.Instance.GetUrl(), AssetBundleManager.Instance.version_uniform_master ) ){
			LoadABUniformMaster.Instance.UnloadAB();
			while( ! LoadABUniformMaster.Instance.is_unload_finish ){
				yield return null;
			}
			LoadABUniformMaster.Instance.LoadAB();
			while( ! LoadABUniformMaster.Instance.IsLoaded ){
				calc_progress( 0.675f );
				yield return null;
			}
		}
		
		if( ! Caching.IsVersionCached( LoadABBodyModel.Instance.GetUrl(), AssetBundleManager.Instance.version_body_model ) ){
			LoadABBodyModel.Instance.UnloadAB();
			while( ! LoadABBodyModel.Instance.is_unload_finish ){
				yield return null;
			}
			LoadABBodyModel.Instance.LoadAB();
			while( ! LoadABBodyModel.Instance.IsLoaded ){
				calc_progress( 0.7f );
				yield return null;
			}
		}
		
		if( ! Caching.IsVersionCached( LoadABUniformTexture.Instance.GetUrl(), AssetBundleManager.Instance.version_uniform_texture ) ){
			LoadABUniformTexture.Instance.UnloadAB();
			while( ! LoadABUniformTexture.Instance.is_unload_finish ){
				yield return null;
			}
			LoadABUniformTexture.Instance.LoadAB();
			while( ! LoadABUniformTexture.Instance.IsLoaded ){
				calc_progress( 0.725f );
				yield return null;
			}
		}
		
		//コラボテクスチャバンドル////////////////////
		if( LdbCollaboration.DoCollaboration && ! Caching.IsVersionCached( LoadABCollaboTexture.Instance.GetUrl(), AssetBundleManager.Instance.version_collabo_texture ) ){
			// The panel stays hidden while the collaboration textures reload, so it is never shown
			// with outdated collaboration sprites.
			root_panel.gameObject.SetActive( false );
			LoadABCollaboTexture.Instance.UnloadAB();
			while( ! LoadABCollaboTexture.Instance.is_unload_finish ){
				yield return null;
			}
			LoadABCollaboTexture.Instance.LoadAB();
			while( ! LoadABCollaboTexture.Instance.IsLoaded ){
				calc_progress( 0.75f );
				yield return null;
			}
			root_panel.gameObject.SetActive( true );
			// Refreshes every collaboration sprite under the 2D UI root so they pick up the
			// reloaded textures.
			CollaboSprite.RefreshAllCollaboSprite( GameObject.Find( "UI Root (2D)" ) );
			yield return null;
			// Turns the footer off for one frame and then on again, so its components go through
			// OnDisable and OnEnable after the refresh.
			Footer.Instance.transform.gameObject.SetActive( false );
			yield return null;
			Footer.Instance.transform.gameObject.SetActive( true );
		}
		///////////////////////////////////////////
		
		if( ! Caching.IsVersionCached( ExpTableManager.Instance.GetUrl(), AssetBundleManager.Instance.version_exp_table ) ){
			ExpTableManager.Instance.LoadAB();
			while( ! ExpTableManager.Instance.IsLoaded ){
				calc_progress( 0.775f );
				yield return null;
			}
		}

		if( ! Caching.IsVersionCached( UserLevelTableManager.Instance.GetUrl(), AssetBundleManager.Instance.version_user_level_table ) ){
			UserLevelTableManager.Instance.LoadAB();
			while( ! UserLevelTableManager.Instance.IsLoaded ){
				calc_progress( 0.8f );
				yield return null;
			}
		}
		
		if( ! Caching.IsVersionCached( LoadAbilitySkill.Instance.GetUrl(), AssetBundleManager.Instance.version_ability_skill_data ) ){
			LoadAbilitySkill.Instance.UnloadAB();
			LoadAbilitySkill.Instance.LoadAB();
			while( ! LoadAbilitySkill.Instance.IsLoaded ){
				calc_progress( 0.825f );
				yield return null;
			}
		}

		if( ! Caching.IsVersionCached( LoadTacticalSkill.Instance.GetUrl(), AssetBundleManager.Instance.version_tactical_skill_data ) ){
			LoadTacticalSkill.Instance.UnloadAB();
			LoadTacticalSkill.Instance.LoadAB();
			while( ! LoadTacticalSkill.Instance.IsLoaded ){
				calc_progress( 0.85f );
				yield return null;
			}
		}

		if( ! Caching.IsVersionCached( LoadKeymanSkill.Instance.GetUrl(), AssetBundleManager.Instance.version_keyman_skill_data ) ){
			LoadKeymanSkill.Instance.UnloadAB();
			LoadKeymanSkill.Instance.LoadAB();
			while( ! LoadKeymanSkill.Instance.IsLoaded ){
				calc_progress( 0.875f );
				yield return null;
			}
		}

		if( ! Caching.IsVersionCached( LoadSkillMaster.Instance.GetUrl(), AssetBundleManager.Instance.version_player_skill_data ) ){
			LoadSkillMaster.Instance.UnloadAB();
			LoadSkillMaster.Instance.LoadAB();
			while( ! LoadSkillMaster.Instance.IsLoaded ){
				calc_progress( 0.9f );
				yield return null;
			}
		}
		
		if( ! Caching.IsVersionCached( LoadMatchPlayerSkill.Instance.GetUrl(), AssetBundleManager.Instance.version_match_player_skill_data ) )
		{
			LoadMatchPlayerSkill.Instance.UnloadAB();
			LoadMatchPlayerSkill.Instance.LoadAB();
			while( ! LoadMatchPlayerSkill.Instance.IsLoaded ){
				calc_progress( 0.925f );
				yield return null;
			}
		}
		
		
		if( ! Caching.IsVersionCached( LoadHeadCoachSkill.Instance.GetUrl(), AssetBundleManager.Instance.version_headcoach_skill_data ) )
		{
			LoadHeadCoachSkill.Instance.UnloadAB();
			LoadHeadCoachSkill.Instance.LoadAB();
			while( ! LoadHeadCoachSkill.Instance.IsLoaded ){
				calc_progress( 0.95f );
				yield return null;
			}
		}

		if( ! Caching.IsVersionCached( LoadTeamColor.Instance.GetUrl(), AssetBundleManager.Instance.version_teamcolor_data ) )
		{
			LoadTeamColor.Instance.UnloadAB();
			LoadTeamColor.Instance.LoadAB();
			while( ! LoadTeamColor.Instance.IsLoaded ){
				calc_progress( 0.975f );
				yield return null;
			}
		}

		if( ! Caching.IsVersionCached( TokkouCorrectionValueManager.Instance.GetUrl(), AssetBundleManager.Instance.version_tokkou_correction_value_data ) )
		{
			TokkouCorrectionValueManager.Instance.UnloadAB();
			TokkouCorrectionValueManager.Instance.LoadAB();
			while( ! TokkouCorrectionValueManager.Instance.IsLoaded ){
				calc_progress( 0.99f );
				yield return null;
			}
		}

		// Holds the bar just short of full for half a second, then sets it full for one frame
		// before the finish flag is raised.
		progress = 0.999f;
		yield return new WaitForSeconds( 0.5f );
		progress = 1f;
		yield return null;

		is_finish_wait_assetbundle = true;
	}





	// 次のシーケンスに行く前に
	// 画面をスライドアウトさせる
	private void SlideOut()
	{
		// Slides the panel to local x -1500 over 1.5 s after a 0.1 s delay. Clearing root_panel
		// makes repeated calls from Update do nothing, and the connecting popup appears 0.5 s
		// later.
		if( root_panel != null ) {
			iTween.MoveTo( root_panel, iTween.Hash(
				"x",-1500,
				"islocal",true,
				"time", 1.5f,
				"delay", 0.1f,
				"easetype", iTween.EaseType.easeOutQuint
			));
			root_panel = null;
			// Invoke finds the method by this string, so renaming ShowConnectingPopup requires
			// updating it here.
			Invoke( "ShowConnectingPopup", 0.5f );
		}
	}

	// シーケンス終了時
	private void OnDestroy()
	{
		// Closes the connecting popup if one is still open when the sequence is destroyed.
		DismissConnectingPopup();
	}

	/// <summary>
	/// Non-null only while a connecting popup is open. It lets Show and Dismiss avoid opening a
	/// duplicate or closing twice.
	/// </summary>
	GameObject connectingPopup = null;
	private void ShowConnectingPopup() {
		if(connectingPopup == null) {
			// Placed at z -10. The size confirmation popup uses -20.
			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_connecting", new UnityEngine.Vector3( 0,0,-10 ), this );
		}
	}

	private void DismissConnectingPopup() {
		if(connectingPopup != null) {
			// Clearing the reference after Close lets a later Show open a new popup.
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
	}

	/// <summary>
	/// A null or empty list skips straight to the callback. Otherwise the connecting popup shows
	/// while the sizes are fetched. When the total is positive, a confirmation popup shows the size
	/// in MB and the coroutine waits until it closes. on_finished runs on every path when it is
	/// non-null.
	/// </summary>
	IEnumerator _ask_download_assetbundle( List<string> file_urls, System.Action on_finished )
	{
		if( null != file_urls && 0 < file_urls.Count ) {

			ShowConnectingPopup();

			// サイズ取得
			double total_bytes = -1;
			List<long> sizes = null;	// リストは使わないけど将来使うかもしれない
			bool is_finished = false;	// サイズ取得完了フラグ
			StartCoroutine( AssetBundleManager.Instance.GetDownLoadSizes( file_urls, ( List<long> size_list, long total_size ) =>
			{
				sizes			= size_list;
				total_bytes			= total_size;
				is_finished		= true;
			}) );
			while( ! is_finished ){
				yield return null;
			}
			
			DismissConnectingPopup();
			
			// A total of zero or less means there is nothing to confirm.
			if( 0 < total_bytes ){
				// サイズ確認ポップアップ
				is_finished = false;

				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message_ok", new Vector3( 0,0,-20 ), this );
				popup.GetComponent<ui_popup_message>().SetTitle( "ダウンロード確認", false, 0f );

				// Truncates to two decimals in MB. 5,300,000 bytes gives 5.0545, then 505 after
				// ×100 and truncation, then "5.05". The invariant culture guarantees the '.'
				// separator that the split below relies on.
				string size_str = ( System.Math.Truncate( total_bytes / 1024/ 1024 *100 ) / 100 ).ToString( System.Globalization.CultureInfo.InvariantCulture );
				string[] ss = size_str.Split(new char[]{'.'});
				// Drops a zero fraction, so exactly 3 MB shows as "3".
				if( ss.Length == 1 || (ss.Length == 2 && int.Parse(ss[1]) == 0) ) {
					size_str = ss[0];
				}
				// && binds tighter than ||, so this matches either "0" or "0.0…". A 5,000-byte
				// total truncates to 0 and is shown as "0.01", so the popup never claims 0 MB.
				if( ss.Length == 1 && int.Parse(ss[0]) == 0 || (ss.Length == 2 && int.Parse(ss[0]) == 0 && int.Parse(ss[1]) == 0) ) {
					size_str = "0.01";
				}
				popup.GetComponent<ui_popup_message>().SetMessage(
					string.Format( "ゲームに必要なデータがあります。\n\nデータサイズ　　約{0}MB\n\n[FFFF00]※50MBを超える場合は、Wi-Fi環境での\nダウンロードをお勧めします。[-]", size_str )
				);
				// Closing the popup is the only thing that ends the wait below.
				popup.GetComponent<ui_popup_message>().onClose = () =>
				{
					is_finished = true;
				};
				// Resizes the popup to fit the multi-line message after it is set.
				popup.GetComponent<ResizePopup>().SizeToFit();
				while( ! is_finished ){
					yield return null;
				}
				// サイズ確認ポップアップ(おわり)
			}
		}

		if( null != on_finished ){
			on_finished();
		}
	}
}
