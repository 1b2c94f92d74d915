/*
 * Caches the user's owned players in three lists (team, lounge and staff room) and keeps them in
 * step with server responses for selling, growth (ikusei), awakening (kakusei), skill inheritance
 * (syuutoku) and its retry, skill and study-result deletion, locking and moves between the lists.
 * Most operations follow one pattern: a public Start method clears a finish flag and launches a
 * coroutine that records the request in fields, runs a NwCmd and waits for it, then sets the flag
 * and fires a one-shot callback; a separate public method taking JsonData reads the response and
 * patches the cached MyPlayer. Because MyPlayer is a struct, every patch copies an element out,
 * edits it and writes it back by index, and each change to player_list is followed by
 * copyToPlayers so the Players array matches. The class also holds boost windows, recycle medal
 * rates, skill-inheritance success-rate tables and the player filter settings that are saved to
 * the key-value table.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Coroutines are started with StartCoroutine from the base class. Other tables (LdbUser, LdbDeck,
/// LdbGame, LdbKeyValue, LdbEvent, LdbSkillMaster) are reached through LDBManager.Instance.GetTable
/// whenever they are needed, so none of them are held in fields here.
/// </summary>
public class LdbMyPlayer : LDBTableBase
{

    /* 構造体 */
    public struct MyPlayer
    {
        /// <summary>
        /// The key used by every lookup here. Lookups that find nothing return a MyPlayer with this
        /// set to -1, and the sell and move code treat a value of 0 or less as not found.
        /// </summary>
        public long player_mng_id;
        /// <summary>
        /// Master id passed to PlayerMasterManager.Instance.Get. KakuseiUpdate replaces it with
        /// after_awake_master_id, and not-found results carry -1.
        /// </summary>
        public int player_id;
        public int level;
        public int exp;
        /// <summary>
        /// KakuseiUpdate recomputes this from ExpTableManager for the new master's growth type.
        /// </summary>
        public int required_exp;
        public int skill_keyman_id;
        public int skill_keyman_level;
        /// <summary>
        /// Slot 4 id and level are set to -1 when the response lacks their keys, while
        /// SkillDeleteUpdate sets a cleared slot to id -1 and level 1. Only the types of slots 1
        /// and 2 are read from the server list.
        /// </summary>
        public int skill_id_1;
        public int skill_level_1;
        public int skill_type_1;
        public int skill_id_2;
        public int skill_level_2;
        public int skill_type_2;
        public int skill_id_3;
        public int skill_level_3;
        public int skill_type_3;
        public int skill_id_4;
        public int skill_level_4;
        public int skill_type_4;
        /// <summary>
        /// current comes from keys 05–19 plus 52 for costup. IkuseiUpdate overwrites it from the
        /// growth response, and KakuseiUpdate rebuilds it at level 1 through
        /// LdbGame.set_player_param_from_level.
        /// </summary>
        public LdbGame.PlayerParams current;
        /// <summary>
        /// bonus comes from keys 20–34 plus 53. IkuseiUpdate replaces it with the values it keeps
        /// in ikusei_bonus.
        /// </summary>
        public LdbGame.PlayerParams bonus;
        /// <summary>
        /// Set true only when the server sends exactly 1 under key 41. SetLockFlag changes it
        /// locally before it sends the request.
        /// </summary>
        public bool is_locked;
        public int limit_break;
        /// <summary>
        /// An empty array when the server list starts with the -1 sentinel. StudyAbroadUpdate
        /// appends one entry and StudyResultDeleteUpdate removes one.
        /// </summary>
        public LdbStudyAbroad.StudiedParam[] studied_param;
        /// <summary>
        /// studied_count moves by one together with studied_param, and is_studying is reset to 0
        /// whenever either of those two methods runs.
        /// </summary>
        public int studied_count;
        public int is_studying;

        // ネットワーク取得時は存在しない
        public string name;

        /// <summary>
        /// KakuseiUpdate replaces this only on its position-6 branch, when the value differs from
        /// the after-awake master.
        /// </summary>
        public int skill_coach;

        /// <summary>
        /// A non-null array after MakeMyPlayerList or MakeMyPlayerFromPlayerMaster, possibly of
        /// length 0. It is read through GetTeamColorArray, which returns an all-zero entry past the
        /// end, and written through SetTeamColorArray, which ignores indexes past the end.
        /// </summary>
        public TeamColor[] team_color;

    }

    /// <summary>
    /// One rarity-to-medal row from ResponseApplStart key 90. GetRecycleMedalNum scans these rows
    /// in order.
    /// </summary>
    public struct Recycle
    {
        public int recycle_rarity;
        public int recycle_medal;
    }

    /// <summary>
    /// One time window with a multiplier. start_time and end_time stay as strings and are parsed
    /// with DateTime.TryParse on every GetBoostRate call, so an entry that does not parse is simply
    /// skipped.
    /// </summary>
    public struct BoostInfo
    {
        public string start_time;
        public string end_time;
        /// <summary>
        /// The server integer divided by 100 in ConvIkuseiBoostRate, so 150 is stored as 1.5.
        /// </summary>
        public float boost_per;
    }

    /// <summary>
    /// One row of ResponseAwakeInfo. awake_start_date is parsed with DateTime.Parse, and any parse
    /// failure empties the whole list.
    /// </summary>
    public struct AwakeInfo
    {
        public int player_master_id;
        public DateTime awake_start_date;
    }

    public enum PLAYER_LOCAL_MANAGE_ID
    {
        FRIEND_EVENT_START = 1,
        FRIEND_EVENT_END = 999,
    }

    /// <summary>
    /// Names which cached list holds a player, or NONE when none of them does. WhereIsHe returns
    /// it, and SellPlayers uses it to pick the list to remove sold players from.
    /// </summary>
    public enum PLAYER_AT
    {
        NONE = -1,
        TEAM,
        LOUNGE,
        STAFF_ROOM,
    }

    /* プレイヤー・キャッシュ */
    private MyPlayer[] players;
    /// <summary>
    /// player_list is the team list. The private players array is its copy, rebuilt by
    /// copyToPlayers, so every edit of player_list must be followed by copyToPlayers for the
    /// Players property to show it.
    /// </summary>
    private List<MyPlayer> player_list = new List<MyPlayer>();
    /// <summary>
    /// The lounge and staff-room lists have no array mirror. Their array properties build a new
    /// array on each read.
    /// </summary>
    private List<MyPlayer> lounge_player_list = new List<MyPlayer>();
    private List<MyPlayer> staffroom_player_list = new List<MyPlayer>();

    /// <summary>
    /// The default of 9 holds until ResponseApplStart overwrites it from key 73.
    /// teamcolor_level_max is then set to the same value.
    /// </summary>
    public int skill_level_max = 9;

    public int teamcolor_level_max = 9;

    /// <summary>
    /// Null until ResponseApplStart fills it, so GetRecycleMedalNum must not run before that.
    /// </summary>
    public Recycle[] recycle;

    //ブーストデータ(育成)
    private BoostInfo[] ikusei_boost_explosion;
    /// <summary>
    /// The six boost arrays are filled by SetBoostData. Each is null before the first call and an
    /// empty array when its group key is missing, and an empty array makes its property return 1.
    /// </summary>
    private BoostInfo[] ikusei_boost_skill_up;
    private BoostInfo[] ikusei_boost_exp;
    private BoostInfo[] ikusei_boost_explosion_hco; // 爆発(Head Coach)
    private BoostInfo[] ikusei_boost_team_color_up; // チームカラー
    private BoostInfo[] ikusei_boost_exp_hco; // 経験値(Head Coach)

    /// <summary>
    /// Read from ResponseApplStart key 72.
    /// </summary>
    public int limit_break_max;

    // レーン移動完了フラグ
    public int lounge_move_result = 0;

    // 売却完了
    public bool is_finish_sell_player = false;

    public delegate void OnGetPlayerGrowthParamFinish();
    /// <summary>
    /// Like the other On...Finish callbacks fed by a coroutine here, it is invoked once when that
    /// coroutine ends and then reset to null, so a caller must assign it again before each request.
    /// </summary>
    public OnGetPlayerGrowthParamFinish onGetPlayerGrowthParamFinish = null;

    /** 育成 **/
    private long ikusei_base_mng_id = -1;

    /// <summary>
    /// Recorded by _ikusei and read by IkuseiUpdate to remove the consumed partners. IkuseiUpdate
    /// therefore has to follow a StartIkusei, so that these ids and ikusei_base_mng_id describe the
    /// same request as the response.
    /// </summary>
    private long[] ikusei_partner_mng_id;

    /// <summary>
    /// Cleared by StartIkusei and set by _ikusei one frame after the command finishes, whether or
    /// not the command reported an error.
    /// </summary>
    private bool is_finish_ikusei = false;

    public delegate void OnIkuseiFinish();
    public OnIkuseiFinish onIkuseiFinish = null;

    /** 育成結果 **/
    // レベル
    private int ikusei_res_level;

    // Exp
    private int ikusei_res_exp;

    // スキルレベル1
    private int ikusei_res_skill_level_1;

    // スキルレベル2
    private int ikusei_res_skill_level_2;

    // スキルレベル3
    private int ikusei_res_skill_level_3;

    // スキルレベル4
    private int ikusei_res_skill_level_4;

    // ボーナス
    private LdbGame.PlayerParams ikusei_bonus;

    // ボーナス属性
    private int ikusei_res_bonus;

    // 爆発フラグ
    private int ikusei_res_explosion_flag;

    // レベルMAXフラグ
    private int ikusei_res_lv_max_flag;

    // スキルID1
    private int ikusei_res_skill_id_1;

    // 限界突破報酬 名称
    private string ikusei_res_lv_max_reward_name = string.Empty;

    // 限界突破報酬 報酬種別
    private int ikusei_res_lv_max_reward_type;

    // 限界突破報酬 報酬パラメータ
    private int ikusei_res_lv_max_reward_param;

    // チームカラーID
    private int ikusei_res_team_color_id_1;

    /// <summary>
    /// Cleared by StartKakusei and set by _kakusei after the command finishes and the money has
    /// been deducted.
    /// </summary>
    private bool is_finish_kakusei = false;

    /// <summary>
    /// The base player being awakened. KakuseiUpdate looks it up in player_list, so the base must
    /// be on the team.
    /// </summary>
    private long cur_kakusei_mng_id = -1;

    /// <summary>
    /// Taken from the base master's after_awake_id when the request starts. KakuseiUpdate writes it
    /// into player_id on success.
    /// </summary>
    private int after_awake_master_id = -1;

    /// <summary>
    /// Always reset to 1 before the request and sent with it.
    /// </summary>
    private int after_awake_level = 1;

    /// <summary>
    /// The coaches consumed by awakening. KakuseiUpdate removes them from the team list, or from
    /// the staff room when the team does not hold them.
    /// </summary>
    private long[] kakusei_coach_mng_id;

    public delegate void OnKakuseiFinish();
    public OnKakuseiFinish onKakuseiFinish = null;

    /// <summary>
    /// Subtracted from LdbUser money once the awaken command finishes.
    /// </summary>
    private int kakusei_money;

    /** スキル習得 **/
    // リトライ時に使用するゴールデンボール数
    private int use_GB_for_skill_syuutoku_retry = 1;

    // リトライの上限回数
    private int skill_syuutoku_retry_count_max = 1;

    // スキル習得成功率初期値・プレイヤー・パートナー [スキル1]
    private int[] skill_syuutoku_initial_rate_player_partner = { 100, 75, 50, 30, 20, 15, 12, 10, 7, 5 };

    // スキル習得成功率上昇上限値・プレイヤー・パートナー [スキル1]
    private int[] skill_syuutoku_max_rate_player_partner = { 100, 100, 75, 45, 30, 23, 18, 15, 11, 8 };

    // スキル習得成功率上昇レア度補正値・プレイヤー・パートナー [スキル1]
    private float[] skill_syuutoku_rarity_rate_player_partner = { 5.0f, 2.5f, 0.84f, 0.3f, 0.143f, 0.09f, 0.09f, 0.09f, 0.09f, 0.09f };

    // スキル習得成功率初期値・コーチ・パートナー [スキル1]
    private int[] skill_syuutoku_initial_rate_coach_partner = { 3, 6, 10, 15, 20, 30, 50, 65, 80, 100 };

    // スキル習得成功率初期値・ミサンガ・パートナー [スキル1]
    private int[] skill_syuutoku_initial_rate_misanga_partner = { 100, 100, 100, 100, 100, 100, 100, 100, 100, 100 };

    // スキル習得してget order
    private long skill_syuutoku_base_mng_id = -1;
    /// <summary>
    /// Request fields recorded by _skill_syuutoku. SkillSyuutokuUpdate and RetrySkillSyuutoku read
    /// them later, so a retry reuses the base and partners of the most recent StartSkillSyuutoku.
    /// </summary>
    private long[] skill_syuutoku_partner_mng_id;
    /// <summary>
    /// Deducted locally by SkillSyuutokuUpdate for any handled result code, but only when the
    /// displayed money is at least this amount.
    /// </summary>
    private int skill_syuutoku_money;
    /// <summary>
    /// Not sent to the server. SkillSyuutokuUpdate copies it into skill_syuutoku_res_new_skill when
    /// the response reports a new skill.
    /// </summary>
    private int skill_syuutoku_skill_id;

    //スキル習得完了フラグ
    private bool is_finish_skill_syuutoku = false;

    /// <summary>
    /// Shared by the first attempt and the retry coroutine. Whichever of them finishes next invokes
    /// it and clears it.
    /// </summary>
    public delegate void OnSkillSyuutokuFinish();
    public OnSkillSyuutokuFinish onSkillSyuutokuFinish = null;

    // スキル習得レスポンス：習得スキルが新規かどうか
    private int skill_syuutoku_res_new_skill;

    // スキル習得レスポンス：[スキル1]
    private int skill_syuutoku_res_skill_id_1;
    /// <summary>
    /// Slot results are filled only on handled result codes and otherwise keep the values of the
    /// previous response.
    /// </summary>
    private int skill_syuutoku_res_skill_level_1;
    private int skill_syuutoku_res_skill_type_1;

    // スキル習得レスポンス：[スキル2]
    private int skill_syuutoku_res_skill_id_2;
    private int skill_syuutoku_res_skill_level_2;
    private int skill_syuutoku_res_skill_type_2;

    // スキル習得レスポンス：[スキル3]
    private int skill_syuutoku_res_skill_id_3;
    private int skill_syuutoku_res_skill_level_3;

    // スキル習得レスポンス：[スキル4]
    private int skill_syuutoku_res_skill_id_4;
    private int skill_syuutoku_res_skill_level_4;

    // スキル習得レスポンス：エラー
    private int skill_syuutoku_res_error;

    // スキルエラー文言
    public static string[] skill_syuutoku_eror_reason =
                {
                "スキルを習得できませんでした。",
                "スキル枠が空いていません。",
                "異なるベーススキルを持ったパートナーを指定しました。",
                "所持金不足です。",                            //お金不足
                "パートナー選手にベース選手が含まれています。",  //パートナー選手にベース選手が含まれている
                "パートナーのベーススキルがベース選手と同じです。", //ベース選手がパートナー選手のベーススキルを所持
                "パートナーがベーススキルを持っていません。",
                "パートナーのスキル１が継承されたスキルです。",  //パートナーのスキル１が継承されたスキル
                "パートナーのステータスが1以外です。"            //パートナーのステータスがLv1以外のものが選択されている
                };

    /// <summary>
    /// Holds eleven messages against nine in skill_syuutoku_eror_reason. The entry at index 3 is
    /// the retry-limit message instead of the money message, and two further messages follow the
    /// last shared one.
    /// </summary>
    public static string[] skill_syuutoku_retry_eror_reason =
                {
                "スキルを習得できませんでした。",
                "スキル枠が空いていません。",
                "異なるベーススキルを持ったパートナーを指定しました。",
                "リトライ回数上限オーバーです。",            // リトライ回数上限オーバー
                "パートナー選手にベース選手が含まれています。",  //パートナー選手にベース選手が含まれている
                "パートナーのベーススキルがベース選手と同じです。", //ベース選手がパートナー選手のベーススキルを所持
                "パートナーがベーススキルを持っていません。",
                "パートナーのスキル１が継承されたスキルです。",  //パートナーのスキル１が継承されたスキル
                "パートナーのステータスが1以外です。",          //パートナーのステータスがLv1以外のものが選択されている
                "ゴールデンボールが不足しています。",            // ゴールデンボール不足
                "プレミアムパスの有効期限切れです。"              // プレミアムパス有効期限切れ
                };


    /** スキル消去 **/
    //スキル消去するベース
    private long skill_delete_mng_id = -1;

    //スキル消去対象
    private long skill_delete_skill_index = -1;

    //スキル消去完了フラグ
    private bool is_finish_skill_delete = false;

    //スキル消去レスポンス：エラー
    private int skill_delete_res_error;

    /// <summary>
    /// Invoked and cleared by _skill_delete after the delete command finishes.
    /// </summary>
    public delegate void OnSkillDeleteFinish();
    public OnSkillDeleteFinish onSkillDeleteFinish = null;

    /** 合宿結果削除 **/
    // 合宿結果削除完了フラグ
    private bool is_finish_study_result_delete = false;
    /// <summary>
    /// Each of these four flags is cleared by its Start method and set true when its coroutine
    /// finishes, whether or not the command failed.
    /// </summary>
    private bool is_reload_myteam_list = false;
    private bool is_update_lounge_list = false;
    private bool is_update_staffroom_list = false;
    private bool is_move_lounge_player = false;

    //合宿結果削除するベース
    private long study_result_delete_mng_id = -1;

    //合宿結果削除対象
    private int study_result_delete_result_index = -1;

    //合宿結果削除レスポンス：エラー
    private int study_result_delete_res_error;
    /// <summary>
    /// Index into KIND_KEY and player_selection_data_count. Values 0 up to _SAVE_MAX (6, the same
    /// as CONDITION_2) are persisted by SavePLayerSelectionSettings, while IKUSEI_MATERIAL (7)
    /// exists only in memory, in player_selection_ikusei_material_settings.
    /// </summary>
    public enum E_PLAYER_SELECTION_KIND : int { NONE = -1
                                                    , TYPE
                                                    , POSITION
                                                    , RARE
                                                    , GENRE_1
                                                    , GENRE_2
                                                    , CONDITION_1
                                                    , CONDITION_2
                                                    , _SAVE_MAX = CONDITION_2
                                                    , IKUSEI_MATERIAL
                                                    , MAX
    };
    /// <summary>
    /// Its three values match the column count of 3 listed for TYPE in player_selection_data_count.
    /// </summary>
    public enum E_PLAYER_SELECTION_TYPE_KIND : int { NONE = -1
                                                    , POW
                                                    , SPE
                                                    , TCH
                                                    , MAX
    };
    /// <summary>
    /// Eight positions, matching the POSITION column count of 8.
    /// </summary>
    public enum E_PLAYER_SELECTION_POSITION_KIND : int { NONE = -1
                                                    , FW
                                                    , MF
                                                    , CO
                                                    , HCO
                                                    , DF
                                                    , GK
                                                    , SP
                                                    , EQ
                                                    , MAX
    };
    /// <summary>
    /// Seven rarities, matching the RARE column count of 7.
    /// </summary>
    public enum E_PLAYER_SELECTION_RARE_KIND : int { NONE = -1
                                                    , RARE_1
                                                    , RARE_2
                                                    , RARE_3
                                                    , RARE_4
                                                    , RARE_5
                                                    , RARE_6
                                                    , RARE_7
                                                    , MAX
    };
    /// <summary>
    /// Fifteen entries, used for both GENRE_1 and GENRE_2, which have 15 columns each.
    /// </summary>
    public enum E_PLAYER_SELECTION_GENRE_KIND : int { NONE = -1
                                                    , OF
                                                    , DF
                                                    , NAME
                                                    , COST
                                                    , LIMIT_BRAKE
                                                    , RARITY
                                                    , LEVEL
                                                    , SKILL_ID
                                                    , GET_ORDER
                                                    , STUDIED_COUNT
                                                    , NATIONALITY
                                                    , ORIGINAL_TEAM
                                                    , TEAM_COLOR
                                                    , TEAM_POINT_BONUS
                                                    , SKILL_NAME
                                                    , MAX
    };
    /// <summary>
    /// Four entries, matching the 4 columns of CONDITION_1 and CONDITION_2.
    /// LoadPLayerSelectionSettings clears columns 1 and 3 of those arrays under its own conditions.
    /// </summary>
    public enum E_PLAYER_SELECTION_CONDITION_KIND : int { NONE = -1
                                                    , NATIONALITY
                                                    , CLUB
                                                    , TITLE
                                                    , GRADE
                                                    , MAX
    };
    /// <summary>
    /// Two entries, matching the IKUSEI_MATERIAL column count of 2.
    /// </summary>
    public enum E_PLAYER_SELECTION_IKUSEI_MATERIAL_KIND : int { NONE = -1
                                                    , SAME_PLAYER
                                                    , SAME_SKILL
                                                    , MAX
    };
    /// <summary>
    /// Values stored in the filter arrays. 0 means unset, and IsDefaultSettingPlayerSelection
    /// treats any other value as a changed setting.
    /// </summary>
    public enum E_PLAYER_SELECTION_STATUS : int { NOT_SELECT = 0
                                                    , SELECT_01 = 1
                                                    , SELECT_02 = 2
                                                    , SELECT_03 = 3
                                                    , SELECT = SELECT_01    // 指定のみ
                                                    , UP = SELECT_02        // 指定以上
                                                    , DOWN = SELECT_03      // 指定以下
                                                };
    /// <summary>
    /// Dictionary keys and saved-string keys, in E_PLAYER_SELECTION_KIND order. The table ends at
    /// CONDITION_2, so the getters and setters below branch on IKUSEI_MATERIAL before they index
    /// it.
    /// </summary>
    private string[] KIND_KEY = new string[7] { "TYPE"
                                                , "POSITION"
                                                , "RARE"
                                                , "GENRE_1"
                                                , "GENRE_2"
                                                , "CONDITION_1"
                                                , "CONDITION_2" };
    /// <summary>
    /// Column count per kind, with index 7 belonging to IKUSEI_MATERIAL. For example, TYPE gets 3
    /// columns and GENRE_1 gets 15.
    /// </summary>
    private int[] player_selection_data_count = new int[] { 3
                                                        , 8
                                                        , 7
                                                        , 15
                                                        , 15
                                                        , 4
                                                        , 4
                                                        , 2 };
    /// <summary>
    /// Rebuilt by LoadPLayerSelectionSettings with one zeroed array per saved kind before any
    /// stored values are applied.
    /// </summary>
    private Dictionary<string, int[]> player_selection_settings2 = new Dictionary<string, int[]>();

    /// <summary>
    /// Zeroed by ResetPlayerSelectSettingIkuseiMaterial and replaced by reference through
    /// SetPLayerSelectionSettings.
    /// </summary>
    private int[] player_selection_ikusei_material_settings = new int[2];
    /// <summary>
    /// The LdbKeyValue key under which the filter string is read and written.
    /// </summary>
    private const string PFILTER_KEY = "PFILTER_FOURTH";

    public delegate void OnStudyResultDeleteFinish();
    public OnStudyResultDeleteFinish onStudyResultDeleteFinish = null;

    public delegate void OnReloadMyTeamListFinish();
    public OnReloadMyTeamListFinish onReloadMyTeamListFinish = null;

    /// <summary>
    /// Recorded by the bulk-move coroutine and read by UpdateLoungeBulkMove(JsonData). That
    /// response handler therefore sees the direction of the most recent bulk request.
    /// </summary>
    private NwCmdLoungeMove.MOVE_FROM bulk_move_from = NwCmdLoungeMove.MOVE_FROM.TEAM;
    private NwCmdLoungeMove.MOVE_TO bulk_move_to = NwCmdLoungeMove.MOVE_TO.LOUNGE;

    public delegate void OnSetLockFinish();
    /// <summary>
    /// Unlike the other callbacks, SetLockFlag and _set_lock_flag never reset this one, so it stays
    /// registered for later lock changes.
    /// </summary>
    public OnSetLockFinish onSetLockFinish = null;

    /// <summary>
    /// Null until the first ResponseAwakeInfo call that receives an object.
    /// </summary>
    public List<AwakeInfo> awakeInfo = null;
    /// <summary>
    /// One-shot. get_awake_info invokes it after the command finishes and then clears it.
    /// </summary>
    private System.Action on_awake_info_finished = null;

    /// <summary>
    /// Searches the team, then the lounge, then the staff room, and stops at the first list that
    /// contains the id. If the id were in two lists, the earlier list would be reported.
    /// </summary>
    public PLAYER_AT WhereIsHe(long player_mng_id)
    {
        PLAYER_AT at = PLAYER_AT.NONE;
        int find_index = player_list.FindIndex(p => p.player_mng_id == player_mng_id);
        if (0 <= find_index) { at = PLAYER_AT.TEAM; }
        else
        {
            find_index = lounge_player_list.FindIndex(p => p.player_mng_id == player_mng_id);
            if (0 <= find_index) { at = PLAYER_AT.LOUNGE; }
            else
            {
                find_index = staffroom_player_list.FindIndex(p => p.player_mng_id == player_mng_id);
                if (0 <= find_index) { at = PLAYER_AT.STAFF_ROOM; }
            }
        }
        return at;
    }

    /* プレイヤーデータ */
    public MyPlayer[] Players
    {
        // Returns the cached array itself, which is null until UpdateInfo first runs.
        // copyToPlayers replaces the array rather than refilling it, so a caller that kept an old
        // reference keeps the old contents.
        get { return players; }
    }
    /// <summary>
    /// Returns the live list, so a caller's changes to it change the cache directly.
    /// </summary>
    public virtual List<MyPlayer> LoungePlayerList
    {
        get { return lounge_player_list; }
    }
    public MyPlayer[] LoungePlayers
    {
        // Builds a new array on every read.
        get { return lounge_player_list.ToArray(); }
    }
    public List<MyPlayer> StaffroomPlayerList
    {
        get { return staffroom_player_list; }
    }
    public MyPlayer[] StaffroomPlayers
    {
        get { return staffroom_player_list.ToArray(); }
    }

    /// <summary>
    /// Replaces the whole team list with the parsed response and then refreshes the Players array.
    /// </summary>
    public void UpdateInfo(JsonData j)
    {
        player_list = MakeMyPlayerList(j);
        copyToPlayers();
    }

    /// <summary>
    /// Replaces the lounge list. There is no array mirror to refresh.
    /// </summary>
    public void UpdateLoungeInfo(JsonData j)
    {
        lounge_player_list = MakeMyPlayerList(j);
    }

    public void UpdateStaffroomInfo(JsonData j)
    {
        staffroom_player_list = MakeMyPlayerList(j);
    }

    /// <summary>
    /// Returns an empty list when j is not an object. Otherwise it expects j.Count entries keyed by
    /// a three-digit index, so entry 7 is read from "007", and each entry holds two-digit field
    /// keys. A gap in the numbering makes a later index look up a key that does not exist.
    /// </summary>
    public List<MyPlayer> MakeMyPlayerList(JsonData j)
    {
        List<MyPlayer> cache_player_list = new List<MyPlayer>();

        if (j.IsObject)
        {
            int player_count = j.Count;
            for (int i = 0; i < player_count; i++)
            {
                MyPlayer p = new MyPlayer();

                string i_string = string.Format("{0:D3}", i);
                // Read through ToString and long.Parse rather than an int cast, so the value is
                // not limited to the int range.
                p.player_mng_id = long.Parse(j[i_string]["00"].ToString());
                p.player_id = (int)j[i_string]["01"];
                p.level = (int)j[i_string]["02"];
                p.exp = (int)j[i_string]["03"];
                p.required_exp = (int)j[i_string]["04"];

                p.current.shoot = (int)j[i_string]["05"];
                p.current.dribble = (int)j[i_string]["06"];
                p.current.pass = (int)j[i_string]["07"];
                p.current.tackle = (int)j[i_string]["08"];
                p.current.passcut = (int)j[i_string]["09"];
                p.current.saving = (int)j[i_string]["10"];
                p.current.highball = (int)j[i_string]["11"];
                p.current.pksave = (int)j[i_string]["12"];
                p.current.feed = (int)j[i_string]["13"];
                p.current.response = (int)j[i_string]["14"];
                p.current.stamina = (int)j[i_string]["15"];
                p.current.power = (int)j[i_string]["16"];
                p.current.speed = (int)j[i_string]["17"];
                p.current.offense = (int)j[i_string]["18"];
                p.current.defence = (int)j[i_string]["19"];

                p.bonus.shoot = (int)j[i_string]["20"];
                p.bonus.dribble = (int)j[i_string]["21"];
                p.bonus.pass = (int)j[i_string]["22"];
                p.bonus.tackle = (int)j[i_string]["23"];
                p.bonus.passcut = (int)j[i_string]["24"];
                p.bonus.saving = (int)j[i_string]["25"];
                p.bonus.highball = (int)j[i_string]["26"];
                p.bonus.pksave = (int)j[i_string]["27"];
                p.bonus.feed = (int)j[i_string]["28"];
                p.bonus.response = (int)j[i_string]["29"];
                p.bonus.stamina = (int)j[i_string]["30"];
                p.bonus.power = (int)j[i_string]["31"];
                p.bonus.speed = (int)j[i_string]["32"];
                p.bonus.offense = (int)j[i_string]["33"];
                p.bonus.defence = (int)j[i_string]["34"];
                p.skill_keyman_id = (int)j[i_string]["35"];
                p.skill_keyman_level = (int)j[i_string]["36"];
                p.skill_id_1 = (int)j[i_string]["37"];
                p.skill_level_1 = (int)j[i_string]["38"];
                p.skill_id_2 = (int)j[i_string]["39"];
                p.skill_level_2 = (int)j[i_string]["40"];
                p.skill_id_3 = (int)j[i_string]["48"];
                p.skill_level_3 = (int)j[i_string]["49"];
                // Keys 54 and 55 are optional. The LitJson object is cast to IDictionary so
                // Contains can test for a key before the read.
                if (((IDictionary)j[i_string]).Contains("54"))
                {
                    p.skill_id_4 = (int)j[i_string]["54"];
                }
                else
                {
                    p.skill_id_4 = -1;   // 習得してないID
                }

                if (((IDictionary)j[i_string]).Contains("55"))
                {
                    p.skill_level_4 = (int)j[i_string]["55"];
                }
                else
                {
                    p.skill_level_4 = -1;   // 習得してないID
                }

                // Any value other than 1 leaves the player unlocked.
                int is_locked = (int)j[i_string]["41"];
                bool locked = false;
                if (is_locked == 1)
                {
                    locked = true;
                }
                p.is_locked = locked;
                p.limit_break = (int)j[i_string]["42"];
                p.skill_type_1 = (int)j[i_string]["43"];
                p.skill_type_2 = (int)j[i_string]["44"];

                p.studied_count = (int)j[i_string]["46"];
                p.is_studying = (int)j[i_string]["47"];

                // Key 45 is a nested list. An empty text gives a count of 0, and a first entry
                // whose first field is -1 also forces 0, so a player with no study results gets an
                // empty array instead of one placeholder entry. Otherwise entries are read from
                // "00", "01" and so on.
                int study_count = 0;
                if (!string.IsNullOrEmpty(j[i_string]["45"].ToString()))
                {
                    study_count = j[i_string]["45"].Count;
                }
                if ((int)j[i_string]["45"]["00"]["00"] == -1)
                {
                    study_count = 0;
                }
                p.studied_param = new LdbStudyAbroad.StudiedParam[study_count];
                for (int study_idx = 0; study_idx < study_count; study_idx++)
                {
                    string study_index = string.Format("{0:D2}", study_idx);

                    p.studied_param[study_idx].club_id = (int)j[i_string]["45"][study_index]["00"];
                    p.studied_param[study_idx].bonus.shoot_bonus = (int)j[i_string]["45"][study_index]["01"]["00"];
                    p.studied_param[study_idx].bonus.dribble_bonus = (int)j[i_string]["45"][study_index]["01"]["01"];
                    p.studied_param[study_idx].bonus.pass_bonus = (int)j[i_string]["45"][study_index]["01"]["02"];
                    p.studied_param[study_idx].bonus.tackle_bonus = (int)j[i_string]["45"][study_index]["01"]["03"];
                    p.studied_param[study_idx].bonus.passcut_bonus = (int)j[i_string]["45"][study_index]["01"]["04"];
                    p.studied_param[study_idx].bonus.saving_bonus = (int)j[i_string]["45"][study_index]["01"]["05"];
                    p.studied_param[study_idx].bonus.highball_bonus = (int)j[i_string]["45"][study_index]["01"]["06"];
                    p.studied_param[study_idx].bonus.pk_save_bonus = (int)j[i_string]["45"][study_index]["01"]["07"];
                    p.studied_param[study_idx].bonus.feed_bonus = (int)j[i_string]["45"][study_index]["01"]["08"];
                    p.studied_param[study_idx].bonus.response_bonus = (int)j[i_string]["45"][study_index]["01"]["09"];
                    p.studied_param[study_idx].bonus.stamina_bonus = (int)j[i_string]["45"][study_index]["01"]["10"];
                    p.studied_param[study_idx].bonus.power_bonus = (int)j[i_string]["45"][study_index]["01"]["11"];
                    p.studied_param[study_idx].bonus.speed_bonus = (int)j[i_string]["45"][study_index]["01"]["12"];
                    p.studied_param[study_idx].bonus.offense_bonus = (int)j[i_string]["45"][study_index]["01"]["13"];
                    p.studied_param[study_idx].bonus.defence_bonus = (int)j[i_string]["45"][study_index]["01"]["14"];

                    // The acquired-ability list inside each study entry uses the same -1 sentinel,
                    // one level shallower, on its "00" element.
                    int ap_count = 0;
                    if (!string.IsNullOrEmpty(j[i_string]["45"][study_index]["02"].ToString()))
                    {
                        ap_count = j[i_string]["45"][study_index]["02"].Count;
                    }
                    if ((int)j[i_string]["45"][study_index]["02"]["00"] == -1)
                    {
                        ap_count = 0;
                    }
                    p.studied_param[study_idx].get_ability_id = new int[ap_count];
                    for (int ap_idx = 0; ap_idx < ap_count; ap_idx++)
                    {
                        string ap_key = string.Format("{0:D2}", ap_idx);
                        p.studied_param[study_idx].get_ability_id[ap_idx] = (int)j[i_string]["45"][study_index]["02"][ap_key];
                    }
                    p.studied_param[study_idx].country_id = (int)j[i_string]["45"][study_index]["03"];
                }

                p.skill_coach = (int)j[i_string]["50"];

                // Key 51 uses the same sentinel as key 45. Each remaining entry supplies id, level
                // and type under "00", "01" and "02".
                int team_color_count = 0;
                if (!string.IsNullOrEmpty(j[i_string]["51"].ToString()))
                {
                    team_color_count = j[i_string]["51"].Count;
                }
                if ((int)j[i_string]["51"]["00"]["00"] == -1)
                {
                    team_color_count = 0;
                }
                p.team_color = new TeamColor[team_color_count];
                for (int team_color_idx = 0; team_color_idx < team_color_count; team_color_idx++)
                {
                    string team_color_str = string.Format("{0:D2}", team_color_idx);

                    p.team_color[team_color_idx].id = (int)j[i_string]["51"][team_color_str]["00"];
                    p.team_color[team_color_idx].level = (int)j[i_string]["51"][team_color_str]["01"];
                    p.team_color[team_color_idx].type = (int)j[i_string]["51"][team_color_str]["02"];
                }

                // cost up 現在値
                p.current.costup = (int)j[i_string]["52"];
                // cost up ボーナス (メダル、アライアンスによる)
                p.bonus.costup = (int)j[i_string]["53"];

                // Filled with "Name" plus the list index, for example "Name3" for the fourth
                // entry.
                p.name = "Name" + i;

                cache_player_list.Add(p);
            }
        }

        return cache_player_list;
    }
    /// <summary>
    /// Stores the move result from key 00, which the move coroutines compare with 0, and hands key
    /// 01 to LdbUser for its player-limit update.
    /// </summary>
    public void UpdateLoungeMove(JsonData j)
    {
        if (j.IsObject)
        {
            lounge_move_result = (int)j["00"];

            // プレミアムメンバーによる所持可能選手数の変更
            LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
            lu.UpdateToPremiumMemberPlayerMax(j, "01");
        }
    }
    /// <summary>
    /// Reads boosts from key 141, the limit-break maximum from 72, the skill level maximum from 73
    /// and recycle rows from 90, then builds the filter settings.
    /// </summary>
    public void ResponseApplStart(JsonData j)
    {
        SetBoostData(j, "141");
        
        limit_break_max = (int)j["72"];

        skill_level_max = (int)j["73"];

        // An empty text under key 90 leaves the count at 0, giving an empty array, so
        // GetRecycleMedalNum then returns 0 for every rarity.
        int recycle_cnt = 0;
        if (!string.IsNullOrEmpty(j["90"].ToString()))
        {
            recycle_cnt = j["90"].Count;
        }
        recycle = new Recycle[recycle_cnt];

        for (int i = 0; i < recycle_cnt; i++)
        {
            string recycle_key = string.Format("{0:D2}", i);
            recycle[i].recycle_rarity = (int)j["90"][recycle_key]["00"];
            recycle[i].recycle_medal = (int)j["90"][recycle_key]["01"];
        }

        // The filter dictionary is rebuilt here, so filter reads before this call see the empty
        // dictionary created with the field.
        LoadPLayerSelectionSettings();

        // Must come after the key-73 read so the team-colour maximum copies the new skill maximum.
        teamcolor_level_max = skill_level_max;
    }
    /// <summary>
    /// Group keys 00 to 05 fill explosion, skill up, exp, explosion (hco), team colour up and exp
    /// (hco), in that order. A missing group gets an empty array, and a missing boost_data_key
    /// empties all six. ResponseApplStart passes key 141 and ResponsePlayerGrowth passes key 08.
    /// </summary>
    private void SetBoostData(JsonData j, string boost_data_key)
    {
        if (((IDictionary)j).Contains(boost_data_key))
        {
            if (((IDictionary)j[boost_data_key]).Contains("00"))
            {
                int count = j[boost_data_key]["00"].Count;
                ikusei_boost_explosion = new BoostInfo[count];
                for (int i = 0; i < count; ++i)
                {
                    string i_s = string.Format("{0:D2}", i);
                    ikusei_boost_explosion[i].start_time = j[boost_data_key]["00"][i_s]["00"].ToString();
                    ikusei_boost_explosion[i].end_time = j[boost_data_key]["00"][i_s]["01"].ToString();
                    ikusei_boost_explosion[i].boost_per = ConvIkuseiBoostRate((int)j[boost_data_key]["00"][i_s]["02"]);
                }
            }
            else
            {
                ikusei_boost_explosion = new BoostInfo[0];
            }

            if (((IDictionary)j[boost_data_key]).Contains("01"))
            {
                int count = j[boost_data_key]["01"].Count;
                ikusei_boost_skill_up = new BoostInfo[count];
                for (int i = 0; i < count; ++i)
                {
                    string i_s = string.Format("{0:D2}", i);
                    ikusei_boost_skill_up[i].start_time = j[boost_data_key]["01"][i_s]["00"].ToString();
                    ikusei_boost_skill_up[i].end_time = j[boost_data_key]["01"][i_s]["01"].ToString();
                    ikusei_boost_skill_up[i].boost_per = ConvIkuseiBoostRate((int)j[boost_data_key]["01"][i_s]["02"]);
                }
            }
            else
            {
                ikusei_boost_skill_up = new BoostInfo[0];
            }

            if (((IDictionary)j[boost_data_key]).Contains("02"))
            {
                int count = j[boost_data_key]["02"].Count;
                ikusei_boost_exp = new BoostInfo[count];
                for (int i = 0; i < count; ++i)
                {
                    string i_s = string.Format("{0:D2}", i);
                    ikusei_boost_exp[i].start_time = j[boost_data_key]["02"][i_s]["00"].ToString();
                    ikusei_boost_exp[i].end_time = j[boost_data_key]["02"][i_s]["01"].ToString();
                    ikusei_boost_exp[i].boost_per = ConvIkuseiBoostRate((int)j[boost_data_key]["02"][i_s]["02"]);
                }
            }
            else
            {
                ikusei_boost_exp = new BoostInfo[0];
            }

            if (((IDictionary)j[boost_data_key]).Contains("03"))
            {
                int count = j[boost_data_key]["03"].Count;
                ikusei_boost_explosion_hco = new BoostInfo[count];
                for (int i = 0; i < count; ++i)
                {
                    string i_s = string.Format("{0:D2}", i);
                    ikusei_boost_explosion_hco[i].start_time = j[boost_data_key]["03"][i_s]["00"].ToString();
                    ikusei_boost_explosion_hco[i].end_time = j[boost_data_key]["03"][i_s]["01"].ToString();
                    ikusei_boost_explosion_hco[i].boost_per = ConvIkuseiBoostRate((int)j[boost_data_key]["03"][i_s]["02"]);
                }
            }
            else
            {
                ikusei_boost_explosion_hco = new BoostInfo[0];
            }

            if (((IDictionary)j[boost_data_key]).Contains("04"))
            {
                int count = j[boost_data_key]["04"].Count;
                ikusei_boost_team_color_up = new BoostInfo[count];
                for (int i = 0; i < count; ++i)
                {
                    string i_s = string.Format("{0:D2}", i);
                    ikusei_boost_team_color_up[i].start_time = j[boost_data_key]["04"][i_s]["00"].ToString();
                    ikusei_boost_team_color_up[i].end_time = j[boost_data_key]["04"][i_s]["01"].ToString();
                    ikusei_boost_team_color_up[i].boost_per = ConvIkuseiBoostRate((int)j[boost_data_key]["04"][i_s]["02"]);
                }
            }
            else
            {
                ikusei_boost_team_color_up = new BoostInfo[0];
            }

            if (((IDictionary)j[boost_data_key]).Contains("05"))
            {
                int count = j[boost_data_key]["05"].Count;
                ikusei_boost_exp_hco = new BoostInfo[count];
                for (int i = 0; i < count; ++i)
                {
                    string i_s = string.Format("{0:D2}", i);
                    ikusei_boost_exp_hco[i].start_time = j[boost_data_key]["05"][i_s]["00"].ToString();
                    ikusei_boost_exp_hco[i].end_time = j[boost_data_key]["05"][i_s]["01"].ToString();
                    ikusei_boost_exp_hco[i].boost_per = ConvIkuseiBoostRate((int)j[boost_data_key]["05"][i_s]["02"]);
                }
            }
            else
            {
                ikusei_boost_exp_hco = new BoostInfo[0];
            }
        }
        else
        {
            ikusei_boost_explosion       = new BoostInfo[0];
            ikusei_boost_skill_up        = new BoostInfo[0];
            ikusei_boost_exp             = new BoostInfo[0];
            ikusei_boost_explosion_hco   = new BoostInfo[0];
            ikusei_boost_team_color_up   = new BoostInfo[0];
            ikusei_boost_exp_hco         = new BoostInfo[0];
        }
    }
    /// <summary>
    /// Turns a percentage into a multiplier, for example 150 into 1.5 and 100 into 1.0.
    /// </summary>
    private float ConvIkuseiBoostRate(int p_i)
    {
        return (p_i / 100f);
    }
    /// <summary>
    /// Returns the boost_per of the first entry whose window contains LdbUser.GetNow(), with both
    /// ends inclusive, and 1 when none does. For example, with windows 10:00–12:00 at 1.5 and
    /// 11:00–13:00 at 2.0, the time 11:30 yields 1.5 because the scan stops at the first match.
    /// </summary>
    private float GetBoostRate(BoostInfo[] boost_infos)
    {
        float result = 1;
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        DateTime start_time;
        DateTime end_time;
        DateTime now = user.GetNow();


        foreach(BoostInfo info in boost_infos)
        {
            if (DateTime.TryParse(info.start_time, out start_time) && DateTime.TryParse(info.end_time, out end_time))
            {
                if(start_time<=now && now <= end_time)
                {
                    result = info.boost_per;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Each boost property recomputes the rate from the current time on every read, so a value that
    /// is cached by a caller can go stale when a window ends.
    /// </summary>
    public float Ikusei_boost_explosion
    {
        get
        {
            return GetBoostRate(ikusei_boost_explosion);
        }
    }

    public float Ikusei_boost_skill_up
    {
        get
        {
            return GetBoostRate(ikusei_boost_skill_up);
        }
    }
    public float Ikusei_boost_exp
    {
        get
        {
            return GetBoostRate(ikusei_boost_exp);
        }
    }
    public float Ikusei_boost_team_color_up
    {
        get
        {
            return GetBoostRate(ikusei_boost_team_color_up);
        }
    }
    public float Ikusei_boost_explosion_hco
    {
        get
        {
            return GetBoostRate(ikusei_boost_explosion_hco);
        }
    }
    public float Ikusei_boost_exp_hco
    {
        get
        {
            return GetBoostRate(ikusei_boost_exp_hco);
        }
    }
    /// <summary>
    /// Returns the medal count of the first row with the given rarity, or 0 when no row matches.
    /// </summary>
    public int GetRecycleMedalNum(int rarity)
    {
        int cnt = 0;
        for (int i = 0; i < recycle.Length; i++)
        {
            if (recycle[i].recycle_rarity == rarity)
            {
                cnt = recycle[i].recycle_medal;
                break;
            }
        }
        return cnt;
    }
    /// <summary>
    /// Matches on the master id, so the first owned copy wins. It searches the team and then the
    /// staff room but not the lounge, and returns a MyPlayer with both ids set to -1 when neither
    /// list matches.
    /// </summary>
    public MyPlayer GetPlayerById(int playerId)
    {
        MyPlayer p = new MyPlayer();
        p.player_id = -1;
        p.player_mng_id = -1;

        foreach (MyPlayer myp in player_list)
        {
            if (myp.player_id == playerId)
            {
                p = myp;
                break;
            }
        }
        if (p.player_id == -1)
        {
            foreach (MyPlayer myp in staffroom_player_list)
            {
                if (myp.player_id == playerId)
                {
                    p = myp;
                    break;
                }
            }
        }
        return p;
    }
    /// <summary>
    /// Same search order as GetPlayerById: team, then staff room, never the lounge. The staff room
    /// is searched only when the team search left player_id at -1.
    /// </summary>
    public MyPlayer GetPlayerByMngId(long player_mng_id)
    {
        MyPlayer p = new MyPlayer();
        p.player_id = -1;
        p.player_mng_id = -1;

        foreach (MyPlayer myp in player_list)
        {
            if (myp.player_mng_id == player_mng_id)
            {
                p = myp;
                break;
            }
        }
        if (p.player_id == -1)
        {
            foreach (MyPlayer myp in staffroom_player_list)
            {
                if (myp.player_mng_id == player_mng_id)
                {
                    p = myp;
                    break;
                }
            }
        }
        return p;
    }
    /// <summary>
    /// Searches the lounge only and returns the same -1 sentinel when there is no match.
    /// </summary>
    public MyPlayer GetLoungePlayerByMngId(long player_mng_id)
    {
        MyPlayer p = new MyPlayer();
        p.player_id = -1;
        p.player_mng_id = -1;

        foreach (MyPlayer myp in lounge_player_list)
        {
            if (myp.player_mng_id == player_mng_id)
            {
                p = myp;
                break;
            }
        }
        return p;
    }
    public MyPlayer GetStaffroomPlayerByMngId(long player_mng_id)
    {
        MyPlayer p = new MyPlayer();
        p.player_id = -1;
        p.player_mng_id = -1;

        foreach (MyPlayer myp in staffroom_player_list)
        {
            if (myp.player_mng_id == player_mng_id)
            {
                p = myp;
                break;
            }
        }
        return p;
    }

    /// <summary>
    /// Rebuilds players as a fresh array copied element by element from player_list, and returns
    /// that array.
    /// </summary>
    private MyPlayer[] copyToPlayers()
    {
        players = new MyPlayer[player_list.Count];
        int index = 0;
        foreach (MyPlayer p in player_list)
        {
            players[index] = p;
            ++index;
        }
        return players;
    }

    /// <summary>
    /// Falls through the team and staff room, then the lounge, then the staff room again when
    /// player_id is 0 or less. The final player_id, which is -1 if nothing matched, goes to
    /// PlayerMasterManager as is.
    /// </summary>
    public PlayerMasterAsset GetPlayerMasterByMngId(long player_mng_id)
    {
        MyPlayer p = GetPlayerByMngId(player_mng_id);

        if (0 >= p.player_id)
        {
            p = GetLoungePlayerByMngId(player_mng_id);
            if (0 >= p.player_id)
            {
                p = GetStaffroomPlayerByMngId(player_mng_id);
            }
        }

        return PlayerMasterManager.Instance.Get(p.player_id);
    }
    /// <summary>
    /// Returns the list position in the team list, or -1. Callers that index player_list with the
    /// result directly require the player to be on the team.
    /// </summary>
    public int GetIndexByMngId(long player_mng_id)
    {
        int find_index = -1;

        int index = 0;
        foreach (MyPlayer p in player_list)
        {
            if (p.player_mng_id == player_mng_id)
            {
                find_index = index;
                break;
            }
            ++index;
        }
        return find_index;
    }
    public int GetLoungeIndexByMngId(long player_mng_id)
    {
        int find_index = -1;

        int index = 0;
        foreach (MyPlayer p in lounge_player_list)
        {
            if (p.player_mng_id == player_mng_id)
            {
                find_index = index;
                break;
            }
            ++index;
        }
        return find_index;
    }
    public int GetStaffroomIndexByMngId(long player_mng_id)
    {
        int find_index = -1;

        int index = 0;
        foreach (MyPlayer p in staffroom_player_list)
        {
            if (p.player_mng_id == player_mng_id)
            {
                find_index = index;
                break;
            }
            ++index;
        }
        return find_index;
    }

    //
    // 売却申請
    //
    public void SellPlayers(long[] player_mng_ids, PLAYER_AT sell_from)
    {
        // The flag becomes true only in _sell_network, so when every id is filtered out no request
        // starts and the flag stays false.
        this.is_finish_sell_player = false;

        // Ids that LdbDeck reports as a deck member or bench member are dropped without notice.
        // Only the rest can be sold.
        LdbDeck tb_deck = LDBManager.Instance.GetTable<LdbDeck>();
        List<long> sell_mng_ids = new List<long>();
        foreach (long mng_id in player_mng_ids)
        {
            bool cant_sell = tb_deck.CheckDeckMember(mng_id);
            if (!cant_sell)
            {
                cant_sell = tb_deck.CheckDeckBench(mng_id);
            }
            if (!cant_sell)
            {
                sell_mng_ids.Add(mng_id);
            }
        }

        if (0 < sell_mng_ids.Count)
        {
            if(sell_from == PLAYER_AT.STAFF_ROOM)
            {
                // Walks backwards so that RemoveAt does not shift entries that have not been
                // visited yet. Ids that are not in the chosen list are removed from the request,
                // and found players are removed from the local list before the server answers.
                for(int mng_id_idx = sell_mng_ids.Count - 1; 0 <= mng_id_idx; --mng_id_idx)
                {
                    long mng_id = sell_mng_ids[mng_id_idx];
                    MyPlayer p = GetStaffroomPlayerByMngId(mng_id);
                    if (0L >= p.player_mng_id)
                    {
                        sell_mng_ids.RemoveAt(mng_id_idx);
                    }
                    else
                    {
                        // List.Remove compares the struct by value; p is a copy of the element
                        // found by the same id, so it matches that element.
                        this.staffroom_player_list.Remove(p);
                    }
                }
            }
            else if(sell_from == PLAYER_AT.LOUNGE)
            {
                for (int mng_id_idx = sell_mng_ids.Count - 1; 0 <= mng_id_idx; --mng_id_idx)
                {
                    long mng_id = sell_mng_ids[mng_id_idx];
                    MyPlayer p = GetLoungePlayerByMngId(mng_id);
                    if (0L >= p.player_mng_id)
                    {
                        sell_mng_ids.RemoveAt(mng_id_idx);
                    }
                    else
                    {
                        this.lounge_player_list.Remove(p);
                    }
                }
            }
            else
            {
                for (int mng_id_idx = sell_mng_ids.Count - 1; 0 <= mng_id_idx; --mng_id_idx)
                {
                    long mng_id = sell_mng_ids[mng_id_idx];
                    MyPlayer p = GetPlayerByMngId(mng_id);
                    if (0L >= p.player_mng_id)
                    {
                        sell_mng_ids.RemoveAt(mng_id_idx);
                    }
                    else
                    {
                        this.player_list.Remove(p);
                    }
                }

                // Only the team branch refreshes the array, because players mirrors only
                // player_list.
                copyToPlayers();
            }

            // Sends only the ids that passed both filters.
            StartCoroutine(_sell_network(sell_mng_ids.ToArray()));
        }
    }

    // NWスタート
    private IEnumerator _sell_network(long[] player_mng_ids)
    {
        // Polls once per frame until the sale command finishes and then raises
        // is_finish_sell_player.
        NwCmdSaleUpdate nc = NetworkManager.Instance.GetCmd<NwCmdSaleUpdate>();
        nc.ExecCmd(player_mng_ids);

        while (false == nc.IsFinished()) { yield return null; }

        this.is_finish_sell_player = true;

        if (nc.IsError())
        {

        }
    }

    /// <summary>
    /// Requests the growth parameters. ResponsePlayerGrowth is the method that parses the answer,
    /// and onGetPlayerGrowthParamFinish fires one frame after the command finishes.
    /// </summary>
    public void StartGetPlayerGrowthParam()
    {
        StartCoroutine(_get_player_growth_param());
    }

    private IEnumerator _get_player_growth_param()
    {
        NwCmdPlayerGrowth nc = NetworkManager.Instance.GetCmd<NwCmdPlayerGrowth>();
        nc.ExecCmd();

        while (false == nc.IsFinished()) { yield return null; }

        if (nc.IsError())
        {

        }

        yield return null;

        if(null != onGetPlayerGrowthParamFinish) { onGetPlayerGrowthParamFinish(); onGetPlayerGrowthParamFinish = null; }
    }

    /// <summary>
    /// Reads boosts from key 08 and replaces the initial-rate, rarity-rate, coach and misanga
    /// tables with as many rows as key 04 holds. The max-rate table is not replaced and keeps its
    /// ten built-in values, so GetSkillSyuutokuSuccessRate indexes all tables with the same
    /// rarity-1.
    /// </summary>
    public void ResponsePlayerGrowth(JsonData j)
    {
        SetBoostData(j, "08");

        int cnt = j["04"].Count;

        skill_syuutoku_initial_rate_player_partner  = new int[cnt];
        skill_syuutoku_rarity_rate_player_partner   = new float[cnt];
        skill_syuutoku_initial_rate_coach_partner   = new int[cnt];
        skill_syuutoku_initial_rate_misanga_partner = new int[cnt];
        for (int i = 0; i < cnt; i++)
        {
            string i_s = string.Format("{0:D2}", i);
            skill_syuutoku_initial_rate_player_partner[i]  = (int)j["04"][i_s][0];
            // The server sends a scaled integer, for example 8400 becomes 0.84 per level.
            skill_syuutoku_rarity_rate_player_partner[i]   = (int)j["04"][i_s][1] / 10000.0f;
            skill_syuutoku_initial_rate_coach_partner[i]   = (int)j["04"][i_s][2];

            // Rows without a fourth field default to a 100 rate for misanga partners.
            if (((IDictionary)j["04"][i_s]).Contains("03"))
            {
                skill_syuutoku_initial_rate_misanga_partner[i] = (int)j["04"][i_s][3];
            }
            else
            {
                skill_syuutoku_initial_rate_misanga_partner[i] = 100;
            }
        }
    }

    public bool Is_finish_ikusei
    {
        get
        {
            return is_finish_ikusei;
        }
    }
    public LdbGame.PlayerParams Ikusei_bonus
    {
        get
        {
            return ikusei_bonus;
        }
    }

    // 育成結果反映
    public void StartIkusei(long base_mng_id, long[] partner_mng_id, int explosion_rate, int money)
    {
        // Cleared before the coroutine starts so that pollers wait for this request and not for
        // the previous one.
        is_finish_ikusei = false;
        StartCoroutine(_ikusei(base_mng_id, partner_mng_id, explosion_rate, money));
    }

    private IEnumerator _ikusei(long base_mng_id, long[] partner_mng_id, int explosion_rate, int money)
    {
        // Recorded for IkuseiUpdate, which has no other way to know which players the response
        // refers to.
        ikusei_base_mng_id = base_mng_id;
        ikusei_partner_mng_id = partner_mng_id;

        NwCmdBringUpdate nc = NetworkManager.Instance.GetCmd<NwCmdBringUpdate>();
        PlayerMasterAsset pmst = GetPlayerMasterByMngId(base_mng_id);
        // The growth type comes from the base player's master, found through
        // GetPlayerMasterByMngId across all three lists.
        nc.ExecCmd(base_mng_id, partner_mng_id, explosion_rate, money, pmst.growth_type);

        while (false == nc.IsFinished()) { yield return null; }

        if (nc.IsError())
        {

        }

        // One extra frame passes between the finished command and the flag and callback.
        yield return null;

        is_finish_ikusei = true;

        if (null != onIkuseiFinish) { onIkuseiFinish(); onIkuseiFinish = null; }
    }

    // 育成結果取得
    public int Ikusei_res_level
    {
        get
        {
            return ikusei_res_level;
        }
    }
    public int Ikusei_res_exp
    {
        get
        {
            return ikusei_res_exp;
        }
    }
    public int Ikusei_res_skill_level_1
    {
        get
        {
            return ikusei_res_skill_level_1;
        }
    }
    public int Ikusei_res_skill_level_2
    {
        get
        {
            return ikusei_res_skill_level_2;
        }
    }
    public int Ikusei_res_skill_level_3
    {
        get
        {
            return ikusei_res_skill_level_3;
        }
    }
    public int Ikusei_res_bonus
    {
        get
        {
            return ikusei_res_bonus;
        }
    }
    public int Ikusei_res_explosion_flag
    {
        get
        {
            return ikusei_res_explosion_flag;
        }
    }
    public int Ikusei_res_lv_max_flag
    {
        get
        {
            return ikusei_res_lv_max_flag;
        }
    }
    public int Ikusei_res_skill_id_1
    {
        get
        {
            return ikusei_res_skill_id_1;
        }
    }
    public string Ikusei_res_lv_max_reward_name
    {
        get
        {
            return ikusei_res_lv_max_reward_name;
        }
    }
    public int Ikusei_res_lv_max_reward_type
    {
        get
        {
            return ikusei_res_lv_max_reward_type;
        }
    }
    public int Ikusei_res_lv_max_reward_param
    {
        get
        {
            return ikusei_res_lv_max_reward_param;
        }
    }
    public int Ikusei_team_color_id_1
    {
        get
        {
            return ikusei_res_team_color_id_1;
        }
    }
    /// <summary>
    /// Applies a growth result to the team copy of ikusei_base_mng_id, updates the user's money
    /// from key 02, removes the partners from the team or staff room, and refreshes Players. It
    /// stores the raw results first so that the Ikusei_res properties can show them.
    /// </summary>
    public void IkuseiUpdate(JsonData j)
    {
        ikusei_res_level = (int)j["00"];
        ikusei_res_exp = (int)j["01"];
        ikusei_res_skill_level_1 = (int)j["03"];
        ikusei_res_skill_level_2 = (int)j["04"];
        ikusei_res_skill_level_3 = (int)j["40"];
        // When key 51 is absent, ikusei_res_skill_level_4 keeps its previous value, and that value
        // is still written into the player below.
        if (((IDictionary)j).Contains("51"))
        {
            ikusei_res_skill_level_4 = (int)j["51"];
        }
        ikusei_res_bonus = (int)j["05"];
        ikusei_res_explosion_flag = (int)j["06"];
        ikusei_res_lv_max_flag = (int)j["41"];
        ikusei_res_skill_id_1 = (int)j["42"];

        ikusei_res_lv_max_reward_name = j["43"].ToString();
        ikusei_res_lv_max_reward_type = (int)j["44"];
        ikusei_res_lv_max_reward_param = (int)j["45"];
        ikusei_res_team_color_id_1 = (int)j["49"];

        // The base must be on the team. A -1 index here would fail on the list indexer.
        int player_index = GetIndexByMngId(ikusei_base_mng_id);
        MyPlayer p = player_list[player_index];

        p.level = ikusei_res_level;
        p.exp = ikusei_res_exp;
        p.skill_level_1 = ikusei_res_skill_level_1;
        p.skill_level_2 = ikusei_res_skill_level_2;
        p.skill_level_3 = ikusei_res_skill_level_3;
        p.skill_level_4 = ikusei_res_skill_level_4;
        p.current.shoot = (int)j["24"];
        p.current.dribble = (int)j["25"];
        p.current.pass = (int)j["26"];
        p.current.tackle = (int)j["27"];
        p.current.passcut = (int)j["28"];
        p.current.saving = (int)j["29"];
        p.current.highball = (int)j["30"];
        p.current.pksave = (int)j["31"];
        p.current.feed = (int)j["32"];
        p.current.response = (int)j["33"];
        p.current.stamina = (int)j["34"];
        p.current.power = (int)j["35"];
        p.current.speed = (int)j["36"];
        p.current.offense = (int)j["37"];
        p.current.defence = (int)j["38"];
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        ldb_user.SetMoney(long.Parse(j["02"].ToString()));

        // ikusei_bonus is kept for the Ikusei_bonus property and then copied field by field into
        // p.bonus, replacing the old bonus.
        ikusei_bonus.shoot = (int)j["07"];
        ikusei_bonus.dribble = (int)j["08"];
        ikusei_bonus.pass = (int)j["09"];
        ikusei_bonus.tackle = (int)j["10"];
        ikusei_bonus.passcut = (int)j["11"];
        ikusei_bonus.saving = (int)j["12"];
        ikusei_bonus.highball = (int)j["13"];
        ikusei_bonus.pksave = (int)j["14"];
        ikusei_bonus.feed = (int)j["15"];
        ikusei_bonus.response = (int)j["16"];
        ikusei_bonus.stamina = (int)j["17"];
        ikusei_bonus.power = (int)j["18"];
        ikusei_bonus.speed = (int)j["19"];
        ikusei_bonus.offense = (int)j["20"];
        ikusei_bonus.defence = (int)j["21"];
        p.bonus.shoot = ikusei_bonus.shoot;
        p.bonus.dribble = ikusei_bonus.dribble;
        p.bonus.pass = ikusei_bonus.pass;
        p.bonus.tackle = ikusei_bonus.tackle;
        p.bonus.passcut = ikusei_bonus.passcut;
        p.bonus.saving = ikusei_bonus.saving;
        p.bonus.highball = ikusei_bonus.highball;
        p.bonus.pksave = ikusei_bonus.pksave;
        p.bonus.feed = ikusei_bonus.feed;
        p.bonus.response = ikusei_bonus.response;
        p.bonus.stamina = ikusei_bonus.stamina;
        p.bonus.power = ikusei_bonus.power;
        p.bonus.speed = ikusei_bonus.speed;
        p.bonus.offense = ikusei_bonus.offense;
        p.bonus.defence = ikusei_bonus.defence;

        p.limit_break = (int)j["22"];
        // Key 46 carries levels only. A -1 first element means no entries, and the level updates
        // stop at the player's existing team_color length, so extra levels are ignored and no
        // entries are added.
        int team_color_count = 0;
        if (!string.IsNullOrEmpty(j["46"].ToString()))
        {
            team_color_count = j["46"].Count;
        }
        if ((int)j["46"]["00"] == -1)
        {
            team_color_count = 0;
        }
        for (int i = 0; i < team_color_count; i++)
        {
            if (i >= p.team_color.Length)
            {
                break;
            }
            string i_s = string.Format("{0:D2}", i);
            p.team_color[i].level = (int)j["46"][i_s];
        }

        p.current.costup = (int)j["47"];
        p.bonus.costup = (int)j["48"];

        // Only a positive id replaces the id of the first team colour entry. SetTeamColorArray
        // does nothing when the array is empty.
        if (0 < ikusei_res_team_color_id_1)
        {
            SetTeamColorArray(ref p.team_color, 0, TeamColorElements.ID, ikusei_res_team_color_id_1);
        }
        // A non-positive id from key 42 leaves skill slot 1 unchanged.
        if (0 < ikusei_res_skill_id_1)
        {
            p.skill_id_1 = ikusei_res_skill_id_1;
        }

        // Writes the edited copy back. Without this assignment the list would keep the old struct,
        // apart from the shared team_color array.
        player_list[player_index] = p;

        // Each partner is removed from the team list first, and from the staff room when the team
        // did not contain it. A partner in the lounge is not found by GetPlayerByMngId and stays
        // where it is.
        foreach (long partner_mng_id in ikusei_partner_mng_id)
        {
            MyPlayer partner = GetPlayerByMngId(partner_mng_id);
            if (false == player_list.Remove(partner))
            {
                staffroom_player_list.Remove(partner);
            }
        }

        copyToPlayers();
    }
    private void SetIkuseiBonus(long base_mng_id, long[] partner_mng_id)
    {
        MyPlayer p = GetPlayerByMngId(base_mng_id);

        foreach (long partner_id in partner_mng_id)
        {
            MyPlayer partner = GetPlayerByMngId(partner_id);
            p.bonus.shoot           += partner.bonus.shoot;
            p.bonus.dribble         += partner.bonus.dribble;
            p.bonus.pass            += partner.bonus.pass;
            p.bonus.tackle          += partner.bonus.tackle;
            p.bonus.passcut         += partner.bonus.passcut;
            p.bonus.saving      += partner.bonus.saving;
            p.bonus.highball        += partner.bonus.highball;
            p.bonus.pksave          += partner.bonus.pksave;
            p.bonus.feed            += partner.bonus.feed;
            p.bonus.response        += partner.bonus.response;
            p.bonus.stamina         += partner.bonus.stamina;
            p.bonus.power           += partner.bonus.power;
            p.bonus.speed           += partner.bonus.speed;
            p.bonus.offense         += partner.bonus.offense;
            p.bonus.defence         += partner.bonus.defence;
            p.bonus.costup += partner.bonus.costup;
        }
    }

    public bool Is_finish_kakusei
    {
        get
        {
            return is_finish_kakusei;
        }
    }

    // 覚醒実行
    public void StartKakusei(long base_mng_id, long[] coach_mng_id, int money)
    {
        // The coach ids and the cost are stored before the coroutine runs, because KakuseiUpdate
        // and _kakusei read them from these fields.
        is_finish_kakusei = false;
        kakusei_coach_mng_id = coach_mng_id;
        kakusei_money = money;
        StartCoroutine(_kakusei(base_mng_id, coach_mng_id, money));

    }

    private IEnumerator _kakusei(long base_mng_id, long[] coach_mng_id, int money)
    {
        NwCmdAwakeUpdate nc = NetworkManager.Instance.GetCmd<NwCmdAwakeUpdate>();
        // The base master is resolved before the request so that its after_awake_id can be sent
        // and kept for KakuseiUpdate.
        PlayerMasterAsset pmst = GetPlayerMasterByMngId(base_mng_id);
        cur_kakusei_mng_id = base_mng_id;
        after_awake_master_id = pmst.after_awake_id;

        after_awake_level = 1;
        nc.ExecCmd(base_mng_id, coach_mng_id, money, after_awake_master_id, after_awake_level);

        while (false == nc.IsFinished()) { yield return null; }

        // 本来ならサーバー側でやるべきだと思うが他に合わせた

        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        // The cost is subtracted once the command finishes, whether or not it reported an error.
        long old_money = user.Money;
        user.SetMoney(old_money - kakusei_money);

        yield return null;

        is_finish_kakusei = true;

        if (null != onKakuseiFinish) { onKakuseiFinish(); onKakuseiFinish = null; }
    }

    /// <summary>
    /// Acts only on result 0 under key 00. The base is rewritten to the after-awake master at level
    /// 1 with exp 0, its skills or team colours are carried over by the rules below, its stats are
    /// rebuilt at level 1 with limit break 0, and then the coaches are removed.
    /// </summary>
    public void KakuseiUpdate(JsonData j)
    {
        int result = (int)j["00"];

        // 正常終了
        if (0 == result)
        {
            // The base must be on the team, since the index is used directly.
            int index = GetIndexByMngId(cur_kakusei_mng_id);

            MyPlayer base_player = player_list[index];

            base_player.player_id = after_awake_master_id;
            base_player.level = 1;
            base_player.exp = 0;
            // player_list[index] still holds the old player_id, because only the copy base_player
            // has been changed so far, so this resolves the pre-awake master.
            PlayerMasterAsset before_player = PlayerMasterManager.Instance.Get(player_list[index].player_id);
            PlayerMasterAsset after_player = PlayerMasterManager.Instance.Get(after_awake_master_id);
            // required_exp comes from the exp table for the new growth type at level 2, the next
            // level after the reset to 1.
            base_player.required_exp = ExpTableManager.Instance.GetExp(after_player.growth_type, 2);

            // 覚醒前にポジション確認してGKかどうか
            if (6 == before_player.position)
            {
                // 監督、コーチ
                // 覚醒前と覚醒後でコーチが変わっていたら
                if(base_player.skill_coach != after_player.skill_coach)
                {
                    base_player.skill_coach = after_player.skill_coach;
                }

                // チームカラー１
                // 実際は1部分しか上書きしない
                TeamColor team_color_1 = GetTeamColorArray(base_player.team_color, 0);
                // An entry whose type is 3 is left untouched. Any other entry is rewritten with an
                // id chosen below, its current level and the SERIES type.
                if (3 != team_color_1.type)
                {
                    int after_team_color_1_id = 0;
                    // 今、覚醒前の選手のチームカラーが覚醒後の選手のチームカラーの寿命違いの選手だったら、覚醒後のチームカラーIDに置き換える
                    if (0 < before_player.team_color_1_id)
                    {
                        TeamColorData.Data team_color_master = LoadTeamColor.Instance.GetTeamColorInfo(before_player.team_color_1_id);
                        // The upperColor of the pre-awake master's colour 1 names a colour whose
                        // id becomes the candidate. For example, if the pre-awake colour leads to
                        // id 11 and the player's slot is 11, the slot is kept; otherwise it takes
                        // the after-awake master's colour 1 id.
                        after_team_color_1_id = LoadTeamColor.Instance.GetTeamColorInfo(team_color_master.upperColor).id;
                    }
                    // base_player.team_color and player_list[index].team_color are the same array,
                    // so this read and the writes below affect the same entries.
                    int cur_team_color_id = GetTeamColorArray(player_list[index].team_color, 0).id;
                    if (after_team_color_1_id == cur_team_color_id)
                    {
                        SetTeamColorArray(ref base_player.team_color, 0, TeamColorElements.ID, cur_team_color_id);
                    }
                    else
                    {
                        SetTeamColorArray(ref base_player.team_color, 0, TeamColorElements.ID, after_player.team_color_1_id);
                    }
                    // レベルは現在値維持
                    int cur_team_color_level = GetTeamColorArray(player_list[index].team_color, 0).level;
                    // The level is copied back from the same entry, so a level raised before
                    // awakening survives it.
                    SetTeamColorArray(ref base_player.team_color, 0, TeamColorElements.LEVEL, cur_team_color_level);
                    SetTeamColorArray(ref base_player.team_color, 0, TeamColorElements.TYPE, (int)TeamColorData.TEAM_COLOR_TYPE.SERIES);
                }

                // チームカラー２
                // 実際は1部分しか上書きしない
                TeamColor team_color_2_cur = GetTeamColorArray(base_player.team_color, 1);
                // Slot 2 is replaced only when it differs from the after-awake master's colour,
                // its type is not 3, and it still equals the pre-awake master's colour 2. It then
                // restarts at level 1 with the TRAINING type.
                if (team_color_2_cur.id != after_player.team_color_2_id)
                {
                    TeamColor team_color_2_before = GetTeamColorArray(base_player.team_color, 1);
                    if (3 != team_color_2_before.type)
                    {
                        if (team_color_2_before.id == before_player.team_color_2_id)
                        {
                            SetTeamColorArray(ref base_player.team_color, 1, TeamColorElements.ID, after_player.team_color_2_id);
                            SetTeamColorArray(ref base_player.team_color, 1, TeamColorElements.LEVEL, 1);
                            SetTeamColorArray(ref base_player.team_color, 1, TeamColorElements.TYPE, (int)TeamColorData.TEAM_COLOR_TYPE.TRAINING);
                        }
                    }
                }
            }
            else
            {
                // スキルキーマン
                if (base_player.skill_keyman_id != after_player.keyman_skill_id)
                {
                    // A changed keyman skill restarts at level 1. An unchanged one keeps its
                    // level.
                    base_player.skill_keyman_id = after_player.keyman_skill_id;
                    base_player.skill_keyman_level = 1;
                }

                // スキル１
                if (3 != base_player.skill_type_1)
                {
                    // 前のレベルに戻す
                    // 前のレベルに上位スキルがあった場合それに入れ替える
                    LdbSkillMaster ldb_skill_master = LDBManager.Instance.GetTable<LdbSkillMaster>();
                    // If slot 1 already holds the skill reached through the pre-awake master's
                    // upper_skill_id, it is kept. Otherwise slot 1 takes the after-awake master's
                    // skill 1. The level carries over either way and the type becomes 1.
                    SkillMaster.Data skill_master_data = ldb_skill_master.GetSkill(before_player.skill_1_id);
                    int reset_skill_id = ldb_skill_master.GetSkillId(skill_master_data.upper_skill_id);
                    if (reset_skill_id == player_list[index].skill_id_1)
                    {
                        base_player.skill_id_1 = player_list[index].skill_id_1;
                    }
                    else
                    {
                        base_player.skill_id_1 = after_player.skill_1_id;
                    }
                    base_player.skill_level_1 = player_list[index].skill_level_1;
                    base_player.skill_type_1 = 1;
                }

                // スキル２
                if (before_player.skill_2_id != after_player.skill_2_id
                    && 3 != base_player.skill_type_2)
                {
                    // Slot 2 is replaced only while it still holds the pre-awake master's skill 2.
                    // It then restarts at level 1 with type 2.
                    if (before_player.skill_2_id == base_player.skill_id_2)
                    {
                        base_player.skill_id_2 = after_player.skill_2_id;
                        base_player.skill_level_2 = 1;
                        base_player.skill_type_2 = 2;
                    }
                }
            }

            LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();
            // Stats are rebuilt from the after-awake master at level 1, replacing any earlier
            // growth.
            base_player.current = ldb_game.set_player_param_from_level(after_player.player_id, 1);

            base_player.limit_break = 0;

            // Written back before the coach removal so that the removal loop sees the updated
            // base.
            player_list[index] = base_player;

            foreach (long mng_id in kakusei_coach_mng_id)
            {
                MyPlayer p = GetPlayerByMngId(mng_id);
                if (false == player_list.Remove(p))
                {
                    staffroom_player_list.Remove(p);
                }
            }

            copyToPlayers();
        }
    }

    public long Skill_syuutoku_base_mng_id
    {
        get { return skill_syuutoku_base_mng_id; }
    }
    public long[] Skill_syuutoku_partner_mng_id
    {
        get { return skill_syuutoku_partner_mng_id; }
    }
    public int Skill_syuutoku_money
    {
        get { return skill_syuutoku_money; }
    }
    public int Skill_syuutoku_skill_id
    {
        get { return skill_syuutoku_skill_id; }
    }
    public bool Is_finish_skill_syuutoku
    {
        get { return is_finish_skill_syuutoku; }
    }
    public int Use_GB_for_skill_syuutoku_retry
    {
        get { return use_GB_for_skill_syuutoku_retry; }
    }
    public int Skill_syuutoku_retry_count_max
    {
        get { return skill_syuutoku_retry_count_max; }
    }

    /// <summary>
    /// Cleared before the coroutine starts. The same flag and callback are later reused by
    /// RetrySkillSyuutoku.
    /// </summary>
    public void StartSkillSyuutoku(long base_mng_id, long[] partner_mng_id, int money, int skill_id)
    {
        is_finish_skill_syuutoku = false;
        StartCoroutine(_skill_syuutoku(base_mng_id, partner_mng_id, money, skill_id));
    }

    private IEnumerator _skill_syuutoku(long base_mng_id, long[] partner_mng_id, int money, int skill_id)
    {
        // The base, partners, money and skill id are recorded for SkillSyuutokuUpdate and for any
        // later retry.
        skill_syuutoku_base_mng_id = base_mng_id;
        skill_syuutoku_partner_mng_id = partner_mng_id;
        skill_syuutoku_money = money;
        skill_syuutoku_skill_id = skill_id;

        NwCmdSkillsuccessionUpdate nc = NetworkManager.Instance.GetCmd<NwCmdSkillsuccessionUpdate>();
        // Only the base, partners and money are sent. The skill id stays local.
        nc.ExecCmd(base_mng_id, partner_mng_id, money);

        while (false == nc.IsFinished()) { yield return null; }

        if (nc.IsError())
        {

        }

        yield return null;

        is_finish_skill_syuutoku = true;

        if (null != onSkillSyuutokuFinish) { onSkillSyuutokuFinish(); onSkillSyuutokuFinish = null; }
    }

    public int Skill_syuutoku_res_skill_id_1
    {
        get
        {
            return skill_syuutoku_res_skill_id_1;
        }
    }
    public int Skill_syuutoku_res_skill_level_1
    {
        get
        {
            return skill_syuutoku_res_skill_level_1;
        }
    }
    public int Skill_syuutoku_res_skill_type_1
    {
        get
        {
            return skill_syuutoku_res_skill_type_1;
        }
    }
    public int Skill_syuutoku_res_skill_id_2
    {
        get
        {
            return skill_syuutoku_res_skill_id_2;
        }
    }
    public int Skill_syuutoku_res_skill_level_2
    {
        get
        {
            return skill_syuutoku_res_skill_level_2;
        }
    }
    public int Skill_syuutoku_res_skill_type_2
    {
        get
        {
            return skill_syuutoku_res_skill_type_2;
        }
    }

    public int Skill_syuutoku_res_skill_id_3
    {
        get
        {
            return skill_syuutoku_res_skill_id_3;
        }
    }
    public int Skill_syuutoku_res_skill_level_3
    {
        get
        {
            return skill_syuutoku_res_skill_level_3;
        }
    }
    public int Skill_syuutoku_res_new_skill
    {
        get
        {
            return skill_syuutoku_res_new_skill;
        }
    }

    public int Skill_syuutoku_res_error
    {
        get { return skill_syuutoku_res_error; }
    }
    public void SkillSyuutokuUpdate(JsonData j)
    {
        skill_syuutoku_retry_count_max = (int)j["08"];
        use_GB_for_skill_syuutoku_retry = (int)j["09"];
        // Only the four listed result codes are handled: Success, Failure, SkillOsyohyouNotFound
        // and SkillPointNotFound. Any other code leaves the players, the money and the slot
        // results as they were. Keys 08 and 09 set the retry limit and the golden-ball cost for
        // every code.
        skill_syuutoku_res_error = (int)j["07"];

        // スキル習得処理が成功したか
        if (TeamConstants.SkillOsyohyouRestoreResult.Success == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error
            || TeamConstants.SkillOsyohyouRestoreResult.Failure == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error
            || TeamConstants.SkillOsyohyouRestoreResult.SkillOsyohyouNotFound == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error
            || TeamConstants.SkillOsyohyouRestoreResult.SkillPointNotFound == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error)
        {
            // The cost is deducted only when the displayed money covers it, and nothing is
            // deducted otherwise.
            LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
            if (user.GetDispMoney() >= skill_syuutoku_money)
            {
                user.AddMoney(-1 * skill_syuutoku_money);
            }

            if (TeamConstants.SkillOsyohyouRestoreResult.Failure == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error
                || TeamConstants.SkillOsyohyouRestoreResult.SkillOsyohyouNotFound == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error
                || TeamConstants.SkillOsyohyouRestoreResult.SkillPointNotFound == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error)
            {
                // On the three failure codes new_skill becomes 0, so IsSkillSyuutokuSucceeded is
                // false and RetrySkillSyuutoku is allowed. The slot values from the response are
                // still applied to the base player.
                skill_syuutoku_res_new_skill = 0;
                // 失敗だけど入ってるとする
                skill_syuutoku_res_skill_id_1 = (int)j["00"];
                skill_syuutoku_res_skill_level_1 = (int)j["01"];
                skill_syuutoku_res_skill_type_1 = (int)j["02"];

                skill_syuutoku_res_skill_id_2 = (int)j["03"];
                skill_syuutoku_res_skill_level_2 = (int)j["04"];
                skill_syuutoku_res_skill_type_2 = (int)j["05"];

                skill_syuutoku_res_skill_id_3 = (int)j["10"];
                skill_syuutoku_res_skill_level_3 = (int)j["11"];

                // Keys 14 and 15 are optional, and -1 is stored when they are absent.
                if (((IDictionary)j).Contains("14"))
                {
                    skill_syuutoku_res_skill_id_4 = (int)j["14"];
                }
                else
                {
                    skill_syuutoku_res_skill_id_4 = -1;   // 習得してないID
                }

                if (((IDictionary)j).Contains("15"))
                {
                    skill_syuutoku_res_skill_level_4 = (int)j["15"];
                }
                else
                {
                    skill_syuutoku_res_skill_level_4 = -1;   // 習得してないID
                }
                // The base must be on the team, because the index is used directly.
                int index = GetIndexByMngId(skill_syuutoku_base_mng_id);
                MyPlayer p = player_list[index];

                PlayerMasterAsset pmst = PlayerMasterManager.Instance.Get(p.player_id);
                // For a master at position 6 the four returned slots become team_color entries
                // instead of skill slots. Slots 1 and 2 keep their returned types, and slots 3 and
                // 4 are given the LIMITED type.
                if (6 == pmst.position)
                {
                    int empty_id_cnt = 0;
                    // Row r holds id, level and type for returned slot r+1. empty_id_cnt counts
                    // the slots with a positive id and fixes the length of the new array.
                    int[,] team_color_work = new int[4, (int)TeamColorElements.MAX];
                    if (0 < skill_syuutoku_res_skill_id_1)
                    {
                        team_color_work[0, 0] = skill_syuutoku_res_skill_id_1;
                        team_color_work[0, 1] = skill_syuutoku_res_skill_level_1;
                        team_color_work[0, 2] = skill_syuutoku_res_skill_type_1;
                        ++empty_id_cnt;
                    }
                    if (0 < skill_syuutoku_res_skill_id_2)
                    {
                        team_color_work[1, 0] = skill_syuutoku_res_skill_id_2;
                        team_color_work[1, 1] = skill_syuutoku_res_skill_level_2;
                        team_color_work[1, 2] = skill_syuutoku_res_skill_type_2;
                        ++empty_id_cnt;
                    }
                    if (0 < skill_syuutoku_res_skill_id_3)
                    {
                        team_color_work[2, 0] = skill_syuutoku_res_skill_id_3;
                        team_color_work[2, 1] = skill_syuutoku_res_skill_level_3;
                        team_color_work[2, 2] = (int)TeamColorData.TEAM_COLOR_TYPE.LIMITED;
                        ++empty_id_cnt;
                    }
                    if (0 < skill_syuutoku_res_skill_id_4)
                    {
                        team_color_work[3, 0] = skill_syuutoku_res_skill_id_4;
                        team_color_work[3, 1] = skill_syuutoku_res_skill_level_4;
                        team_color_work[3, 2] = (int)TeamColorData.TEAM_COLOR_TYPE.LIMITED;
                        ++empty_id_cnt;
                    }

                    // The new array is filled from the first empty_id_cnt rows of the work table.
                    TeamColor[] new_team_color = new TeamColor[empty_id_cnt];
                    for (int array_idx = 0; array_idx < new_team_color.Length; ++array_idx)
                    {
                        for (int work_idx = 0; work_idx < (int)TeamColorElements.MAX; ++work_idx)
                        {
                            SetTeamColorArray(ref new_team_color, array_idx, (TeamColorElements)work_idx, team_color_work[array_idx, work_idx]);
                        }
                    }

                    // The base gets a new array, so the old team_color array is no longer
                    // referenced by the list element once p is written back.
                    p.team_color = new_team_color;
                }
                else
                {
                    // Slot types 3 and 4 are not set here. Only slots 1 and 2 receive a type from
                    // the response.
                    p.skill_id_1 = skill_syuutoku_res_skill_id_1;
                    p.skill_level_1 = skill_syuutoku_res_skill_level_1;
                    p.skill_type_1 = skill_syuutoku_res_skill_type_1;

                    p.skill_id_2 = skill_syuutoku_res_skill_id_2;
                    p.skill_level_2 = skill_syuutoku_res_skill_level_2;
                    p.skill_type_2 = skill_syuutoku_res_skill_type_2;

                    p.skill_id_3 = skill_syuutoku_res_skill_id_3;
                    p.skill_level_3 = skill_syuutoku_res_skill_level_3;

                    p.skill_id_4 = skill_syuutoku_res_skill_id_4;
                    p.skill_level_4 = skill_syuutoku_res_skill_level_4;
                }

                player_list[index] = p;
            }
            else
            {
                // On Success, key 06 equal to 1 means a new skill. new_skill is then overwritten
                // with the requested skill id, so it holds that id rather than 1. For any other
                // value the player is not updated.
                skill_syuutoku_res_new_skill = (int)j["06"];
                if (1 == skill_syuutoku_res_new_skill)
                {
                    skill_syuutoku_res_new_skill = skill_syuutoku_skill_id;

                    skill_syuutoku_res_skill_id_1 = (int)j["00"];
                    skill_syuutoku_res_skill_level_1 = (int)j["01"];
                    skill_syuutoku_res_skill_type_1 = (int)j["02"];

                    skill_syuutoku_res_skill_id_2 = (int)j["03"];
                    skill_syuutoku_res_skill_level_2 = (int)j["04"];
                    skill_syuutoku_res_skill_type_2 = (int)j["05"];

                    skill_syuutoku_res_skill_id_3 = (int)j["10"];
                    skill_syuutoku_res_skill_level_3 = (int)j["11"];

                    if (((IDictionary)j).Contains("14"))
                    {
                        skill_syuutoku_res_skill_id_4 = (int)j["14"];
                    }
                    else
                    {
                        skill_syuutoku_res_skill_id_4 = -1;   // 習得してないID
                    }

                    if (((IDictionary)j).Contains("15"))
                    {
                        skill_syuutoku_res_skill_level_4 = (int)j["15"];
                    }
                    else
                    {
                        skill_syuutoku_res_skill_level_4 = -1;   // 習得してないID
                    }
                    int index = GetIndexByMngId(skill_syuutoku_base_mng_id);
                    MyPlayer p = player_list[index];

                    int empty_id_cnt = 0;
                    int[,] team_color_work = new int[4, 3];
                    PlayerMasterAsset pmst = PlayerMasterManager.Instance.Get(p.player_id);
                    if (6 == pmst.position)
                    {
                        if (0 < skill_syuutoku_res_skill_id_1)
                        {
                            team_color_work[0, 0] = skill_syuutoku_res_skill_id_1;
                            team_color_work[0, 1] = skill_syuutoku_res_skill_level_1;
                            team_color_work[0, 2] = skill_syuutoku_res_skill_type_1;
                            ++empty_id_cnt;
                        }
                        if (0 < skill_syuutoku_res_skill_id_2)
                        {
                            team_color_work[1, 0] = skill_syuutoku_res_skill_id_2;
                            team_color_work[1, 1] = skill_syuutoku_res_skill_level_2;
                            team_color_work[1, 2] = skill_syuutoku_res_skill_type_2;
                            ++empty_id_cnt;
                        }
                        if (0 < skill_syuutoku_res_skill_id_3)
                        {
                            team_color_work[2, 0] = skill_syuutoku_res_skill_id_3;
                            team_color_work[2, 1] = skill_syuutoku_res_skill_level_3;
                            team_color_work[2, 2] = (int)TeamColorData.TEAM_COLOR_TYPE.LIMITED;
                            ++empty_id_cnt;
                        }
                        if (0 < skill_syuutoku_res_skill_id_4)
                        {
                            team_color_work[3, 0] = skill_syuutoku_res_skill_id_4;
                            team_color_work[3, 1] = skill_syuutoku_res_skill_level_4;
                            team_color_work[3, 2] = (int)TeamColorData.TEAM_COLOR_TYPE.LIMITED;
                            ++empty_id_cnt;
                        }

                        TeamColor[] new_team_color = new TeamColor[empty_id_cnt];
                        for (int array_idx = 0; array_idx < new_team_color.Length; ++array_idx)
                        {
                            for (int work_idx = 0; work_idx < (int)TeamColorElements.MAX; ++work_idx)
                            {
                                SetTeamColorArray(ref new_team_color, array_idx, (TeamColorElements)work_idx, team_color_work[array_idx, work_idx]);
                            }
                        }

                        p.team_color = new_team_color;
                    }
                    else
                    {
                        p.skill_id_1 = skill_syuutoku_res_skill_id_1;
                        p.skill_level_1 = skill_syuutoku_res_skill_level_1;
                        p.skill_type_1 = skill_syuutoku_res_skill_type_1;

                        p.skill_id_2 = skill_syuutoku_res_skill_id_2;
                        p.skill_level_2 = skill_syuutoku_res_skill_level_2;
                        p.skill_type_2 = skill_syuutoku_res_skill_type_2;

                        p.skill_id_3 = skill_syuutoku_res_skill_id_3;
                        p.skill_level_3 = skill_syuutoku_res_skill_level_3;

                        p.skill_id_4 = skill_syuutoku_res_skill_id_4;
                        p.skill_level_4 = skill_syuutoku_res_skill_level_4;
                    }

                    player_list[index] = p;
                }
            }

            // Partners are removed for every handled result code, including the failures, from the
            // team list or else from the staff room.
            foreach (long partner_mng_id in skill_syuutoku_partner_mng_id)
            {
                MyPlayer partner = GetPlayerByMngId(partner_mng_id);
                if (false == player_list.Remove(partner))
                {
                    staffroom_player_list.Remove(partner);
                }
            }

            // Refreshes Players after the base update and the partner removal.
            copyToPlayers();
        }
    }

    // リトライ
    public void RetrySkillSyuutoku(int retry_count, int use_item_id)
    {
        // A retry needs a recorded base (id above 0) and a last result that was not a success
        // (new_skill 0 or less). This also keeps a second tap from sending another request after a
        // success.
        if (0 < skill_syuutoku_base_mng_id)
        {
            // 連打されるとサーバー側でエラーになるため
            if (0 >= skill_syuutoku_res_new_skill)
            {
                is_finish_skill_syuutoku = false;
                // The base and partners of the last StartSkillSyuutoku are reused, with 0 money.
                StartCoroutine(_retry_skill_syuutoku(skill_syuutoku_base_mng_id, skill_syuutoku_partner_mng_id, 0, retry_count, use_item_id));
            }
        }
    }

    private IEnumerator _retry_skill_syuutoku(long base_mng_id, long[] partner_mng_id, int money, int retry_count, int use_item_id)
    {
        NwCmdSkillsuccessionRetry nc = NetworkManager.Instance.GetCmd<NwCmdSkillsuccessionRetry>();
        nc.ExecCmd(base_mng_id, partner_mng_id, money, retry_count, use_item_id);

        while (false == nc.IsFinished()) { yield return null; }

        if (nc.IsError())
        {

        }

        yield return null;

        is_finish_skill_syuutoku = true;

        if (null != onSkillSyuutokuFinish) { onSkillSyuutokuFinish(); onSkillSyuutokuFinish = null; }
    }

    public void RetrySkillSyuutokuUpdate(JsonData j)
    {
        // The retry response does not reset the retry limit, and it charges golden balls instead
        // of money.
        skill_syuutoku_res_error = (int)j["07"];

        if (TeamConstants.SkillOsyohyouRestoreResult.Success == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error
            || TeamConstants.SkillOsyohyouRestoreResult.Failure == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error
            || TeamConstants.SkillOsyohyouRestoreResult.SkillOsyohyouNotFound == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error
            || TeamConstants.SkillOsyohyouRestoreResult.SkillPointNotFound == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error)
        {
            LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
            // Key 08 sets the golden-ball count directly, rather than subtracting from it.
            user.Golden_ball = (int)j["08"];

            if (TeamConstants.SkillOsyohyouRestoreResult.Failure == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error
                || TeamConstants.SkillOsyohyouRestoreResult.SkillOsyohyouNotFound == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error
                || TeamConstants.SkillOsyohyouRestoreResult.SkillPointNotFound == (TeamConstants.SkillOsyohyouRestoreResult)skill_syuutoku_res_error)
            {
                skill_syuutoku_res_new_skill = 0;
                // 失敗だけど入ってるとする
                skill_syuutoku_res_skill_id_1 = (int)j["00"];
                skill_syuutoku_res_skill_level_1 = (int)j["01"];
                skill_syuutoku_res_skill_type_1 = (int)j["02"];

                skill_syuutoku_res_skill_id_2 = (int)j["03"];
                skill_syuutoku_res_skill_level_2 = (int)j["04"];
                skill_syuutoku_res_skill_type_2 = (int)j["05"];

                // The retry response uses shifted keys: slot 3 is under 09 and 10 and slot 4 under
                // 13 and 14, against 10, 11, 14 and 15 in the first response.
                skill_syuutoku_res_skill_id_3 = (int)j["09"];
                skill_syuutoku_res_skill_level_3 = (int)j["10"];
                if (((IDictionary)j).Contains("13"))
                {
                    skill_syuutoku_res_skill_id_4 = (int)j["13"];
                }
                else
                {
                    skill_syuutoku_res_skill_id_4 = -1;   // 習得してないID
                }

                if (((IDictionary)j).Contains("14"))
                {
                    skill_syuutoku_res_skill_level_4 = (int)j["14"];
                }
                else
                {
                    skill_syuutoku_res_skill_level_4 = -1;   // 習得してないID
                }

                int index = GetIndexByMngId(skill_syuutoku_base_mng_id);
                MyPlayer p = player_list[index];

                int empty_id_cnt = 0;
                int[,] team_color_work = new int[4, 3];
                PlayerMasterAsset pmst = PlayerMasterManager.Instance.Get(p.player_id);
                if (6 == pmst.position)
                {
                    if (0 < skill_syuutoku_res_skill_id_1)
                    {
                        team_color_work[0, 0] = skill_syuutoku_res_skill_id_1;
                        team_color_work[0, 1] = skill_syuutoku_res_skill_level_1;
                        team_color_work[0, 2] = skill_syuutoku_res_skill_type_1;
                        ++empty_id_cnt;
                    }
                    if (0 < skill_syuutoku_res_skill_id_2)
                    {
                        team_color_work[1, 0] = skill_syuutoku_res_skill_id_2;
                        team_color_work[1, 1] = skill_syuutoku_res_skill_level_2;
                        team_color_work[1, 2] = skill_syuutoku_res_skill_type_2;
                        ++empty_id_cnt;
                    }
                    if (0 < skill_syuutoku_res_skill_id_3)
                    {
                        team_color_work[2, 0] = skill_syuutoku_res_skill_id_3;
                        team_color_work[2, 1] = skill_syuutoku_res_skill_level_3;
                        team_color_work[2, 2] = (int)TeamColorData.TEAM_COLOR_TYPE.LIMITED;
                        ++empty_id_cnt;
                    }
                    if (0 < skill_syuutoku_res_skill_id_4)
                    {
                        team_color_work[3, 0] = skill_syuutoku_res_skill_id_4;
                        team_color_work[3, 1] = skill_syuutoku_res_skill_level_4;
                        team_color_work[3, 2] = (int)TeamColorData.TEAM_COLOR_TYPE.LIMITED;
                        ++empty_id_cnt;
                    }

                    TeamColor[] new_team_color = new TeamColor[empty_id_cnt];
                    for (int array_idx = 0; array_idx < new_team_color.Length; ++array_idx)
                    {
                        for (int work_idx = 0; work_idx < (int)TeamColorElements.MAX; ++work_idx)
                        {
                            SetTeamColorArray(ref new_team_color, array_idx, (TeamColorElements)work_idx, team_color_work[array_idx, work_idx]);
                        }
                    }

                    p.team_color = new_team_color;
                }
                else
                {
                    p.skill_id_1 = skill_syuutoku_res_skill_id_1;
                    p.skill_level_1 = skill_syuutoku_res_skill_level_1;
                    p.skill_type_1 = skill_syuutoku_res_skill_type_1;

                    p.skill_id_2 = skill_syuutoku_res_skill_id_2;
                    p.skill_level_2 = skill_syuutoku_res_skill_level_2;
                    p.skill_type_2 = skill_syuutoku_res_skill_type_2;

                    p.skill_id_3 = skill_syuutoku_res_skill_id_3;
                    p.skill_level_3 = skill_syuutoku_res_skill_level_3;

                    p.skill_id_4 = skill_syuutoku_res_skill_id_4;
                    p.skill_level_4 = skill_syuutoku_res_skill_level_4;
                }

                player_list[index] = p;

                // The retry does not remove partners. Those were already removed by
                // SkillSyuutokuUpdate.
                copyToPlayers();
            }
            else
            {
                skill_syuutoku_res_new_skill = (int)j["06"];
                if (1 == skill_syuutoku_res_new_skill)
                {
                    skill_syuutoku_res_new_skill = skill_syuutoku_skill_id;

                    skill_syuutoku_res_skill_id_1 = (int)j["00"];
                    skill_syuutoku_res_skill_level_1 = (int)j["01"];
                    skill_syuutoku_res_skill_type_1 = (int)j["02"];

                    skill_syuutoku_res_skill_id_2 = (int)j["03"];
                    skill_syuutoku_res_skill_level_2 = (int)j["04"];
                    skill_syuutoku_res_skill_type_2 = (int)j["05"];

                    skill_syuutoku_res_skill_id_3 = (int)j["09"];
                    skill_syuutoku_res_skill_level_3 = (int)j["10"];
                    if (((IDictionary)j).Contains("13"))
                    {
                        skill_syuutoku_res_skill_id_4 = (int)j["13"];
                    }
                    else
                    {
                        skill_syuutoku_res_skill_id_4 = -1;   // 習得してないID
                    }

                    if (((IDictionary)j).Contains("14"))
                    {
                        skill_syuutoku_res_skill_level_4 = (int)j["14"];
                    }
                    else
                    {
                        skill_syuutoku_res_skill_level_4 = -1;   // 習得してないID
                    }

                    int index = GetIndexByMngId(skill_syuutoku_base_mng_id);
                    MyPlayer p = player_list[index];

                    int empty_id_cnt = 0;
                    int[,] team_color_work = new int[4, 3];
                    PlayerMasterAsset pmst = PlayerMasterManager.Instance.Get(p.player_id);
                    if (6 == pmst.position)
                    {
                        if (0 < skill_syuutoku_res_skill_id_1)
                        {
                            team_color_work[0, 0] = skill_syuutoku_res_skill_id_1;
                            team_color_work[0, 1] = skill_syuutoku_res_skill_level_1;
                            team_color_work[0, 2] = skill_syuutoku_res_skill_type_1;
                            ++empty_id_cnt;
                        }
                        if (0 < skill_syuutoku_res_skill_id_2)
                        {
                            team_color_work[1, 0] = skill_syuutoku_res_skill_id_2;
                            team_color_work[1, 1] = skill_syuutoku_res_skill_level_2;
                            team_color_work[1, 2] = skill_syuutoku_res_skill_type_2;
                            ++empty_id_cnt;
                        }
                        if (0 < skill_syuutoku_res_skill_id_3)
                        {
                            team_color_work[2, 0] = skill_syuutoku_res_skill_id_3;
                            team_color_work[2, 1] = skill_syuutoku_res_skill_level_3;
                            team_color_work[2, 2] = (int)TeamColorData.TEAM_COLOR_TYPE.LIMITED;
                            ++empty_id_cnt;
                        }
                        if (0 < skill_syuutoku_res_skill_id_4)
                        {
                            team_color_work[3, 0] = skill_syuutoku_res_skill_id_4;
                            team_color_work[3, 1] = skill_syuutoku_res_skill_level_4;
                            team_color_work[3, 2] = (int)TeamColorData.TEAM_COLOR_TYPE.LIMITED;
                            ++empty_id_cnt;
                        }

                        TeamColor[] new_team_color = new TeamColor[empty_id_cnt];
                        for (int array_idx = 0; array_idx < new_team_color.Length; ++array_idx)
                        {
                            for (int work_idx = 0; work_idx < (int)TeamColorElements.MAX; ++work_idx)
                            {
                                SetTeamColorArray(ref new_team_color, array_idx, (TeamColorElements)work_idx, team_color_work[array_idx, work_idx]);
                            }
                        }

                        p.team_color = new_team_color;
                    }
                    else
                    {
                        p.skill_id_1 = skill_syuutoku_res_skill_id_1;
                        p.skill_level_1 = skill_syuutoku_res_skill_level_1;
                        p.skill_type_1 = skill_syuutoku_res_skill_type_1;

                        p.skill_id_2 = skill_syuutoku_res_skill_id_2;
                        p.skill_level_2 = skill_syuutoku_res_skill_level_2;
                        p.skill_type_2 = skill_syuutoku_res_skill_type_2;

                        p.skill_id_3 = skill_syuutoku_res_skill_id_3;
                        p.skill_level_3 = skill_syuutoku_res_skill_level_3;

                        p.skill_id_4 = skill_syuutoku_res_skill_id_4;
                        p.skill_level_4 = skill_syuutoku_res_skill_level_4;
                    }

                    player_list[index] = p;

                    copyToPlayers();
                }
            }
        }
    }

    // 成功確率計算
    public float GetSkillSyuutokuSuccessRate( long[] partner_mng_id)
    {
        // Adds one rate per partner and clamps the sum to 0–100. Every lookup uses rarity-1, so
        // each partner's rarity must be at least 1 and within the table lengths.
        float rate = 0;

        foreach (long mng_id in partner_mng_id)
        {
            PlayerMasterAsset partner_pmst = GetPlayerMasterByMngId(mng_id);

            int rarity = partner_pmst.rarity;
            int player_id = partner_pmst.player_id;

            // Coach partners add a fixed rate per rarity. With the built-in table, a rarity-3
            // coach adds 10.
            if (PlayerMasterManager.Instance.IsSkillInheritanceCoach(player_id))
            {
                // コーチは成功率がレアリティごとに固定
                rate += skill_syuutoku_initial_rate_coach_partner[rarity - 1];

            }
            else if (PlayerMasterManager.Instance.IsMisanga(player_id))
            {
                // ミサンガは成功率100％
                rate += skill_syuutoku_initial_rate_misanga_partner[rarity - 1];
            }
            else
            {
                // プレイヤーはレベル×レアリティごとの定数で成功率決まる
                int index = GetIndexByMngId(mng_id);

                // Ordinary partners must be on the team, because their level is read through
                // GetIndexByMngId.
                int level = player_list[index].level;
                {
                    // Initial rate plus level times the rarity factor, capped at the max rate.
                    // With the built-in tables, a rarity-3 partner at level 20 gives 50 + 20×0.84
                    // = 66.8, under the cap of 75; two such partners give 133.6, and the final
                    // clamp cuts that to 100.
                    float additional_rate = Mathf.Clamp(skill_syuutoku_initial_rate_player_partner[rarity - 1] + level * skill_syuutoku_rarity_rate_player_partner[rarity - 1]
                                                        , 0.0f, (float)skill_syuutoku_max_rate_player_partner[rarity - 1]);
                    rate += additional_rate;
                }
            }
        }

        return Mathf.Clamp(rate, 0.0f, 100.0f);
    }

    public bool IsSkillSyuutokuSucceeded()
    {
        // After a success, new_skill holds the requested skill id; after a failure it is 0. Any
        // positive value therefore counts as success.
        return 0 < Skill_syuutoku_res_new_skill;
    }

    // スキル消去の取得
    public bool Is_finish_skill_delete
    {
        get { return is_finish_skill_delete; }
    }

    public int Skill_delete_res_error
    {
        get { return skill_delete_res_error; }
    }

    // スキル消去を実行
    public void StartSkillDelete(long player_mng_id, int skill_index)
    {
        is_finish_skill_delete = false;

        // LdbGame.UpdateRandomCode runs before the request is started.
        LDBManager.Instance.GetTable<LdbGame>().UpdateRandomCode();

        StartCoroutine(_skill_delete(player_mng_id, skill_index));
    }

    private IEnumerator _skill_delete(long player_mng_id, int skill_index)
    {
        // Recorded so that SkillDeleteUpdate knows which player and which slot the response
        // applies to.
        skill_delete_mng_id = player_mng_id;
        skill_delete_skill_index = skill_index;

        NwCmdSkillsuccessionDelete nc = NetworkManager.Instance.GetCmd<NwCmdSkillsuccessionDelete>();
        nc.ExecCmd(player_mng_id, skill_index);

        while (false == nc.IsFinished()) { yield return null; }

        if (nc.IsError())
        {

        }

        yield return null;

        is_finish_skill_delete = true;

        if (null != onSkillDeleteFinish) { onSkillDeleteFinish(); onSkillDeleteFinish = null; }
    }

    public void SkillDeleteUpdate(JsonData j)
    {
        // Acts only on error code 0. The player is searched in the team, then the lounge, then the
        // staff room, and the edited copy is written back to the list it came from.
        skill_delete_res_error = (int)j["00"];

        // スキル削除が成功したか
        if (0 == skill_delete_res_error)
        {
            bool player_is_lounge = false;
            bool player_is_staff = false;
            MyPlayer p = new MyPlayer();
            int index = GetIndexByMngId(skill_delete_mng_id);
            // アプリ内
            if (0 <= index)
            {
                p = player_list[index];
            }
            // 休養室にいる
            else
            {
                index = GetLoungeIndexByMngId(skill_delete_mng_id);
                if (0 <= index)
                {
                    p = lounge_player_list[index];
                    player_is_lounge = true;
                }
                // スタッフルームにいる
                else
                {
                    index = GetStaffroomIndexByMngId(skill_delete_mng_id);
                    if (0 <= index)
                    {
                        p = staffroom_player_list[index];
                        player_is_staff = true;
                    }
                }
            }

            // GK判定
            PlayerMasterAsset pmst = GetPlayerMasterByMngId(skill_delete_mng_id);
            // For a master at position 6, skill_delete_skill_index counts team_color entries from
            // 1. Entries after it move down one place and the array shrinks by one. With three
            // entries and index 2, entry 3 moves to position 2 and the result holds the old
            // entries 1 and 3.
            if (6 == pmst.position)
            {
                if (0 < p.team_color.Length)
                {
                    for (int team_color_idx = 0; team_color_idx < p.team_color.Length; ++team_color_idx)
                    {
                        if (team_color_idx + 1 > skill_delete_skill_index
                            && 0 <= team_color_idx - 1)
                        {
                            p.team_color[team_color_idx - 1].id    = p.team_color[team_color_idx].id;
                            p.team_color[team_color_idx - 1].level = p.team_color[team_color_idx].level;
                            p.team_color[team_color_idx - 1].type  = p.team_color[team_color_idx].type;
                        }
                    }
                    TeamColor[] new_team_color = new TeamColor[p.team_color.Length - 1];
                    for (int array_idx = 0; array_idx < new_team_color.Length; ++array_idx)
                    {
                        new_team_color[array_idx].id    = p.team_color[array_idx].id;
                        new_team_color[array_idx].level = p.team_color[array_idx].level;
                        new_team_color[array_idx].type  = p.team_color[array_idx].type;
                    }
                    p.team_color = new_team_color;
                }
            }
            else
            {
                // For other positions, later slots move up. Deleting slot 1 moves slots 2 and 3
                // into 1 and 2, and the last slot is cleared to id -1 and level 1. Slot 4 is
                // cleared on its own without a shift.
                if (1 == skill_delete_skill_index)
                {
                    p.skill_id_1 = p.skill_id_2;
                    p.skill_level_1 = p.skill_level_2;

                    p.skill_id_2 = p.skill_id_3;
                    p.skill_level_2 = p.skill_level_3;

                    p.skill_id_3 = -1;
                    p.skill_level_3 = 1;
                }
                else if (2 == skill_delete_skill_index)
                {
                    p.skill_id_2 = p.skill_id_3;
                    p.skill_level_2 = p.skill_level_3;

                    p.skill_id_3 = -1;
                    p.skill_level_3 = 1;
                }
                else if(3 == skill_delete_skill_index)
                {
                    p.skill_id_3 = -1;
                    p.skill_level_3 = 1;
                }
                else if (4 == skill_delete_skill_index)
                {
                    p.skill_id_4 = -1;
                    p.skill_level_4 = 1;
                }
            }

            // Only the team branch refreshes Players, since the other lists have no array mirror.
            if (player_is_staff)
            {
                staffroom_player_list[index] = p;
            }
            else if (player_is_lounge)
            {
                lounge_player_list[index] = p;
            }
            else
            {
                player_list[index] = p;
                copyToPlayers();
            }
        }
    }


    // 合宿結果削除の取得
    public bool Is_finish_study_result_delete
    {
        get { return is_finish_study_result_delete; }
    }

    public bool Is_reload_myteam_list
    {
        get { return is_reload_myteam_list; }
    }
    public bool Is_update_lounge_list
    {
        get { return is_update_lounge_list; }
    }
    public bool Is_update_staffroom_list
    {
        get { return is_update_staffroom_list; }
    }
    public bool Is_move_lounge_player
    {
        get { return is_move_lounge_player; }
    }

    public int Study_result_delete_res_error
    {
        get { return study_result_delete_res_error; }
    }

    // 合宿結果削除を実行
    public void StartStudyResultDelete(long player_mng_id, int result_index)
    {
        // LdbGame.UpdateRandomCode is called before the finish flag is cleared and the request
        // starts.
        LDBManager.Instance.GetTable<LdbGame>().UpdateRandomCode();

        is_finish_study_result_delete = false;
        StartCoroutine(_study_result_delete(player_mng_id, result_index));
    }

    private IEnumerator _study_result_delete(long player_mng_id, int result_index)
    {
        // Recorded for StudyResultDeleteUpdate, which edits the same player after the response
        // arrives.
        study_result_delete_mng_id = player_mng_id;
        study_result_delete_result_index = result_index;

        NwCmdStudyAbroadDataDelete nc = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadDataDelete>();
        nc.ExecCmd(player_mng_id, result_index);

        while (false == nc.IsFinished()) { yield return null; }

        if (nc.IsError())
        {

        }

        yield return null;

        is_finish_study_result_delete = true;

        if (null != onStudyResultDeleteFinish) { onStudyResultDeleteFinish(); onStudyResultDeleteFinish = null; }
    }

    public void StudyResultDeleteUpdate(JsonData j)
    {
        // Acts only on error code 0. The player is found with the same team, lounge and staff-room
        // search as SkillDeleteUpdate and is written back to the same list.
        study_result_delete_res_error = (int)j["00"];

        // 合宿結果削除が成功したか
        if (0 == study_result_delete_res_error)
        {
            bool player_is_lounge = false;
            bool player_is_staff = false;
            MyPlayer p = new MyPlayer();
            int index = GetIndexByMngId(study_result_delete_mng_id);
            // アプリ内
            if (0 <= index)
            {
                p = player_list[index];
            }
            // 休養室にいる
            else
            {
                index = GetLoungeIndexByMngId(study_result_delete_mng_id);
                if (0 <= index)
                {
                    p = lounge_player_list[index];
                    player_is_lounge = true;
                }
                // スタッフルームにいる
                else
                {
                    index = GetStaffroomIndexByMngId(study_result_delete_mng_id);
                    if (0 <= index)
                    {
                        p = staffroom_player_list[index];
                        player_is_staff = true;
                    }
                }
            }

            // The result array has one entry fewer than before. Deleting index 0 of two entries
            // keeps the old entry 1, and deleting the only entry leaves an empty array.
            LdbStudyAbroad.StudiedParam[] new_studied_param = new LdbStudyAbroad.StudiedParam[p.studied_param.Length - 1];
            // 1個削除だよね
            if (0 == study_result_delete_result_index)
            {
                // In both cases studied_count drops by one and is_studying is reset to 0.
                if (0 < new_studied_param.Length)
                {
                    new_studied_param[0] = p.studied_param[1];
                    p.studied_count -= 1;
                    p.is_studying = 0;
                }
                else
                {
                    // 1個しかなかったら削除後は空になる
                    p.studied_count -= 1;
                    p.is_studying = 0;
                }
            }
            else if (1 == study_result_delete_result_index)
            {
                // 1番目しかあり得ない。
                new_studied_param[0] = p.studied_param[0];
                p.studied_count -= 1;
                p.is_studying = 0;
            }
            // When the index is neither 0 nor 1, the shorter array replaces the old one with all
            // entries at their defaults, and studied_count is not changed.
            p.studied_param = new_studied_param;

            if (player_is_staff)
            {
                staffroom_player_list[index] = p;
            }
            else if (player_is_lounge)
            {
                lounge_player_list[index] = p;
            }
            else
            {
                player_list[index] = p;
                copyToPlayers();
            }
        }
    }

    /// <summary>
    /// Sends the team-type list command. onReloadMyTeamListFinish fires one frame after the command
    /// finishes.
    /// </summary>
    public void ReloadMyTeamList()
    {
        is_reload_myteam_list = false;
        StartCoroutine(_start_reload_myteam_list());
    }
    private IEnumerator _start_reload_myteam_list()
    {
        NwCmdMyTeamList myteam = NetworkManager.Instance.GetCmd<NwCmdMyTeamList>();
        myteam.ExecCmd(NwCmdMyTeamList.TYPE.TEAM);

        while (false == myteam.IsFinished()) { yield return null; }

        if (myteam.IsError())
        {

        }

        yield return null;

        is_reload_myteam_list = true;

        if (null != onReloadMyTeamListFinish) { onReloadMyTeamListFinish(); onReloadMyTeamListFinish = null; }
    }

    /// <summary>
    /// Same pattern with the lounge type. Completion is signalled only through
    /// is_update_lounge_list, without a callback.
    /// </summary>
    public void UpdateLoungeList()
    {
        is_update_lounge_list = false;
        StartCoroutine(_start_update_lounge_list());
    }
    private IEnumerator _start_update_lounge_list()
    {
        NwCmdMyTeamList nwcmd = NetworkManager.Instance.GetCmd<NwCmdMyTeamList>();
        nwcmd.ExecCmd(NwCmdMyTeamList.TYPE.LOUNGE);

        while (false == nwcmd.IsFinished()) { yield return null; }

        if (nwcmd.IsError())
        {

        }

        yield return null;

        is_update_lounge_list = true;
    }

    public void UpdateStaffroomList()
    {
        is_update_staffroom_list = false;
        StartCoroutine(_start_update_staffroom_list());
    }
    private IEnumerator _start_update_staffroom_list()
    {
        NwCmdMyTeamList nwcmd = NetworkManager.Instance.GetCmd<NwCmdMyTeamList>();
        nwcmd.ExecCmd(NwCmdMyTeamList.TYPE.STAFF_ROOM);

        while (false == nwcmd.IsFinished()) { yield return null; }

        if (nwcmd.IsError())
        {

        }

        yield return null;

        is_update_staffroom_list = true;
    }

    /// <summary>
    /// Sets the result to -1 before starting. The coroutine then changes the local lists only if
    /// the result has become 0 by the time the command finishes.
    /// </summary>
    public void UpdateLoungeMove(long[] _players, NwCmdLoungeMove.MOVE_TO move_to, NwCmdLoungeMove.MOVE_FROM move_from, bool is_bulk = false)
    {
        is_move_lounge_player = false;
        lounge_move_result = -1;
        StartCoroutine(_start_update_lounge_move(_players, move_to, move_from, is_bulk));
    }

    private IEnumerator _start_update_lounge_move(long[] _players, NwCmdLoungeMove.MOVE_TO move_to, NwCmdLoungeMove.MOVE_FROM move_from, bool is_bulk = false)
    {
        // An empty id array sends nothing and sets -2.
        if (0 < _players.Length)
        {
            NwCmdLoungeMove nwcmd = NetworkManager.Instance.GetCmd<NwCmdLoungeMove>();
            nwcmd.ExecCmd(_players, move_to, is_bulk);

            while (false == nwcmd.IsFinished()) { yield return null; }

            if (nwcmd.IsError())
            {
                lounge_move_result = -1;
            }
        }
        else
        {
            // -2 marks an empty request, distinct from the -1 used for a command error.
            lounge_move_result = -2;
        }

        yield return null;

        // The 0 checked here is whatever was stored into lounge_move_result while the command ran,
        // for example by UpdateLoungeMove(JsonData).
        if(0 == lounge_move_result)
        {
            // サーバー側で問題なく移動が終了したらクライアントのリストから削除
            MyPlayer p;
            foreach(long mng_id in _players)
            {
                // A player moved from the team is only removed from player_list and is not added
                // to the lounge or staff-room list here. Players moved from the lounge or staff
                // room are appended to player_list only when the target is TEAM.
                if(NwCmdLoungeMove.MOVE_FROM.TEAM == move_from)
                {
                    p = player_list.Find(item => item.player_mng_id == mng_id);
                    if (0L < p.player_mng_id)
                    {
                        player_list.Remove(p);
                    }
                }
                else if (NwCmdLoungeMove.MOVE_FROM.LOUNGE == move_from)
                {
                    p = lounge_player_list.Find(item => item.player_mng_id == mng_id);
                    if(0L < p.player_mng_id)
                    {
                        lounge_player_list.Remove(p);
                        if(NwCmdLoungeMove.MOVE_TO.TEAM == move_to)
                        {
                            player_list.Add(p);
                        }
                    }
                }
                else if (NwCmdLoungeMove.MOVE_FROM.STAFF_ROOM == move_from)
                {
                    p = staffroom_player_list.Find(item => item.player_mng_id == mng_id);
                    if (0L < p.player_mng_id)
                    {
                        staffroom_player_list.Remove(p);
                        if (NwCmdLoungeMove.MOVE_TO.TEAM == move_to)
                        {
                            player_list.Add(p);
                        }
                    }
                }
            }

            // Refreshes Players after every move, because player_list may have gained or lost
            // entries.
            copyToPlayers();
        }

        is_move_lounge_player = true;
    }

    /// <summary>
    /// Same setup as UpdateLoungeMove, but the server picks the players. Local changes happen in
    /// UpdateLoungeBulkMove(JsonData).
    /// </summary>
    public void UpdateLoungeBulkMove(NwCmdLoungeMove.MOVE_FROM move_from, NwCmdLoungeMove.MOVE_TO move_to)
    {
        is_move_lounge_player = false;
        lounge_move_result = -1;
        StartCoroutine(_start_update_lounge_bulk_move(move_from, move_to));
    }

    private IEnumerator _start_update_lounge_bulk_move(NwCmdLoungeMove.MOVE_FROM move_from, NwCmdLoungeMove.MOVE_TO move_to)
    {
        // Stored for the response handler, which reads these fields instead of getting the
        // direction as arguments.
        bulk_move_from = move_from;
        bulk_move_to = move_to;

        NwCmdLoungeBulkMove nwcmd = NetworkManager.Instance.GetCmd<NwCmdLoungeBulkMove>();
        nwcmd.ExecCmd(move_from, move_to);

        while (false == nwcmd.IsFinished()) { yield return null; }

        if (nwcmd.IsError())
        {
            lounge_move_result = -1;
        }

        // Unlike the single move, no local list change happens here, and the flag is raised
        // without the extra frame.
        is_move_lounge_player = true;
    }

    /// <summary>
    /// Stores the result and the limit update through UpdateLoungeMove. When the result is 0 and
    /// key 02 exists, the listed ids are moved between the local lists according to bulk_move_from
    /// and bulk_move_to. A non-object response sets -1.
    /// </summary>
    public void UpdateLoungeBulkMove(JsonData j)
    {
        if (j.IsObject)
        {
            UpdateLoungeMove(j);
            if (lounge_move_result == 0
                && ((IDictionary)j).Contains("02"))
            {
                int count = j["02"].Count;
                long[] ids = new long[count];
                for(int idx = 0; idx < ids.Length; ++idx)
                {
                    string idx_str = String.Format("{0:D2}", idx);
                    // Each id is read as text and parsed to long, so the value is not limited to
                    // the int range.
                    ids[idx] = long.Parse(j["02"][idx_str].ToString());
                }

                // サーバー側で問題なく移動が終了したらクライアントのリストから削除
                MyPlayer p;
                foreach (long mng_id in ids)
                {
                    // The same rules as the single move apply: players leaving the team are only
                    // removed, and players from the lounge or staff room rejoin player_list only
                    // for a TEAM target.
                    if (NwCmdLoungeMove.MOVE_FROM.TEAM == bulk_move_from)
                    {
                        p = player_list.Find(item => item.player_mng_id == mng_id);
                        if (0L < p.player_mng_id)
                        {
                            player_list.Remove(p);
                        }
                    }
                    else if (NwCmdLoungeMove.MOVE_FROM.LOUNGE == bulk_move_from)
                    {
                        p = lounge_player_list.Find(item => item.player_mng_id == mng_id);
                        if (0L < p.player_mng_id)
                        {
                            lounge_player_list.Remove(p);
                            if (NwCmdLoungeMove.MOVE_TO.TEAM == bulk_move_to)
                            {
                                player_list.Add(p);
                            }
                        }
                    }
                    else if (NwCmdLoungeMove.MOVE_FROM.STAFF_ROOM == bulk_move_from)
                    {
                        p = staffroom_player_list.Find(item => item.player_mng_id == mng_id);
                        if (0L < p.player_mng_id)
                        {
                            staffroom_player_list.Remove(p);
                            if (NwCmdLoungeMove.MOVE_TO.TEAM == bulk_move_to)
                            {
                                player_list.Add(p);
                            }
                        }
                    }
                }

                copyToPlayers();
            }
        }
        else
        {
            lounge_move_result = -1;
        }
    }

    /// <summary>
    /// Appends one study result to a team player by copying into an array one element longer,
    /// raises studied_count and resets is_studying. The player must be on the team.
    /// </summary>
    public void StudyAbroadUpdate(long player_mng_id, LdbStudyAbroad.StudiedParam param)
    {
        int index = GetIndexByMngId(player_mng_id);
        MyPlayer p = player_list[index];

        LdbStudyAbroad.StudiedParam[] updateParam = new LdbStudyAbroad.StudiedParam[p.studied_param.Length + 1];
        for (int i = 0; i < p.studied_param.Length; i++)
        {
            updateParam[i] = p.studied_param[i];
        }
        updateParam[p.studied_param.Length] = param;

        p.studied_param = updateParam;
        p.studied_count = p.studied_count + 1;
        p.is_studying = 0;
        player_list[index] = p;

        copyToPlayers();
    }

    /// <summary>
    /// Sets is_studying to flg on a team player. The player must be on the team.
    /// </summary>
    public void SetIsStudyAbroad(long player_mng_id, int flg)
    {
        int index = GetIndexByMngId(player_mng_id);
        MyPlayer p = player_list[index];

        p.is_studying = flg;

        player_list[index] = p;

        copyToPlayers();
    }

    /// <summary>
    /// Appends players in the given order without checking for duplicates, then refreshes Players.
    /// </summary>
    public void AddGachaPlayers(MyPlayer[] add_players)
    {
        foreach(MyPlayer add_player in add_players)
        {
            player_list.Add(add_player);
        }

        copyToPlayers();
    }

    /// <summary>
    /// Updates the local flag first, in the team, the lounge or the staff room, and only then sends
    /// the request.
    /// </summary>
    public void SetLockFlag(long player_mng_id, bool flag)
    {
        int index = GetIndexByMngId(player_mng_id);
        // アプリ内
        if (0 <= index)
        {
            MyPlayer p = player_list[index];
            p.is_locked = flag;
            player_list[index] = p;

            copyToPlayers();
        }
        // 休養室にいる
        else
        {
            index = GetLoungeIndexByMngId(player_mng_id);
            if (0 <= index)
            {
                MyPlayer p = lounge_player_list[index];
                p.is_locked = flag;
                lounge_player_list[index] = p;
            }
            else
            {
                // 合宿にいる
                index = GetStaffroomIndexByMngId(player_mng_id);
                if (0 <= index)
                {
                    MyPlayer p = staffroom_player_list[index];
                    p.is_locked = flag;
                    staffroom_player_list[index] = p;
                }
            }
        }

        // index is -1 only when no list held the player. In that case no request is sent and the
        // callback is invoked at once.
        if (-1 < index)
        {
            StartCoroutine(_set_lock_flag(player_mng_id, flag));
        }
        else
        {
            if (null != onSetLockFinish)
            {
                onSetLockFinish();
            }
        }
    }

    private IEnumerator _set_lock_flag(long player_mng_id, bool flag)
    {
        NwCmdPlayerLock nc = NetworkManager.Instance.GetCmd<NwCmdPlayerLock>();

        // The server receives 1 for locked and 0 for unlocked.
        int i_flag = 0;

        if (flag)
        {
            i_flag = 1;
        }

        nc.ExecCmd(player_mng_id, i_flag);

        while (false == nc.IsFinished()) { yield return null; }

        yield return null;

        if (null != onSetLockFinish)
        {
            onSetLockFinish();
        }
    }

    /// <summary>
    /// Zeroes every column of the material filter in place.
    /// </summary>
    public void ResetPlayerSelectSettingIkuseiMaterial()
    {
        for (int i = 0; i < player_selection_ikusei_material_settings.Length; i++)
        {
            player_selection_ikusei_material_settings[i] = 0;
        }
    }

    /// <summary>
    /// Replaces any pending callback with the new one. ResponseAwakeInfo parses the answer and the
    /// callback fires when the command finishes.
    /// </summary>
    public void GetAwakeInfo(System.Action _on_finished)
    {
        on_awake_info_finished = _on_finished;
        StartCoroutine(get_awake_info());
    }

    private IEnumerator get_awake_info()
    {
        NwCmdAwakeInfo nc = NetworkManager.Instance.GetCmd<NwCmdAwakeInfo>();
        nc.ExecCmd();

        while (false == nc.IsFinished()) { yield return null; }
        
        if(null != on_awake_info_finished)
        {
            on_awake_info_finished();
            on_awake_info_finished = null;
        }
    }

    /// <summary>
    /// Rebuilds awakeInfo from key 00, reading entries "00", "01" and so on. An entry whose master
    /// id is -1 ends the list, and any exception while parsing leaves an empty list. A non-object
    /// response keeps the previous list, which may be null.
    /// </summary>
    public void ResponseAwakeInfo(JsonData json)
    {
        if (json.IsObject)
        {
            try
            {
                awakeInfo = new List<AwakeInfo>();
                for (int i = 0; i < json["00"].Count; i++)
                {
                    string key = string.Format("{0:D2}", i);

                    AwakeInfo tmp = new AwakeInfo();
                    tmp.player_master_id = (int)json["00"][key]["00"]; //AWAKE_END_PLAYER_ID
                    if (-1 == tmp.player_master_id) { break; }
                    tmp.awake_start_date = DateTime.Parse(json["00"][key]["01"].ToString());//AWAKE_START
                    awakeInfo.Add(tmp);
                }
            }
            catch(Exception)
            {
                awakeInfo = new List<AwakeInfo>();
            }
        }
    }


    /// <summary>
    /// Creates a zeroed array for each saved kind, then applies the stored string, which has the
    /// form "KEY=v/v/...,KEY=..."; for example "TYPE=0/1/0" sets the TYPE columns to 0, 1 and 0. It
    /// then clears values that the current event state or club table does not allow.
    /// </summary>
    private void LoadPLayerSelectionSettings()
    {
        player_selection_settings2 = new Dictionary<string, int[]>();

        // 空で生成
        for (int i = 0; i <= (int)E_PLAYER_SELECTION_KIND._SAVE_MAX; i++)
        {
            // Indexes 0 to 6 cover KIND_KEY entry by entry, with the column counts from
            // player_selection_data_count.
            player_selection_settings2.Add(KIND_KEY[i], new int[player_selection_data_count[i]]);
        }

        LdbKeyValue table = LDBManager.Instance.GetTable<LdbKeyValue>();
        string val = table.SelectValue(PFILTER_KEY);
        // With no stored value the zeroed defaults remain.
        if (val == table.NO_VALUE) { return; }

        // カンマ"," で分離
        string[] keySepSplit = val.Split(',');
        foreach (string keySepSplitStr in keySepSplit)
        {
            // イコール"=" で分離
            string[] eqSplit = keySepSplitStr.Split('=');
            // Keys that are not in the dictionary are skipped. A stored value with fewer parts
            // than columns leaves the remaining columns at 0.
            if (!player_selection_settings2.ContainsKey(eqSplit[0]))
            {
                // ないキーだったら無視
                continue;
            }

            string[] valSlashSplit = eqSplit[1].Split('/');
            int[] col = new int[player_selection_settings2[eqSplit[0]].Length];

            for (int i = 0; i < valSlashSplit.Length; i++)
            {
                col[i] = int.Parse(valSlashSplit[i]);
            }

            player_selection_settings2[eqSplit[0]] = col;
        }

        // When the Daihyo event is not active or is already finished, column 3 of both condition
        // filters is set to 0.
        LdbEvent ldbEvent = LDBManager.Instance.GetTable<LdbEvent>();
        if (!ldbEvent.IsActiveEvent(LdbEvent.Event_Type.Daihyo) || ldbEvent.IsEventFinished(LdbEvent.Event_Type.Daihyo))
        {
            // 該当イベントがない場合はCLUB, TITLE初期化
            // index 3はTITLE, index 1はCLUB
            player_selection_settings2["CONDITION_1"][3] = 0;
            player_selection_settings2["CONDITION_2"][3] = 0;
        }

        // A positive club id in column 1 that is not a key of SkillData.clubTable is reset to 0,
        // and the same check follows for CONDITION_2.
        if(0 < player_selection_settings2["CONDITION_1"][1]
            && !SkillData.clubTable.ContainsKey(player_selection_settings2["CONDITION_1"][1]))
        {
            player_selection_settings2["CONDITION_1"][1] = 0;
        }

        if (0 < player_selection_settings2["CONDITION_2"][1]
            && !SkillData.clubTable.ContainsKey(player_selection_settings2["CONDITION_2"][1]))
        {
            player_selection_settings2["CONDITION_2"][1] = 0;
        }
    }

    /// <summary>
    /// Builds the same format that LoadPLayerSelectionSettings reads: values joined by "/" and
    /// kinds joined by "," with no trailing comma. For example, TYPE columns 0, 1 and 0 become
    /// "TYPE=0/1/0". IKUSEI_MATERIAL is never saved.
    /// </summary>
    public void SavePLayerSelectionSettings()
    {
        String val = String.Empty;
        for (int index = 0; index <= (int)E_PLAYER_SELECTION_KIND._SAVE_MAX; index++)
        {
            int[] col = player_selection_settings2[KIND_KEY[index]];

            val += KIND_KEY[index] + "=";

            for (int i = 0; i < col.Length; i++)
            {
                val += col[i];

                if (i < (col.Length - 1))
                {
                    val += "/";
                }
            }

            if (index < (int)E_PLAYER_SELECTION_KIND._SAVE_MAX)
            {
                val += ",";
            }
        }

        LdbKeyValue table = LDBManager.Instance.GetTable<LdbKeyValue>();
        table.ReplaceKeyValue(PFILTER_KEY, val);
    }

    /// <summary>
    /// Returns an empty array for NONE or for MAX and above. Otherwise it returns a copy of
    /// player_selection_data_count[kind] columns, so editing the result does not change the stored
    /// setting.
    /// </summary>
    public int[] GetPLayerSelectionSettings(E_PLAYER_SELECTION_KIND _kind)
    {
        if (_kind <= E_PLAYER_SELECTION_KIND.NONE || E_PLAYER_SELECTION_KIND.MAX <= _kind) { return new int[0]; }

        int[] col = new int[player_selection_data_count[(int)_kind]];
        if (_kind == E_PLAYER_SELECTION_KIND.IKUSEI_MATERIAL)
        {
            Array.Copy(player_selection_ikusei_material_settings, 0, col, 0, player_selection_data_count[(int)_kind]);
        }
        else
        {
            Array.Copy(player_selection_settings2[KIND_KEY[(int)_kind]], 0, col, 0, player_selection_data_count[(int)_kind]);
        }

        return col;
    }

    /// <summary>
    /// Stores the given array itself, not a copy, so later edits through the caller's reference
    /// change the stored setting. Out-of-range kinds are ignored.
    /// </summary>
    public void SetPLayerSelectionSettings(E_PLAYER_SELECTION_KIND _kind, int[] _status)
    {
        if (_kind <= E_PLAYER_SELECTION_KIND.NONE || E_PLAYER_SELECTION_KIND.MAX <= _kind) { return; }

        if (_kind == E_PLAYER_SELECTION_KIND.IKUSEI_MATERIAL)
        {
            player_selection_ikusei_material_settings = _status;
        }
        else
        {
            player_selection_settings2[KIND_KEY[(int)_kind]] = _status;
        }
    }

    /// <summary>
    /// Returns false as soon as any checked kind has a non-zero column. The flags skip the GENRE_1
    /// and GENRE_2 sort settings or the material filter. For example, TYPE set to 0/1/0 makes it
    /// false.
    /// </summary>
    public bool IsDefaultSettingPlayerSelection(bool without_order_setting, bool without_ikusei_setting)
    {
        for (int i = 0; i < (int)E_PLAYER_SELECTION_KIND.MAX; i++)
        {
            if (true == without_order_setting)
            {
                if ((int)E_PLAYER_SELECTION_KIND.GENRE_1 == i || (int)E_PLAYER_SELECTION_KIND.GENRE_2 == i)
                {
                    continue;
                }
            }
            if (true == without_ikusei_setting)
            {
                if ((int)E_PLAYER_SELECTION_KIND.IKUSEI_MATERIAL == i)
                {
                    continue;
                }
            }

            int[] settings = GetPLayerSelectionSettings((E_PLAYER_SELECTION_KIND)i);

            foreach (int setting in settings)
            {
                if (setting != 0)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Selects which field SetTeamColorArray writes. MAX is the field count (3), used as the width
    /// of the work tables in the skill updates.
    /// </summary>
    public enum TeamColorElements
    {
        ID = 0,
        LEVEL,
        TYPE,
        MAX
    }

    /// <summary>
    /// One team-colour slot. type values other than 0 come from TeamColorData.TEAM_COLOR_TYPE, and
    /// 3 is the value the awakening and skill code leave untouched.
    /// </summary>
    public struct TeamColor
    {
        public int id;
        public int level;
        public int type;

        // type の値 (TeamColorData.TEAM_COLOR_TYPE の外: 相手選手などで種類を持たない完成したカラー)
        public static class ColorType
        {
            /// <summary>
            /// Equals 0, the type MakeMyPlayerFromPlayerMaster gives to all three entries.
            /// </summary>
            public const int COMPLETE = 0;
        }
    }

    /// <summary>
    /// Returns the entry at index, or an all-zero entry when index is past the end. The array must
    /// not be null.
    /// </summary>
    public static TeamColor GetTeamColorArray(TeamColor[] team_color, int index)
    {
        TeamColor work;
        work.id = 0;
        work.level = 0;
        work.type = 0;

        if (index < team_color.Length)
        {
            return team_color[index];
        }
        return work;
    }

    /// <summary>
    /// Writes one field when index is inside the array and does nothing otherwise. Callers here
    /// ignore the returned value.
    /// </summary>
    public static bool SetTeamColorArray(ref TeamColor[] team_color, int index, TeamColorElements type, int value)
    {
        if (index < team_color.Length)
        {
            switch (type)
            {
                case TeamColorElements.ID:    team_color[index].id    = value; break;
                case TeamColorElements.LEVEL: team_color[index].level = value; break;
                case TeamColorElements.TYPE:  team_color[index].type  = value; break;
                default:
                    return false;

            }
        }
        return false;
    }

    /// <summary>
    /// Builds a level-1 MyPlayer from master data for display. It does not join any list.
    /// </summary>
    public MyPlayer MakeMyPlayerFromPlayerMaster(int player_master_id)
    {
        MyPlayer my_player = new MyPlayer();

        PlayerMasterAsset inst = PlayerMasterManager.Instance.Get(player_master_id);

        // The mng id is -1, so this player matches none of the lookups by mng id.
        my_player.player_mng_id = -1;
        my_player.player_id = inst.player_id;
        my_player.level = 1;
        my_player.exp = 0;
        my_player.required_exp = 0;

        my_player.current.shoot = inst.p1_shoot;
        my_player.current.dribble = inst.p1_dribble;
        my_player.current.pass = inst.p1_pass;
        my_player.current.tackle = inst.p1_tackle;
        my_player.current.passcut = inst.p1_passcut;
        my_player.current.saving = inst.p1_saving;
        my_player.current.highball = inst.p1_highball;
        my_player.current.pksave = inst.p1_pksave;
        my_player.current.feed = inst.p1_feed;
        my_player.current.response = inst.p1_response;
        my_player.current.stamina = inst.p1_stamina;
        my_player.current.power = inst.p1_power;
        my_player.current.speed = inst.p1_speed;
        my_player.current.offense = inst.p1_offense;
        my_player.current.defence = inst.p1_defence;

        my_player.bonus.shoot = inst.shoot_bonus;
        my_player.bonus.dribble = inst.dribble_bonus;
        my_player.bonus.pass = inst.pass_bonus;
        my_player.bonus.tackle = inst.tackle_bonus;
        my_player.bonus.passcut = inst.passcut_bonus;
        my_player.bonus.saving = inst.saving_bonus;
        my_player.bonus.highball = inst.highball_bonus;
        my_player.bonus.pksave = inst.pksave_bonus;
        my_player.bonus.feed = inst.feed_bonus;
        my_player.bonus.response = inst.response_bonus;
        my_player.bonus.stamina = inst.stamina_bonus;
        my_player.bonus.power = inst.power_bonus;
        my_player.bonus.speed = inst.speed_bonus;
        my_player.bonus.offense = inst.offense_bonus;
        my_player.bonus.defence = inst.defence;

        // A master id of 0 or less becomes -1. The same mapping is used for skill slots 1, 2 and
        // 4.
        my_player.skill_keyman_id = (0 >= inst.keyman_skill_id) ? -1 : inst.keyman_skill_id;
        my_player.skill_keyman_level = 1;


        my_player.skill_id_1 = (0 >= inst.skill_1_id) ? -1 : inst.skill_1_id;
        my_player.skill_level_1 = inst.skill_1_level;
        my_player.skill_type_1 = 1;

        my_player.skill_id_2 = (0 >= inst.skill_2_id) ? -1 : inst.skill_2_id;
        my_player.skill_level_2 = inst.skill_2_level;
        my_player.skill_type_2 = 2;

        my_player.limit_break = 0;

        my_player.bonus.costup = 0;

        my_player.studied_param = new LdbStudyAbroad.StudiedParam[0];

        my_player.studied_count = 0;

        my_player.is_studying = (int)TeamConstants.StudyAbroadFlag.NONE;

        // Slot 3 starts empty with level -1, which differs from the level 1 that SkillDeleteUpdate
        // gives a cleared slot.
        my_player.skill_id_3 = -1;
        my_player.skill_level_3 = -1;

        my_player.skill_id_4 = (0 >= inst.skill_ex_id) ? -1 : inst.skill_ex_id;
        my_player.skill_level_4 = inst.skill_ex_level;

        my_player.skill_coach = inst.skill_coach;

        // Always three entries, taken from the master's three colours, with type 0.
        my_player.team_color = new TeamColor[3];
        my_player.team_color[0].id = inst.team_color_1_id;
        my_player.team_color[0].level = inst.team_color_1_level;
        my_player.team_color[0].type = 0;

        my_player.team_color[1].id = inst.team_color_2_id;
        my_player.team_color[1].level = inst.team_color_2_level;
        my_player.team_color[1].type = 0;

        my_player.team_color[2].id = inst.team_color_3_id;
        my_player.team_color[2].level = inst.team_color_3_level;
        my_player.team_color[2].type = 0;

        my_player.current.costup = inst.cost_up;

        return my_player;
    }
}
