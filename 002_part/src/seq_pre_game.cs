/*
 * Drives the pre-match presentation screen as a state machine that advances once per frame through
 * seq_mode. Awake starts the atlas loads, hides the presentation boxes and effect children, and on
 * a first tutorial prepares a local game. Start then either marks the game data ready at once or
 * runs WaitLdbGameReady. That coroutine polls the game table, shows a popup for the first failing
 * check, and otherwise sets is_ldbgame_ready. Update waits for that flag and any fade-in, calls
 * Init until the atlases are ready, then runs each sub-sequence through its START, showing and
 * FINISH states. After the last presentation, the fade-out completion sets ALL_OVER, which
 * switches to the match sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * @brief	プレゲーム演出シーケンス.
 ************************************************************************************************/
public class seq_pre_game : SeqBase {
	/// <summary>
	/// Each presentation uses three states. The _START state runs once in Update to show its box
	/// and to initialise and start its sub-sequence. The plain state only waits, and OnSkip and
	/// OnNext act only on these plain states. The _FINISH state hides the box and picks the next
	/// _START. NONE makes Update do nothing, and ALL_OVER is set only by the fade-out callback.
	/// </summary>
	protected enum E_SEQ_MODE
	{
		NONE = 0,			//!< なし.
		INIT,				//!< 初期化.
		GAME_COUNT_START,	//!< 第何試合演出：開始.
		GAME_COUNT,			//!< 第何試合演出：表示中.
		GAME_COUNT_FINISH,	//!< 第何試合演出：終了.
		AREA_CHAMP_START,	//!< エリアチャンプ演出制御：開始.
		AREA_CHAMP,			//!< エリアチャンプ演出制御：表示中.
		AREA_CHAMP_FINISH,	//!< エリアチャンプ演出制御：終了.
		SPECIAL_MATCH_START,	//!< 特別試合演出：開始.
		SPECIAL_MATCH,			//!< 特別試合演出：表示中.
		SPECIAL_MATCH_FINISH,	//!< 特別試合演出：終了.

		VERSUS_START,		//!< VS演出：開始.
		VERSUS,				//!< VS演出：表示中.
		VERSUS_FINISH,		//!< VS演出：終了.

		REVIEW_MY_TEAM_START,	//!< 自チームチェック演出：開始.
		REVIEW_MY_TEAM,			//!< 自チームチェック演出：表示中.
		REVIEW_MY_TEAM_FINISH,	//!< 自チームチェック演出：終了.

		REVIEW_RIVAL_TEAM_START,	//!< 相手チームチェック演出：開始.
		REVIEW_RIVAL_TEAM,			//!< 相手チームチェック演出：表示中.
		REVIEW_RIVAL_TEAM_FINISH,	//!< 相手チームチェック演出：終了.

		HEXAGRAM_START,		//!< 六芒星演出：開始.
		HEXAGRAM,			//!< 六芒星演出：表示中.
		HEXAGRAM_FINISH,	//!< 六芒星演出：終了.

		TACTICAL_SKILL_START,	//!< 戦術スキル演出：開始.
		TACTICAL_SKILL,			//!< 戦術スキル演出：表示中.
		TACTICAL_SKILL_FINISH,	//!< 戦術スキル演出：終了.

		TEAM_COLOR_START,	//!< チームカラー演出：開始.
		TEAM_COLOR,			//!< チームカラー演出：表示中.
		TEAM_COLOR_FINISH,	//!< チームカラー演出：終了.

		ARENA_ADDITION_START,	//!< アリーナ追加演出：開始.
		ARENA_ADDITION,			//!< アリーナ追加演出：表示中.
		ARENA_ADDITION_FINISH,	//!< アリーナ追加演出：終了.

		BONUS_LIST_START,		//!< ボーナス一覧演出：開始.
		BONUS_LIST,				//!< ボーナス一覧演出：表示中.
		BONUS_LIST_FINISH,		//!< ボーナス一覧演出：終了.

		STATUS_BONUS_START,		//!< 能力値ボーナス演出：開始.
		STATUS_BONUS,			//!< 能力値ボーナス演出：表示中.
		STATUS_BONUS_FINISH,	//!< 能力値ボーナス演出：終了.

		PENETRATE_START,//!<真拳試合演出：開始
        PENETRATE,      //!<真拳試合演出：表示中
        PENETRATE_FINISH,//!<真拳試合演出：終了

		ALL_OVER,			//!< 演出終了.
	};
	
	/// <summary>
	/// Update reads only IN, which holds the whole sequence still. StartFadeIn and StartFadeOut set
	/// IN and OUT, and the tween callbacks set the COMPLETE_ values.
	/// </summary>
	protected enum E_FADE_MODE
	{
		NONE = 0,	//!< なし.
		IN,			//!< フェードイン中.
		COMPLETE_IN,//!< フェードイン完了.
		OUT,		//!< フェードアウト中.
		COMPLETE_OUT//!< フェードアウト完了.
	};
	//#endregion ENUM
	//--------------------------------------------------------.
	//! @name インスペクタ変数
	//--------------------------------------------------------.
	//#region INSPECTOR_VARIABLE
	public enum E_MATCH_MODE
	{
		/// <summary>
		/// Init maps each LdbGame.GameMode to one of these values. Any mode it does not test
		/// explicitly falls through to LEAGUE.
		/// </summary>
		WORLD_TOUR		= 0,
		CUP				= 1,
		LEAGUE			= 2,
		RAID			= 3,
		REPRESENT		= 4,
		COMPETITION		= 5,
		ARENA			= 6,
		FRIENDLY		= 7,
		FRIEND_EVENT	= 8
	};


	/// <summary>
	/// Number of games in the stage. It is 1 for single-match modes and comes from the matching
	/// stage entry for world tour and cup. If no entry matches, it stays 0. The game-count intro is
	/// only chosen when this is above 1.
	/// </summary>
	private int					game_count = 0;			//!< 試合回数.
	/// <summary>
	/// Set to 0 for raid and represent and read from UI_get_comm_datas for world tour and cup.
	/// Every other mode gets -1. The value is passed to the versus sub-sequence, and the game-count
	/// intro requires it to be 0.
	/// </summary>
	private int					game_index = 0;			//!< 第何試合かのインデックス.
	/// <summary>
	/// Label passed to the versus sub-sequence. It is the stage list's name for world tour and cup,
	/// the game table's name for raid and represent, and a fixed or formatted text for the other
	/// modes.
	/// </summary>
	private string				stage_name = string.Empty;	//!< ステージ名.
	/// <summary>
	/// Starts as CUP and is overwritten only in Init's non-tutorial path, so a first tutorial runs
	/// as CUP. That keeps the arena-addition and status-bonus stages out of the tutorial.
	/// </summary>
	private E_MATCH_MODE		match_mode = E_MATCH_MODE.CUP;	//!< マッチモード.
	/// <summary>
	/// Current presentation state, read and advanced by Update each frame and moved to FINISH
	/// states by OnNext.
	/// </summary>
	private E_SEQ_MODE			seq_mode = E_SEQ_MODE.NONE;	//!< 演出シーケンスモード.
	/// <summary>
	/// Written by the fade start and finish handlers. Update only compares it with IN.
	/// </summary>
	private E_FADE_MODE			fade_mode = E_FADE_MODE.NONE;	//!< フェードモード.

	/// <summary>
	/// Each go_ box is a container that is active only while its paired seq_ sub-sequence plays.
	/// Each sub-sequence receives this object through Init(gameObject).
	/// </summary>
	public GameObject			go_game_count = null;	//!< 第何試合演出ボックスオブジェクト.
	public sub_seq_PG_game_count	seq_game_count = null;	//!< 第何試合演出.

	public GameObject			go_area_champ = null;	//!< エリアチャンプ演出ボックスオブジェクト.
	public sub_seq_PG_area_champ	seq_area_champ = null;	//!< エリアチャンプ演出.

	public GameObject			go_special_match = null;	//!< 特別試合演出ボックスオブジェクト.
	public sub_seq_PG_special_match	seq_special_match = null;	//!< 特別試合演出.

	public GameObject			go_versus = null;	//!< VS演出ボックスオブジェクト.
	public sub_seq_PG_versus seq_versus = null;	//!< VS演出.

	public GameObject			go_review_my_team = null;	//!< 自チームチェック演出ボックスオブジェクト.
	public sub_seq_PG_review_team	seq_review_my_team = null;	//!< 自チームチェック演出.

	public GameObject			go_review_rival_team = null;	//!< 相手チームチェック演出ボックスオブジェクト.
	public sub_seq_PG_review_team	seq_review_rival_team = null;	//!< 相手チームチェック演出.

	/// <summary>
	/// Unlike the other boxes, the hexagram box is not hidden at HEXAGRAM_FINISH. It stays active
	/// through the tactical skill, team colour, arena and status bonus stages, and
	/// STATUS_BONUS_FINISH hides it.
	/// </summary>
	public GameObject			go_hexagram = null;	//!< 六芒星演出ボックスオブジェクト.
	public sub_seq_PG_hexagram	seq_hexagram = null;	//!< 六芒星演出.

	public GameObject			go_tactical_skill = null;	//!< 戦術スキル演出ボックスオブジェクト.
	public sub_seq_PG_tactical_skill	seq_tactical_skill = null;	//!< 戦術スキル演出.

	public GameObject			go_team_color = null;	//!< チームカラー演出ボックスオブジェクト.
	public sub_seq_PG_team_color	seq_team_color = null;	//!< チームカラー演出.

	public GameObject			go_arena_addition = null;	//!< アリーナ追加演出ボックスオブジェクト.
	public sub_seq_PG_arena_addition	seq_arena_addition = null;	//!< アリーナ追加演出.

	/// <summary>
	/// Used by the PENETRATE states. Init picks these for a world-tour match when
	/// IsWtPenetrateMatch is true and the area-champ check did not apply first.
	/// </summary>
	[SerializeField] private GameObject penetrateObject = null;	//!< 真拳用オブジェクト
	[SerializeField] private sub_seq_PG_new_charenger seqPenetrate = null;	//!< 真拳用解説

	/// <summary>
	/// Shown between VERSUS and the own-team review only when is_competition_bonus was set during
	/// VERSUS_START.
	/// </summary>
	public GameObject			go_bonus_list = null;	//!< ボーナス一覧演出ボックスオブジェクト.
	public sub_seq_PG_bonus_list	seq_bonus_list = null;	//!< ボーナス一覧演出.

	public GameObject 			go_status_bonus = null; //!< 能力値ボーナス演出ボックスオブジェクト
	public sub_seq_PG_status_bonus seq_status_bonus = null;//!< 能力値ボーナス演出

	/// <summary>
	/// Overlay whose alpha is tweened by StartFadeIn and StartFadeOut. Without it no fade runs, and
	/// fade_mode never becomes IN or OUT.
	/// </summary>
	public GameObject			go_fade = null;	//!< フェードボックスオブジェクト.
	public UISprite				pre_game_bg = null;	//!< 背景用オブジェクト
	public GameObject			go_touch_to_skip = null;	//!< スキップ案内ボックスオブジェクト.
	public UILabel				label_touch_to_skip = null;	//!< スキップ案内ラベル.
	/// <summary>
	/// Skip-guide texts indexed 0 to 2. Index 0 is set in Awake and while the rival review plays.
	/// Index 1 is used while further presentations remain. Index 2, which tells the player a tap
	/// starts the match, is used when the current presentation is the last to show. The showing
	/// states in Update rewrite the label every frame.
	/// </summary>
	private string[]			text_touch_to_skip = new string[] {	"画面タップで次の画面を表示（スキップボタンで試合まで進行します）",
																	"画面タップで次の画面を表示します（画面長押しでスキップします）",
																	"画面タップで試合開始します" };
	public GameObject			go_touch_to_game_start = null;	//!< 試合開始ボタンオブジェクト.
	/// <summary>
	/// Clone of the effect camera prefab made in Awake. The effect children below are found under
	/// it by name. It is destroyed at ALL_OVER or, if still present, in OnDestroy.
	/// </summary>
	private GameObject			go_effect_root = null;	//!< VS演出用エフェクト（ルートオブジェクト）.
	/// <summary>
	/// Effect children are handed to sub-sequences as follows. 16 goes to area champ and penetrate,
	/// 17 and 18 to special match, 19 to area champ, penetrate, versus and hexagram, 16_2 to
	/// versus, and 29 to the game count.
	/// </summary>
	private GameObject			go_effect_16 = null;	//!< VS演出用エフェクト（No016_VS）.
	private GameObject			go_effect_17 = null;	//!< VS演出用エフェクト（No017_リバイバル）.
	private GameObject			go_effect_18 = null;	//!< VS演出用エフェクト（No018_ドリームオールスターマッチ）.
	private GameObject			go_effect_19 = null;	//!< VS演出用エフェクト（No019_前半戦煌きspriteline1）.
	private GameObject			go_effect_16_2 = null;	//!< No016_VS流れる光
	private GameObject			go_effect_29 = null;//!< No029_星流れ（下から）
	/// <summary>
	/// Gate for Update. It becomes true at once for the first tutorial; otherwise only after
	/// WaitLdbGameReady passes every error check. On any error it stays false, so no presentation
	/// starts and the popup's close handler leaves the screen.
	/// </summary>
	private bool				is_ldbgame_ready = false;		//!< ゲーム情報が通信が完了しているかどうか.
	/// <summary>
	/// Set in Awake when the tutorial table's first mode is not Finish. It skips the network wait,
	/// makes Init start at the own-team review, and is passed to both review sub-sequences.
	/// </summary>
	private bool				is_first_tutorial = false;	//!< 初回チュートリアルかどうか.
	/// <summary>
	/// Set in VERSUS_START for competition matches only. It decides whether BONUS_LIST follows
	/// VERSUS.
	/// </summary>
	private bool				is_competition_bonus = false;	//!< 対抗戦ボーナスがあるかどうか.
	/// <summary>
	/// The two represent flags are cleared before each request and set by its completion callback.
	/// WaitLdbGameReady polls them to run the two requests one after the other.
	/// </summary>
	private bool				is_finish_comm_EventRepresent = false;	//!< 通信完了フラグ.
	private bool				is_finish_comm_TodayRepresentGameInfo = false;	//!< 通信完了フラグ.
    //#endregion INSPECTOR_VARIABLE
    //--------------------------------------------------------.
    //! @name 一般変数
    //--------------------------------------------------------.
    //#region PRIVATE_VARIABLE
    public UIPanel bg_panel = null;	//!< 背景変更ギミック
	/// <summary>
	/// Cleared at the start of the game_error_code branch and set when that branch's follow-up work
	/// is done. WaitFinishAfterErrorComm holds the popup's close action until then.
	/// </summary>
	private bool				is_finish_after_error_comm = false;	//!< error処理のあと、通信完了後に画面遷移するためのフラグ 
	//#endregion PRIVATE_VARIABLE

	//=============================================.
	// monobehaviorオーバーライド関数.
	//=============================================.
	//#region OVERRIDE_FUNC
	/**
	 * 生成破棄.
	 ********************************************************************************************/
	void Awake()
	{
		//------------------------------------------------.
		// 画像類の読み込み
		//------------------------------------------------.
		AtlasTextureABManager.Instance.SetTextureWithLoad( AtlasTextureABManager.ID.ATLAS_PRE_GAME_BG_S);
        // These loads, together with the one above, are only started here. Init returns early on
        // every frame until IsReady reports all three atlases, so Update keeps retrying INIT.
        AtlasTextureABManager.Instance.SetTextureWithLoad( AtlasTextureABManager.ID.ATLAS_PRE_GAME_SPECIALMATCH);
        AtlasTextureABManager.Instance.SetTextureWithLoad( AtlasTextureABManager.ID.ATLAS_PRE_GAME_RENSEN);
		
		
		//------------------------------------------------.
		// 演出情報が整うまで非表示にしておく.
		//------------------------------------------------.
		//#region go_initOFF.
		Transform	pre_game_effect = null;


		// Boxes start hidden so nothing appears before Init has chosen the first presentation.
		if( null != go_game_count ) 
		{
			go_game_count.SetActive(false);
		}
		if( null != go_area_champ ) 
		{
			go_area_champ.SetActive(false);
		}
		if( null != go_special_match ) 
		{
			go_special_match.SetActive(false);
		}
		if( null != go_versus ) 
		{
			go_versus.SetActive(false);
		}
		if( null != go_review_my_team ) 
		{
			go_review_my_team.SetActive(false);
		}
		if( null != go_review_rival_team ) 
		{
			go_review_rival_team.SetActive(false);
		}
		if( null != go_arena_addition ) 
		{
			go_arena_addition.SetActive(false);
		}
		if( null != go_bonus_list ) 
		{
			go_bonus_list.SetActive(false);
		}
		// The effect camera prefab is cloned from Resources. Its children are looked up by name
		// and switched off until a sub-sequence receives them.
		go_effect_root = (GameObject)Instantiate(Resources.Load( "Prefabs/UI_Parts/PreGame/PreGameEffectCamera" ));
		if( null != go_effect_root )
		{
			pre_game_effect = go_effect_root.transform;
			if( null != pre_game_effect )
			{
				go_effect_16		= pre_game_effect.Find("eff_No16"	).gameObject;
				if( null != go_effect_16 )
				{
					go_effect_16.SetActive(false);
				}
				go_effect_17		= pre_game_effect.Find("eff_No17"	).gameObject;
				if( null != go_effect_17 )
				{
					go_effect_17.SetActive(false);
				}
				go_effect_18		= pre_game_effect.Find("eff_No18"	).gameObject;
				if( null != go_effect_18 )
				{
					go_effect_18.SetActive(false);
				}
				go_effect_19		= pre_game_effect.Find("eff_No19"	).gameObject;
				if( null != go_effect_19 )
				{
					go_effect_19.SetActive(false);
				}
				go_effect_16_2		= pre_game_effect.Find("eff_No16_2"	).gameObject;
				if( null != go_effect_16_2 )
				{
					go_effect_16_2.SetActive(false);
				}
				go_effect_29		= pre_game_effect.Find("eff_No29"	).gameObject;
				if( null != go_effect_29 )
				{
					go_effect_29.SetActive(false);
				}
			}
		}
		// CameraClearFlags.Nothing makes the UI camera draw over whatever earlier cameras rendered
		// instead of clearing first. OnDestroy sets it back to SolidColor.
		GameObject	go_ui_camera = GameObject.Find("UI Root (2D)/UICamera");
		if( null != go_ui_camera ) 
		{
			Camera	ui_camera = go_ui_camera.GetComponent<Camera>();
			if( null != ui_camera ) 
			{
				//カメラの背景クリアを無効にする
				ui_camera.clearFlags = CameraClearFlags.Nothing;
			}
		}
		// The guide label is cached and preset to text 0, and the box is hidden. Init shows the
		// box again once the first presentation is chosen.
		if( null != go_touch_to_skip ) 
		{
			//画面下のスキップガイドも非表示にしておく.
			label_touch_to_skip = go_touch_to_skip.transform.GetComponentInChildren<UILabel>();
			if( null != label_touch_to_skip) 
			{
				label_touch_to_skip.text = text_touch_to_skip[0];
			}
			go_touch_to_skip.SetActive(false);
		}

		// Common background, header and footer are hidden for this screen. OnDestroy restores only
		// the common background.
		SequenceManager.Instance.HideCommonBg();
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();
		

		//------------------------------------------------.
		// 初回チュートリアルかどうか
		//------------------------------------------------.
		LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();
		// When the first tutorial is unfinished, SetupTutorialGame fills the game table locally.
		// That is why WaitPreInit can mark the data ready without a network wait.
		if( lt.GetFirstTutorialMode() != LdbTutorial.FirstTutorialMode.Finish )
		{
			is_first_tutorial = true;
			//ローカルデータベース用の試合情報を準備.
			LdbGame	lg = LDBManager.Instance.GetTable<LdbGame>();
			lg.SetupTutorialGame();
		}

		//#endregion go_initOFF.
	}
	
	/// <summary>
	/// Undoes Awake's scene changes. It shows the common background again, restores the UI camera's
	/// SolidColor clear, and destroys the effect root unless ALL_OVER already destroyed it and set
	/// it to null.
	/// </summary>
	void OnDestroy()
	{

		SequenceManager.Instance.ShowCommonBg();

		GameObject	go_ui_camera = GameObject.Find("UI Root (2D)/UICamera");
		if( null != go_ui_camera ) 
		{
			Camera	ui_camera = go_ui_camera.GetComponent<Camera>();
			if( null != ui_camera ) 
			{
				//カメラの背景を単色クリアに戻す
				ui_camera.clearFlags = CameraClearFlags.SolidColor;
			}
		}
		
		if( null != go_effect_root ) 
		{
			Destroy( go_effect_root );
			go_effect_root = null;
		}

	}
	
	//================================================.
	//#region INITIALIZE
	/**
	* 更新初期化関数.
	*************************************************************************************************/
	void Start () 
	{
		// Runs after Awake, so is_first_tutorial is already decided when WaitPreInit reads it.
		WaitPreInit();
	}
	/**
	* プリロード処理
	*************************************************************************************************/
	void WaitPreInit()
	{
		// INIT is set first so that Update calls Init as soon as is_ldbgame_ready turns true.
		seq_mode = E_SEQ_MODE.INIT;
		if( true == is_first_tutorial )
		{
			is_ldbgame_ready = true;
		}
		else
		{
			is_ldbgame_ready = false;
			//ここで再度試合情報を取りに行く
			StartCoroutine(WaitLdbGameReady());
		}

	}
	
	/// <summary>
	/// Waits each frame until the game table exists and reports is_ready_network_start, then calls
	/// SetupOpponet. It checks errors in a fixed order: league_error_flag, game_error_code,
	/// raid_error_flag 3, 1 and 2, the competition match term, then deck_error_code. Only the first
	/// match shows its popup, and is_ldbgame_ready stays false. If none applies, player conditions
	/// are reset, team attributes are stored and the flag is set.
	/// </summary>
	IEnumerator WaitLdbGameReady() 
	{
		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		while( null == lg || true != lg.is_ready_network_start)
		{
			yield return null;
		}
		// SetupOpponet runs before any error check, so it is called even when a popup follows.
		lg.SetupOpponet();
		LdbEventRaid ler = LDBManager.Instance.GetTable<LdbEventRaid>();
		LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>();
		// The league-error popup closes straight to OnFinishToBack. For cup and league a refresh
		// command is also sent, but closing the popup does not wait for it.
		if(lg.league_error_flag != 0)
		{
			// Every popup here opens at z -30 from this sequence. SizeToFit is called after the
			// message and title are set, so the frame is sized to the final text.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
			ui_popup_message component = popup.GetComponent<ui_popup_message>();
			component.message.text = "試合開始できませんでした。";
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseLeagueErrorPopup;
			popup.GetComponent<ResizePopup>().SizeToFit();
			if(lg.game_mode == LdbGame.GameMode.CUP)
			{
				NwCmdMyPage cmd = NetworkManager.Instance.GetCmd<NwCmdMyPage>();
				cmd.ExecCmd(true);
			}
			else if(lg.game_mode == LdbGame.GameMode.LEAGUE)
			{
				NwCmdLeague2GameInfo cmd = NetworkManager.Instance.GetCmd<NwCmdLeague2GameInfo>();
				cmd.ExecCmd();
			}
		}
		else if(lg.game_error_code != 0)
		{
			// Cleared before the follow-up requests. The GotoHome and GotoResult close handlers
			// wait in WaitFinishAfterErrorComm until a branch below sets it, so the screen does
			// not change while those requests run.
			is_finish_after_error_comm = false;

			LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
			// For represent with a joined event, EventRepresent and then TodayRepresentGameInfo
			// are sent for that event. Each request is awaited through its completion flag before
			// the next starts, and only then is the close action released.
			if(lg.game_mode == LdbGame.GameMode.REPRESENT && lr.JoinedEventId != -1)
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
				ui_popup_message component = popup.GetComponent<ui_popup_message>();
				component.message.text = "試合開始できませんでした。";
				popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoHome;
				popup.GetComponent<ResizePopup>().SizeToFit();

				is_finish_comm_EventRepresent = false;
				lr.onEventRepresentFinish = OnFinishCommEventRepresent;
				lr.EventRepresent(lr.JoinedEventId);
				while(!is_finish_comm_EventRepresent)
				{
					yield return null;
				}

				is_finish_comm_TodayRepresentGameInfo = false;
				lr.onTodayRepresentGameInfoFinish = OnFinishCommTodayRepresentGameInfo;
				lr.TodayRepresentGameInfo(lr.JoinedEventId);
				while(!is_finish_comm_TodayRepresentGameInfo)
				{
					yield return null;
				}


				is_finish_after_error_comm = true;
			}
			else if(lg.game_mode == LdbGame.GameMode.ARENA && lg.game_error_code == -1)
			{
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
				ui_popup_message component = popup.GetComponent<ui_popup_message>();
				component.message.text = "予期せぬエラーが発生しました。\n\n今回の試合は不戦勝になりました。";
				component.SetTitle("不戦勝", false, 0f);
				popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoResult;
				popup.GetComponent<ResizePopup>().SizeToFit();

				yield return StartCoroutine(lg.ArenaOverOnOpponentIllegal());
				
				is_finish_after_error_comm = true;
			}
			else if(lg.game_mode == LdbGame.GameMode.FRIEND_EVENT)
			{
				// Codes 1, 2 and 3 only change the popup title, and any other code gets a generic
				// message. Every friend-event case returns home, and the flag is set with no
				// further request.
				if(lg.game_error_code == 1)
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
					ui_popup_message component = popup.GetComponent<ui_popup_message>();
					component.message.text = "試合開始できませんでした。";
					component.SetTitle("期間外", false, 0f);
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoHome;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				else if(lg.game_error_code == 2)
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
					ui_popup_message component = popup.GetComponent<ui_popup_message>();
					component.message.text = "試合開始できませんでした。";
					component.SetTitle("レギュレーション違反", false, 0f);
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoHome;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				else if(lg.game_error_code == 3)
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
					ui_popup_message component = popup.GetComponent<ui_popup_message>();
					component.message.text = "試合開始できませんでした。";
					component.SetTitle("TP不足", false, 0f);
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoHome;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				else
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
					ui_popup_message component = popup.GetComponent<ui_popup_message>();
					component.message.text = "予期せぬエラーが発生しました。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoHome;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				
				is_finish_after_error_comm = true;
			}
			else if(lg.game_mode == LdbGame.GameMode.WORLD_TOUR)
			{
				// Codes 1 to 3 only choose the message text, and every world-tour case returns
				// home. No follow-up request is made, so the close action is released at once.
				if(lg.game_error_code == 1)
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
					ui_popup_message component = popup.GetComponent<ui_popup_message>();
					component.message.text = "デッキが正しくないため\n試合開始できませんでした。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoHome;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				else if(lg.game_error_code == 2)
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
					ui_popup_message component = popup.GetComponent<ui_popup_message>();
					component.message.text = "期限切れのため\n試合開始できませんでした。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoHome;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				else if(lg.game_error_code == 3)
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
					ui_popup_message component = popup.GetComponent<ui_popup_message>();
					component.message.text = "プレミアムパス期限切れのため\n試合開始できませんでした。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoHome;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				else
				{
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
					ui_popup_message component = popup.GetComponent<ui_popup_message>();
					component.message.text = "試合開始できませんでした。";
					popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoHome;
					popup.GetComponent<ResizePopup>().SizeToFit();
				}
				
				is_finish_after_error_comm = true;
			}
			else
			{
				// Error codes in any other mode get a generic popup that returns home immediately.
				GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
				ui_popup_message component = popup.GetComponent<ui_popup_message>();
				component.message.text = "試合開始できませんでした。";
				popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseMatchStartErrorPopupGotoHome;
				popup.GetComponent<ResizePopup>().SizeToFit();
				
				is_finish_after_error_comm = true;
			}
		}
		else if(lg.game_mode == LdbGame.GameMode.RAID && ler.raid_error_flag == 3)
		{
			// Raid flag 3 closes to OnFinishToBack. Flags 1 and 2 close to OnCloseRaidErrorPopup,
			// which returns to the raid event screen instead.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
			ui_popup_message component = popup.GetComponent<ui_popup_message>();
			component.message.text = "残念ながら\nイベント終了時刻を過ぎています。\n\nホーム画面へ戻ります。";
			component.SetTitle("イベント終了", false, 0f);
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnFinishToBack;
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else if(lg.game_mode == LdbGame.GameMode.RAID && ler.raid_error_flag == 1)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
			ui_popup_message component = popup.GetComponent<ui_popup_message>();
			component.message.text = "フレンドが既にライバルクラブを\n撃破していました。\n\nイベントTOPへ戻ります。";
			component.SetTitle("フレンドが撃破", false, 0f);
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseRaidErrorPopup;
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else if(lg.game_mode == LdbGame.GameMode.RAID && ler.raid_error_flag == 2)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
			ui_popup_message component = popup.GetComponent<ui_popup_message>();
			component.message.text = "残念ながらライバルクラブが\n退散してしまいました…\n\nイベントTOPへ戻ります。";
			component.SetTitle("ライバルクラブ退散", false, 0f);
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnCloseRaidErrorPopup;
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else if(lg.game_mode == LdbGame.GameMode.COMPETITION && lc.IsMatchTerm() != 0)
		{
			// A nonzero IsMatchTerm result blocks competition matches. The close action goes
			// straight to ui_mypage, without the rental-deck revert that OnFinishToBack performs.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
			ui_popup_message component = popup.GetComponent<ui_popup_message>();
			component.message.text = "試合開始できませんでした。";
			popup.GetComponent<OneButtonPopup>().onTouchButton = () => ChangeSequence("ui_mypage", false, true);
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else if(lg.deck_error_code != 0)
		{
			// Deck errors in any mode not caught above return home through OnFinishToBack.
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -30), this);
			ui_popup_message component = popup.GetComponent<ui_popup_message>();
			component.message.text = "デッキが正しくないため\n試合開始できませんでした。";
			popup.GetComponent<OneButtonPopup>().onTouchButton = OnFinishToBack;
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			// Success path: both squads' conditions are reset before any presentation reads them.
			SkillManager.ResetPlayersCondition(lg.my_players, lg.op_players);
			if(is_first_tutorial == false)
			{
				// Each defence attribute is converted through its integer value, so both enums
				// must use the same numbers. For example, a value of 2 in E_DEFENCE_ATTRIBUTE is
				// stored as the LdbGame.Attribute whose value is 2.
				UI_get_comm_datas.E_DEFENCE_ATTRIBUTE my_attribute = UI_get_comm_datas.GetDefenceAttribute(true);
				UI_get_comm_datas.E_DEFENCE_ATTRIBUTE op_attribute = UI_get_comm_datas.GetDefenceAttribute(false);
				lg.my_team_info.attribute = (LdbGame.Attribute)System.Convert.ToInt32(my_attribute);
				lg.op_team_info.attribute = (LdbGame.Attribute)System.Convert.ToInt32(op_attribute);
			}
			// Setting this lets Update run INIT on its next frame.
			is_ldbgame_ready = true;
		}

	}

	/// <summary>
	/// The error argument is not inspected; completion alone releases the waiting loop in
	/// WaitLdbGameReady.
	/// </summary>
	void OnFinishCommEventRepresent(bool _error)
	{
		is_finish_comm_EventRepresent = true;
	}

	/// <summary>
	/// Same as above for the second represent request.
	/// </summary>
	void OnFinishCommTodayRepresentGameInfo(bool _error)
	{
		is_finish_comm_TodayRepresentGameInfo = true;
	}
	
	/// <summary>
	/// Called by Update on every frame while seq_mode is INIT. Each atlas check returns without
	/// changing state, so the call repeats until all three atlases are ready. It then sets the
	/// background, derives match_mode, game_count, stage_name and game_index from the game mode,
	/// and picks the first presentation. Finally it shows the skip guide and starts the fade-in.
	/// </summary>
	void Init()
	{
		LdbGame		ldb_game = LDBManager.Instance.GetTable<LdbGame>();
		LdbGame.GameMode game_mode = ldb_game.game_mode;

		if(!AtlasTextureABManager.Instance.IsReady(AtlasTextureABManager.ID.ATLAS_PRE_GAME_BG_S))
		{
			return;
		}
		if(!AtlasTextureABManager.Instance.IsReady(AtlasTextureABManager.ID.ATLAS_PRE_GAME_SPECIALMATCH))
		{
			return;
		}
		if(!AtlasTextureABManager.Instance.IsReady(AtlasTextureABManager.ID.ATLAS_PRE_GAME_RENSEN))
		{
			return;
		}

		if( null != bg_panel )
		{
			bg_panel.alpha = 0.9f;
			bg_panel.alpha = 1f;
		}

		LdbMyPage	ldb_my = LDBManager.Instance.GetTable<LdbMyPage>();
		// Picks the background sprite from the weather data before the fade-in reveals it.
		SetPreGameBg();
		//------------------------------------------------.
		// 試合情報
		//------------------------------------------------.
		if( true == is_first_tutorial )
		{
			// The tutorial skips the count, champion, special, versus and bonus stages and starts
			// at the own-team review.
			seq_mode = E_SEQ_MODE.REVIEW_MY_TEAM_START;
		}
		else
		{
			if( LdbGame.GameMode.WORLD_TOUR == game_mode )
			{
				match_mode = E_MATCH_MODE.WORLD_TOUR;
				int		stage_id = ldb_game.stage_id;
				LdbMyPage.WTStage[]	wt_stage;
				// is_hard selects the hard stage list instead of the normal one.
				if( false == ldb_game.is_hard){
					wt_stage = ldb_my.Wt_stage;
				}else{
					wt_stage = ldb_my.Hwt_stage;
				}
				// Linear search by stage_id in which the first match wins. For example, stage_id
				// 12 with an entry {stage_id 12, game_num 3} gives game_count 3 and that entry's
				// name.
				for( int loop_count = 0; loop_count < wt_stage.Length; ++loop_count )
				{
					if( stage_id == wt_stage[loop_count].stage_id )
					{
						game_count	= wt_stage[loop_count].game_num;
						stage_name	= wt_stage[loop_count].stage_name;
						break;
					}
				}
			}
			else if( LdbGame.GameMode.CUP == game_mode )
			{
				match_mode = E_MATCH_MODE.CUP;
				int		stage_id = ldb_game.stage_id;

				LdbMyPage.CUPStage[] cup_stage = ldb_my.Cup_stage;
				for( int loop_count = 0; loop_count < cup_stage.Length; ++loop_count )
				{		
					if( stage_id == cup_stage[loop_count].stage_id )
					{
						game_count	= cup_stage[loop_count].game_num;
						stage_name	= cup_stage[loop_count].stage_name;
						break;
					}
				}
			}
			else if( LdbGame.GameMode.RAID == game_mode )
			{
				match_mode = E_MATCH_MODE.RAID;
				game_count	= 1;
				stage_name	= ldb_game.stage_name;
			}
			else if( LdbGame.GameMode.REPRESENT == game_mode )
			{
				match_mode = E_MATCH_MODE.REPRESENT;
				game_count	= 1;
				stage_name	= ldb_game.stage_name;
			}
			else if( LdbGame.GameMode.COMPETITION == game_mode )
			{
				match_mode = E_MATCH_MODE.COMPETITION;
				game_count	= 1;
				stage_name	= "対抗戦";
			}
			else if( LdbGame.GameMode.FRIENDLY == game_mode )
			{
				match_mode = E_MATCH_MODE.FRIENDLY;
				game_count	= 1;
				stage_name	= "フレンドリーマッチ";
			}
			else if( LdbGame.GameMode.ARENA == game_mode )
			{
				LdbArena ldb_arena = LDBManager.Instance.GetTable<LdbArena>();
				match_mode = E_MATCH_MODE.ARENA;
				game_count	= 1;
				// The arena stage label is built from the next match's number, so STAGE plus
				// match_number 4 gives STAGE4.
				stage_name	= string.Format("アリーナ戦 STAGE{0}", ldb_arena.NextMatch.match_number);
			}
			else if( LdbGame.GameMode.FRIEND_EVENT == game_mode )
			{
				LdbFriendEvent ldb_friend = LDBManager.Instance.GetTable<LdbFriendEvent>();
				match_mode = E_MATCH_MODE.FRIEND_EVENT;
				game_count	= 1;
				// The friend-event label shows the current match_index as the game number.
				stage_name	= string.Format("フレンド選手権　{0}試合目", ldb_friend.match_info.match_index);
			}
			else
			{
				// Any game mode not listed above is presented as a league match.
				match_mode = E_MATCH_MODE.LEAGUE;
				game_count	= 1;
				stage_name	= "リーグ戦";
			}
			
			if(match_mode == E_MATCH_MODE.RAID)
			{
				game_index	= 0;
				seq_mode = E_SEQ_MODE.VERSUS_START;
			}
			else if(match_mode == E_MATCH_MODE.REPRESENT)
			{
				game_index	= 0;
				seq_mode = E_SEQ_MODE.VERSUS_START;
			}
			else if( match_mode == E_MATCH_MODE.WORLD_TOUR || match_mode == E_MATCH_MODE.CUP )
			{
				// The current game index is read only for world tour and cup. The other modes use
				// fixed values.
				game_index	= UI_get_comm_datas.GetGameCountNow_by_sub_seq_PG();

				// The first stage is chosen in this order: area champ, then penetrate (world tour
				// only), then the game-count intro, then special match, then versus. For example,
				// a cup stage with game_count 3 and game_index 0 starts with GAME_COUNT. The same
				// stage at index 1 goes to special match or versus.
				if( ((int)E_MATCH_MODE.WORLD_TOUR == (int)match_mode) && true == UI_get_comm_datas.IsWtAreaChampMatch())
				{
					//　エリアチャンプ演出
					seq_mode = E_SEQ_MODE.AREA_CHAMP_START;
				}
				else if( ((int)E_MATCH_MODE.WORLD_TOUR == (int)match_mode) && true == UI_get_comm_datas.IsWtPenetrateMatch())
				{
					//　真拳相克演出
					seq_mode = E_SEQ_MODE.PENETRATE_START;
				}
				else if( 1 < game_count && 0 == game_index )
				{
					//　第何試合演出
					seq_mode = E_SEQ_MODE.GAME_COUNT_START;
				}
				else if( UI_get_comm_datas.IsSpecialMatch() )
				{
					//　特別試合演出
					seq_mode = E_SEQ_MODE.SPECIAL_MATCH_START;
				}
				else
				{
					//　試合前演出
					seq_mode = E_SEQ_MODE.VERSUS_START;
				}
			}
			else if(match_mode == E_MATCH_MODE.COMPETITION)
			{
				// Competition, friendly, arena and friend event all use index -1 and open directly
				// with versus.
				game_index	= -1;
				seq_mode = E_SEQ_MODE.VERSUS_START;
			}
			else if(match_mode == E_MATCH_MODE.FRIENDLY)
			{
				game_index	= -1;
				seq_mode = E_SEQ_MODE.VERSUS_START;
			}
			else if(match_mode == E_MATCH_MODE.ARENA)
			{
				game_index	= -1;
				seq_mode = E_SEQ_MODE.VERSUS_START;
			}
			else if(match_mode == E_MATCH_MODE.FRIEND_EVENT)
			{
				game_index	= -1;
				seq_mode = E_SEQ_MODE.VERSUS_START;
			}
			else
			{
				//リーグ戦
				game_index	= -1;
				// League has no count intro but can still open with the special-match stage.
				if( UI_get_comm_datas.IsSpecialMatch() )
				{
					//　特別試合演出
					seq_mode = E_SEQ_MODE.SPECIAL_MATCH_START;
				}
				else
				{
					//　試合前演出
					seq_mode = E_SEQ_MODE.VERSUS_START;
				}
			}

		}

		//------------------------------------------------.
		// スキップガイドを表示
		//------------------------------------------------.
		if( null != go_touch_to_skip ) 
		{
			//試合開始ボタンは非表示で、試合再開ガイドを表示.
			go_touch_to_skip.SetActive(true);
		}

		//------------------------------------------------.
		// フェードイン
		//------------------------------------------------.
		StartFadeIn();
	}
	//#endregion INITIALIZE
	

	/**
	* 更新関数.
	*************************************************************************************************/
	void Update () 
	{
		// Fetched on every frame but read only by VERSUS_START for the competition bonus values.
		LdbCompetition	lc = LDBManager.Instance.GetTable<LdbCompetition>();
		//------------------------------------------------.
		// ゲーム情報の取得が済んでいない場合は完了までスキップ.
		//------------------------------------------------.
		if( false == is_ldbgame_ready )
		{
			// Stays idle until WaitLdbGameReady succeeds or the tutorial path set the flag. After
			// an error it never passes this point.
			return;
		}
		//------------------------------------------------.
		// フェードイン中はスキップ.
		//------------------------------------------------.
		if( fade_mode == E_FADE_MODE.IN )
		{
			// Only IN blocks here. OUT does not need to, because seq_mode is already NONE when a
			// fade-out starts.
			return;
		}


		//------------------------------------------------.
		switch( seq_mode )
		{
			//------------------------------------------------.
			// 初期化.
			//------------------------------------------------.
			case E_SEQ_MODE.INIT:
				// Init may leave seq_mode at INIT while atlases load, in which case it runs again
				// next frame.
				Init();
			break;
			//================================================.
			// 第何試合演出.
			//================================================.
			case E_SEQ_MODE.GAME_COUNT_START:
				if( null != go_game_count ) 
				{
					go_game_count.SetActive(true);
				}
				if( null != seq_game_count )
				{
					// The count sub-sequence receives the stage's game_count and effect 29.
					seq_game_count.Init(gameObject, game_count, go_effect_root, go_effect_29);
					seq_game_count.StartAppear();
				}
				seq_mode = E_SEQ_MODE.GAME_COUNT;
			break;
			// Showing states do nothing here. OnNext moves them to their FINISH state, and OnSkip
			// acts on the running sub-sequence.
			case E_SEQ_MODE.GAME_COUNT:
			break;
			// After the count intro, the flow continues to the special match if IsSpecialMatch is
			// true, otherwise to versus.
			case E_SEQ_MODE.GAME_COUNT_FINISH:
				if( null != go_game_count )
				{
					go_game_count.SetActive(false);
				}
				
				//　特別試合演出
				if( UI_get_comm_datas.IsSpecialMatch() )
				{
					seq_mode = E_SEQ_MODE.SPECIAL_MATCH_START;
				}
				else
				{
					seq_mode = E_SEQ_MODE.VERSUS_START;
				}
			break;
			//================================================.
			// エリアチャンプ演出
			//================================================.
			case E_SEQ_MODE.AREA_CHAMP_START:
				if( null != go_area_champ ) 
				{
					go_area_champ.SetActive(true);
				}
				if( null != seq_area_champ )
				{
					seq_area_champ.Init(gameObject, go_effect_root, go_effect_19, go_effect_16);
					seq_area_champ.StartAppear();
				}
				seq_mode = E_SEQ_MODE.AREA_CHAMP;
				break;
			case E_SEQ_MODE.AREA_CHAMP:
				break;
			// Area champ finishes the same way as the count intro: special match if flagged, else
			// versus.
			case E_SEQ_MODE.AREA_CHAMP_FINISH:
				if( null != go_area_champ )
				{
					go_area_champ.SetActive(false);
				}
				
				//　特別試合演出
				if( UI_get_comm_datas.IsSpecialMatch() )
				{
					seq_mode = E_SEQ_MODE.SPECIAL_MATCH_START;
				}
				else
				{
					seq_mode = E_SEQ_MODE.VERSUS_START;
				}
				break;
			//================================================.
			// 特別試合演出.
			//================================================.
			case E_SEQ_MODE.SPECIAL_MATCH_START:
				if( null != go_special_match ) 
				{
					go_special_match.SetActive(true);
				}
				if( null != seq_special_match )
				{
					seq_special_match.Init(gameObject, go_effect_root, go_effect_17, go_effect_18);
					seq_special_match.StartAppear();
				}
				seq_mode = E_SEQ_MODE.SPECIAL_MATCH;
			break;
			case E_SEQ_MODE.SPECIAL_MATCH:
			break;
			// Special match always leads to versus.
			case E_SEQ_MODE.SPECIAL_MATCH_FINISH:
				if( null != go_special_match )
				{
					go_special_match.SetActive(false);
				}
				
				seq_mode = E_SEQ_MODE.VERSUS_START;
			break;
		//================================================.
		// VS演出.
		//================================================.
		case E_SEQ_MODE.VERSUS_START:
			if( null != go_versus ) 
			{
				go_versus.SetActive(true);
			}
			if( null != seq_versus )
			{
				// All factors default to 1.0, so non-competition modes pass neutral values to
				// versus and is_competition_bonus keeps its value.
				float bonus_cp = 1.0f;			// 対抗戦ボーナスCP個別値
				float bonus_buddy = 1.0f;		// 対抗戦ボーナスバディーシップ個別値
				float bonus_behind = 1.0f;		// 対抗戦ボーナス負けてるよ個別値
				float bonus_fever_time= 1.0f;	// 対抗戦ボーナスフィーバータイム個別値
				float bonus_team = 1.0f;		// 対抗戦ボーナストータル

				if( match_mode == E_MATCH_MODE.COMPETITION )
				{
					bonus_cp = lc.current_adversary.point_bonus;
					bonus_buddy = lc.team_point.cp_bonus;
					bonus_behind = lc.team_point.behind_bonus;
					bonus_fever_time = lc.team_point.fever_bonus;
					// The team bonus is floored at 1.0, so a stored value below 1 cannot lower the
					// product.
					bonus_team = Mathf.Max(lc.user_info.team_bonus, 1.0f) ;
					// The bonus list is shown only if the product of the five factors exceeds 1.
					// For example, point_bonus 1.2 with the rest at 1.0 gives 1.2 and shows the
					// list. All factors at 1.0 give exactly 1.0, which skips it.
					is_competition_bonus = ( 1.0f < (bonus_cp * bonus_buddy * bonus_behind * bonus_fever_time * bonus_team) );
				}

				// Versus receives the game index and count, stage name, the warning-match flag,
				// effects 19 and 16_2, and the five bonus factors.
				seq_versus.Init(gameObject, game_index, game_count, stage_name, UI_get_comm_datas.IsWarningMatch(), go_effect_root, go_effect_19, go_effect_16_2, bonus_cp, bonus_buddy, bonus_behind, bonus_fever_time, bonus_team, null);
				seq_versus.StartAppear();
			}
			seq_mode = E_SEQ_MODE.VERSUS;
		break;
		case E_SEQ_MODE.VERSUS:
			break;
			case E_SEQ_MODE.VERSUS_FINISH:
				if( null != go_versus )
				{
					go_versus.SetActive(false);
				}
				
				// The bonus list is inserted before the own-team review only for a competition
				// with a bonus above 1.
				if( true == is_competition_bonus )
				{
					//　ボーナス一覧
					seq_mode = E_SEQ_MODE.BONUS_LIST_START;
				}
				else
				{
					//　自チーム確認表示.
					seq_mode = E_SEQ_MODE.REVIEW_MY_TEAM_START;
				}
			break;
		//================================================.
		// ボーナス一覧演出.
		//================================================.
		case E_SEQ_MODE.BONUS_LIST_START:
			if( null != go_bonus_list )
			{
				go_bonus_list.SetActive(true);
			}
			if( null != seq_bonus_list )
			{
				seq_bonus_list.Init(gameObject);
				seq_bonus_list.StartAppear();
			}
			seq_mode = E_SEQ_MODE.BONUS_LIST;
		break;
		case E_SEQ_MODE.BONUS_LIST:
		break;
		case E_SEQ_MODE.BONUS_LIST_FINISH:
			if( null != go_bonus_list )
			{
				go_bonus_list.SetActive(false);
			}

			//　自チーム確認表示.
			seq_mode = E_SEQ_MODE.REVIEW_MY_TEAM_START;
		break;
		//================================================.
		// 自チーム確認表示.
		//================================================.
		case E_SEQ_MODE.REVIEW_MY_TEAM_START:
			if( null != go_review_my_team ) 
			{
				go_review_my_team.SetActive(true);
			}
			if( null != seq_review_my_team )
			{
				// The review sub-sequence receives the team side and the tutorial flag.
				seq_review_my_team.Init(gameObject, sub_seq_PG_review_team.E_TEAM.MY, is_first_tutorial);
				seq_review_my_team.StartAppear();
			}
			seq_mode = E_SEQ_MODE.REVIEW_MY_TEAM;
			break;
		case E_SEQ_MODE.REVIEW_MY_TEAM:
			break;
		case E_SEQ_MODE.REVIEW_MY_TEAM_FINISH:
			if( null != go_review_my_team )
			{
				go_review_my_team.SetActive(false);
			}
			//　相手チーム確認表示.
			seq_mode = E_SEQ_MODE.REVIEW_RIVAL_TEAM_START;
			break;
		//================================================.
		// 相手チーム確認表示.
		//================================================.
		case E_SEQ_MODE.REVIEW_RIVAL_TEAM_START:
			if( null != go_review_rival_team ) 
			{
				go_review_rival_team.SetActive(true);
			}
			if( null != seq_review_rival_team )
			{
				seq_review_rival_team.Init(gameObject, sub_seq_PG_review_team.E_TEAM.RIVAL, is_first_tutorial);
				seq_review_rival_team.StartAppear();
			}
			seq_mode = E_SEQ_MODE.REVIEW_RIVAL_TEAM;
			break;
		case E_SEQ_MODE.REVIEW_RIVAL_TEAM:
			// While the rival review is showing its contents, the guide is reset to text 0 on
			// every frame.
			if( null != seq_review_rival_team 
			&& sub_seq_PG_base.E_MODE.PLAYING_CONTENTS == seq_review_rival_team.GetMode()
			&& null != label_touch_to_skip)
			{
				label_touch_to_skip.text = text_touch_to_skip[0];
			}
			break;
		case E_SEQ_MODE.REVIEW_RIVAL_TEAM_FINISH:
			if( null != go_review_rival_team )
			{
				go_review_rival_team.SetActive(false);
			}
			// The start button is hidden, and the guide switches to text 1 before the hexagram
			// stage begins.
			if( null != go_touch_to_game_start )
			{
				go_touch_to_game_start.SetActive(false);
			}
			if( null != label_touch_to_skip)
			{
				label_touch_to_skip.text = text_touch_to_skip[1];
			}
			seq_mode = E_SEQ_MODE.HEXAGRAM_START;
			break;
		//================================================.
		// 六芒星演出初期化.
		//================================================.
		case E_SEQ_MODE.HEXAGRAM_START:
			if( null != go_hexagram ) 
			{
				go_hexagram.SetActive(true);
			}
			if( null != seq_hexagram )
			{
				// The hexagram receives effect 19 and stays visible until STATUS_BONUS_FINISH.
				seq_hexagram.Init(gameObject, go_effect_root, go_effect_19);
				seq_hexagram.StartAppear();
			}
			seq_mode = E_SEQ_MODE.HEXAGRAM;
			break;
		case E_SEQ_MODE.HEXAGRAM:
			// スキップ案内変更.
			if( null != seq_hexagram 
			&& sub_seq_PG_base.E_MODE.PLAYING_CONTENTS == seq_hexagram.GetMode())
			{
				// While the hexagram plays, the emblems and tactical skills the following stages
				// could show are counted, to decide whether a tap starts the match.
				LdbGame		lg = LDBManager.Instance.GetTable<LdbGame>();
				int		effect_count = 0;
				
				// A coach counts only when player_mng_id is above 0. Each coach adds 1 for a
				// positive skill_coach and 1 per team-colour slot whose condition holds. For
				// example, skill_coach 2 and two passing slots add 3.
				if(lg.my_coach_player.player_mng_id > 0){
					// エンブレム数カウント
					if(0 < lg.my_coach_player.skill_coach){
						++effect_count;
					}
					for( int loop_count = 0; loop_count < lg.my_coach_player.team_color.Length; ++loop_count )
					{		
						if(true == SkillManager.IsTeamColorCondition(loop_count, -1))
						{
							++effect_count;
						}
					}
				}
				if(lg.op_coach_player.player_mng_id > 0){
					// エンブレム数カウント
					if(0 < lg.op_coach_player.skill_coach){
						++effect_count;
					}
					for( int loop_count = 0; loop_count < lg.op_coach_player.team_color.Length; ++loop_count )
					{		
						if(true == SkillManager.IsTeamColorCondition(loop_count, lg.op_team_formation, lg.op_players, lg.op_coach_player))
						{
							++effect_count;
						}
					}
				}
				// 戦術スキル数カウント
				for(int loop_count = 0 ; loop_count < lg.my_team_info.tactical_skills.Length ;++loop_count )
				{
					if( 0 < lg.my_team_info.tactical_skills[loop_count].skill_id)
					{
						++effect_count;
					}
				}
				for(int loop_count = 0 ; loop_count < lg.my_team_info.ex_tactical_skills.Length ;++loop_count )
				{
					if( 0 < lg.my_team_info.ex_tactical_skills[loop_count].skill_id)
					{
						++effect_count;
					}
				}

				for(int loop_count = 0 ; loop_count < lg.op_team_info.tactical_skills.Length ;++loop_count )
				{
					if( 0 < lg.op_team_info.tactical_skills[loop_count].skill_id)
					{
						++effect_count;
					}
				}
				for(int loop_count = 0 ; loop_count < lg.op_team_info.ex_tactical_skills.Length ;++loop_count )
				{
					if( 0 < lg.op_team_info.ex_tactical_skills[loop_count].skill_id)
					{
						++effect_count;
					}
				}
				
				// エンブレム、戦術スキルが1つでもあるかどうか
				if( 0 >= effect_count)
				{
					if( null != label_touch_to_skip )
					{
						label_touch_to_skip.text = text_touch_to_skip[2];
					}
				}
				else
				{
					if( null != label_touch_to_skip )
					{
						label_touch_to_skip.text = text_touch_to_skip[1];
					}
				}
			}
			break;
		// The hexagram box stays active here and is hidden at STATUS_BONUS_FINISH.
		case E_SEQ_MODE.HEXAGRAM_FINISH:
			seq_mode = E_SEQ_MODE.TACTICAL_SKILL_START;
			break;
		//================================================.
		// 戦術スキル演出初期化.
		//================================================.
		case E_SEQ_MODE.TACTICAL_SKILL_START:
			if( null != seq_tactical_skill )
			{
				// Init returns false when there is nothing to show. The state then goes straight
				// to FINISH, and the box is activated only after a successful Init.
				if( true == seq_tactical_skill.Init(gameObject))
				{
					seq_tactical_skill.StartAppear();
					
					if( null != go_tactical_skill ) 
					{
						go_tactical_skill.SetActive(true);
					}

					seq_mode = E_SEQ_MODE.TACTICAL_SKILL;
				}
				else
				{
					seq_mode = E_SEQ_MODE.TACTICAL_SKILL_FINISH;
				}
			}
			else
			{
				seq_mode = E_SEQ_MODE.TACTICAL_SKILL_FINISH;
			}
			break;
		case E_SEQ_MODE.TACTICAL_SKILL:
			if( null != seq_tactical_skill 
			&& sub_seq_PG_base.E_MODE.PLAYING_CONTENTS == seq_tactical_skill.GetMode())
			{
				if( null != label_touch_to_skip )
				{
					LdbGame		lg = LDBManager.Instance.GetTable<LdbGame>();
					// A status bonus on either team means the status-bonus stage may still follow.
					bool has_bonus = lg.competition_status_bonus.has_bonus_my_team || lg.competition_status_bonus.has_bonus_op_team;
					int		effect_count = 0;
					if(lg.my_coach_player.player_mng_id > 0){
						// エンブレム数カウント
						if(0 < lg.my_coach_player.skill_coach){
							++effect_count;
						}
						for( int loop_count = 0; loop_count < lg.my_coach_player.team_color.Length; ++loop_count )
						{		
							if(true == SkillManager.IsTeamColorCondition(loop_count, -1))
							{
								++effect_count;
							}
						}
					}
					if(lg.op_coach_player.player_mng_id > 0){
						// エンブレム数カウント
						if(0 < lg.op_coach_player.skill_coach){
							++effect_count;
						}
						for( int loop_count = 0; loop_count < lg.op_coach_player.team_color.Length; ++loop_count )
						{		
							if(true == SkillManager.IsTeamColorCondition(loop_count, lg.op_team_formation, lg.op_players, lg.op_coach_player))
							{
								++effect_count;
							}
						}
					}
					// エンブレム、ステータスボーナスが1つでもあるかどうかをチェック
					if( 0 < effect_count || has_bonus)
					{
						label_touch_to_skip.text = text_touch_to_skip[1];
					}
					else
					{
						label_touch_to_skip.text = text_touch_to_skip[2];
					}
				}
			}
			break;
		case E_SEQ_MODE.TACTICAL_SKILL_FINISH:
			if( null != go_tactical_skill ) 
			{
				go_tactical_skill.SetActive(false);
			}

			//　チームカラー演出初期化.
			seq_mode = E_SEQ_MODE.TEAM_COLOR_START;
			break;
		//================================================.
		// チームカラー演出初期化.
		//================================================.
		case E_SEQ_MODE.TEAM_COLOR_START:
			// Team colour uses the same Init-or-skip pattern as tactical skills.
			if( null != seq_team_color )
			{
				if( true == seq_team_color.Init(gameObject))
				{
					seq_team_color.StartAppear();
					
					if( null != go_team_color ) 
					{
						go_team_color.SetActive(true);
					}
					
					seq_mode = E_SEQ_MODE.TEAM_COLOR;
				}
				else
				{
					seq_mode = E_SEQ_MODE.TEAM_COLOR_FINISH;
				}
			}
			else
			{
				seq_mode = E_SEQ_MODE.TEAM_COLOR_FINISH;
			}
			break;
		case E_SEQ_MODE.TEAM_COLOR:
			if( null != seq_team_color 
			&& sub_seq_PG_base.E_MODE.PLAYING_CONTENTS == seq_team_color.GetMode())
			{
				LdbGame		lg = LDBManager.Instance.GetTable<LdbGame>();
				// With no status bonus on either side, team colour is the last stage shown, so the
				// guide shows text 2.
				if( false == lg.competition_status_bonus.has_bonus_my_team && false == lg.competition_status_bonus.has_bonus_op_team)
				{
					if( null != label_touch_to_skip )
					{
						label_touch_to_skip.text = text_touch_to_skip[2];
					}
				}
				else
				{
					if( null != label_touch_to_skip )
					{
						label_touch_to_skip.text = text_touch_to_skip[1];
					}
				}
			}
			break;
		case E_SEQ_MODE.TEAM_COLOR_FINISH:
			// Only arena matches go through the arena-addition stage; every other mode goes on to
			// the status-bonus check.
			if( null != go_team_color ) 
			{
				go_team_color.SetActive(false);
			}
			// アリーナ戦の場合演出が入る
			if(match_mode == E_MATCH_MODE.ARENA)
			{
				//　アリーナ追加　演出初期化.
				seq_mode = E_SEQ_MODE.ARENA_ADDITION_START;
			}
			else
			{
				//　能力値ボーナス演出初期化.
				seq_mode = E_SEQ_MODE.STATUS_BONUS_START;
			}
			break;
		//================================================.
		// アリーナ追加演出初期化.
		//================================================.
		case E_SEQ_MODE.ARENA_ADDITION_START:
			// Arena addition uses the same Init-or-skip pattern.
			if( null != seq_arena_addition )
			{
				if( true == seq_arena_addition.Init(gameObject))
				{
					seq_arena_addition.StartAppear();
					
					if( null != go_arena_addition ) 
					{
						go_arena_addition.SetActive(true);
					}
					
					seq_mode = E_SEQ_MODE.ARENA_ADDITION;
				}
				else
				{
					seq_mode = E_SEQ_MODE.ARENA_ADDITION_FINISH;
				}
			}
			else
			{
				seq_mode = E_SEQ_MODE.ARENA_ADDITION_FINISH;
			}
			break;
		case E_SEQ_MODE.ARENA_ADDITION:
			// While arena addition is active, the guide shows text 1 on every frame, without
			// checking the sub-sequence mode.
			if( null != label_touch_to_skip )
			{
				label_touch_to_skip.text = text_touch_to_skip[1];
			}
			break;
		case E_SEQ_MODE.ARENA_ADDITION_FINISH:
			if( null != go_arena_addition )
			{
				go_arena_addition.SetActive(false);
			}
			
			//　能力値ボーナス演出初期化.
			seq_mode = E_SEQ_MODE.STATUS_BONUS_START;
			break;
		//================================================.
		// 能力値ボーナス演出初期化.
		//================================================.
		case E_SEQ_MODE.STATUS_BONUS_START:
			// The status bonus is shown only for competition matches whose sub-sequence Init
			// succeeds. Every other case jumps to FINISH.
			if(match_mode == E_MATCH_MODE.COMPETITION && null != seq_status_bonus)
			{
				if(seq_status_bonus.Init(gameObject))
				{
					seq_status_bonus.StartAppear();
					
					if(null != go_status_bonus)
					{
						go_status_bonus.SetActive(true);
					}
					
					seq_mode = E_SEQ_MODE.STATUS_BONUS;
				}
				else
				{
					seq_mode = E_SEQ_MODE.STATUS_BONUS_FINISH;
				}
			}
			else
			{
				seq_mode = E_SEQ_MODE.STATUS_BONUS_FINISH;
			}
			break;
		case E_SEQ_MODE.STATUS_BONUS:
			if(null != seq_status_bonus 
			   && sub_seq_PG_base.E_MODE.PLAYING_CONTENTS == seq_status_bonus.GetMode())
			{
				if(null != label_touch_to_skip)
				{
					// The status bonus is always the last presentation, so the guide shows text 2.
					label_touch_to_skip.text = text_touch_to_skip[2];
				}
			}
			break;
		case E_SEQ_MODE.STATUS_BONUS_FINISH:
			// The hexagram box, left active since HEXAGRAM_START, is hidden here along with the
			// status-bonus box.
			if(null != go_hexagram)
			{
				go_hexagram.SetActive(false);
			}
			if(null != go_status_bonus)
			{
				go_status_bonus.SetActive(false);
			}
			SoundManager.Instance.StopBGM();

			// NONE keeps Update idle during the fade-out. OnFinishedFadeOut then sets ALL_OVER.
			seq_mode = E_SEQ_MODE.NONE;
			StartFadeOut();
			seq_mode = E_SEQ_MODE.NONE;
			break;
		//================================================.
		// 真拳試合演出.
		//================================================.
		case E_SEQ_MODE.PENETRATE_START:
			if( null != go_area_champ ) 
			{
				penetrateObject.SetActive(true);
			}
			if( null != seqPenetrate )
			{
				// Penetrate receives the same effect objects as area champ: the root, effect 19
				// and effect 16.
				seqPenetrate.Init(gameObject, go_effect_root, go_effect_19, go_effect_16);
				seqPenetrate.StartAppear();
			}
			seq_mode = E_SEQ_MODE.PENETRATE;
			break;
		case E_SEQ_MODE.PENETRATE:
			break;
		// Penetrate finishes like area champ: special match if flagged, else versus.
		case E_SEQ_MODE.PENETRATE_FINISH:
			if( null != penetrateObject )
			{
				penetrateObject.SetActive(false);
			}
			
			//　特別試合演出
			if( UI_get_comm_datas.IsSpecialMatch() )
			{
				seq_mode = E_SEQ_MODE.SPECIAL_MATCH_START;
			}
			else
			{
				seq_mode = E_SEQ_MODE.VERSUS_START;
			}
			break;
		//================================================.
		// 演出終了.
		//================================================.
		case E_SEQ_MODE.ALL_OVER:
			// The effect root is destroyed and set to null so OnDestroy does not destroy it a
			// second time.
			if( null != go_effect_root ) 
			{
				Destroy( go_effect_root );
				go_effect_root = null;
			}
			
			// NONE is set before leaving, so a later Update cannot call OnFinishToNext again.
			seq_mode = E_SEQ_MODE.NONE;
			//試合へ
			OnFinishToNext();
			break;
		}
	}
	
	//--------------------------------------------------------.
	//! @name コールバック関数
	//--------------------------------------------------------.
	//#region CALLBACK_FUNC

	void OnCloseMatchStartErrorPopupGotoHome()
	{
		// Closing returns home, but only after is_finish_after_error_comm is set.
		StartCoroutine(WaitFinishAfterErrorComm(0) );
	}

	void OnCloseMatchStartErrorPopupGotoResult()
	{
		// Closing opens the result screen, but only after is_finish_after_error_comm is set.
		StartCoroutine(WaitFinishAfterErrorComm(1) );
	}
	
	/// <summary>
	/// Polls each frame until the error branch's follow-up work is done. A return_seq of 0 returns
	/// home through OnFinishToBack; any other value opens ui_result_win1.
	/// </summary>
	IEnumerator WaitFinishAfterErrorComm(int return_seq)
	{
		while(!is_finish_after_error_comm)
		{
			yield return null;
		}

		if(return_seq == 0)
		{
			OnFinishToBack();
		}
		else
		{
			ChangeSequence("ui_result_win1", false, true);
		}
	}

	void OnCloseRaidErrorPopup()
	{
		// The rental player is reverted in the current deck before returning to the raid event
		// screen.
		LdbDeck ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
		if( null != ldb_deck )
		{
			ldb_deck.RevertRentalPlayerCurDeck();
		}

		ChangeSequence("ui_event_raid_boss_top_pre", false, true);
	}

	void OnCloseLeagueErrorPopup()
	{
		OnFinishToBack();
	}
	
	/**
	 * @brief	終了時にホームへ戻る処理
	 *******************************************************************************************/
	void OnFinishToBack()
	{
		// Reverts the rental player in the current deck before returning to ui_mypage. The error
		// popups that go home use this.
		LdbDeck ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
		if( null != ldb_deck )
		{
			ldb_deck.RevertRentalPlayerCurDeck();
		}

		ChangeSequence("ui_mypage", false, true);
	}

	/**
	 * @brief	終了時に試合へ行く処理
	 *******************************************************************************************/
	void OnFinishToNext()
	{
		// AssetBundleのアンロード
		if(LoadABIconFace.Instance != null)
		{
			// Unloads the face-icon asset bundle before the match sequence loads.
			LoadABIconFace.Instance.UnloadAssetBundle();
		}

		// A leftover versus effect camera clone under the UI camera is destroyed if one exists.
		GameObject vsEffObj = GameObject.Find("UI Root (2D)/UICamera/VsEffectCamera(Clone)");
		if(vsEffObj != null)
		{
			Destroy(vsEffObj);
		}

		// 試合開始
		ChangeSequence( "ui_main_game", false, true );
	}
	
	/**
	 * @brief	スキップ処理
	 *******************************************************************************************/
	void OnSkip()
	{
		// Acts only in the showing states. A sub-sequence still in ANDER_APPEAR is forced to its
		// finished appearance with FixAppear, one in PLAYING_CONTENTS starts disappearing, and any
		// other mode is left alone. So a first tap completes the entrance and a second starts the
		// exit. _START, _FINISH and NONE states ignore the call.
		switch( seq_mode ) 
		{
		case E_SEQ_MODE.GAME_COUNT:
			if( null != seq_game_count ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_game_count.E_MODE.ANDER_APPEAR == seq_game_count.GetMode() )
				{
					seq_game_count.FixAppear();
				}
				else if( sub_seq_PG_game_count.E_MODE.PLAYING_CONTENTS == seq_game_count.GetMode() )
				{ 
					seq_game_count.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.AREA_CHAMP:
			if( null != seq_area_champ ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_area_champ.E_MODE.ANDER_APPEAR == seq_area_champ.GetMode() )
				{
					seq_area_champ.FixAppear();
				}
				else if( sub_seq_PG_area_champ.E_MODE.PLAYING_CONTENTS == seq_area_champ.GetMode() )
				{ 
					seq_area_champ.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.SPECIAL_MATCH:
			if( null != seq_special_match ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_special_match.E_MODE.ANDER_APPEAR == seq_special_match.GetMode() )
				{
					seq_special_match.FixAppear();
				}
				else if( sub_seq_PG_special_match.E_MODE.PLAYING_CONTENTS == seq_special_match.GetMode() )
				{ 
					seq_special_match.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.VERSUS:
			if( null != seq_versus ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_versus.E_MODE.ANDER_APPEAR == seq_versus.GetMode() )
				{
					seq_versus.FixAppear();
				}
				else if( sub_seq_PG_versus.E_MODE.PLAYING_CONTENTS == seq_versus.GetMode() )
				{ 
					seq_versus.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.BONUS_LIST:
			if( null != seq_bonus_list ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_bonus_list.E_MODE.ANDER_APPEAR == seq_bonus_list.GetMode() )
				{
					seq_bonus_list.FixAppear();
				}
				else if( sub_seq_PG_bonus_list.E_MODE.PLAYING_CONTENTS == seq_bonus_list.GetMode() )
				{ 
					seq_bonus_list.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.ARENA_ADDITION:
			if( null != seq_arena_addition ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_arena_addition.E_MODE.ANDER_APPEAR == seq_arena_addition.GetMode() )
				{
					seq_arena_addition.FixAppear();
				}
				else if( sub_seq_PG_arena_addition.E_MODE.PLAYING_CONTENTS == seq_arena_addition.GetMode() )
				{ 
					seq_arena_addition.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.REVIEW_MY_TEAM:
			if( null != seq_review_my_team ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_review_team.E_MODE.ANDER_APPEAR == seq_review_my_team.GetMode() )
				{
					seq_review_my_team.FixAppear();
				}
				else if( sub_seq_PG_review_team.E_MODE.PLAYING_CONTENTS == seq_review_my_team.GetMode() )
				{ 
					seq_review_my_team.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.REVIEW_RIVAL_TEAM:
			if( null != seq_review_rival_team ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_review_team.E_MODE.ANDER_APPEAR == seq_review_rival_team.GetMode() )
				{
					seq_review_rival_team.FixAppear();
				}
				else if( sub_seq_PG_review_team.E_MODE.PLAYING_CONTENTS == seq_review_rival_team.GetMode() )
				{ 
					seq_review_rival_team.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.HEXAGRAM:
			if( null != seq_hexagram ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_hexagram.E_MODE.ANDER_APPEAR == seq_hexagram.GetMode() )
				{
					seq_hexagram.FixAppear();
				}
				else if( sub_seq_PG_hexagram.E_MODE.PLAYING_CONTENTS == seq_hexagram.GetMode() )
				{ 
					seq_hexagram.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.TACTICAL_SKILL:
			if( null != seq_tactical_skill ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_tactical_skill.E_MODE.ANDER_APPEAR == seq_tactical_skill.GetMode() )
				{
					seq_tactical_skill.FixAppear();
				}
				else if( sub_seq_PG_tactical_skill.E_MODE.PLAYING_CONTENTS == seq_tactical_skill.GetMode() )
				{ 
					seq_tactical_skill.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.TEAM_COLOR:
			if( null != seq_team_color ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_team_color.E_MODE.ANDER_APPEAR == seq_team_color.GetMode() )
				{
					seq_team_color.FixAppear();
				}
				else if( sub_seq_PG_team_color.E_MODE.PLAYING_CONTENTS == seq_team_color.GetMode() )
				{ 
					seq_team_color.StartDisAppear();
				}
			}
			break;

		case E_SEQ_MODE.STATUS_BONUS:
			if( null != seq_status_bonus ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_status_bonus.E_MODE.ANDER_APPEAR == seq_status_bonus.GetMode() )
				{
					seq_status_bonus.FixAppear();
				}
				else if( sub_seq_PG_status_bonus.E_MODE.PLAYING_CONTENTS == seq_status_bonus.GetMode() )
				{ 
					seq_status_bonus.StartDisAppear();
				}
			}
			break;
		case E_SEQ_MODE.PENETRATE:
			if( null != seq_area_champ ) 
			{
				//フェードイン中は演出を完了させる
				if( sub_seq_PG_new_charenger.E_MODE.ANDER_APPEAR == seqPenetrate.GetMode() )
				{
					seqPenetrate.FixAppear();
				}
				else if( sub_seq_PG_new_charenger.E_MODE.PLAYING_CONTENTS == seqPenetrate.GetMode() )
				{ 
					seqPenetrate.StartDisAppear();
				}
			}
			break;
		}
	}
	
	/**
	 * @brief	ゲーム開始ボタン処理
	 *******************************************************************************************/
	void OnGameStart()
	{
		// Jumps straight to the match. It stops the BGM, hides the listed boxes, the effect root
		// and the start button, sets NONE and starts the fade-out, whose completion sets ALL_OVER.
		SoundManager.Instance.StopBGM();
		if( null != go_game_count )
		{
			go_game_count.SetActive(false);
		}
		if( null != go_area_champ )
		{
			go_area_champ.SetActive(false);
		}
		if( null != go_special_match )
		{
			go_special_match.SetActive(false);
		}
		if( null != go_versus )
		{
			go_versus.SetActive(false);
		}
		if( null != go_review_my_team )
		{
			go_review_my_team.SetActive(false);
		}
		if( null != go_review_rival_team )
		{
			go_review_rival_team.SetActive(false);
		}
		if( null != go_bonus_list )
		{
			go_bonus_list.SetActive(false);
		}
		if( null != go_effect_root ) 
		{
			go_effect_root.SetActive(false);
		}
		if( null != go_touch_to_game_start ) 
		{
			go_touch_to_game_start.SetActive(false);
		}
		seq_mode = E_SEQ_MODE.NONE;
		StartFadeOut();
	}

	/**
	 * @brief	次の演出ボタン処理
	 *******************************************************************************************/
	void OnNext()
	{
		// Moves only a showing state to its FINISH, which Update handles on its next frame. Calls
		// in any other state do nothing, including during the fade-out when seq_mode is NONE.
		switch( seq_mode ) 
		{
		case E_SEQ_MODE.GAME_COUNT:
			seq_mode	= E_SEQ_MODE.GAME_COUNT_FINISH;
			break;
		case E_SEQ_MODE.AREA_CHAMP:
			seq_mode	= E_SEQ_MODE.AREA_CHAMP_FINISH;
			break;
		case E_SEQ_MODE.SPECIAL_MATCH:
			seq_mode	= E_SEQ_MODE.SPECIAL_MATCH_FINISH;
			break;
		case E_SEQ_MODE.VERSUS:
			seq_mode	= E_SEQ_MODE.VERSUS_FINISH;
			break;
		case E_SEQ_MODE.ARENA_ADDITION:
			seq_mode	= E_SEQ_MODE.ARENA_ADDITION_FINISH;
			break;
		case E_SEQ_MODE.BONUS_LIST:
			seq_mode	= E_SEQ_MODE.BONUS_LIST_FINISH;
			break;
		case E_SEQ_MODE.REVIEW_MY_TEAM:
			seq_mode	= E_SEQ_MODE.REVIEW_MY_TEAM_FINISH;
			break;
		case E_SEQ_MODE.REVIEW_RIVAL_TEAM:
			seq_mode	= E_SEQ_MODE.REVIEW_RIVAL_TEAM_FINISH;
			break;
		case E_SEQ_MODE.HEXAGRAM:
			seq_mode	= E_SEQ_MODE.HEXAGRAM_FINISH;
			break;
		case E_SEQ_MODE.TACTICAL_SKILL:
			seq_mode	= E_SEQ_MODE.TACTICAL_SKILL_FINISH;
			break;
		case E_SEQ_MODE.TEAM_COLOR:
			seq_mode	= E_SEQ_MODE.TEAM_COLOR_FINISH;
			break;
		case E_SEQ_MODE.STATUS_BONUS:
			seq_mode 	= E_SEQ_MODE.STATUS_BONUS_FINISH;
			break;
		case E_SEQ_MODE.PENETRATE:
			seq_mode	= E_SEQ_MODE.PENETRATE_FINISH;
			break;
		}
	}
	
	/**
	 * @brief	フェードイン開始処理
	 *******************************************************************************************/
	private void StartFadeIn() 
	{
		if( null != go_fade ) 
		{
			// Tweens the overlay alpha to 0 over 0.5 seconds. fade_mode becomes IN only when
			// go_fade exists, so without it Update never waits.
			UITweener	tween = TweenAlpha.Begin( go_fade, 0.5f, 0.0f );
			tween.onFinished = OnFinishedFadeIn;
			fade_mode = E_FADE_MODE.IN;
		}

	}
	
	/**
	 * @brief	フェードイン終了
	 * 	@param	tween	使っていない.
	 *******************************************************************************************/
	void OnFinishedFadeIn(UITweener tween)
	{

		//!< 不要なモデルを削除し、過去の通信によるメモリ圧迫を回避するため不要なAssetを解放する
		ModelManager.Instance.DeleteAllModel();
		Resources.UnloadUnusedAssets();

		// Leaving IN lets Update run the first presentation state that Init chose.
		fade_mode = E_FADE_MODE.COMPLETE_IN;
	}
	
	/**
	 * @brief	フェードアウト開始処理
	 *******************************************************************************************/
	private void StartFadeOut() 
	{
		if( null != go_fade ) 
		{
			// Tweens the overlay alpha to 1 over 0.5 seconds, covering the screen before ALL_OVER.
			UITweener	tween = TweenAlpha.Begin( go_fade, 0.5f, 1.0f );
			tween.onFinished = OnFinishedFadeOut;
			fade_mode = E_FADE_MODE.OUT;
		}
	}
	
	/**
	 * @brief	フェードアウト終了
	 * 	@param	tween	使っていない.
	 *******************************************************************************************/
	void OnFinishedFadeOut(UITweener tween)
	{
		fade_mode = E_FADE_MODE.COMPLETE_OUT;
		// The only place that sets ALL_OVER, so every path to the match sequence passes through a
		// completed fade-out.
		seq_mode = E_SEQ_MODE.ALL_OVER;
	}
	//#endregion CALLBACK_FUNC	
	
	/**
	 * @brief 共通背景の変更
	 */
	private void SetPreGameBg()
	{
		LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();

		int group_id;
		int type_id;
		group_id = ldb_game.WeatherInfomation.group_id;
		type_id = ldb_game.WeatherInfomation.type_id;
		
		string imgName = "pre-game_bg_s_00";
		
		// The weather group picks the sprite, and any group not listed keeps the default _00. For
		// example, group 2 gives _02, group 4 with type 11 gives _04, and group 4 with any other
		// type gives _05.
		switch(group_id)
		{
		// 晴れ
		case 1: 
			imgName = "pre-game_bg_s_00";
			break;
		// 曇
		case 2: 
			imgName = "pre-game_bg_s_02";
			break;
		// 雨
		case 3: 
			imgName = "pre-game_bg_s_03";
			break;
		// 雪
		case 4: 
			if(type_id == 11) 
			{
				imgName = "pre-game_bg_s_04";
			}
			else if(type_id == 12)
			{
				imgName = "pre-game_bg_s_05";
			}
			else
			{
				imgName = "pre-game_bg_s_05";
			}
			break;
		}
		
		// The chosen sprite name is applied to the background sprite.
		pre_game_bg.spriteName = imgName;		
	}
}
