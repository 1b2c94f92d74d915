/*
 * Holds the state of one match session: the mode, the stage, the teams, the rewards, the stock
 * (縛り) conditions and the per-match counters. Each Setup method starts a session for one mode. It
 * sets game_mode, resets the sub-mode and perfect-win flag, copies names, TP cost and rewards from
 * the matching data table obtained through LDBManager, and clears the stock lists and mission
 * counters. It also draws a fresh nw_random_code. World tour and cup sessions can span several
 * games, tracked by game_counter against game_number. isLastGame and NextGame read and advance
 * that counter, and SkipNormalGameOnTourPenetrate jumps it past the normal games.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class LdbGame : LDBTableBase
{
    public const int SKILL_EFFECT_MAX = 5;

    /* ----- VARIABLES ----- */
    public LdbUser.PremiumMemberType prematch_user_premium_member_rank;
    public DateTime prematch_user_premium_member_limit = DateTime.MinValue;
    public LdbUser.PREMIUM_MEMBERSHIP_INFO prematch_user_premium_member_info;

    //サブゲーム設定
    public SubGameMode sub_game_mode;
    /// <summary>
    /// Set only by SkipNormalGameOnTourPenetrate; every Setup method shown resets it to false.
    /// </summary>
    public bool is_skip_normal_game_on_penetrate;         //通常戦を飛ばしたかどうか

    /// <summary>
    /// Overwritten by every Setup method before any other field is touched, including the Setup
    /// calls that later return false.
    /// </summary>
    public GameMode game_mode = GameMode.LEAGUE;          // ゲームモード
    public HalfTime half_time;                            // 現在のハーフ
    // チーム情報
    public TeamInfo my_team_info;   // 自チーム情報
    public TeamInfo op_team_info;   // 相手チームの情報
    // 選手データ
    public GamePlayer[] my_players;                  // プレイヤー
    public GamePlayer[] op_players;
    public GamePlayer[] my_bench_players;
    public GamePlayer[] op_bench_players;
    public GamePlayer my_coach_player;
    public GamePlayer op_coach_player;
    public int op_team_formation;                    // 敵チームのフォーメーション
    public LdbPlan my_plan = null;                   // 自チームの作戦情報
    public LdbPlan op_plan = null;                   // 相手チームの作戦情報
    public int area_id;                              // リーグID
    public int stage_id;                             // ステージID
    public bool is_hard;                             // ハードかどうか
    public string area_name;                         // エリア名
    public string stage_name;                        // ステージ名
    public int irekae_class_1;                       // トップ滞在日数が指定以上の場合の入れ替えクラス
    public int irekae_class_2;                       // 下位滞在日数が指定以上の場合の入れ替えクラス
    /// <summary>
    /// Starts at 1 and is reset to 1 by every Setup; NextGame only raises it while it is below
    /// game_number.
    /// </summary>
    public int game_counter = 1;                     // 何戦目か(1-
    /// <summary>
    /// Taken from the stage data for world tour and cup, and fixed at 1 for every other mode, so
    /// those modes are always on their last game.
    /// </summary>
    public int game_number;                          // 全ゲームで何戦するか
    public int win_money;
    public int win_money_normal;
    public int win_money_tour_penetrate;
    public int win_money_result;      //最終的に手に入ったお金表示用
    public int win_money_base_result;      //最終的に手に入ったお金表示用 ※変動なし
    public int win_money_plus_result;      //最終的に手に入ったお金表示用 ※変動あり

    public int win_exp;
    public int win_exp_normal;
    public int win_exp_tour_penetrate;
    public int win_exp_result;      //最終的に手に入ったexp表示用
    public int win_exp_base_result;      //最終的に手に入ったexp表示用 ※変動なし
    public int win_exp_plus_result;      //最終的に手に入ったexp表示用 ※変動あり

    public int tactical_skill_exp;	//戦術スキルEXP
    public int win_tactical_skill_exp_result;	//かかった戦術スキルEXP（表示用）

    public int use_tp;
    /// <summary>
    /// Replaced by a new 16-character value from MakeRandomCode at the end of every Setup method.
    /// </summary>
    public string nw_random_code = string.Empty;     // ランダム値
    /// <summary>
    /// Ratio of the stage's sp money to its base money, e.g. money_sp 150 over money 100 gives 1.5;
    /// raid and represent setups leave the previous value in place.
    /// </summary>
    public float sp_money_rate;
    public float sp_exp_rate;
    public bool retry_popup_continue_expired = false;                       // リトライ確認ポップアップで継続期限切れ通知

    /// <summary>
    /// Each Setup assigns stocks and stocks_normal the same array reference, so changes to elements
    /// through one field show through the other.
    /// </summary>
    public Stock[] stocks;                      // 縛りリスト
    public Stock[] stocks_normal;    // 縛りリスト
    /// <summary>
    /// None of the Setup methods shown assign this field, so it keeps its value from earlier
    /// sessions.
    /// </summary>
    public Stock[] stocks_tour_penetrate; // 縛りリスト(Normal=Penetrateだった場合は更新しない)
    public List<int> stock_get_list = new List<int>();         // 縛りの達成状況         //通常戦
    public List<PlayerParams> stock_bonus_list = new List<PlayerParams>();       // 縛りの達成状況　ボーナス   //通常戦
    public List<int> stock_count_list = new List<int>();       // 縛りの達成状況　カウント   //通常戦

    public List<int> stock_get_list_penetrate = new List<int>();         // 縛りの達成状況         //踏破
    public List<int> stock_count_list_penetrate = new List<int>();       // 縛りの達成状況　カウント   //踏破
    public int[] op_emblem_ids;                      // 敵エンブレム
    public GameResult result;               // 試合後の結果を保持

    public GameResult result_tour_penetrate;               // 試合後の結果を保持

    /// <summary>
    /// Private and not used by the members shown here.
    /// </summary>
    private StockPlayer[] stock_players;

    public LeagueRankUpDown league_rank_up_down;                   // リーグのランクアップダウン状況

    public int league_error_flag;                                   // リーグの運機評価状況

    public bool is_ready_network_start;         // ネットワークで共通になっているデータの取得ができたか
    public bool is_ready_network_over;          // ネットワークで共通になっているデータの取得ができたか
    public bool is_ready_network_mypage;        // マイページデータの取得ができたか
    public bool is_ready_network_myteam_list;        // マイページデータの取得ができたか
    public bool is_ready_network_league;        // リーグデータの取得ができたか
    public bool is_ready_network_event_collection;// イベントパズルのデータの取得ができたか
    public bool is_ready_network_event_raid;        // イベントレイドのデータの取得ができたか
    public bool is_ready_network_event_represent;        // レギュラー争奪戦のデータの取得ができたか
    public bool is_ready_user_premiummember_info;        // プレミアムメンバー特典情報の取得ができたか
    public bool is_ready_network_tactical_skill; // 戦術スキルレベル２使用状況の取得ができたか
    public bool is_ok_network_over;             // 敗北試合の更新ができたか

    private bool special_match_flag;               // 特別試合フラグ

    private LdbWeather.WeatherInfo weather_info = new LdbWeather.WeatherInfo();


    public int bonus_rate_gacha = 0;                     // ガチャの名簿力UP
    public int bonus_rate_worldtour = 0;                // ワールドツアーの名簿力UP
    public int bonus_rate_cup = 0;                      // カップ戦の名簿力UP

    /// <summary>
    /// Kept apart from deck_error_code; neither field is set by the methods shown here.
    /// </summary>
    public int game_error_code;                          // ゲーム遂行不可エラー（コード） ※ g.ldb.set_rand_status();を通す前で制限をかけたいためここに記載
    public int deck_error_code;                          // デッキが失われている場合のエラー

	/* ステータス */
    public int kyoteki_flag; 						// 境伊達フラグ(0:覚醒状態 1:境伊達発動中 2:覚醒発動中）
    public int kyoteki_drop_correct; 				// 境伊達デッキ下がり補正
    public int event_condition_up_correct; 			// 条件アップイベント補正
    public int event_param_up_correct; 				// 能力値アップイベント補正

    public bool is_retire = false;                      // 試合を投げ出したかのフラグ

    public float defence_change_value;                  // 傾いた値
    public int combo_max = 0;                           // 最大コンボ数
    public int defence_break_max = 0;                   // 最大取られかけた数
    public int my_score = 0;                            // 自分のスコア
    public int op_score = 0;                            // 相手のスコア

    public float defence_change_value_tour_penetrate;   // 傾いた値
    public int combo_max_tour_penetrate = 0;            // 最大コンボ数
    public int defence_break_max_tour_penetrate;        // 最大取られかけた数
    public int my_score_tour_penetrate;                 // 自分のスコア
    public int op_score_tour_penetrate;                 // 相手のスコア

    public int clear_time = 0;                          // クリア時間
    public int goal_count = 0;                          // 既にゴールが決められているかどうか

    public int cup_over_result = 0;
    public bool isNoPerfectWin = false;          // パーフェクト勝利凍結

    public LdbGame.BoostGameRewards wt_boost_rewards;
    public LdbGame.BoostGameRewards cup_boost_rewards;

    public OnNetworkContinueFinish onNetworkContinueFinish;
    /// <summary>
    /// Private so that, per the existing note, the continue flow's value does not leak into the
    /// public, synchronised fields.
    /// </summary>
    private int game_continue_error;                    // 継続時 : 結構が内部にあると同期がずれるのでnon-public変数として分離

    /// <summary>
    /// Formation names looked up by position, so inserting or removing an entry shifts every later
    /// index; the numbered comments inside are only group markers, not indexes.
    /// </summary>
    private string[] formation_table = {    //　陣形  //add23.07.09

        "3-6-1 1v_1",
		"3-6-1 dv_1",
		"3-6-1 dv_2",
        "3-6-1 tv_1",
		"3-6-1 tv_2",
        // 8
        "4-5-1 1v_1",
		"4-5-1 1v_2",
		"4-5-1 dv_1",
        "4-5-1 tv_1",
		"4-5-1 tv_2",
        // 13
        "5-4-1 1v_1",
		"5-4-1 dv_1",
        // 15
        "3-5-2 1v_1",
		"3-5-2 1v_2",
		"3-5-2 dv_1",
		"3-5-2 dv_2",
        "3-5-2 tv_1",
        // 20
        "4-4-2 1v_1",
		"4-4-2 dv_1",
		"4-4-2 dv_2",
        "4-4-2 dv_3",
        "4-4-2 tv_1",
        // 25
        "5-3-2 1v_1",
		"5-3-2 dv_1",
        // 27
        "3-4-3 1v_1",
		"3-4-3 1v_2",
		"3-4-3 dv_1",
		"3-4-3 dv_2",
		"3-4-3 tv_1",
		"3-4-3 tv_2",
        // 33
        "4-3-3 1v_1",
		"4-3-3 dv_1",
		"4-3-3 tv_1",
        // 36
        "free"
    };

    /// <summary>
    /// Created once with the object and not reset by any Setup method.
    /// </summary>
    public LdbGame.CompetitionStatusBonus competition_status_bonus = new LdbGame.CompetitionStatusBonus();

    /// <summary>
    /// Read-only view of special_match_flag; nothing shown here sets that flag, so it stays false
    /// unless other code changes it.
    /// </summary>
    public bool SpecialMatchFlag        //特別試合フラグ　　add23.04.21
    {
        get{
            return special_match_flag;
        }
    }

    public LdbWeather.WeatherInfo WeatherInfomation
    {
        get{
            return weather_info;
        }
    }


    /// <summary>
    /// Returns a new array holding the elements of src that differ from ignore, in their original
    /// order. The first pass counts the kept elements so the result has the exact length, and the
    /// second pass copies them. For example, src {3, 0, 5, 0} with ignore 0 gives {3, 5}. An empty
    /// src, or one made only of ignore values, gives an empty array.
    /// </summary>
    private int[] make_array_sub(int[] src, int ignore)
    {
        //指定数値をしなする
        int no = 0;

        for (int i = 0; i < src.Length; i++)
        {
            if (src[i] != ignore)
            {
                no++;
            }
        }

        int[] struc = new int[no];
        int j = 0;
        for (int i = 0; i < src.Length; i++)
        {
            if (src[i] != ignore)
            {
                struc[j++] = src[i];
            }
        }

        return struc;
    }
    /// <summary>
    /// Copies the first num elements of src into a new array of length num. num must not exceed
    /// src.Length, or the indexing throws IndexOutOfRangeException; num 0 gives an empty array.
    /// </summary>
    private int[] make_array_num(int[] src, int num)
    {
        //指定数値を変換する
        int[] struc = new int[num];
        for (var i = 0; i < num; i++)
        {
            struc[i] = src[i];
        }
        return struc;
    }
    /// <summary>
    /// Float twin of make_array_num, with the same rule that num must not exceed src.Length.
    /// </summary>
    private float[] make_array_num_float(float[] src, int num)
    {
        //指定数値を変換する
        float[] struc = new float[num];
        for (var i = 0; i < num; i++)
        {
            struc[i] = src[i];
        }
        return struc;
    }

    /// <summary>
    /// Builds a 16-character code from a 62-character alphabet of digits, lowercase and uppercase
    /// letters. UnityEngine.Random.Range with int arguments excludes the upper bound, so n stays
    /// within 0 to 61 and always indexes a valid character.
    /// </summary>
    public string MakeRandomCode()
	{        
		int code_len = 16;
		string rand_codes = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

		string rand_code = string.Empty;
		for ( int i = 0; i < code_len; i++ )
		{
			int n = UnityEngine.Random.Range( 0, rand_codes.Length );
			rand_code += rand_codes[n];
		}
		return rand_code;
	}

    /// <summary>
    /// Starts a world-tour session on the given area and stage, optionally tied to a penetrate
    /// event. The penetrate selection on LdbPenetrateEvent is cleared first, so a stale choice from
    /// an earlier session never carries over. Stage name, TP cost, game count, sp rates and stocks
    /// all come from LdbMyPage.GetStage.
    /// </summary>
    public void SetupWorldTour( int _area_id,int _stage_id, int _penetrate_ev_id = 0, int _penetrate_br_num = 0 )
    {
        game_mode = GameMode.WORLD_TOUR;
        isNoPerfectWin = false;

        LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();
        area_id = _area_id;
        stage_id = _stage_id;

        LdbPenetrateEvent tour_penetrate = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        tour_penetrate.SelectedEventId = 0;
        tour_penetrate.SelectedBranchNumber = 0;
        tour_penetrate.SelectedUseTp = 0;
        tour_penetrate.SelectedUsePass = LdbUser.PremiumMemberType.NON;

        // Both ids must be positive to select the event; for example (5, 0) leaves the event id
        // and branch number at 0.
        if ( _penetrate_ev_id > 0 && _penetrate_br_num > 0 )
        {
            tour_penetrate.SelectedEventId = _penetrate_ev_id;
            tour_penetrate.SelectedBranchNumber = _penetrate_br_num;
        }
        else
        {
            tour_penetrate.SelectedEventId = 0;
            tour_penetrate.SelectedBranchNumber = 0;
        }

        sub_game_mode = SubGameMode.NONE;
        is_skip_normal_game_on_penetrate = false;
        area_name = mypage.GetArea( area_id ).area_name;
        stage_name = mypage.GetStage( stage_id ).stage_name;
        use_tp = mypage.GetStage( stage_id ).tp_num;
        game_number = mypage.GetStage( stage_id ).game_num;
        // Float division, so a stage whose money or exp is 0 yields Infinity or NaN here instead
        // of throwing an exception.
        sp_money_rate = (float)mypage.GetStage( stage_id ).money_sp / (float)mypage.GetStage( stage_id ).money;
        sp_exp_rate = (float)mypage.GetStage( stage_id ).exp_sp / (float)mypage.GetStage( stage_id ).exp;
        stocks = mypage.GetStage( stage_id ).stocks;
        stocks_normal = mypage.GetStage( stage_id ).stocks;
        // Written as a field of op_team_info; every Setup except represent, competition, arena and
        // the friend modes uses 1 here.
        op_team_info.user_id = 1;
        game_counter = 1;
        // Clears the stock progress lists, including the penetrate ones, but the reward fields
        // (win_money, win_exp and their results) are not reset by this method.
        ClearStock();
        ClearMissionCount();
        is_retire = false;
        clear_time = 0;
        goal_count = 0;
        nw_random_code = MakeRandomCode();
    }

    /// <summary>
    /// Moves the session straight to the penetrate sub-game. It returns without changes unless the
    /// current stage's status is 2. Setting game_counter to game_number + 1 makes isLastGame return
    /// true and NextGame refuse to advance. For example, with game_number 3 the counter becomes 4.
    /// </summary>
    public void SkipNormalGameOnTourPenetrate() //この関数は通常ステージクリア済みかつ、踏破イベントが発生した場合のみ呼び出すこと
    {
    	LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();

        // Reads stage_id, so SetupWorldTour must have run first for the right stage to be checked.
        if( mypage.GetStage( stage_id ).status != 2 ) { return; }

    	sub_game_mode = SubGameMode.PENETRATE;
    	game_counter = game_number + 1;
        is_skip_normal_game_on_penetrate = true;
    }

    /// <summary>
    /// Same flow as SetupWorldTour, but reading the cup tables (GetCupArea, GetCupStage) and never
    /// touching the penetrate event selection.
    /// </summary>
    public void SetupCup( int _area_id, int _stage_id )
    {
        game_mode = GameMode.CUP;
        sub_game_mode = SubGameMode.NONE;
        is_skip_normal_game_on_penetrate = false;
        isNoPerfectWin = false;
        LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();
        area_id = _area_id;
        stage_id = _stage_id;
        area_name = mypage.GetCupArea( area_id ).area_name;
        stage_name = mypage.GetCupStage( stage_id ).stage_name;
        use_tp = mypage.GetCupStage( stage_id ).tp_num;
        game_number = mypage.GetCupStage( stage_id ).game_num;
        sp_money_rate = (float)mypage.GetCupStage( stage_id ).money_sp / (float)mypage.GetCupStage( stage_id ).money;
        sp_exp_rate = (float)mypage.GetCupStage( stage_id ).exp_sp / (float)mypage.GetCupStage( stage_id ).exp;
        stocks = mypage.GetCupStage( stage_id ).stocks;
        stocks_normal = mypage.GetCupStage( stage_id ).stocks;
        op_team_info.user_id = 1;
        game_counter = 1;
        ClearStock();
        ClearMissionCount();
        is_retire = false;
        clear_time = 0;
        goal_count = 0;
        nw_random_code = MakeRandomCode();
    }
    /// <summary>
    /// Starts a single-game raid session. Its rewards are taken from the first entry of raid_team,
    /// so the table needs at least one team. The _use_bp argument is not read.
    /// </summary>
    public void SetupRaid( int _use_bp )
    {
        game_mode = GameMode.RAID;
        sub_game_mode = SubGameMode.NONE;
        is_skip_normal_game_on_penetrate = false;
        isNoPerfectWin = false;
        LdbEventRaid raid = LDBManager.Instance.GetTable<LdbEventRaid>();
        op_team_info.user_id = 1;
        use_tp = 0;
        area_id = 1;
        stage_id = 1;
        area_name = string.Empty;
        stage_name = raid.stage_name;
        game_number = 1;
        game_counter = 1;
        // Copies the reward into the normal and result fields as well, so the result screens show
        // the base reward until other code changes them.
        win_money = raid.raid_team[0].money;
        win_exp = raid.raid_team[0].exp;
        win_money_normal = win_money;
        win_exp_normal = win_exp;
        win_money_result = win_money;      //最終的に手に入ったお金表示用
        win_exp_result = win_exp;      //最終的に手に入ったexp表示用
        // Raid has no stock conditions, and unlike the other modes it leaves the sp rates as they
        // were.
        stocks = new Stock[0];
        stocks_normal = new Stock[0];
        ClearStock();
        ClearMissionCount();
        is_retire = false;
        clear_time = 0;
        goal_count = 0;
        op_emblem_ids = null;
        nw_random_code = MakeRandomCode();
    }

    /// <summary>
    /// Starts a single-game represent session for the given event id, which indexes represent_datas
    /// directly. The opponent, rewards, tactical skill exp and stocks all come from that entry.
    /// </summary>
    public void SetupRepresent( int _event_id )
    {
        game_mode = GameMode.REPRESENT;
        sub_game_mode = SubGameMode.NONE;
        is_skip_normal_game_on_penetrate = false;
        isNoPerfectWin = false;
        LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();
        op_team_info.user_id = represent.represent_datas[_event_id].cur_adversary;
        // Overrides the false set just above: the perfect win is frozen whenever the event's
        // perfect_win_flag is false.
        isNoPerfectWin = !represent.represent_datas[_event_id].perfect_win_flag;
        
        use_tp = 0; 
        area_id = 1;
        stage_id = 1;
        area_name = string.Empty;
        // Uses the event's current phase_id to index its phases, so phase_id must be a valid index
        // there.
        stage_name = represent.represent_datas[_event_id].phases[represent.represent_datas[_event_id].phase_id].name;
        game_number = 1;
        game_counter = 1;
        win_money = represent.represent_datas[_event_id].win_money;
        win_exp = represent.represent_datas[_event_id].win_exp;
        win_money_normal = win_money;
        win_exp_normal = win_exp;
        win_money_result = win_money;      //最終的に手に入ったお金表示用
        win_exp_result = win_exp;      //最終的に手に入ったexp表示用
        tactical_skill_exp = represent.represent_datas[_event_id].tactical_skill_exp;
        stocks = represent.represent_datas[_event_id].stocks;
        stocks_normal = represent.represent_datas[_event_id].stocks;
        
        ClearStock();
        ClearMissionCount();
        is_retire = false;
        op_emblem_ids = null;
        clear_time = 0;
        goal_count = 0;
        nw_random_code = MakeRandomCode();
    }

    /// <summary>
    /// Returns false when competition has no match for today, signalled by match_id -1. By then
    /// game_mode, sub_game_mode and the two flags above are already overwritten, while the other
    /// fields keep their old values.
    /// </summary>
    public bool SetupCompetition()
    {
        game_mode = GameMode.COMPETITION;
        sub_game_mode = SubGameMode.NONE;
        is_skip_normal_game_on_penetrate = false;
        isNoPerfectWin = false;
        LdbCompetition competition = LDBManager.Instance.GetTable<LdbCompetition>();
        
        LdbCompetition.MATCH_DATA match_data = competition.GetTodayMatchData (false);
        if(match_data.match_id == -1) {     // 今日の対戦相手データがない
        	return false;
        }
        
        // Opponent comes from current_adversary, not from match_data, while rewards and stocks
        // come from match_data.
        op_team_info.user_id = competition.current_adversary.user_id;
        use_tp = 0; 
        area_id = 1;
        stage_id = 1;
        area_name = string.Empty;
        stage_name = "対抗戦";
        game_number = 1;
        game_counter = 1;
        win_money = match_data.coin;
        win_exp = match_data.exp;
        win_money_normal = win_money;
        win_exp_normal = win_exp;
        win_money_result = win_money;      //最終的に手に入ったお金表示用
        win_exp_result = win_exp;      //最終的に手に入ったexp表示用
        tactical_skill_exp = 0;
        stocks = match_data.stocks;
        stocks_normal = match_data.stocks;
        // Fixed to 1 so the sp rates from an earlier world tour or cup session do not carry into
        // this mode.
        sp_money_rate = 1.0f;
        sp_exp_rate = 1.0f;
        ClearStock();
        ClearMissionCount();
        is_retire = false;
        op_emblem_ids = null;
        clear_time = 0;
        goal_count = 0;
        nw_random_code = MakeRandomCode();
        return true;
    }

    /// <summary>
    /// Returns false unless the arena is both open and entered, after the mode fields above have
    /// already been set.
    /// </summary>
    public bool SetupArena()
    {
        game_mode = GameMode.ARENA;
        sub_game_mode = SubGameMode.NONE;
        is_skip_normal_game_on_penetrate = false;
        isNoPerfectWin = false;
        LdbArena arena = LDBManager.Instance.GetTable<LdbArena>();
        if (!arena.IsArenaOpen || !arena.IsArenaEntry ) {                   // アリーナオープン中か
            return false;
        }
        
        // Everything about the match, including opponent, stage number, rewards and stocks, is
        // read from arena.NextMatch.
        op_team_info.user_id = arena.NextMatch.opponent.user_id;
        use_tp = 0;
        area_id = 1;
        stage_id = 1;
        area_name = string.Empty;
        stage_name = string.Format("アリーナ戦　STAGE{0}", arena.NextMatch.match_number);
        game_number = 1;
        game_counter = 1;
        win_money = arena.NextMatch.coin;
        win_exp = arena.NextMatch.exp;
        win_money_normal = win_money;   //最終的に手に入ったお金表示用
        win_exp_normal = win_exp;       //最終的に手に入ったexp表示用
        win_money_result = win_money;      
        win_exp_result = win_exp;      
        tactical_skill_exp = 0;
        stocks = arena.NextMatch.stocks;
        stocks_normal = arena.NextMatch.stocks;
        sp_money_rate = 1.0f;
        sp_exp_rate = 1.0f;
        ClearStock();
        ClearMissionCount();
        is_retire = false;
        op_emblem_ids = null;
        clear_time = 0;
        goal_count = 0;
        nw_random_code = MakeRandomCode();
        return true;
    }

    /// <summary>
    /// Always returns true. The opponent is the given user id, the TP cost comes from LdbFriend,
    /// and rewards are zero.
    /// </summary>
    public bool SetupFriendlyMatch(int user_id)
    {
        game_mode = GameMode.FRIENDLY;
        sub_game_mode = SubGameMode.NONE;
        is_skip_normal_game_on_penetrate = false;
        isNoPerfectWin = false;
        LdbFriend friend = LDBManager.Instance.GetTable<LdbFriend>();
        op_team_info.user_id = user_id;
        use_tp = friend.FriendlyMatchNeedTp;
        area_id = 1;
        stage_id = 1;
        area_name = string.Empty;
        stage_name = "フレンドリーマッチ";
        game_number = 1;
        game_counter = 1;
        // Chained assignment sets win_money_normal to 0 and then win_money to that same 0.
        win_money = win_money_normal = 0;
        win_exp = win_exp_normal = 0;
        win_money_result = win_money;      //最終的に手に入ったお金表示用
        win_exp_result = win_exp;      //最終的に手に入ったexp表示用
        tactical_skill_exp = 0;
        // A new empty array, so code iterating stocks finds no conditions instead of a null.
        stocks = new Stock[0];
        stocks_normal = new Stock[0];
        sp_money_rate = 1.0f;
        sp_exp_rate = 1.0f;
        ClearStock();
        ClearMissionCount();
        is_retire = false;
        op_emblem_ids = null;
        clear_time = 0;
        goal_count = 0;
        nw_random_code = MakeRandomCode();
        return true;
    }

    /// <summary>
    /// Returns false unless the friend event is open, has info with an entered event id other than
    /// -1, and has match_info.
    /// </summary>
    public bool SetupFriendEvent()
    {
        game_mode = GameMode.FRIEND_EVENT;
        sub_game_mode = SubGameMode.NONE;
        is_skip_normal_game_on_penetrate = false;
        isNoPerfectWin = false;
        LdbFriendEvent friendEvent = LDBManager.Instance.GetTable<LdbFriendEvent>();
        // The || short-circuits left to right, so info is checked for null before entried_event_id
        // is read, and match_info is checked last.
        if (!friendEvent.IsOpen || null == friendEvent.info || -1 == friendEvent.info.entried_event_id || null == friendEvent.match_info) {
            return false;
        }
        op_team_info.user_id = friendEvent.match_info.opponent.user_id;
        use_tp = friendEvent.info.match_need_tp;
        area_id = 1;
        stage_id = 1;
        area_name = string.Empty;
        stage_name = string.Format("フレンド選手権　{0}試合目", friendEvent.match_info.match_index);
        game_number = 1;
        game_counter = 1;
        win_money = friendEvent.match_info.coin;
        win_exp = friendEvent.match_info.exp;
        win_money_normal = win_money;   //最終的に手に入ったお金表示用
        win_exp_normal = win_exp;       //最終的に手に入ったexp表示用
        win_money_result = win_money;      
        win_exp_result = win_exp;      
        tactical_skill_exp = 0;
        stocks = friendEvent.match_info.stocks;
        stocks_normal = friendEvent.match_info.stocks;
        sp_money_rate = 1.0f;
        sp_exp_rate = 1.0f;
        ClearStock();
        ClearMissionCount();
        is_retire = false;
        op_emblem_ids = null;
        clear_time = 0;
        goal_count = 0;
        nw_random_code = MakeRandomCode();
        return true;
    }
    /// <summary>
    /// Empties all five stock progress lists for both the normal and penetrate games; the stock
    /// definitions in stocks and stocks_normal are left untouched.
    /// </summary>
    private void ClearStock()
    {
        stock_get_list.Clear();
        stock_get_list_penetrate.Clear();
        stock_bonus_list.Clear();
        stock_count_list.Clear();
        stock_count_list_penetrate.Clear();
    }
    /// <summary>
    /// Resets only the normal-game counters; the _tour_penetrate counterparts are not reset here.
    /// </summary>
    private void ClearMissionCount()
    {
        defence_break_max = 0;
        defence_change_value = 0f;
        combo_max = 0;
        my_score = 0;
        op_score = 0;
    }

    //***ゲームモード***
    //リーグ戦
    public bool isLastGame()
    {
        bool is_g_last = false;

        //最終戦か
        if ( game_mode == LdbGame.GameMode.LEAGUE )
        {
            is_g_last = true;
        }
        else if ( game_counter >= game_number)
        {
            is_g_last = true;
        }

        return is_g_last;
    }
    /// <summary>
    /// Advances to the next game and returns false, or returns true without changing anything when
    /// the current game is already the last. It uses the same test as isLastGame. With game_number
    /// 3, calls move the counter from 1 to 2 and from 2 to 3, both returning false, and a call at 3
    /// returns true.
    /// </summary>
    public bool NextGame()
    {
        bool isLast = false;

        if ( game_mode == LdbGame.GameMode.LEAGUE )
        {
            isLast = true;
        }
        else if ( game_counter >= game_number )
        {
            isLast = true;
        }
        else
        {
            game_counter++;
        }

        return isLast;
    }

}
