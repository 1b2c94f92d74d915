/*
 * Holds the client's copy of one player's account state and applies server replies to it. The
 * Update* and Response* methods copy values out of LitJson objects whose keys are two-digit
 * strings ("00", "01", ...), and the coroutine wrappers send a NetworkManager command, poll
 * IsFinished once per frame, then invoke a one-shot delegate or callback. Time-based values share
 * one offset: calc_offset_time stores server time minus device time and GetNow adds it back. TP
 * and CP counts come from stored full-recovery timestamps measured against GetNow, so a server
 * time should be loaded (UpdateApplStart, ResponseBoot, ResponseLogin) before they are read.
 * Counters are clamped to fixed caps when added and floored at zero by the Sub methods, and
 * several local preferences and mission states are persisted through the LdbKeyValue table.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// StartCoroutine is called unqualified throughout the class, so it is reached through the
/// LDBTableBase hierarchy rather than defined here.
/// </summary>
public class LdbUser : LDBTableBase
{
	
	//***************************************************************
	//
	// 定数定義
	//
	//***************************************************************

	private const int DEFAULT_ID = 1;

	public const int TP_MAX_CAP = 999;
	public const int TP_RECOVER_MIN_LIMIT = 100;
	/// <summary>
	/// Cap applied by AddGoldenBall and by GetItemNum when the display cap is requested;
	/// SetGoldenBall and the Golden_ball setter do not apply it.
	/// </summary>
	public const int GB_MAX_CAP = 99999;
	/// <summary>
	/// Shared cap for tickets, treasure boxes, keys and every count stored in the gacha_ticket
	/// table; the bottle, continue and slot-ticket adders use the literal 99999, which is the same
	/// value.
	/// </summary>
	public const int ITEM_MAX_CAP = 99999;
	public const int MONEY_DISP_MAX_CAP = 999999999;		// 通貨表示は9桁まで
	/// <summary>
	/// 4294967295 is the unsigned 32-bit maximum, larger than any int, which is why money is a
	/// long; AddMoney and SetMoney clamp to it, while GetDispMoney and DispSubMoney cap at
	/// MONEY_DISP_MAX_CAP before narrowing to int.
	/// </summary>
	public const long MONEY_MAX_CAP = 4294967295;			// 通貨最大値は2147483647ではTPオーバーフローする
	public const int MEDAL_DISP_MAX_CAP = 9999999;			// メダル表示は7桁まで
	public const int MEDAL_MAX_CAP = 2147483647;			// メダル最大値は2147483647
	public const int RARE_MEDAL_MAX_CAP = 2147483647;		// レアメダル最大値は2147483647
	public const int RARE_MEDAL_DISP_MAX_CAP = 9999999;		// レアメダル表示は7桁まで
	public const int BADGE_MAX_CAP = 2147483647;			// バッジ最大値は2147483647
	public const int BADGE_DISP_MAX_CAP = 9999999;		// バッジ表示は7桁まで
	public const int STAR_MAX_CAP = 2147483647;				// 星最大値は2147483647
	public const int FRIEND_POINT_DISP_MAX_CAP = 9999999;	// フレンドポイント表示は7桁まで
	public const int FRIEND_POINT_MAX_CAP = 2147483647;		// フレンドポイント最大値は2147483647

	/// <summary>
	/// Formatting with {0:D}: type 2 and param 6 give "ex_stock_new_flag_type2_param6".
	/// </summary>
	public const string ITEM_NEW_FLAG_KEY_FORMAT = "ex_stock_new_flag_type{0:D}_param{1:D}";	// ex_stock New!フラグ格納キー

	/// <summary>
	/// Filled with a mission key: key 3 gives "beginner_mission_status_3"; UpdatePresentReceive and
	/// GameOver write these entries and RestoreMissionClearFlag reads them back for indices 0
	/// through 6.
	/// </summary>
	public const string BEGINNER_MISSION_STATUS_KEY_FORMAT = "beginner_mission_status_{0:D}"; // ビギナーズミッションステータス格納キー

	/// <summary>
	/// Positive values 1 to 34 double as indices into ItemName, overflow_items and the popup text
	/// table in ItemOverNotificationPopup, so new items must keep those tables in the same order;
	/// negative values are markers, and 1000/1001 get names from explicit branches in GetItemName.
	/// </summary>
	public enum ItemId
	{

		INVALID = -1,
		SECRET = -2,
		FREE_CONTINUE = -3,

		REGULAR_PASS	= 1000,			// レギュラーパス
		GOLD_PASS		= 1001,			// ゴールドパス

		MISANGA = 2000,					// ミサンガ


		GOLDEN_BALL = 1,                // ゴールデンボール
		RECOVERY_BOTTLE = 2,            // 回復ボトル
		CONTINUE_TICKET = 3,            // コンティニューチケット
		PLAYER_MAX_TICKET = 4,            // 選手枠拡大チケット
		FRIEND_MAX_TICKET = 5,            // フレンド枠拡大チケット
		GACHA_TICKET = 6,            // レアガチャチケット
		AREA_CLEAR_BONUS = 7,           // エリアクリアボーナス
		BP_RECOVER_BOTTLE = 8,            // BP回復ボトル
		CP_RECOVER_BOTTLE = 9,            // CP回復ボトル
		/// <summary>
		/// An alias with the same value 9; because aliases share one value, a switch may name only
		/// one of them as a case label.
		/// </summary>
		CP_REC_BOTTLE = CP_RECOVER_BOTTLE,
		MEDAL = 10,           // メダル
		PLATINUM_GACHA_TICKET = 11,           // プラチナチケット
		SP_GACHA_TICKET = 12,           // スペシャルガチャチケット
		LIMITED_GACHA_TICKET = 13,           // リミテッドチケット
		ROYAL_GACHA_TICKET = 14,           // レジェンドチケット
		PREMIUM_GACHA_TICKET = 15,           // プレミアムチケット
		STUDY_ABROAD_TICKET = 16,           // 留学チケット
		EVENT_GACHA_TICKET = 17,			 // 選手トレードチケット
		RARE_MEDAL = 18,			 // レアメダル
		DREAM_GACHA_TICKET = 19,			// ドリームチケット
		EXCELLENT_GACHATICKET = 20,			// エクセレントチケット
		SPECIAL_STUDY_ABROAD_TICKET = 21,			// スペシャル留学チケット
		LOUNGE_MAX_TICKET = 22,			// ラウンジ枠拡大チケット
		TREASURE_BOX_GOLD = 23,			// 金の宝箱
		TREASURE_BOX_SILVER = 24,			// 銀の宝箱
		TREASURE_BOX_KEY = 25,			// 銀のカギ
		BADGE_BRONZE = 26,				// ブロンズバッジ
		BADGE_SILVER = 27,				// シルバーバッジ
		BADGE_GOLD = 28,				// ゴールドバッジ
		LOTTERY_GACHA_TICKET = 29,          // 福引チケット
		COLLABO_GACHA_TICKET = 30,          // コラボチケット
		DAILY_GACHA_TICKET = 31,          // デイリーチケット
		HYPER_GACHA_TICKET = 32,           // ハイパーチケット
		ULTRA_GACHA_TICKET = 33, 			// ウルトラチケット
		CRYSTAL_GACHA_TICKET = 34, 				// クリスタルチケット
		OTHER = 35,            // その他
		/// <summary>
		/// MAX shares 35 with OTHER, so overflow_items (length MAX) has slots 0 to 34 and OTHER
		/// itself has none; the popup loop runs from 1 to 34.
		/// </summary>
		MAX = 35,
	}

	/// <summary>
	/// Values 1 to 10 are indices into BonusName, whose slot 0 is the not-found text and slot 11
	/// follows GB_PASS.
	/// </summary>
	public enum BonusType
	{
		INVALID = -1,
		SECRET = -2,
		SET_ITEM = -3,
		RANKING_POINT = -4,
		PLAYER = 1,
		ITEM = 2,
		MONEY = 3,
		/// <summary>
		/// Alias of MONEY; both name the value 3.
		/// </summary>
		COIN = MONEY,
		FRIEND_POINT = 4,
		TACTICAL_SKILL = 5,
		TACTICAL_SKILL_SLOT = 6,
		EXP = 7,
		UNIFORM = 8,
		EMBLEM = 9,
		GB_PASS = 10,
	}

	/// <summary>
	/// NON has four aliases with the same value 0. EXPIRED is what GetUserPremiumMemberType returns
	/// when a stored rank has passed its limit.
	/// </summary>
	public enum PremiumMemberType
	{
		EXPIRED = -1,
		NON = 0,
		NONE = NON,
		NORMAL = NON,
		NOT = NON,
		SILVER = 1,
		GOLD = 2,
	}

	// ユーザーランクのプレミアムパス (PremiumMemberType の値)
	public static class UserRankPremiumPass
	{
		public const PremiumMemberType NONE = PremiumMemberType.NON;
	}

	// ボーナス種別 (BonusType と同じ値)
	public enum BonusDataType
	{
		/// <summary>
		/// Each member takes its value from BonusType, so casting between the two enums keeps the
		/// meaning.
		/// </summary>
		PLAYER = BonusType.PLAYER,
		ITEM = BonusType.ITEM,
		COIN = BonusType.MONEY,
		FRIENDPOINT = BonusType.FRIEND_POINT,
		SKILL = BonusType.TACTICAL_SKILL,
		SKILLSLOT = BonusType.TACTICAL_SKILL_SLOT,
		EXP = BonusType.EXP,
		UNIFORM = BonusType.UNIFORM,
		EMBLEM = BonusType.EMBLEM,
		GB_PASS = BonusType.GB_PASS,
	}

	// BonusData.type に入れるアイテム種別 (BonusType と同じ値)
	public static class ITEM_TYPE
	{
		/// <summary>
		/// Integer forms of BonusType values for code that stores the type as an int field.
		/// </summary>
		public const int TACTICAL_SKILL = (int)BonusType.TACTICAL_SKILL;
		public const int TACTICAL_SLOT = (int)BonusType.TACTICAL_SKILL_SLOT;
		public const int UNIFORM = (int)BonusType.UNIFORM;
	}

	// ログインボーナスの報酬種別. プレミアムメダルは BonusType の後の値で, 数量を持たない
	public enum rewardType
	{
		PREMIUM_MEDAL = 11,
	}

	// GetTreasureProbability の結果 (0: 成功, -1: 通信エラー, それ以外はサーバーのエラーコード)
	public enum GET_TREASURE_BOX_PROBABILITY_ERROR_CODE
	{
		OK = 0,
		OUT_OF_TERM = 1,			// 宝箱期間外
	}

	/// <summary>
	/// GetStarType returns the index of the first threshold in disp_star_threshold that the count
	/// does not exceed, cast to this enum.
	/// </summary>
	public enum STAR_TYPE
	{
		A = 0,	// A＋
		B,		// ＳＳＳＲ
		C,		// ＳＳＲ
		D,		// 有りなし
		MAX
	}

	/// <summary>
	/// 星ランクテーブル
	/// </summary>
	public static int[] disp_star_threshold = { 5, 15, 29, int.MaxValue };

	public struct GachaTicket
	{
		public int ticket_id;
		public int ticket_num;
	}

	
	//***************************************************************
	//
	// 変数定義
	//
	//***************************************************************
	
	private string			team_name			= "MyTeam";
	/// <summary>
	/// Defaults stand until UpdateApplStart overwrites them with server values.
	/// </summary>
	private int				emblem				= 12;
	private int				uniform				= 10;
	private int				stronghold			= 0;
	/// <summary>
	/// Stays null until UpdateApplStart runs; CanGetEmblem and GetEmblem read its Length, so they
	/// need that call first, after which the array is at least empty.
	/// </summary>
	private int[] 			ex_emblem_ids;			// 追加済みエンブレムIDリスト
	private int[] 			ex_uniform_ids;			// 追加済みユニフォームIDリスト
	private int				level				= 0;
	/// <summary>
	/// Recomputed from UserLevelTableManager after level changes in UpdatePresentReceive and
	/// GameOver.
	/// </summary>
	private int				exp_max				= 10;
	private int				tp_max				= 10;
	/// <summary>
	/// Moment TP is fully recovered, kept as a string; an empty value makes GetCurrentTp return 0
	/// and the GetTimeSpanToFull overloads return zero.
	/// </summary>
	private string			tp_full_dt			= string.Empty;
	/// <summary>
	/// Seconds needed to recover one TP point; overwritten from key "69" at startup.
	/// </summary>
	private double			tp_recover_second	= 300d;
	private int				friend_num			= 0;
	private int				friend_max			= 0;
	private int				friend_max_increase_ticket = 0;
	private int				golden_ball			= 0;
	private int				recovery_bottle		= 0;
	private int 			bp_recovery_bottle	= 0;
	private int 			cp_recovery_bottle	= 0;
	private int				exp					= 0;

	/// <summary>
	/// Server mission keys are used directly as indices, so keys above 6 would fall outside this
	/// array of 7.
	/// </summary>
	public  int[]			mission_status		= new int[7];		// ミッションステータス		未達成:0 達成:1 報酬受領済:2

	/// <summary>
	/// Last server time string; calc_offset_time parses it to refresh offset_time.
	/// </summary>
	private string			server_time;
	private int				friendship_point 	= 0;

	private int rental_user_id = -1;
	private long rental_player_mng_id = -1;
	private int rental_player_mst_id = -1;

	private int player_max 						= 0;
	private int player_max_increase_ticket 		= 0;

	private int lounge_player_max 					= 0;
	private int lounge_player_max_increase_ticket 	= 0;

	private int treasure_box_gold 				= 0;
	private int treasure_box_silver 			= 0;
	private int treasure_box_key 				= 0;
	private int treasure_box_open_max_cap 		= 0;

	private int star					= 0;
	private int badge_bronze			= 0;
	private int badge_silver			= 0;
	private int badge_gold				= 0;

	private int birth_month		= 0;
	private int monthly_payment	= 0;

	/// <summary>
	/// A long so it can hold values up to MONEY_MAX_CAP.
	/// </summary>
	private long 			money 				= 0;
	private int 			medal 				= 0;
	private int 			rare_medal 			= 0;

	private int				deck_id				= 0;
	private string push_key = string.Empty;
	public  string			kadai_1_end_time	= string.Empty;
	/// <summary>
	/// Keys are item ids as decimal strings and values are boxed ints; UpdateItemNum sends every
	/// item id it does not map to a field here, so it holds more than gacha tickets.
	/// </summary>
	private Hashtable gacha_ticket				= new Hashtable();

	private string transfer_id;
	private int formation_cost_max = 0;

	private int league_class = 0;
	private Int64 position_league = 0;

	private int continue_ticket = 0;

	/// <summary>
	/// Snapshots of exp and level taken just before a server result overwrites them, so callers can
	/// compare before and after.
	/// </summary>
	private int before_exp = 0;
	private int before_level = 0;

	/// <summary>
	/// A single flag shared by ResponseRecoveryTp, ResponseRecoveryCp, UpdatePlayerMax,
	/// UpdateLoungeMax and IncreaseFriendMax, and reported by the matching coroutines' callbacks;
	/// overlapping requests see the same flag.
	/// </summary>
	private bool is_last_error = false;

	/// <summary>
	/// Upper limits sent by the server at startup; Level_max_cap also clamps the level used for the
	/// exp_max lookup.
	/// </summary>
	private int player_max_cap = 0;
	private int friend_max_cap = 0;
	private int level_max_cap = 0;
	private int lounge_player_max_cap = 0;
	
	/// <summary>
	/// One CP point takes cp_recover_second (default 1800) to recover; both values are replaced
	/// from keys "86" and "88" at startup.
	/// </summary>
	private int cp_max = 3;
	private string cp_full_dt;
	private double cp_recover_second = 1800d;
	
	private bool is_review_done;

	private int invite_reward_num = 0;
	private int raid_gacha_point = 0;
	
	public  string support_page_url;

	private int represent_match_record_win = 0;
	private int represent_match_record_lose = 0;
	private int represent_match_record_draw = 0;
	private string last_represent_name;
	private string last_represent_phase_name;
	private int last_represent_phase_rank = 0;

	private int friend_event_record_win = 0;
	private int friend_event_record_lose = 0;
	private int friend_event_record_draw = 0;


	private int study_abroad_ticket = 0;
	private int special_study_abroad_ticket = 0;

	/// <summary>
	/// Points held above the time-based recovery; GetCurrentTp and GetCurrentCp add them after
	/// clamping, so totals can exceed tp_max or cp_max.
	/// </summary>
	private int surplus_tp = 0;
	private int surplus_cp = 0;

	/// <summary>
	/// Membership state read from keys "130" to "132" at startup and refreshed by UpdatePayment and
	/// ResponsePremiummemberUserInfo.
	/// </summary>
	private PremiumMemberType premium_member_rank = PremiumMemberType.NON;
	private DateTime premium_member_limit = DateTime.MinValue;
	private bool is_limit_over_premium_member = false;
	private int premium_member_player_max = 0;
	private int premium_member_lounge_player_max = 0;
	private int premium_member_player_max_cap = 0;
	private int premium_member_total_buy_count = 0;
	private bool premium_member_under_reservation = false;
	private DateTime premium_member_reservation_pass_start_date;
	/// <summary>
	/// Null means no exclusion limit was given or it could not be parsed.
	/// </summary>
	private DateTime? premium_member_purchase_count_added_exclusion_limit = null;
	private int premium_member_purchase_count_added_exclusion_days = 0;

	/// <summary>
	/// Overflow counts filled by OverflowItemSettings and ResponseTreasureOpen and read by
	/// ItemOverNotificationPopup.
	/// </summary>
	public int overflow_coin = 0;
	public int overflow_stock_coin = 0;
	public int overflow_stock_friendpoint = 0;
	public int overflow_stock_tacticsskill = 0;
	/// <summary>
	/// Indexed by ItemId value; slot 0 is filled from the server list but skipped by the popup.
	/// </summary>
	public int[] overflow_items = new int[(int)ItemId.MAX];	// アイテムオーバーフロー

	public PREMIUM_PASS_PAYMENT_REWARD premium_pass_payment_reward;

	/// <summary>
	/// Loaded from the key-value store by AppBoot through LoadPenetrateSettingProbability100 and
	/// written by SavePenetrateSettingProbability100.
	/// </summary>
	private bool penetrate_setting_probability_100 = false;

	/// <summary>
	/// OptionSettings is a struct, so the getter hands back a copy; changing a field on that copy
	/// does not reach the stored value, and the whole struct must be assigned through the setter.
	/// </summary>
	public OptionSettings Option_Settings {
		get { return this.option_settings; }
		set { this.option_settings = value; }
	}
	public struct OptionSettings
	{
		/// <summary>
		/// Read from key "134"/"00" in UpdateApplStart, 0 when the key is absent.
		/// </summary>
		public int manager_prof_brows;
	}
	private OptionSettings option_settings;

	/// <summary>
	/// Read from keys "64" and "65" at startup.
	/// </summary>
	public int auth_twitter_flag;
	public int auth_facebook_flag;

#region [リカバリー関連]

	/// <summary>
	/// Each coroutine below invokes its delegate once when its command finishes and then clears it,
	/// so callers must register again before each request.
	/// </summary>
	public delegate void OnRecoveryTpFinish(bool is_error);
	public OnRecoveryTpFinish onRecoveryTpFinish = null;
	public delegate void OnRecoveryCpFinish(bool is_error);
	public OnRecoveryCpFinish onRecoveryCpFinish = null;
	public delegate void OnPlayerMaxIncreaseFinish(bool is_error);
	public OnPlayerMaxIncreaseFinish onPlayerMaxIncreaseFinish = null;
	public delegate void OnLoungeMaxIncreaseFinish(bool is_error);
	public OnPlayerMaxIncreaseFinish onLoungeMaxIncreaseFinish = null;
	public delegate void OnFriendMaxIncreaseFinish(bool is_error);
	public OnFriendMaxIncreaseFinish onFriendMaxIncreaseFinish = null;
	public delegate void OnGetTransferIdFinish(string transfer_id);
	/// <summary>
	/// Unlike the others, _network_get_transfer_id leaves this delegate set after invoking it, so
	/// it fires again on the next transfer-id request.
	/// </summary>
	public OnGetTransferIdFinish onGetTransferIdFinish = null; 
	public delegate void OnKadaiStartFinish();
	public OnKadaiStartFinish onKadaiStartFinish = null;

#endregion


#region [お得箱]

	/// <summary>
	/// Null while an open is pending or after a failed open; ResponseTreasureOpen fills it on
	/// success, and AddTreasureItems and the IsGet* checks iterate it, so they need a completed,
	/// successful open.
	/// </summary>
	TreasureItemData[] treasure_items = null;
	/// <summary>
	/// Cleared by OpenTreasureBox and set at the end of _open_treasure_box on every path, so
	/// callers poll it to know the request is done.
	/// </summary>
	public bool is_finish_open_treasure = false;
	/// <summary>
	/// -1 while a request is pending; otherwise the status code from key "00" of the open response,
	/// with 0 meaning success.
	/// </summary>
	public int open_treasure_error = -1;

	/// <summary>
	/// 保持してある取得したボーナス状態まとめ
	/// </summary>
	public TreasureItemData[] TreasureItems { get { return this.treasure_items; } }

	#endregion

#region [排出率]

	/// <summary>
	/// 0 for success, -1 for a communication or parse failure, otherwise a server error code from
	/// the probability response.
	/// </summary>
	private int probability_error;
	/// <summary>
	/// Replaced with a fresh object at the start of every probability request.
	/// </summary>
	public PROBABILITY_DETAIL probability_detail = null;

	#endregion

#region [プレミアムメンバーシップ]

	/// <summary>
	/// Filled by ResponsePremiummemberInfo; while null, both GetPremiumMemberShipInfo overloads
	/// return null.
	/// </summary>
	public PREMIUM_MEMBERSHIP_INFO[] premium_membership_infos = null;
	public PREMIUM_MEMBERSHIP_CONSTANT_INFO premium_membership_constant_info = null;
	public PREMIUM_MEMBERSHIP_REWARD_INFO premium_membership_reward_info = null;

	public const string PREMIUM_NOTICE_KEY = "premiummembership_remain_day_notice";

	#endregion

#region [イベント報酬]

	public int[] event_reward_id = null;

	#endregion

	//****************************************************************
	//
	// 名称・説明取得
	//
	//****************************************************************

	/// <summary>
	/// ボーナス名称を取得する
	/// </summary>
	public static string GetItemName( BonusType type, int param )
	{
		// Non-item bonuses use the enum value as an index into BonusName, e.g. MONEY (3) gives the
		// coin label; ITEM bonuses resolve by item id instead.
		return ( type != BonusType.ITEM ? BonusName[(int)type] : GetItemName( param ) );
	}

	/// <summary>
	/// アイテム名称を取得する
	/// </summary>
	public static string GetItemName( int id )
	{
		// Ids 1 to 35 index ItemName directly (35 is the "other" entry), 1000 and 1001 are named
		// explicitly, and everything else, including 0 and negatives, gets ItemName[0].
		string name = null;
		if ( 0 < id && id < ItemName.Length ) {
			name = ItemName[id];
		} else if ( id == (int)ItemId.REGULAR_PASS ) {
			name = "レギュラーパス";
		} else if ( id == (int)ItemId.GOLD_PASS ) {
			name = "ゴールドパス";
		} else {
			name = ItemName[0];
		}
		return name;
	}

	/// <summary>
	/// ボーナスの説明文を取得する
	/// </summary>
	public static string GetItemDescription( BonusType type, int param )
	{
		// Picks a message id for the bonus and looks it up in LdbMessage; -1 means no message,
		// leaving the result empty. Item ids not listed, such as AREA_CLEAR_BONUS or OTHER, also
		// stay at -1. Both treasure boxes share one message id, as do the three badges.
		string description = string.Empty;
		LdbMessage ldb_msg = LDBManager.Instance.GetTable<LdbMessage>();
		int message_id = -1;
		switch ( type ) {
		case BonusType.ITEM:
			switch ( param ) {
			case (int)ItemId.GOLDEN_BALL:
				message_id = 553;
				break;
			case (int)ItemId.RECOVERY_BOTTLE:
				message_id = 554;
				break;
			case (int)ItemId.CONTINUE_TICKET:
				message_id = 555;
				break;
			case (int)ItemId.PLAYER_MAX_TICKET:
				message_id = 556;
				break;
			case (int)ItemId.FRIEND_MAX_TICKET:
				message_id = 557;
				break;
			case (int)ItemId.GACHA_TICKET:
				message_id = 558;
				break;
			case (int)ItemId.BP_RECOVER_BOTTLE:
				message_id = 559;
				break;
			case (int)ItemId.CP_RECOVER_BOTTLE:
				message_id = 560;
				break;
			case (int)ItemId.MEDAL:
				message_id = 561;
				break;
			case (int)ItemId.PLATINUM_GACHA_TICKET:
				message_id = 562;
				break;
			case (int)ItemId.SP_GACHA_TICKET:
				message_id = 563;
				break;
			case (int)ItemId.LIMITED_GACHA_TICKET:
				message_id = 564;
				break;
			case (int)ItemId.ROYAL_GACHA_TICKET:
				message_id = 565;
				break;
			case (int)ItemId.PREMIUM_GACHA_TICKET:
				message_id = 617;
				break;
			case (int)ItemId.STUDY_ABROAD_TICKET:
				message_id = 618;
				break;
			case (int)ItemId.EVENT_GACHA_TICKET:
				message_id = 723;
				break;
			case (int)ItemId.RARE_MEDAL:
				message_id = 656;
				break;
			case (int)ItemId.DREAM_GACHA_TICKET:
				message_id = 706;
				break;
			case (int)ItemId.EXCELLENT_GACHATICKET:
				message_id = 705;
				break;
			case (int)ItemId.SPECIAL_STUDY_ABROAD_TICKET:
				message_id = 707;
				break;
			case (int)ItemId.LOUNGE_MAX_TICKET:
				message_id = 708;
				break;
			case (int)ItemId.TREASURE_BOX_GOLD:
				message_id = 718;
				break;
			case (int)ItemId.TREASURE_BOX_SILVER:
				message_id = 718;
				break;
			case (int)ItemId.TREASURE_BOX_KEY:
				message_id = 719;
				break;
			case (int)ItemId.BADGE_BRONZE:
				message_id = 720;
				break;
			case (int)ItemId.BADGE_SILVER:
				message_id = 720;
				break;
			case (int)ItemId.BADGE_GOLD:
				message_id = 720;
				break;
			case (int)ItemId.LOTTERY_GACHA_TICKET:
				message_id = 730;
				break;
			case (int)ItemId.COLLABO_GACHA_TICKET:
				message_id = 734;
				break;
			case (int)ItemId.DAILY_GACHA_TICKET:
				message_id = 774;
				break;
			case (int)ItemId.HYPER_GACHA_TICKET:
				message_id = 817;
				break;
			case (int)ItemId.ULTRA_GACHA_TICKET:
				message_id = 818;
				break;
			case (int)ItemId.CRYSTAL_GACHA_TICKET:
				message_id = 819;
				break;
			}
			break;
		case BonusType.MONEY:
			message_id = 567;
			break;
		case BonusType.FRIEND_POINT:
			message_id = 566;
			break;
		case BonusType.TACTICAL_SKILL:
			// Tactical skills take their text from the skill table by param; message_id stays -1,
			// so the lookup at the end does not replace it.
			LdbTacticalSkill ldb_ts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
			TacticalSkillData.Data skill = ldb_ts.GetSkillInfo( param );
			description = skill.Description;
			break;
		case BonusType.TACTICAL_SKILL_SLOT:
			message_id = -1;
			break;
		case BonusType.EXP:
			message_id = -1;
			break;
		case BonusType.UNIFORM:
			message_id = 739;
			break;
		case BonusType.EMBLEM:
			message_id = 740;
			break;
		case BonusType.GB_PASS:
			message_id = -1;
			break;
		}
		if ( message_id != -1 ) {
			description = ldb_msg.GetMessage( message_id );
		}
		return description;
	}

	//****************************************************************
	//
	// オブジェクト取得
	//
	//****************************************************************

	public string Team_name			{ get { return ( this.team_name ); } }
	public int Stronghold			{ get { return ( this.stronghold ); } }
	public int Emblem			{ get { return ( this.emblem ); } }
	public int Uniform			{ get { return ( this.uniform ); } }
	public int[] ExEmblemIds	{ get { return ( this.ex_emblem_ids ); } }
	public int[] ExUniformIds	{ get { return ( this.ex_uniform_ids ); } }
	public int Level			{ get { return ( this.level ); } }
	public int Friend_num		{ get { return ( this.friend_num ); } }
	public int Friend_max		{ get { return ( this.friend_max ); } }
	public int Friend_max_increase_ticket
								{ get { return ( this.friend_max_increase_ticket ); } }
	/// <summary>
	/// The setter stores the value as given, without the GB_MAX_CAP clamp that AddGoldenBall
	/// applies.
	/// </summary>
	public int Golden_ball		{ get { return ( this.golden_ball ); }
		set { this.golden_ball = value;} 
	}
	public int Recovery_bottle	{ get { return ( this.recovery_bottle ); } }
	public int Bp_Recovery_bottle { get { return ( this.bp_recovery_bottle ); } }
	public int Cp_Recovery_bottle { get { return ( this.cp_recovery_bottle ); } }
	public int Exp				{ get { return ( this.exp ); } }
	public int Exp_max			{ get { return ( this.exp_max ); } }
	public int Tp_max			{ get { return ( this.tp_max ); } }
	public string Tp_full_dt	{ get { return ( this.tp_full_dt ); } }
	public double Tp_recover_second
								{ get { return ( this.tp_recover_second ); } }
	public int Friendship_point	{ get { return ( this.friendship_point ); }
		set { this.friendship_point = value;} 
	}
	public int Rental_user_id	{ 
		get { return ( this.rental_user_id ); } 
		set {  this.rental_user_id = value; }
	}

	public long Rental_player_mng_id { 
		get { return ( this.rental_player_mng_id ); } 
		set {  this.rental_player_mng_id = value; }
	}

	public int Rental_player_mst_id { 
		get { return ( this.rental_player_mst_id ); } 
		set {  this.rental_player_mst_id = value; }
	}


	public int Player_max		{ get { return ( this.player_max ); } }
	public int Player_max_increase_ticket
								{ get { return ( this.player_max_increase_ticket ); } }
	public int Lounge_player_max { get { return ( this.lounge_player_max ); } }
	public int Lounge_player_max_increase_ticket { get { return ( this.lounge_player_max_increase_ticket ); } }
	public int Treasure_box_gold { get { return this.treasure_box_gold; } }
	public int Treasure_box_silver { get { return this.treasure_box_silver; } }
	public int Treasure_box_key { get { return this.treasure_box_key; } }
	public int Treasure_box_open_max_cap { get { return this.treasure_box_open_max_cap; } }
	public int Star				{ get { return ( this.star ); } }
	public int Badge_bronze		{ get { return ( this.badge_bronze ); } }
	public int Badge_silver		{ get { return ( this.badge_silver ); } }
	public int Badge_gold		{ get { return ( this.badge_gold ); } }

	// "世代"
	public int Birth_year {
		// birth_month packs year*100+month: 199005 reads as year 1990. The setter keeps the month
		// by reading Birth_month first, so setting 1985 on 199005 gives 198505.
		get { return this.birth_month / 100; }
		set { this.birth_month = value * 100 + this.Birth_month; }
	}
	/// <summary>
	/// "月"
	/// </summary>
	public int Birth_month {
		// Equivalent to birth_month % 100 for non-negative values; setting 12 on 199005 gives
		// 199012. The month is not range-checked.
		get { return this.birth_month - (this.birth_month / 100) * 100; }
		set { this.birth_month = this.Birth_year * 100 + value; }
	}

	/// <summary>
	/// クラブ代金管理フラグ
	/// </summary>
	public int Monthly_payment  {
		get { return monthly_payment; }
		set { this.monthly_payment = value; }
	}
	/// <summary>
	/// Read-only; UpdateApplStart parses key "19" with Int64.Parse because the amount can pass the
	/// int range, and changes go through AddMoney or SetMoney so the cap applies.
	/// </summary>
	public long Money  {
		get { return ( this.money ); }
	}
	public int Medal  {
		get { return ( this.medal ); }
	}
	public int Rare_medal  {
		get { return ( this.rare_medal ); }
	}
	/// <summary>
	/// Stored 0-based: UpdateApplStart subtracts 1 from the server's deck number, so server deck 1
	/// becomes 0.
	/// </summary>
	public int Deck_id			{ get { return( this.deck_id ); }
		set { this.deck_id = value;} 
	}
	public string Push_key		{ get { return( this.push_key ); } 
		set { this.push_key = value;} 
	}
	public string Transfer_id	{ 
		get { return( this.transfer_id ); } 
		set { this.transfer_id = value;}
	}
	public int Formation_cost_max	{ get { return( this.formation_cost_max ); } }

	public int League_class { get { return ( this.league_class ); } }
	public Int64 Position_league { get { return ( this.position_league ); } }
	public int Continue_ticket { get { return( this.continue_ticket ); } }
	/// <summary>
	/// Returns the stored Hashtable itself, so changes made through it change this object's counts.
	/// </summary>
	public Hashtable Gacha_ticket { get { return ( this.gacha_ticket ); } }

	public int BeforeExp { get { return ( this.before_exp ); } }
	public int BeforeLevel { get { return ( this.before_level ); } }

	public int Player_max_cap	{ get { return ( this.player_max_cap ); } }
	public int Friend_max_cap	{ get { return ( this.friend_max_cap ); } }
	public int Level_max_cap	{ get { return ( this.level_max_cap ); } }
	public int Lounge_player_max_cap	{ get { return ( this.lounge_player_max_cap ); } }
	public bool Is_review_done	{ 
		get { return ( this.is_review_done ); }
		set { this.is_review_done = value; } 
	}
	public int Invite_reward_num	{ 
		get { return ( this.invite_reward_num ); } 
		set { this.invite_reward_num = value; } 
	}
	public int RaidGachaPoint { 
		get { return ( this.raid_gacha_point ); } 
		set { this.raid_gacha_point = value; } 
	}

	public int RepresentMatchRecordWin  {
		get { return ( this.represent_match_record_win ); }
	}
	public int RepresentMatchRecordLose  {
		get { return ( this.represent_match_record_lose ); }
	}
	public int RepresentMatchRecordDraw  {
		get { return ( this.represent_match_record_draw ); }
	}
	public string LastRepresentName  {
		get { return ( this.last_represent_name ); }
	}
	public string LastRepresentPhaseName  {
		get { return ( this.last_represent_phase_name ); }
	}
	public int LastRepresentPhaseRank  {
		get { return ( this.last_represent_phase_rank ); }
	}

	public int FriendEventRecordWin  {
		get { return ( this.friend_event_record_win ); }
	}
	public int FriendEventRecordLose  {
		get { return ( this.friend_event_record_lose ); }
	}
	public int FriendEventRecordDraw  {
		get { return ( this.friend_event_record_draw ); }
	}

	public int Cp_max			{ get { return ( this.cp_max ); } }
	public string Cp_full_dt		{ get { return ( this.cp_full_dt ); } }
	public double Cp_recover_second
								{ get { return ( this.cp_recover_second ); } }
	
	public int Study_aborad_ticket	{ get { return ( this.study_abroad_ticket ); } }
	public int Special_Study_aborad_ticket	{ get { return ( this.special_study_abroad_ticket ); } }

	public int SurplusTp { get { return ( surplus_tp ); } }
	public int SurplusCp { get { return ( surplus_cp ); } }

	public PremiumMemberType PremiumMemberRank {
		get { return this.premium_member_rank; }
	}
	public DateTime PremiumMemberLimit {
		get { return this.premium_member_limit; }
	}
	/// <summary>
	/// Read from key "130"/"02" at startup (1 means true).
	/// </summary>
	public bool IsLimitOverPremiumMemberShip {
		get { return this.is_limit_over_premium_member; }
		set { this.is_limit_over_premium_member = value; }
	}
	/// <summary>
	/// True until key "131" says otherwise (0 keeps it valid); when false, membership lookups
	/// return null and GetUserPremiumMemberType returns NON.
	/// </summary>
	private bool is_valid_premium_member = true;
	public bool IsValidPremiumMemberShip {
		get { return this.is_valid_premium_member; }
	}
	public int PremiumMemberPlayerMax {
		get { return this.premium_member_player_max; }
	}
	public int PremiumMemberPlayerMaxCap {
		get { return this.premium_member_player_max_cap; }
	}
	public int PremiumMemberLoungePlayerMax {
		get { return this.premium_member_lounge_player_max;}
	}
	public int PremiumMemberTotalBuyCount {
		get { return this.premium_member_total_buy_count; }
	}
	public bool PremiumMemberUnderReservation {
		get { return this.premium_member_under_reservation; }
	}
	public DateTime PremiumMemberReservationPassStartDate {
		get { return this.premium_member_reservation_pass_start_date; }
	}

	/// <summary>
	/// Null when no exclusion limit applies.
	/// </summary>
	public DateTime? Premium_Member_Purchase_Count_Added_Exclusion_Limit {
		get { return this.premium_member_purchase_count_added_exclusion_limit; }
	}

	public int Premium_Member_Purchase_Count_Added_Exclusion_Days {
		get { return this.premium_member_purchase_count_added_exclusion_days; }
	}

	//****************************************************************
	//
	// オブジェクト操作
	//
	//****************************************************************

	/// <summary>
	/// 星の数の表示用親ランクを取得する
	/// </summary>
	/// <returns>星の数の表示用親ランク</returns>
	/// <param name='_star_count'>星の数</param>
	public STAR_TYPE GetStarType( int _star_count )
	{
		// With thresholds {5, 15, 29, int.MaxValue}: 0 to 5 stars give A, 6 to 15 give B, 16 to 29
		// give C and 30 or more give D. The int.MaxValue sentinel matches every int, so the MAX
		// fallback is reached only if the table changes.
		STAR_TYPE ret = STAR_TYPE.MAX;
		for ( int i = 0; i < disp_star_threshold.Length; i++ ) {
			if ( disp_star_threshold[i] >= _star_count ) {
				ret = (STAR_TYPE)i;
				break;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// アプリ起動時の処理
	/// </summary>
	public void AppBoot()
	{
		// Both calls read the LdbKeyValue table, so the table manager must be ready before boot
		// calls this.
		LoadUseTpBottleCount();
		LoadPenetrateSettingProbability100();
	}

	// ユーザ情報取得
	public void UpdateApplStart( LitJson.JsonData j )
	{
		// チーム名
		team_name = j["00"].ToString();
		// 本拠地
		stronghold = (int)j["01"];
		// エンブレム
		emblem = (int)j["02"];
		// ユニフォーム
		uniform = (int)j["03"];
		// プレイヤーレベル
		level = (int)j["04"];
		// フレンド人数
		friend_num = (int)j["05"];
		// フレンド人数上限
		friend_max = (int)j["06"];
		// フレンド上限拡大アイテム所持数
		friend_max_increase_ticket = (int)j["07"];
		// ゴールデンボール
		golden_ball = (int)j["08"];
		// 回復ボトル
		recovery_bottle = (int)j["09"];
		// 経験値
		exp = (int)j["10"];
		// 次のレベルアップに必要な経験値
		exp_max = (int)j["11"];
		// 行動ポイント上限値
		tp_max =(int)j["12"];
		// 行動ポイントが全回復になる日時
		tp_full_dt = j["13"].ToString();
		// フレンドポイント
		friendship_point = (int)j["14"];

		// 選手枠数
		player_max = (int)j["17"];
		// 選手枠数拡大チケット数
		player_max_increase_ticket = (int)j["18"];

		// ラウンジ選手枠数
		lounge_player_max = (int)j["114"];
		// ラウンジ選手枠数拡大チケット数
		lounge_player_max_increase_ticket = (int)j["115"];

		// 金の宝箱
		treasure_box_gold = (int)j["119"];
		// 銀の宝箱
		treasure_box_silver = (int)j["120"];
		// 銀の鍵
		treasure_box_key = (int)j["121"];
		// 宝箱を最大100箱まで開封可能にしたことで、メッセージに表示するための変数
		treasure_box_open_max_cap = (int)j["122"];

		// Keys "123" to "126" are optional; a missing key resets the value to 0 instead of keeping
		// the previous one.
		if ( ( (IDictionary)j ).Contains( "123" ) ) {
			// 星
			star = (int)j["123"];
		} else {
			star = 0;
		}
		if ( ( (IDictionary)j ).Contains( "124" ) ) {
			// バッジ(銅)
			badge_bronze = (int)j["124"];
		} else {
			badge_bronze = 0;
		}
		if ( ( (IDictionary)j ).Contains( "125" ) ) {
			// バッジ(銀)
			badge_silver = (int)j["125"];
		} else {
			badge_silver = 0;
		}
		if ( ( (IDictionary)j ).Contains( "126" ) ) {
			// バッジ(金)
			badge_gold = (int)j["126"];
		} else {
			badge_gold = 0;
		}
		// Unlike the keys above, an absent "127" or "128" keeps the previous value; a present
		// "127" holding null becomes 0.
		if ( ( (IDictionary)j ).Contains( "127" ) ) {
			// 生年月
			birth_month = j["127"] != null ? (int)j["127"] : 0;
		}
		if ( ( (IDictionary)j ).Contains( "128" ) ) {
			// クラブ代金管理フラグ
			monthly_payment = (int)j["128"];
		}

		// 通貨
		money = Int64.Parse(j["19"].ToString());
		// 選択しているチーム(デッキ番号)
		deck_id = (int)j["20"] - 1;
		// プッシュ通知キー
		push_key = j["21"].ToString();

		// チーム編成コスト最大値
		formation_cost_max = (int)j["24"];

		// 現在の順位リーグランク
		league_class = (int)j["25"];
		// 現在の順位リーグしての蓄積ポイント
		position_league = Int64.Parse(j["26"].ToString());
		
		// コンティニューチケット
		continue_ticket = (int)j["44"];

		// サーバー時間 yyyy/MM/dd HH:mm:ss
		server_time = j["45"].ToString();
		
		// ガチャチケット数
		int l = j["51"].Count;
		// Ticket entries are keyed "00", "01", ... (i = 3 gives "03"), each holding the ticket id
		// under "00" and the count under "01"; existing table entries for other ids are left in
		// place.
		for ( int i=0; i<l; i++ ) {
			string ss = string.Format("{0:D2}", i);
			int ticket_id = (int)j["51"][ss]["00"];
			int ticket_num = (int)j["51"][ss]["01"];
			SetGachaTicketNum( ticket_id, ticket_num );
		}
		

		// 選手枠数上限値
		player_max_cap = (int)j["55"];
		// フレンド枠数上限値
		friend_max_cap = (int)j["56"];
		// 選手レベル上限値
		level_max_cap = (int)j["57"];
		// ラウンジ選手枠数上限値
		lounge_player_max_cap = (int)j["116"];

		// Cast straight from the JSON values, so these keys must be present and numeric.
		auth_twitter_flag = (int)j["64"];
		auth_facebook_flag = (int)j["65"];

		// レビュー投稿完了フラグ
		if ( (int)j["61"] > 0 ) {
			// Any positive value in key "61" counts as done.
			is_review_done = true;
		} else {
			is_review_done = false;
		}

		invite_reward_num = (int)j["62"];

		// 利用規約確認処理
		int kiyaku = (int)j["63"];
		// A 0 makes SequenceManager show the terms popup; any other value marks the terms as
		// accepted.
		if(	kiyaku==0 ) {
			// 未確認
			SequenceManager.Instance.is_popup_kiyaku = true;
		} else {
			// 確認済
			SequenceManager.Instance.is_popup_kiyaku = false;
		}

		//ユーザーTP回復値
		tp_recover_second = double.Parse(j["69"].ToString());

		// BP回復ボトル所持数
		bp_recovery_bottle = (int)j["77"];
		// CP回復ボトル所持数
		cp_recovery_bottle = (int)j["85"];

		
		// プレミアムサービス会員専用画面用ＵＲＬ
		support_page_url = j["76"].ToString();

		// メダル所持数
		medal = (int)j["80"];

		// CP cap, full-recovery time and per-point seconds arrive together; cp_full_dt is kept as
		// a string and parsed again on each read.
		cp_max = (int)j["86"];
		cp_full_dt = j["87"].ToString();
		cp_recover_second = Double.Parse(j["88"].ToString());

		study_abroad_ticket = (int)j["89"];

		// レアメダル所持数
		rare_medal = (int)j["91"];

		special_study_abroad_ticket = (int)j["110"];

		// Surplus points are replaced outright, not added to what is held.
		surplus_tp = (int)j["111"];
		surplus_cp = (int)j["112"];

		// Block "130" holds rank ("00"), limit date ("01"), limit-over flag ("02") and optional
		// purchase count, reservation flag and exclusion limit ("03" to "05").
		if ( ( (IDictionary)j ).Contains( "130" ) ) {
			this.premium_member_rank = (PremiumMemberType)( (int)j["130"]["00"] );
			this.is_limit_over_premium_member = ( 1 == (int)j["130"]["02"] );

			DateTime premium_member_limit_date = DateTime.MinValue;
			// An unparsable limit falls back to DateTime.MinValue, which
			// IsExpiredPremiumMemberShip treats as expired unless the member is under reservation.
			if ( DateTime.TryParse( j["130"]["01"].ToString(), out premium_member_limit_date ) ) {
				this.premium_member_limit = premium_member_limit_date;
			} else {
				this.premium_member_limit = DateTime.MinValue;
			}
			if ( ( (IDictionary)j["130"] ).Contains( "03" ) ) {
				this.premium_member_total_buy_count = (int)j["130"]["03"];
			} else {
				this.premium_member_total_buy_count = 0;
			}
			if ( ( (IDictionary)j["130"] ).Contains( "04" ) ) {
				// The flag is inverted: 1 means not under reservation and any other value means
				// under reservation; an absent key keeps the previous state.
				this.premium_member_under_reservation = ( 1 == (int)j["130"]["04"] ? false : true );
			}

			// The exclusion limit is taken only when the key exists, is non-empty and parses as a
			// date; anything else sets it to null.
			if ( ( (IDictionary)j["130"] ).Contains( "05" ) && 
				!string.IsNullOrEmpty( j["130"]["05"].ToString() ) && 
				DateTime.TryParse( j["130"]["05"].ToString(), out premium_member_limit_date ) ) {
				this.premium_member_purchase_count_added_exclusion_limit = premium_member_limit_date;
			} else {
				this.premium_member_purchase_count_added_exclusion_limit = null;
			}
		} else {
			// With no "130" block, only rank, limit and the limit-over flag are reset; purchase
			// count and reservation state keep their previous values.
			this.premium_member_rank = PremiumMemberType.NON;
			this.premium_member_limit = DateTime.MinValue;
			this.is_limit_over_premium_member = false;
		}

		if ( ( (IDictionary)j ).Contains( "131" ) ) {
			// Only 0 marks the membership valid; an absent key keeps the previous validity.
			is_valid_premium_member = ( 0 == (int)j["131"] );

		}

		// The reads below index key "132" without a presence check, so the startup payload must
		// include it.
		UpdateToPremiumMemberPlayerMax( j, "132" );

		if ( ( (IDictionary)j["132"] ).Contains( "02" ) ) {
			this.premium_member_player_max_cap = (int)j["132"]["02"];
		}

		// An absent "03" resets the exclusion days to 0.
		if ( ( (IDictionary)j["132"] ).Contains( "03" ) ) {
			this.premium_member_purchase_count_added_exclusion_days = (int)j["132"]["03"];
		} else {
			this.premium_member_purchase_count_added_exclusion_days = 0;
		}

		//------------------------
		// オプション設定
		//------------------------
		if ( ( (IDictionary)j ).Contains( "134" ) ) {
			// オプション
			option_settings.manager_prof_brows = (int)j["134"]["00"];
		}
		else {
			option_settings.manager_prof_brows = 0;
		}

		// 所有ユニフォームIDリスト隠しユニフォーム判定用
		if( ( (IDictionary)j ).Contains( "139" ) ){
			// An empty list, or one whose first entry is -1, means nothing is owned: {"00":-1}
			// gives an empty array, {"00":4,"01":7} gives [4, 7].
			int lc = j["139"].Count;
			if(0 < lc && (int)j["139"]["00"] != -1){
				ex_uniform_ids = new int[lc];
				for (int i=0; i<lc; i++) {
					string ss = string.Format("{0:D2}", i);
					ex_uniform_ids[i] = (int)j["139"][ss];
				}
			}else{
				ex_uniform_ids = new int[0];
			}
		}else{
			// Every path leaves a non-null array, which CanGetUniform and GetUniform rely on.
			ex_uniform_ids = new int[0];
		}
		// 所有エンブレムIDリスト隠しエンブレム判定用
		if( ( (IDictionary)j ).Contains( "140" ) ){
			int lc = j["140"].Count;
			if(0 < lc && (int)j["140"]["00"] != -1){
				ex_emblem_ids = new int[lc];
				for (int i=0; i<lc; i++) {
					string ss = string.Format("{0:D2}", i);
					ex_emblem_ids[i] = (int)j["140"][ss];
				}
			}else{
				ex_emblem_ids = new int[0];
			}
		}else{
			ex_emblem_ids = new int[0];
		}

		// Runs last so the server time read from key "45" sets the offset used by GetNow and the
		// TP and CP readers.
		calc_offset_time();
	}

	// 支払い処理後の情報更新
	public void UpdatePayment(LitJson.JsonData j)
	{
		// Non-object replies are ignored; inside the try any exception stops parsing and is
		// discarded, and assignments made before the failure remain.
		if (j.IsObject)
		{
			try
			{
#region [プレミアムクラブ情報取得]

				if (((IDictionary)j).Contains("02"))
				{
					// Only SILVER or GOLD ranks are applied; any other rank leaves the stored
					// membership untouched.
					PremiumMemberType premium_rank = (PremiumMemberType)( (int)j["02"]["00"] );
					if (premium_rank == PremiumMemberType.SILVER || premium_rank == PremiumMemberType.GOLD) {
						this.premium_member_rank = premium_rank;

						DateTime premium_member_limit_date = DateTime.MinValue;
						if (DateTime.TryParse(j["02"]["01"].ToString(), out premium_member_limit_date))
						{
							this.premium_member_limit = premium_member_limit_date;
						}
						else
						{
							this.premium_member_limit = DateTime.MinValue;
						}
						if (((IDictionary)j["02"]).Contains("02"))
						{
							this.premium_member_total_buy_count = (int)j["02"]["02"];
						}

						if (((IDictionary)j["02"]).Contains("03"))
						{
							// Same inversion as at startup: 1 means not under reservation.
							this.premium_member_under_reservation = (1 == (int)j["02"]["03"] ? false : true);
						}

						if (((IDictionary)j["02"]).Contains("04") &&
							!string.IsNullOrEmpty(j["02"]["04"].ToString()) &&
							DateTime.TryParse(j["02"]["04"].ToString(), out premium_member_limit_date))
						{
							// When the start date is missing, empty or unparsable, the current
							// server-adjusted time is stored instead.
							this.premium_member_reservation_pass_start_date = premium_member_limit_date;
						}
						else {
							// デフォルト値
							this.premium_member_reservation_pass_start_date = GetNow();
						}

						if (((IDictionary)j["02"]).Contains("05") &&
							!string.IsNullOrEmpty(j["02"]["05"].ToString()) &&
							DateTime.TryParse(j["02"]["05"].ToString(), out premium_member_limit_date))
						{
							this.premium_member_purchase_count_added_exclusion_limit = premium_member_limit_date;
						}
						else
						{
							this.premium_member_purchase_count_added_exclusion_limit = null;
						}

					}
				}

#endregion

#region [課金によってログインボーナス及び連続課金報酬、回数限定報酬取得]

				if (((IDictionary)j).Contains("04"))
				{

					// The reward package is built in a fresh object and published only at the end,
					// so a parse failure partway through leaves the previous package in place.
					PREMIUM_PASS_PAYMENT_REWARD previous_ppr = new PREMIUM_PASS_PAYMENT_REWARD();

					previous_ppr.login_bonus = new PREMIUM_PASS_PAYMENT_REWARD.LOGIN_BONUS();
					previous_ppr.login_bonus.status = (int)j["04"]["00"]["00"];
					// Bonus details are read only when the status is 1.
					if (previous_ppr.login_bonus.status == 1)
					{
						previous_ppr.login_bonus.bonus = new LdbLogin.LoginBonus();
						// データモード
						previous_ppr.login_bonus.bonus.mode = (int)j["04"]["00"]["02"]["00"];

						// A mode of -1 means no bonus details follow, leaving both bonus arrays
						// null.
						if(previous_ppr.login_bonus.bonus.mode != -1){
							// B_ID
							previous_ppr.login_bonus.bonus.banner_id = (int)j["04"]["00"]["02"]["01"];
							// くじ名
							previous_ppr.login_bonus.bonus.title = j["04"]["00"]["02"]["02"].ToString();
							// ログイン継続日数
							previous_ppr.login_bonus.bonus.day = (int)j["04"]["00"]["02"]["03"];

							// An empty list is marked by a first entry whose "00" is -1, e.g.
							// {"00":{"00":-1}} gives zero bonuses; otherwise every entry is read.
							int now_bonus_c = (int)j["04"]["00"]["02"]["04"]["00"]["00"] != -1 ? j["04"]["00"]["02"]["04"].Count : 0;
							previous_ppr.login_bonus.bonus.current_bonuses = new BonusData[now_bonus_c];
							for (int i = 0; i < now_bonus_c; i++) {
								string ss = string.Format("{0:D2}", i);
								previous_ppr.login_bonus.bonus.current_bonuses[i] = new BonusData();
								previous_ppr.login_bonus.bonus.current_bonuses[i].type = (int)j["04"]["00"]["02"]["04"][ss]["00"];
								previous_ppr.login_bonus.bonus.current_bonuses[i].param = (int)j["04"]["00"]["02"]["04"][ss]["01"];
								previous_ppr.login_bonus.bonus.current_bonuses[i].name = j["04"]["00"]["02"]["04"][ss]["02"].ToString();
								previous_ppr.login_bonus.bonus.current_bonuses[i].num = (int)j["04"]["00"]["02"]["04"][ss]["03"];
								// GB pass rewards get a count of 1 whatever the server sends; the
								// same rule is applied to every reward list in this class.
								if (previous_ppr.login_bonus.bonus.current_bonuses[i].type == (int)BonusType.GB_PASS) {
									previous_ppr.login_bonus.bonus.current_bonuses[i].num = 1;
								}
							}

							int next_bonus_c = (int)j["04"]["00"]["02"]["05"]["00"]["00"] != -1 ? j["04"]["00"]["02"]["05"].Count : 0;
							previous_ppr.login_bonus.bonus.next_bonuses = new BonusData[next_bonus_c];
							for (int i = 0; i < next_bonus_c; i++) {
								string ss = string.Format("{0:D2}", i);
								previous_ppr.login_bonus.bonus.next_bonuses[i] = new BonusData();
								previous_ppr.login_bonus.bonus.next_bonuses[i].type = (int)j["04"]["00"]["02"]["05"][ss]["00"];
								previous_ppr.login_bonus.bonus.next_bonuses[i].param = (int)j["04"]["00"]["02"]["05"][ss]["01"];
								previous_ppr.login_bonus.bonus.next_bonuses[i].name = j["04"]["00"]["02"]["05"][ss]["02"].ToString();
								previous_ppr.login_bonus.bonus.next_bonuses[i].num = (int)j["04"]["00"]["02"]["05"][ss]["03"];
								if (previous_ppr.login_bonus.bonus.next_bonuses[i].type == (int)BonusType.GB_PASS) {
									previous_ppr.login_bonus.bonus.next_bonuses[i].num = 1;
								}
							}
						}
					}

					previous_ppr.continue_reward = new PREMIUM_PASS_PAYMENT_REWARD.REWARD();
					// Continue, upgrade and long-term rewards share one shape: status under "00"
					// and, when it is 1, items under "01" as type, param and count.
					previous_ppr.continue_reward.status = (int)j["04"]["01"]["00"];
					if(previous_ppr.continue_reward.status == 1)
					{
						int item_count = j["04"]["01"]["01"].Count;
						previous_ppr.continue_reward.items = new PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM[item_count];
						for (int i = 0; i < item_count; ++i)
						{
							string ss = string.Format("{0:D2}", i);
							previous_ppr.continue_reward.items[i] = new PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM();
							previous_ppr.continue_reward.items[i].type = (int)j["04"]["01"]["01"][ss]["00"];
							previous_ppr.continue_reward.items[i].param = (int)j["04"]["01"]["01"][ss]["01"];
							previous_ppr.continue_reward.items[i].num = (int)j["04"]["01"]["01"][ss]["02"];
							if (previous_ppr.continue_reward.items[i].type == (int)BonusType.GB_PASS) {
								previous_ppr.continue_reward.items[i].num = 1;
							}
						}
					}

					previous_ppr.upgrade_reward = new PREMIUM_PASS_PAYMENT_REWARD.REWARD();
					previous_ppr.upgrade_reward.status = (int)j["04"]["02"]["00"];
					if (previous_ppr.upgrade_reward.status == 1)
					{
						int item_count = j["04"]["02"]["01"].Count;
						previous_ppr.upgrade_reward.items = new PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM[item_count];
						for (int i = 0; i < item_count; ++i)
						{
							string ss = string.Format("{0:D2}", i);
							previous_ppr.upgrade_reward.items[i] = new PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM();
							previous_ppr.upgrade_reward.items[i].type = (int)j["04"]["02"]["01"][ss]["00"];
							previous_ppr.upgrade_reward.items[i].param = (int)j["04"]["02"]["01"][ss]["01"];
							previous_ppr.upgrade_reward.items[i].num = (int)j["04"]["02"]["01"][ss]["02"];
							if (previous_ppr.upgrade_reward.items[i].type == (int)BonusType.GB_PASS) {
								previous_ppr.upgrade_reward.items[i].num = 1;
							}
						}
					}

					previous_ppr.long_term_reward = new PREMIUM_PASS_PAYMENT_REWARD.REWARD();
					previous_ppr.long_term_reward.status = (int)j["04"]["03"]["00"];
					if (previous_ppr.long_term_reward.status == 1) {
						int item_count = j["04"]["03"]["01"].Count;
						previous_ppr.long_term_reward.items = new PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM[item_count];
						for (int i = 0; i < item_count; ++i)
						{
							string ss = string.Format("{0:D2}", i);
							previous_ppr.long_term_reward.items[i] = new PREMIUM_PASS_PAYMENT_REWARD.REWARD.ITEM();
							previous_ppr.long_term_reward.items[i].type = (int)j["04"]["03"]["01"][ss]["00"];
							previous_ppr.long_term_reward.items[i].param = (int)j["04"]["03"]["01"][ss]["01"];
							previous_ppr.long_term_reward.items[i].num = (int)j["04"]["03"]["01"][ss]["02"];
							if (previous_ppr.long_term_reward.items[i].type == (int)BonusType.GB_PASS) {
								previous_ppr.long_term_reward.items[i].num = 1;
							}
						}
					}

					// The assignment replaces the whole package only after every section parsed.
					this.premium_pass_payment_reward = previous_ppr;
				}

#endregion

			}
			catch(Exception)
			{
			}
		}
	}

	// マイページ情報取得
	public void UpdateMyPage( LitJson.JsonData j )
	{
		// 対戦成績
		represent_match_record_win = (int)j["19"]["00"];
		// Win, loss and draw counts arrive together under "19" and replace the previous record.
		represent_match_record_lose = (int)j["19"]["01"];
		represent_match_record_draw = (int)j["19"]["02"];

		// 最終対戦相手
		last_represent_name = j["20"]["00"].ToString();
		last_represent_phase_name = j["20"]["01"].ToString();
		last_represent_phase_rank = (int)j["20"]["02"];

		// フレンドイベント対戦成績
		if ( ( (IDictionary)j ).Contains( "45" ) ) {
			// Without a "45" block the friend event record is reset to zeros, not kept.
			friend_event_record_win = (int)j["45"]["00"];
			friend_event_record_lose = (int)j["45"]["01"];
			friend_event_record_draw = (int)j["45"]["02"];
		} else {
			friend_event_record_win = 0;
			friend_event_record_lose = 0;
			friend_event_record_draw = 0;
		}
	}

	//チーム名・本拠地・エンブレム・ユニフォームの更新
	public void UpdateTeamInfo(string _team_name, int _stronghold, int _emblem, int _uniform)
	{
		LDBManager ldb_m = LDBManager.Instance;
		LdbTutorial ldb_t = ldb_m.GetTable<LdbTutorial>();
		
		// Boot and ClubEdit tutorial modes use the first-time team command; all other modes use
		// the regular update. In both paths local fields change only after the server reports
		// success.
		switch ( ldb_t.GetFirstTutorialMode() ) {
		case LdbTutorial.FirstTutorialMode.Boot:
			// 初回チュートリアル
			StartCoroutine(_update_team_info_first( _team_name, _stronghold, _emblem, _uniform ));
			break;
		case LdbTutorial.FirstTutorialMode.ClubEdit:
			// クラブ編集でのチュートリアル
			StartCoroutine(_update_team_info_first( _team_name, _stronghold, _emblem, _uniform ));
			break;
		default:
			StartCoroutine(_update_team_info( _team_name, _stronghold, _emblem, _uniform ));
			break;
		}
	}

	IEnumerator _update_team_info( string _team_name, int _stronghold, int _emblem, int _uniform )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdMyTeamUpdate mtu = nm.GetCmd<NwCmdMyTeamUpdate>();
		//1:チーム名、2:本拠地、3:エンブレム、4:ユニフォーム
		mtu.ExecCmd( _team_name, _stronghold, _emblem, _uniform );
		// Waits one frame per poll until the command completes.
		while ( !mtu.IsFinished() ) {
			yield return null;
		}
		// Local team fields are updated only on success, and only this path refreshes the header,
		// if one exists.
		if ( !mtu.IsError() ) {
			team_name = _team_name;
			stronghold = _stronghold;
			emblem = _emblem;
			uniform = _uniform;
			if(null != Singleton<Header>.Instance){
				Singleton<Header>.Instance.Refresh();
			}
		}
		yield return null;
	}
	IEnumerator _update_team_info_first( string _team_name, int _stronghold, int _emblem, int _uniform )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdMyTeamUpdateFirst mtu = nm.GetCmd<NwCmdMyTeamUpdateFirst>();
		mtu.ExecCmd( _team_name, _stronghold, _emblem, _uniform );
		while ( !mtu.IsFinished() ) {
			yield return null;
		}
		// Same as the regular path but without the header refresh.
		if ( !mtu.IsError() ) {
			team_name = _team_name;
			stronghold = _stronghold;
			emblem = _emblem;
			uniform = _uniform;
		}
		yield return null;
	}


	//プレゼント受取
	public void UpdatePresentReceive( LitJson.JsonData j )
	{
		// Snapshots are taken before the response overwrites exp and level.
		before_exp = exp;
		before_level = level;

		// 経験値
		exp = (int)j["02"];
		// レベル
		level = (int)j["03"];

		// チーム編成コスト最大値
		formation_cost_max = (int)j["04"];
		// 行動ポイント上限値
		tp_max = (int)j["05"];

		// ビギナーズミッションカウント
		int l = j["06"].Count;
		for ( int i=0; i<l; i++ ) {
			string ss = string.Format("{0:D2}", i);
			int key	 = (int)j["06"][ss]["00"];
			int status = (int)j["06"][ss]["01"];

			// Only entries with a positive key and a positive status are applied; each is stored
			// in mission_status and persisted under its formatted key.
			if ( 0 < key && 0 < status ) {
				mission_status[key] = status;

				LdbKeyValue ldb_kv = LDBManager.Instance.GetTable<LdbKeyValue> ();
				ldb_kv.ReplaceKeyValue (string.Format (BEGINNER_MISSION_STATUS_KEY_FORMAT, key), status.ToString ());
				// Mission key 1 also starts the second beginner mission and persists that flag as
				// the bool's text form.
				if (key == 1) {
					LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial> ();
					ldb_tutorial.beginner_mission_2_start = true;
					ldb_kv.ReplaceKeyValue ("beginner_mission_2_start", ldb_tutorial.beginner_mission_2_start.ToString ());
				}
			}
		}

		// 次レベルアップまでの経験値
		int level_max = level+1;
		// The lookup level is level+1, limited to level_max_cap+1: level 60 with a cap of 50 gives
		// 61, clamped to 51.
		if ( level_max > level_max_cap ) {
			level_max = level_max_cap + 1;
		}
		exp_max = UserLevelTableManager.Instance.GetExp( level_max );

		// Surplus TP and CP replace the stored values.
		surplus_tp = (int)j["09"];
		surplus_cp = (int)j["11"];
	}

	public void UpdateToPremiumMemberPlayerMax(LitJson.JsonData j, string data_code)
	{
		// An empty key is a no-op; GameOver passes an empty key for modes that carry no premium
		// data.
		if (string.IsNullOrEmpty(data_code)) {
			return;
		}
		if (((IDictionary)j).Contains(data_code)) {
			// Negative values are skipped, keeping the previous bonus slots; player and lounge
			// bonuses are checked separately.
			if (0 <= (int)j[data_code]["00"]) {
				this.premium_member_player_max = (int)j[data_code]["00"];
			}
			if(0 <= (int)j[data_code]["01"]) {
				this.premium_member_lounge_player_max = (int)j[data_code]["01"];
			}
		}
	}

	//****************************************************************
	//
	// サーバ時間オフセット
	//
	//****************************************************************
	private TimeSpan offset_time = new TimeSpan(0);
	private void calc_offset_time()
	{
		// The offset is server time minus device time: server 12:00:10 against device 12:00:00
		// gives +10 s, which GetNow adds back.
		if ( server_time != string.Empty ) {
			DateTime ct = DateTime.Now;
			DateTime st = DateTime.Parse(server_time);
			offset_time = st.Subtract(ct);
		}
	}
	/// <summary>
	/// Device clock shifted by the last computed offset; the zero default until an offset is
	/// computed leaves it equal to the device clock.
	/// </summary>
	public DateTime GetNow()
	{
		DateTime now = DateTime.Now;
		now = now.Add(offset_time);
		return now;
	}
	public void SetNow( string now_string )
	{
		server_time = now_string;
		calc_offset_time();
	}
	/// <summary>
	/// True only when now is strictly after start and strictly before end; end is parsed only once
	/// start has passed.
	/// </summary>
	public bool isInsideTime( string start, string end )
	{
		bool ret = false;
    
		DateTime now = GetNow();
		DateTime startDt = DateTime.Parse(start);
		if ( now > startDt ) {
	        DateTime endDt = DateTime.Parse(end);
			if ( now < endDt ) {
				ret = true;
			}
		}
		
		return ret;
	}
	
	//****************************************************************
	//
	// TP/CP回復
	//
	//****************************************************************
#region TP回復
	public int GetCurrentTp()
	{
		// Counts how many recovery periods remain until full and subtracts them from tp_max.
		if ( tp_full_dt == string.Empty ) {
			return 0;
		}
		
		DateTime now_dt = GetNow();
		DateTime tp_full_dtime = DateTime.Parse(tp_full_dt);
		TimeSpan ts = tp_full_dtime.Subtract(now_dt);
		double ts_seconds = ts.TotalSeconds;
		// With tp_max 10, 300 s per point and 650 s left: ceil(650/300) = 3, giving 7. Once the
		// full time has passed the span is negative, so the result exceeds tp_max and is clamped:
		// -700 s gives ceil(-2.33) = -2, so 12 becomes 10.
		int ret_tp = tp_max - (int)Math.Ceiling(ts_seconds/tp_recover_second);
		if ( ret_tp > tp_max ) {
			ret_tp = tp_max;
		}
		if ( ret_tp < 0 ) {
			ret_tp = 0;
		}

		// Surplus is added after clamping, so the total can pass tp_max.
		ret_tp += surplus_tp;

		return ret_tp;
	}
	public TimeSpan GetTimeSpanToFull( int current_tp )
	{
		// The stored full time is used only for the empty check; the span comes from the TP passed
		// in.
		if ( tp_full_dt == string.Empty ) {
			return new TimeSpan(0L);
		}
		
		// 現在のTPを指定
		int recovery_shotage = tp_max - (current_tp - surplus_tp);
		// Surplus is removed from the given TP first: tp_max 10, current 9 with surplus 2 leaves a
		// shortage of 3, which at 300 s is 900 s.
		double seconds = tp_recover_second * recovery_shotage;
		TimeSpan ret = TimeSpan.FromSeconds(seconds);
		return ret;
	}
	public TimeSpan GetTimeSpanToFull()
	{
		if ( tp_full_dt == string.Empty ) {
			return new TimeSpan(0L);
		}
		
		// Negative once the full-recovery time has passed.
		DateTime now_dt = GetNow();
		DateTime tp_full_dtime = DateTime.Parse(tp_full_dt);
		TimeSpan ret = tp_full_dtime.Subtract(now_dt);
		return ret;
	}
	
	// TP回復(server)
	public void ResponseRecoveryTp(LitJson.JsonData j)
	{
		// Key "02" is the item id used, "03" its new count and "04" the new surplus; surplus is
		// replaced even when the request failed.
		int mode		= (int)j["02"];
		int item_num	= (int)j["03"];
		surplus_tp = (int)j["04"];

		// A negative item count marks failure; on success the item count, full-recovery time and
		// server time are replaced and the offset recalculated.
		if (item_num >= 0) {
			// 回復ボトル
			UpdateItemNum(mode, item_num);
			// TP全回復日時
			tp_full_dt = j["00"].ToString();
			// now
			server_time = j["01"].ToString();
			calc_offset_time();

			is_last_error = false;
		} else {
			is_last_error = true;
		}
	}

	/// <summary>
	/// The result arrives through onRecoveryTpFinish, which must be set before calling.
	/// </summary>
	public void RecoveryTp( ItemId mode, int num )
	{
		StartCoroutine(_recovery_tp( mode, num ));
	}
	IEnumerator _recovery_tp( ItemId mode, int num )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTpRecovery nc = nm.GetCmd<NwCmdTpRecovery>();
		nc.ExecCmd( mode, num );
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		if ( nc.IsError() ) {
		}
		
		// Reports is_last_error as ResponseRecoveryTp left it, then clears the callback so it
		// fires once.
		if(null != this.onRecoveryTpFinish){
			this.onRecoveryTpFinish(this.is_last_error);
			this.onRecoveryTpFinish = null;
		}
	}
	
	public void RecoveryTpLocal()
	{
		// Marks TP as full immediately by setting the full-recovery time to the current
		// server-adjusted time, formatted so DateTime.Parse reads it back.
		DateTime now = GetNow();
		tp_full_dt = now.ToString("yyyy/MM/dd HH:mm:ss");
	}
	public void UseTp( int tp )
	{
		DateTime now = GetNow();
        DateTime full_dt = DateTime.Parse(tp_full_dt);
		// If TP was already full, spending starts from now rather than from a past time.
		if ( DateTime.Compare( now, full_dt ) > 0 ) {
			full_dt = now;
		}
		int current_tp = GetCurrentTp();

		// Pushes the full-recovery time forward by tp recovery periods: full at 12:00, now 12:10,
		// spending 3 at 300 s gives 12:25; full at 12:30 gives 12:45.
		TimeSpan ts = TimeSpan.FromSeconds(tp*tp_recover_second);
		tp_full_dt = full_dt.Add(ts).ToString();
	}
	public void SetTp( string _tp_full_dt, int _surplus_tp )
	{
		DateTime tmp_dt;
		// Both values are applied only when the surplus is non-negative and the date parses;
		// otherwise neither changes.
		if ( 0 <= _surplus_tp
		&& DateTime.TryParse( _tp_full_dt, out tmp_dt ) ) {
			surplus_tp = _surplus_tp;
			tp_full_dt = _tp_full_dt;
		}
	}
#endregion

#region CP回復
	// CP回復(server)
	public void ResponseRecoveryCp(LitJson.JsonData j)
	{
		// Same key layout as the TP response, applied to CP fields.
		int mode		= (int)j["02"];
		int item_num	= (int)j["03"];
		surplus_cp = (int)j["04"];

		if (item_num >= 0) {
			// 回復ボトル
			UpdateItemNum(mode, item_num);
			// CP全回復日時
			cp_full_dt = j["00"].ToString();
			// now
			server_time = j["01"].ToString();
			calc_offset_time();

			is_last_error = false;
		} else {
			is_last_error = true;
		}
	}

	/// <summary>
	/// The result arrives through onRecoveryCpFinish, which must be set before calling.
	/// </summary>
	public void RecoveryCp( ItemId mode, int num, NwCmdCpRecovery.MATCH_TYPE match_type )
	{
		StartCoroutine(_recovery_cp( mode, num, match_type ));
	}
	IEnumerator _recovery_cp( ItemId mode, int num, NwCmdCpRecovery.MATCH_TYPE match_type )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdCpRecovery nc = nm.GetCmd<NwCmdCpRecovery>();
		nc.ExecCmd( mode, num, match_type );
		
		// This coroutine clears the shared error flag after sending and sets it on a command
		// error, on top of whatever ResponseRecoveryCp records while it waits.
		is_last_error = false;
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		if ( nc.IsError() ) {
			is_last_error = true;
		}
		
		if(null != this.onRecoveryCpFinish){
			this.onRecoveryCpFinish(this.is_last_error);
			this.onRecoveryCpFinish = null;
		}
	}
	
	public void RecoveryCpLocal()
	{
	
		// Marks CP as full immediately, as RecoveryTpLocal does for TP.
		DateTime now = GetNow();
		cp_full_dt = now.ToString("yyyy/MM/dd HH:mm:ss");
	}
	
	
	public int GetCurrentCp()
	{
		if ( string.IsNullOrEmpty(cp_full_dt) ) {
			return 0;
		}
		
		TimeSpan ts = GetTimeSpanToFullCp();
		double ts_seconds = ts.TotalSeconds;
		// Same formula as TP: cp_max 3, 1800 s per point and 2000 s to full give ceil(1.11) = 2,
		// so CP is 1 before surplus.
		int ret_cp = cp_max - (int)Math.Ceiling(ts_seconds/cp_recover_second);
		if ( ret_cp > cp_max ) {
			ret_cp = cp_max;
		}
		if ( ret_cp < 0 ) {
			ret_cp = 0;
		}

		ret_cp += surplus_cp;

		return ret_cp;
	}
	public TimeSpan GetTimeSpanToFullCp()
	{
		if ( string.IsNullOrEmpty(cp_full_dt) ) {
			return new TimeSpan(0L);
		}

		DateTime now_dt = GetNow();
		DateTime cp_full_dtime = DateTime.Parse(cp_full_dt);
		TimeSpan ret = cp_full_dtime.Subtract(now_dt);
		return ret;
	}
	public TimeSpan GetTimeSpanToNextCP()
	{
		TimeSpan ts = GetTimeSpanToFullCp();
		// Within one period the remaining span to full is the time to the next point.
		if ( ts.TotalSeconds <= cp_recover_second ) {
			return ts;
		}
		else {
			// Otherwise the remainder of one period is used: 4000 s with 1800 s periods leaves 400
			// s, built as 0 h, 6 min, 40 s. An exact multiple leaves a zero span.
			double left_second = ts.TotalSeconds % cp_recover_second;
			return new TimeSpan( (int)(left_second/3600), (int)(left_second/60), (int)(left_second%60) );
		}
	}
	public void SetCp( string _cp_full_dt, int _surplus_cp )
	{
		DateTime tmp_dt;
		// Same guard as SetTp: invalid input leaves both values unchanged.
		if ( 0 <= _surplus_cp
		&& DateTime.TryParse( _cp_full_dt, out tmp_dt ) ) {
			surplus_cp = _surplus_cp;
			cp_full_dt = _cp_full_dt;
		}
	}
#endregion
	
	
	//プレイ開始
	public void GameStart( LitJson.JsonData j )
	{
		// Each game mode carries its surplus and full-recovery times under different keys;
		// timestamps are applied only when they parse, and the offset is recalculated only if a
		// server time parsed.
		LdbGame ldb_g = LDBManager.Instance.GetTable<LdbGame>();
		bool bTimeUpdate = false;
		DateTime val;

		if ( ldb_g.game_mode == LdbGame.GameMode.LEAGUE ) {
			surplus_cp = (int)j["18"];
			if ( DateTime.TryParse(j["13"].ToString(), out val) ) {
				cp_full_dt = j["13"].ToString();
			}
			if ( DateTime.TryParse(j["14"].ToString(), out val) ) {
				server_time = j["14"].ToString();
				bTimeUpdate = true;
			}
		} else if ( ldb_g.game_mode == LdbGame.GameMode.REPRESENT ) {
			surplus_cp = (int)j["18"];
			if ( DateTime.TryParse(j["00"].ToString(), out val) ) {
				cp_full_dt = j["00"].ToString();
			}
			if ( DateTime.TryParse(j["01"].ToString(), out val) ) {
				server_time = j["01"].ToString();
				bTimeUpdate = true;
			}
		} else if ( ldb_g.game_mode == LdbGame.GameMode.COMPETITION ) {
			surplus_cp = (int)j["16"];
			if ( DateTime.TryParse(j["01"].ToString(), out val) ) {
				cp_full_dt = j["01"].ToString();
			}
			if ( DateTime.TryParse(j["02"].ToString(), out val) ) {
				server_time = j["02"].ToString();
				bTimeUpdate = true;
			}
		} else if ( ldb_g.game_mode == LdbGame.GameMode.ARENA ) {
			surplus_cp = (int)j["16"];
			if ( DateTime.TryParse(j["01"].ToString(), out val) ) {
				cp_full_dt = j["01"].ToString();
			}
			if ( DateTime.TryParse(j["02"].ToString(), out val) ) {
				server_time = j["02"].ToString();
				bTimeUpdate = true;
			}
		} else if ( ldb_g.game_mode == LdbGame.GameMode.FRIEND_EVENT ) {
			// Friend event values are read only when key "00" is 0.
			if ( (int)j["00"] == 0 ) {
				surplus_tp = (int)j["02"];
				if ( DateTime.TryParse(j["01"].ToString(), out val) ) {
					tp_full_dt = j["01"].ToString();
				}
				if ( DateTime.TryParse(j["03"].ToString(), out val) ) {
					server_time = j["03"].ToString();
					bTimeUpdate = true;
				}
			}
		} else {
			// world_tour
			// cup
			// friendly
			if ( ldb_g.game_mode == LdbGame.GameMode.WORLD_TOUR ) {
				// Modes other than these three keep their surplus TP but still read keys "00" and
				// "01" for the TP full time and server time.
				surplus_tp = (int)j["20"];
			} else if ( ldb_g.game_mode == LdbGame.GameMode.CUP ) {
				surplus_tp = (int)j["24"];
			} else if ( ldb_g.game_mode == LdbGame.GameMode.FRIENDLY ) {
				surplus_tp = (int)j["15"];
			}

			if ( DateTime.TryParse(j["00"].ToString(), out val) ) {
				tp_full_dt = j["00"].ToString();
			}
			if ( DateTime.TryParse(j["01"].ToString(), out val) ) {
				server_time = j["01"].ToString();
				bTimeUpdate = true;
			}
		}
		// The offset is recomputed once, after every branch had its chance to set the server time.
		if ( bTimeUpdate ) {
			calc_offset_time();
		}
	}

	// ゲーム終了
	public void GameOver( LitJson.JsonData j )
	{
		LdbGame ldb_g = LDBManager.Instance.GetTable<LdbGame>();

		// Snapshots are taken before the result is applied, even when errors block the exp update
		// below.
		before_exp = exp;
		before_level = level;

		// Default key layout; competition, arena and friend event shift each key by one because
		// "00" carries a continue-error flag there.
		string exp_key = "00";
		string level_key = "01";
		string t_skill_key = "02";
		string tp_max_key = "03";
		bool is_continue_error = false;
		string pmpm_key = String.Empty;

		if ( ldb_g.game_mode == LdbGame.GameMode.CUP ) {
			surplus_tp = (int)j["08"];
			surplus_cp = (int)j["13"];

			// A non-zero cup result also retires the clear flag on LdbMyPage.
			int cup_over_result = (int)j["05"];	// 最高順位報酬判定（0だった場合、最高順位よりも低い順位だった時に報酬を受けとっているということ）
			if (cup_over_result != 0)
			{
				LdbMyPage ldb_myPage = LDBManager.Instance.GetTable<LdbMyPage>();
				ldb_myPage.RetireClearFlag();
			}

			ldb_g.cup_over_result = cup_over_result;
			LdbEventGoalRush ldb_event_goalrush = LDBManager.Instance.GetTable<LdbEventGoalRush>();
			ldb_event_goalrush.ResponseCupOver( j );	// アジリティ最高順位更新報酬判定
			OverflowItemSettings( j, "09", "10" );
			pmpm_key = "11";
		}
		else if ( ldb_g.game_mode == LdbGame.GameMode.LEAGUE ) {
			// The league error flag gates the exp and reward update below; this method writes it
			// only in league mode.
			ldb_g.league_error_flag = (int)j["05"];
			surplus_cp = (int)j["17"];
			surplus_tp = (int)j["21"];
			OverflowItemSettings( j, "18", "19" );
			LdbLeague2 aLdbLeague2 = LDBManager.Instance.GetTable<LdbLeague2> ();
			aLdbLeague2.ResponseLeague2Over( j );
			pmpm_key = "20";
		}
		else if ( ldb_g.game_mode == LdbGame.GameMode.WORLD_TOUR ) {
			surplus_tp = (int)j["06"];
			surplus_cp = (int)j["10"];
			OverflowItemSettings( j, "07", "08" );
			pmpm_key = "09";
		}
		else if ( ldb_g.game_mode == LdbGame.GameMode.REPRESENT ) {
			surplus_cp = (int)j["08"];
			surplus_tp = (int)j["13"];
			OverflowItemSettings( j, "09", "10" );
			pmpm_key = "11";
		}
		else if ( ldb_g.game_mode == LdbGame.GameMode.COMPETITION ) {
			// A 1 in key "00" marks a continue error, which skips the exp and reward update.
			is_continue_error = ( (int)j["00"] == 1 ? true : false );
			exp_key = "01";
			level_key = "02";
			t_skill_key = "03";
			tp_max_key = "04";
			surplus_cp = (int)j["08"];
			surplus_tp = (int)j["14"];
			OverflowItemSettings( j, "09", "10" );

			LdbCompetition ldb_c = LDBManager.Instance.GetTable<LdbCompetition>();
			ldb_c.ResponseCompetitionOver( j );
			pmpm_key = "13";

		}
		else if ( ldb_g.game_mode == LdbGame.GameMode.ARENA ) {
			is_continue_error = ( 0 == (int)j["00"] ? false : true );
			exp_key = "01";
			level_key = "02";
			t_skill_key = "03";
			tp_max_key = "04";
			surplus_cp = (int)j["05"];
			surplus_tp = (int)j["11"];
			OverflowItemSettings( j, "06", "07" );

			LdbArena arena = LDBManager.Instance.GetTable<LdbArena>();
			arena.ResponseMatchOver( j );	// アリーナマッチ終了レスポンス
			pmpm_key = "09";

		} else if ( ldb_g.game_mode == LdbGame.GameMode.FRIEND_EVENT ) {
			is_continue_error = ( 0 == (int)j["00"] ? false : true );
			// On a continue error no keys are remapped and no surplus or overflow data is read,
			// leaving pmpm_key empty.
			if ( ! is_continue_error ) {
				exp_key = "01";
				level_key = "02";
				t_skill_key = "03";
				tp_max_key = "04";
				surplus_cp = (int)j["06"];
				surplus_tp = (int)j["05"];
				OverflowItemSettings( j, "08", "09" );
				pmpm_key = "10";
			}
		}

		// Runs regardless of the error gate; an empty key from a mode without premium data makes
		// it a no-op.
		UpdateToPremiumMemberPlayerMax( j, pmpm_key );

		// Experience, level, money and stock items are applied only when neither the league error
		// flag nor the continue error is set.
		if( ldb_g.league_error_flag == 0 && !is_continue_error) {
			// Key names were chosen by mode above, so the same lines serve every mode.
			exp = (int)j[exp_key];
			level = (int)j[level_key];

			// チーム編成コスト最大値
			formation_cost_max = (int)j[t_skill_key];

			// Raid results are handed to LdbEventRaid, which skips the tp_max and mission updates.
			if ( ldb_g.game_mode == LdbGame.GameMode.RAID ) {
				LdbEventRaid ldb_eNA = LDBManager.Instance.GetTable<LdbEventRaid>();
				ldb_eNA.ResponseRaidOver( j );
			} else {
				// 行動ポイント上限値
				tp_max = (int)j[tp_max_key];
				// Mission data sits under "04" by default, under "06" for represent and
				// competition, and is absent for arena and friend event.
				string mission_base = "04";
				if ( ldb_g.game_mode == LdbGame.GameMode.REPRESENT ) {
					mission_base = "06";
				}

				if ( ldb_g.game_mode == LdbGame.GameMode.COMPETITION ) {
					mission_base = "06";
				}
				if ( ldb_g.game_mode == LdbGame.GameMode.ARENA ) {
					mission_base = "";
				}
				if ( ldb_g.game_mode == LdbGame.GameMode.FRIEND_EVENT ) {
					mission_base = "";
				}
				if ( !string.IsNullOrEmpty(mission_base) ) {
					// ビギナーズミッションカウント
					int mission_page_count = j[mission_base].Count;
					for ( int i=0; i<mission_page_count; i++ ) {
						string ss = string.Format("{0:D2}", i);
						int key	 = (int)j[mission_base][ss]["00"];
						int status = (int)j[mission_base][ss]["01"];

						// Same rule as in UpdatePresentReceive: only positive keys and statuses
						// are stored and persisted.
						if ( 0 < key && 0 < status ) {
							mission_status[key] = status;


							LdbKeyValue ldb_kv = LDBManager.Instance.GetTable<LdbKeyValue> ();
							ldb_kv.ReplaceKeyValue (string.Format (BEGINNER_MISSION_STATUS_KEY_FORMAT, key), status.ToString ());
							if (key == 1) {
								LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial> ();
								ldb_tutorial.beginner_mission_2_start = true;
								ldb_kv.ReplaceKeyValue ("beginner_mission_2_start", ldb_tutorial.beginner_mission_2_start.ToString ());
							}
						}
					}
				}
			}

			// 通貨
			AddMoney( ldb_g.win_money_result );

			// ストックされているアイテムを送る
			DirectGetStockItems( ldb_g );

			// 次レベルアップまでの経験値
			int level_max = level+1;
			// Same level clamp as in UpdatePresentReceive.
			if ( level_max > level_max_cap ) {
				level_max = level_max_cap + 1;
			}
			exp_max = UserLevelTableManager.Instance.GetExp( level_max );
		}
	}
	
	// ゲーム終了
	public void GameOverForFriendlyMatch( LitJson.JsonData j )
	{
		// Friendly matches change only the snapshots and surplus points; exp and level stay put,
		// so before and after values match.
		before_exp = exp;
		before_level = level;
		
		surplus_tp = (int)j["00"];
		surplus_cp = (int)j["02"];
	}
	
	// リーグ画面時のデバッグ処理
	private void SetDmyGameOverLeague2()
	{
        // Clears the league error flag and resets exp and the first two mission statuses, so
        // GameOver's gated branch would run from a known state.
        LdbGame ldb_g = LDBManager.Instance.GetTable<LdbGame>();
		ldb_g .league_error_flag = 0;
		exp = 1;
		mission_status[0] = 0;
		mission_status[1] = 0;
	}

	/// <summary>
	/// 表示用フレンドポイント取得
	/// </summary>
	public int GetDispFriendPoint()
	{
		int disp_friendship_point = 0;
		// Caps the shown value at 9,999,999 for a seven-digit display; the stored amount is
		// unchanged.
		if(friendship_point > FRIEND_POINT_DISP_MAX_CAP){
			disp_friendship_point = FRIEND_POINT_DISP_MAX_CAP;
		}else{
			disp_friendship_point = friendship_point;
		}
		return disp_friendship_point;
	}
	/// <summary>
	/// 表示用所持金取得
	/// </summary>
	public int GetDispMoney()
	{
		int dispvalue = 0;
		// The cap keeps the long within int range before the cast.
		if(money > MONEY_DISP_MAX_CAP){
			dispvalue = MONEY_DISP_MAX_CAP;
		}else{
			dispvalue = (int)money;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用消費後の所持金取得
	/// </summary>
	/// <param name='sub_mon'>消費額</param>
	public int DispSubMoney(int sub_mon)
	{
		int dispvalue = 0;
		// Shows the balance after spending, capped for display: 1,000,000,500 minus 1,000 shows
		// 999,999,999, while 5,000 minus 1,200 shows 3,800.
		if((money - sub_mon) > MONEY_DISP_MAX_CAP){
			dispvalue = MONEY_DISP_MAX_CAP;
		}else{
			dispvalue = (int)money - sub_mon;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用メダル所持数取得
	/// </summary>
	public int GetDispMedal()
	{
		int dispvalue = medal;
		if(medal > MEDAL_DISP_MAX_CAP){
			dispvalue = MEDAL_DISP_MAX_CAP;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用消費後のメダル所持数取得
	/// </summary>
	/// <param name='sub_med'>消費額</param>
	public int DispSubMedal(int sub_med)
	{
		int dispvalue = 0;
		// The same capped after-spend display pattern is used for medals, rare medals and each
		// badge below.
		if((medal - sub_med) > MEDAL_DISP_MAX_CAP){
			dispvalue = MEDAL_DISP_MAX_CAP;
		}else{
			dispvalue = medal - sub_med;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用レアメダル所持数取得
	/// </summary>
	public int GetDispRereMedal()
	{
		int dispvalue = rare_medal;
		if(rare_medal > RARE_MEDAL_DISP_MAX_CAP){
			dispvalue = RARE_MEDAL_DISP_MAX_CAP;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用消費後のレアメダル所持数取得
	/// </summary>
	/// <param name='sub_rare_med'>消費額</param>
	public int DispSubRareMedal(int sub_rare_med)
	{
		int dispvalue = 0;
		if((rare_medal - sub_rare_med) > RARE_MEDAL_DISP_MAX_CAP){
			dispvalue = RARE_MEDAL_DISP_MAX_CAP;
		}else{
			dispvalue = rare_medal - sub_rare_med;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用バッジ所持数取得
	/// </summary>
	public int GetDispBadgeBronze()
	{
		int dispvalue = badge_bronze;
		if(badge_bronze > BADGE_DISP_MAX_CAP){
			dispvalue = BADGE_DISP_MAX_CAP;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用消費後の所持数取得
	/// </summary>
	/// <param name='sub_num'>消費額</param>
	public int DispSubBadgeBronze(int sub_num)
	{
		int dispvalue = 0;
		if((badge_bronze - sub_num) > BADGE_DISP_MAX_CAP){
			dispvalue = BADGE_DISP_MAX_CAP;
		}else{
			dispvalue = badge_bronze - sub_num;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用バッジ所持数取得
	/// </summary>
	public int GetDispBadgeSilver()
	{
		int dispvalue = badge_silver;
		if(badge_silver > BADGE_DISP_MAX_CAP){
			dispvalue = BADGE_DISP_MAX_CAP;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用消費後の所持数取得
	/// </summary>
	/// <param name='sub_num'>消費額</param>
	public int DispSubBadgeSilver(int sub_num)
	{
		int dispvalue = 0;
		if((badge_silver - sub_num) > BADGE_DISP_MAX_CAP){
			dispvalue = BADGE_DISP_MAX_CAP;
		}else{
			dispvalue = badge_silver - sub_num;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用バッジ所持数取得
	/// </summary>
	public int GetDispBadgeGold()
	{
		int dispvalue = badge_gold;
		if(badge_gold > BADGE_DISP_MAX_CAP){
			dispvalue = BADGE_DISP_MAX_CAP;
		}
		return dispvalue;
	}
	/// <summary>
	/// 表示用消費後の所持数取得
	/// </summary>
	/// <param name='sub_num'>消費額</param>
	public int DispSubBadgeGold(int sub_num)
	{
		int dispvalue = 0;
		if((badge_gold - sub_num) > BADGE_DISP_MAX_CAP){
			dispvalue = BADGE_DISP_MAX_CAP;
		}else{
			dispvalue = badge_gold - sub_num;
		}
		return dispvalue;
	}

	/// <summary>
	/// 通貨を増やす
	/// </summary>
	/// <param name="_add"></param>
	public long AddMoney( int _add )
	{
		// Adding in long arithmetic avoids int overflow; 4,294,967,000 plus 500 clamps to
		// 4,294,967,295.
		money += _add;
		// 最大値補正
		if ( money > MONEY_MAX_CAP ) {
			money = MONEY_MAX_CAP;
		}
		return money;
	}
	
	/// <summary>
	/// 通貨を指定する
	/// </summary>
	/// <param name="_mon"></param>
	public void SetMoney( long _mon )
	{
		// Only the upper cap is applied to the value given.
		money = _mon;
		// 最大値補正
		if ( money > MONEY_MAX_CAP ) {
			money = MONEY_MAX_CAP;
		}
	}

	public void SetMedal( int _med )
	{
		medal = _med;
		// 最大値補正
		if ( medal > int.MaxValue ) {
			medal = int.MaxValue;
		}
	}

	public void SetStar( int _star )
	{
		star = _star;
		// 最大値補正
		if ( star > int.MaxValue ) {
			star = int.MaxValue;
		}
	}

	
	public int AddRecoveryBottle( int _add )
	{
		recovery_bottle += _add;
		// 99999 is the same limit as ITEM_MAX_CAP.
		if ( recovery_bottle > 99999 ) {
			recovery_bottle = 99999;
		}
		return recovery_bottle;
	}

	public int AddBpRecoveryBottle( int _add )
	{
		bp_recovery_bottle += _add;
		if ( bp_recovery_bottle > 99999 ) {
			bp_recovery_bottle = 99999;
		}
		return bp_recovery_bottle;
	}

	public int AddCpRecoveryBottle( int _add )
	{
		cp_recovery_bottle += _add;
		if ( cp_recovery_bottle > 99999 ) {
			cp_recovery_bottle = 99999;
		}
		return cp_recovery_bottle;
	}
	
	public int AddContinueTicket( int _add )
	{
		continue_ticket += _add;
		if ( continue_ticket > 99999 ) {
			continue_ticket = 99999;
		}
		return continue_ticket;
	}
	
	public int AddPlayerMaxTicket( int _add )
	{
		player_max_increase_ticket += _add;
		if ( player_max_increase_ticket > 99999 ) {
			player_max_increase_ticket = 99999;
		}
		return player_max_increase_ticket;
	}

	public int AddLoungeMaxTicket( int _add )
	{
		lounge_player_max_increase_ticket += _add;
		if ( lounge_player_max_increase_ticket > 99999 ) {
			lounge_player_max_increase_ticket = 99999;
		}
		return lounge_player_max_increase_ticket;
	}
	
	public int AddFriendMaxTicket( int _add )
	{
		friend_max_increase_ticket += _add;
		if ( friend_max_increase_ticket > 99999 ) {
			friend_max_increase_ticket = 99999;
		}
		return friend_max_increase_ticket;
	}
	
	public int AddGachaTicket( int _param, int _add )
	{
		// The clamp happens in AddGachaTicketNum; the returned count is read back from the table.
		AddGachaTicketNum( _param, _add );
		return GetGachaTicketNum( _param );
	}

	/// <summary>
	/// 留学チケットを指定数にセットする
	/// </summary>
	/// <param name="_num">指定数</param>
	public void SetStudyAbroadTicket( int _num )
	{
		// Stores the count as given, without the ITEM_MAX_CAP clamp used by AddStudyAbroadTicket.
		this.study_abroad_ticket = _num;
	}
	
	/// <summary>
	/// 留学チケットを増やす
	/// 上限値補正
	/// </summary>
	/// <param name="_add"></param>
	public int AddStudyAbroadTicket( int _add )
	{
		study_abroad_ticket += _add;
		if( study_abroad_ticket > ITEM_MAX_CAP ){
			study_abroad_ticket = ITEM_MAX_CAP;
		}
		return study_abroad_ticket;
	}

	/// <summary>
	/// スペシャル留学チケットを指定数にセットする
	/// </summary>
	/// <param name="_num">指定数</param>
	public void SetSpecialStudyAbroadTicket( int _num )
	{
		this.special_study_abroad_ticket = _num;
	}

	public int AddSpecialStudyAbroadTicket( int _add )
	{
		special_study_abroad_ticket += _add;
		if( special_study_abroad_ticket > ITEM_MAX_CAP ){
			special_study_abroad_ticket = ITEM_MAX_CAP;
		}
		return special_study_abroad_ticket;
	}

	/// <summary>
	/// 金の宝箱指定数増やす
	/// </summary>
	/// <param name="_add"></param>
	public int AddTreasureBoxGold( int _add )
	{
		this.treasure_box_gold += _add;
		if( this.treasure_box_gold > ITEM_MAX_CAP ){
			this.treasure_box_gold = ITEM_MAX_CAP;
		}
		return this.treasure_box_gold;
	}

	/// <summary>
	/// 金の宝箱を指定数にセットする
	/// </summary>
	/// <param name="_num"></param>
	public int SetTreasureBoxGold( int _num )
	{
		// Setters for boxes and keys clamp like the adders, since ResponseTreasureOpen passes
		// server totals through them.
		this.treasure_box_gold = _num;
		if( this.treasure_box_gold > ITEM_MAX_CAP ){
			this.treasure_box_gold = ITEM_MAX_CAP;
		}
		return this.treasure_box_gold;
	}

	/// <summary>
	/// 銀の宝箱指定数増やす
	/// </summary>
	/// <param name="_add"></param>
	public int AddTreasureBoxSilver( int _add )
	{
		this.treasure_box_silver += _add;
		if( this.treasure_box_silver > ITEM_MAX_CAP ){
			this.treasure_box_silver = ITEM_MAX_CAP;
		}
		return this.treasure_box_silver;
	}

	/// <summary>
	/// 銀の宝箱を指定数にセットする
	/// </summary>
	/// <param name="_num"></param>
	public int SetTreasureBoxSilver( int _num )
	{
		this.treasure_box_silver = _num;
		if( this.treasure_box_silver > ITEM_MAX_CAP ){
			this.treasure_box_silver = ITEM_MAX_CAP;
		}
		return this.treasure_box_silver;
	}

	/// <summary>
	/// 銀のカギ指定数増やす
	/// </summary>
	/// <param name="_add"></param>
	public int AddTreasureBoxKey( int _add )
	{
		this.treasure_box_key += _add;
		if( this.treasure_box_key > ITEM_MAX_CAP ){
			this.treasure_box_key = ITEM_MAX_CAP;
		}
		return this.treasure_box_key;
	}

	/// <summary>
	/// 銀のカギを指定数にセットする
	/// </summary>
	/// <param name="_num"></param>
	public int SetTreasureBoxKey( int _num )
	{
		this.treasure_box_key = _num;
		if( this.treasure_box_key > ITEM_MAX_CAP ){
			this.treasure_box_key = ITEM_MAX_CAP;
		}
		return this.treasure_box_key;
	}

	public void SetGoldenBall( int _num )
	{
		// Stores the value as given, without GB_MAX_CAP; ResponseTreasureOpen sets the server
		// total through it.
		golden_ball = _num;
	}
	
	public int AddGoldenBall( int _add )
	{
		golden_ball += _add;
		if ( golden_ball > GB_MAX_CAP ) {
			golden_ball = GB_MAX_CAP;
		}
		return golden_ball;
	}
	/// <summary>
	/// 使用ゴールデンボール数再計算
	/// 上限補正はなし、太ったら財布から勝手に抜いておいてね！
	/// </summary>
	/// <param name="_sub"></param>
	public int SubGoldenBall( int _sub )
	{
		// 0以下になるかチェック
		if( golden_ball < _sub ){
			// Spending more than is held floors at zero: 3 minus 5 leaves 0.
			golden_ball = 0;
		}else{
			golden_ball -= _sub;
		}
		return golden_ball;
	}
	
	/// <summary>
	/// フレンドポイントを増やす
	/// 上限値補正
	/// </summary>
	/// <param name="_add"></param>
	public int AddFriendshipPoint( int _add )
	{
		// Widening to Int64 checks the sum before it can overflow: int.MaxValue - 10 plus 20
		// clamps to int.MaxValue.
		if ( (Int64)friendship_point + _add > int.MaxValue ) {
			friendship_point = int.MaxValue;
		} else {
			friendship_point += _add;
		}
		return friendship_point;
	}
	/// <summary>
	/// フレンドポイントを数値指定
	/// 上限値補正
	/// </summary>
	/// <param name="_num"></param>
	public int SetFriendshipPoint( int _num )
	{
		if ( _num > int.MaxValue ) {
			friendship_point = int.MaxValue;
		} else {
			friendship_point = _num;
		}
		return friendship_point;
	}
	
	/// <summary>
	/// メダルを増やす
	/// 上限値補正
	/// </summary>
	/// <param name="_add"></param>
	public int AddMedal( int _add )
	{
		// Same overflow-safe clamp as for friend points; the rare medal and badge adders below
		// repeat it.
		if ( (Int64)medal + _add > int.MaxValue ) {
			medal = int.MaxValue;
		} else {
			medal += _add;
		}
		return medal;
	}
	/// <summary>
	/// 使用メダルを再計算
	/// 上限補正はなし、太ったら財布から勝手に抜いておいてね！
	/// </summary>
	/// <param name="_sub"></param>
	public int SubMedal( int _sub )
	{
		// 0以下になるかチェック
		if( medal < _sub ){
			// Same zero floor as SubGoldenBall; the rare medal and badge subtracters below repeat
			// it.
			medal = 0;
		}else{
			medal -= _sub;
		}
		return medal;
	}

	/// <summary>
	/// レアメダルを増やす
	/// 上限値補正
	/// </summary>
	/// <param name="_add"></param>
	public int AddRareMedal( int _add )
	{
		if ( (Int64)rare_medal + _add > int.MaxValue ) {
			rare_medal = int.MaxValue;
		} else {
			rare_medal += _add;
		}
		return rare_medal;
	}

	/// <summary>
	/// 使用レアメダルを再計算
	/// 上限補正はなし、太ったら財布から勝手に抜いておいてね！
	/// </summary>
	/// <param name="_sub"></param>
	public int SubRareMedal( int _sub )
	{
		// 0以下になるかチェック
		if( rare_medal < _sub ){
			rare_medal = 0;
		}else{
			rare_medal -= _sub;
		}
		return rare_medal;
	}
	/// <summary>
	/// バッジ(銅)を増やす
	/// 上限値補正
	/// </summary>
	/// <param name="_add"></param>
	public int AddBadgeBronze( int _add )
	{
		if ( (Int64)badge_bronze + _add > int.MaxValue ) {
			badge_bronze = int.MaxValue;
		} else {
			badge_bronze += _add;
		}
		return badge_bronze;
	}
	/// <summary>
	/// 使用バッジ(銅)を再計算
	/// 上限補正はなし、太ったら財布から勝手に抜いておいてね！
	/// </summary>
	/// <param name="_sub"></param>
	public int SubBadgeBronze( int _sub )
	{
		// 0以下になるかチェック
		if( badge_bronze < _sub ){
			badge_bronze = 0;
		}else{
			badge_bronze -= _sub;
		}
		return badge_bronze;
	}
	/// <summary>
	/// バッジ(銀)を増やす
	/// 上限値補正
	/// </summary>
	/// <param name="_add"></param>
	public int AddBadgeSilver( int _add )
	{
		if ( (Int64)badge_silver + _add > int.MaxValue ) {
			badge_silver = int.MaxValue;
		} else {
			badge_silver += _add;
		}
		return badge_silver;
	}
	/// <summary>
	/// 使用バッジ(銀)を再計算
	/// 上限補正はなし、太ったら財布から勝手に抜いておいてね！
	/// </summary>
	/// <param name="_sub"></param>
	public int SubBadgeSilver( int _sub )
	{
		// 0以下になるかチェック
		if( badge_silver < _sub ){
			badge_silver = 0;
		}else{
			badge_silver -= _sub;
		}
		return badge_silver;
	}

	/// <summary>
	/// バッジ(金)を増やす
	/// 上限値補正
	/// </summary>
	/// <param name="_add"></param>
	public int AddBadgeGold( int _add )
	{
		if ( (Int64)badge_gold + _add > int.MaxValue ) {
			badge_gold = int.MaxValue;
		} else {
			badge_gold += _add;
		}
		return badge_gold;
	}
	/// <summary>
	/// 使用バッジ(金)を再計算
	/// 上限補正はなし、太ったら財布から勝手に抜いておいてね！
	/// </summary>
	/// <param name="_sub"></param>
	public int SubBadgeGold( int _sub )
	{
		// 0以下になるかチェック
		if( badge_gold < _sub ){
			badge_gold = 0;
		}else{
			badge_gold -= _sub;
		}
		return badge_gold;
	}
	
	public void SetGachaTicketNum( int id, int num )
	{
		// Keys are the id in decimal text, e.g. 13 becomes "13"; an existing entry is overwritten,
		// a missing one added.
		string key = id.ToString();
		if ( !gacha_ticket.ContainsKey( key ) ) {
			gacha_ticket.Add( key, num );
		} else {
			gacha_ticket[key] = num;
		}
	}
	public int GetGachaTicketNum( int id )
	{
		string key = id.ToString();
		// A missing table or key counts as 0; stored values are read back by parsing their text.
		if ( gacha_ticket == null ) {
			return 0;
		}
		if ( !gacha_ticket.ContainsKey( key ) ) {
			return 0;
		}
		return int.Parse(gacha_ticket[key].ToString());
	}
	public void AddGachaTicketNum( int id, int add_num )
	{
		// Clamped to ITEM_MAX_CAP: 99,990 plus 20 stores 99,999.
		int new_num = GetGachaTicketNum( id ) + add_num;
		if ( new_num > ITEM_MAX_CAP ) {
			new_num = ITEM_MAX_CAP;
		}
		SetGachaTicketNum( id, new_num );
	}

	// 選手枠拡大
	public void UpdatePlayerMax( LitJson.JsonData j )
	{
		// Key "00" is the new slot count, "01" the item used and "02" its new count; both numbers
		// must be non-negative or only the error flag is set.
		int param = (int)j["00"];
		int addition_num = (int)j["02"];
		if ( param >= 0 && addition_num >= 0 ) {
			// 所持数
			player_max = param;
			int item_id = (int)j["01"];
			UpdateItemNum( item_id, addition_num );
			is_last_error = false;
		} else {
			is_last_error = true;
		}
	}

	public void UpdateLoungeMax( LitJson.JsonData j )
	{
		// Same layout and guard as UpdatePlayerMax, for lounge slots.
		int param = (int)j["00"];
		int addition_num = (int)j["02"];
		if ( param >= 0 && addition_num >= 0 ) {
			// 所持数
			lounge_player_max = param;
			int item_id = (int)j["01"];
			UpdateItemNum( item_id, addition_num );
			is_last_error = false;
		} else {
			is_last_error = true;
		}
	}
	
	
	public void UpdateItemNum( int item_id, int item_num )
	{
		// Sets absolute counts, not deltas. Ids with no field, including most gacha tickets, go to
		// the gacha_ticket table, which any id can reach.
		switch ( item_id ) {
		case (int)ItemId.GOLDEN_BALL:
			this.golden_ball = item_num;
			break;
		case (int)ItemId.RECOVERY_BOTTLE:
			this.recovery_bottle = item_num;
			break;
		case (int)ItemId.CONTINUE_TICKET:
			this.continue_ticket = item_num;
			break;
		case (int)ItemId.PLAYER_MAX_TICKET:
			this.player_max_increase_ticket = item_num;
			break;
		case (int)ItemId.FRIEND_MAX_TICKET:
			this.friend_max_increase_ticket = item_num;
			break;
		case (int)ItemId.BP_RECOVER_BOTTLE:
			this.bp_recovery_bottle = item_num;
			break;
		case (int)ItemId.CP_RECOVER_BOTTLE:
			this.cp_recovery_bottle = item_num;
			break;
		case (int)ItemId.MEDAL:
			this.medal = item_num;
			break;
		case (int)ItemId.STUDY_ABROAD_TICKET:
			this.study_abroad_ticket = item_num;
			break;
		case (int)ItemId.RARE_MEDAL:
			this.rare_medal = item_num;
			break;
		case (int)ItemId.SPECIAL_STUDY_ABROAD_TICKET:
			this.special_study_abroad_ticket = item_num;
			break;
		case (int)ItemId.LOUNGE_MAX_TICKET:
			this.lounge_player_max_increase_ticket = item_num;
			break;
		case (int)ItemId.TREASURE_BOX_GOLD:
			this.treasure_box_gold = item_num;
			break;
		case (int)ItemId.TREASURE_BOX_SILVER:
			this.treasure_box_silver = item_num;
			break;
		case (int)ItemId.TREASURE_BOX_KEY:
			this.treasure_box_key = item_num;
			break;
		case (int)ItemId.BADGE_BRONZE:
			this.badge_bronze = item_num;
			break;
		case (int)ItemId.BADGE_SILVER:
			this.badge_silver = item_num;
			break;
		case (int)ItemId.BADGE_GOLD:
			this.badge_gold = item_num;
			break;
		default:
			 SetGachaTicketNum( item_id, item_num );
			break;
		}
	}
	
	/// <summary>
	///	アイテム所持数量を返却する
	/// ItemId参照
	/// </summary>
	/// <returns>
	/// The item numer.
	/// </returns>
	/// <param name='item_id'>
	/// Item_id.
	/// </param>
	public int GetItemNum( int item_id, bool use_disp_cap )
	{
		int num = 0;
		
		// use_disp_cap picks the display cap for each kind; otherwise int.MaxValue leaves the
		// count unchanged. Medals at 12,345,678 with the cap read 9,999,999.
		switch ( item_id ) {
		case (int)ItemId.GOLDEN_BALL:
			num = Mathf.Min(golden_ball, use_disp_cap?GB_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.RECOVERY_BOTTLE:
			num = Mathf.Min(recovery_bottle, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.CONTINUE_TICKET:
			num = Mathf.Min(continue_ticket, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.PLAYER_MAX_TICKET:
			num = Mathf.Min(player_max_increase_ticket, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.FRIEND_MAX_TICKET:
			num = Mathf.Min(friend_max_increase_ticket, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		// Case order does not matter in a switch, so this default still covers only ids not
		// listed; those counts come from the gacha_ticket table.
		default:
			num = Mathf.Min(GetGachaTicketNum(item_id), use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.BP_RECOVER_BOTTLE:
			num = Mathf.Min(bp_recovery_bottle, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.CP_RECOVER_BOTTLE:
			num = Mathf.Min(cp_recovery_bottle, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.MEDAL:
			num = Mathf.Min(medal, use_disp_cap?MEDAL_DISP_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.STUDY_ABROAD_TICKET:
			num = Mathf.Min(study_abroad_ticket, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.RARE_MEDAL:
			num = Mathf.Min(rare_medal, use_disp_cap?RARE_MEDAL_DISP_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.SPECIAL_STUDY_ABROAD_TICKET:
			num = Mathf.Min(special_study_abroad_ticket, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.LOUNGE_MAX_TICKET:
			num = Mathf.Min(lounge_player_max_increase_ticket, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.TREASURE_BOX_GOLD:
			num = Mathf.Min(treasure_box_gold, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.TREASURE_BOX_SILVER:
			num = Mathf.Min(treasure_box_silver, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.TREASURE_BOX_KEY:
			num = Mathf.Min(treasure_box_key, use_disp_cap?ITEM_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.BADGE_BRONZE:
			num = Mathf.Min(badge_bronze, use_disp_cap?BADGE_DISP_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.BADGE_SILVER:
			num = Mathf.Min(badge_silver, use_disp_cap?BADGE_DISP_MAX_CAP:int.MaxValue);
			break;
		case (int)ItemId.BADGE_GOLD:
			num = Mathf.Min(badge_gold, use_disp_cap?BADGE_DISP_MAX_CAP:int.MaxValue);
			break;
		}
		
		return num;
	}

	// 起動時の情報取得
	public void ResponseBoot( LitJson.JsonData j )
	{
		if ( j.IsObject ) {
			try {
				// Without key "01" the device time is used, which brings the offset to zero.
				if ( ( (IDictionary)j ).Contains( "01" ) ) {
					this.server_time = j["01"].ToString();
				} else {
					this.server_time = System.DateTime.Now.ToString();
				}
				// Any parse failure is discarded, leaving the previous offset.
				calc_offset_time();
			}
			catch (System.Exception) {
			}
		}
	}

	// ログインした時刻の受け渡し
	public void ResponseLogin( string svr_time )
	{
		this.server_time = svr_time;
		calc_offset_time();
	}
	
	// サーバー時刻取得処理(通信結果)
	public void ResponseServerTime( LitJson.JsonData j )
	{
		this.server_time = j["00"].ToString();
		calc_offset_time();
	}

#region ユーザ操作系
	// サーバー時刻文字列取得処理
	public string GetServerTimeString()
	{
		return( server_time );
	}
	// サーバー時刻取得処理
	public void GetServerTime()
	{
		// Sends the request without waiting; completion is not tracked here.
		NetworkManager nm = NetworkManager.Instance;
		NwCmdServerTime nc = nm.GetCmd<NwCmdServerTime>();
		nc.ExecCmd();
	}
#endregion

	/// <summary>
	/// フレンド枠拡大
	/// </summary>
	public void IncreaseFriendMax( LitJson.JsonData j )
	{
		int item_id = (int)j["01"];
		int item_num = (int)j["02"];
		
		// A negative item count marks failure and leaves friend_max unchanged.
		if ( item_num >= 0 ) {
			UpdateItemNum( item_id, item_num );
			friend_max = (int)j["00"];
			is_last_error = false;
		} else {
			is_last_error = true;
		}
	}


#region リスト拡大
	// 選手枠拡大
	public void PlayerMaxIncrease( ItemId mode, int num )
	{
		StartCoroutine(_player_max_increase( mode, num ));
	}
	IEnumerator _player_max_increase( ItemId mode, int num )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdPlayerMaxIncrease nc = nm.GetCmd<NwCmdPlayerMaxIncrease>();
		nc.ExecCmd( mode, num );
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		
		if ( nc.IsError() ) {
		}
		// Reports is_last_error as UpdatePlayerMax left it, then clears the callback.
		if(null != this.onPlayerMaxIncreaseFinish){
			this.onPlayerMaxIncreaseFinish(this.is_last_error);
			this.onPlayerMaxIncreaseFinish = null;
		}
	}

	public void LoungeMaxIncrease( ItemId mode, int num )
	{
		StartCoroutine(_lounge_max_increase( mode, num ));
	}
	IEnumerator _lounge_max_increase( ItemId mode, int num )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdLoungeMaxIncrease nc = nm.GetCmd<NwCmdLoungeMaxIncrease>();
		nc.ExecCmd( mode, num );
		while ( !nc.IsFinished() ) {
			yield return null;
		}

		if ( nc.IsError() ) {
		}
		// Reports is_last_error as UpdateLoungeMax left it.
		if(null != this.onLoungeMaxIncreaseFinish){
			this.onLoungeMaxIncreaseFinish(this.is_last_error);
			this.onLoungeMaxIncreaseFinish = null;
		}
	}

	
	// フレンド枠拡大
	public void FriendMaxIncrease( ItemId mode, int num )
	{
		StartCoroutine(_friend_max_increase( mode, num ));
	}
	IEnumerator _friend_max_increase( ItemId mode, int num )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdFriendExtend nc = nm.GetCmd<NwCmdFriendExtend>();
		nc.ExecCmd( mode, num );
		while ( !nc.IsFinished() ) {
			yield return null;
		}
		if ( nc.IsError() ) {
		}
		// Reports is_last_error as IncreaseFriendMax left it.
		if(null != this.onFriendMaxIncreaseFinish){
			this.onFriendMaxIncreaseFinish(this.is_last_error);
			this.onFriendMaxIncreaseFinish = null;
		}
	}
#endregion

#region チェック
	//所持数が上限を超えていないか
	public int GetPremiumMemberIncresePlayerMax()
	{
		return this.premium_member_player_max;
	}
	public int GetPremiumMemberIncreseLoungeMax()
	{
        LdbMyPlayer ldb_mp = LDBManager.Instance.GetTable<LdbMyPlayer> ();
		int ret = 0;
		// Active or absent memberships use the server bonus. An expired one yields the lounge
		// overflow above the base slots, so the current roster still fits: 25 players on 20 slots
		// gives 5, 18 players gives 0.
		switch ( GetUserPremiumMemberType(true) ) {
		case PremiumMemberType.NON:
		case PremiumMemberType.SILVER:
		case PremiumMemberType.GOLD:
			ret = this.premium_member_lounge_player_max;
			break;
		case PremiumMemberType.EXPIRED:
			if ( 0 < (ldb_mp.LoungePlayers.Length - lounge_player_max) ) {
				ret = (ldb_mp.LoungePlayers.Length - lounge_player_max);
			}
			break;
		}

		return ret;
	}

	//所持選手数超過チェック
	public int CheckPlayerMaxOver()
	{
		LdbMyPlayer ldb_mp = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// A positive result is how many players exceed the slots: 105 players, 100 base and 10
		// premium give -5.
		int current_player_max = player_max + GetPremiumMemberIncresePlayerMax();

		// 現在の選手枠からの超過数を返却
		return ( ldb_mp.Players.Length-current_player_max );
	}
	//ラウンジ選手超過チェック
	public int CheckLoungePlayerMaxOver()
	{
		LdbMyPlayer ldb_mp = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// For an expired membership the bonus equals the overflow, so the result comes out 0 then.
		int current_player_max = lounge_player_max + GetPremiumMemberIncreseLoungeMax();


		// 現在の選手枠からの超過数を返却
		return ( ldb_mp.LoungePlayers.Length - current_player_max );
	}
	//スタッフルーム選手超過チェック
	public int CheckStaffroomPlayerMaxOver()
	{
		// Compares the lounge player count with the fixed STAFF_ROOM_MAX of 500.
		LdbMyPlayer ldb_mp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// スタッフルームの上限値を返却
		return ( ldb_mp.LoungePlayers.Length - STAFF_ROOM_MAX );
	}
	//保持出来る選手枠チェック
	public int CheckPlayerMaxCapOver()
	{
		// Compares against the absolute slot cap, ignoring premium bonuses.
		LdbMyPlayer ldb_mp = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// 　選手枠数拡大後の上限値
		return ( ldb_mp.Players.Length-player_max_cap );
	}

#endregion
	
	//****************************************************************
	//
	// 規約
	//
	//****************************************************************
	public void NetworkKiyaku()
	{
		StartCoroutine(_network_kiyaku());
	}
	IEnumerator _network_kiyaku()
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdKiyaku nc = nm.GetCmd<NwCmdKiyaku>();
		nc.ExecCmd();
		while( !nc.IsFinished() ) {
			yield return null;
		}
	}

	
	/// <summary>
	/// 引継ぎ情報取得
	/// </summary>
	public void NetworkGetTransferId()
	{
		StartCoroutine(_network_get_transfer_id());
	}
	IEnumerator _network_get_transfer_id()
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTransferInfo nc = nm.GetCmd<NwCmdTransferInfo>();
		nc.ExecCmd();
		while ( !nc.IsFinished() )	{
			yield return null;
		}
		// One extra frame passes before the callback receives transfer_id as it stands then.
		yield return null;
		if(null != this.onGetTransferIdFinish){
			this.onGetTransferIdFinish(this.transfer_id);
		}
	}

	
	/// <summary>
	/// 特別試験買った人ミッション用
	/// </summary>
	/// <param name="kadai_id"></param>
	public void NetworkKadaiStart( int kadai_id )
	{
		// Started by method name, so it can be stopped by the same name with StopCoroutine.
		StartCoroutine("_network_kadai_start", kadai_id);
	}
	IEnumerator _network_kadai_start( int kadai_id )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdExerciseStart nc = nm.GetCmd<NwCmdExerciseStart>();
		nc.ExecCmd(kadai_id);
		while ( !nc.IsFinished() )	{
			yield return null;
		}
		yield return null;
		if(null != this.onKadaiStartFinish){
			this.onKadaiStartFinish();
			this.onKadaiStartFinish = null;
		}
    }

	//本拠地名
	public string GetStrongHoldName()
	{
		// stronghold indexes StrongHoldName, whose 47 entries cover indices 0 to 46.
		return StrongHoldName[this.stronghold];
	}

	//選手のレア度を取得
	public int GetBonusRarity(int type, int param)
	{
		int ret = 1;
		// Type 1 is BonusType.PLAYER; misanga params and players missing from the master keep
		// rarity 1.
		if (type == 1 && !ModelManager.IsMisanga(param)) {
			PlayerMasterAsset asset = PlayerMasterManager.Instance.Get(param);
			if(null != asset) ret = asset.rarity;
		}
		return ret;
	}

	/// <summary>
	/// ゲーム開始前のミッションステータスをStockから復帰する
	/// </summary>
	public void RestoreMissionClearFlag()
	{
		LdbKeyValue ldb_kv = LDBManager.Instance.GetTable<LdbKeyValue>();
		
		// Reads slots 0 to 6 back from the key-value store; a missing entry resets the slot to 0.
		for ( int i = 0; i < mission_status.Length; ++i ) {
			string stockStatus = ldb_kv.SelectValue (string.Format (BEGINNER_MISSION_STATUS_KEY_FORMAT, i));
			if (stockStatus != ldb_kv.NO_VALUE) {
				mission_status [i] = int.Parse (stockStatus);
			} else {
				mission_status[i] = 0;
			}
		}
	}
	
	/// <summary>
	/// 結果画面で入手が確定したアイテムを直接ユーザー情報に反映させる
	/// </summary>
	private void DirectGetStockItems( LdbGame lg )
	{
        // Every stock category is turned into ITEM_DATA with total_num -1, so DirectGetItems adds
        // each count rather than setting totals.
        LdbGame.Stock[] item = lg.GetStock( LdbGame.STOCK_CATEGOLY.ALL );

		// 同じ形式にしておく
        LdbUser.ITEM_DATA[] data = new LdbUser.ITEM_DATA[item.Length];
		for ( int i=0; i<item.Length; i++ ) {
            data[i] = new LdbUser.ITEM_DATA();
			data[i].type	= (LdbUser.BonusType)item[i].type;
			data[i].param	= item[i].param;
			data[i].num		= item[i].num;
			// 「アイテム　×xxxxx」形式だったらここの合計枠にDirectGetItems用データを入れる
			data[i].total_num = -1;
		}
		
		// アイテム直接取得
		DirectGetItems( data );
	}
	
	/// <summary>
	/// 直接アイテム取得
	/// </summary>
	/// <param name="items"></param>
	public void DirectGetItems( ITEM_DATA[] items )
	{
		for ( int i=0; i<items.Length; i++ ) {
			switch ( items[i].type ) {
			case BonusType.PLAYER:
				break;
			case BonusType.ITEM:
				// A positive total_num replaces the held count; 0 or -1 adds num instead. The same
				// rule applies to coins and friend points below.
				if ( 0 < items[i].total_num ) {
					UpdateItemNum( items[i].param, (int)items[i].total_num );
				} else {
					DirectGetItems( items[i].param, items[i].num );
				}
				break;
			case BonusType.MONEY:
				if ( 0 < items[i].total_num ) {
					SetMoney( items[i].total_num );
				} else {
					AddMoney( items[i].num );
				}
				break;
			case BonusType.FRIEND_POINT:
				if ( 0 < items[i].total_num ) {
					SetFriendshipPoint( (int)items[i].total_num );
				} else {
					AddFriendshipPoint( items[i].num );
				}
				break;
			case BonusType.TACTICAL_SKILL:
				break;
			case BonusType.TACTICAL_SKILL_SLOT:
				break;
			case BonusType.EXP:
				break;
			case BonusType.UNIFORM:
				// Uniforms and emblems join the owned-id lists; player, skill, slot and exp
				// entries are not applied here.
				GetUniform( items[i].param );
				break;
			case BonusType.EMBLEM:
				GetEmblem( items[i].param );
				break;
			}
		}
	}

	/// <summary>
	/// 直接アイテム取得
	/// </summary>
	/// <param name="item_type"></param>
	/// <param name="item_num"></param>
	/// <param name="total_num"></param>
	private void DirectGetItems( int item_type, int item_num, long total_num=-1L )
	{
		// The item id is mapped to a present category first; counts are added through each
		// category's adder, so every cap applies.
		LdbPresent.PresentType present_type = LdbPresent.ConvItemMasterId( item_type );
		// 減算処理はあまり見ていないので、総数でないとおかしくなるかもしれない
		
		LdbUser ldb_u = LDBManager.Instance.GetTable<LdbUser>();
		LdbTacticalSkill ldb_ts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		
		// Gacha tickets and tactical skills pass the item id itself on, while uniform, emblem and
		// GB pass categories do nothing here.
		switch( present_type ) {
		case LdbPresent.PresentType.Player:			// いないはず
			break;
		case LdbPresent.PresentType.RecoverBottle:	// 回復ボトル
			ldb_u.AddRecoveryBottle( item_num );
			break;
		case LdbPresent.PresentType.ContinueTicket:	// コンティニューチケット
			ldb_u.AddContinueTicket( item_num );
			break;
		case LdbPresent.PresentType.PlayerMaxTicket:	// 選手枠拡大チケット
			ldb_u.AddPlayerMaxTicket( item_num );
			break;
		case LdbPresent.PresentType.LoungeMaxTicket:	// ラウンジ選手枠拡大チケット
			ldb_u.AddLoungeMaxTicket( item_num );
			break;
		case LdbPresent.PresentType.FriendMaxTicket:	// フレンド枠拡大チケット
			ldb_u.AddFriendMaxTicket( item_num );
			break;
		case LdbPresent.PresentType.GachaTicket:		// ガチャチケット
			ldb_u.AddGachaTicket( item_type, item_num );
			break;
		case LdbPresent.PresentType.GoldenBall:		// ゴールデンボール
			ldb_u.AddGoldenBall( item_num );
			break;
		case LdbPresent.PresentType.FriendPoint:		// フレンドポイント
			ldb_u.AddFriendshipPoint( item_num );
			break;
		case LdbPresent.PresentType.Money:			// コイン
			ldb_u.AddMoney( item_num );
			break;
		case LdbPresent.PresentType.BpRecoveryBottle:	// BP回復ボトル
			ldb_u.AddBpRecoveryBottle( item_num );
			break;
		case LdbPresent.PresentType.CpRecoveryBottle:	// CP回復ボトル
			ldb_u.AddCpRecoveryBottle( item_num );
			break;
		case LdbPresent.PresentType.Medal:			// メダル
			ldb_u.AddMedal( item_num );
			break;
		case LdbPresent.PresentType.RareMedal:		// レア・メダル
			ldb_u.AddRareMedal( item_num );
			break;
		case LdbPresent.PresentType.TacticalSkillSlot:// 戦術スキルスロット
			ldb_ts.GetSlot( item_num );
			break;
		case LdbPresent.PresentType.TacticalSkill:	// 戦術スキル（ビギナーズID）
			ldb_ts.GetSkill( item_type );
			break;
		case LdbPresent.PresentType.StudyAbroadTicket:	// 留学チケット
			ldb_u.AddStudyAbroadTicket( item_num );
			break;
		case LdbPresent.PresentType.SpecialStudyAbroadTicket:	// スペシャル留学チケット
			ldb_u.AddSpecialStudyAbroadTicket( item_num );
			break;
		case LdbPresent.PresentType.TreasureBoxGold:	// 金の宝箱
			ldb_u.AddTreasureBoxGold( item_num );
			break;
		case LdbPresent.PresentType.TreasureBoxSilver:	// 銀の宝箱
			ldb_u.AddTreasureBoxSilver( item_num );
			break;
		case LdbPresent.PresentType.TreasureBoxKey:	// 銀のカギ
			ldb_u.AddTreasureBoxKey( item_num );
			break;
		case LdbPresent.PresentType.BadgeBronze:		// バッジ(銅)
			ldb_u.AddBadgeBronze( item_num );
			break;
		case LdbPresent.PresentType.BadgeSilver:	// バッジ(銀)
			ldb_u.AddBadgeSilver( item_num );
			break;
		case LdbPresent.PresentType.BadgeGold:	// バッジ(金)
			ldb_u.AddBadgeGold( item_num );
			break;
		case LdbPresent.PresentType.Uniform:			// ユニフォーム
			break;
		case LdbPresent.PresentType.Emblem:			// エンブレム
			break;
		case LdbPresent.PresentType.GbPass:			// GB割引きパス
			break;
		}
	}
	
	/// <summary>
	/// アイテムオーバーフローリストをセットする
	/// </summary>
	private void OverflowItemSettings(LitJson.JsonData j, string items, string others)
	{
		// The item list under items/"00" is positional by ItemId, so its length must stay within
		// overflow_items' 35 slots; others/"00" carries four counts under "00" to "03".
		for ( int i=0; i<j[items]["00"].Count; i++ ) {
			string ss = string.Format("{0:D2}", i);
			overflow_items[i] = (int)j[items]["00"][ss];
		}
		overflow_coin = (int)j[others]["00"]["00"];
		overflow_stock_coin = (int)j[others]["00"]["01"];
		overflow_stock_friendpoint = (int)j[others]["00"]["02"];
		overflow_stock_tacticsskill = (int)j[others]["00"]["03"];
	}

	/// <summary>
	/// ゲーム開始前にこれが付いていたら「アイテムオーバーフロー画面」を呼び出して未受領アイテムの報告と受け取りをおこなう
	/// </summary>
	public bool isItemOverPopupShowing { get; private set;}
	/// <summary>
	/// Builds the overflow report from the LdbUser table instance's counts and shows a one-button
	/// popup only when there is text; the return says whether it was shown.
	/// </summary>
	public bool ItemOverNotificationPopup( SeqBase sb )
	{
		bool bOverFlow = false;

		// 商品ごとカテゴリーごとに文章が違う
		string[] item_names = {
			"未使用",
			"ゴールデンボール × [FF0000]{0}[-]\n",				// ゴールデンボール
			"TP回復ボトル × [FF0000]{0}[-]\n",						// 回復ボトル
			"コンティニューチケット × [FF0000]{0}[-]\n",			// コンティニューチケット
			"選手枠拡大チケット × [FF0000]{0}[-]\n",				// 選手枠拡大チケット
			"フレンド枠拡大チケット × [FF0000]{0}[-]\n",			// フレンド枠拡大チケット
			"レアガチャチケット × [FF0000]{0}[-]\n",				// レアガチャチケット
			"エリアクリアボーナス × [FF0000]{0}[-]\n",				// エリアクリアボーナス
			"BP回復ボトル × [FF0000]{0}[-]\n",						// BP回復ボトル
			"CP回復ボトル × [FF0000]{0}[-]\n",						// CP回復ボトル
			"メダル × [FF0000]{0}[-]\n",							// メダル
			"プラチナチケット × [FF0000]{0}[-]\n",					// プラチナチケット
			"スペシャルガチャチケット × [FF0000]{0}[-]\n",			// スペシャルガチャチケット
			"リミテッドチケット × [FF0000]{0}[-]\n",				// リミテッドチケット
			"レジェンドチケット × [FF0000]{0}[-]\n",				// レジェンドチケット
			"プレミアムチケット × [FF0000]{0}[-]\n",				// プレミアムチケット
			"留学チケット × [FF0000]{0}[-]\n",						// 留学チケット
			"選手トレードチケット × [FF0000]{0}[-]\n",				// 選手トレードチケット
			"レアメダル × [FF0000]{0}[-]\n",						// レアメダル
			"ドリームガチャチケット × [FF0000]{0}[-]\n",			// ドリームガチャチケット
			"エクセレントガチャチケット × [FF0000]{0}[-]\n",		// エクセレントガチャチケット
			"スペシャル留学チケット × [FF0000]{0}[-]\n",			// スペシャル留学チケット
			"ラウンジ枠拡大チケット × [FF0000]{0}[-]\n",			// ラウンジ枠拡大チケット
			"金の宝箱 × [FF0000]{0}[-]\n",							// 金の宝箱
			"銀の宝箱 × [FF0000]{0}[-]\n",							// 銀の宝箱
			"銀のカギ × [FF0000]{0}[-]\n",							// 銀のカギ
			"ブロンズバッジ × [FF0000]{0}[-]\n",					// ブロンズバッジ
			"シルバーバッジ × [FF0000]{0}[-]\n",					// シルバーバッジ
			"ゴールドバッジ × [FF0000]{0}[-]\n",					// ゴールドバッジ
			"福引チケット × [FF0000]{0}[-]\n",							// 福引チケット
			"コラボチケット × [FF0000]{0}[-]\n",						// コラボチケット
			"デイリーガチャチケット × [FF0000]{0}[-]\n",				// デイリーガチャチケット
			"ハイパーチケット × [FF0000]{0}[-]\n",					// ハイパーチケット
			"ウルトラチケット × [FF0000]{0}[-]\n",				// ウルトラチケット
			"クリスタルチケット × [FF0000]{0}[-]\n",				// クリスタルチケット
		};

		// 持ってないアイテム表示オブジェクトを作る
		isItemOverPopupShowing = false;
		LdbUser ldb_u = LDBManager.Instance.GetTable<LdbUser>();
		string popup_object_text = "";
		if(ldb_u.overflow_stock_coin > 0)
		{
			popup_object_text += string.Format("[FF0000]{0}[-] コイン\n", ldb_u.overflow_stock_coin);
		}
		if(ldb_u.overflow_stock_friendpoint > 0)
		{
			popup_object_text += string.Format("[FF0000]{0}[-] フレンドポイント\n", ldb_u.overflow_stock_friendpoint);
		}
		// Runs over ItemId 1 to 34; item_names is indexed by the same values, so its order must
		// match ItemId.
		for ( int i=1; i<(int)ItemId.MAX; i++ ) {
			int num = ldb_u.overflow_items[i];
			if ( 0 < num ) {
				// 商品ごとカテゴリーごとに文章が違う
				popup_object_text += string.Format(item_names[i], num);
			}
		}
		if(ldb_u.overflow_stock_tacticsskill > 0){
			popup_object_text += string.Format("戦術スキル × [FF0000]{0}[-]\n", ldb_u.overflow_stock_tacticsskill);
		}
		
		if(!string.IsNullOrEmpty(popup_object_text)){
			bOverFlow = true;
		}
		
		// ポップアップを出して受け取りを確認する。OKが押されたら各アイテムの受け取り処理をおこない、通信する。
		if(bOverFlow){
			// The popup's button resets isItemOverPopupShowing through OnItemOverPopupFinish.
			GameObject o = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0f,0f,-10f), sb);
            o.GetComponent<ui_popup_message>().SetTitle("所持アイテムオーバー", false, 0.0f);
            o.GetComponent<ui_popup_message>().message.text = string.Format("\n{0}\n\n上記のアイテムは所持上限に達したため\n受け取ることができませんでした。", popup_object_text);
			o.GetComponent<ResizePopup>().SizeToFit();
			o.GetComponent<OneButtonPopup>().onTouchButton = OnItemOverPopupFinish;
			isItemOverPopupShowing = true;
		}
		return bOverFlow;
	}
	void OnItemOverPopupFinish()
	{
		isItemOverPopupShowing = false;
	}

	/// <summary>
	/// ユニフォーム取得チェック
	/// </summary>
	/// <param name='_uniform_id'>_uniform_id</param>
	public bool CanGetUniform( int _uniform_id )
	{
		// Returns false when the id is already owned; needs the array set up by UpdateApplStart.
		for(int i = 0; i < ex_uniform_ids.Length ; i++){
			if(_uniform_id == ex_uniform_ids[i]){
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// ユニフォーム取得
	/// </summary>
	/// <param name='_uniform_id'>_uniform_id</param>
	public void GetUniform( int _uniform_id )
	{
		bool isExistFlg = false;
		// Copies into an array one longer and stops at a duplicate, dropping the copy: [4, 7] plus
		// 9 gives [4, 7, 9], plus 7 leaves [4, 7].
		int[] new_array = new int[ex_uniform_ids.Length + 1];
		for(int i = 0; i < ex_uniform_ids.Length ; i++){
			if(_uniform_id == ex_uniform_ids[i]){
				isExistFlg = true;
				break;
			}
			new_array[i] = ex_uniform_ids[i];
		}
		if(!isExistFlg){
			new_array[new_array.Length - 1] = _uniform_id;
			ex_uniform_ids = new_array;
		}
	}

	/// <summary>
	/// エンブレム取得チェック
	/// </summary>
	/// <param name='_emblem_id'>_emblem_id</param>
	public bool CanGetEmblem( int _emblem_id )
	{
		for(int i = 0; i < ex_emblem_ids.Length ; i++){
			if(_emblem_id == ex_emblem_ids[i]){
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// エンブレム取得
	/// </summary>
	/// <param name='_emblem_id'>_emblem_id</param>
	public void GetEmblem( int _emblem_id )
	{
		bool isExistFlg = false;
		int[] new_array = new int[ex_emblem_ids.Length + 1];
		for(int i = 0; i < ex_emblem_ids.Length ; i++){
			if(_emblem_id == ex_emblem_ids[i]){
				isExistFlg = true;
				break;
			}
			new_array[i] = ex_emblem_ids[i];
		}
		if(!isExistFlg){
			new_array[new_array.Length - 1] = _emblem_id;
			ex_emblem_ids = new_array;
		}
	}

	public void OpenTreasureBox( int event_id, TREASURE_BOX_TYPE box_type, int open_num, int use_key_num, int use_gb_num )
	{
		// Clearing results first keeps callers polling is_finish_open_treasure from reading the
		// previous open's data.
		this.treasure_items = null;
		this.open_treasure_error = -1;
		this.is_finish_open_treasure = false;
		
		StartCoroutine( _open_treasure_box( event_id, box_type, open_num, use_key_num, use_gb_num ) );
	}
	
	IEnumerator _open_treasure_box( int event_id, TREASURE_BOX_TYPE box_type, int open_num, int use_key_num, int use_gb_num )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTreasureOpen to = nm.GetCmd<NwCmdTreasureOpen>();
		// While the command runs, ResponseTreasureOpen is expected to fill open_treasure_error and
		// treasure_items, which the branch below checks.
		to.ExecCmd( event_id, (int)box_type, open_num, use_key_num, use_gb_num );
		while ( !to.IsFinished() ) {
			yield return null;
		}
		
		if ( to.IsError() ) {
		}
		else if(this.open_treasure_error == 0 && this.treasure_items != null) {
			foreach ( TreasureItemData tid in this.treasure_items ) {
				// When any result is a player (type 1), the team list is refreshed once and
				// LdbAllPlayer synced, then the loop stops.
				if ( tid.type == 1 ) {
					// 選手獲得コマンド送付が必要
					NwCmdMyTeamList nc = nm.GetCmd<NwCmdMyTeamList>();
					nc.ExecCmd(NwCmdMyTeamList.TYPE.TEAM);
					while ( !nc.IsFinished() ) {
						yield return null;
					}
					
					if ( nc.IsError() ) {
					}
					LdbAllPlayer ldb_ap = LDBManager.Instance.GetTable<LdbAllPlayer>();
					ldb_ap.AddFromMyPlayer();
					
					break;
				}
			}
		}

		// Set on every path, including errors, so polling callers stop waiting.
		this.is_finish_open_treasure = true;
	}
	
	public void ResponseTreasureOpen( LitJson.JsonData j )
	{
		// Key "00" is the status; "01" holds the new totals of gold boxes, silver boxes, keys and
		// golden balls, which replace the held counts.
		this.open_treasure_error = (int)j["00"];
		if ( this.open_treasure_error == 0 ) {
			SetTreasureBoxGold( (int)j["01"]["00"] );
			SetTreasureBoxSilver( (int)j["01"]["01"] );
			SetTreasureBoxKey( (int)j["01"]["02"] );
			SetGoldenBall( (int)j["01"]["03"] );
			
			int c = j["02"].Count;
			this.treasure_items = new TreasureItemData[c];
			for ( int i=0; i<c; i++ ) {
				string ss = string.Format("{0:D2}", i);
				// Indexing the struct array writes into the stored element directly, so no
				// copy-back is needed.
				this.treasure_items[i].type = (int)j["02"][ss]["00"];
				this.treasure_items[i].param = (int)j["02"][ss]["01"];
				this.treasure_items[i].name = j["02"][ss]["02"].ToString();
				this.treasure_items[i].num = (int)j["02"][ss]["03"];
				if ( this.treasure_items[i].type == (int)BonusType.GB_PASS ) {
					this.treasure_items[i].num = 1;
				}
				this.treasure_items[i].state = (int)j["02"][ss]["04"];
			}
			
			// 独自セッティング
			for ( int i=0; i<(int)ItemId.MAX; i++ ) {
				string ss = string.Format("{0:D2}", i);
				overflow_items[i] = (int)j["03"][ss];
			}
			overflow_stock_coin = (int)j["04"]["00"];
			overflow_stock_friendpoint = (int)j["04"]["01"];
			overflow_stock_tacticsskill = (int)j["04"]["02"];
		} else {
			this.treasure_items = null;
		}
	}
	
	public void AddTreasureItems()
	{
		// Boxes, keys and golden balls were already set to server totals, so skipping them avoids
		// counting them twice; other items are added.
		foreach ( TreasureItemData tid in this.treasure_items ) {
			switch( tid.type ) {
			case (int)BonusType.PLAYER:			// いないはず
				break;
			case (int)BonusType.ITEM:	// アイテム
			{
				switch( tid.param ) {
				case (int)ItemId.TREASURE_BOX_GOLD:	// 金の宝箱
				case (int)ItemId.TREASURE_BOX_SILVER:	// 銀の宝箱
				case (int)ItemId.TREASURE_BOX_KEY:	// 銀のカギ
				case (int)ItemId.GOLDEN_BALL:		// ゴールデンボール
					// 加算済み
					break;
				default:
					DirectGetItems( tid.param, tid.num );
					break;
				}
				break;
			}
			case (int)BonusType.MONEY:			// コイン
				AddMoney( tid.num );
				break;
			case (int)BonusType.FRIEND_POINT:		// フレンドポイント
				AddFriendshipPoint( tid.num );
				break;
			case (int)BonusType.TACTICAL_SKILL:
				break;
			case (int)BonusType.TACTICAL_SKILL_SLOT:
				break;
			case (int)BonusType.EXP:
				break;
			case (int)BonusType.UNIFORM:			// ユニフォーム
				GetUniform( tid.param );
				break;
			case (int)BonusType.EMBLEM:			// エンブレム
				GetEmblem( tid.param );
				break;
			}
		}
	}

	public bool IsGetPlayersInTreasureItems()
	{
		LdbUser ldb_u = LDBManager.Instance.GetTable<LdbUser>();

		// Reads the list from the LdbUser table instance, which must hold a completed open's
		// results.
		foreach ( LdbUser.TreasureItemData tid in ldb_u.treasure_items ) {
			if ( tid.type == (int)BonusType.PLAYER ) {
				return true;
			}
		}

		return false;
	}

	public bool IsGetOtherItemInTreasureItems()
	{
		LdbUser ldb_u = LDBManager.Instance.GetTable<LdbUser>();
		
		foreach ( LdbUser.TreasureItemData tid in ldb_u.treasure_items ) {
			if ( tid.type == (int)BonusType.ITEM || 
				 tid.type == (int)BonusType.MONEY ||
				 tid.type == (int)BonusType.FRIEND_POINT ||
				 tid.type == (int)BonusType.TACTICAL_SKILL ||
				 tid.type == (int)BonusType.UNIFORM ||
				 tid.type == (int)BonusType.EMBLEM
			   ) {
				return true;
			}
		}
		
		return false;
	}


    /// <summary>
    /// 宝箱からP_IDを取得して、All_Playerテーブルにも一緒に保存する
    /// </summary>
    public void UpdateAllPlayerByTreasureItems()
    {
        LdbAllPlayer ldb_ap = LDBManager.Instance.GetTable<LdbAllPlayer>();

        foreach (LdbUser.TreasureItemData tid in this.treasure_items) {
            if (tid.type == (int)BonusType.PLAYER) {
                ldb_ap.AddPlayer(tid.param);
            }
        }
    }
	
	public void GetTreasureProbability( int event_id, TREASURE_BOX_TYPE box_type, Action<int> on_finished )
	{
		StartCoroutine( _get_treasure_probability( event_id, box_type, on_finished ) );
	}
	
	IEnumerator _get_treasure_probability( int event_id, TREASURE_BOX_TYPE box_type, Action<int> on_finished )
	{
		// Resetting the error to 0 lets the response handler run; a command or network error
		// during polling sets -1 and ends the wait.
		this.probability_error = 0;
		this.probability_detail = new PROBABILITY_DETAIL();
		probability_detail.box_type = box_type;
		
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTreasureProbability nc = nm.GetCmd<NwCmdTreasureProbability>();
		nc.ExecCmd( event_id, (int)box_type );
		while ( !nc.IsFinished() ) {
			if ( nc.IsError() || nc.IsNetworkError()) {
				this.probability_error = -1;
				break;
			}
			yield return null;
		}
		
		// The callback gets -1 on communication failure, otherwise what
		// ResponseGetTreasureProbabilityt recorded.
		if ( on_finished != null ) {
			on_finished( probability_error );
		}
	}
	
	public void ResponseGetTreasureProbabilityt( LitJson.JsonData j )
	{
		// A failure already recorded by the polling loop is kept and the response ignored.
		if ( this.probability_error != 0 ) {
			return;
		}

		if ( j.IsObject ) {
			try {
				this.probability_error = (int)j["00"];
				if ( this.probability_error == 0 ) {		// 成功
					List<PROBABILITY_DETAIL.ITEM_PROBABILITY> list_ipl = new List<PROBABILITY_DETAIL.ITEM_PROBABILITY>();
					for ( int i=0; i<j["01"].Count; i++ ) {
						string ss = string.Format("{0:D2}", i);
						PROBABILITY_DETAIL.ITEM_PROBABILITY ipl = new PROBABILITY_DETAIL.ITEM_PROBABILITY();
						ipl.id			= (int)j["01"][ss]["00"];
						ipl.type		= (int)j["01"][ss]["01"];
						ipl.param		= (int)j["01"][ss]["02"];
						ipl.name		= j["01"][ss]["03"].ToString();
						ipl.num			= (int)j["01"][ss]["04"];
						ipl.probability	= Double.Parse(j["01"][ss]["05"].ToString());
						if ( ipl.type == (int)BonusType.GB_PASS ) {
							ipl.num = 1;
						}
						list_ipl.Add( ipl );
					}
					// Entries are sorted by id ascending; list "01" fills silver_key_items and
					// list "02" fills bronze_key_items.
					list_ipl.Sort( delegate( PROBABILITY_DETAIL.ITEM_PROBABILITY _a, PROBABILITY_DETAIL.ITEM_PROBABILITY _b ) {
						return _a.id - _b.id;
					} );
					probability_detail.silver_key_items = list_ipl.ToArray();
					
					list_ipl.Clear();
					for ( int i=0; i<j["02"].Count; i++ ) {
						string ss = string.Format("{0:D2}", i);
						PROBABILITY_DETAIL.ITEM_PROBABILITY ipl = new PROBABILITY_DETAIL.ITEM_PROBABILITY();
						ipl.id			= (int)j["02"][ss]["00"];
						ipl.type		= (int)j["02"][ss]["01"];
						ipl.param		= (int)j["02"][ss]["02"];
						ipl.name		= j["02"][ss]["03"].ToString();
						ipl.num			= (int)j["02"][ss]["04"];
						ipl.probability	= Double.Parse(j["02"][ss]["05"].ToString());
						if ( ipl.type == (int)BonusType.GB_PASS ) {
							ipl.num = 1;
						}
						list_ipl.Add( ipl );
					}
					list_ipl.Sort( delegate( PROBABILITY_DETAIL.ITEM_PROBABILITY _a, PROBABILITY_DETAIL.ITEM_PROBABILITY _b ) {
						return _a.id - _b.id;
					} );
					probability_detail.bronze_key_items = list_ipl.ToArray();
				}
			}
			catch (System.Exception) {
				// Any parse failure is reported as -1, the same as a communication failure.
				this.probability_error = -1;
			}
		} else {
			this.probability_error = -1;
		}
		
	}

	public void UpdateBirth(Action onFinished = null)
	{
		StartCoroutine(_updateBirth(onFinished));
	}

	private System.Collections.IEnumerator _updateBirth(Action onFinished)
	{
        NetworkManager nm = NetworkManager.Instance;
		NwCmdUpdateBirth nc = nm.GetCmd<NwCmdUpdateBirth>();
		// Sends the packed year*100+month value as currently stored.
		nc.ExecCmd( this.birth_month );
		while ( !nc.IsFinished() ) {
			yield return null;
		}

		if (onFinished != null) {
			onFinished();
		}
	}

	/// <summary>
	/// プレミアムメンバーシップ情報取得
	/// </summary>
	public void GetUserPremiummemberInfo( System.Action on_comm_finished )
	{
		StartCoroutine( get_user_premiummember_info( on_comm_finished ) );
	}

	private System.Collections.IEnumerator get_user_premiummember_info( System.Action on_comm_finished )
	{
		NetworkManager nm = NetworkManager.Instance;
		NwCmdPremiummemberUserInfo ncpui = nm.GetCmd<NwCmdPremiummemberUserInfo>();
		ncpui.ExecCmd();
		while ( !ncpui.IsFinished() ) {
			yield return null;
		}

		if ( on_comm_finished != null ) {
			on_comm_finished();
		}
	}

	public void ResponsePremiummemberUserInfo( LitJson.JsonData j )
	{
		if ( j.IsObject ) {
			try {
				// Rank and limit are always replaced; a limit that fails to parse becomes
				// DateTime.MinValue.
				this.premium_member_rank = (LdbUser.PremiumMemberType)( (int)j["00"]["00"] );

				DateTime premium_member_limit_date = DateTime.MinValue;
				if ( DateTime.TryParse( j["00"]["01"].ToString(), out premium_member_limit_date ) ) {
					this.premium_member_limit = premium_member_limit_date;
				} else {
					this.premium_member_limit = DateTime.MinValue;
				}
				if ( ( (IDictionary)j ).Contains( "01" ) ) {
					this.premium_member_total_buy_count = (int)j["01"];
				}

				if ( ( (IDictionary)j ).Contains( "02" ) ) {
					// Same inversion as elsewhere: 1 means not under reservation.
					this.premium_member_under_reservation = ( 1 == (int)j["02"] ? false : true );
				}
			}
			catch (System.Exception) {
			}
		}
	}

	/// <summary>
	/// プレミアムメンバーシップ情報取得
	/// </summary>
	public void ResponsePremiummemberInfo( LitJson.JsonData j )
	{
		if ( j.IsObject ) {
			try {
				// Each plan carries id, name, rank, slot bonuses, retry counts, two discount rates
				// parsed from text, and detail text.
				List<PREMIUM_MEMBERSHIP_INFO> membershipInfos = new List<PREMIUM_MEMBERSHIP_INFO>();
				for ( int i=0; i<j["00"].Count; i++ ) {
					string ss = string.Format( "{0:D2}", i );
					PREMIUM_MEMBERSHIP_INFO info = new PREMIUM_MEMBERSHIP_INFO();
					info.id							= (int)j["00"][ss]["00"];
					info.name						= j["00"][ss]["01"].ToString();
					info.rank						= (LdbUser.PremiumMemberType)( (int)j["00"][ss]["02"] );
					info.player_num					= (int)j["00"][ss]["03"];
					info.lounge_num					= (int)j["00"][ss]["04"];
					info.t_skill_num				= (int)j["00"][ss]["05"];
					info.match_retry				= (int)j["00"][ss]["06"];
					info.larn_retry					= (int)j["00"][ss]["07"];
					info.item_shop_discount_rate	= float.Parse( j["00"][ss]["08"].ToString() );
					info.exchange_shop_discount_rate = float.Parse( j["00"][ss]["09"].ToString() );
					info.detail_text				= j["00"][ss]["10"].ToString();

					membershipInfos.Add( info );
				}
				
				this.premium_membership_infos = membershipInfos.ToArray();
				// Created even when key "01" is absent, leaving its fields at 0.
				this.premium_membership_constant_info = new PREMIUM_MEMBERSHIP_CONSTANT_INFO();

				if ( ( (IDictionary)j ).Contains( "01" ) ) {
					this.premium_membership_constant_info.reservation_day		= (int)j["01"]["00"];
					
					this.premium_membership_constant_info.continue_day_before	= (int)j["01"]["01"]["00"];
					this.premium_membership_constant_info.continue_day_after	= (int)j["01"]["01"]["01"];
				}
				
				this.premium_membership_reward_info = new PREMIUM_MEMBERSHIP_REWARD_INFO();

				if ( ( (IDictionary)j ).Contains( "02" ) ) {

					List<PREMIUM_MEMBERSHIP_REWARD_INFO.CONTINUE_REWARD> cont_rewards_info = new List<PREMIUM_MEMBERSHIP_REWARD_INFO.CONTINUE_REWARD>();
					// Each reward list is read only when present and an object; otherwise the
					// array is empty.
					if ( ( (IDictionary)j["02"] ).Contains("00") && j["02"]["00"].IsObject ) {
						for ( int i=0; i<j["02"]["00"].Count; i++ ) {
							string ss = string.Format( "{0:D2}", i );
							PREMIUM_MEMBERSHIP_REWARD_INFO.CONTINUE_REWARD cont_rewards = new PREMIUM_MEMBERSHIP_REWARD_INFO.CONTINUE_REWARD();
							cont_rewards.membership_rank	= (LdbUser.PremiumMemberType)( (int)j["02"]["00"][ss]["00"] );
							
							List<PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM> cont_rewards_info_item = new List<PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM>();
							for ( int ii=0; ii<j["02"]["00"][ss]["01"].Count; ii++ ) {
								string sss = string.Format( "{0:D2}", ii );
								PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM cont_rewards_item = new PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM();
								cont_rewards_item.type	= (int)j["02"]["00"][ss]["01"][sss]["00"];
								cont_rewards_item.param	= (int)j["02"]["00"][ss]["01"][sss]["01"];
								cont_rewards_item.num	= (int)j["02"]["00"][ss]["01"][sss]["02"];
								if ( cont_rewards_item.type == (int)BonusType.GB_PASS ) {
									cont_rewards_item.num = 1;
								}
								cont_rewards_info_item.Add( cont_rewards_item );
							}
							cont_rewards.items = cont_rewards_info_item.ToArray();

							cont_rewards_info.Add( cont_rewards );
						}
					}
					this.premium_membership_reward_info.continue_rewards = cont_rewards_info.ToArray();
					
					List<PREMIUM_MEMBERSHIP_REWARD_INFO.UPGRADE_REWARD> upgr_rewards_info = new List<PREMIUM_MEMBERSHIP_REWARD_INFO.UPGRADE_REWARD>();
					if ( ( (IDictionary)j["02"] ).Contains("01") && j["02"]["01"].IsObject ) {
						for ( int i=0; i<j["02"]["01"].Count; i++ ) {
							string ss = string.Format( "{0:D2}", i );
							PREMIUM_MEMBERSHIP_REWARD_INFO.UPGRADE_REWARD upgr_rewards = new PREMIUM_MEMBERSHIP_REWARD_INFO.UPGRADE_REWARD();
							upgr_rewards.membership_rank	= (LdbUser.PremiumMemberType)( (int)j["02"]["01"][ss]["00"] );

							List<PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM> upgr_rewards_info_item = new List<PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM>();
							for ( int ii=0; ii<j["02"]["01"][ss]["01"].Count; ii++ ) {
								string sss = string.Format( "{0:D2}", ii );
								PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM upgr_rewards_item = new PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM();
								upgr_rewards_item.type	= (int)j["02"]["01"][ss]["01"][sss]["00"];
								upgr_rewards_item.param	= (int)j["02"]["01"][ss]["01"][sss]["01"];
								upgr_rewards_item.num	= (int)j["02"]["01"][ss]["01"][sss]["02"];
								if ( upgr_rewards_item.type == (int)BonusType.GB_PASS ) {
									upgr_rewards_item.num = 1;
								}

								upgr_rewards_info_item.Add( upgr_rewards_item );
							}
							upgr_rewards.items = upgr_rewards_info_item.ToArray();

							upgr_rewards_info.Add( upgr_rewards );
						}
					}
					this.premium_membership_reward_info.upgrade_rewards = upgr_rewards_info.ToArray();
					
					
					List<PREMIUM_MEMBERSHIP_REWARD_INFO.LONG_TERM_REWARD> long_term_rewards_info = new List<PREMIUM_MEMBERSHIP_REWARD_INFO.LONG_TERM_REWARD>();

					if ( ( (IDictionary)j["02"] ).Contains("02") && j["02"]["02"].IsObject
						 && ( (IDictionary)j["02"]["02"] ).Contains("00") ) {

						// The loop flag under "01" is given only to the last tier: with three
						// tiers and a flag of 1, only the third loops.
						bool loop_flag = false;
						if ( ( (IDictionary)j["02"]["02"] ).Contains("01") ) {
							loop_flag = ( 1 == (int)j["02"]["02"]["01"] );
						}

						for ( int i=0; i<j["02"]["02"]["00"].Count; i++ ) {
							string ss = string.Format( "{0:D2}", i );
							PREMIUM_MEMBERSHIP_REWARD_INFO.LONG_TERM_REWARD long_term_rewards = new PREMIUM_MEMBERSHIP_REWARD_INFO.LONG_TERM_REWARD();
							long_term_rewards.total_buy_count	= (int)j["02"]["02"]["00"][ss]["00"];

							if ( i == j["02"]["02"]["00"].Count-1 ) {
								long_term_rewards.loop_flag = loop_flag;
							} else {
								long_term_rewards.loop_flag = false;
							}

							List<PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM> long_term_rewards_info_item = new List<PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM>();
							for ( int ii=0; ii<j["02"]["02"]["00"][ss]["01"].Count; ii++ ) {
								string sss = string.Format( "{0:D2}", ii );
								PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM long_term_rewards_item = new PREMIUM_MEMBERSHIP_REWARD_INFO.ITEM();
								long_term_rewards_item.type	= (int)j["02"]["02"]["00"][ss]["01"][sss]["00"];
								long_term_rewards_item.param= (int)j["02"]["02"]["00"][ss]["01"][sss]["01"];
								long_term_rewards_item.num	= (int)j["02"]["02"]["00"][ss]["01"][sss]["02"];
								if ( long_term_rewards_item.type == (int)BonusType.GB_PASS ) {
									long_term_rewards_item.num = 1;
								}
								
								long_term_rewards_info_item.Add( long_term_rewards_item );
							}
							long_term_rewards.items = long_term_rewards_info_item.ToArray();
							
							long_term_rewards_info.Add( long_term_rewards );
						}
					}
					this.premium_membership_reward_info.long_term_rewards = long_term_rewards_info.ToArray();
				}
			}
			catch (Exception) {
			}
		}
	}

	private bool IsExpiredPremiumMemberShip()
	{
		// 期限切れ判定
		DateTime now = GetNow();

		/// 期限内の購入であるか？
		if ( this.premium_member_under_reservation ) {
			/// 無視可能
		} else {
			// Expiry applies only outside reservation: now past the limit, including a MinValue
			// limit, counts as expired.
			if ( now > this.premium_member_limit ) {
				// 期限切れ
				return true;
			}
		}
		return false;
	}
	public PREMIUM_MEMBERSHIP_INFO GetPremiumMemberShipInfo( int id )
	{
		PREMIUM_MEMBERSHIP_INFO result = null;
		// Returns null when membership is invalid or plans are not loaded; the first plan with a
		// matching id wins.
		if ( is_valid_premium_member && this.premium_membership_infos != null ) {
			foreach ( PREMIUM_MEMBERSHIP_INFO info in this.premium_membership_infos ) {
				if ( info.id == id ) {
					result = info;
					break;
				}
			}
		}
		return result;
	}

	public PREMIUM_MEMBERSHIP_INFO GetPremiumMemberShipInfo( PremiumMemberType rank )
	{
		PREMIUM_MEMBERSHIP_INFO result = null;
		if ( is_valid_premium_member && this.premium_membership_infos != null ) {
			foreach ( PREMIUM_MEMBERSHIP_INFO info in this.premium_membership_infos ) {
				if ( info.rank == rank ) {
					result = info;
					break;
				}
			}
		}
		return result;
	}
	/// <summary>
	/// ユーザの所持しているプレミアムパス情報を取得する
	/// </summary>
	/// <returns></returns>
	public PREMIUM_MEMBERSHIP_INFO GetUserPremiumMemberShipInfo( bool check_expired = true )
	{
		// Looks up the plan for the stored rank; with check_expired set, an expired membership
		// yields null.
		PREMIUM_MEMBERSHIP_INFO result = GetPremiumMemberShipInfo( this.premium_member_rank );
		if ( result != null ) {
			// 日付依存判定
			if ( check_expired ) {
				if ( IsExpiredPremiumMemberShip() ) {
					// 期限切れ
					result = null;
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// ユーザの所持しているプレミアムパスの種類を取得する
	/// </summary>
	/// <returns></returns>
	public PremiumMemberType GetUserPremiumMemberType( bool check_expired = true )
	{
		// Invalid membership or a NON rank gives NON; an expired one gives EXPIRED when checked;
		// otherwise the stored rank.
		PremiumMemberType result = PremiumMemberType.NON;
		
		if ( is_valid_premium_member ) {
			if ( this.premium_member_rank != PremiumMemberType.NON ) {
				if ( check_expired == true && IsExpiredPremiumMemberShip() ) {
					// 期限切れ
					result = PremiumMemberType.EXPIRED;
				} else {
					result = this.premium_member_rank;
				}
			}
		}
		return result;
	}

	public void ResetUserPremiumInfo()
	{
		// Clears only rank and limit; reservation state and purchase counts stay.
		this.premium_member_rank = PremiumMemberType.NON;
		this.premium_member_limit = DateTime.MinValue;
	}

	/// <summary>
	/// プレミアム会員状態の残期日告知を表示するか
	/// </summary>
	/// <returns><c>true</c>, if show premiummembership remain day notice was ised, <c>false</c> otherwise.</returns>
	public bool IsShowPremiumMembershipRemainDayNotice( int day_of_remain )
	{
		bool result = false;

		LdbKeyValue ldb_kv = LDBManager.Instance.GetTable<LdbKeyValue>();
		string stockDayOfRemain = ldb_kv.SelectValue (PREMIUM_NOTICE_KEY);

		int parsedValue = 0;
		// The notice shows once per distinct day count: stored 3 and asked with 3 gives false,
		// asked with 2 gives true and stores 2. A missing or unparsable entry also shows it.
		if ( stockDayOfRemain != ldb_kv.NO_VALUE && int.TryParse( stockDayOfRemain, out parsedValue ) ) {
			if ( parsedValue != day_of_remain ) {
				result = true;
			}
		} else {
			result = true;
		}

		if ( result ) {
			ldb_kv.ReplaceKeyValue( PREMIUM_NOTICE_KEY, day_of_remain.ToString() );
		}

		return result;
	}

	/// <summary>
	/// TP回復時にデフォルトで使うボトル個数
	/// </summary>
	public int DefaultUseTpBottleCount { get { return this.default_use_tp_bottle_count; } }
	private const string USE_BOTTLE_COUNT_FOR_TP_RECOVERY_KEY = "use_bottle_count_for_tp_recovery";
	private int default_use_tp_bottle_count = 1;
	private void LoadUseTpBottleCount()
	{
		// Defaults to 1 when nothing is stored or the stored text does not parse.
		int result = 1;
		LdbKeyValue ldb_kv = LDBManager.Instance.GetTable<LdbKeyValue>();
		string stockCount = ldb_kv.SelectValue (USE_BOTTLE_COUNT_FOR_TP_RECOVERY_KEY);
		int parsedValue = 0;
		if ( stockCount != ldb_kv.NO_VALUE && int.TryParse( stockCount, out parsedValue ) ) {
			result = parsedValue;
		}

		this.default_use_tp_bottle_count = result;
	}
	public void SaveUseTpBottleCount( int bottle_count )
	{
		LdbKeyValue ldb_kv = LDBManager.Instance.GetTable<LdbKeyValue>();
		ldb_kv.ReplaceKeyValue (USE_BOTTLE_COUNT_FOR_TP_RECOVERY_KEY, bottle_count.ToString());
		this.default_use_tp_bottle_count = bottle_count;
	}

	/// <summary>
	/// 排出率100以下にしてもTP・CPを減少させるかどうか（設定）
	/// </summary>
	public bool PenetrateSettingProbability100 { get { return this.penetrate_setting_probability_100; } }
	private const string PENETRATE_SETTING_PROBABILITY_100_KEY = "penetrate_setting_probability_100";

	private void LoadPenetrateSettingProbability100()
	{
		int base_stock_value = 0;
		LdbKeyValue ldb_kv = LDBManager.Instance.GetTable<LdbKeyValue>();
		string stockValue = ldb_kv.SelectValue (PENETRATE_SETTING_PROBABILITY_100_KEY);

		int parsedValue = 0;
		if ( stockValue != ldb_kv.NO_VALUE && int.TryParse( stockValue, out parsedValue ) ) {
			base_stock_value = parsedValue;
		}
		// Only a stored 1 turns the setting on; anything else, or nothing, leaves it off.
		this.penetrate_setting_probability_100 = ( 1 == base_stock_value );
	}
	public void SavePenetrateSettingProbability100( bool yes )
	{
		LdbKeyValue ldb_kv = LDBManager.Instance.GetTable<LdbKeyValue>();
		ldb_kv.ReplaceKeyValue (PENETRATE_SETTING_PROBABILITY_100_KEY, ( yes ? "1" : "0" ));
		this.penetrate_setting_probability_100 = yes;
	}

	//****************************************************************
	// 列挙子/定数
	//****************************************************************

	public static string[] BonusName =
	{
		"NOT FOUND",
		"選手",
		"アイテム",
		"コイン",
		"フレンドポイント",
		"戦術スキル",
		"戦術スキルスロット",
		"経験値",
		"ユニフォーム",
		"エンブレム",
		"GB割引パス",
		"その他",
	};
	
	/// <summary>
	/// Indexed by ItemId value: slot 0 is the not-found text, 1 to 34 the items and 35 the "other"
	/// entry, 36 entries in all.
	/// </summary>
	public static string[] ItemName = {
		"NOT FOUND",
		"ゴールデンボール",					// ゴールデンボール
		"回復ボトル",							// 回復ボトル
		"コンティニューチケット",				// コンティニューチケット
		"選手枠拡大チケット",					// 選手枠拡大チケット
		"フレンド枠拡大チケット",				// フレンド枠拡大チケット
		"レアガチャチケット",					// ガチャチケット
		"エリアクリアボーナス",				// エリアクリアボーナス
		"BP回復ボトル",						// BP回復ボトル
		"CP回復ボトル",						// CP回復ボトル
		"メダル",								// メダル
		"プラチナチケット",					// プラチナガチャチケット
		"スペシャルガチャチケット",			// スペシャルガチャチケット
		"リミテッドチケット",					// リミテッドガチャチケット
		"レジェンドチケット",					// ロイヤルガチャチケット
		"プレミアムチケット",					// プレミアムガチャチケット
		"留学チケット",						// 留学チケット
		"選手トレードチケット",				// イベントガチャチケット
		"レアメダル",							// レアメダル
		"ドリームガチャチケット",				// ドリームガチャチケット
		"エクセレントガチャチケット",			// エクセレントガチャチケット
		"スペシャル留学チケット",				// スペシャル留学チケット
		"ラウンジ枠拡大チケット",				//ラウンジ枠拡大チケット
		"金の宝箱",							//金の宝箱
		"銀の宝箱",							//銀の宝箱
		"銀の鍵",							//銀のカギ
		"ブロンズバッジ",						// ブロンズバッジ
		"シルバーバッジ",						// シルバーバッジ
		"ゴールドバッジ",						// ゴールドバッジ
		"福引チケット",							// 福引チケット
		"コラボチケット",						// コラボチケット
		"デイリーガチャチケット",				// デイリーガチャチケット
		"ハイパーチケット",					// ハイパーチケット
		"ウルトラチケット",				// ウルトラチケット
		"クリスタルチケット",					// クリスタルチケット
		"その他",								// その他
	};

	/// <summary>
	/// 本拠地検索用
	/// </summary>
	public static string[] StrongHoldName =
	{
		"北海道",
		"青森",
		"岩手",
		"宮城",
		"秋田",
		"山形",
		"福島",
		"茨城",
		"栃木",
		"群馬",
		"埼玉",
		"千葉",
		"東京",
		"神奈川",
		"新潟",
		"富山",
		"石川",
		"福井",
		"山梨",
		"長野",
		"岐阜",
		"静岡",
		"愛知",
		"三重",
		"滋賀",
		"京都",
		"大阪",
		"兵庫",
		"奈良",
		"和歌山",
		"鳥取",
		"島根",
		"岡山",
		"広島",
		"山口",
		"徳島",
		"香川",
		"愛媛",
		"高知",
		"福岡",
		"佐賀",
		"長崎",
		"熊本",
		"大分",
		"宮崎",
		"鹿児島",
		"沖縄"
	};

	/// <summary>
	/// Type holds a BonusType value as an int; GB pass entries are given a count of 1 wherever this
	/// class fills them.
	/// </summary>
	public struct BonusData
	{
		public BonusData( int type, int param, string name, int num )
		{
			this.type = type;
			this.param = param;
			this.name = name;
			this.num = num;
		}
		public int type;
		public int param;
		public string name;
		public int num;

		// type の値 (BonusType と同じ)
		public const int TYPE_RANKING_POINT = (int)BonusType.RANKING_POINT;
		public const int TYPE_CHARACTER = (int)BonusType.PLAYER;
		public const int TYPE_EQUIPMENT = (int)BonusType.ITEM;
		public const int TYPE_MONEY = (int)BonusType.MONEY;
		public const int TYPE_FRIEND_POINT = (int)BonusType.FRIEND_POINT;
		public const int TYPE_TACTICAL_SKILL = (int)BonusType.TACTICAL_SKILL;
		public const int TYPE_TACTICAL_SKILL_SLOT = (int)BonusType.TACTICAL_SKILL_SLOT;
		public const int TYPE_EXP = (int)BonusType.EXP;
		public const int TYPE_UNIFORM = (int)BonusType.UNIFORM;
		public const int TYPE_EMBLEM = (int)BonusType.EMBLEM;
		/// <summary>
		/// Same value as BonusType.GB_PASS.
		/// </summary>
		public const int TYPE_GB_POINT = (int)BonusType.GB_PASS;

		public static class TYPES
		{
			public const int EMBLEM = TYPE_EMBLEM;
		}
	}

	/// <summary>
	/// Built by UpdatePayment from reply key "04"; each REWARD's items are filled only when its
	/// status is 1.
	/// </summary>
	public class PREMIUM_PASS_PAYMENT_REWARD
	{
		public LOGIN_BONUS login_bonus;
		public class LOGIN_BONUS
		{
			public int status;
			public DateTime start_date;
			public LdbLogin.LoginBonus bonus;
		}

		public REWARD continue_reward;

		public REWARD upgrade_reward;

		public REWARD long_term_reward;

		public class REWARD
		{
			public int status;
			public ITEM[] items;

			public class ITEM
			{
				public int type;

				public int param;

				public int num;
			}
		}
	}

	/// <summary>
	/// A positive total_num makes DirectGetItems set that total; otherwise num is added.
	/// </summary>
	public class ITEM_DATA
	{
		public BonusType	type;
		public int		param;
		public int		num;
		public long		total_num;
	}
	
	/// <summary>
	/// Filled by ResponseTreasureOpen, with state from each entry's "04".
	/// </summary>
	public struct TreasureItemData
	{
		public TreasureItemData(int type, int param, string name, int num, int state)
		{
			this.type	= type;
			this.param	= param;
			this.name	= name;
			this.num	= num;
			this.state	= state;
		}
		
		public int	type;
		public int	param;
		public string name;
		public int	num;
		public int	state;
	}
	
	/// <summary>
	/// Silver and bronze key lists come from probability reply keys "01" and "02", each sorted by
	/// id.
	/// </summary>
	public class PROBABILITY_DETAIL
	{
		public TREASURE_BOX_TYPE box_type;
		public ITEM_PROBABILITY[] silver_key_items;
		public ITEM_PROBABILITY[] bronze_key_items;

		public class ITEM_PROBABILITY
		{
			public int		id;
			public int		type;
			public int		param;
			public string	name;
			public int		num;
			public double	probability;
		}
	};

	public class PREMIUM_MEMBERSHIP_INFO
	{
		public int					id;
		public string				name;
		public PremiumMemberType	rank;
		public int					player_num;
		public int					lounge_num;
		public int					t_skill_num;
		public int					match_retry;
		public int					larn_retry;
		public float				item_shop_discount_rate;
		public float				exchange_shop_discount_rate;
		public string				detail_text;
	}

	public class PREMIUM_MEMBERSHIP_CONSTANT_INFO
	{
		public int reservation_day;
		public int continue_day_before;
		public int continue_day_after;
	}

	public class PREMIUM_MEMBERSHIP_REWARD_INFO
	{
		public CONTINUE_REWARD[] continue_rewards;
		public UPGRADE_REWARD[] upgrade_rewards;
		public LONG_TERM_REWARD[] long_term_rewards;

		public class ITEM
		{
			public int type;
			public int param;
			public int num;
		}

		public class CONTINUE_REWARD
		{
			public PremiumMemberType membership_rank;
			public ITEM[] items;
		}

		public class UPGRADE_REWARD
		{
			public PremiumMemberType membership_rank;
			public ITEM[] items;
		}

		public class LONG_TERM_REWARD
		{
			public int total_buy_count;
			public bool loop_flag;
			public ITEM[] items;
		}
	}

	/// <summary>
	///	スタッフルーム格納上限
	/// </summary>
	public const int STAFF_ROOM_MAX = 500;

	/// <summary>
	/// Sent to the server as its int value by the treasure open and probability commands.
	/// </summary>
	public enum TREASURE_BOX_TYPE : int
	{
		NONE		= 0,
		GOLD		= 1,
		SILVER		= 2
	}
}
