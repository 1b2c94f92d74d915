/*
 * Parses the server's my-page JsonData into world tour, hard world tour and cup area and stage
 * arrays, plus banners, mission deadlines, button effect periods, announcements, shop flags, a
 * treasure box event and tour reset states. UpdateMyPage reads the full response and hands both
 * tour lists to SetTourInfo, which UpdateResetTour reuses after a tour reset. The Clear*_before
 * methods raise presentation flags from the stored data. The Clear*_after methods lower any flag
 * whose condition still fails once the data is refreshed, so both need the arrays filled.
 * CheckNetworkTimer adds Time.deltaTime on each call and periodically starts a coroutine that
 * reruns network commands whose IsPastMinutes threshold has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

//==========================================================================
// マイページ
//==========================================================================
public class LdbMyPage : LDBTableBase
{
 	// JumpId
	public enum JumpId
	{
		/// <summary>
		/// Every member has an explicit integer, so adding or reordering members never shifts an
		/// existing value.
		/// </summary>
		None = 0,
		Cup = 1,
		Gacha = 2,
		Invite = 3,
		WorldTour = 4,
		League = 5,
		EventCollection = 6,
		EventRaid = 7,
		Information = 8,
		ItemShop = 9,
		MedalShop = 10,
		Represent = 11,
		Web = 12,
		GoldenBallShop = 13,
		StudyAbroad = 14,
		Mission = 15,
		HardWorldTour = 16,
		Competition = 17,
		TimeAttack = 18,
		GoalRush = 19,
		CrownMatch = 20,
		Arena = 21,
		SellPlayer = 22
	};
	
	public enum ShowStatus
	{
		/// <summary>
		/// Show is 0, the enum's default, so a WTArea that no status entry touches in SetTourInfo
		/// counts as shown.
		/// </summary>
		Show = 0,
		Hide = 1
	};
	// エリア・ステージの状態 (status). 1=新規、2=クリア、3=未進行 (WorldtourStageSelectBanner.SetStatus)、4以降は演出用に画面で付ける値
	public enum STATUS
	{
		NEW_AREA = 1,
		/// <summary>
		/// Shares the value 1 with NEW_AREA, so the two names compare equal and cannot both appear
		/// as case labels in one switch.
		/// </summary>
		NEW_AREA_STAGE = 1,
		FREE = 2,
		NEW_EFFECT = 4,
		NEW_EFFECT_STAGE = 5,
	};
	public enum TOUR_RESET_STATUS {
		/// <summary>
		/// NONE is both the field initial value and what UpdateMyPage stores when the response has
		/// no "44" entry.
		/// </summary>
		NONE = -1,
		RESETABLE = 0,
		RESETED = 1,
		NOT_CLEARED = 2,
	}
	
	// ステージ情報
	public struct WTStage
	{
		/// <summary>
		/// Filled by SetTourInfo from one stage object; the JSON keys are not in field order, for
		/// example money comes from "23" and the completion bonus name from "38".
		/// </summary>
		public int area_group_id;						// エリアグループID
		public int stage_id;							// ステージID
		public int status;								// 状態 0=進行中、1=クリア、2=全てクリア、3=未進行
		public string stage_name;						// ステージ名
		public int tp_num;								// TP数
		public int game_num;							// ゲーム数
		public int money;								// 獲得可能マネー
		public int exp;								// 獲得可能EXP
		public int money_sp;							// 獲得可能プレシャスマネー
		public int exp_sp;								// 獲得可能プレシャスEXP
		public bool is_last_stage;						// 最終ステージかどうか
		public int comp_bonus_type;						// コンプリートボーナス種別
		public int comp_bonus_param;					// コンプリートボーナスパラメータ
		public int comp_bonus_num;						// コンプリートボーナス数量
		public string comp_bonus_name;					// コンプリートボーナス名
		public int tactical_skill_exp;					// tactical_skill_exp
		public int tactical_skill_exp_sp;				// tactical_skill_exp_sp
		
		// 確率リスト
		public LdbGame.Stock[] stocks;
		/// <summary>
		/// stocks holds only the "39" entries before the first one whose type is -1, while w_prob
		/// keeps every "42" entry; WTMissionInfo carries w_prob on to match settings.
		/// </summary>
		public LdbWeather.WeatherProb[] w_prob;
	}

	// ワールドツアー情報
	public struct WTArea
	{
		public int world_tour_id;						// ワールドツアーID
		public int area_id;								// エリアID
		public int status;								// 状態 0=進行中、1=クリア、2=全てクリア、3=未進行
		public string end_time;							// 終了時刻
		public string area_name;						// 大陸名
		public int get_rate;							// 獲得率
		public int special_effect;						// 特別効果
		public string special_start_time;				// 特別効果		
		public string special_end_time;					// 特別効果		
		public int boost_num;							// 特別効果		重複・同時に使用できるブースト使用回数
		public int def_guage_up;						// 特別効果		守備時上昇ゲージ
		public int def_guage_down;						// 特別効果		守備時減少ゲージ
		
		public LdbMyPage.ShowStatus show_status;		// 表示状態
		public int clear_bonus_type;					// 進行中ステージの残り数：4であるステージ全クリアボーナス種別
		public int clear_bonus_param;					// 進行中ステージの残り数：4であるステージ全クリアボーナスパラメータ	
		public int clear_bonus_num;						// 進行中ステージの残り数：4であるステージ全クリアボーナス数量	
		public string clear_bonus_name;					// 進行中ステージの残り数：4であるステージ全クリアボーナス名			
		
		// 進行中ステージがない場合のエリアコンプリートボーナス
		public int comp_bonus_type;						// コンプリートボーナス種別
		public int comp_bonus_param;					// コンプリートボーナスパラメータ
		public int comp_bonus_num;						// コンプリートボーナス数量
		public string comp_bonus_name;					// コンプリートボーナス名
		/// <summary>
		/// Read-only view of comp_bonus_param with no storage of its own, so it always matches
		/// whatever comp_bonus_param holds.
		/// </summary>
		public int complete_bonus_playerid { get { return comp_bonus_param; } }	// コンプリートボーナス選手マスターID
		
		/// <summary>
		/// Each parse builds a new LdbRegulation per area from the "16" entry: rule groups first,
		/// then the nation table and then the club table.
		/// </summary>
		public LdbRegulation regulation;				// リーグ戦重複コードルール
	}
	
	// カップ情報
	public struct CUPArea
	{
		public int cup_id;								// カップID
		public int stage_id;							// ステージID
		public int status;								// 状態 0=進行中、1=クリア、2=全てクリア、3=未進行
		public string start_time;						// 開始時刻
		public string end_time;							// 終了時刻
		public string area_name;						// カップ名
		public int get_rate;
		public int special_effect;
		public string special_start_time;
		public string special_end_time;
		public int boost_num;							// 特別効果		重複・同時に使用できるブースト使用回数
		public int def_guage_up;						// 特別効果		守備時上昇ゲージ
		public int def_guage_down;						// 特別効果		守備時減少ゲージ
		public int event_item_drop_rate;				// 特別効果		コレクションイベントドロップ確率率
		public int event_item_id;						// 特別効果		コレクションイベントドロップアイテムID
		public string event_item_name;					// 特別効果		コレクションイベントドロップアイテム名
		/// <summary>
		/// When the JSON value for any of these three arrays is a plain int rather than a list,
		/// UpdateMyPage stores an empty array, so these are non-null after parsing.
		/// </summary>
		public int[] bonus_item_count_stage;			// ステージクリアアイテムボーナス数
		public int[,] bonus_item_count_rarity;			// レア度アイテムボーナス数
		public int[] special_player_id;					// スペシャルプログラム
		public int clear_bonus_type;					// 進行中ステージの残り数：4であるステージ全クリアボーナス種別
		public int clear_bonus_param;					// 進行中ステージの残り数：4であるステージ全クリアボーナスパラメータ	
		public int clear_bonus_num;						// 進行中ステージの残り数：4であるステージ全クリアボーナス数量	
		public string clear_bonus_name;					// 進行中ステージの残り数：4であるステージ全クリアボーナス名			
		public int comp_bonus_type;						// カップコンプリートボーナス種別
		public int comp_bonus_param;					// カップコンプリートボーナスパラメータ
		public int comp_bonus_num;						// カップコンプリートボーナス数量
		public string comp_bonus_name;					// カップコンプリートボーナス名
		public int banner_id;							// カップバナーId
		public int complete_bonus_playerid { get { return comp_bonus_param; } }	// カップコンプリートボーナス選手マスターID
		
		// リーグ形式カップコードテーブル
		public LdbRegulation regulation;
	}
	
	// ステージ情報
	public struct CUPStage
	{
		public int status;								// 状態 0=進行中、1=クリア、2=全てクリア、3=未進行
		public string stage_name;						// ステージ名
		public int tp_num;								// TP数
		public int game_num;							// ゲーム数
		public int money;								// 獲得可能マネー
		public int exp;								// 獲得可能EXP
		public int area_group_id;						// エリアグループID
		public int stage_id;							// ステージID
		public int money_sp;							// スペシャルボーナス獲得可能マネー
		public int exp_sp;								// スペシャルボーナス獲得可能EXP
		public bool is_last_stage;						// 最終ステージかどうか
		public int comp_bonus_type;						// コンプリートボーナス種別
		public int comp_bonus_param;					// コンプリートボーナスパラメータ
		public int comp_bonus_num;						// コンプリートボーナス数量
		public string comp_bonus_name;					// コンプリートボーナス名
		public int tactical_skill_exp;					// tactical_skill_exp
		public int tactical_skill_exp_sp;				// tactical_skill_exp_sp
		
		// 確率リスト
		public LdbGame.Stock[] stocks;
		public LdbWeather.WeatherProb[] w_prob;
	}
	
	// ステージの試合情報 (ワールドツアー・カップ共通)
	public struct WTMissionInfo
	{
		public LdbWeather.WeatherProb[] w_prob;

		/// <summary>
		/// Copies only the w_prob reference from the stage; every other stage field is dropped.
		/// This lets either stage kind be passed where a WTMissionInfo is expected.
		/// </summary>
		public static implicit operator WTMissionInfo(WTStage stage) { WTMissionInfo info; info.w_prob = stage.w_prob; return info; }
		public static implicit operator WTMissionInfo(CUPStage stage) { WTMissionInfo info; info.w_prob = stage.w_prob; return info; }
	}
	
	/// <summary>
	/// Taken from j["00"] on each UpdateMyPage; the comment on this line gives 0 as none and 1 as
	/// present.
	/// </summary>
	public int PresentFlag//プレゼントの有無　0：なし　1：あり
	{
		get { return this.present_flag; }
	}
    private int present_flag;
	/// <summary>
	/// Returns the stored array itself, not a copy, so writes through an element index change the
	/// stored data; it is null until SetTourInfo first runs.
	/// </summary>
	public WTArea[] Wt_area
	{
		get { return this.wt_area; }
	}
    private WTArea[] wt_area;
	public WTStage[] Wt_stage
	{
		get { return this.wt_stage; }
	}
    private WTStage[] wt_stage;

	public CUPArea[] Cup_area
	{
		get { return this.cup_area; }
	}
    private CUPArea[] cup_area;
	public CUPStage[] Cup_stage
	{
		get { return this.cup_stage; }
	}
    private CUPStage[] cup_stage;

	/// <summary>
	/// Hard tour data is read from the "01" half of the same keys as the normal tour; GetArea and
	/// GetStage send ids at or above HARD_START here.
	/// </summary>
	public WTArea[] Hwt_area
	{
		get { return this.hwt_area; }
	}
    private WTArea[] hwt_area;
	public WTStage[] Hwt_stage
	{
		get { return this.hwt_stage; }
	}
    private WTStage[] hwt_stage;

	/// <summary>
	/// The clear flags below are set by ClearWorldTour_before and ClearCup_before, narrowed by the
	/// matching _after call, and all cleared by RetireClearFlag.
	/// </summary>
	public bool is_area_clear_effect_flag = false;//エリアクリアの演出を行うかどうか
	public bool is_area_clear_effect_flag_2 = false;	//is_area_clear_effect_flagの判定だとステージのクリア演出も始まった後にエリアが更新され、エリアクリア演出フラグがたたないので、エリアが更新されたかどうか直接判定します
	public bool is_stage_clear_effect_flag = false;//ステージクリアの演出を行うかどうか
	public bool is_area_complete_effect_flag = false;//エリアコンプリートの演出を行うかどうか
	public bool is_stage_complete_effect_flag = false;//ステージコンプリートの演出を行うかどうか
	public bool is_area_hwt_open_flag = false;// ハードエリアの演出を行うかどうか
	/// <summary>
	/// Holds the array index returned by GetHardAreaNowOpen, which ClearWorldTour_after compares
	/// with a fresh call to detect a change.
	/// </summary>
	public int is_area_now_open;		// ハードエリアが前回どこまで行っていたか

	public bool is_cup_area_clear_effect_flag = false;//カップエリアクリアの演出を行うかどうか
	public bool is_cup_area_clear_effect_flag_2 = false;
	public bool is_cup_stage_clear_effect_flag = false;//カップステージクリアの演出を行うかどうか
	public bool is_cup_area_complete_effect_flag = false;//カップエリアコンプリートの演出を行うかどうか
	public bool is_cup_stage_complete_effect_flag = false;//カップステージコンプリートの演出を行うかどうか

	public const int GET_PLAYER_MAX = 4;		// 獲得プレイヤー数の最大値
	/// <summary>
	/// Ids at or above this bound count as hard: 10000 is hard and 9999 is normal in IsHardArea,
	/// GetArea, GetStage and GetStages.
	/// </summary>
	public const int HARD_START = 10000;		// ハードモードの開始エリアIDのベース

// BannerType
	public struct Banner
	{
		/// <summary>
		/// An image_id of -1 in the first "06" entry makes UpdateMyPage build an empty banner list.
		/// </summary>
		public int image_id;							// 画像ID（-1:未使用）
		public int jump_id;							// 画面遷移ID（0:未設定, 1:カップ, 2:ガチャ）
		public int link_param_1;						// リンクパラメータ１
		public int link_param_2;						// リンクパラメータ２
		public string link_url;						// リンク先URL
	};
	/// <summary>
	/// Replaced on each UpdateMyPage; the previous array is kept only long enough to compare image
	/// ids.
	/// </summary>
	public Banner[] banners;
	/// <summary>
	/// Set true only when a previous list existed and some new index is beyond its length or has a
	/// different image_id. A shorter new list whose leading images match leaves it false.
	/// </summary>
	public bool is_banner_changed;

	// ミッション情報
	public string mission_time_1;
	public string mission_time_2;
	/// <summary>
	/// Slot 0 is fed from key "10" and slot 1 from key "11", each as the current server time plus
	/// an "h:m:s" offset. A slot keeps its old value when its string is empty.
	/// </summary>
	public DateTime[] missionTimeLimit = new DateTime[2];

	/// <summary>
	/// Each key names an object whose "00" child is the normal tour and "01" the hard tour. Lists
	/// are keyed by two-digit indices, so i = 7 reads "07". All four arrays are rebuilt, then show
	/// states are overridden and the highest stage of each area is flagged as last. UpdateMyPage
	/// passes "01", "02", "05" and UpdateResetTour passes "01", "02", "03".
	/// </summary>
	private void SetTourInfo( JsonData j, string area_info_key, string stage_info_key, string status_info_key ) {
		
		// ワールドツアー・エリア
		wt_area = new WTArea[j[area_info_key]["00"].Count];
		// The array length and the loop bound both come from Count, and the loop reads keys "00",
		// "01" and so on, so the server list must use consecutive indices from "00".
		for( int i = 0; i < j[area_info_key]["00"].Count; i++ ) {
			string i2 = string.Format("{0:D2}", i);
			wt_area[i].world_tour_id = (int)j[area_info_key]["00"][i2]["00"];
			wt_area[i].area_id = (int)j[area_info_key]["00"][i2]["01"];
			wt_area[i].status = (int)j[area_info_key]["00"][i2]["02"];
			wt_area[i].end_time = (string)j[area_info_key]["00"][i2]["03"];
			wt_area[i].area_name = (string)j[area_info_key]["00"][i2]["04"];
			wt_area[i].get_rate = (int)j[area_info_key]["00"][i2]["05"];
			wt_area[i].special_effect = (int)j[area_info_key]["00"][i2]["06"];
			// Key "10" feeds the start time and "09" the end time; the hard and cup parsers read
			// the same two keys the same way.
			wt_area[i].special_start_time = j[area_info_key]["00"][i2]["10"].ToString();
			wt_area[i].special_end_time = j[area_info_key]["00"][i2]["09"].ToString();
			wt_area[i].boost_num = (int)(j[area_info_key]["00"][i2]["11"]);
			wt_area[i].def_guage_up = (int)(j[area_info_key]["00"][i2]["12"]);
			wt_area[i].def_guage_down = (int)(j[area_info_key]["00"][i2]["13"]);

			// The clear bonus is the nested object "14": "00" type, "01" param, "02" count, "03"
			// name. The completion bonus under "15" uses the same layout.
			wt_area[i].clear_bonus_type = (int)j[area_info_key]["00"][i2]["14"]["00"];
			wt_area[i].clear_bonus_param = (int)j[area_info_key]["00"][i2]["14"]["01"];
			wt_area[i].clear_bonus_num = (int)j[area_info_key]["00"][i2]["14"]["02"];
			wt_area[i].clear_bonus_name = j[area_info_key]["00"][i2]["14"]["03"].ToString();
			// For AssistPlayerJoin bonuses, whatever count the server sends is replaced with 1.
			if ( wt_area[i].clear_bonus_type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
				wt_area[i].clear_bonus_num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
			}

			wt_area[i].comp_bonus_type = (int)j[area_info_key]["00"][i2]["15"]["00"];
			wt_area[i].comp_bonus_param = (int)j[area_info_key]["00"][i2]["15"]["01"];
			wt_area[i].comp_bonus_num = (int)j[area_info_key]["00"][i2]["15"]["02"];
			wt_area[i].comp_bonus_name = j[area_info_key]["00"][i2]["15"]["03"].ToString();
			if ( wt_area[i].comp_bonus_type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
				wt_area[i].comp_bonus_num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
			}
			
			// The regulation is built in this order: CreateRules with the number of rule groups,
			// CreateRuleIndex with group k's length, then SetRule for each slot of that group.
			wt_area[i].regulation = new LdbRegulation();
			// "16"/"00" is a list of rule groups and each group is a list of rules; for example 2
			// groups of 3 rules lead to CreateRules(2), then two CreateRuleIndex(k, 3) calls and
			// six SetRule calls.
			int rule_len1 = j[area_info_key]["00"][i2]["16"]["00"].Count;
			wt_area[i].regulation.CreateRules( rule_len1 );
			for ( int k = 0; k < rule_len1 ; k ++ ) {
				string kstr = string.Format("{0:D2}", k );
				int rule_len2 = j[area_info_key]["00"][i2]["16"]["00"][kstr].Count;
				wt_area[i].regulation.CreateRuleIndex( k, rule_len2 );
				for ( int j2 = 0; j2 < rule_len2; j2++ ) {
					string j2str = string.Format("{0:D2}", j2 );
					LdbRegulation.Rule rule;
					rule.type = (int)j[area_info_key]["00"][i2]["16"]["00"][kstr][j2str]["00"];
					rule.param = (int)j[area_info_key]["00"][i2]["16"]["00"][kstr][j2str]["01"];
					rule.clubName = string.Empty;
					// Key "02" is optional, so its presence is tested through the IDictionary view
					// of the JsonData object; rules without it get param2 = -1.
					if ( ((IDictionary)j[area_info_key]["00"][i2]["16"]["00"][kstr][j2str]).Contains( "02" ) ) {
						rule.param2 = (int)j[area_info_key]["00"][i2]["16"]["00"][kstr][j2str]["02"];
					}
					else {
						rule.param2 = -1;
					}
					wt_area[i].regulation.SetRule( k, j2, rule );
				}
			}

			// "16"/"01" lists nations, each with an id, a name and a list of objects whose "00" is
			// an integer uniform id.
			for ( int n = 0; n < j[area_info_key]["00"][i2]["16"]["01"].Count; n++ ) {
				string nstr = string.Format("{0:D2}", n );
				int nationId = (int)j[area_info_key]["00"][i2]["16"]["01"][nstr]["00"];
				string nationName = j[area_info_key]["00"][i2]["16"]["01"][nstr]["01"].ToString();
				int[] uniformIds = new int[j[area_info_key]["00"][i2]["16"]["01"][nstr]["02"].Count];
				for ( int q = 0; q < uniformIds.Length; q++ ) {
					string qstr = string.Format("{0:D2}", q );
					uniformIds[q] = (int)j[area_info_key]["00"][i2]["16"]["01"][nstr]["02"][qstr]["00"];
				}
				wt_area[i].regulation.AddNationToTable( nationId, nationName, uniformIds );
			}

			// "16"/"02" lists clubs in the same shape, but the uniform ids are kept as strings via
			// ToString.
			for ( int n = 0; n < j[area_info_key]["00"][i2]["16"]["02"].Count; n++ ) {
				string nstr = string.Format("{0:D2}", n );
				int nationId = (int)j[area_info_key]["00"][i2]["16"]["02"][nstr]["00"];
				string clubName = j[area_info_key]["00"][i2]["16"]["02"][nstr]["01"].ToString();
				string[] uniformIds = new string[j[area_info_key]["00"][i2]["16"]["02"][nstr]["02"].Count];
				for ( int q = 0; q < uniformIds.Length; q++ ) {
					string qstr = string.Format("{0:D2}", q );
					uniformIds[q] = j[area_info_key]["00"][i2]["16"]["02"][nstr]["02"][qstr]["00"].ToString();
				}
				wt_area[i].regulation.AddClubToTable( nationId, clubName, uniformIds );
			}
		}
		
		// ワールドツアー・ステージ
		wt_stage = new WTStage[j[stage_info_key]["00"].Count];
		// Stage objects have a different key layout from areas; keys 00–05 hold the basics,
		// "23"/"24" money and exp, "25"/"26" bonus multipliers, "27"–"29" and "38" the completion
		// bonus, "39" stocks, "40"/"41" tactical skill exp, and "42" weather.
		for( int i = 0; i < j[stage_info_key]["00"].Count; i++ ) {
			string i2 = string.Format("{0:D2}", i);
			wt_stage[i].area_group_id = (int)j[stage_info_key]["00"][i2]["00"];
			wt_stage[i].stage_id = (int)j[stage_info_key]["00"][i2]["01"];
			wt_stage[i].status = (int)j[stage_info_key]["00"][i2]["02"];
			wt_stage[i].stage_name = (string)j[stage_info_key]["00"][i2]["03"];
			wt_stage[i].tp_num = (int)j[stage_info_key]["00"][i2]["04"];
			wt_stage[i].game_num = (int)j[stage_info_key]["00"][i2]["05"];
			wt_stage[i].money = (int)j[stage_info_key]["00"][i2]["23"];
			wt_stage[i].exp = (int)j[stage_info_key]["00"][i2]["24"];
			// money_sp is money times the float in "25", rounded by Mathf.RoundToInt; for example
			// money 150 and "1.5" give 225. exp_sp is built the same way from "26".
			wt_stage[i].money_sp = Mathf.RoundToInt(wt_stage[i].money * float.Parse(j[stage_info_key]["00"][i2]["25"].ToString()));
			wt_stage[i].exp_sp = Mathf.RoundToInt(wt_stage[i].exp * float.Parse(j[stage_info_key]["00"][i2]["26"].ToString()));
			wt_stage[i].comp_bonus_type = (int)j[stage_info_key]["00"][i2]["27"];
			wt_stage[i].comp_bonus_param = (int)j[stage_info_key]["00"][i2]["28"];
			wt_stage[i].comp_bonus_num = (int)j[stage_info_key]["00"][i2]["29"];
			wt_stage[i].comp_bonus_name = j[stage_info_key]["00"][i2]["38"].ToString();
			if ( wt_stage[i].comp_bonus_type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
				wt_stage[i].comp_bonus_num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
			}
			wt_stage[i].tactical_skill_exp = (int)j[stage_info_key]["00"][i2]["40"];
			wt_stage[i].tactical_skill_exp_sp = (int)j[stage_info_key]["00"][i2]["41"];
			
			// Scans "39" for the first entry whose type is -1 and shortens len to its index; with
			// five entries and the third at -1, len becomes 2 and the entries after the sentinel
			// are not read.
			int len = j[stage_info_key]["00"][i2]["39"].Count;
			for( int j2 = 0; j2 < len; j2++ ) {
				string j3 = string.Format("{0:D2}", j2);
				if( (int)j[stage_info_key]["00"][i2]["39"][j3]["00"] == -1) {
					len = j2;
					break;
				}
			}
			// Each stock keeps its get_flag, which IsStageComplete and IsAreaComplete test against
			// 1, and three rates parsed as floats from "05"–"07".
			wt_stage[i].stocks = new LdbGame.Stock[len];
			for( int j2 = 0; j2 < len; j2++ ) {
				string j3 = string.Format("{0:D2}", j2);
				wt_stage[i].stocks[j2].type = (int)j[stage_info_key]["00"][i2]["39"][j3]["00"];
				wt_stage[i].stocks[j2].param = (int)j[stage_info_key]["00"][i2]["39"][j3]["01"];
				wt_stage[i].stocks[j2].name = j[stage_info_key]["00"][i2]["39"][j3]["02"].ToString();
				wt_stage[i].stocks[j2].num = (int)j[stage_info_key]["00"][i2]["39"][j3]["03"];
				wt_stage[i].stocks[j2].get_flag = (int)j[stage_info_key]["00"][i2]["39"][j3]["04"];
				wt_stage[i].stocks[j2].get_rate = float.Parse(j[stage_info_key]["00"][i2]["39"][j3]["05"].ToString());
				wt_stage[i].stocks[j2].get_rate_sp = float.Parse(j[stage_info_key]["00"][i2]["39"][j3]["06"].ToString());
				wt_stage[i].stocks[j2].get_rate_assho = float.Parse(j[stage_info_key]["00"][i2]["39"][j3]["07"].ToString());
				if ( wt_stage[i].stocks[j2].type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
					wt_stage[i].stocks[j2].num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
				}
			}
			// Every stage starts as not last; the pass at the end of SetTourInfo sets the flag on
			// one stage per area.
			wt_stage[i].is_last_stage = false;
			// The weather list has no sentinel: every "42" entry becomes a WeatherProb with its id
			// and integer probability.
			len = j[stage_info_key]["00"][i2]["42"].Count;
			wt_stage[i].w_prob = new LdbWeather.WeatherProb[ len ];
			for ( int j2 = 0; j2 < len; j2++ ) {
				string j3 = string.Format("{0:D2}", j2);
				wt_stage[i].w_prob[j2].weather_id = (int)j[stage_info_key]["00"][i2]["42"][j3]["00"];
				wt_stage[i].w_prob[j2].probability = (int)j[stage_info_key]["00"][i2]["42"][j3]["01"];
			}
		}
		
		// ハードワールドツアー・エリア
		hwt_area = new WTArea[j[area_info_key]["01"].Count];
		// Hard areas repeat the normal-area parsing under the "01" child, including the forced
		// count of 1 for AssistPlayerJoin bonuses and the "16" regulation layout.
		for( int i = 0; i < j[area_info_key]["01"].Count; i++ ) {
			string i2 = string.Format("{0:D2}", i);
			hwt_area[i].world_tour_id = (int)j[area_info_key]["01"][i2]["00"];
			hwt_area[i].area_id = (int)j[area_info_key]["01"][i2]["01"];
			hwt_area[i].status = (int)j[area_info_key]["01"][i2]["02"];
			hwt_area[i].end_time = (string)j[area_info_key]["01"][i2]["03"];
			hwt_area[i].area_name = (string)j[area_info_key]["01"][i2]["04"];
			hwt_area[i].get_rate = (int)j[area_info_key]["01"][i2]["05"];
			hwt_area[i].special_effect = (int)j[area_info_key]["01"][i2]["06"];
			hwt_area[i].special_start_time = j[area_info_key]["01"][i2]["10"].ToString();
			hwt_area[i].special_end_time = j[area_info_key]["01"][i2]["09"].ToString();
			hwt_area[i].boost_num = (int)(j[area_info_key]["01"][i2]["11"]);
			hwt_area[i].def_guage_up = (int)(j[area_info_key]["01"][i2]["12"]);
			hwt_area[i].def_guage_down = (int)(j[area_info_key]["01"][i2]["13"]);

			hwt_area[i].clear_bonus_type = (int)j[area_info_key]["01"][i2]["14"]["00"];
			hwt_area[i].clear_bonus_param = (int)j[area_info_key]["01"][i2]["14"]["01"];
			hwt_area[i].clear_bonus_num = (int)j[area_info_key]["01"][i2]["14"]["02"];
			hwt_area[i].clear_bonus_name = j[area_info_key]["01"][i2]["14"]["03"].ToString();
			if ( hwt_area[i].clear_bonus_type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
				hwt_area[i].clear_bonus_num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
			}

			hwt_area[i].comp_bonus_type = (int)j[area_info_key]["01"][i2]["15"]["00"];
			hwt_area[i].comp_bonus_param = (int)j[area_info_key]["01"][i2]["15"]["01"];
			hwt_area[i].comp_bonus_num = (int)j[area_info_key]["01"][i2]["15"]["02"];
			hwt_area[i].comp_bonus_name = j[area_info_key]["01"][i2]["15"]["03"].ToString();
			if ( hwt_area[i].comp_bonus_type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
				hwt_area[i].comp_bonus_num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
			}
			
			hwt_area[i].regulation = new LdbRegulation();
			int rule_len1 = j[area_info_key]["01"][i2]["16"]["00"].Count;
			hwt_area[i].regulation.CreateRules( rule_len1 );
			for ( int k = 0; k < rule_len1 ; k ++ ) {
				string kstr = string.Format("{0:D2}", k );
				int rule_len2 = j[area_info_key]["01"][i2]["16"]["00"][kstr].Count;
				hwt_area[i].regulation.CreateRuleIndex( k, rule_len2 );
				for ( int j2 = 0; j2 < rule_len2; j2++ ) {
					string j2str = string.Format("{0:D2}", j2 );
					LdbRegulation.Rule rule;
					rule.type = (int)j[area_info_key]["01"][i2]["16"]["00"][kstr][j2str]["00"];
					rule.param = (int)j[area_info_key]["01"][i2]["16"]["00"][kstr][j2str]["01"];
					rule.clubName = string.Empty;
					if ( ((IDictionary)j[area_info_key]["01"][i2]["16"]["00"][kstr][j2str]).Contains( "02" ) ) {
						rule.param2 = (int)j[area_info_key]["01"][i2]["16"]["00"][kstr][j2str]["02"];
					}
					else {
						rule.param2 = -1;
					}
					hwt_area[i].regulation.SetRule( k, j2, rule );
				}
			}

			for ( int n = 0; n < j[area_info_key]["01"][i2]["16"]["01"].Count; n++ ) {
				string nstr = string.Format("{0:D2}", n );
				int nationId = (int)j[area_info_key]["01"][i2]["16"]["01"][nstr]["00"];
				string nationName = j[area_info_key]["01"][i2]["16"]["01"][nstr]["01"].ToString();
				int[] uniformIds = new int[j[area_info_key]["01"][i2]["16"]["01"][nstr]["02"].Count];
				for ( int q = 0; q < uniformIds.Length; q++ ) {
					string qstr = string.Format("{0:D2}", q );
					uniformIds[q] = (int)j[area_info_key]["01"][i2]["16"]["01"][nstr]["02"][qstr]["00"];
				}
				hwt_area[i].regulation.AddNationToTable( nationId, nationName, uniformIds );
			}

			for ( int n = 0; n < j[area_info_key]["01"][i2]["16"]["02"].Count; n++ ) {
				string nstr = string.Format("{0:D2}", n );
				int nationId = (int)j[area_info_key]["01"][i2]["16"]["02"][nstr]["00"];
				string clubName = j[area_info_key]["01"][i2]["16"]["02"][nstr]["01"].ToString();
				string[] uniformIds = new string[j[area_info_key]["01"][i2]["16"]["02"][nstr]["02"].Count];
				for ( int q = 0; q < uniformIds.Length; q++ ) {
					string qstr = string.Format("{0:D2}", q );
					uniformIds[q] = j[area_info_key]["01"][i2]["16"]["02"][nstr]["02"][qstr]["00"].ToString();
				}
				hwt_area[i].regulation.AddClubToTable( nationId, clubName, uniformIds );
			}
		}
		
		// ハードワールドツアー・ステージ
		hwt_stage = new WTStage[j[stage_info_key]["01"].Count];
		// Hard stages repeat the normal-stage parsing under the "01" child, with the same stock
		// sentinel and money_sp and exp_sp rounding.
		for( int i = 0; i < j[stage_info_key]["01"].Count; i++ ) {
			string i2 = string.Format("{0:D2}", i);
			hwt_stage[i].area_group_id = (int)j[stage_info_key]["01"][i2]["00"];
			hwt_stage[i].stage_id = (int)j[stage_info_key]["01"][i2]["01"];
			hwt_stage[i].status = (int)j[stage_info_key]["01"][i2]["02"];
			hwt_stage[i].stage_name = (string)j[stage_info_key]["01"][i2]["03"];
			hwt_stage[i].tp_num = (int)j[stage_info_key]["01"][i2]["04"];
			hwt_stage[i].game_num = (int)j[stage_info_key]["01"][i2]["05"];
			hwt_stage[i].money = (int)j[stage_info_key]["01"][i2]["23"];
			hwt_stage[i].exp = (int)j[stage_info_key]["01"][i2]["24"];
			hwt_stage[i].money_sp = Mathf.RoundToInt(hwt_stage[i].money * float.Parse(j[stage_info_key]["01"][i2]["25"].ToString()));
			hwt_stage[i].exp_sp = Mathf.RoundToInt(hwt_stage[i].exp * float.Parse(j[stage_info_key]["01"][i2]["26"].ToString()));
			hwt_stage[i].comp_bonus_type = (int)j[stage_info_key]["01"][i2]["27"];
			hwt_stage[i].comp_bonus_param = (int)j[stage_info_key]["01"][i2]["28"];
			hwt_stage[i].comp_bonus_num = (int)j[stage_info_key]["01"][i2]["29"];
			hwt_stage[i].comp_bonus_name = j[stage_info_key]["01"][i2]["38"].ToString();
			if ( hwt_stage[i].comp_bonus_type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
				hwt_stage[i].comp_bonus_num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
			}
			hwt_stage[i].tactical_skill_exp = (int)j[stage_info_key]["01"][i2]["40"];
			hwt_stage[i].tactical_skill_exp_sp = (int)j[stage_info_key]["01"][i2]["41"];
			
			int len = j[stage_info_key]["01"][i2]["39"].Count;
			for( int j2 = 0; j2 < len; j2++ ) {
				string j3 = string.Format("{0:D2}", j2);
				if( (int)j[stage_info_key]["01"][i2]["39"][j3]["00"] == -1) {
					len = j2;
					break;
				}
			}
			hwt_stage[i].stocks = new LdbGame.Stock[len];
			for( int j2 = 0; j2 < len; j2++ ) {
				string j3 = string.Format("{0:D2}", j2);
				hwt_stage[i].stocks[j2].type = (int)j[stage_info_key]["01"][i2]["39"][j3]["00"];
				hwt_stage[i].stocks[j2].param = (int)j[stage_info_key]["01"][i2]["39"][j3]["01"];
				hwt_stage[i].stocks[j2].name = j[stage_info_key]["01"][i2]["39"][j3]["02"].ToString();
				hwt_stage[i].stocks[j2].num = (int)j[stage_info_key]["01"][i2]["39"][j3]["03"];
				hwt_stage[i].stocks[j2].get_flag = (int)j[stage_info_key]["01"][i2]["39"][j3]["04"];
				hwt_stage[i].stocks[j2].get_rate = float.Parse(j[stage_info_key]["01"][i2]["39"][j3]["05"].ToString());
				hwt_stage[i].stocks[j2].get_rate_sp = float.Parse(j[stage_info_key]["01"][i2]["39"][j3]["06"].ToString());
				hwt_stage[i].stocks[j2].get_rate_assho = float.Parse(j[stage_info_key]["01"][i2]["39"][j3]["07"].ToString());
				if ( hwt_stage[i].stocks[j2].type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
					hwt_stage[i].stocks[j2].num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
				}
			}
			hwt_stage[i].is_last_stage = false;
			len = j[stage_info_key]["01"][i2]["42"].Count;
			hwt_stage[i].w_prob = new LdbWeather.WeatherProb[ len ];
			for ( int j2 = 0; j2 < len; j2++ ) {
				string j3 = string.Format("{0:D2}", j2);
				hwt_stage[i].w_prob[j2].weather_id = (int)j[stage_info_key]["01"][i2]["42"][j3]["00"];
				hwt_stage[i].w_prob[j2].probability = (int)j[stage_info_key]["01"][i2]["42"][j3]["01"];
			}
		}
		
		// ステータス変更のものがあったら、それで書き換え
		int len_st = j[status_info_key]["00"].Count;
		// Each status entry is a pair of area_id "00" and value "01". It is applied to every area
		// with that area_id, and a later entry for the same id overwrites an earlier one.
		for ( int k = 0; k < len_st; k++ ) {
			string kstr = string.Format("{0:D2}", k );
			int area_id = (int)j[status_info_key]["00"][kstr]["00"];
			for ( int m = 0; m < wt_area.Length; m++ ) {
				if ( wt_area[m].area_id == area_id ) {
					int show_status = (int)j[status_info_key]["00"][kstr]["01"];
					// Only 1 (Show) and 3 (Hide) change show_status; any other value leaves the
					// area as it was, which after a rebuild is the default Show.
					if ( show_status == 1 ) {
						wt_area[m].show_status = LdbMyPage.ShowStatus.Show;
					}
					if ( show_status == 3 ) {
						wt_area[m].show_status = LdbMyPage.ShowStatus.Hide;
					}
				}
			}
		}
		len_st = j[status_info_key]["01"].Count;
		// The same override for hard areas reads the "01" child of the status key.
		for ( int k = 0; k < len_st; k++ ) {
			string kstr = string.Format("{0:D2}", k );
			int area_id = (int)j[status_info_key]["01"][kstr]["00"];
			for ( int m = 0; m < hwt_area.Length; m++ ) {
				if ( hwt_area[m].area_id == area_id ) {
					int show_status = (int)j[status_info_key]["01"][kstr]["01"];
					if ( show_status == 1 ) {
						hwt_area[m].show_status = LdbMyPage.ShowStatus.Show;
					}
					if ( show_status == 3 ) {
						hwt_area[m].show_status = LdbMyPage.ShowStatus.Hide;
					}
				}
			}
		}
		
		// 最終ステージ情報を書き換え
		for ( int i = 0; i < this.wt_area.Length; i++ ) {
			// An area's stages are those whose area_group_id equals its world_tour_id. Among them
			// the highest stage_id is flagged last: stages 101, 102 and 103 in one group flag 103.
			int idx = -1;
			int maxstage = -1;
			for ( int m = 0; m < this.wt_stage.Length; m++ ) {
				if ( this.wt_area[i].world_tour_id == this.wt_stage[m].area_group_id ) {
					// maxstage starts at -1, so a stage with id -1 or lower is never chosen. An
					// area with no matching stages leaves idx at -1 and flags nothing.
					if ( maxstage < this.wt_stage[m].stage_id ) {
						maxstage = this.wt_stage[m].stage_id;
						idx = m;
					}
				}
			}
			if ( idx != -1 ) {
				this.wt_stage[idx].is_last_stage = true;
			}
		}
		for ( int i = 0; i < this.hwt_area.Length; i++ ) {
			int idx = -1;
			int maxstage = -1;
			for ( int m = 0; m < this.hwt_stage.Length; m++ ) {
				if ( this.hwt_area[i].world_tour_id == this.hwt_stage[m].area_group_id ) {
					if ( maxstage < this.hwt_stage[m].stage_id ) {
						maxstage = this.hwt_stage[m].stage_id;
						idx = m;
					}
				}
			}
			if ( idx != -1 ) {
				this.hwt_stage[idx].is_last_stage = true;
			}
		}
	}
	
	public void UpdateMyPage( JsonData j )		// gameStart
	{
		// Fields are assigned in the order of the steps below, so an exception partway leaves
		// earlier fields already replaced and later ones with their previous values.
		this.present_flag = (int)j["00"];
		
		// Key map of the main response: "00" present flag, "01"/"02"/"05" tours, "03" cup areas,
		// "04" cup stages, "06" banners, "07"–"09" top ids, "10"/"11" mission times, "14" menu
		// banners, "24"–"31" button effect times, "36" announcements, "37"–"39" shop flags, "40"
		// warning, "41" treasure box and optional "44" reset states.
		this.SetTourInfo( j, "01", "02", "05" );
		
		// カップ・エリア
		this.cup_area = new CUPArea[j["03"].Count];
		// Cup areas reuse most tour area keys, but add "14" as the start time, "15"–"17" for the
		// collection item, "18"/"21"/"24" for bonus arrays, "25"/"26" for bonuses, "27" for the
		// banner and "28" for the regulation.
		for( int i = 0; i < this.cup_area.Length; i++ ) {
			string i1 = string.Format("{0:D2}", i);
			this.cup_area[i].cup_id = (int)j["03"][i1]["00"];
			this.cup_area[i].stage_id = (int)j["03"][i1]["01"];
			this.cup_area[i].status = (int)j["03"][i1]["02"];
			this.cup_area[i].start_time = (string)j["03"][i1]["14"];
			this.cup_area[i].end_time = (string)j["03"][i1]["03"];
			this.cup_area[i].area_name = (string)j["03"][i1]["04"];
			this.cup_area[i].get_rate = (int)j["03"][i1]["05"];
			this.cup_area[i].special_effect = (int)j["03"][i1]["06"];
			this.cup_area[i].special_start_time = j["03"][i1]["10"].ToString();	// ('10')
			this.cup_area[i].special_end_time = j["03"][i1]["09"].ToString();		// ('09')
			// boost_num goes through float.Parse and is then truncated toward zero, so "2.7" gives
			// 2, whereas the tour parsers cast "11" straight to int.
			this.cup_area[i].boost_num = (int)float.Parse(j["03"][i1]["11"].ToString());
			this.cup_area[i].def_guage_up = (int)(j["03"][i1]["12"]);
			this.cup_area[i].def_guage_down = (int)(j["03"][i1]["13"]);
			this.cup_area[i].event_item_drop_rate = (int)(j["03"][i1]["15"]);
			this.cup_area[i].event_item_id = (int)(j["03"][i1]["16"]);
			this.cup_area[i].event_item_name = j["03"][i1]["17"].ToString();

			// 特別処理を入れるまではダミーを渡す
			if ( !j["03"][i1]["18"].IsInt ) {
				// Any non-int value is read as a list with two-digit keys; its length gives the
				// array size.
				int len3 = j["03"][i1]["18"].Count;
				this.cup_area[i].bonus_item_count_stage = new int[len3];
				for ( int m = 0; m < len3; m++ ) {
					string str100 = string.Format("{0:D2}", m);
					this.cup_area[i].bonus_item_count_stage[m] = (int)j["03"][i1]["18"][str100];
				}
			} else {
				this.cup_area[i].bonus_item_count_stage = new int[0];
			}

			// 特別処理を入れるまではダミーを渡す
			if ( !j["03"][i1]["21"].IsInt ) {
				// The column count is taken from row "00" only, so every row is read with that
				// length; for example 3 rows of 4 values give a [3,4] array.
				int lenj = j["03"][i1]["21"].Count;
				int lenk = j["03"][i1]["21"]["00"].Count;
				this.cup_area[i].bonus_item_count_rarity = new int[lenj,lenk];
				for ( int m = 0; m < lenj; m++ ) {
					string str100 = string.Format("{0:D2}", m);
					for ( int k = 0; k < lenk; k++ ) {
						string str101 = string.Format("{0:D2}", k);
						this.cup_area[i].bonus_item_count_rarity[m,k] = (int)j["03"][i1]["21"][str100][str101];
					}
				}
			} else {
				this.cup_area[i].bonus_item_count_rarity = new int[0,0];
			}

			// 特別処理を入れるまではダミーを渡す
			if ( !j["03"][i1]["24"].IsInt ) {
				// Each "24" entry is read as a bare integer rather than an object with a "00" key.
				int len4 = j["03"][i1]["24"].Count;
				this.cup_area[i].special_player_id = new int[len4];
				for ( int m = 0; m < len4; m++ ) {
					string str102 = string.Format("{0:D2}", m);
					this.cup_area[i].special_player_id[m] = (int)j["03"][i1]["24"][str102];
				}
			} else {
				this.cup_area[i].special_player_id = new int[0];
			}

			// AssistPlayerJoin bonuses get their count forced to 1 here, just as in the tour
			// parser.
			this.cup_area[i].clear_bonus_type = (int)j["03"][i1]["25"]["00"];
			this.cup_area[i].clear_bonus_param = (int)j["03"][i1]["25"]["01"];
			this.cup_area[i].clear_bonus_num = (int)j["03"][i1]["25"]["02"];
			this.cup_area[i].clear_bonus_name = j["03"][i1]["25"]["03"].ToString();
			if ( this.cup_area[i].clear_bonus_type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
				this.cup_area[i].clear_bonus_num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
			}

			this.cup_area[i].comp_bonus_type = (int)j["03"][i1]["26"]["00"];
			this.cup_area[i].comp_bonus_param = (int)j["03"][i1]["26"]["01"];
			this.cup_area[i].comp_bonus_num = (int)j["03"][i1]["26"]["02"];
			this.cup_area[i].comp_bonus_name = j["03"][i1]["26"]["03"].ToString();
			if ( this.cup_area[i].comp_bonus_type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
				this.cup_area[i].comp_bonus_num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
			}
			this.cup_area[i].banner_id = (int)j["03"][i1]["27"];

			// "28" has the same three-part regulation layout as "16" in SetTourInfo: rule groups,
			// nations and clubs.
			this.cup_area[i].regulation = new LdbRegulation();
			int rule_len1 = j["03"][i1]["28"]["00"].Count;
			this.cup_area[i].regulation.CreateRules( rule_len1 );
			for ( int k = 0; k < rule_len1 ; k ++ ) {
				string kstr = string.Format("{0:D2}", k );
				int rule_len2 = j["03"][i1]["28"]["00"][kstr].Count;
				this.cup_area[i].regulation.CreateRuleIndex( k, rule_len2 );
				for ( int j2 = 0; j2 < rule_len2; j2++ ) {
					string j2str = string.Format("{0:D2}", j2 );
					LdbRegulation.Rule rule;
					rule.type = (int)j["03"][i1]["28"]["00"][kstr][j2str]["00"];
					rule.param = (int)j["03"][i1]["28"]["00"][kstr][j2str]["01"];
					rule.clubName = string.Empty;
					if ( ((IDictionary)j["03"][i1]["28"]["00"][kstr][j2str]).Contains( "02" ) ) {
						rule.param2 = (int)j["03"][i1]["28"]["00"][kstr][j2str]["02"];
					}
					else {
						rule.param2 = -1;
					}
					cup_area[i].regulation.SetRule( k, j2, rule );
				}
			}
			for ( int n = 0; n < j["03"][i1]["28"]["01"].Count; n++ ) {
				string nstr = string.Format("{0:D2}", n );
				int nationId = (int)j["03"][i1]["28"]["01"][nstr]["00"];
				string nationName = j["03"][i1]["28"]["01"][nstr]["01"].ToString();
				int[] uniformIds = new int[j["03"][i1]["28"]["01"][nstr]["02"].Count];
				for ( int q = 0; q < uniformIds.Length; q++ ) {
					string qstr = string.Format("{0:D2}", q );
					uniformIds[q] = (int)j["03"][i1]["28"]["01"][nstr]["02"][qstr]["00"];
				}
				this.cup_area[i].regulation.AddNationToTable( nationId, nationName, uniformIds );
			}
			for ( int n = 0; n < j["03"][i1]["28"]["02"].Count; n++ ) {
				string nstr = string.Format("{0:D2}", n );
				int nationId = (int)j["03"][i1]["28"]["02"][nstr]["00"];
				string clubName = j["03"][i1]["28"]["02"][nstr]["01"].ToString();
				string[] uniformIds = new string[j["03"][i1]["28"]["02"][nstr]["02"].Count];
				for ( int q = 0; q < uniformIds.Length; q++ ) {
					string qstr = string.Format("{0:D2}", q );
					uniformIds[q] = j["03"][i1]["28"]["02"][nstr]["02"][qstr]["00"].ToString();
				}
				this.cup_area[i].regulation.AddClubToTable( nationId, clubName, uniformIds );
			}
		}

		// カップ・ステージ
		this.cup_stage = new CUPStage[j["04"].Count];
		// Cup stages use their own key order: status "00", name "01", TP "02", games "03", money
		// "21", exp "22", group "23" and id "24". Stocks, bonuses and weather use the same keys as
		// tour stages.
		for( int i = 0; i < this.cup_stage.Length; i++ ) {
			string i1 = string.Format("{0:D2}", i);
			this.cup_stage[i].status = (int)j["04"][i1]["00"];
			this.cup_stage[i].stage_name = (string)j["04"][i1]["01"];
			this.cup_stage[i].tp_num = (int)j["04"][i1] ["02"];
			this.cup_stage[i].game_num = (int)j["04"][i1]["03"];
			this.cup_stage[i].money = (int)j["04"][i1]["21"];
			this.cup_stage[i].exp = (int)j["04"][i1]["22"];
			this.cup_stage[i].area_group_id = (int)j["04"][i1]["23"];
			this.cup_stage[i].stage_id = (int)j["04"][i1]["24"];
			this.cup_stage[i].money_sp = Mathf.RoundToInt(this.cup_stage[i].money * float.Parse(j["04"][i1]["25"].ToString()));
			this.cup_stage[i].exp_sp = Mathf.RoundToInt(this.cup_stage[i].exp * float.Parse(j["04"][i1]["26"].ToString()));
			this.cup_stage[i].comp_bonus_type = (int)j["04"][i1]["27"];
			this.cup_stage[i].comp_bonus_param = (int)j["04"][i1]["28"];
			this.cup_stage[i].comp_bonus_num = (int)j["04"][i1]["29"];
			this.cup_stage[i].comp_bonus_name = j["04"][i1]["38"].ToString();
			if ( this.cup_stage[i].comp_bonus_type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
				this.cup_stage[i].comp_bonus_num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
			}
			this.cup_stage[i].tactical_skill_exp = (int)j["04"][i1]["40"];
			this.cup_stage[i].tactical_skill_exp_sp = (int)j["04"][i1]["41"];
			// As in the tour stages, stocks stop at the first "39" entry whose type is -1.
			int len = j["04"][i1]["39"].Count;
			for( int m = 0; m < len; m++ ) {
				string j1 = string.Format("{0:D2}", m);
				if( (int)j["04"][i1]["39"][j1]["00"] == -1)
				{
					len = m;
					break;
				}
			}
			this.cup_stage[i].stocks = new LdbGame.Stock[len];
			for( int m = 0; m < len; m++ ) {
				string j1 = string.Format("{0:D2}", m);
				this.cup_stage[i].stocks[m].type = (int)j["04"][i1]["39"][j1]["00"];
				this.cup_stage[i].stocks[m].param = (int)j["04"][i1]["39"][j1]["01"];
				this.cup_stage[i].stocks[m].name = j["04"][i1]["39"][j1]["02"].ToString();
				this.cup_stage[i].stocks[m].num = (int)j["04"][i1]["39"][j1]["03"];
				this.cup_stage[i].stocks[m].get_flag = (int)j["04"][i1]["39"][j1]["04"];
				this.cup_stage[i].stocks[m].get_rate = float.Parse(j["04"][i1]["39"][j1]["05"].ToString());
				this.cup_stage[i].stocks[m].get_rate_sp = float.Parse(j["04"][i1]["39"][j1]["06"].ToString());
				this.cup_stage[i].stocks[m].get_rate_assho = float.Parse(j["04"][i1]["39"][j1]["07"].ToString());
				if ( this.cup_stage[i].stocks[m].type == (int)LdbRepresent.EventType.AssistPlayerJoin ) {
					this.cup_stage[i].stocks[m].num = 1;		// アシスト加入選手を直接取得ボーナスのみ、数量を固定１にする
				}
			}
			// Reset here and set for one stage per cup by the pass that follows the banner and
			// top-id steps.
			this.cup_stage[i].is_last_stage = false;
			len = j["04"][i1]["42"].Count;
			this.cup_stage[i].w_prob = new LdbWeather.WeatherProb[ len ];
			for ( int m = 0; m < len; m++ ) {
				string j2 = string.Format("{0:D2}", m);
				this.cup_stage[i].w_prob[m].weather_id = (int)j["04"][i1]["42"][j2]["00"];
				this.cup_stage[i].w_prob[m].probability = (int)j["04"][i1]["42"][j2]["01"];
			}
		}

		// The flag is cleared first and the old array kept so that only a change found in this
		// response raises it.
		this.is_banner_changed = false;
		LdbMyPage.Banner[] pre_banners = this.banners;
		// Reads j["06"]["00"] before checking the length, so the list must contain at least one
		// entry. When that entry's image id is -1 the list counts as empty.
		int bannerLen = ( (int)j["06"]["00"]["00"] != -1 ? j["06"].Count : 0 );
		this.banners = new Banner[bannerLen];
		
		for( int i = 0; i < bannerLen; i++ ) {
			string i1 = string.Format("{0:D2}", i);
			// The comparison is by position: new banner i is checked against old banner i only.
			this.banners[i].image_id = (int)j["06"][i1]["00"];
			if ( pre_banners != null ) {
				if ( pre_banners.Length <= i ) {
					this.is_banner_changed = true;
				} else if ( pre_banners[i].image_id != this.banners[i].image_id ) {
					this.is_banner_changed = true;
				}
			}
			this.banners[i].jump_id = (int)j["06"][i1]["01"];
			this.banners[i].link_param_1 = (int)j["06"][i1]["02"];
			this.banners[i].link_param_2 = (int)j["06"][i1]["03"];
			// リンク先URL
			this.banners[i].link_url = null;
		}
		
		//ワールドトップに使用されるエンブレム、ユニフォーム、競技シーンID情報
		wt_top_emblem_id = (int)j["07"];
		// These three values replace the field defaults declared further down (10030, 102 and 1).
		wt_top_uniform_id = (int)j["08"];
		wt_top_keyman_id = (int)j["09"];

		// 最終ステージ情報を書き換え
		for ( int i = 0; i < this.cup_area.Length; i++ ) {
			// Cups are matched to stages by cup_id against area_group_id, and the highest stage_id
			// of each cup is marked last, as in SetTourInfo.
			int idx = -1;
			int maxstage = -1;
			for ( int m = 0; m < this.cup_stage.Length; m++ ) {
				if ( this.cup_area[i].cup_id == this.cup_stage[m].area_group_id ) {
					if ( maxstage < this.cup_stage[m].stage_id ) {
						maxstage = this.cup_stage[m].stage_id;
						idx = m;
					}
				}
			}
			if ( idx != -1 ) {
				this.cup_stage[idx].is_last_stage = true;
			}
		}

		//ミッション情報
		mission_time_1 = j["10"].ToString();
		// An empty string leaves missionTimeLimit[0] unchanged. Otherwise the string must have
		// three ':'-separated integers, and "01:30:00" sets the limit to the server's now plus 90
		// minutes.
		if( mission_time_1 != string.Empty )
		{
			//1日１回ミッション有効時間抽選あり
			string[] times = mission_time_1.Split( ':' );
			// TimeSpan(int, int, int) accepts hours above 23, so "25:00:00" adds 25 hours.
			TimeSpan ts = new TimeSpan( int.Parse( times[0] ), int.Parse( times[1] ), int.Parse( times[2] ) );
			missionTimeLimit[0] = LDBManager.Instance.GetTable<LdbUser>().GetNow().Add( ts );
		}
		
		mission_time_2 = j["11"].ToString();
		// The second mission deadline follows the same parsing from key "11" into slot 1.
		if( mission_time_2 != string.Empty )
		{
			//ミッションをリセットするたびに時間抽選あり
			string[] times = mission_time_2.Split( ':' );
			TimeSpan ts = new TimeSpan( int.Parse( times[0] ), int.Parse( times[1] ), int.Parse( times[2] ) );
			missionTimeLimit[1] = LDBManager.Instance.GetTable<LdbUser>().GetNow().Add( ts );
            print(missionTimeLimit[1]);
		}
		
		//メニュー背景バナー情報
		menu_bg_banner_wt	  = (int)(j["14"]["00"]);			//ワールドツアーメニュー背景バナーID
		// All five menu banner ids come from the one "14" object, keys "00" to "04".
		menu_bg_banner_cup	  = (int)(j["14"]["01"]);		//カップメニュー背景バナーID
		menu_bg_banner_league = (int)(j["14"]["02"]);		//リーグメニュー背景バナーID

		menu_cup_reward_banner = (int)(j["14"]["03"]);		//カップ報酬メニュー背景バナーID
		
		menu_league_banner = (int)(j["14"]["04"]);		//リーグメニューバナーID

		//ボタンエフェクト表示
        wt_button_effect_start_time = j["24"].ToString();
        // Only the world tour, cup, league and represent pairs are assigned here. While the arena
        // pair is null or empty, IsArenaButtonEffect returns false.
        wt_button_effect_end_time = j["25"].ToString();
		cup_button_effect_start_time = j["26"].ToString();
		cup_button_effect_end_time = j["27"].ToString();
		league_button_effect_start_time = j["28"].ToString();
		league_button_effect_end_time = j["29"].ToString();
		represent_button_effect_start_time = j["30"].ToString();
		represent_button_effect_end_time = j["31"].ToString();

        // お知らせ
        int len_message = j["36"].Count;
        // The array is rebuilt on each call, sized from the "36" count and filled from keys "00"
        // upward.
        this.announce_message = new string[len_message];
        for (int i = 0; i < len_message; ++i)
        {
            string i1 = string.Format("{0:D2}", i);
            this.announce_message[i] = j["36"][i1].ToString();
        }

		// マスターフラグ
		int upflg = 0;
		// Each of "37", "38" and "39" that equals 1 writes "true" under its key constant. Other
		// values leave the stored entry as it was; this method never writes "false".
		LdbKeyValue table = LDBManager.Instance.GetTable<LdbKeyValue>();
		upflg = (int)j["37"];
		if ( upflg == 1 ) {
			table.ReplaceKeyValue( ITEMSHOPUPDATE, "true" );
		}
		upflg = (int)j["38"];
		if ( upflg == 1 ) {
			table.ReplaceKeyValue( MEDALSHOPUPDATE, "true" );
		}
		upflg = (int)j["39"];
		if ( upflg == 1 ) {
			table.ReplaceKeyValue( GBBUYSHOPUPDATE, "true" );
		}	
		
		// 警告
		if (j["40"] == null)
		{
			// A null "40" entry becomes an empty string, so warning_message is not left null after
			// a parse.
			this.warning_message = string.Empty;
		}
		else
		{
			this.warning_message = j["40"].ToString();
		}
		
		// トレジャーボックスイベント情報
		this.treasure_box_event.event_id = (int)j["41"]["00"];
		// A negative event id nulls both dates, which makes IsTermTreasureBoxEvent return false
		// and GetTreasureBoxEventDate return DateTime.MaxValue.
		if (this.treasure_box_event.event_id < 0)
		{
			this.treasure_box_event.start_date = null;
			this.treasure_box_event.end_date = null;
		}
		else
		{
			this.treasure_box_event.start_date = j["41"]["01"].ToString();
			this.treasure_box_event.end_date = j["41"]["02"].ToString();
		}
		
		// Key "44" is optional: "00" is the world tour status and "01" the technical tour status.
		// The integers are cast directly, so values outside the declared members are stored as
		// they are.
		if( ((IDictionary)j).Contains( "44" ) ) {
			this.world_tour_reset_status = (TOUR_RESET_STATUS)( (int)j["44"]["00"] );
			this.technical_tour_reset_status = (TOUR_RESET_STATUS)( (int)j["44"]["01"] );
		}
		else {
			this.world_tour_reset_status = TOUR_RESET_STATUS.NONE;
			this.technical_tour_reset_status = TOUR_RESET_STATUS.NONE;
		}
	}
	
	/// <summary>
	/// Callers may set this locally, but the next UpdateMyPage overwrites it from "44" or with
	/// NONE.
	/// </summary>
	public TOUR_RESET_STATUS World_tour_reset_status {
		get {
			return this.world_tour_reset_status;
		}
		set {
			this.world_tour_reset_status = value;
		}
	}
	
	public TOUR_RESET_STATUS Technical_tour_reset_status {
		get {
			return this.technical_tour_reset_status;
		}
		set {
			this.technical_tour_reset_status = value;
		}
	}
	
	private TOUR_RESET_STATUS world_tour_reset_status = TOUR_RESET_STATUS.NONE;
	private TOUR_RESET_STATUS technical_tour_reset_status = TOUR_RESET_STATUS.NONE;

	/// <summary>
	/// Defaults that hold until the first UpdateMyPage reads keys "07"–"09".
	/// </summary>
	public int wt_top_emblem_id = 10030;			// ワールドトップのエンブレムID
	public int wt_top_uniform_id = 102;				// ワールドトップのユニフォームID
	public int wt_top_keyman_id = 1;				// ワールドトップの競技シーン
	
	/// <summary>
	/// ツアーをリセットします。
	/// </summary>
	/// <param name="reset_target">リセット対象</param>
	/// <param name="on_finished">On finished.</param>
	public void TourReset( int reset_target, Action<int> on_finished = null ) {
		// Runs the reset request as a coroutine and returns at once; on_finished, if given, runs
		// later with tour_reset_error.
		StartCoroutine(  _tour_reset( reset_target, on_finished ) );
	}
	
	/// <summary>
	/// Gets the reset command from NetworkManager, sends reset_target, and checks IsFinished once
	/// per frame until it reports done.
	/// </summary>
	private IEnumerator _tour_reset( int reset_target, Action< int> on_finished = null ) {
		NwCmdResetTour nc = NetworkManager.Instance.GetCmd<NwCmdResetTour>();
		
		nc.SetFirstSendTime();
		nc.ExecCmd( reset_target );
		// The callback sees tour_reset_error as it stands when the command finishes;
		// UpdateResetTour is the method here that writes it.
		while( nc.IsFinished() == false ) {
			yield return null;
		}
		
		if( on_finished != null ) {
			on_finished( this.tour_reset_error );
		}
	}
	
	/// <summary>
	/// 0 after a successful reset response, the server's code otherwise (1 and 2 per the comment in
	/// UpdateResetTour), and -1 when parsing throws. A new request does not clear it first.
	/// </summary>
	public int tour_reset_error = 0;
	
	/// <summary>
	/// ツアーリセットのネットワーク情報を更新します。
	/// </summary>
	/// <param name="j">J.</param>
	public void UpdateResetTour( JsonData j ) {
		// A payload that is not a JSON object leaves tour_reset_error and all tour arrays
		// untouched.
		if( j.IsObject == true ) {
			try {
				this.tour_reset_error = (int)j["00"];	// 1:PCLIDの不一致,認証コードの不一致,2:アイテム不足
				if( this.tour_reset_error == 0 ) {
					// The reset response carries its status list under "03", not "05" as in the
					// main response. An exception inside SetTourInfo sets the error to -1 but
					// keeps whichever arrays it had already replaced.
					this.SetTourInfo( j, "01", "02", "03" );
				}
			}
			catch( System.Exception ) {
				this.tour_reset_error = -1;
			}
		}
	}
	
	// 初回入場判定に使用するフラグ
	public bool isFirstMyPage = true;

	/// <summary>
	/// Iterates both normal tour arrays, so both must already be filled.
	/// </summary>
	public void PrintWorldTour() {
		foreach( WTArea area in this.wt_area ) {
		}
		foreach( WTStage stage in this.wt_stage ) {
		}
	}

    // ------------------------------------------------
    //! @brief  ワールドツアー・エリア取得
    // ------------------------------------------------
    public WTArea GetWtArea(int area_id)
    {
        // Matches on world_tour_id rather than area_id. When nothing matches it returns a default
        // struct with zero ids, status 0 and null strings and arrays. A match is returned as a
        // struct copy.
        WTArea area = new WTArea();
        foreach (WTArea p in wt_area) {
            if (p.world_tour_id == area_id) {
                area = p;
                break;
            }
        }
        return area;
    }

    // ------------------------------------------------
    //! @brief  ワールドツアー・ステージ取得
    // ------------------------------------------------
    public WTStage GetWtStage(int stage_id)
    {
        // Searches only the normal stage array. A miss returns a default struct whose stocks array
        // is null, and IsStageComplete iterates that array.
        WTStage stage = new WTStage();
        foreach (WTStage p in wt_stage) {
            if (p.stage_id == stage_id) {
                stage = p;
                break;
            }
        }
        return stage;
    }

    // ------------------------------------------------
    //! @brief  ハードワールドツアー・エリア取得
    // ------------------------------------------------
    public WTArea GetHwtArea(int area_id)
    {
        // Same lookup as GetWtArea over the hard areas, with the same all-default result on a
        // miss.
        WTArea area = new WTArea();
        foreach (WTArea p in hwt_area) {
            if (p.world_tour_id == area_id) {
                area = p;
                break;
            }
        }
        return area;
    }
    
    // ------------------------------------------------
    //! @brief  ハードワールドツアー・ステージ取得
    // ------------------------------------------------
    public WTStage GetHwtStage(int stage_id)
    {
        // Same lookup as GetWtStage over the hard stages; a miss has null stocks.
        WTStage stage = new WTStage();
        foreach (WTStage p in hwt_stage) {
            if (p.stage_id == stage_id) {
                stage = p;
                break;
            }
        }
        return stage;
    }
    
    // ------------------------------------------------
    //! @brief  カップ・エリア取得
    // ------------------------------------------------
    public CUPArea GetCupArea(int area_id)
    {
        // Unlike the tour lookups, a miss is marked by cup_id = -1; IsCollectionArea tests that
        // value.
        CUPArea area = new CUPArea();
        area.cup_id = -1;
        foreach (CUPArea p in cup_area) {
            if (p.cup_id == area_id) {
                area = p;
                break;
            }
        }
        return area;
    }
    
    // ------------------------------------------------
    //! @brief  カップ・ステージ取得
    // ------------------------------------------------
    public CUPStage GetCupStage(int stage_id)
    {
        // A miss is marked by stage_id = -1, which IsCupStageComplete and ClearCup_before test.
        CUPStage stage = new CUPStage();
        stage.stage_id = -1;
        foreach (CUPStage p in cup_stage) {
            if (p.stage_id == stage_id) {
                stage = p;
                break;
            }
        }
        return stage;
    }
	
	//======================================================================
	// ワールドツアー関連のメソッド
	//======================================================================

	// ------------------------------------------------
	//! @brief	演出フラグを落とす処理（マイページでもカップ関連テーブルでも使うのでこっちに持ってきました)
	// ------------------------------------------------
	public void RetireClearFlag()
	{
		// Puts every world tour and cup effect flag back to false and is_area_now_open to 0, the
		// state the _before methods start from.
		is_area_clear_effect_flag = false;
		is_area_clear_effect_flag_2 = false;
		is_stage_clear_effect_flag = false;
		is_area_complete_effect_flag = false;
		is_stage_complete_effect_flag = false;
		is_area_hwt_open_flag = false;
		is_area_now_open = 0;

		is_cup_area_clear_effect_flag = false;
		is_cup_area_clear_effect_flag_2 = false;
		is_cup_stage_clear_effect_flag = false;
		is_cup_area_complete_effect_flag = false;
		is_cup_stage_complete_effect_flag = false;
	}

	// ------------------------------------------------
	//! @brief	ワールドツアークリア演出を行うかの判定
	// ------------------------------------------------
	public void ClearWorldTour_before(int area_id, int stage_id )
	{
		// ステージクリアの演出を行うかの判定
		is_stage_clear_effect_flag = false;
		// Status 2 is the all-cleared value from the struct comments. A stage not found by
		// GetStage has status 0 and therefore raises the flag.
		if(GetStage(stage_id).status != 2)		// 全てクリア
		{
			is_stage_clear_effect_flag = true;
		}

		// エリアクリアの演出を行うかの判定
		is_area_clear_effect_flag = false;
		is_area_clear_effect_flag_2 = false;
		is_area_hwt_open_flag = false;
		// Both area clear flags start true whenever the area is not yet at status 2;
		// ClearWorldTour_after then lowers them unless the refreshed data reaches it.
		if(GetArea(area_id).status != 2)		// 全てクリア
		{
			is_area_clear_effect_flag = true;
			is_area_clear_effect_flag_2 = true;
		}

		// エリアコンプリートの演出を行うかの判定
		is_area_complete_effect_flag = false;
		// A flag is raised while a condition does not yet hold and survives ClearWorldTour_after
		// only if the condition holds then. For example, an area with an ungot stock before the
		// game and none after keeps is_area_complete_effect_flag.
		if(!IsAreaComplete(area_id))
		{
			is_area_complete_effect_flag = true;
		}

		// ステージコンプリートの演出を行うかの判定
		is_stage_complete_effect_flag = false;
		if(!IsStageComplete(stage_id))
		{
			is_stage_complete_effect_flag = true;
		}

		// Records the hard tour's open index only for normal areas; ClearWorldTour_after compares
		// it with the value after the game.
		if (!IsHardArea (area_id)) {
			is_area_now_open = GetHardAreaNowOpen();
		}

		for (int i = 0; i < hwt_area.Length; i++) {
		}
	}

	// ------------------------------------------------
	//! @brief	ワールドツアークリア演出を行うかの判定(ゲーム終了時の追加判定)
	// ------------------------------------------------
	public void ClearWorldTour_after(int area_id, int stage_id)
	{
		// ステージクリアの演出を行うかの判定
		if(GetStage(stage_id).status != 2)		// 全てクリア
		{
			// Drops the stage clear flag raised earlier if the refreshed stage is still short of
			// status 2.
			is_stage_clear_effect_flag = false;
		}

		// GetArea reads the arrays as they are when this method runs, so any refresh since _before
		// is already reflected.
		WTArea pre_area = GetArea (area_id);

		// A normal area whose play changed the first hidden hard area index raises
		// is_area_hwt_open_flag. For example, the index moving from 1 to 2 sets it.
		if (!IsHardArea (area_id) && is_area_now_open != GetHardAreaNowOpen ()) {
			is_area_hwt_open_flag = true;
		}

		// エリアクリアの演出を行うかの判定
		if((pre_area.status != 2) ||
			pre_area.show_status != LdbMyPage.ShowStatus.Show)
		{
			// The area clear effect needs status 2 and a shown area; failing either lowers both
			// flags.
			is_area_clear_effect_flag = false;
			is_area_clear_effect_flag_2 = false;
		}
		else if( IsHardArea(area_id) && !IsHardAreaNewStage() )
		{
			// For a hard area that passed the check above, only the second flag is lowered when no
			// hard area has status 1 while shown.
			is_area_clear_effect_flag_2 = false;
		}

		// エリアコンプリートの演出を行うかの判定
		if(!IsAreaComplete(area_id))
		{
			is_area_complete_effect_flag = false;
		}

		// ステージコンプリートの演出を行うかの判定
		if(!IsStageComplete(stage_id))
		{
			is_stage_complete_effect_flag = false;
		}

		for (int i = 0; i < hwt_area.Length; i++) {
		}

		// A refetch of the present list is only triggered when any of these three effects remain.
		if(is_area_complete_effect_flag || is_stage_complete_effect_flag || is_area_clear_effect_flag)
		{
			UpdatePresentList();	// プレゼントリストの再取得
		}
	}
		
	// ------------------------------------------------
	//! @brief	現在開催されているハードワールドツアーのエリアIDを返却
	// ------------------------------------------------
	public int GetHardAreaNowOpen()
	{
		// Returns the index of the first hidden hard area. It also returns 0 when none is hidden
		// or the list is empty, so 0 alone does not tell these cases apart. For example, Show,
		// Show, Hide gives 2.
		for (int i = 0; i < hwt_area.Length; i++) {
			if (hwt_area [i].show_status == LdbMyPage.ShowStatus.Hide) {
				return i;
			}
		}
		return 0;
	}
	
	// ------------------------------------------------
	//! @brief	指定したエリアのステージが全てクリアされているかの判定
	// ------------------------------------------------
	public bool IsAreaComplete(int area_id)
	{
		// Chooses the normal or hard stage list by area_id and starts from true, so an area with
		// no matching stages counts as complete.
		bool ret = true;
		
		WTStage[] wt_stages = GetStages(area_id);
		
		// Stages belong to the area by area_group_id; the first stage with an ungot stock ends the
		// search with false.
		foreach (WTStage p in wt_stages) {
			if (p.area_group_id == area_id) {
				// 獲得可能なアイテム一つでも
				bool is_complete = true;
				// A stock counts as still available when its type is not -1 and its get_flag is
				// not 1.
				foreach (LdbGame.Stock s in p.stocks) {
					if ((s.type != -1) && (s.get_flag != 1)) {
						is_complete = false;
						break;
					}
				}
				if (!is_complete) {
					ret = false;
					break;
				}
			}
		}
		return ret;
	}
	
	// ------------------------------------------------
	//! @brief	指定したステージがクリアされているかの判定
	// ------------------------------------------------
	public bool IsStageComplete(int stage_id)
	{
		// The stage must exist: on a miss GetStage returns a struct whose stocks array is null,
		// which the loop below iterates.
		bool ret = true;
		
		WTStage stage = GetStage(stage_id);
		
		// 獲得可能なアイテム一つでも
		foreach (LdbGame.Stock s in stage.stocks) {
			// Any stock with a real type that has not been got makes the stage incomplete; a stage
			// with no stocks counts as complete.
			if ((s.type != -1) && (s.get_flag != 1))
			{
				ret = false;
				break;
			}
		}

		return ret;
	}
	
	//======================================================================
	// カップ関連のメソッド
	//======================================================================

	// ------------------------------------------------
	//! @brief	カップクリア演出を行うかの判定
	// ------------------------------------------------
	public void ClearCup_before(int area_id, int stage_id )
	{
		// The cup stage clear effect is decided by looking at the stage after the cleared one as
		// well as the cleared one itself.
		is_cup_stage_clear_effect_flag = false;
		CUPStage clear_stage = GetCupStage(stage_id);

		// 次のステップを取得
		int next_stage_id = -1;
		// The next id is built from decimal text. The area id's digits are cut from the front of
		// the stage id, the rest is parsed and incremented, and the area id is put back in front.
		string str_area_id = area_id.ToString ();
		string str_stage_id = stage_id.ToString ();
		// Needs a stage id with at least as many digits as the area id and a remainder that parses
		// as an integer. For example, area 12 and stage 125 leave "5", giving next stage 126.
		string cut_str_stage_id = str_stage_id.Substring (str_area_id.Length);
		next_stage_id = int.Parse (str_area_id + (int.Parse (cut_str_stage_id) + 1).ToString ());

		CUPStage next_stage = GetCupStage(next_stage_id);

		// Raised only when the cleared stage is not already at status 2 and the next stage exists
		// (stage_id not -1) with status 3.
		if(clear_stage.status != 2 &&		// クリアステージが既に全てクリア状態でないかどうか
			next_stage.stage_id != -1 && next_stage.status == 3)		// 次Stageのデータがあるかつ未進行状態かどうか
		{
			is_cup_stage_clear_effect_flag = true;
		}

		is_cup_area_clear_effect_flag = false;
		is_cup_area_clear_effect_flag_2 = false;
		// Area flags follow the same raise-now, lower-later rule as the world tour: raised while
		// the cup area is not at status 2.
		if(GetCupArea(area_id).status != 2)		// 全てクリア
		{
			is_cup_area_clear_effect_flag = true;
			is_cup_area_clear_effect_flag_2 = true;
		}

		is_cup_area_complete_effect_flag = false;
		// As with the world tour, the completion flags are raised while completion does not yet
		// hold and survive ClearCup_after only if it holds then.
		if(!IsCupAreaComplete(area_id))
		{
			is_cup_area_complete_effect_flag = true;
		}

		is_cup_stage_complete_effect_flag = false;
		if(!IsCupStageComplete(stage_id))
		{
			is_cup_stage_complete_effect_flag = true;
		}
	}

	// ------------------------------------------------
	//! @brief	カップクリア演出を行うかの判定(ゲーム終了時の追加判定)
	// ------------------------------------------------
	public void ClearCup_after(int area_id, int stage_id)
	{
		// ステージクリアの演出を行うかの判定
		if(GetCupStage(stage_id).status != 2)		// 全てクリア
		{
			// Lowers each cup flag whose condition still fails in the refreshed data; the three
			// that remain decide the present list refetch below.
			is_cup_stage_clear_effect_flag = false;
		}

		// エリアクリアの演出を行うかの判定
		if(GetCupArea(area_id).status != 2)		// 全てクリア
		{
			is_cup_area_clear_effect_flag = false;
			is_cup_area_clear_effect_flag_2 = false;
		}

		// エリアコンプリートの演出を行うかの判定
		if(!IsCupAreaComplete(area_id))
		{
			is_cup_area_complete_effect_flag = false;
		}

		// ステージコンプリートの演出を行うかの判定
		if(!IsCupStageComplete(stage_id))
		{
			is_cup_stage_complete_effect_flag = false;
		}

		if(is_cup_area_complete_effect_flag ||
			is_cup_stage_complete_effect_flag ||
			is_cup_area_clear_effect_flag)
		{
			UpdatePresentList();	// プレゼントリストの再取得
		}
	}
	

	// ------------------------------------------------
	//! @brief	指定したカップエリアのステージが全てクリアされているかの判定
	// ------------------------------------------------
	public bool IsCupAreaComplete(int area_id)
	{
		// Starts from true, so a cup with no stages counts as complete. Stages are selected by
		// area_group_id, and any ungot stock with a real type ends the search with false.
		bool ret = true;
		
		foreach (CUPStage p in cup_stage) {
			if (p.area_group_id == area_id) {

				bool is_stage_complete = true;
				foreach(LdbGame.Stock s in p.stocks)
				{
					if((s.type != -1) && (s.get_flag != 1))
					{
						// 報酬があるのに受け取ってない場合
						is_stage_complete = false;
						break;
					}
				}

				if(!is_stage_complete)
				{
					ret = false;
					break;
				}
			}
		}
		return ret;
	}
	
	// ------------------------------------------------
	//! @brief	指定したカップステージがクリアされているかの判定
	// ------------------------------------------------
	public bool IsCupStageComplete(int stage_id)
	{
		bool ret = true;
		
		// Unlike IsStageComplete, a missing stage is handled: GetCupStage's -1 id makes this
		// return false before stocks are touched.
		CUPStage stage = GetCupStage(stage_id);
		if( stage.stage_id < 0 ){
			return false;
		}

		// 獲得可能なアイテム一つでも
		foreach (LdbGame.Stock s in stage.stocks) {
			if ((s.type != -1) && (s.get_flag != 1))
			{
				ret = false;
				break;
			}
		}

		return ret;
	}

	// ------------------------------------------------
	//! @brief	プレゼントリストの再取得（エリア完了用）
	// ------------------------------------------------
	private void UpdatePresentList()
	{
		// Starts the present list request on LdbPresent and does not wait for it.
		LdbPresent table = LDBManager.Instance.GetTable<LdbPresent>();
		table.GetNetworkPresentList();
	}

    /// <summary>
    /// True while _check_network_timer runs, from its start until just before its final frame
    /// yield.
    /// </summary>
    public bool IsNetworkChecking
    {
        get {
            return this.is_network_checking;
        }
    }
    private bool is_network_checking;

    /// <summary>
    /// Seconds added from Time.deltaTime since the last refresh; it goes back to 0 whenever a
    /// refresh starts.
    /// </summary>
    float nettimer = 0f;
    const float NETTIMER_SEC = 30f;

    /// <summary>
    /// Once the total passes 30 seconds, or when is_force is true, a refresh coroutine starts. At
    /// 60 frames per second that is about every 1800 calls.
    /// </summary>
    public void CheckNetworkTimer(bool is_force = false) {
        nettimer += Time.deltaTime;
        if( NETTIMER_SEC < nettimer || is_force ) {
            this.StartCoroutine( this._check_network_timer() );
            nettimer = 0f;
        }
    }
    
    /// <summary>
    /// ネットワークに関するタイマーを処理し、各情報を最新に保つ為にデータ取得を行います。
    /// </summary>
    /// <returns>The network timer.</returns>
    private IEnumerator _check_network_timer() {
        // Commands run one after another, each only when its IsPastMinutes check passes (5, 5, 10,
        // 30, 45, 20, 10 and 10 minutes), and each is waited on frame by frame before the next.
        this.is_network_checking = true;
        NetworkManager nm = NetworkManager.Instance;

        // プレゼントのチェック
        is_banner_changed = false;
        // Cleared just before, so the banner check at the end only reacts to a change raised
        // during this coroutine.
        NwCmdMyPage nc_mp = nm.GetCmd<NwCmdMyPage>();
        if( nc_mp.IsPastMinutes( 5 ) ) {
            nc_mp.ExecCmd( false );
            while( nc_mp.IsFinished() == false ) {
                yield return null;
            }
        }

        // マイページで使用するイベント情報取得
        LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();

        // アプリケーションスタートのチェック
        NwCmdApplStart nc_as = nm.GetCmd<NwCmdApplStart>();
        if( nc_as.IsPastMinutes( 5 ) ) {
            // The finished state of the representative event is read before and after the app
            // start command. The reward is fetched only when it was true before and false after.
            bool is_closed_represent = le.IsEventFinished( LdbEvent.Event_Type.Daihyo );
            nc_as.ExecCmd();
            while( nc_as.IsFinished() == false ) {
                yield return null;
            }

            if( is_closed_represent == true && le.IsEventFinished( LdbEvent.Event_Type.Daihyo ) == false ) {
                // 代表戦が終わっていたら報酬情報を取得する
                bool _is_finish = false;

                LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
                // Waits on the callback's local flag, since GetRepresentReward reports completion
                // only through the lambda.
                lr.GetRepresentReward( ()=>{ _is_finish = true; } );

                while( _is_finish == false ) {
                    yield return null;
                }
            }
        }

        // SGアイテムショップ情報のチェック
        NwCmdItemShop nc_is = nm.GetCmd<NwCmdItemShop>();
        // The item shop command uses a 10-minute threshold, shorter than the sell info (30) and
        // awake info (45) ones.
        if( nc_is.IsPastMinutes( 10 ) ) {
            nc_is.ExecCmd();
            while( nc_is.IsFinished() == false ) {
                yield return null;
            }
        }

        // アイテム売却情報のチェック
        NwCmdItemSellInfo nc_isi = nm.GetCmd<NwCmdItemSellInfo>();
        if( nc_isi.IsPastMinutes( 30 ) ) {
            NwCmdItemSellInfo nc = NetworkManager.Instance.GetCmd<NwCmdItemSellInfo>();
            nc.ExecCmd();
            while( nc.IsFinished() == false ) {
                yield return null;
            }
        }
        
        // 覚醒情報のチェック
        NwCmdAwakeInfo nc_awi = nm.GetCmd<NwCmdAwakeInfo>();
        if( nc_awi.IsPastMinutes( 45 ) ) {
            NwCmdAwakeInfo ncai = NetworkManager.Instance.GetCmd<NwCmdAwakeInfo>();
            ncai.ExecCmd();
            while( ncai.IsFinished() == false ) {
                yield return null;
            }
        }
        
        // マスターデータ更新のチェック
        NwCmdMasterData nc_mst = nm.GetCmd<NwCmdMasterData>();
        if( nc_mst.IsPastMinutes( 20 ) ) {
        	nc_mst.ExecCmd();
            while( nc_mst.IsFinished() == false ) {
                yield return null;
            }
        }
        
        // プレミアム会員のプレミアムログインボーナス情報
        NwCmdPremiummemberLoginbonusInfo nc_lpi = NetworkManager.Instance.GetCmd<NwCmdPremiummemberLoginbonusInfo>();
		if( nc_lpi.IsPastMinutes( 10 ) ) {
			LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
			// The premium info request is made only when no completion callback is already set,
			// and the coroutine then waits for its own callback to fire.
			if( ll.onGetPremiumMemberShipInfoFinish == null ) {
				bool is_premium_logbo_finished = false;
            	ll.onGetPremiumMemberShipInfoFinish = ()=>{is_premium_logbo_finished = true;};
            		ll.GetPremiumMemberShipInfo();
				
				while( is_premium_logbo_finished == false ) {
					yield return null;
				}
			}
		}
        
        // プレイヤー成長情報
        NwCmdPlayerGrowth nc_pg = nm.GetCmd<NwCmdPlayerGrowth>();
		if( nc_pg.IsPastMinutes( 10 ) ) {
        	nc_pg.ExecCmd();
            while( nc_pg.IsFinished() == false ) {
                yield return null;
            }
		}

        //! 代表戦中であるかを判定
        var event_info = le.SearchEvent(LdbEvent.Event_Type.Daihyo);
        if(event_info.type == LdbEvent.Event_Type.Daihyo)
        {
            NwCmdTodayRepresentGameInfo nc_rep = nm.GetCmd<NwCmdTodayRepresentGameInfo>();
            LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
            // Today's representative info is fetched only with a joined event id other than -1, a
            // user phase of -1, IsRoundTime true and 10 minutes past.
            if (lr.JoinedEventId != -1 && lr.represent_datas[lr.JoinedEventId].user_phase_id == -1 && lr.IsRoundTime(lr.JoinedEventId) == true && nc_rep.IsPastMinutes(10))
			{
				nc_rep.ExecCmd(lr.JoinedEventId);
				while( nc_rep.IsFinished() == false ) {
					yield return null;
				}
			}
		}
		// The flag is lowered before the final one-frame yield, so IsNetworkChecking is false
		// during the banner check below.
		this.is_network_checking = false;
		yield return null;

        // A banner change raised while the coroutine ran reloads the "ui_mypage" sequence once and
        // clears the flag.
        if (is_banner_changed) {
            is_banner_changed = false;
            SequenceManager.Instance.ChangeSequence( "ui_mypage", true, true );
        }
    }

    /// <summary>
    /// コレクションイベント判定
    /// </summary>
    public bool IsCollectionArea( int _area_id ) {

        // A cup counts as a collection area when it exists (cup_id not -1) and its drop rate is
        // not -1.
        bool ret = false;
        LdbMyPage.CUPArea cup_area = GetCupArea( _area_id );
        if( cup_area.cup_id != -1 && cup_area.event_item_drop_rate != -1 ) {
            ret = true;
        }

        return ret;
    }


    /// <summary>
    /// 収集イベントを行っているエリアIDを返す()
    /// </summary>
    public int GetCollectionAreaId()
    {
        // Returns the first cup area, in array order, whose drop rate is not -1, or -1 when there
        // is none.
        int ret = -1;

        // 収集イベントを行っている場合はそのエリアIDを返す
        foreach (CUPArea area in cup_area)
        {
            if(area.event_item_drop_rate != -1)
            {
                ret = area.cup_id;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// 収集イベントのステージ数を返す（選手数）
    /// </summary>
    public int GetCollectionStageNum()
    {
        // Counts the cup stages whose group is the collection area; 0 when there is no collection
        // area.
        int ret = 0;
        int cup_area_id = GetCollectionAreaId();
        if (cup_area_id != -1)
        {
            foreach (CUPStage stage in cup_stage)
            {
                if(stage.area_group_id == cup_area_id)
                {
                    ret++;
                }
            }
        }
        
        return ret;
    }

    /// <summary>
    /// イベント対象になっているステージのIDを取得
    /// </summary>
    /// <returns>The collection stage id.</returns>
    /// <param name="grade">Grade.</param>
    public int GetCollectionStageId(int _grade)
    {
        // _grade is a zero-based position among the collection area's stages in cup_stage order.
        // Grade 0 gives the first such stage's id, and a grade past the end gives -1.
        int count = 0;
        int ret = -1;
        int cup_area_id = GetCollectionAreaId();
        if (cup_area_id != -1)
        {
            foreach (CUPStage stage in cup_stage)
            {
                if (stage.area_group_id == cup_area_id)
                {
                    if (count == _grade)
                    {
                        ret = stage.stage_id;
                        break;
                    }
                    count++;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// 指定Gradeのステージのロック状況を取得
    /// </summary>
    /// <returns><c>true</c>, if locked collection stage was ised, <c>false</c> otherwise.</returns>
    /// <param name="grade">Grade.</param>
    public bool IsLockedCollectionStage(int _grade)
    {
        // Uses the same zero-based position as GetCollectionStageId. A grade past the end, or no
        // collection area, returns false.
        int count = 0;
        bool ret = false;
        int cup_area_id = GetCollectionAreaId();
        if (cup_area_id != -1)
        {
            foreach (CUPStage stage in cup_stage)
            {
                if (stage.area_group_id == cup_area_id)
                {
                    if (count == _grade)
                    {
                        // Locked means status 3, the not-started value from the struct comments.
                        ret = (stage.status == 3);		// 未進行
                        break;
                    }
                    count++;
                }
            }
        }
        return ret;
    }

	// ワールドツアーボタンの演出表示フラグ
    public bool IsWorldtourButtonEffect()
    {
        // Each button check below passes its own pair of period strings to IsShowButtonEffect.
        return IsShowButtonEffect( wt_button_effect_start_time, wt_button_effect_end_time );
    }
	
	// カップボタンの演出表示フラグ
	public bool IsCupButtonEffect()
	{
		return IsShowButtonEffect( cup_button_effect_start_time, cup_button_effect_end_time );
	}

	// リーグボタンの演出表示フラグ
	public bool IsLeagueButtonEffect()
	{
		return IsShowButtonEffect( league_button_effect_start_time, league_button_effect_end_time );
	}

	// 代表戦ボタンの演出表示フラグ
	public bool IsRepresentButtonEffect()
	{
		return IsShowButtonEffect( represent_button_effect_start_time, represent_button_effect_end_time );
	}

	// アリーナボタンの演出表示フラグ
	public bool IsArenaButtonEffect()
	{
		return IsShowButtonEffect( arena_button_effect_start_time, arena_button_effect_end_time );
	}

	// ボタン演出表示判定
	private bool IsShowButtonEffect( string start_time, string end_time )
	{
		// A null or empty bound means no effect.
		if ( string.IsNullOrEmpty( start_time ) || string.IsNullOrEmpty( end_time ) )
		{
			return false;
		}

		// Both strings are parsed with DateTime.Parse and compared with the server time from
		// LdbUser; both ends are inclusive. For example, a now equal to end_time still returns
		// true.
		DateTime st = DateTime.Parse(start_time);
		DateTime et = DateTime.Parse(end_time);
		DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
		return ( (st <= now) && (now <= et) );

	}
	//======================================================
	// ハードエリア判定関数
	//======================================================
	public bool IsHardArea(int area_id)
	{
		// The boundary is inclusive: HARD_START itself is hard.
		if(area_id >= HARD_START)
			{return true;}
		else
			{return false;}
	}

	public bool IsHardAreaNewStage()
	{
		// True as soon as any hard area has status 1 while shown; an empty hard list gives false.
		for (int i = 0; i < hwt_area.Length; i++) {
			if (hwt_area [i].status == 1 && 		// クリア
				hwt_area [i].show_status == LdbMyPage.ShowStatus.Show) {
				return true;
			}
		}
		return false;
	}

	//======================================================
	// 当該エリア情報を返却
	//======================================================
	public WTArea GetArea(int area_id)
	{
		// Routes by id, and each branch matches by world_tour_id as GetWtArea and GetHwtArea do.
		if(area_id < HARD_START)
		{
			return GetWtArea(area_id);
		}
		else
		{
			return GetHwtArea(area_id);
		}
	}

	//======================================================
	// 当該ステージ情報を返却
	//======================================================
	public WTStage GetStage(int stage_id)
	{
		// Routes stage ids by the same bound, so a hard stage must have an id of HARD_START or
		// more to be found.
		if(stage_id < HARD_START)
		{
			return GetWtStage(stage_id);
		}
		else
		{
			return GetHwtStage(stage_id);
		}
	}
	
	//======================================================
	// 当該エリアのステージリストを返却
	//======================================================
	public WTStage[] GetStages(int area_id)
	{
		// Returns the whole normal or hard list, not only the given area's stages; IsAreaComplete
		// filters by area_group_id itself.
		if(area_id < HARD_START)
		{
			return wt_stage;
		}
		else
		{
			return hwt_stage;
		}
	}

    /// <summary>
    //! @brief  ターゲットエリアの表示判定を返す
    /// </summary>
    public bool IsShowArea(int areaGroupId)
    {
        // Searches only hard areas. The first one with a matching world_tour_id decides the
        // result, and no match gives false.
        for (var i = 0; i < Hwt_area.Length; i++) {
            if( areaGroupId == Hwt_area[i].world_tour_id ) {
                if( Hwt_area[i].show_status == LdbMyPage.ShowStatus.Show ) {
                    return true;
                }
                return false;
            }
        }
        return false;
    }


	//======================================================
	// トレジャーボックスイベント判定
	//======================================================
	public struct TreasureBoxEvent
	{
		/// <summary>
		/// An event_id below 0 means no event; UpdateMyPage then stores null dates.
		/// </summary>
		public int event_id;				// イベントID
		public string start_date;			// 開始日時
		public string end_date;				// 終了日時
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_event_id">Event identifier.</param>
		/// <param name="_start_date">Start date.</param>
		/// <param name="_end_date">End date.</param>
		public TreasureBoxEvent( int _event_id, string _start_date, string _end_date )
		{
			// The field starts as (-1, null, null), so both treasure box checks report no event
			// until UpdateMyPage reads "41".
			this.event_id = _event_id;
			this.start_date = _start_date;
			this.end_date = _end_date;
		}
	}
	
	/// <summary>
	/// トレジャーボックスイベント判定
	/// </summary>
	/// <returns><c>true</c> if this instance is term treasure box event; otherwise, <c>false</c>.</returns>
	public bool IsTermTreasureBoxEvent()
	{
		// A negative id or an empty date means no event. Otherwise the stored dates are parsed and
		// compared with the server time, with both ends inclusive.
		if (this.treasure_box_event.event_id < 0 ||
		    string.IsNullOrEmpty(this.treasure_box_event.start_date) ||
		    string.IsNullOrEmpty(this.treasure_box_event.end_date))
		{
			return false;
		}
		
		DateTime st = DateTime.Parse(this.treasure_box_event.start_date);
		DateTime et = DateTime.Parse(this.treasure_box_event.end_date);
		DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
		return ( (st <= now) && (now <= et) );
	}

	/// <summary>
	/// トレジャーボックスイベント開始 or 終了時間を取得する
	/// </summary>
	/// <returns><c>true</c> if this instance is term treasure box event; otherwise, <c>false</c>.</returns>
	public DateTime GetTreasureBoxEventDate( bool _get_start_date )
	{
		// The same no-event test as IsTermTreasureBoxEvent; when it applies the result is
		// DateTime.MaxValue, not a parsed date.
		if (this.treasure_box_event.event_id < 0 ||
		    string.IsNullOrEmpty(this.treasure_box_event.start_date) ||
		    string.IsNullOrEmpty(this.treasure_box_event.end_date))
		{
			// DateTime.MaxValue sorts after every real date, so a caller comparing against it
			// never sees the event as started or ended.
			return DateTime.MaxValue;
		}

		return _get_start_date ? DateTime.Parse(this.treasure_box_event.start_date): DateTime.Parse(this.treasure_box_event.end_date);
	}

	// トレジャーボックスイベント情報
	public TreasureBoxEvent treasure_box_event = new LdbMyPage.TreasureBoxEvent( -1, null, null );

	//メニュー背景バナー情報
	public int menu_bg_banner_wt;				//ワールドツアーメニュー背景バナーID
	/// <summary>
	/// All five ids are refreshed together from j["14"] in UpdateMyPage.
	/// </summary>
	public int menu_bg_banner_cup;				//カップメニュー背景バナーID
	public int menu_bg_banner_league;			//リーグメニュー背景バナーID
	public int menu_cup_reward_banner;			//カップ報酬メニュー背景バナーID
	public int menu_league_banner;				//リーグメニューバナーID

	//メッセージ
	public string wt_message;
	public string cup_message;
	public string league_message;
	public string cup_lock_message;
	public string league_lock_message;
	public string represent_lock_message;

	//ボタンエフェクト表示期間
	public string wt_button_effect_start_time;
	/// <summary>
	/// Each start/end pair is parsed only when IsShowButtonEffect runs, not when it is stored.
	/// </summary>
	public string wt_button_effect_end_time;
	public string cup_button_effect_start_time;
	public string cup_button_effect_end_time;
	public string league_button_effect_start_time;
	public string league_button_effect_end_time;
	public string represent_button_effect_start_time;
	public string represent_button_effect_end_time;
	/// <summary>
	/// UpdateMyPage does not assign the arena pair.
	/// </summary>
	public string arena_button_effect_start_time;
	public string arena_button_effect_end_time;
	
	/// <summary>
	/// Null until the first UpdateMyPage; afterwards one string per "36" entry in key order.
	/// </summary>
	public string[] announce_message;		// お知らせのリスト
	
	/// <summary>
	/// Set on each UpdateMyPage, to an empty string when "40" is null.
	/// </summary>
	public string warning_message;			// 警告

    //SGショップの更新フラグ
	public const string ITEMSHOPUPDATE = "item_shop_master_update_flag";

	//メダルショップの更新フラグ
	public const string MEDALSHOPUPDATE = "medal_shop_master_update_flag";
	
	//GB引き換えショップの更新フラグ
	public const string GBBUYSHOPUPDATE = "gb_buy_master_update_flag";
}
