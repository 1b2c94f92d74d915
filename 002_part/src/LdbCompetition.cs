/*
 * Holds the client-side state of a team-based ranking competition: the event schedule, teams,
 * daily periods, reward tables, personal standing, matched opponents and point constants. Each
 * server exchange follows one pattern: a public Get method starts a coroutine that runs a network
 * command and polls it every frame, public Response methods take the server's JSON and fill the
 * fields, and when the command finishes the coroutine fires and clears any one-shot callbacks.
 * Four notification markers live in a single SQLite row so each update notice is raised once per
 * event. The query helpers read the parsed arrays and expect ResponseEventCompetition to have
 * filled them first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Table, query, MakeColumns, CreateTableQuery, isExistTable and StartCoroutine are all reached
/// through LDBTableBase; this class adds the competition columns and the server parsing on top of
/// them.
/// </summary>
public class LdbCompetition : LDBTableBase
{
	// Structure definition. ----------------------------------------------------------------------

	// イベントデータ ---------------------------------
	public class EVENT_DATA
	{
		// 名称
		public string name;
		// 受付開始日時
		public DateTime entry_start;
		// 受付終了日時
		public DateTime entry_end;
		// 結果発表日時
		public DateTime result_start;
		// ランキング集計停止
		public TimeSpan ranking_stop;
		// バナー識別子
		public int banner_id;
		// 詳細テキスト
		public string detail_text;
		// 詳細バナー識別子
		public int detail_banner_id;

		// クラスタ移籍
		public DateTime team_transfer_start;
		/// <summary>
		/// When the server sends no transfer window, ResponseEventCompetition sets the start to
		/// DateTime.MaxValue and the end to DateTime.MinValue, so no time can fall between them and
		/// IsTeamTransferTerm stays false.
		/// </summary>
		public DateTime team_transfer_end;
		/// <summary>
		/// The item type, parameter and count describe what a transfer consumes; all three are -1
		/// when no transfer window was sent.
		/// </summary>
		public int team_transfer_item_type;
		public int team_transfer_item_param;
		public int team_transfer_item_count;

		// コンストラクタ
		public EVENT_DATA ()
		{

		}

		/// <summary>
		/// クラスタ移籍の受付期間中かどうか判定を行います.
		/// </summary>
		public bool IsTeamTransferTerm ()
		{
			// Both ends of the transfer window are inclusive here. With start 10:00 and end 12:00,
			// a time of exactly 12:00 still returns true, whereas IsEntryTerm treats its own end
			// time as already outside the window.
			bool result = false;

			// Every period check in this class takes the time from LdbUser.GetNow rather than the
			// device clock, so all of them agree on what "now" is.
			LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
			DateTime now = user.GetNow ();

			if (now >= team_transfer_start && now <= team_transfer_end) {
				result = true;
			}

			return result;
		}
	}

	// クラスタデータ ---------------------------------
	public class TEAM_DATA
	{
		// ID
		public int id;
		// 名称
		public string name;
		// エンブレムの文字色（NGUI記法）
		public string glaph_color_string;
		// エンブレムの文字色
		public Color glaph_color;
		// 参加人数
		public int user_num;
		// ステータスボーナス設定
		public STATUS_BONUS status_bonus;

		/// <summary>
		/// categories and parameters are parallel arrays: parameters[i] holds the values for
		/// categories[i], and it may contain several values separated by '/'.
		/// GetStatusupBonusConditionText splits those values into one display line each.
		/// </summary>
		public class STATUS_BONUS
		{
			// ステータスボーナス カテゴリ
			public int[] categories;
			// 条件: 0 = かつ 1 = または.
			public int category_cond;
			// カテゴリ（特定の国籍なら、国籍ID）
			public string[] parameters;
			// 表示文言
			public string detail;
			// ボーナス
			public float rate_shoot;
			/// <summary>
			/// The rate fields are parsed only when the first category is positive; otherwise they
			/// keep their default of 0.
			/// </summary>
			public float rate_dribble;
			public float rate_pass;
			public float rate_tackle;
			public float rate_passcut;
			public float rate_saving;
			public float rate_highball;
			public float rate_pksave;
			public float rate_feed;
			public float rate_response;
			public float rate_speed;
			public float rate_power;
			public float rate_stamina;
			public float rate_offence;
			public float rate_defence;
		}
	}

	// 日別データ -------------------------------------
	public class MATCH_DATA
	{
		// 日別ID
		public int match_id;
		// 日の開始
		public DateTime start;
		// 日の終了
		public DateTime end;
		// 個人経験値
		public int exp;
		// コイン
		public int coin;
		// 各種ストック報酬
		public LdbGame.Stock[] stocks;
		// 天候
		public LdbWeather.WeatherProb[] weather;
		// 天候パーセンテージは集約データ
		public List<KeyValuePair<int, float>> weather_pairs;
	}

	/// <summary>
	/// Invoked once by _get_event_competition after the command finishes, then set back to null, so
	/// a caller has to subscribe again before each request.
	/// </summary>
	public delegate void OnGetEventCompetitionFinish ();

	// 順位報酬データ（クラスタ別 日別 ランキングチーム用 共通で使用）
	public class RANK_REWARD
	{
		// 開始順位
		public int start_rank;
		// 終了順位
		public int end_rank;
		// 報酬
		public REWARD_DATA[] rewards;
	}

	// 日別報酬データ
	public class DAILY_REWARD
	{
		// 日別ID
		public int sort_key;
		// 日別ID（表示用）
		public string match_id;
		// タイトル
		public string title;
		// 順位報酬
		public RANK_REWARD[] ranks;
	}
	
	// クラスタ別日別報酬データ
	public class DAILY_IN_TEAM_REWARD
	{
		// クラスタ
		public int team_id;
		// 日別報酬
		public DAILY_REWARD[] daily_rewards;
	}
	
	// ランキングチーム報酬データ
	public class RANKING_REWARD
	{
		// クラスタ
		public int team_id;
		// 順位報酬
		public RANK_REWARD[] ranks;
	}

	// ポイント報酬データ
	public class POINT_REWARD
	{
		// 必要ポイント
		public int point;
		// 報酬
		public REWARD_DATA[] rewards;
	}

	// 報酬データ（共通）===============================
	public class REWARD_DATA
	{
		// タイプ
		public int type;
		// パラメータ
		public int param;
		// 名称
		public string name;
		// 個数
		public int num;
	}

	// ★獲得条件データ（イベント用）==========
	public class STAR_GET_CONDITION_DATA
	{
		// タイプ ※0:トップ1位固定, 1:直接指定（ポイント数で判定）, 2:ランキング枠数で指定（0が入ったら終了、指定しなければ全滅とする）, 3:１Ｈトータルポイント
		// 値　　 ※typeが0の時、0:トップ1位固定, typeが1の時、ポイント数値, typeが2の時、枠数
		public int type;
		/// <summary>
		/// While parsing, an entry with type 0 discards all earlier entries and stops the loop, so
		/// a type 0 entry is always the only element of star_get_condition_data.
		/// </summary>
		public int value;
		// 獲得★数
		public int star_count;
	}

	/// <summary>
	/// Fired once by _competition_join and then cleared, in the same way as the other finish
	/// delegates.
	/// </summary>
	public delegate void OnGetCompetitionJoinFinish ();

	// 個人データ =======================================
	public class USER_INFO
	{
		// クラスタ
		public int team_id;
		// ポイント
		public DATE_VALUE point;
		// 勝ち
		public DATE_VALUE win;
		// クラスタ内順位
		public DATE_VALUE rank_in_team;
		// 全体順位
		public DATE_VALUE rank_in_all;
		// 連勝
		public int successive_win;
		// 追い上げボーナス判定用試合数
		public int behind_bonus_match_num;
		// クラスタボーナス
		public float team_bonus;

		/// <summary>
		/// Pairs a value with the time it was counted. ResponseCompetitionPoint stamps point and
		/// win with the local now, but stamps rank_in_team with the server's own count time.
		/// </summary>
		public class DATE_VALUE
		{
			public DateTime count_date;
			public int value;
		}

		/// <summary>
		/// A team_id of -1 means the user has not joined a team. ResponseCompetitionUpdateInfo
		/// queues no final rank or star notices while it holds -1.
		/// </summary>
		public USER_INFO ()
		{
			team_id = -1;
		}
	}

	/// <summary>
	/// A single notice queued in info_list. For DAILY, para1 is the daily count value, para2 the
	/// rank and para3 the battle count. For FINAL, para1 is the final rank. For GET_STAR, para1 is
	/// the star count. ENTRY sets the first two fields to 0.
	/// </summary>
	public struct INFO_DATA
	{
		public INFO_TYPE type;
		public int para1;
		public int para2;
		public int para3;
	}
		
	/// <summary>
	/// START is declared equal to ENTRY, so both have value 0. The members that follow continue
	/// counting from there: DAILY is 1, FINAL is 2 and GET_STAR is 3.
	/// </summary>
	public enum INFO_TYPE
	{
		ENTRY,
		START = ENTRY,
		DAILY,
		FINAL,
		GET_STAR,
	}

	// ステータスボーナス カテゴリ (STATUS_BONUS.categories の値)
	public enum STATUS_BONUS_CATEGORY
	{
		/// <summary>
		/// GetStatusupBonusConditionText compares the raw integers 1 to 4 rather than these enum
		/// members, so the values listed here must stay in step with that method.
		/// </summary>
		NATIONALITY = 1,		// 国籍
		ATTRIBUTE = 2,			// 属性
		IDENTIFICATION = 3,		// 特定選手
		FORMER_TEAM_NAME = 4,	// 特定系譜
	}

	// ステータスボーナス カテゴリ間の条件 (STATUS_BONUS.category_cond の値)
	public enum STATUS_BONUS_CATEGORY_CONDITION
	{
		/// <summary>
		/// ResponseEventCompetition stores AND when the category string uses '#' or holds a single
		/// category, and stores OR when it uses '/'.
		/// </summary>
		AND = 0,	// かつ
		OR = 1,		// または
	}

	// クラスタ獲得ポイントの情報 =======================
	public class DAILY_CLAN_INFO
	{
		// 日別ID
		public int match_id;
		// 集計時間
		public DateTime count_time;
		// クラスタ内順位
		public int user_rank_in_team;
		// クラスタポイント情報
		public CLAN_INFO[] clan_infos;

		/// <summary>
		/// One entry per team known from team_datas. Within a DAILY_CLAN_INFO these entries are
		/// ordered by point, highest first, and ties are ordered by ascending team_id.
		/// </summary>
		public class CLAN_INFO
		{
			// クラスタID
			public int team_id;
			// ポイント
			public int point;
		}
	}

	// クラスタ獲得ポイントの情報 =======================
	public class TEAM_POINT
	{
		// 基本点
		public int basic;
		// 勝利
		public int win;
		// 主力選手撃破
		public int assho;
		// 相手クラスタ順位
		public int enemy_rank;
		// クラスタボーナス.
		public float rank_bonus;
		// ポイント倍率.
		public float point_bonus;
		// CPによる倍率.
		public float cp_bonus;
		// 追い上げボーナス倍率.
		public float behind_bonus;
		// フィーバーボーナス倍率.
		public float fever_bonus;
		// ゴール
		public PLAYER_POINT[] goals;
		// アシスト
		public PLAYER_POINT[] assists;
		// 選手ポイント
		public PLAYER_POINT[] evals;
		// 勝利合計
		public int sub_total_basic;
		// 選手合計
		public int sub_total_player;
		// 合計
		public int total;

		/// <summary>
		/// Per-player scoring line inside TEAM_POINT; goals, assists and evals each hold an array
		/// of these.
		/// </summary>
		public class PLAYER_POINT
		{
			// マスターID.
			public int mst_id;
			// 所持ID.
			public long mng_id;
			// 獲得点.
			public int point;
			// レベル.
			public int level;
			// パラメータ割合ボーナス.
			public int param_bonus;
		}
	}

	// 定数データ ======================================
	public struct CONSTANT_DATA
	{
		// ランキング表示件数
		public int ranking_disp_num;
		// ボーナス選手限界突破補正値
		public int sp_player_limit_break;
		// ボーナス選手：ゴール付加ポイント (無くなる) Point
		public float sp_player_goal;
		// ボーナス選手：アシスト付加ポイント (無くなる) Point
		public float sp_player_asist;
		// ボーナス選手：FW評価付加ポイント Point
		public float sp_player_fw_rating;
		// ボーナス選手：MF評価付加ポイント Point
		public float sp_player_mf_rating;
		// ボーナス選手：DF評価付加ポイント Point
		public float sp_player_df_rating;
		// ボーナス選手：GK評価付加ポイント Point
		public float sp_player_gk_rating;
		// 勝利ポイント (無くなる) Point
		public int base_point_goal;
		// 勝利ポイント Point
		public int bonus_win;
		// 主力選手撃破ポイント Point
		public int bonus_assho;
		// 不利ボーナス倍率
		public float rank_upper;
		// 同格ボーナス倍率
		public float rank_same;
		// 有利ボーナス倍率
		public float rank_lower;
		// CP対戦２選手倍率
		public float cp2_bonus;
		// CP対戦３選手倍率 CP3
		public float cp3_bonus;
		// フィーバータイム Fever
		public FEVER_TIME[] fever_times;
		// 変動タイプボーナス（出現しなかった出現期間の相手クラスタ順位を基準として倍率をもとめる）
		public VARIABLE_BONUS variable_bonus;

		/// <summary>
		/// フィーバータイム.
		/// </summary>
		public class FEVER_TIME
		{
			// 活性.
			public DateTime open_time;
			// 非活性.
			public DateTime close_time;
			// 連勝ボーナス識別子.--- モデルのグループ id を意味する、これは天候 id と対応します.
			public int group_id;
			// 日別マスタ識別子.--- マッチングで同じタイプを用いると活性化します.
			public int match_id;
			// ボーナスパラメータ.
			public PARAMETER[] parameters;

			/// <summary>
			/// A fever window counts as having a win-streak condition when any of its parameters
			/// has a nonzero win_num; IsFeverTimeWithSuccessiveWin checks for exactly that.
			/// </summary>
			public class PARAMETER
			{
				// 試合数.
				public int match_num;
				// 勝利数.
				public int win_num;
				// ポイント倍率.
				public float point_rate;
			}
		}

		/// <summary>
		/// 変動タイプ競技用定数
		/// </summary>
		public class VARIABLE_BONUS
		{
			/// <summary>
			/// クラスタ順位の再計算を行う間隔（分単位）
			/// </summary>
			public int recalc_min;

			/// <summary>
			/// ポイントボーナスを段階的に増減させるパラメータ
			/// </summary>
			public COEFFICIENT[] coefficients;

			/// <summary>
			/// ResponseCompetitionPoint sorts these by higher in descending order before storing
			/// them, so index 0 always holds the largest higher value.
			/// </summary>
			public class COEFFICIENT
			{
				/// <summary>
				/// ハードルの高さ。変動タイプ戦では相手クラスタ順位が上昇
				/// します。例えば、自分のクラスタ順位（16位）より10位下になった相手
				/// クラスタ（26位）と対戦した際、ポイント計算では16位でなく、
				/// 26位を基準とします。
				/// </summary>
				public int higher;

				/// <summary>
				/// ボーナスポイントを減ずる判定に使用する、相手クラスタ順位
				/// への加算値
				/// </summary>
				public int lower;

				/// <summary>
				/// higher, lower で指定された順位分の変化で加減する倍率
				/// </summary>
				public float rate;
			}
		}
	}

	// 参加チームごとの順位情報 =======================
	public class RANKING_INFO
	{
		// 集計時間
		public DateTime count_date;
		/// <summary>
		/// Sorted by ranking_order in ascending order once parsing finishes.
		/// </summary>
		public USER_INFO[] users;

		/// <summary>
		/// This nested USER_INFO is a separate type from the outer LdbCompetition.USER_INFO. Inside
		/// RANKING_INFO the bare name refers to this one.
		/// </summary>
		public class USER_INFO
		{
			public int ranking_user_id;				// ユーザーID user_id
			public string ranking_team_name;		// クラスタ名 team_name
			public int ranking_emblem;				// エンブレム emblem
			public int ranking_team_id;				// クラスタID team_id
			public int ranking_order;				// 順位 rank
			public int ranking_point;				// ポイント point
			public int ranking_win_num;				// 勝 win_num
			public int keyman_player_mst_id;		// キーマン選手ID keyman_player_id
			public long keyman_player_mng_id;		// キーマン選手所持ID keyman_player_mng_id
			/// <summary>
			/// Kept as the raw integer from the server; nothing in this class interprets it.
			/// </summary>
			public int status_ban;					// status_ban
			public int star;						// スター獲得数 star
			public int keyman_level;				// キーマン選手のレベル keyman_level
			public int keyman_offense_bonus;		// keyman_offense_bonus
		}
	}

	public delegate void OnGetCompetitionPointFinish ();

	public delegate void OnGetCompetitionRankingFinish ();

	// マッチング
	public struct Adversary
	{
		/// <summary>
		/// Adversary is a struct, so current_adversary and the values returned by SearchAdversary
		/// are copies. Changing one of them does not change the entry stored in the adversary
		/// array.
		/// </summary>
		public int user_id;				// use_id
		public string team_name;		// team_name
		public int user_level;			// user_level
		public int emblem;				// emblem
		public int team_id;				// team_id
		public float point_bonus;		// point_bonus
		public int cp;					// cp
		public int total_of;			// total_of
		public int total_df;			// total_df
		public int keyman_player_id;	// keyman.player_id
		public long keyman_player_mng_id;// keyman.keyman_player_mng_id
		public int keyman_level;		// keyman.keyman_level
		public int keyman_skill_1_id;	// keyman.keyman_skill_1_id
		public int keyman_skill_1_level;// keyman.keyman_skill_1_level
		public int keyman_skill_2_id;	// keyman.keyman_skill_2_id
		public int keyman_skill_2_level;// keyman.keyman_skill_2_level
		public int keyman_skill_3_id;	// keyman.keyman_skill_3_id
		public int keyman_skill_3_level;// keyman.keyman_skill_3_level
		public int keyman_skill_4_id;	// keyman.keyman_skill_4_id
		public int keyman_skill_4_level;// keyman.keyman_skill_4_level
		/// <summary>
		/// Filled from response keys 28 to 42, while keyman_bonus comes from keys 11 to 25; both
		/// use the same field order from shoot to defence.
		/// </summary>
		public LdbGame.PlayerParams keyman_current;	// keyman.keyman_basic_param
		public LdbGame.PlayerParams keyman_bonus;		// keyman.keyman_bonus

		public LdbStudyAbroad.StudiedParam[] studied_param;	// studied_param
		public int keyman_studied_count;
		/// <summary>
		/// Stored as the server's raw integer. ResponseCompetitionMatching reads it from key 48.
		/// </summary>
		public int keyman_is_studying;	// 適用中か.
		/// <summary>
		/// True whenever the server value at key 51 is nonzero.
		/// </summary>
		public bool isBan;				// 0 = 非 BANチーム 1 = BAN チーム
		/// <summary>
		/// Computed as 3 minus the server value at key 52. A server value of 2 therefore gives 1, a
		/// value of 1 gives 2, and a value of 0 would give 3.
		/// </summary>
		public int rankType;			// 順位段階 1 = 同格 2 = 順位帯
		public int leagueId;			// リーグID
		/// <summary>
		/// Set to 0 when the response omits key 54.
		/// </summary>
		public int star_num;			// スター獲得数
	}

	public delegate void OnGetCompetitionMatchingFinish ();

	public delegate void OnGetCompetitionHistoryFinish ();

	/// <summary>
	/// Special players whose player_id is -1 are dropped during parsing, and the rest are ordered
	/// by disp_order. IsBonusPlayer and the bonus getters search this array linearly by player_id.
	/// </summary>
	public struct SPECIAL_PLAYER
	{
		public int player_id;
		public int bonus;
		public int disp_flag;
		public int awake_disp_flag;
		public int disp_order;
	}
	
	/// <summary>
	/// Filled by ResponseCompetitionOver from response key 11. For type 10, num is forced to 1
	/// regardless of what the server sent.
	/// </summary>
	public struct GetReward
	{
		public int reward_id;
		public int type;
		public int param;
		public string name;
		public int num;
		public int reward_point;
	}

	/// <summary>
	/// total_star is a running sum of star taken in ascending event_id order. The array itself is
	/// stored newest-first, so index 0 carries the grand total.
	/// </summary>
	public class HISTORY_INFO
	{
		public int event_id;
		public string name;
		public int point;
		public int rank;
		public int star;
		public int total_star;
	}

	// Constant values. ---------------------------------------------------------------------------

	// DB用キー（とりあえずダミーで固定）
	private const int DUMMY_KEY = 1;

	// Member values. -----------------------------------------------------------------------------

	// クエリー発行用
	private string query_column = "dummy_key INTEGER PRIMARY KEY" +
		",event_id INTEGER" +
		",entry_info INTEGER" +
		",daily_info INTEGER" +
		",final_info INTEGER";

	/// <summary>
	/// Ties the other three markers to one event. When the active event's id differs from this
	/// value, the markers count as stale, and notices for the new event can fire again.
	/// </summary>
	public int event_id;
	/// <summary>
	/// Set to 1 once the entry notice has been queued for event_id; it is cleared only by Reset.
	/// </summary>
	public int entry_info;
	/// <summary>
	/// The last daily count value that was announced. A new DAILY notice needs the server value to
	/// exceed it, for example stored 2 and received 3.
	/// </summary>
	public int daily_info;
	/// <summary>
	/// Set to 1 once the final result has been processed. IsStartResultInfo also reads it to decide
	/// whether results can be shown.
	/// </summary>
	public int final_info;

	// イベント.
	public EVENT_DATA event_data;

	// クラスタ.
	public TEAM_DATA[] team_datas;

	// 日別.
	public MATCH_DATA[] match_datas;

	// クラスタ報酬.
	public RANK_REWARD[] team_rewards;

	// 日別報酬.
	public DAILY_REWARD[] daily_rewards;

	// 所属クラスタ別日別報酬データ
	public DAILY_IN_TEAM_REWARD[] daily_in_team_rewards;

	// 所属クラスタ別順位報酬.
	public RANKING_REWARD[] ranking_rewards;

	// ポイント報酬.
	public POINT_REWARD[] point_rewards;

	// ★獲得条件.
	public STAR_GET_CONDITION_DATA[] star_get_condition_data;

	// クラスタスペシャル選手.
	public SPECIAL_PLAYER[] special_players;

	// 定数.
	public CONSTANT_DATA constant_data;

	// 通知情報.
	public List<INFO_DATA> info_list = new List<INFO_DATA> ();

	// 個人データ.
	public USER_INFO user_info = new USER_INFO ();

	// クラスタポイント.
	public DAILY_CLAN_INFO[] daily_clan_infos;

	// クラスタ獲得ポイント情報.
	public TEAM_POINT team_point;
	
	// 報酬情報.
	public GetReward[] get_reward;

	// RANKING COMMON
	public int request_entry_team_id = -1;
	/// <summary>
	/// Remembered at request time so that ResponseCompetitionReJoin knows which team to adopt when
	/// the switch succeeds.
	/// </summary>
	private int request_reentry_team_id = -1;

	// CP用ユーザーランキングに対する自分の順位
	public int user_position = -1;

	// ランキング取得用クラスタＩＤ
	// ※直近に取得しようとしたクラスタＩＤでなく、実際に取得できたクラスタＩＤが入ります
	private int ranking_get_team_id = -1;

	// GET STAR
	public int current_match_id = -1;
	/// <summary>
	/// Team points gained in the last match, read from key 15 of the match-over response, or 0 when
	/// that key is absent.
	/// </summary>
	public int match_get_team_point;

	// GET STAR AND RANK UP
	public System.Action actionGetCompetitionUpdateInfoFinish = null;

	// GET EVENT COMPETITION
	public OnGetEventCompetitionFinish onGetEventCompetitionFinish = null;
	/// <summary>
	/// Each request offers a typed delegate and an Action. When a command finishes, the delegate
	/// runs first and the Action second, and both are cleared afterwards.
	/// </summary>
	public System.Action actionGetEventCompetitionFinish = null;

	// GET JOIN
	public int join_error;
	/// <summary>
	/// Error code from key 00 of the join response; 0 is the only value treated as success.
	/// </summary>
	public OnGetCompetitionJoinFinish onGetCompetitionJoinFinish = null;
	/// <summary>
	/// One-shot Action for the join request, cleared after it runs.
	/// </summary>
	public System.Action actionGetCompetitionJoinFinish = null;

	// GET REJOIN
	public int rejoin_error;
	/// <summary>
	/// Fired and cleared by _competition_rejoin. There is no typed delegate for the rejoin request.
	/// </summary>
	public System.Action actionGetCompetitionReJoinFinish = null;

	// GET POINT
	public OnGetCompetitionPointFinish onGetCompetitionPointFinish = null;
	/// <summary>
	/// One-shot Action for the point request, invoked after onGetCompetitionPointFinish.
	/// </summary>
	public System.Action actionGetCompetitionPointFinish = null;

	// GET RANKING
	public int ranking_total_num;
	/// <summary>
	/// Replaced as a whole by each ranking response; entries are ordered by ranking_order.
	/// </summary>
	public RANKING_INFO ranking_info;
	/// <summary>
	/// One-shot delegate for the ranking request, cleared after it runs.
	/// </summary>
	public OnGetCompetitionRankingFinish onGetCompetitionRankingFinish = null;
	/// <summary>
	/// One-shot Action for the ranking request, invoked after the delegate.
	/// </summary>
	public System.Action actionGetCompetitionRankingFinish = null;

	// GET MATCHING
	public int matching_error;
	/// <summary>
	/// Replaced on every matching response. On an error it becomes an empty array, so loops over
	/// its Length stay valid.
	/// </summary>
	public Adversary[] adversary;
	/// <summary>
	/// A copy chosen by DecideMatchingPlayer. ExistsPointBonus reads its point_bonus.
	/// </summary>
	public Adversary current_adversary;
	/// <summary>
	/// The CP count in use for the current match; DecideMatchingPlayer maps 2 or 3 to the matching
	/// multiplier.
	/// </summary>
	public int use_cp;
	public OnGetCompetitionMatchingFinish onGetCompetitionMatchingFinish = null;
	public System.Action actionGetCompetitionMatchingFinish = null;
	/// <summary>
	/// Written by StartMatch and read by ResponseCompetitionStart, so StartMatch has to run before
	/// the start response is processed.
	/// </summary>
	private DateTime start_match_date;

	// MATCH OVER
	public int competition_match_over_error;
	/// <summary>
	/// Points taken away after the match, from key 12 of the match-over response, or 0 when that
	/// key is absent.
	/// </summary>
	public int decrement_point;

	// GET HISTORY
	public HISTORY_INFO[] history_infos;
	/// <summary>
	/// One-shot delegate for the history request, cleared after it runs.
	/// </summary>
	public OnGetCompetitionHistoryFinish onGetCompetitionHistoryFinish = null;
	/// <summary>
	/// One-shot Action for the history request, invoked after the delegate.
	/// </summary>
	public System.Action actionGetCompetitionHistoryFinish = null;

	// Functions. ---------------------------------------------------------------------------------

	// DBテーブル定義
	public override void Initialize ()
	{
		// 初期化
		Reset();

		// クエリー雛型の作成
		table_name = "competition";
		// table_name has to be set before MakeColumns runs, because the column template is built
		// for that table.
		MakeColumns( query_column );
	}

	// テーブル作成
	public override void CreateTable(SQLiteDB _db)
	{
		// Creates the table from the same column definition that Initialize passed to MakeColumns.
		CreateTableQuery(_db, query_column);
	}

	// 初期化
	public void Reset()
	{
		// 通信で受け取らないので保存用変数は消す.
		event_id = -1;							// イベントID(集計用)
		// With event_id at -1, the comparisons in ResponseCompetitionUpdateInfo and
		// IsStartResultInfo treat the markers as belonging to another event, unless the active
		// event's id is also -1.
		entry_info = 0;							// エントリーデータ保存用
		daily_info = 0;							// 集計データ保存用
		final_info = 0;							// 決勝レポート保存用
	}

	/// <summary>
	/// Localストレージをクリアしたい場合に使いたいメソッド
	/// </summary>
	public void ResetLocalDb ()
	{
		// Reset zeroes the fields in memory first, then the write stores them. The write is an
		// UPDATE, so a missing row stays missing.
		Reset();
		WriteCompetitionDbData();
	}

	// リーグ関連のDB読込
	public void ReadCompetitionDbData()
	{
		// ユーザーデータの読み込み
		SQLiteDB db = LDBManager.Instance.openDB();

		// When the table is missing and cannot be created, the read is skipped entirely and the
		// in-memory markers keep whatever values they already had.
		bool table_check = CreateTableIfNotExist(db);

		if ( table_check ) {
			try {
				bool initial_flag = true;
				// Selects the single row keyed by DUMMY_KEY. If several rows matched, the loop
				// would leave the values of the last one.
				query = new SQLiteQuery ( db, ( "SELECT event_id,entry_info,daily_info,final_info" +
				                               " FROM " + table_name + " WHERE dummy_key=" + DUMMY_KEY + ";" ) );
				while ( query.Step() ) {
					event_id = query.GetInteger ( "event_id" );
					entry_info = query.GetInteger ( "entry_info" );
					daily_info = query.GetInteger ( "daily_info" );
					final_info = query.GetInteger ( "final_info" );
					// Cleared as soon as any row is read; if it is still set after the loop, the
					// row did not exist.
					initial_flag = false;
				}
				query.Release();
				if ( initial_flag ) {
					// First run for this table: a row with the values from Reset is inserted, so
					// later UPDATEs have a row to change.
					InsertDbTableWithInitialData ( db );
				}
			} catch ( Exception ) {
				// Any failure while reading also resets the markers and tries an insert. If that
				// insert fails as well, its own catch swallows the error.
				InsertDbTableWithInitialData ( db );
			}
		}

		// Closed whichever branch was taken above, because the read failures are caught before
		// this point.
		LDBManager.Instance.closeDB();
	}

	// リーグ関連のDB書込
	public void WriteCompetitionDbData ()
	{
		SQLiteDB db = LDBManager.Instance.openDB ();

		bool table_check = CreateTableIfNotExist ( db );

		if ( table_check ) {
			try {
				// Positional parameters: the Bind calls below must follow the placeholder order,
				// which is the four markers and then the key.
				query = new SQLiteQuery ( db, ( "UPDATE " + table_name
				                               + " SET event_id=?,entry_info=?,daily_info=?,final_info=?"
				                               + " WHERE dummy_key=?;" ) );
				query.Bind ( event_id );
				query.Bind ( entry_info );
				query.Bind ( daily_info );
				query.Bind ( final_info );
				query.Bind ( DUMMY_KEY );
				// The UPDATE runs here. Errors are swallowed, so a failed write leaves the stored
				// markers as they were while memory holds the new values.
				query.Step();
				query.Release();
			} catch ( Exception ) {
				// ここに来た時はやり直しがきかないので何もしないこととする。
			}
		}
		LDBManager.Instance.closeDB();
	}

	private bool CreateTableIfNotExist ( SQLiteDB db )
	{
		// Returns true when the table already exists or was just created; a failed create returns
		// false, and callers then skip their query.
		bool checked_table = isExistTable ( db );
		if ( !checked_table ) {
			try {
				CreateTable ( db );
				checked_table = true;
			} catch ( Exception ) {
				checked_table = false;
			}
		}
		return checked_table;
	}

	private void InsertDbTableWithInitialData ( SQLiteDB db )
	{
		// Reset runs before the insert, so the new row always holds event_id -1 and three zero
		// markers.
		Reset();
		try {
			query = new SQLiteQuery ( db, ( "INSERT INTO " + table_name
			                               + " (dummy_key,event_id,entry_info,daily_info,final_info)"
			                               + " VALUES(?,?,?,?,?);" ) );
			// The key is bound first to match the column list (dummy_key, event_id, entry_info,
			// daily_info, final_info).
			query.Bind ( DUMMY_KEY );
			query.Bind ( event_id );
			query.Bind ( entry_info );
			query.Bind ( daily_info );
			query.Bind ( final_info );
			query.Step();
			query.Release();
		} catch ( Exception ) {
			// ここに来た時はやり直しがきかないので何もしないこととする。
		}
	}

	public void ResponseMypage ( LitJson.JsonData j )
	{
	}

	// ==== バトルリーグ用　Update情報（イベント情報、スター獲得、順位報酬）====
	public void GetCompetitionUpdateInfo ()
	{
		// Returns at once; results appear in info_list once the command finishes. Set
		// actionGetCompetitionUpdateInfoFinish before calling to be told when that happens.
		StartCoroutine ( _get_competition_update_info () );
	}
	
	private IEnumerator _get_competition_update_info ()
	{
		// Waits one frame per poll until the network command reports that it has finished.
		NwCmdCompetitionUpdateInfo nc = NetworkManager.Instance.GetCmd<NwCmdCompetitionUpdateInfo> ();
		nc.ExecCmd ();
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		// The Action is cleared after it runs, so each request delivers to at most one subscriber.
		if ( actionGetCompetitionUpdateInfoFinish != null ) {
			actionGetCompetitionUpdateInfoFinish ();
			actionGetCompetitionUpdateInfoFinish = null;
		}
	}

	public void ResponseCompetitionUpdateInfo ( LitJson.JsonData j )
	{
		// Cleared before anything else. A malformed response, or one that arrives while the event
		// is inactive, therefore leaves an empty list rather than old notices.
		info_list.Clear();
		if ( j.IsObject ) {
			try {
				LdbEvent event_ = LDBManager.Instance.GetTable<LdbEvent> ();
				// Notices are built only while the competition event is active and not finished;
				// otherwise the list simply stays empty.
				if ( event_.IsActiveEvent ( LdbEvent.Event_Type.Competition, false ) && !event_.IsEventFinished ( LdbEvent.Event_Type.Competition ) ) {
					// All seven values come from sub-object 00. rankup selects the entry (-1) or
					// daily (1) branch, and final set to 1 selects the final branch.
					int rankup = (int)j ["00"] ["00"];
					int value = (int)j ["00"] ["01"];
					int rank = (int)j ["00"] ["02"];
					int final = (int)j ["00"] ["03"];
					int final_rank = (int)j ["00"] ["04"];
					int get_star = (int)j ["00"] ["05"];
					int battle = (int)j ["00"] ["06"];
					
					// Reloads the markers from SQLite so that the comparisons below use the
					// persisted state rather than values set earlier in this session.
					ReadCompetitionDbData ();
					
					LdbEvent.EventInfo egp = event_.SearchEvent ( LdbEvent.Event_Type.Competition );
					bool db_update = false;
					
					// The entry notice fires once per event: only during the entry term, only when
					// rankup is -1, and only if it has not been recorded for this event id.
					if ( IsEntryTerm () && rankup == -1 ) {
						if ( egp.event_id != this.event_id || this.entry_info != 1 ) {
							// バトルリーグ エントリー！
							INFO_DATA indata = new INFO_DATA ();
							indata.type = INFO_TYPE.ENTRY;
							indata.para1 = 0;
							indata.para2 = 0;
							info_list.Add ( indata );
							this.event_id = egp.event_id;
							this.entry_info = 1;
							// Starting a new entry clears the final and daily markers, so notices
							// from a previous event cannot block those of the new one.
							this.final_info = 0;
							this.daily_info = 0;
							db_update = true;
						}
					}
					
					if ( rankup == 1 ) {
						// Example: stored daily_info 2 and server value 3 queue a DAILY notice and
						// store 3; a later response with value 3 is then ignored.
						if ( egp.event_id != event_id || daily_info < value ) {
							// A rank of zero or less queues no notice, but the markers below still
							// advance, so that daily value is never announced later.
							if ( 0 < rank ) {
								// 日付集計終了報酬
								INFO_DATA indata = new INFO_DATA();
								indata.type = INFO_TYPE.DAILY;
								indata.para1 = value;
								indata.para2 = rank;
								indata.para3 = battle;
								info_list.Add ( indata );
							}
							this.event_id = egp.event_id;
							this.daily_info = value;
							this.final_info = 0;
							db_update = true;
						}
					}
					
					if ( final == 1 ) {
						if ( egp.event_id != this.event_id || this.final_info != 1 ) {
							// When the user has no team, no FINAL or GET_STAR notice is queued,
							// yet final_info is still set to 1, so the step is not repeated.
							if ( user_info.team_id != -1 ) {
								// INFO_DATA is a struct, so each Add stores a copy. Reusing indata
								// for the star notice therefore leaves the FINAL entry already in
								// the list unchanged.
								INFO_DATA indata = new INFO_DATA();
								if ( 0 < final_rank ) {
									// 順位報酬獲得！
									indata.type = INFO_TYPE.FINAL;
									indata.para1 = final_rank;
									indata.para2 = 0;
									info_list.Add ( indata );
								}
								// get_star of -1 means no stars to report; any other value, zero
								// included, queues a GET_STAR notice and is passed to SetStar.
								if ( get_star != -1 ) {
									// スター獲得！
									indata.type = INFO_TYPE.GET_STAR;
									indata.para1 = get_star;
									indata.para2 = 0;
									info_list.Add ( indata );
									
									LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
									user.SetStar ( get_star );
								}
							}
							this.event_id = egp.event_id;
							this.final_info = 1;
							db_update = true;
						}
					}
					
					// SQLite is written only when one of the branches changed a marker.
					if ( db_update ) {
						WriteCompetitionDbData ();
					}
				}
			} catch ( Exception ) {
			}
		}
	}

	public void GetEventCompetition ()
	{
		// The parsed event data becomes available once the command finishes; the two finish
		// callbacks are fired in that order.
		StartCoroutine ( _get_event_competition () );
	}
	
	private IEnumerator _get_event_competition ()
	{
		// Polls the command once per frame, then fires and clears the delegate followed by the
		// Action.
		NwCmdEventCompetition nc = NetworkManager.Instance.GetCmd<NwCmdEventCompetition> ();
		nc.ExecCmd ();
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		if ( onGetEventCompetitionFinish != null ) {
			onGetEventCompetitionFinish ();
			onGetEventCompetitionFinish = null;
		}
		if ( actionGetEventCompetitionFinish != null ) {
			actionGetEventCompetitionFinish ();
			actionGetEventCompetitionFinish = null;
		}
	}
	
	public void ResponseEventCompetition ( LitJson.JsonData j )
	{
		if ( j.IsObject ) {
			// The whole parse runs in a single try block. A throw at any point silently skips the
			// rest, and fields already assigned keep their new values; for example, team_datas can
			// be new while match_datas still holds the previous data.
			try {
				// The user's team id from key 00 replaces user_info.team_id on every event
				// response.
				user_info.team_id = (int)j ["00"];
				
				event_data = new EVENT_DATA ();
				event_data.name = j ["01"] ["00"].ToString ();
				// Date strings are parsed with DateTime.Parse under the current culture; an
				// unparsable date throws and ends the whole parse.
				event_data.entry_start = DateTime.Parse ( j ["01"] ["01"].ToString () );
				event_data.entry_end = DateTime.Parse ( j ["01"] ["02"].ToString () );
				event_data.result_start = DateTime.Parse ( j ["01"] ["03"].ToString () );
				// Sent as whole minutes; for example, 30 becomes a 30-minute TimeSpan.
				// IsDairyInterval and IsFinalInterval subtract it from period end times.
				event_data.ranking_stop = TimeSpan.FromMinutes ( (int)j ["01"] ["04"] );
				event_data.banner_id = (int)j ["01"] ["05"];
				event_data.detail_text = j ["01"] ["06"].ToString ();
				event_data.detail_banner_id = (int)j ["01"] ["07"];
				// クラスタ移籍.
				if ( ((IDictionary)j ["01"]).Contains ( "08" ) &&
					!String.IsNullOrEmpty ( j ["01"] ["08"] ["00"].ToString () ) &&
					!String.IsNullOrEmpty ( j ["01"] ["08"] ["01"].ToString () ) ) {
					// 受付開始日時.
					event_data.team_transfer_start = DateTime.Parse ( j ["01"] ["08"] ["00"].ToString () );
					// 受付終了日時.
					event_data.team_transfer_end = DateTime.Parse ( j ["01"] ["08"] ["01"].ToString () );
					// 消費アイテム種別.
					event_data.team_transfer_item_type = (int)j ["01"] ["08"] ["02"];
					// 消費アイテムパラメータ.
					event_data.team_transfer_item_param = (int)j ["01"] ["08"] ["03"];
					// 消費アイテム個数.
					event_data.team_transfer_item_count = (int)j ["01"] ["08"] ["04"];
				} else {
					// Sentinel window with the start after the end, so that IsTeamTransferTerm
					// returns false for every time.
					event_data.team_transfer_start = DateTime.MaxValue;
					event_data.team_transfer_end = DateTime.MinValue;
					event_data.team_transfer_item_type = -1;
					event_data.team_transfer_item_param = -1;
					event_data.team_transfer_item_count = -1;
				}
				
				// クラスタ.
				List<TEAM_DATA> li_team_datas = new List<TEAM_DATA> ();
				// Child keys are zero-padded two-digit indexes: team 0 reads key "00" and team 7
				// reads key "07".
				for ( int team = 0; team < j ["02"].Count; team++ ) {
					string key_team = String.Format ( "{0:D2}", team );
					
					TEAM_DATA wk_team_data = new TEAM_DATA ();
					wk_team_data.id = (int)j ["02"] [key_team] ["00"];
					wk_team_data.name = j ["02"] [key_team] ["01"].ToString ();
					wk_team_data.glaph_color_string = j ["02"] [key_team] ["02"].ToString ();
					List<Color> li_color = new List<Color> ();
					// The list is seeded with opaque black before the call, and the string is
					// wrapped in brackets so it reads as an NGUI colour tag.
					li_color.Add ( new Color ( 0f, 0f, 0f, 1f ) );
					int symbolflag = NGUITools.ParseSymbol ( string.Format ( "[{0}]", wk_team_data.glaph_color_string ), 0, li_color, false );
					// A positive result from the call means the tag was recognised, and its colour
					// is the last one in the list; anything else falls back to white.
					if ( 0 < symbolflag ) {
						wk_team_data.glaph_color = li_color [li_color.Count - 1];
					} else {
						wk_team_data.glaph_color = Color.white;
					}
					wk_team_data.user_num = (int)j ["02"] [key_team] ["03"];
					
					// ステータスボーナス設定.
					TEAM_DATA.STATUS_BONUS wk_status = new TEAM_DATA.STATUS_BONUS ();
					String str_category = j ["02"] [key_team] ["04"] ["00"].ToString ();
					string[] split_category;
					// Separator rules: "1#3" gives categories 1 and 3 joined by AND, "1/2" gives 1
					// and 2 joined by OR, and a string without a separator is a single category
					// treated as AND.
					if ( str_category.IndexOf ( "#" ) != -1 ) {
						wk_status.category_cond = 0;
						split_category = str_category.Split ( '#' );
					} else if ( str_category.IndexOf ( "/" ) != -1 ) {
						wk_status.category_cond = 1;
						split_category = str_category.Split ( '/' );
					} else {
						wk_status.category_cond = 0;
						split_category = new string[1];
						split_category [0] = str_category;
					}
					wk_status.categories = new int[split_category.Length];
					// Parameters are always split on '#', whatever separator the categories used.
					// The string needs at least as many parts as there are categories, or the
					// indexing below throws and the remaining parse is abandoned.
					string[] split_parameter = j ["02"] [key_team] ["04"] ["01"].ToString ().Split ( '#' );
					wk_status.parameters = new string[split_parameter.Length];
					for ( int category = 0; category < split_category.Length; category++ ) {
						// int.Parse throws on an empty or non-numeric category, which also ends
						// the whole event parse.
						wk_status.categories [category] = int.Parse ( split_category [category] );
						wk_status.parameters [category] = split_parameter [category];
					}
					wk_status.detail = j ["02"] [key_team] ["04"] ["02"].ToString ();
					// The rate fields are read only when a real first category exists, so a team
					// without a status bonus may omit keys 03 to 17.
					if ( 0 < wk_status.categories.Length && 0 < wk_status.categories [0] ) {
						wk_status.rate_shoot = float.Parse ( j ["02"] [key_team] ["04"] ["03"].ToString () );
						wk_status.rate_dribble = float.Parse ( j ["02"] [key_team] ["04"] ["04"].ToString () );
						wk_status.rate_pass = float.Parse ( j ["02"] [key_team] ["04"] ["05"].ToString () );
						wk_status.rate_tackle = float.Parse ( j ["02"] [key_team] ["04"] ["06"].ToString () );
						wk_status.rate_passcut = float.Parse ( j ["02"] [key_team] ["04"] ["07"].ToString () );
						wk_status.rate_saving = float.Parse ( j ["02"] [key_team] ["04"] ["08"].ToString () );
						wk_status.rate_highball = float.Parse ( j ["02"] [key_team] ["04"] ["09"].ToString () );
						wk_status.rate_pksave = float.Parse ( j ["02"] [key_team] ["04"] ["10"].ToString () );
						wk_status.rate_feed = float.Parse ( j ["02"] [key_team] ["04"] ["11"].ToString () );
						wk_status.rate_response = float.Parse ( j ["02"] [key_team] ["04"] ["12"].ToString () );
						wk_status.rate_speed = float.Parse ( j ["02"] [key_team] ["04"] ["13"].ToString () );
						wk_status.rate_power = float.Parse ( j ["02"] [key_team] ["04"] ["14"].ToString () );
						wk_status.rate_stamina = float.Parse ( j ["02"] [key_team] ["04"] ["15"].ToString () );
						wk_status.rate_offence = float.Parse ( j ["02"] [key_team] ["04"] ["16"].ToString () );
						wk_status.rate_defence = float.Parse ( j ["02"] [key_team] ["04"] ["17"].ToString () );
					}
					wk_team_data.status_bonus = wk_status;
					
					li_team_datas.Add ( wk_team_data );
				}
				// 念のため昇順で並べ替えておく。
				li_team_datas.Sort ( delegate ( TEAM_DATA _a, TEAM_DATA _b ) {
					// Ordered by ascending id, the same order that ResponseCompetitionPoint
					// follows when it builds per-team point rows.
					return ( _a.id - _b.id );
				} );
				team_datas = li_team_datas.ToArray ();
				
				// 日別.
				List<MATCH_DATA> li_match_datas = new List<MATCH_DATA> ();
				for ( int match = 0; match < j ["03"].Count; match++ ) {
					string key_match = String.Format ( "{0:D2}", match );
				
					MATCH_DATA wk_match_data = new MATCH_DATA ();
					wk_match_data.match_id = (int)j ["03"] [key_match] ["00"];
					wk_match_data.start = DateTime.Parse ( j ["03"] [key_match] ["01"].ToString () );
					wk_match_data.end = DateTime.Parse ( j ["03"] [key_match] ["02"].ToString () );
					wk_match_data.exp = (int)j ["03"] [key_match] ["03"];
					wk_match_data.coin = (int)j ["03"] [key_match] ["04"];
					
					// 各種ストック報酬.
					List<LdbGame.Stock> li_stocks = new List<LdbGame.Stock> ();
					// Each stock reward reads keys 00 to 03, 05 and 06. The special rate copies
					// the normal rate because no separate value is sent for it.
					for ( int stocks = 0; stocks < j ["03"] [key_match] ["05"].Count; stocks++ ) {
						string key_stocks = String.Format ( "{0:D2}", stocks );
						
						LdbGame.Stock wk_stocks = new LdbGame.Stock ();
						wk_stocks.type = (int)j ["03"] [key_match] ["05"] [key_stocks] ["00"];
						wk_stocks.param = (int)j ["03"] [key_match] ["05"] [key_stocks] ["01"];
						wk_stocks.name = j ["03"] [key_match] ["05"] [key_stocks] ["02"].ToString ();
						wk_stocks.num = (int)j ["03"] [key_match] ["05"] [key_stocks] ["03"];
						wk_stocks.get_rate = float.Parse ( j ["03"] [key_match] ["05"] [key_stocks] ["05"].ToString () );
						wk_stocks.get_rate_sp = wk_stocks.get_rate;
						wk_stocks.get_rate_assho = float.Parse ( j ["03"] [key_match] ["05"] [key_stocks] ["06"].ToString () );
						// ポイントの場合、個数は 1 で固定.
						if(wk_stocks.type == 10) {
							wk_stocks.num = 1;
						}
						// タイプが -1 のものは除外する
						if(wk_stocks.type != -1) {
							li_stocks.Add ( wk_stocks );
						}
					}
					wk_match_data.stocks = li_stocks.ToArray ();
					
					// 天候.
					List<LdbWeather.WeatherProb> li_weather = new List<LdbWeather.WeatherProb> ();
					for ( int weather = 0; weather < j ["03"] [key_match] ["06"].Count; weather++ ) {
						string key_weather = String.Format ( "{0:D2}", weather );
					
						LdbWeather.WeatherProb wk_weather = new LdbWeather.WeatherProb ();
						wk_weather.weather_id = (int)j ["03"] [key_match] ["06"] [key_weather] ["00"];
						wk_weather.probability = (int)j ["03"] [key_match] ["06"] [key_weather] ["01"];
						
						li_weather.Add ( wk_weather );
					}
					wk_match_data.weather = li_weather.ToArray ();
					// Probabilities are summed per weather group. Example: weathers in group 5
					// with 30 and 20 plus one weather in group 7 with 50 give group 5 at 50 and
					// group 7 at 50.
					var table_weather = LDBManager.Instance.GetTable<LdbWeather>();
					var weather_len = wk_match_data.weather.Length;
					var weather_to_prob_group = new Dictionary<int, float>();
					for(var i = 0; i < weather_len; i++) {
						var wgp_id = table_weather.GetWeatherGroupId(wk_match_data.weather[i].weather_id);
						if(!weather_to_prob_group.ContainsKey(wgp_id)) {
							weather_to_prob_group.Add(wgp_id, wk_match_data.weather[i].probability);
						} else {
							weather_to_prob_group[wgp_id] = weather_to_prob_group[wgp_id] + wk_match_data.weather[i].probability;
						}
						
					}
					// The pairs are ordered by descending group id, so the example above ends up
					// as (7, 50) followed by (5, 50).
					var weather_pairs = new List<KeyValuePair<int, float>>(weather_to_prob_group);
					weather_pairs.Sort(delegate(KeyValuePair<int, float> _x, KeyValuePair<int, float> _y) {
						return (_y.Key - _x.Key);
					});
					// A fresh list is stored, so the match data does not share this working list.
					wk_match_data.weather_pairs = new List<KeyValuePair<int, float>>(weather_pairs);
					li_match_datas.Add ( wk_match_data );
				}
				// 念のため昇順で並べ替えておく。
				li_match_datas.Sort ( delegate ( MATCH_DATA _a, MATCH_DATA _b ) {
					// Ordered by ascending match_id. The period lookups assume the periods are in
					// time order, which holds as long as ids rise with start time.
					return ( _a.match_id - _b.match_id );
				} );
				match_datas = li_match_datas.ToArray ();
				
				// クラスタ報酬.
				List<RANK_REWARD> li_team_rewards = new List<RANK_REWARD> ();
				for ( int team_reward = 0; team_reward < j ["04"].Count; team_reward++ ) {
					string key_team_reward = String.Format ( "{0:D2}", team_reward );
					
					RANK_REWARD wk_team_reward = new RANK_REWARD ();
					// Team rewards carry one rank each, so end_rank simply repeats start_rank.
					wk_team_reward.start_rank = (int)j ["04"] [key_team_reward] ["00"];
					wk_team_reward.end_rank = wk_team_reward.start_rank;
					
					List<REWARD_DATA> li_rewards = new List<REWARD_DATA> ();
					for ( int reward = 0; reward < j ["04"] [key_team_reward] ["01"].Count; reward++ ) {
						string key_reward = String.Format ( "{0:D2}", reward );
						
						REWARD_DATA wk_reward_data = new REWARD_DATA ();
						wk_reward_data.type = (int)j ["04"] [key_team_reward] ["01"] [key_reward] ["00"];
						wk_reward_data.param = (int)j ["04"] [key_team_reward] ["01"] [key_reward] ["01"];
						wk_reward_data.name = j ["04"] [key_team_reward] ["01"] [key_reward] ["02"].ToString ();
						wk_reward_data.num = (int)j ["04"] [key_team_reward] ["01"] [key_reward] ["03"];
						// ポイントの場合、個数は 1 で固定.
						if(wk_reward_data.type == 10) {
							wk_reward_data.num = 1;
						}
						// タイプが -1 のものは除外する
						if(wk_reward_data.type != -1) {
							li_rewards.Add ( wk_reward_data );
						}
					}
					
					// Reward entries of type -1 were skipped above, so this array can be shorter
					// than the server list or even empty.
					wk_team_reward.rewards = li_rewards.ToArray ();
					
					li_team_rewards.Add ( wk_team_reward );
				}
				// 念のため昇順で並べ替えておく。
				li_team_rewards.Sort ( delegate ( RANK_REWARD _a, RANK_REWARD _b ) {
					return ( _a.start_rank - _b.start_rank );
				} );
				// Ordered by ascending start_rank so the list reads from first place downward.
				team_rewards = li_team_rewards.ToArray ();
				
				// 日別報酬.
				List<DAILY_REWARD> li_daily_rewards = new List<DAILY_REWARD> ();
				for ( int daily = 0; daily < j ["05"].Count; daily++ ) {
					string key_daily = String.Format ( "{0:D2}", daily );
					
					DAILY_REWARD wk_daily_reward = new DAILY_REWARD ();
					// The sort key is the part before the first '#', while match_id keeps the
					// whole string. Example: "3#2" gives sort_key 3 and match_id "3#2"; an empty
					// first part leaves sort_key at 0.
					string[] parameter_sort_key = j ["05"] [key_daily] ["00"].ToString ().Split ( '#' );
					if ( parameter_sort_key != null && 0 < parameter_sort_key.Length && !string.IsNullOrEmpty ( parameter_sort_key [0] ) ) {
						wk_daily_reward.sort_key = int.Parse ( parameter_sort_key [0] );
					}
					wk_daily_reward.match_id = j ["05"] [key_daily] ["00"].ToString ();
					wk_daily_reward.title = j ["05"] [key_daily] ["01"].ToString ();
					
					List<RANK_REWARD> li_ranks = new List<RANK_REWARD> ();
					for ( int rank = 0; rank < j ["05"] [key_daily] ["02"].Count; rank++ ) {
						string key_rank = String.Format ( "{0:D2}", rank );
						
						RANK_REWARD wk_rank = new RANK_REWARD ();
						wk_rank.start_rank = (int)j ["05"] [key_daily] ["02"] [key_rank] ["00"];
						// Daily rewards are also single-rank entries, so end_rank repeats
						// start_rank.
						wk_rank.end_rank = wk_rank.start_rank;
						
						List<REWARD_DATA> li_rewards = new List<REWARD_DATA> ();
						for ( int reward = 0; reward < j ["05"] [key_daily] ["02"] [key_rank] ["01"].Count; reward++ ) {
							string key_reward = String.Format ( "{0:D2}", reward );
							
							REWARD_DATA wk_reward_data = new REWARD_DATA ();
							wk_reward_data.type = (int)j ["05"] [key_daily] ["02"] [key_rank] ["01"] [key_reward] ["00"];
							wk_reward_data.param = (int)j ["05"] [key_daily] ["02"] [key_rank] ["01"] [key_reward] ["01"];
							wk_reward_data.name = j ["05"] [key_daily] ["02"] [key_rank] ["01"] [key_reward] ["02"].ToString ();
							wk_reward_data.num = (int)j ["05"] [key_daily] ["02"] [key_rank] ["01"] [key_reward] ["03"];
							// ポイントの場合、個数は 1 で固定.
							if(wk_reward_data.type == 10) {
								wk_reward_data.num = 1;
							}
							// タイプが -1 のものは除外する
							if(wk_reward_data.type != -1) {
								li_rewards.Add ( wk_reward_data );
							}
						}
						
						wk_rank.rewards = li_rewards.ToArray ();
						
						li_ranks.Add ( wk_rank );
					}
					// 念のため昇順で並べ替えておく。
					li_ranks.Sort ( delegate ( RANK_REWARD _a, RANK_REWARD _b ) {
						return ( _a.start_rank - _b.start_rank );
					} );
					wk_daily_reward.ranks = li_ranks.ToArray ();
					
					li_daily_rewards.Add ( wk_daily_reward );
				}
				// 念のため昇順で並べ替えておく。
				li_daily_rewards.Sort ( delegate ( DAILY_REWARD _a, DAILY_REWARD _b ) {
					return ( _a.sort_key - _b.sort_key );
				} );
				// Ordered by the numeric sort_key, not by the match_id string.
				daily_rewards = li_daily_rewards.ToArray ();
				
				// クラスタ別日別報酬.
				List<DAILY_IN_TEAM_REWARD> li_daily_in_team_rewards = new List<DAILY_IN_TEAM_REWARD> ();
				// Key 14 follows the same layout as key 05, wrapped per team, except that each
				// rank entry here sends its own end rank.
				for ( int in_team = 0; in_team < j ["14"].Count; in_team++ ) {
					string key_in_team = String.Format ( "{0:D2}", in_team );
					
					DAILY_IN_TEAM_REWARD wk_daily_in_team_rewards = new DAILY_IN_TEAM_REWARD ();
					wk_daily_in_team_rewards.team_id = (int)j ["14"] [key_in_team] ["00"];
					
					List<DAILY_REWARD> li_daily_rewards2 = new List<DAILY_REWARD> ();
					for ( int daily = 0; daily < j ["14"] [key_in_team] ["01"].Count; daily++ ) {
						string key_daily = String.Format ( "{0:D2}", daily );
						
						DAILY_REWARD wk_daily_reward = new DAILY_REWARD ();
						string[] parameter_sort_key = j ["14"] [key_in_team] ["01"] [key_daily] ["00"].ToString ().Split ( '#' );
						if ( parameter_sort_key != null && 0 < parameter_sort_key.Length && !string.IsNullOrEmpty ( parameter_sort_key [0] ) ) {
							wk_daily_reward.sort_key = int.Parse ( parameter_sort_key [0] );
						}
						wk_daily_reward.match_id = j ["14"] [key_in_team] ["01"] [key_daily] ["00"].ToString ();
						wk_daily_reward.title = j ["14"] [key_in_team] ["01"] [key_daily] ["01"].ToString ();
						
						List<RANK_REWARD> li_ranks = new List<RANK_REWARD> ();
						for ( int rank = 0; rank < j ["14"] [key_in_team] ["01"] [key_daily] ["02"].Count; rank++ ) {
							string key_rank = String.Format ( "{0:D2}", rank );
							
							RANK_REWARD wk_rank = new RANK_REWARD ();
							wk_rank.start_rank = (int)j ["14"] [key_in_team] ["01"] [key_daily] ["02"] [key_rank] ["00"];
							// In this layout key 01 is the end rank and the rewards move to key
							// 02, which differs from the daily rewards under key 05.
							wk_rank.end_rank = (int)j ["14"] [key_in_team] ["01"] [key_daily] ["02"] [key_rank] ["01"];
							
							List<REWARD_DATA> li_rewards = new List<REWARD_DATA> ();
							for ( int reward = 0; reward < j ["14"] [key_in_team] ["01"] [key_daily] ["02"] [key_rank] ["02"].Count; reward++ ) {
								string key_reward = String.Format ( "{0:D2}", reward );
								
								REWARD_DATA wk_reward_data = new REWARD_DATA ();
								wk_reward_data.type = (int)j ["14"] [key_in_team] ["01"] [key_daily] ["02"] [key_rank] ["02"] [key_reward] ["00"];
								wk_reward_data.param = (int)j ["14"] [key_in_team] ["01"] [key_daily] ["02"] [key_rank] ["02"] [key_reward] ["01"];
								wk_reward_data.name = j ["14"] [key_in_team] ["01"] [key_daily] ["02"] [key_rank] ["02"] [key_reward] ["02"].ToString ();
								wk_reward_data.num = (int)j ["14"] [key_in_team] ["01"] [key_daily] ["02"] [key_rank] ["02"] [key_reward] ["03"];
								// ポイントの場合、個数は 1 で固定.
								if(wk_reward_data.type == 10) {
									wk_reward_data.num = 1;
								}
								// タイプが -1 のものは除外する
								if(wk_reward_data.type != -1) {
									li_rewards.Add ( wk_reward_data );
								}
							}
							
							wk_rank.rewards = li_rewards.ToArray ();
							
							li_ranks.Add ( wk_rank );
						}
						// 念のため昇順で並べ替えておく。
						li_ranks.Sort ( delegate ( RANK_REWARD _a, RANK_REWARD _b ) {
							return ( _a.start_rank - _b.start_rank );
						} );
						wk_daily_reward.ranks = li_ranks.ToArray ();
						
						li_daily_rewards2.Add ( wk_daily_reward );
					}
					// 念のため昇順で並べ替えておく。
					li_daily_rewards2.Sort ( delegate ( DAILY_REWARD _a, DAILY_REWARD _b ) {
						return ( _a.sort_key - _b.sort_key );
					} );
					wk_daily_in_team_rewards.daily_rewards = li_daily_rewards2.ToArray ();
					
					li_daily_in_team_rewards.Add ( wk_daily_in_team_rewards );
				}
				// 念のため昇順で並べ替えておく。
				li_daily_in_team_rewards.Sort ( delegate ( DAILY_IN_TEAM_REWARD _a, DAILY_IN_TEAM_REWARD _b ) {
					return ( _a.team_id - _b.team_id );
				} );
				// Ordered by ascending team_id, like ranking_rewards below.
				daily_in_team_rewards = li_daily_in_team_rewards.ToArray ();
				
				// ポイント報酬.
				List<POINT_REWARD> li_point_rewards = new List<POINT_REWARD> ();
				// Ordered below by ascending required points, which GetPointToNextPointReward and
				// GetNextPointReward depend on to find the next threshold.
				for ( int point = 0; point < j ["06"].Count; point++ ) {
					string key_point = String.Format ( "{0:D2}", point );
					
					POINT_REWARD wk_point_reward = new POINT_REWARD ();
					wk_point_reward.point = (int)j ["06"] [key_point] ["00"];
					
					List<REWARD_DATA> li_rewards = new List<REWARD_DATA> ();
					for ( int reward = 0; reward < j ["06"] [key_point] ["01"].Count; reward++ ) {
						string key_reward = String.Format ( "{0:D2}", reward );
						
						REWARD_DATA wk_reward_data = new REWARD_DATA ();
						wk_reward_data.type = (int)j ["06"] [key_point] ["01"] [key_reward] ["00"];
						wk_reward_data.param = (int)j ["06"] [key_point] ["01"] [key_reward] ["01"];
						wk_reward_data.name = j ["06"] [key_point] ["01"] [key_reward] ["02"].ToString ();
						wk_reward_data.num = (int)j ["06"] [key_point] ["01"] [key_reward] ["03"];
						// ポイントの場合、個数は 1 で固定.
						if(wk_reward_data.type == 10) {
							wk_reward_data.num = 1;
						}
						// タイプが -1 のものは除外する
						if(wk_reward_data.type != -1) {
							li_rewards.Add ( wk_reward_data );
						}
					}
					
					wk_point_reward.rewards = li_rewards.ToArray ();
					
					li_point_rewards.Add ( wk_point_reward );
				}
				// 念のため昇順で並べ替えておく。
				li_point_rewards.Sort ( delegate ( POINT_REWARD _a, POINT_REWARD _b ) {
					return ( _a.point - _b.point );
				} );
				point_rewards = li_point_rewards.ToArray ();
				
				// 所属クラスタ別順位報酬.
				List<RANKING_REWARD> li_ranking_rewards = new List<RANKING_REWARD> ();
				// Per-team rank-band rewards; each band carries its own start and end rank.
				for ( int team = 0; team < j ["07"].Count; team++ ) {
					string key_team = String.Format ( "{0:D2}", team );
					
					RANKING_REWARD wk_ranking_reward = new RANKING_REWARD ();
					wk_ranking_reward.team_id = (int)j ["07"] [key_team] ["00"];
					
					List<RANK_REWARD> li_ranks = new List<RANK_REWARD> ();
					for ( int rank = 0; rank < j ["07"] [key_team] ["01"].Count; rank++ ) {
						string key_rank = String.Format ( "{0:D2}", rank );
						
						RANK_REWARD wk_rank = new RANK_REWARD ();
						wk_rank.start_rank = (int)j ["07"] [key_team] ["01"] [key_rank] ["00"];
						// Bands are sorted by start_rank only, so overlapping bands keep whatever
						// order the sort produces.
						wk_rank.end_rank = (int)j ["07"] [key_team] ["01"] [key_rank] ["01"];
						
						List<REWARD_DATA> li_rewards = new List<REWARD_DATA> ();
						for ( int reward = 0; reward < j ["07"] [key_team] ["01"] [key_rank] ["02"].Count; reward++ ) {
							string key_reward = String.Format ( "{0:D2}", reward );
							
							REWARD_DATA wk_reward_data = new REWARD_DATA ();
							wk_reward_data.type = (int)j ["07"] [key_team] ["01"] [key_rank] ["02"] [key_reward] ["00"];
							wk_reward_data.param = (int)j ["07"] [key_team] ["01"] [key_rank] ["02"] [key_reward] ["01"];
							wk_reward_data.name = j ["07"] [key_team] ["01"] [key_rank] ["02"] [key_reward] ["02"].ToString ();
							wk_reward_data.num = (int)j ["07"] [key_team] ["01"] [key_rank] ["02"] [key_reward] ["03"];
							// ポイントの場合、個数は 1 で固定.
							if(wk_reward_data.type == 10) {
								wk_reward_data.num = 1;
							}
							// タイプが -1 のものは除外する
							if(wk_reward_data.type != -1) {
								li_rewards.Add ( wk_reward_data );
							}
						}
						
						wk_rank.rewards = li_rewards.ToArray ();
						
						li_ranks.Add ( wk_rank );
					}
					// 念のため昇順で並べ替えておく。
					li_ranks.Sort ( delegate ( RANK_REWARD _a, RANK_REWARD _b ) {
						return ( _a.start_rank - _b.start_rank );
					} );
					wk_ranking_reward.ranks = li_ranks.ToArray ();
					
					li_ranking_rewards.Add ( wk_ranking_reward );
				}
				// 念のため昇順で並べ替えておく。
				li_ranking_rewards.Sort ( delegate ( RANKING_REWARD _a, RANKING_REWARD _b ) {
					return ( _a.team_id - _b.team_id );
				} );
				ranking_rewards = li_ranking_rewards.ToArray ();
				
				// スペシャル選手.
				List<SPECIAL_PLAYER> li_special_players = new List<SPECIAL_PLAYER> ();
				for ( int player = 0; player < j ["08"].Count; player++ ) {
					string key_player = String.Format ( "{0:D2}", player );
				
					SPECIAL_PLAYER wk_special_players = new SPECIAL_PLAYER ();
					wk_special_players.player_id = (int)j ["08"] [key_player] ["00"];
					wk_special_players.bonus = (int)j ["08"] [key_player] ["01"];
					wk_special_players.disp_flag = (int)j ["08"] [key_player] ["02"];
					wk_special_players.awake_disp_flag = (int)j ["08"] [key_player] ["03"];
					wk_special_players.disp_order = (int)j ["08"] [key_player] ["04"];
					// 選手IDが -1 のものは除外する
					if(wk_special_players.player_id != -1) {
						li_special_players.Add ( wk_special_players );
					}
				}
				// 念のため昇順で並べ替えておく。
				li_special_players.Sort ( delegate ( SPECIAL_PLAYER _a, SPECIAL_PLAYER _b ) {
					return ( _a.disp_order - _b.disp_order );
				} );
				// Ordered by disp_order, after entries with player_id -1 were dropped.
				special_players = li_special_players.ToArray ();
				
				// 定数.
				constant_data.ranking_disp_num = (int)j ["09"];
				constant_data.sp_player_limit_break = (int)j ["10"] ["00"] ["00"];
				constant_data.sp_player_goal = float.Parse ( j ["10"] ["00"] ["01"].ToString () );
				constant_data.sp_player_asist = float.Parse ( j ["10"] ["00"] ["02"].ToString () );
				// When the per-position ratings are absent, all four fall back to 1, which leaves
				// a rating unchanged when it is used as a multiplier.
				if ( ((System.Collections.IDictionary)j ["10"] ["00"]).Contains ( "04" ) ) {
					constant_data.sp_player_fw_rating = float.Parse ( j ["10"] ["00"] ["04"] ["00"] ["00"].ToString () );
					constant_data.sp_player_mf_rating = float.Parse ( j ["10"] ["00"] ["04"] ["00"] ["01"].ToString () );
					constant_data.sp_player_df_rating = float.Parse ( j ["10"] ["00"] ["04"] ["00"] ["02"].ToString () );
					constant_data.sp_player_gk_rating = float.Parse ( j ["10"] ["00"] ["04"] ["00"] ["03"].ToString () );
				} else {
					constant_data.sp_player_fw_rating = 1f;
					constant_data.sp_player_mf_rating = 1f;
					constant_data.sp_player_df_rating = 1f;
					constant_data.sp_player_gk_rating = 1f;
				}
				constant_data.base_point_goal = (int)j ["10"] ["01"] ["00"];
				constant_data.bonus_win = (int)j ["10"] ["01"] ["01"];
				constant_data.bonus_assho = (int)j ["10"] ["01"] ["02"];
				constant_data.rank_upper = float.Parse ( j ["10"] ["01"] ["03"].ToString () );
				constant_data.rank_same = float.Parse ( j ["10"] ["01"] ["04"].ToString () );
				constant_data.rank_lower = float.Parse ( j ["10"] ["01"] ["05"].ToString () );
				// クラスタ情報 ( クラスタボーナスのベース値. )
				if ( ((System.Collections.IDictionary)j ["10"] ["01"]).Contains ( "06" ) ) {
					// The team bonus base is stored in user_info, where -1 means none was sent.
					// ResponseCompetitionStart later replaces it with the current value.
					user_info.team_bonus = float.Parse ( j ["10"] ["01"] ["06"].ToString () );
				} else {
					user_info.team_bonus = -1f;
				}
				// ★条件.
				List<STAR_GET_CONDITION_DATA> li_get_conditin_datas = new List<STAR_GET_CONDITION_DATA> ();
				// Example: entries with types 1, 0 and 2 leave only the type 0 entry; the entry
				// with type 2 is never read.
				if ( ((System.Collections.IDictionary)j).Contains ( "11" ) ) {
					for ( int star = 0; star < j ["11"].Count; star++ ) {
						string key_star = String.Format ( "{0:D2}", star );
					
						STAR_GET_CONDITION_DATA wk_get_conditon_datas = new STAR_GET_CONDITION_DATA ();
						wk_get_conditon_datas.type = (int)j ["11"] [key_star] ["00"];
						wk_get_conditon_datas.value = (int)j ["11"] [key_star] ["01"];
						wk_get_conditon_datas.star_count = (int)j ["11"] [key_star] ["02"];
						
						// トップ1位が見つかった場合は、それ以降は不要.
						if ( wk_get_conditon_datas.type == 0 ) {
							li_get_conditin_datas.Clear ();
							li_get_conditin_datas.Add ( wk_get_conditon_datas );
							break;
						}
					
						li_get_conditin_datas.Add ( wk_get_conditon_datas );
					}
				}
				// When key 11 is missing, this is an empty array rather than null.
				star_get_condition_data = li_get_conditin_datas.ToArray ();
				// 連勝数.
				user_info.successive_win = ((System.Collections.IDictionary)j).Contains ( "12" ) ? (int)j ["12"] : 0;
				// 追い上げボーナス判定用試合数.
				user_info.behind_bonus_match_num = ((System.Collections.IDictionary)j).Contains ( "15" ) ? (int)j ["15"] : 0;
				
				// クラスタ獲得ポイント情報 ( 最も新しいクラスタポイント情報で構わない。中身は継続用. )
				if(team_point == null) {
					// Created only once and then kept. Bonuses set by DecideMatchingPlayer and
					// ResponseCompetitionStart survive later event responses.
					team_point = new TEAM_POINT ();
				}
				
				// フィーバータイム.
				List<CONSTANT_DATA.FEVER_TIME> times = new List<CONSTANT_DATA.FEVER_TIME>();
				if(((System.Collections.IDictionary)j).Contains ( "17" )) {
					times.Clear ();
					var dat17 = j["17"];
					for(var i = 0; i < dat17.Count; i++) {
						var index = String.Format("{0:D2}", i);
						var tag = dat17[index];
						// Fever entries whose open or close time is empty are skipped entirely
						// rather than stored with default dates.
						if(!String.IsNullOrEmpty(tag["02"].ToString()) && !String.IsNullOrEmpty(tag["03"].ToString())) {
							// 情報を追加.
							var ft = new CONSTANT_DATA.FEVER_TIME();
							// グループ識別子.
							ft.group_id = (int)tag["00"];
							// 日別マスタ識別子.
							ft.match_id = (int)tag["01"];
							// 有効期間.
							ft.open_time = DateTime.Parse(tag["02"].ToString());
							ft.close_time = DateTime.Parse(tag["03"].ToString());
							// パラメータ.
							List<CONSTANT_DATA.FEVER_TIME.PARAMETER> parameters = new List<CONSTANT_DATA.FEVER_TIME.PARAMETER>();
							for(int param = 0; param < tag["04"].Count; param++) {
								string index_param = String.Format("{0:D2}", param);
								var param_tag = tag["04"][index_param];
								var wt_param = new CONSTANT_DATA.FEVER_TIME.PARAMETER();
								// 試合数.
								wt_param.match_num = (int)param_tag["00"];
								// 勝利数.
								wt_param.win_num = (int)param_tag["01"];
								// ポイント倍率.
								wt_param.point_rate = float.Parse(param_tag["02"].ToString());
								parameters.Add(wt_param);
							}
							ft.parameters = parameters.ToArray();
							times.Add(ft);
						}
					}
				}
				// Always assigned, as an empty array when key 17 is absent.
				// GetOccurringFeverTimeInfo reads its Length without a null check, so this has to
				// run before that method is used.
				constant_data.fever_times = times.ToArray();
			} catch ( Exception ) {
			}
		}
	}
	
	// ==== バトルリーグ用　リーグ参加受付 ====
	public void GetCompetitionJoin (int _join_team_id)
	{
		// Stored before the request is sent so that ResponseCompetitionJoin can adopt this team
		// when the server accepts the request.
		this.request_entry_team_id = _join_team_id;
		StartCoroutine ( _competition_join ( _join_team_id ) );
	}
	
	private IEnumerator _competition_join ( int _join_team_id )
	{
		NwCmdCompetitionJoin nc = NetworkManager.Instance.GetCmd<NwCmdCompetitionJoin> ();
		// Polls once per frame until the join command finishes, then fires the delegate followed
		// by the Action, clearing each after use.
		nc.ExecCmd ( _join_team_id );
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		if ( onGetCompetitionJoinFinish != null ) {
			onGetCompetitionJoinFinish();
			onGetCompetitionJoinFinish = null;
		}
		if ( actionGetCompetitionJoinFinish != null ) {
			actionGetCompetitionJoinFinish ();
			actionGetCompetitionJoinFinish = null;
		}
	}

	public void ResponseCompetitionJoin ( LitJson.JsonData j )
	{
		if ( j.IsObject ) {
			try {
				join_error = (int)j ["00"];
				
				// エントリー成功！
				if ( this.join_error == 0 && GetTeamData ( request_entry_team_id ).id != -1 ) {
					this.user_info.team_id = this.request_entry_team_id;
				}
				
				if (((System.Collections.IDictionary)j).Contains("01")) {
					LdbMission mission = LDBManager.Instance.GetTable<LdbMission> ();
					// A mission id, when present, is forwarded to LdbMission, independent of
					// whether the join succeeded.
					mission.SetMissionClearFlag( (int)j ["01"] );
				}
			} catch ( Exception ) {
			}
		}
	}
	
	// ==== バトルリーグ用　リーグ参加 ====
	public void GetCompetitionReJoin ( int _join_team_id )
	{
		this.request_reentry_team_id = _join_team_id;
		StartCoroutine ( _competition_rejoin (_join_team_id) );
	}
	
	private IEnumerator _competition_rejoin ( int _join_team_id )
	{
		NwCmdCompetitionReJoin nc = NetworkManager.Instance.GetCmd<NwCmdCompetitionReJoin> ();
		// Waits for the rejoin command, then fires only the Action callback.
		nc.ExecCmd ( _join_team_id );
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		if ( actionGetCompetitionReJoinFinish != null ) {
			actionGetCompetitionReJoinFinish ();
			actionGetCompetitionReJoinFinish = null;
		}
	}

	public void ResponseCompetitionReJoin ( LitJson.JsonData j )
	{
		if ( j.IsObject ) {
			try {
				rejoin_error = (int)j ["00"];

				// 切り替え成功！
				if ( this.rejoin_error == 0 && GetTeamData ( request_reentry_team_id ).id != -1 ) {
					// As with joining, the switch is applied only when the error is 0 and the
					// requested team appears in team_datas.
					this.user_info.team_id = this.request_reentry_team_id;
				}
			} catch ( Exception ) {
			}
		}
	}

	public void GetCompetitionPoint ()
	{
		// The handlers in the coroutine run after the command has finished, in the same order as
		// for the other requests.
		StartCoroutine ( _get_competition_point () );
	}
	
	private IEnumerator _get_competition_point ()
	{
		NwCmdCompetitionPoint nc = NetworkManager.Instance.GetCmd<NwCmdCompetitionPoint> ();
		nc.ExecCmd ();
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		if ( onGetCompetitionPointFinish != null ) {
			onGetCompetitionPointFinish ();
			onGetCompetitionPointFinish = null;
		}
		if ( actionGetCompetitionPointFinish != null ) {
			actionGetCompetitionPointFinish ();
			actionGetCompetitionPointFinish = null;
		}
	}

	public void ResponseCompetitionPoint ( LitJson.JsonData j )
	{
		if ( j.IsObject ) {
			try {
				LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
				DateTime now_date = user.GetNow ();
				// 各ポイントの取得時刻.
				DateTime point_date = String.IsNullOrEmpty ( j ["00"].ToString() ) ? now_date : DateTime.Parse ( j ["00"].ToString () );
				
				// マイページ用のユーザー情報.
				USER_INFO.DATE_VALUE user_point = new USER_INFO.DATE_VALUE();
				// ユーザーポイント.
				user_point.count_date = now_date;
				// The point and win values are stamped with the local now, while rank_in_team
				// below is stamped with the server's count time.
				user_point.value = (int)j ["01"];
				user_info.point = user_point;
				// ユーザーランク（所属ＩＤ内）(ランキング外の場合は不正な値).
				user_point = new USER_INFO.DATE_VALUE();
				user_point.count_date = point_date;
				user_point.value = (int)j ["02"];
				user_info.rank_in_team = user_point;
				// ユーザー勝数.
				user_point = new USER_INFO.DATE_VALUE();
				user_point.count_date = now_date;
				user_point.value = (int)j ["03"];
				user_info.win = user_point;
				// クラスタポイント.
				List<DAILY_CLAN_INFO> daily_infos = new List<DAILY_CLAN_INFO> ();
				for ( int daily = 0; daily < j ["04"].Count; daily++ ) {
					string key_daily = String.Format ( "{0:D2}", daily );
					
					DAILY_CLAN_INFO wk_daily_info = new DAILY_CLAN_INFO();
					wk_daily_info.match_id = (int)j ["04"] [key_daily] ["00"];
					wk_daily_info.count_time = String.IsNullOrEmpty ( j ["04"] [key_daily] ["02"].ToString () ) ? now_date : DateTime.Parse ( j ["04"] [key_daily] ["02"].ToString () );
					wk_daily_info.user_rank_in_team = (int)j ["04"] [key_daily] ["03"];
					// 全クラスタデータを用意する
					int team_data_num = team_datas.Length;
					List<DAILY_CLAN_INFO.CLAN_INFO> team_point_infos = new List<DAILY_CLAN_INFO.CLAN_INFO>();
					for ( int ti = 0; ti < team_data_num; ti++ ) {
						// デフォルトの値を作って
						DAILY_CLAN_INFO.CLAN_INFO wk_team_point = new DAILY_CLAN_INFO.CLAN_INFO();
						wk_team_point.team_id = -1;
						// 次に、サーバーから取得したクラスタ情報で上書きする
						// ※存在しない場合はデフォルトのまま
						for ( int cli = 0; cli < j ["04"] [key_daily] ["01"].Count; cli++ ) {
							string key_ci = String.Format ( "{0:D2}", cli );
							if ( team_datas [ti].id == (int)j ["04"] [key_daily] ["01"] [key_ci] ["00"] ) {
								wk_team_point.team_id = (int)j ["04"] [key_daily] ["01"] [key_ci] ["00"];
								wk_team_point.point = (int)j ["04"] [key_daily] ["01"] [key_ci] ["01"];
								break;
							}
						}
						// A team missing from the server list is still listed, with 0 points, so
						// every day row covers all known teams.
						if (wk_team_point.team_id == -1) {
							wk_team_point.team_id = team_datas [ti].id;
							wk_team_point.point = 0;
						}
						team_point_infos.Add ( wk_team_point );
					}
					// ポイントが取れていないクラスタは 0 点扱いとして並び替える
					team_point_infos.Sort ( delegate (DAILY_CLAN_INFO.CLAN_INFO _a, DAILY_CLAN_INFO.CLAN_INFO _b ) {
						// Example: team 2 with 100, team 1 with 100 and team 3 with 50 are ordered
						// 1, 2, 3; equal points fall back to the lower id.
						return ((_b.point - _a.point) != 0 ? (_b.point - _a.point) : (_a.team_id - _b.team_id));
					});
					wk_daily_info.clan_infos = team_point_infos.ToArray ();
					
					daily_infos.Add ( wk_daily_info );
				}
				// Days are ordered by ascending match_id, so the last element is the day with the
				// highest id; the total helpers take their team list from it.
				daily_infos.Sort ( delegate ( DAILY_CLAN_INFO _a, DAILY_CLAN_INFO _b ) {
					return _a.match_id - _b.match_id;
				} );
				daily_clan_infos = daily_infos.ToArray ();

				if ( ((System.Collections.IDictionary)j).Contains ( "05" ) ) {
					// 変動タイプボーナス用パラメータ。
					constant_data.variable_bonus = new CONSTANT_DATA.VARIABLE_BONUS ();
					// クラスタ順位の再計算を行う間隔.
					constant_data.variable_bonus.recalc_min = (int)j ["05"] [ "00" ];
					List<CONSTANT_DATA.VARIABLE_BONUS.COEFFICIENT> coefficients = new List<CONSTANT_DATA.VARIABLE_BONUS.COEFFICIENT>();
					for ( int key_coefficient = 0; key_coefficient < j["05"]["01"].Count; key_coefficient++ ) {
						string kc = String.Format ( "{0:D2}", key_coefficient );
						CONSTANT_DATA.VARIABLE_BONUS.COEFFICIENT w_coe = new CONSTANT_DATA.VARIABLE_BONUS.COEFFICIENT();
						w_coe.higher = (int)j ["05"] [ "01" ] [ kc ] [ "00" ];
						w_coe.lower = (int)j ["05"] [ "01" ] [ kc ] [ "01" ];
						w_coe.rate = float.Parse ( j ["05"] [ "01" ] [ kc ] [ "02" ].ToString () );
						coefficients.Add( w_coe );
					}
					// Ordered by descending higher value, so the coefficient with the largest step
					// comes first.
					coefficients.Sort(delegate ( CONSTANT_DATA.VARIABLE_BONUS.COEFFICIENT _a, CONSTANT_DATA.VARIABLE_BONUS.COEFFICIENT _b ) {
						return _b.higher - _a.higher;
					});
					constant_data.variable_bonus.coefficients = coefficients.ToArray ();
				} else {
					// Set to null when key 05 is absent, so readers of variable_bonus have to
					// expect null.
					constant_data.variable_bonus = null;
				}
			} catch ( Exception ) {
			}
		}
	}

	// === GET COMPETITION RANKING ===
	public void GetCompetitionRanking( int _team_id, int _start_position, int _user_ranking_flag )
	{
		// Recorded at request time. ResponseCompetitionRanking uses it to decide whether the
		// returned rank is overall (-1) or within a team.
		this.ranking_get_team_id = _team_id;
		StartCoroutine ( _get_competition_ranking ( _team_id, _start_position, _user_ranking_flag ) );
	}
	
	private IEnumerator _get_competition_ranking ( int _team_id, int _start_position, int _user_ranking_flag )
	{
		NwCmdCompetitionRanking nc = NetworkManager.Instance.GetCmd<NwCmdCompetitionRanking> ();
		nc.ExecCmd ( _team_id, _start_position, _user_ranking_flag );
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		if ( onGetCompetitionRankingFinish != null ) {
			onGetCompetitionRankingFinish ();
			onGetCompetitionRankingFinish = null;
		}
		if ( actionGetCompetitionRankingFinish != null ) {
			actionGetCompetitionRankingFinish ();
			actionGetCompetitionRankingFinish = null;
		}
	}

	public void ResponseCompetitionRanking ( LitJson.JsonData j )
	{
		if ( j.IsObject ) {
			try {
				// The count time has no empty-string fallback here; an unparsable value throws and
				// the response is dropped.
				DateTime now_date = DateTime.Parse ( j ["00"].ToString () );
				USER_INFO.DATE_VALUE userRank = new USER_INFO.DATE_VALUE ();
				userRank.count_date = now_date;
				userRank.value = (int)j ["01"];
				// rank_in_all には 順位が渡ってくるので、それ以外の場合は、rank_in_teamに保存する。
				if ( this.ranking_get_team_id == -1 ) {
					user_info.rank_in_all = userRank;
				} else {
					user_info.rank_in_team = userRank;
				}

				this.user_position = (int)j ["02"];

				this.ranking_info = new RANKING_INFO();
				this.ranking_info.count_date = now_date;
				List<RANKING_INFO.USER_INFO> user_info_list = new List<RANKING_INFO.USER_INFO>();

				for ( int user = 0; user < j ["03"].Count; user++ ) {
					string key_user = String.Format ( "{0:D2}", user );
					
					RANKING_INFO.USER_INFO wk_user_info = new RANKING_INFO.USER_INFO();
					wk_user_info.ranking_user_id = (int)j ["03"] [key_user] ["00"];				// ユーザーID user_id
					wk_user_info.ranking_team_name = j ["03"] [key_user] ["01"].ToString ();	// クラスタ名 team_name
					wk_user_info.ranking_emblem = (int)j ["03"] [key_user] ["02"];				// エンブレム emblem
					wk_user_info.ranking_team_id = (int)j ["03"] [key_user] ["03"];				// クラスタID team_id
					wk_user_info.ranking_order = (int)j ["03"] [key_user] ["04"];				// 順位 rank
					wk_user_info.ranking_point = (int)j ["03"] [key_user] ["05"];				// ポイント point
					wk_user_info.ranking_win_num = (int)j ["03"] [key_user] ["06"];				// 勝 win_num
					wk_user_info.keyman_player_mst_id = (int)j ["03"] [key_user] ["07"];		// キーマン選手ID keyman_player_id
					// The held-player id is parsed from its text form into a long.
					wk_user_info.keyman_player_mng_id = long.Parse (j ["03"] [key_user] ["08"].ToString ());		// キーマン選手所持ID keyman_player_mng_id
					wk_user_info.status_ban = (int)j ["03"] [key_user] ["09"];					// status_ban
					// Keys 10 to 12 are optional. A missing star or keyman level keeps the default
					// of 0 from the new object.
					if (((IDictionary)j ["03"] [key_user]).Contains ( "10" )) {
						wk_user_info.star = (int)j ["03"] [key_user] ["10"];						// スター獲得数 star
					}
					if (((IDictionary)j ["03"] [key_user]).Contains ( "11" )) {
						wk_user_info.keyman_level = (int)j ["03"] [key_user] ["11"];			// キーマン選手のレベル keyman_level
					}
					if (((IDictionary)j ["03"] [key_user]).Contains ( "12" )) {
						wk_user_info.keyman_offense_bonus = (int)j ["03"] [key_user] ["12"];		// keyman_offense_bonus
					} else {
						wk_user_info.star = 0;
					}
					user_info_list.Add(wk_user_info);
				}
				// Ordered by ascending ranking_order, whatever order the server sent.
				user_info_list.Sort(delegate ( RANKING_INFO.USER_INFO _a, RANKING_INFO.USER_INFO _b) {
					return (_a.ranking_order - _b.ranking_order);
				});
				this.ranking_info.users = user_info_list.ToArray();

				// The total number of entries on the server side, which can exceed the number of
				// users in this page.
				this.ranking_total_num = (int)j ["04"];	// 総件数 　total_num
			} catch ( Exception ) {
			}
		}
	}

	// ==== バトルリーグ用　マッチング ====
	public void GetCompetitionMatching ( int _target_team_id = -1 )
	{
		// Passing the default -1 sends no specific target team.
		StartCoroutine ( _get_competition_matching ( _target_team_id ) );
	}
	
	private IEnumerator _get_competition_matching ( int _target_team_id )
	{
		NwCmdCompetitionMatching nc = NetworkManager.Instance.GetCmd<NwCmdCompetitionMatching> ();
		nc.ExecCmd ( _target_team_id );
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		if ( onGetCompetitionMatchingFinish != null ) {
			onGetCompetitionMatchingFinish ();
			onGetCompetitionMatchingFinish = null;
		}
		if ( actionGetCompetitionMatchingFinish != null ) {
			actionGetCompetitionMatchingFinish ();
			actionGetCompetitionMatchingFinish = null;
		}
	}

	public void ResponseCompetitionMatching ( LitJson.JsonData j )
	{
		// Unlike the other Response methods, this one has no IsObject check and no try block, so a
		// malformed response throws out to the caller.
		this.matching_error = (int)j ["00"];

		if ( this.matching_error == 0 ) {
			int num = j ["01"].Count;
			// The array holds structs, so adversary[iadv].field writes directly into the element
			// stored in the array.
			this.adversary = new Adversary[num];
			for( int iadv = 0; iadv < num; iadv++ ) {
				string iKey = String.Format ( "{0:D2}", iadv );
				
				this.adversary [iadv].user_id                   = (int)j ["01"] [iKey] ["00"];
				this.adversary [iadv].team_name               = j["01"][iKey]["01"].ToString ();
				this.adversary [iadv].user_level                = (int)j ["01"] [iKey] ["02"];
				this.adversary [iadv].emblem        = (int)j ["01"] [iKey] ["03"];
				this.adversary [iadv].team_id                    = (int)j ["01"] [iKey] ["04"];
				this.adversary [iadv].point_bonus = float.Parse ( j ["01"] [iKey] ["05"].ToString () );
				this.adversary [iadv].cp                        = (int)j ["01"] [iKey] ["06"];

				this.adversary [iadv].keyman_player_id          = (int)j ["01"] [iKey] ["07"];
				this.adversary [iadv].keyman_level              = (int)j ["01"] [iKey] ["08"];
				this.adversary [iadv].keyman_skill_1_level      = (int)j ["01"] [iKey] ["09"];
				this.adversary [iadv].keyman_skill_2_level      = (int)j ["01"] [iKey] ["10"];
				this.adversary [iadv].keyman_bonus.shoot             = (int)j ["01"] [iKey] ["11"];
				this.adversary [iadv].keyman_bonus.dribble           = (int)j ["01"] [iKey] ["12"];
				this.adversary [iadv].keyman_bonus.pass              = (int)j ["01"] [iKey] ["13"];
				this.adversary [iadv].keyman_bonus.tackle            = (int)j ["01"] [iKey] ["14"];
				this.adversary [iadv].keyman_bonus.passcut           = (int)j ["01"] [iKey] ["15"];
				this.adversary [iadv].keyman_bonus.saving            = (int)j ["01"] [iKey] ["16"];
				this.adversary [iadv].keyman_bonus.highball          = (int)j ["01"] [iKey] ["17"];
				this.adversary [iadv].keyman_bonus.pksave            = (int)j ["01"] [iKey] ["18"];
				this.adversary [iadv].keyman_bonus.feed              = (int)j ["01"] [iKey] ["19"];
				this.adversary [iadv].keyman_bonus.response          = (int)j ["01"] [iKey] ["20"];
				this.adversary [iadv].keyman_bonus.stamina           = (int)j ["01"] [iKey] ["21"];
				this.adversary [iadv].keyman_bonus.power             = (int)j ["01"] [iKey] ["22"];
				this.adversary [iadv].keyman_bonus.speed             = (int)j ["01"] [iKey] ["23"];
				this.adversary [iadv].keyman_bonus.offense       = (int)j ["01"] [iKey] ["24"];
				this.adversary [iadv].keyman_bonus.defence       = (int)j ["01"] [iKey] ["25"];
				this.adversary [iadv].total_of                  = (int)j ["01"] [iKey] ["26"];
				this.adversary [iadv].total_df                  = (int)j ["01"] [iKey] ["27"];
				this.adversary [iadv].keyman_current.shoot           = (int)j ["01"] [iKey] ["28"];
				this.adversary [iadv].keyman_current.dribble         = (int)j ["01"] [iKey] ["29"];
				this.adversary [iadv].keyman_current.pass            = (int)j ["01"] [iKey] ["30"];
				this.adversary [iadv].keyman_current.tackle          = (int)j ["01"] [iKey] ["31"];
				this.adversary [iadv].keyman_current.passcut         = (int)j ["01"] [iKey] ["32"];
				this.adversary [iadv].keyman_current.saving          = (int)j ["01"] [iKey] ["33"];
				this.adversary [iadv].keyman_current.highball        = (int)j ["01"] [iKey] ["34"];
				this.adversary [iadv].keyman_current.pksave          = (int)j ["01"] [iKey] ["35"];
				this.adversary [iadv].keyman_current.feed            = (int)j ["01"] [iKey] ["36"];
				this.adversary [iadv].keyman_current.response        = (int)j ["01"] [iKey] ["37"];
				this.adversary [iadv].keyman_current.stamina         = (int)j ["01"] [iKey] ["38"];
				this.adversary [iadv].keyman_current.power           = (int)j ["01"] [iKey] ["39"];
				this.adversary [iadv].keyman_current.speed           = (int)j ["01"] [iKey] ["40"];
				this.adversary [iadv].keyman_current.offense     = (int)j ["01"] [iKey] ["41"];
				this.adversary [iadv].keyman_current.defence     = (int)j ["01"] [iKey] ["42"];
				this.adversary [iadv].keyman_player_mng_id      = long.Parse ( j ["01"] [iKey] ["43"].ToString () );
				this.adversary [iadv].keyman_skill_1_id         = (int)j ["01"] [iKey] ["44"];
				this.adversary [iadv].keyman_skill_2_id         = (int)j ["01"] [iKey] ["45"];

				// 留学データ
				var len = 0;
				// The study list counts as empty when the raw value is an empty string. It is also
				// treated as empty when its first entry starts with -1.
				if(!String.IsNullOrEmpty(j["01"][iKey]["46"].ToString())) {
					len = j["01"][iKey]["46"].Count;
				}
				// 互換性用
				if(len != 0 && (int)j["01"][iKey]["46"]["00"]["00"] == -1) {
					len = 0;
				}
				
				// Sized from the length worked out above, so it becomes a zero-length array when
				// there is no study data.
				this.adversary[iadv].studied_param = new LdbStudyAbroad.StudiedParam[len];
				for( int i = 0; i < len; i++ ) {
					var struct_name = String.Format ( "{0:D2}", i );
					this.adversary [iadv].studied_param[i].club_id = (int)j ["01"] [iKey] ["46"] [struct_name]["00"];
					this.adversary [iadv].studied_param[i].bonus.shoot_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["00"];
					this.adversary [iadv].studied_param[i].bonus.dribble_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["01"];
					this.adversary [iadv].studied_param[i].bonus.pass_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["02"];
					this.adversary [iadv].studied_param[i].bonus.tackle_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["03"];
					this.adversary [iadv].studied_param[i].bonus.passcut_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["04"];
					this.adversary [iadv].studied_param[i].bonus.saving_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["05"];
					this.adversary [iadv].studied_param[i].bonus.highball_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["06"];
					this.adversary [iadv].studied_param[i].bonus.pk_save_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["07"];
					this.adversary [iadv].studied_param[i].bonus.feed_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["08"];
					this.adversary [iadv].studied_param[i].bonus.response_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["09"];
					this.adversary [iadv].studied_param[i].bonus.stamina_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["10"];
					this.adversary [iadv].studied_param[i].bonus.power_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["11"];
					this.adversary [iadv].studied_param[i].bonus.speed_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["12"];
					this.adversary [iadv].studied_param[i].bonus.offense_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["13"];
					this.adversary [iadv].studied_param[i].bonus.defence_bonus = (int)j ["01"] [iKey] ["46"] [struct_name]["01"]["14"];
					// The ability list follows the same rules: an empty string gives length 0, and
					// a first value of -1 also gives length 0.
					var len2 = 0;
					if(!String.IsNullOrEmpty(j["01"][iKey]["46"][struct_name]["02"].ToString())) {
						len2 = j["01"][iKey]["46"][struct_name]["02"].Count;
					}
					// 互換性用
					if((int)j["01"][iKey]["46"][struct_name]["02"]["00"] == -1) {
						len2 = 0;
					}
					this.adversary[iadv].studied_param[i].get_ability_id = new int[len2];
					for( int j2 = 0; j2 < len2; j2++ ) {
						var sI = String.Format ( "{0:D2}", j2);
						this.adversary [iadv].studied_param [i].get_ability_id[j2] = (int)j ["01"] [iKey] ["46"] [struct_name] ["02"][sI];
					}
					this.adversary[iadv].studied_param[i].country_id = (int)j ["01"] [iKey] ["46"] [struct_name] ["03"];
				}
				this.adversary [iadv].keyman_studied_count = (int)j ["01"] [iKey] ["47"];
				this.adversary [iadv].keyman_is_studying = (int)j ["01"] [iKey] ["48"];
				// Skill 3 reads its id from key 50 and its level from key 49, the reverse of the
				// key order used for skills 1 and 2.
				this.adversary [iadv].keyman_skill_3_id = (int)j ["01"] [iKey] ["50"];
				this.adversary [iadv].keyman_skill_3_level = (int)j ["01"] [iKey] ["49"];
				// Skill 4 fields are optional and default to -1 when their keys are absent.
				if(((IDictionary)j ["01"] [iKey]).Contains ( "55" )) {
					this.adversary [iadv].keyman_skill_4_level = (int)j ["01"] [iKey] ["55"];
				} else {
					this.adversary [iadv].keyman_skill_4_level = -1;
				}
				if(((IDictionary)j ["01"] [iKey]).Contains ( "56" )) {
					this.adversary [iadv].keyman_skill_4_id = (int)j ["01"] [iKey] ["56"];
				} else {
					this.adversary [iadv].keyman_skill_4_id = -1;
				}
				this.adversary [iadv].isBan             = ((int)j ["01"] [iKey] ["51"] == 0 ? false : true);
				// Example: a server value of 2 gives rankType 1 and a value of 1 gives rankType 2.
				this.adversary [iadv].rankType          = 3 - (int)j ["01"] [iKey] ["52"];
				this.adversary [iadv].leagueId          = (int)j ["01"] [iKey] ["53"];
				if(((IDictionary)j ["01"] [iKey]).Contains ( "54" )) {
					this.adversary [iadv].star_num            = (int)j ["01"] [iKey] ["54"];
				} else {
					this.adversary [iadv].star_num            = 0;
				}
			}
			// The CP multipliers are overwritten only when present, so earlier values, or 0 before
			// any response, remain otherwise.
			if(((IDictionary)j).Contains ( "02" )) {
				constant_data.cp2_bonus = float.Parse ( j ["02"].ToString () );
			}
			if(((IDictionary)j).Contains ( "03" )) {
				constant_data.cp3_bonus = float.Parse ( j ["03"].ToString () );
			}
		} else {
			// On a matching error, the previous opponents are replaced by an empty array.
			this.adversary = new Adversary[0];
		}
	}

	public void DecideMatchingPlayer ( int _matching_user_id, int _use_cp = -1 )
	{
		// The loop does not break, so the last entry with that user id wins. If no entry matches,
		// current_adversary keeps its previous value.
		for (int i = 0; i < this.adversary.Length; i++) {
			if(adversary[i].user_id == _matching_user_id) {
				current_adversary = adversary[i];
			}
		}
		// Example: with _use_cp left at -1 and an opponent cp of 3, use_cp becomes 3 and cp_bonus
		// becomes cp3_bonus.
		use_cp = (_use_cp != -1 ? _use_cp : current_adversary.cp);
		
		// ポイントボーナスをリセットしておく.
		team_point.cp_bonus = 1f;
		// CP補正値の算出.
		switch(use_cp) {
		// Any use_cp other than 2 or 3 keeps cp_bonus at 1. team_point has to exist already, which
		// ResponseEventCompetition or ResponseCompetitionStart ensures.
		case 2 :
			team_point.cp_bonus = constant_data.cp2_bonus;
			break;
		case 3 :
			team_point.cp_bonus = constant_data.cp3_bonus;
			break;
		}
	}

	public void StartMatch ()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		// Records the start time and clears the daily id. ResponseCompetitionStart then maps this
		// time, not its own arrival time, to a daily period.
		this.start_match_date = user.GetNow ();
		this.current_match_id = -1;
	}

	public void ResponseCompetitionStart(LitJson.JsonData j)
	{
		if ( j.IsObject ) {
			try {
				int errorResult = (int)j ["00"];
				// 試合終了情報送信のためにランキング集計開始のタイミングで取得する試合情報を保存
				if (errorResult == 0) {
					// A start just before a period boundary stays attributed to the period in
					// which StartMatch ran; -1 when that time fell outside every period.
					this.current_match_id = GetMatchId (this.start_match_date);
					
					// フィーバータイムボーナス.
					if(team_point == null) {
						team_point = new TEAM_POINT();
					}
					// A missing fever or catch-up multiplier defaults to 1, so the product in
					// ExistsPointBonus is unaffected by it.
					team_point.fever_bonus = ((IDictionary)j).Contains ( "18" ) ? float.Parse ( j ["18"].ToString () ) : 1f;
					// 追い上げボーナス.
					team_point.behind_bonus = ((IDictionary)j).Contains ( "20" ) ? float.Parse ( j ["20"].ToString () ) : 1f;
					// ユーザー情報 ( クラスタボーナスの今の値. )
					if ( ((IDictionary)j).Contains ( "22" ) ) {
						// Replaces the base value from the event response with the current team
						// bonus; -1 when the key is missing.
						user_info.team_bonus = float.Parse ( j ["22"].ToString () );
					} else {
						user_info.team_bonus = -1f;
					}
				}
			} catch ( Exception ) {
			}
		}
	}

	// ==== バトルリーグ用　試合終了情報 ====
	public DateTime GetCurrentMatchEndDate ()
	{
		// Returns the end of the period recorded by ResponseCompetitionStart. When no period
		// matches, it returns a fixed date in the year 2000 that lies before any real end.
		foreach (MATCH_DATA matchData in this.match_datas) {
			if (this.current_match_id == matchData.match_id ) {
				return matchData.end;
			}
		}
		
		return new DateTime(2000,1,1,0,0,0);
	}

	public void ResponseCompetitionOver ( LitJson.JsonData j )
	{
		if ( j.IsObject ) {
			try {
				// The error code is stored, but parsing continues whatever its value.
				competition_match_over_error = (int)j ["00"];
				
				// マイページ用のユーザー情報.
				LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
				USER_INFO.DATE_VALUE user_point = new USER_INFO.DATE_VALUE();
				// ユーザーポイント.
				user_point.count_date = user.GetNow ();
				// Point total after the match, stamped with the local now.
				user_point.value = (int)j ["05"];
				user_info.point = user_point;

				// Sized from the number of entries under key 11, and every entry is kept; unlike
				// the event reward lists, type -1 is not filtered here.
				this.get_reward = new GetReward[j ["11"].Count];
				for( int iadv = 0; iadv < j ["11"].Count; iadv++ ) {
					string iKey = String.Format ( "{0:D2}", iadv );
					this.get_reward [iadv].reward_id  = (int)j ["11"] [iKey] ["00"];
					this.get_reward [iadv].type   = (int)j ["11"] [iKey] ["01"];
					this.get_reward [iadv].param  = (int)j ["11"] [iKey] ["02"];
					this.get_reward [iadv].name      = j ["11"] [iKey] ["03"].ToString ();
					this.get_reward [iadv].num    = (int)j ["11"] [iKey] ["04"];
					this.get_reward [iadv].reward_point  = (int)j ["11"] [iKey] ["05"];
					// ポイントの場合、個数は 1 で固定.
					if(this.get_reward [iadv].type == 10) {
						this.get_reward [iadv].num = 1;
					}
				}
				// Both optional values fall back to 0 when their keys are missing.
				if ( ((IDictionary)j).Contains ( "12" ) ) {
					decrement_point = (int)j ["12"];
				} else {
					decrement_point = 0;
				}
				if ( ((IDictionary)j).Contains ( "15" ) ) {
					this.match_get_team_point = (int)j ["15"];
				} else {
					this.match_get_team_point = 0;
				}
			} catch ( Exception ) {
			}
		}
	}

	// ==== バトルリーグ用　リーグ履歴情報 ====
	public void GetCompetitionHistory ( int user_id )
	{
		// Requests the competition history for the given user id. Results are handled by
		// ResponseCompetitionHistory, and the two finish callbacks run in order.
		StartCoroutine ( _get_competition_history (user_id) );
	}
	
	private IEnumerator _get_competition_history ( int user_id )
	{
		NwCmdCompetitionHistory nc = NetworkManager.Instance.GetCmd<NwCmdCompetitionHistory> ();
		nc.ExecCmd ( user_id );
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		if ( onGetCompetitionHistoryFinish != null ) {
			onGetCompetitionHistoryFinish ();
			onGetCompetitionHistoryFinish = null;
		}
		if ( actionGetCompetitionHistoryFinish != null ) {
			actionGetCompetitionHistoryFinish ();
			actionGetCompetitionHistoryFinish = null;
		}
	}

	public void ResponseCompetitionHistory ( LitJson.JsonData j )
	{
		if ( j.IsObject ) {
			try {
				List<HISTORY_INFO> li_history_info = new List<HISTORY_INFO> ();
				// Key 00 must be positive for entries to be read; otherwise the history becomes an
				// empty array.
				if ( 0 < (int)j ["00"] ) {
					for ( int i_history = 0; i_history < j ["01"].Count; i_history++ ) {
						
						string key_i_history = String.Format ( "{0:D2}", i_history );
						HISTORY_INFO wk_history_info = new HISTORY_INFO ();
						wk_history_info.event_id = (int)j ["01"] [key_i_history] ["00"];				// イベント識別子 event_id
						wk_history_info.name = j ["01"] [key_i_history] ["01"].ToString ();				// イベント名 name
						wk_history_info.point = (int)j ["01"] [key_i_history] ["02"];					// ポイント数 point
						wk_history_info.rank = (int)j ["01"] [key_i_history] ["03"];					// 順位 rank
						wk_history_info.star = (int)j ["01"] [key_i_history] ["04"];					// 獲得スター star
						
						li_history_info.Add (wk_history_info);
					}
					// Sorted oldest-first to accumulate, then newest-first to store. Example:
					// events 5, 7 and 9 with 2, 1 and 3 stars get totals 2, 3 and 6, and are
					// stored as 9, 7, 5.
					li_history_info.Sort ( delegate ( HISTORY_INFO _a, HISTORY_INFO _b ) {
						return ( _a.event_id - _b.event_id );
					} );
					int all_star = 0;
					for ( int i_history = 0; i_history < li_history_info.Count; i_history++ ) {
						all_star += li_history_info [i_history].star;
						li_history_info [i_history].total_star = all_star;
					}
					li_history_info.Sort ( delegate ( HISTORY_INFO _a, HISTORY_INFO _b ) {
						return ( _b.event_id - _a.event_id );
					} );
					history_infos = li_history_info.ToArray ();
				} else {
					history_infos = new HISTORY_INFO[0];
				}
			} catch ( Exception ) {
			}
		}
	}
	
	/// <summary>
	/// クラスタＩＤよりデータを取得する
	/// </summary>
	public TEAM_DATA GetTeamData( int _team_id )
	{
		// Returns a new placeholder with id -1 when the team is unknown or team_datas is null;
		// callers test id rather than null. A found team is the stored object itself.
		TEAM_DATA wkdata = new TEAM_DATA();
		wkdata.id = -1;
		
		if(team_datas != null) {
			foreach(TEAM_DATA teamdata in team_datas) {
				if(_team_id == teamdata.id) {
					wkdata = teamdata;
					break;
				}
			}
		}
		return wkdata;
	}
	
	/// <summary>
	/// 今日の日別IDの日別情報を返す
	/// </summary>
	/// <returns>
	/// Not found id == -1
	/// </returns>
	public MATCH_DATA GetTodayMatchData(bool get_in_interval = false)
	{
		// 該当データがない場合は、IDは不正なものを返す
		MATCH_DATA match_data = new MATCH_DATA();
		// Two placeholders with id -1 stand for "no current period" and "no previous period".
		match_data.match_id = -1;
		MATCH_DATA prev_match_data = new MATCH_DATA();
		prev_match_data.match_id = -1;
		if(match_datas != null) {
			LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
			DateTime now = user.GetNow ();
			for ( int i = 0; i < match_datas.Length; i++) {
				// Periods are half-open, so a time equal to a period's end already falls outside
				// that period.
				if(match_datas[i].start <= now && now < match_datas[i].end) {
						match_data = match_datas[i];
						break;
				}
				// Example: periods 10–12 and 14–16 with now at 13 select the 10–12 period as the
				// previous one. Before the first period, the second iteration picks the first
				// period instead.
				if(match_datas[i].start > now && 0 < i) {
					prev_match_data = match_datas[i-1];
					break;
				}
			}
		}
		if(match_data.match_id == -1) {
			// The previous period is used only when requested; after the last period has ended,
			// nothing is found and the placeholder comes back.
			if(get_in_interval) {
					match_data = prev_match_data;
			}
		}
		return match_data;
	}

	/// <summary>
	/// 日別IDの日別情報を返す
	/// </summary>
	public MATCH_DATA GetMatchData( int _match_id )
	{
		// 該当データがない場合は、IDは不正なものを返す
		MATCH_DATA matchdata = new MATCH_DATA();
		matchdata.match_id = -1;
		
		if(match_datas != null) {
			foreach(MATCH_DATA _matchdata in match_datas) {
				// Linear search by id; the placeholder with id -1 is returned when match_datas is
				// null or holds no such id.
				if(_match_id == _matchdata.match_id) {
					matchdata = _matchdata;
					break;
				}
			}
		}
		return matchdata;
	}
	
	/// <summary>
	/// エントリー期間かどうかのチェック
	/// </summary>
	public bool IsEntryTerm()
	{
		bool ret_term = false;

		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		DateTime now = user.GetNow ();

		if(event_data != null) {
			// Half-open window: true from entry_start up to, but not including, entry_end; false
			// when event_data is null.
			if(event_data.entry_start <= now && now < event_data.entry_end) {
				ret_term = true;
			}
		}
		return ret_term;
	}

	/// <summary>
	/// エントリー期間の状態を返す
	///  0 : エントリー期間中
	/// -1 : エントリー期間前
	///  1 : エントリー期間後
	///  ※イベントデータがない場合も -1 を返す
	/// </summary>
	public int NowStateByEntryTerm()
	{
		int ret_value = -1;

		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		DateTime now = user.GetNow ();

		if(event_data != null) {
			// Here entry_end itself counts as during (0), whereas IsEntryTerm already treats that
			// instant as outside.
			if(event_data.entry_start > now) {
				// エントリー期間前
				ret_value = -1;
			} else if(now <= event_data.entry_end) {
				// エントリー期間中
				ret_value = 0;
			} else {
				// エントリー期間後
				ret_value = 1;
			}
		}
		return ret_value;
	}

	/// <summary>
	/// 試合期間中かどうかのチェック
	/// 0 : 試合期間中以外
	/// 1 : 試合期間中
	/// -1: 試合始まる前
	/// </summary>
	public int IsMatchTerm()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		DateTime now = user.GetNow ();

		bool ret_start = false;
		bool ret_end = false;

		if(match_datas != null) {
			foreach(MATCH_DATA matchdata in match_datas) {
				// ret_start records whether any period has begun and ret_end whether any period
				// has not yet ended.
				if(matchdata.start <= now) {
					ret_start = true;
				}
				if(matchdata.end > now) {
					ret_end = true;
				}
				if(ret_start && ret_end) {
					break;
				}
			}
		}
		int ret_num = 0;
		// Result per the code: -1 before every start, 1 after every end, 0 otherwise. With periods
		// 10–12 and 14–16, 9 gives -1, 13 gives 0, 15 gives 0 and 17 gives 1.
		if(!ret_start) {
			ret_num = -1;
		} else if(!ret_end) {
			ret_num = 1;
		}
		return (int)ret_num;
	}
	
	/// <summary>
	/// 試合期間中判定（試合終了も考慮）
	/// </summary>
	public bool IsAnyMatchTerm()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		DateTime now = user.GetNow ();

		bool ret_term = false;
		if(match_datas != null) {
			foreach(MATCH_DATA matchdata in match_datas) {
				// True only when now lies inside some period, start inclusive and end exclusive; a
				// gap between periods gives false.
				if(matchdata.start <= now && matchdata.end > now) {
					ret_term = true;
					break;
				}
			}
		}
		return ret_term;
	}
	
	/// <summary>
	/// 現在日時の日別IDを返す
	/// </summary>
	/// <returns>
	/// Not found id == -1
	/// </returns>
	public int GetMatchId( DateTime _date )
	{
		// 該当データがない場合は、IDは不正なものを返す
		int ret_id = -1;
		
		if(match_datas != null) {
			foreach(MATCH_DATA matchdata in match_datas) {
				// Same half-open test as IsAnyMatchTerm, returning the id of the first period that
				// contains the given time.
				if(matchdata.start <= _date && matchdata.end > _date) {
					ret_id = matchdata.match_id;
					break;
				}
			}
		}
		return ret_id;
	}
	/// <summary>
	/// Convenience overload that uses LdbUser.GetNow as the time.
	/// </summary>
	public int GetMatchId()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		DateTime _date = user.GetNow ();
		return this.GetMatchId( _date );
	}

	/// <summary>
	/// 現在日時の日別インデックスを返す
	/// </summary>
	/// <returns>
	/// Not found id == -1
	/// </returns>
	public int GetMatchIndex( DateTime _date )
	{
		// 該当データがない場合は、IDは不正なものを返す
		int ret_id = -1;
		
		if(match_datas != null) {
			for(int match_count=0; match_count<match_datas.Length; match_count++) {
				// Like GetMatchId, but returns the position in match_datas instead of the id.
				if((match_datas[match_count].start <= _date) && (match_datas[match_count].end > _date)) {
					ret_id = match_count;
					break;
				}
			}
		}
		return ret_id;
	}
	public int GetMatchIndex()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		DateTime _date = user.GetNow ();
		return this.GetMatchIndex( _date );
	}

	/// <summary>
	/// 日別集計中かどうかのチェック
	/// （試合がまったく行われていないことが条件）
	/// </summary>
	public bool IsDairyInterval(bool _with_count_stop_term)
	{
		// Returns false unless IsMatchTerm gives 0, so this method never reports an interval
		// before the first period starts or after the last one ends.
		if(IsMatchTerm() != 0) {
			return false;
		}
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		DateTime now = user.GetNow ();

		bool ret_interval = true;

		if(match_datas != null) {
			foreach(MATCH_DATA matchdata in match_datas) {
				DateTime _end;
				// 集計停止集計を使う場合は、集計停止時間を差し引く.
				if(!_with_count_stop_term) {
					_end = matchdata.end;
				} else {
					// Example: a period ending at 12:00 with a 30-minute ranking stop ends at
					// 11:30 here, so 11:45 already counts as an interval. This branch needs
					// event_data to be non-null.
					_end = (matchdata.end - this.event_data.ranking_stop);
				}
				if(matchdata.start <= now && _end > now) {
					ret_interval = false;
					break;
				}
			}
		}
		return ret_interval;
	}

	/// <summary>
	/// 現在日時の集計中の日別IDを返す
	/// </summary>
	/// <returns>
	/// Not found id == -1
	/// </returns>
	public int GetIntervalId( DateTime _date )
	{
		// 該当データがない場合は、IDは不正なものを返す
		int ret_id = -1;
		
		if(match_datas != null) {
			// Finds a gap between consecutive periods, from the end of one up to the start of the
			// next. Example: period 1 ends at 12:00 and period 2 starts at 14:00, so 13:00 returns
			// period 1's id; after the last period it returns -1.
			for(int match_count=0; match_count<match_datas.Length - 1; match_count++) {
				if((match_datas[match_count + 1].start > _date) && (match_datas[match_count].end <= _date)) {
					ret_id = match_datas[match_count].match_id;
					break;
				}
			}
		}
		return ret_id;
	}
	/// <summary>
	/// Convenience overload using LdbUser.GetNow.
	/// </summary>
	public int GetIntervalId()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		DateTime _date = user.GetNow ();
		return this.GetIntervalId( _date );
	}

	/// <summary>
	/// 日別集計中かどうかのチェック
	/// </summary>
	public int IsDailyIntervalAndFinishedCounting()
	{
		// 日別集計中ではない
		int interval_id = -1;

		LdbEvent event_ = LDBManager.Instance.GetTable<LdbEvent> ();
		// Outside an active, unfinished competition event, the method returns -1 without looking
		// at the periods.
		if( event_.IsActiveEvent (LdbEvent.Event_Type.Competition, false) && !event_.IsEventFinished ( LdbEvent.Event_Type.Competition ) ) {
			// 日別集計中かどうかの判定
			interval_id = GetIntervalId ();
			if( interval_id != -1 ) {
				LdbEvent.EventInfo egp = event_.SearchEvent ( LdbEvent.Event_Type.Competition );
				
				// イベントＩＤ、日別ＩＤが前のままだと、集計が終わっていない状態
				if ( ( this.event_id != egp.event_id ) || ( this.daily_info != interval_id ) ) {
					// 日次集計は未反映
					interval_id = -1;
				}
			}
		}
		
		return interval_id;
	}

	/// <summary>
	/// 現在日時の集計中の日別インデックスを返す
	/// </summary>
	/// <returns>
	/// Not found id == -1
	/// </returns>
	public int GetIntervalIndex( DateTime _date )
	{
		// 該当データがない場合は、IDは不正なものを返す
		int ret_id = -1;
		
		if(match_datas != null) {
			// Same gap test as GetIntervalId, returning the index of the period before the gap.
			for(int match_count=0; match_count<match_datas.Length - 1; match_count++) {
				if((match_datas[match_count + 1].start > _date) && (match_datas[match_count].end <= _date)) {
					ret_id = match_count;
					break;
				}
			}
		}
		return ret_id;
	}
	/// <summary>
	/// Convenience overload using LdbUser.GetNow.
	/// </summary>
	public int GetIntervalIndex()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		DateTime _date = user.GetNow ();
		return this.GetIntervalIndex( _date );
	}

	/// <summary>
	/// 決勝集計中かどうか判定
	/// </summary>
	public bool IsFinalInterval(bool _with_count_stop_term)
	{
		bool final_interval = false;

		if(match_datas != null) {
			LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
			DateTime now = user.GetNow ();

			DateTime _end;
			// 集計停止集計を使う場合は、集計停止時間を差し引く.
			if(!_with_count_stop_term) {
				// Uses the last element as the final period, so match_datas must be non-empty; the
				// ranking-stop branch below also needs event_data.
				_end = match_datas[match_datas.Length - 1].end;
			} else {
				_end = (match_datas[match_datas.Length - 1].end - this.event_data.ranking_stop);
			}
			if(_end <= now) {
				final_interval = true;
			}
		}
		// Once results can be shown, the final interval is reported as over even though the end
		// time has passed.
		return (final_interval && !IsStartResultInfo ());
	}

	/// <summary>
	/// リザルト表示開始判定
	/// </summary>
	public bool IsStartResultInfo()
	{
		bool result_info = false;

		LdbEvent event_ = LDBManager.Instance.GetTable<LdbEvent> ();

		// イベントＩＤ、最終状態が正しければ決勝集計済み
		LdbEvent.EventInfo egp = event_.SearchEvent ( LdbEvent.Event_Type.Competition );
		// Results count as counted only when the stored markers belong to the active event and
		// final_info has been set.
		if ( ( this.event_id == egp.event_id ) && ( this.final_info != 0 ) ) {
			result_info = true;
		}

		// 結果発表日時前はＮＧ
		if ( result_info ) {
			LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
			DateTime now = user.GetNow ();
			// Even with the final processed, results stay hidden until result_start is reached.
			if ( ( this.event_data != null ) && ( this.event_data.result_start > now ) ) {
				result_info = false;
			}
		}

		return result_info;
	}

	/// <summary>
	/// フィーバータイム期間かどうかを判定します.
	/// 　events を介して開催中判定する必要があります.
	/// </summary>
	public bool IsFeverTime()
	{
		// True whenever GetOccurringFeverTimeInfo finds a window containing now.
		return (null != GetOccurringFeverTimeInfo());
	}

	/// <summary>
	/// 連勝ありのフィーバータイム期間か判定します.
	/// </summary>
	public bool IsFeverTimeWithSuccessiveWin()
	{
		var ftt = GetOccurringFeverTimeInfo();
		bool result = false;
		if(ftt != null) {
			// Requires the active window to have parameters; true as soon as one of them has a
			// nonzero win count.
			foreach(CONSTANT_DATA.FEVER_TIME.PARAMETER p in ftt.parameters) {
				if(p.win_num != 0) {
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// 発生中のフィーバータイムボーナス情報を取得します.
	/// </summary>
	public CONSTANT_DATA.FEVER_TIME GetOccurringFeverTimeInfo()
	{
		CONSTANT_DATA.FEVER_TIME result = null;
		// fever_times has to be set, as ResponseEventCompetition always does, because Length is
		// read without a null check.
		if(0 < constant_data.fever_times.Length) {
			LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
			var now = user.GetNow();
			// 有効な１番目が優先.
			foreach(var time in constant_data.fever_times) {
				// Windows are half-open, and the first matching window in array order is returned
				// even if later windows overlap it.
				if(time.open_time <= now && now < time.close_time) {
					result = time;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// マッチングプレイヤー情報を取得する
	/// </summary>
	public Adversary SearchAdversary(int user_id)
	{
		// Placeholder with user_id -1 and cp 0 is returned when no opponent has that id; adversary
		// itself must not be null.
		Adversary wkdata = new Adversary();
		wkdata.user_id = -1;
		wkdata.cp = 0;
		
		int adv_max = this.adversary.Length;
		for( int i = 0; i < adv_max; i++ ) {
			if(this.adversary[i].user_id == user_id) {
				wkdata = this.adversary[i];
				break;
			}
		}
		return wkdata;
	}
	
	/// <summary>
	/// 日別集計結果の情報を返す
	/// </summary>
	/// <returns>
	/// Not found id == -1
	/// </returns>
	public DAILY_CLAN_INFO GetTodayClanInfoData(bool get_in_interval = false)
	{
		// 該当データがない場合は、IDは不正なものを返す
		DAILY_CLAN_INFO result_data = new DAILY_CLAN_INFO();
		result_data.match_id = -1;
		// Finds the day through GetTodayMatchData, so with get_in_interval the previous day's
		// results are returned during a gap. daily_clan_infos has to be set when a day is found.
		MATCH_DATA match_data = GetTodayMatchData(get_in_interval);
		if(match_data.match_id != -1) {
			foreach(DAILY_CLAN_INFO daily_ifo in daily_clan_infos) {
				if(match_data.match_id == daily_ifo.match_id) {
					result_data = daily_ifo;
					break;
				}
			}
		}
		return result_data;
	}

	/// <summary>
	/// 全体集計結果の情報を返す
	/// 過去の日別集計を合算した値なので、実際の値とズレが生じる可能性あり。
	/// </summary>
	/// <returns>
	/// Not found id == -1
	/// </returns>
	public DAILY_CLAN_INFO GetTotalClanInfoData()
	{
		DAILY_CLAN_INFO result_data = new DAILY_CLAN_INFO();
		result_data.match_id = -1;
		// The placeholder has no clan_infos. When daily_clan_infos is empty the method returns it,
		// and GetClanRank cannot use it.
		if(0 < daily_clan_infos.Length) {
			// 計上用データ配列を用意する
			List<DAILY_CLAN_INFO.CLAN_INFO> total_daily_infos = new List<DAILY_CLAN_INFO.CLAN_INFO>();
			// 総合計データに、今のレスポンスからクラスタ情報をコピーしておく
			for(int ci=0; ci<daily_clan_infos[daily_clan_infos.Length-1].clan_infos.Length; ci++) {
				DAILY_CLAN_INFO.CLAN_INFO wk_info = new DAILY_CLAN_INFO.CLAN_INFO();
				wk_info.team_id = daily_clan_infos[daily_clan_infos.Length-1].clan_infos[ci].team_id;
				wk_info.point = 0;
			    total_daily_infos.Add( wk_info );
			}
			result_data.count_time = daily_clan_infos[daily_clan_infos.Length-1].count_time;
			// Copied from rank_in_team, which has to have been set by a point or ranking response
			// first.
			result_data.user_rank_in_team = user_info.rank_in_team.value;
			// レスポンスを全部なめて
			foreach(DAILY_CLAN_INFO di in daily_clan_infos) {
				// クラスタを選んで
				for(int tt=0; tt<daily_clan_infos[daily_clan_infos.Length-1].clan_infos.Length; tt++) {
					for(int ti=0; ti<di.clan_infos.Length; ti++) {
						// チーム情報をあわせて
						if(total_daily_infos[tt].team_id == di.clan_infos[ti].team_id) {
							// 加算する
							total_daily_infos[tt].point += di.clan_infos[ti].point;
							break;
						}
					}
				}
			}
			// ソートをかけて
			total_daily_infos.Sort ( delegate (DAILY_CLAN_INFO.CLAN_INFO _a, DAILY_CLAN_INFO.CLAN_INFO _b ) {
				// The same ordering as the daily rows: points descending, then team id ascending.
				return ((_b.point - _a.point) != 0 ? (_b.point - _a.point) : (_a.team_id - _b.team_id));
			});
			result_data.clan_infos = total_daily_infos.ToArray ();
		}
		return result_data;
	}
	
	/// <summary>
	/// 今日の自クラスタの情報を返す
	/// </summary>
	public DAILY_CLAN_INFO.CLAN_INFO GetTodayMyClanInfoData()
	{
		// 該当データがない場合は、IDは不正なものを返す
		DAILY_CLAN_INFO.CLAN_INFO result_data = new DAILY_CLAN_INFO.CLAN_INFO();
		result_data.team_id = -1;
		// Uses only the current period; during a gap between periods it returns the placeholder
		// with team_id -1.
		MATCH_DATA match_data = GetTodayMatchData();
		if(match_data.match_id != -1) {
			foreach(DAILY_CLAN_INFO daily_ifo in daily_clan_infos) {
				if(match_data.match_id == daily_ifo.match_id) {
					foreach(DAILY_CLAN_INFO.CLAN_INFO clan_info in daily_ifo.clan_infos) {
						if(user_info.team_id == clan_info.team_id) {
							result_data = clan_info;
							break;
						}
					}
					// Leaves the outer loop once the user's team has been found in the matching
					// day.
					if(result_data.team_id != -1) {
						break;
					}
				}
			}
		}
		return result_data;
	}
	
	/// <summary>
	/// 全体の自クラスタＩＤ情報を返す
	/// 過去の日別集計を合算した値なので、実際の値とズレが生じる可能性あり。
	/// </summary>
	public DAILY_CLAN_INFO.CLAN_INFO GetTotalMyClanInfoData()
	{
		// 該当データがない場合は、IDは不正なものを返す
		DAILY_CLAN_INFO.CLAN_INFO result_data = new DAILY_CLAN_INFO.CLAN_INFO();
		result_data.team_id = -1;
		if(0 < daily_clan_infos.Length) {
			// 計上用データ配列を用意する
			List<DAILY_CLAN_INFO.CLAN_INFO> total_daily_infos = new List<DAILY_CLAN_INFO.CLAN_INFO>();
			// 総合計データに、今のレスポンスからクラスタ情報をコピーしておく
			for(int ci=0; ci<daily_clan_infos[daily_clan_infos.Length-1].clan_infos.Length; ci++) {
				DAILY_CLAN_INFO.CLAN_INFO wk_info = new DAILY_CLAN_INFO.CLAN_INFO();
				wk_info.team_id = daily_clan_infos[daily_clan_infos.Length-1].clan_infos[ci].team_id;
				wk_info.point = 0;
			    total_daily_infos.Add( wk_info );
			}
			int detect = -1;
			// レスポンスを全部なめて
			foreach(DAILY_CLAN_INFO di in daily_clan_infos) {
				// クラスタを選んで
				for(int tt=0; tt<daily_clan_infos[daily_clan_infos.Length-1].clan_infos.Length; tt++) {
					for(int ti=0; ti<di.clan_infos.Length; ti++) {
						// 利用中のクラスタとあわせて
						if(total_daily_infos[tt].team_id == user_info.team_id) {
							if(total_daily_infos[tt].team_id == di.clan_infos[ti].team_id) {
								// 加算する
								total_daily_infos[tt].point += di.clan_infos[ti].point;
								detect = tt;
								break;
							}
						}
					}
				}
			}
			// When the user's team is missing from the team list, the placeholder with team_id -1
			// is returned.
			if(detect != -1) {
				result_data = total_daily_infos[detect];
			}
		}
		return result_data;
	}

	/// <summary>
	/// Dense ranking over rows sorted by points. With points 100, 100, 80, 80 and 50, the ranks are
	/// 1, 1, 2, 2 and 3. clan_infos must be non-null.
	/// </summary>
	public int GetMyClanRank( DAILY_CLAN_INFO dci )
	{
		int pt = 0;
		int ans = 0;
		
		for(int i=0; i<dci.clan_infos.Length; i++) {
			// The counter rises only when a row's points differ from the previous row, so tied
			// teams share a rank and the next rank is not skipped.
			if((0 < i) && (pt != dci.clan_infos[i].point)) {
				ans++;
			}
			if(this.user_info.team_id == dci.clan_infos[i].team_id) {
				break;
			}
			pt = dci.clan_infos[i].point;
		}
		
		// When the user's team is absent, the loop runs to the end and returns the last row's
		// rank; an empty list returns 1.
		return ans + 1;
	}

	/// <summary>
	/// 今日の自クラスタ順位を返す
	/// </summary>
	public int GetTodayMyClanRank()
	{
		// During a gap, or with no data, the placeholder without clan_infos reaches GetMyClanRank.
		DAILY_CLAN_INFO daily_ifo = GetTodayClanInfoData();
		return GetMyClanRank ( daily_ifo );
	}

	/// <summary>
	/// 全体の自クラスタ順位を返す
	/// 過去の日別集計を合算した値なので、実際の値とズレが生じる可能性あり。
	/// </summary>
	public int GetTotalMyClanRank()
	{
		// Ranks the user's team on totals summed over all days rather than on a single day.
		DAILY_CLAN_INFO daily_ifo = GetTotalClanInfoData();
		return GetMyClanRank ( daily_ifo );
	}

	/// <summary>
	/// Same dense ranking as GetMyClanRank, but for an arbitrary team id.
	/// </summary>
	public int GetClanRank( DAILY_CLAN_INFO dci, int team_id )
	{
		int pt = 0;
		int ans = 0;
		
		for(int i=0; i<dci.clan_infos.Length; i++) {
			if((0 < i) && (pt != dci.clan_infos[i].point)) {
				ans++;
			}
			if(team_id == dci.clan_infos[i].team_id) {
				break;
			}
			pt = dci.clan_infos[i].point;
		}
		
		return ans + 1;
	}

	/// <summary>
	/// 今日のクラスタ順位を返す
	/// </summary>
	public int GetTodayClanRank( int team_id )
	{
		// Ranks the given team on the current day's points.
		DAILY_CLAN_INFO daily_info = GetTodayClanInfoData();
		return GetClanRank ( daily_info, team_id );
	}

	/// <summary>
	/// 全体のクラスタ順位を返す
	/// 過去の日別集計を合算した値なので、実際の値とズレが生じる可能性あり。
	/// </summary>
	public int GetTotalClanRank( int team_id )
	{
		// Ranks the given team on totals summed over every day received.
		DAILY_CLAN_INFO daily_info = GetTotalClanInfoData();
		return GetClanRank ( daily_info, team_id );
	}

	public int GetPointToNextPointReward()
	{
		int pt = 0;
		
		// Relies on point_rewards being sorted ascending. Example: 250 points with thresholds 100,
		// 300 and 500 returns 50; once every threshold is reached it returns 0.
		for( int i=0; i <point_rewards.Length; i++)
		{
			if( user_info.point.value < point_rewards[i].point )
			{
				pt = point_rewards[i].point - user_info.point.value;
				break;
			}
		}
		
		return pt;
	}

	public POINT_REWARD GetNextPointReward()
	{
		// Placeholder with point -1 is returned when every reward threshold has been reached;
		// user_info.point must already be set.
		POINT_REWARD re_data = new POINT_REWARD();
		re_data.point = -1;
		
		for( int i=0; i <point_rewards.Length; i++)
		{
			if( user_info.point.value < point_rewards[i].point )
			{
				re_data = point_rewards[i];
				break;
			}
		}
		return re_data;
	}

	/// <summary>
	/// 過去戦歴ランクを返す
	/// </summary>
	public int IsLastRankFromHistory()
	{
		int rank = -1;
		
		if((history_infos != null) && (0 < history_infos.Length)) {
			// Index 0 is the newest event, because the history is stored in descending event_id
			// order.
			rank = history_infos[0].rank;
		}
		
		return rank;
	}

	/// <summary>
	/// 過去戦歴スターを返す
	/// </summary>
	public int IsLastStarCountFromHistory()
	{
		int star = -1;
		
		if((history_infos != null) && (0 < history_infos.Length)) {
			// Returns the cumulative total on the newest entry, not just the stars from that
			// event.
			star = history_infos[0].total_star;
		}
		
		return star;
	}

	/// <summary>
	/// 選手に対するボーナスの有無を返す
	/// </summary>
	public bool IsBonusPlayer( int _player_mst_id )
	{
		bool _is_bonus = false;
		PlayerMasterAsset player_mst_data = PlayerMasterManager.Instance.Get( _player_mst_id );
		
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		LdbEvent event_ = LDBManager.Instance.GetTable<LdbEvent> ();
		// The player counts as a bonus player only during the active event, before the last period
		// ends, when the master data exists and the id is listed; match_datas must be non-empty.
		if( event_.IsActiveEvent (LdbEvent.Event_Type.Competition, false) && !event_.IsEventFinished ( LdbEvent.Event_Type.Competition ) && 
		  (match_datas != null) && (user.GetNow() < match_datas[match_datas.Length - 1].end) &&
		  (player_mst_data != null) && (special_players != null) ) {
			foreach(SPECIAL_PLAYER sp_player in special_players) {
				if(sp_player.player_id == _player_mst_id) {
					_is_bonus = true;
					break;
				}
			}
		}
		
		return _is_bonus;
	}

	/// <summary>
	/// ボーナス対象選手のキャラクターボーナスを返す
	/// </summary>
	public int GetBonusPlayerBonusValue( int _player_mst_id )
	{
		int _bonus = 0;
		PlayerMasterAsset player_mst_data = PlayerMasterManager.Instance.Get( _player_mst_id );
		LdbEvent event_ = LDBManager.Instance.GetTable<LdbEvent> ();
		// Unlike IsBonusPlayer, there is no check on the last period's end time here, so the bonus
		// is still returned after that time while the event stays active.
		if( event_.IsActiveEvent (LdbEvent.Event_Type.Competition, false) && !event_.IsEventFinished ( LdbEvent.Event_Type.Competition ) && 
		    (player_mst_data != null) && (special_players != null)) {
			foreach(SPECIAL_PLAYER sp_player in special_players) {
				if(sp_player.player_id == _player_mst_id) {
					_bonus = sp_player.bonus;
					break;
				}
			}
		}
		return _bonus;
	}

	/// <summary>
	/// ボーナス対象選手のレベルアップボーナスを返す
	/// </summary>
	public int GetBonusPlayerLevelBonusValue( int _player_mst_id, int _level )
	{
		int player_bonus = GetBonusPlayerBonusValue( _player_mst_id );
		
		// A correction value of zero or less is treated as 0.
		float tokkou_correct_value = 0 < TokkouCorrectionValueManager.Instance.GetCorrectionValue ( _level ) ? TokkouCorrectionValueManager.Instance.GetCorrectionValue ( _level ) : 0;
		// The product is a float, so the division keeps fractions before rounding up. Example:
		// bonus 15 with correction 50 gives 7.5, which becomes 8.
		int ret_value = Mathf.CeilToInt ( player_bonus * tokkou_correct_value / 100 );
		
		return ret_value;
	}

	/// <summary>
	/// ボーナス対象選手の限界突破ボーナスを返す
	/// </summary>
	public int GetBonusPlayerLimitBreakBonusValue(int _player_mst_id, int _param_bonus)
	{
		// Example: a parameter bonus of 7 and a limit-break value of 50 give 3.5, which rounds up
		// to 4. The player id is not used.
		int ret_value = Mathf.CeilToInt ( _param_bonus * constant_data.sp_player_limit_break / 100f );
		
		return ret_value;
	}

	/// <summary>
	/// ポイント加算のボーナスがあるかどうかを返す
	/// </summary>
	public bool ExistsPointBonus()
	{
		// 各種ボーナスは１以上フラグ
		return (1 < (current_adversary.point_bonus * team_point.cp_bonus * team_point.behind_bonus * team_point.fever_bonus));
	}

	/// <summary>
	/// ステータスボーナスに設定があるかどうかを返す
	/// </summary>
	public bool IsStatusBonus()
	{
		bool _status_bonus = false;
		
		// True when any team has a real first category; team_datas and every status_bonus have to
		// be set.
		foreach(TEAM_DATA team_data in team_datas) {
			if(0 < team_data.status_bonus.categories.Length && 0 < team_data.status_bonus.categories[0]) {
				_status_bonus = true;
				break;
			}
		}
		
		return _status_bonus;
	}

	/// <summary>
	/// Fills the category text and effect text for a team and returns false, leaving both strings
	/// untouched, when the team is unknown or has no bonus.
	/// </summary>
	public bool GetStatusupBonusConditionText(ref string _category, ref string _effect, int _team_id, bool _separate_cond = true)
	{
		var team_data = GetTeamData(_team_id);
		if(team_data.id == -1) {
			return false;
		}
		if(team_data.status_bonus.categories.Length == 0 || team_data.status_bonus.categories[0] == 0) {
			return false;
		}
		
		_category = String.Empty;
		// Any nonzero category_cond selects the OR word; 0 selects the AND word.
		string _cond = team_data.status_bonus.category_cond != 0 ? "または" : "かつ";
		for(var i = 0; i < team_data.status_bonus.categories.Length; i++) {
			if(i != 0) {
				// With _separate_cond, the joining word gets a blank line on each side; without
				// it, the word follows directly and is followed by one newline.
				_category += (_separate_cond ? "\n" : string.Empty) + _cond + (_separate_cond ? "\n\n" : "\n");
			}

			// Each '/'-separated value produces one line, so a category string such as "1/5"
			// produces two lines.
			var parameter_arr = team_data.status_bonus.parameters[i].Split('/');
			var category = team_data.status_bonus.categories[i];
			// 特定国籍.
			if(category == 1) {
				// Each value is parsed as an index into LdbNationality.country_name, so it has to
				// be a valid index there.
				for(var j = 0; j < parameter_arr.Length; j++) {
					// 国籍：n国籍.
					_category += LdbNationality.country_name[int.Parse(parameter_arr[j])].name + " 国籍\n";
				}
			}
			// 特定タイプ
			else if(category == 2) {
				// Attribute values index this three-element array, so only 0, 1 and 2 are
				// accepted.
				var type = new string[]{"POW", "SPE", "TCH"};
				for(var j = 0; j < parameter_arr.Length; j++) {
					// タイプ：n属性.
					_category += type[int.Parse(parameter_arr[j])] + " 属性\n";
				}
			}
			// 特定選手
			else if(category == 3) {
				for(var j = 0; j < parameter_arr.Length; j++) {
					// Each value is looked up as a player master id, and the player's name_l is
					// shown.
					var player_master = PlayerMasterManager.Instance.Get(int.Parse(parameter_arr[j]));
					_category += player_master.name_l + "\n";
				}
			}
			// 特定系譜.
			else if(category == 4) {
				for(var j = 0; j < parameter_arr.Length; j++) {
					// Values for this category are shown exactly as stored, with no lookup.
					_category += parameter_arr[j] + "\n";
				}
			}
		}

		// The effect text is the server-supplied detail string, used as it stands.
		_effect = team_data.status_bonus.detail;
		
		return true;
	}
}
