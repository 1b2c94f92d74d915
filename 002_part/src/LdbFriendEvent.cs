/*
 * Holds the client-side state of friend events and runs its server requests. Each public request
 * method starts a coroutine that gets a network command, runs it, polls it every frame until it
 * finishes, and then calls the optional callback, often passing an error field. The matching
 * Response method parses a LitJson reply into that state. Nested and list entries are read with
 * two-digit keys such as "00" or "07". Call GetInfo before relying on `info` or `event_filter`,
 * and call GetEntriedEventInfo before GetMatchInfo: the match response returns early without
 * `entried_event`, and it also reads that event's rule weather.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class LdbFriendEvent : LDBTableBase {
	/// <summary>
	/// Set by ResponseApplStart, ResponseFriendEventGetStatus and ResponseFriendEventGetInfo; every
	/// one of these sets it to false when its parse throws.
	/// </summary>
	private bool is_open = false;
	//イベント可能なナレッジレベル
	private int entryable_level = int.MaxValue;
	//履歴の保存件数
	private int history_max_count;

	/// <summary>
	/// Comes from GetStatus, GetInfo (key "09") or GetEventInfo (key "11"); a value of 0 makes the
	/// status response drop `entried_event`, and a successful Exit resets it to 0.
	/// </summary>
	private int event_status;
	private int user_status;
	/// <summary>
	/// Starts at 0, which equals FINISH_FLAG.NONE; apart from the public setter, only a non-zero
	/// status value changes it, so a received flag stays set until a caller clears it.
	/// </summary>
	private int entry_finished_flag;

	// EventStatus の値 (0 は開催なし)
	public static class Event_Status {
		public const int WAIT_MATCHING = 1;		// エントリー受付中 (組み合わせ待ち)
	}

	// EntryFinishedFlag の値 (サーバーから 0 以外が来たときだけ更新)
	public static class FINISH_FLAG {
		public const int NONE = 0;
		public const int ENTRY_FINISH = 1;		// エントリー期間終了
		public const int NO_PARTICIPANTS = 2;	// 参加ユーザーが0人
	}

	/// <summary>
	/// Event-wide settings from ResponseFriendEventGetInfo; the settable id arrays are the allowed
	/// values that EVENT_FILTER.Validate checks a stored filter against.
	/// </summary>
	public class INFO {
		public int entried_event_id;	// 参加中イベントID
		public int top_banner_id;
		public int entry_banner_id;

		public int organizer_entry_need_tp;
		public int participant_entry_need_tp;
		public int match_need_tp;

		// 説明文
		public int event_desc_banner_id;
		public string event_desc_text;

		// 設定可能なルール
		public int[] settable_rule_weather_ids;
		public int[] settable_rule_nationality_ids;
		public int[] settable_rule_club_ids;
		public int[] settable_rule_cost_ids;
		public int settable_rule_user_count_min;
		public int settable_rule_user_count_max;
	}
	/// <summary>
	/// Replaced with a new object on each successful GetInfo response and set to null when the
	/// event is closed or the reply fails to parse.
	/// </summary>
	public INFO info;

	// 好みのルール
	public class RULE {
		public string rule_event_name;
		public int rule_weather_id;
		public int rule_target;
		public int rule_user_max;
		public string rule_key_number;
		public int rule_type;
		public int rule_param1;
		public int rule_param2;
		public int rule_param3;

		/// <summary>
		/// Rule type codes shared by RULE.rule_type and EVENT_FILTER.rule_type; the numbers are
		/// sent to and read from the server, so they are not contiguous (CLUB is 9).
		/// </summary>
		public enum TYPE
		{
			NONE = 0,
			NATIONALITY = 1,
			RARE = 2,
			ATTRIBUTE = 3,
			COST = 4,
			CLUB = 9,
		}

		/// <summary>
		/// Every id and parameter starts at -1 so that "not set" differs from a real 0 value; the
		/// strings start empty rather than null.
		/// </summary>
		public RULE()
		{
			rule_event_name = string.Empty;
			rule_weather_id = -1;
			rule_target = 0;
			rule_user_max = 0;
			rule_key_number = string.Empty;
			rule_type = -1;	// internalで規定値が点灯しているのが0なので、はじく値を-1にしておく
			rule_param1 = -1;
			rule_param2 = -1;
			rule_param3 = -1;
		}

		/// <summary>
		/// Converts the rule into a deck regulation: one rule group per parameter that is zero or
		/// more, each group holding a single rule of this rule's type. Nationality and club rules
		/// also register their parameters in the regulation's lookup tables. Returns null only for
		/// TYPE.NONE; any other type, including the default -1, produces a regulation.
		/// </summary>
		public LdbRegulation ToRegulation()
		{
			if (this.rule_type == (int) TYPE.NONE)
			{
				return null;
			}

			LdbRegulation regulation = new LdbRegulation();
			// Counts the used parameters to size the regulation; for example, params 3, -1 and 5
			// give 2 groups, with group 0 holding param 3 and group 1 holding param 5.
			int result = ((0 <= this.rule_param1) ? 1 : 0) + ((0 <= this.rule_param2) ? 1 : 0) + ((0 <= this.rule_param3) ? 1 : 0);
			regulation.CreateRules(result);
			// indexA advances only for used parameters, so the groups stay packed with no empty
			// slot where a parameter is -1.
			int indexA = 0;
			if (0 <= this.rule_param1)
			{
				regulation.CreateRuleIndex(indexA, 1);
				LdbRegulation.Rule rule5;
				rule5.type = this.rule_type;
				rule5.param = this.rule_param1;
				rule5.clubName = string.Empty;
				rule5.param2 = -1;
				regulation.SetRule(indexA, 0, rule5);
				indexA++;
			}
			if (0 <= this.rule_param2)
			{
				regulation.CreateRuleIndex(indexA, 1);
				LdbRegulation.Rule rule6;
				rule6.type = this.rule_type;
				rule6.param = this.rule_param2;
				rule6.clubName = string.Empty;
				rule6.param2 = -1;
				regulation.SetRule(indexA, 0, rule6);
				indexA++;
			}
			if (0 <= this.rule_param3)
			{
				regulation.CreateRuleIndex(indexA, 1);
				LdbRegulation.Rule rule2 = new LdbRegulation.Rule();
				rule2.type = this.rule_type;
				rule2.param = this.rule_param3;
				rule2.clubName = string.Empty;
				rule2.param2 = -1;
				regulation.SetRule(indexA, 0, rule2);
				indexA++;
			}
			// The table registration below needs a parameter strictly above 0, while a group is
			// created for 0 as well, so a parameter of 0 yields a rule group but no nation-table
			// entry.
			if (this.rule_type == (int) TYPE.NATIONALITY)
			{
				// The parameter serves both as the table key and as the single member of its
				// nation list.
				if (0 < this.rule_param1)
				{
					int num3 = this.rule_param1;
					string empty = string.Empty;
					List<int> list = new List<int>();
					list.Add(this.rule_param1);
					regulation.AddNationToTable(num3, empty, list.ToArray());
				}
				if (0 < this.rule_param2)
				{
					int num4 = this.rule_param2;
					string str2 = string.Empty;
					List<int> list2 = new List<int>();
					list2.Add(this.rule_param2);
					regulation.AddNationToTable(num4, str2, list2.ToArray());
				}
				if (0 < this.rule_param3)
				{
					int num5 = this.rule_param3;
					string str3 = string.Empty;
					List<int> list3 = new List<int>();
					list3.Add(this.rule_param3);
					regulation.AddNationToTable(num5, str3, list3.ToArray());
				}
			}
			// For club rules, the parameter indexes SkillData.clubTable to get the club name
			// stored in the table; a parameter outside that table's range throws here.
			if (this.rule_type == (int) TYPE.CLUB)
			{
				if (0 < this.rule_param1)
				{
					int num6 = this.rule_param1;
					string str4 = string.Empty;
					List<string> list4 = new List<string>();
					list4.Add(SkillData.clubTable[this.rule_param1]);
					regulation.AddClubToTable(num6, str4, list4.ToArray());
				}
				if (0 < this.rule_param2)
				{
					int num7 = this.rule_param2;
					string str5 = string.Empty;
					List<string> list5 = new List<string>();
					list5.Add(SkillData.clubTable[this.rule_param2]);
					regulation.AddClubToTable(num7, str5, list5.ToArray());
				}
				if (0 < this.rule_param3)
				{
					int num8 = this.rule_param3;
					string str6 = string.Empty;
					List<string> list6 = new List<string>();
					list6.Add(SkillData.clubTable[this.rule_param3]);
					regulation.AddClubToTable(num8, str6, list6.ToArray());
				}
			}
			return regulation;
		}

		/// <summary>
		/// Copies every field from src; the two string fields share references, which is harmless
		/// because strings are immutable.
		/// </summary>
		public void Set(RULE src)
		{
			rule_event_name = src.rule_event_name;
			rule_weather_id = src.rule_weather_id;
			rule_target = src.rule_target;
			rule_user_max = src.rule_user_max;
			rule_key_number = src.rule_key_number;
			rule_type = src.rule_type;
			rule_param1 = src.rule_param1;
			rule_param2 = src.rule_param2;
			rule_param3 = src.rule_param3;
		}
	}
	/// <summary>
	/// Filled by ResponseLoadFavoriteRule when the server reports error code 0; it keeps its
	/// previous value on a failed load.
	/// </summary>
	public RULE favorite_rule;
	public RULE regist_rule;

	/// <summary>
	/// Summary of an event open for entry, as listed by GetEventList; unlike EVENT_INFO it carries
	/// just the organizer and no cleared-match count.
	/// </summary>
	public class ENTRIABLE_EVENT_INFO {
		public int event_id;		// 募集中イベントID
		public string event_name;	// イベント名
		public DateTime entry_end_date;	// 参加申請期限日時
		public DateTime match_end_date;	// 試合完了期限日時

		public int entried_user_count;	// 参加登録人数
		public int temp_user_count;		// 参加申請人数
		public DateTime temp_end_date;	// 申請状態の人の申請期限

		public int max_match_count;		// 最大対戦カード数

		// ルール
		public RULE rule;

		// 主催者（編成済み）
		public bool is_organizer_friend;// 主催者は編成済みか
		public MEMBER organizer;
	}
	/// <summary>
	/// Rebuilt from scratch by each ResponseGetEventList call; after a parse error it holds only
	/// the entries read before the failure.
	/// </summary>
	public List<ENTRIABLE_EVENT_INFO> entriable_events;

	/// <summary>
	/// Full details of the event the user has entered, filled by ResponseGetEventInfo, including
	/// every member with a role.
	/// </summary>
	public class EVENT_INFO {
		public int event_id;		// 募集中イベントID
		public string event_name;	// イベント名
		public DateTime entry_end_date;	// 参加申請期限日時
		public DateTime match_end_date;	// 試合完了期限日時

		public int entried_user_count;	// 参加登録人数
		public int temp_user_count;		// 参加申請人数
		public DateTime temp_end_date;	// 申請状態の人の申請期限

		public int cleared_match_count;	// 消化済みの対戦カード数
		public int max_match_count;		// 最大対戦カード数

		// ルール
		public RULE rule;

		// 主催者（編成済み）
		public bool is_organizer_friend;// 主催者は編成済みか
		public List<MEMBER> members;

		/// <summary>
		/// Linear search over members that returns the first member with the given user id, or null
		/// when the list is missing or has no match.
		/// </summary>
		public MEMBER SerchMember(int user_id){
			MEMBER ret = null;
			if(members != null){
				int index = members.FindIndex(delegate(MEMBER m) {
					return m.user_id == user_id;
				});
				if(0 <= index){
					ret = members[index];
				}
			}
			return ret;
		}

		/// <summary>
		/// False both when the user is not a member and when the user is a member with the
		/// participant role.
		/// </summary>
		public bool IsOrganizer(int user_id) {
			bool ret = false;
			MEMBER member = SerchMember(user_id);
			if(member != null) {
				ret = member.role == MEMBER.ROLE.ORGANIZER;
			}
			return ret;
		}

		// エントリー申請期間が終了しているか判定.
		// 条件：エントリー申請期間は超えているが、仮参加応募中のプレイヤーがいるため、抽選期間中の状態
		public bool IsEntryTermOver() {
			// Uses LdbUser's current time. Example: with the entry end at 12:00, now at 12:30, two
			// temporary applicants and their deadline at 13:00, the result is false; it becomes
			// true once the deadline passes or the temporary count reaches 0.
			DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
			// エントリー申請期間が終了した状態
			if(entry_end_date <= now) {
				// 仮参加者がいない状態になれば、抽選終了
				if(temp_user_count == 0) {
					return true;
				}
				// 仮参加結果期限が過ぎていれば、抽選終了
				if(temp_end_date < now) {
					return true;
				}
			}
			return false;
		}

		// 対戦カードがなくなったかどうか.
		public bool IsMatchTermOver() {
			// True from the match end time onward, inclusive.
			DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
			return match_end_date <= now;
		}
	}
	/// <summary>
	/// Set to a new empty EVENT_INFO when GetEntriedEventInfo starts, then filled by the response;
	/// cleared when the status reports event 0 or Exit succeeds.
	/// </summary>
	public EVENT_INFO entried_event;

	/// <summary>
	/// Member of an entered event or an event organizer; role is cast straight from the server
	/// integer, so values other than the two named roles can occur.
	/// </summary>
	public class MEMBER {
		public int user_id;		// 参加ユーザID
		public ROLE role;		// 役職

		public string club_name;	// 所属先名
		public int club_level;		// 所属先レベル
		public int emblem;			// チームエンブレム

		public long keyman_mng_id;	// キープレイヤーの管理番号
		public int keyman_mst_id;   // キープレイヤーのID
		public int total_offense;		// 総合攻撃力
		public int total_defence;		// 総合防御力
		public int star_count;		// スターレアリティ所持数

		public enum ROLE
		{
			ORGANIZER = 0,		// 主催者
			PARTICIPANT = 1,	// 参加者
		}
	}

	// 対戦情報
	public class MATCH_INFO {
		/// <summary>
		/// Which match in the series is being played next, counted from 1.
		/// </summary>
		public int match_index;	// 今から行うのは何戦目(1～?)
		public OPPONENT_INFO opponent;	// 対戦相手情報

		public int exp;					// 報酬：経験値
		public int coin;				// 報酬：コイン
		public LdbGame.Stock[] stocks;	// 報酬：チーム評価

		/// <summary>
		/// Built by ResponseGetMatchInfo from the entered event's rule as a single entry with
		/// probability 100.
		/// </summary>
		public LdbWeather.WeatherProb[] weather;
		/// <summary>
		/// Weather probabilities summed per weather group id and sorted by group id in descending
		/// order.
		/// </summary>
		public List<KeyValuePair<int, float>> weather_pairs;

		// レンタル情報
		public class RENTAL_PLAYER {
			public long mng_id;		// 管理ID
			public int mst_id;		// 選手ID
			public int level;		// レベル
			public int keyman_skill_id;	// キープレイヤースキル株のスキル

			// パラメータ : 現在値
			public LdbGame.PlayerParams current_params;
			// パラメータ : 上昇値
			public LdbGame.PlayerParams bonus_params;

			// 自発的スキル
			public int skill_1;     //0～19
			public int skill_level_1;

			public int skill_2;
			public int skill_level_2;

			public int skill_3;
			public int skill_level_3;

			public int skill_4;
			public int skill_level_4;
		}

		// 相手情報
		public class OPPONENT_INFO {
			public int user_id;		// 参加ユーザID
			public string team_name;	// 所属先名
			public int player_level;	// 所属先レベル
			public int emblem;			// チームエンブレム
			public long keyman_mng_id;	// キープレイヤーの管理番号
			public int keyman_mst_id;   // キープレイヤーのID
			public int total_offence;		// 総合攻撃力
			public int total_defence;		// 総合防御力
			public int star;			// スターレアリティ所持数

			public int win_num;		// 勝利数
			public int loss_num;	// 敗戦数
			public int draw_num;	// 引分数
			public int gtrs_points;	// Gオブジェクト数
			public int gain_point;	// Gオブジェクト獲得ポイント
			public int all_points;	// ポイント合計
		}

		/// <summary>
		/// Lookups by management id go through GetRentalPlayer; the ids are assigned by the client
		/// as 1, 2, 3… in reply order.
		/// </summary>
		public List<RENTAL_PLAYER> rental_players;

		// 勝利数
		public int win_num;
		// 敗戦数
		public int loss_num;
		// 引分
		public int draw_num;
		// Gオブジェクト数
		public int gtrs_points;
		// Gオブジェクト獲得ポイント
		public int gain_point;
		// ポイント合計
		public int all_points;
	}
	/// <summary>
	/// Set to null at the start of every ResponseGetMatchInfo call, and stays null unless the reply
	/// reports error 0 and parses fully.
	/// </summary>
	public MATCH_INFO match_info;

	// 履歴一覧
	public class EVENT_HISTORY {
		public int event_id;	// イベントID
		public string event_name;	// イベント名
		// 試合完了期限日時
		public DateTime match_end_date;
		// ルール
		public RULE rule;

		// 主催者（編成済み）
		public class ORGANIZER {
			public int user_id;		// 参加ユーザID
			public string club_name;	// 所属先名
			public int club_level;		// 所属先レベル
			public int emblem;			// チームエンブレム
			public long keyman_mng_id;	// キープレイヤーの管理番号
			public int keyman_mst_id;
		}
		public ORGANIZER organizer;
	}
	/// <summary>
	/// Sorted by descending event id after parsing; set to null when the reply fails to parse.
	/// </summary>
	public List<EVENT_HISTORY> event_histories;

	// 履歴詳細
	public class EVENT_HISTORY_DETAIL {
		/// <summary>
		/// Full history of one finished event, filled by ResponseGetHistory.
		/// </summary>
		public int event_id;	// イベントID
		public string event_name;	// イベント名
		// 試合完了期限日時
		public DateTime match_end_date;
		// ルール
		public RULE rule;
		// メンバー
		public class MEMBER {
			/// <summary>
			/// Unlike the outer MEMBER, the role here stays a raw integer from the reply.
			/// </summary>
			public int user_id;		// 参加ユーザID
			public int role;		// 役職

			public string club_name;	// 所属先名
			public int club_level;		// 所属先レベル
			public int emblem;			// チームエンブレム

			public long keyman_mng_id;	// キープレイヤーの管理番号
			public int keyman_mst_id;
			public int total_offense;		// 総合攻撃力
			public int total_defence;		// 総合防御力
			public int star_count;		// スターレアリティ所持数

			public int win_num;		// 勝利数
			public int loss_num;	// 敗戦数
			public int draw_num;	// 引分数
			public int gtrs_points;	// Gオブジェクト数
			public int gain_point;	// Gオブジェクト獲得ポイント
			public int all_points;	// ポイント合計

			public int order;		// 順位
		}
		/// <summary>
		/// Member order follows the reply; the `order` field carries the ranking and is not used to
		/// sort.
		/// </summary>
		public List<MEMBER> members;
		// 主催者の対戦結果
		public class MATCH
		{
			public int match_index;	// 対戦番号
			public int op_user_id;	// 対戦相手
			public int my_score;	// 主催者の得点
			public int op_score;	// 相手の得点
			/// <summary>
			/// One goal; assist -1 means there was no assist, and in away matches the team value
			/// has already been flipped between 0 and 1.
			/// </summary>
			public class GOAL
			{
				public int clock;
				public int team;
				public int scorer;
				public int assist;
			}
			public List<GOAL> goals;	// ゴール情報
		}
		/// <summary>
		/// Sorted by match_index in ascending order after parsing.
		/// </summary>
		public List<MATCH> matches_home;	// 主催者のホームゲーム結果
		public List<MATCH> matches_away;	// 主催者のアウェーゲーム結果
	}
	/// <summary>
	/// Replaced on each history detail reply and set to null when parsing fails.
	/// </summary>
	public EVENT_HISTORY_DETAIL event_history_detail;

	/// <summary>
	/// Collects names from the GetInfo and history list replies; reading FinishedEventNames drains
	/// it.
	/// </summary>
	private List<string> finished_event_names = new List<string>();

	// マッチ情報.
	public List<MatchHistory> match_histories = new List<MatchHistory>(); // ホーム
	/// <summary>
	/// Goal timelines of the organizer's away matches. Like the home list, it is cleared only when
	/// the reply has an away block, and it gets one entry per match whose goal block is an object.
	/// </summary>
	public List<MatchHistory> match_histories_away = new List<MatchHistory>(); // アウェイ
	/// <summary>
	/// Wraps one match's goals converted to LANTEBEX.MatchEvent entries, already sorted by clock
	/// time.
	/// </summary>
	public struct MatchHistory {
		public List<LANTEBEX.MatchEvent> goal_data_list;
		public MatchHistory(List<LANTEBEX.MatchEvent> goal_list) {
			goal_data_list = goal_list;
		}
	}

	// イベント募集一覧フィルタ情報
	public class EVENT_FILTER {
		/// <summary>
		/// -1 means no weather filter; the same -1 convention applies to rule_type and rule_param.
		/// </summary>
		public int weather_id;
		public string key_number;
		public int rule_type;
		public int rule_param;

		/// <summary>
		/// Key-value table that persists the filter as one comma-joined string under a fixed key.
		/// </summary>
		private LdbKeyValue lkv = null;
		private string lkv_key;

		/// <summary>
		/// Loads the saved filter. A value that does not split into exactly four parts is reset and
		/// saved back, while a missing value is reset in memory only. A non-numeric numeric part
		/// makes int.Parse throw out of the constructor.
		/// </summary>
		public EVENT_FILTER()
		{
			lkv = LDBManager.Instance.GetTable<LdbKeyValue>();
			lkv_key = "friend_event_filter_key";
			string src_filter = lkv.SelectValue(lkv_key);
			if(src_filter != lkv.NO_VALUE){
				// For example, "3,012,1,5" gives weather 3, key number "012", rule type 1
				// (nationality) and parameter 5.
				string[] params_ = src_filter.Split(',');
				if(params_.Length == 4) {
					this.weather_id = int.Parse(params_[0]);
					this.key_number = params_[1];
					this.rule_type = int.Parse(params_[2]);
					this.rule_param = int.Parse(params_[3]);
				}else{
					this.Reset();
				}
			}else{
				this.reset();
			}
		}

		/// <summary>
		/// Writes weather, key number, rule type and parameter in that order; the reset state saves
		/// as "-1,,-1,-1", which splits back into four parts. A key number containing a comma would
		/// not split back into four parts.
		/// </summary>
		public void Save()
		{
			lkv.ReplaceKeyValue(lkv_key, this.weather_id.ToString() + ',' + this.key_number + ',' + this.rule_type.ToString() + ',' + this.rule_param.ToString());
		}

		/// <summary>
		/// Clears the filter and persists the cleared state, unlike the private reset, which only
		/// clears memory.
		/// </summary>
		public void Reset()
		{
			this.reset();
			this.Save();
		}

		/// <summary>
		/// Restores the unfiltered state that is_filtering reports as false.
		/// </summary>
		private void reset()
		{
			this.weather_id = -1;
			this.key_number = string.Empty;
			this.rule_type = -1;	// 0はルール「指定なし」
			this.rule_param = -1;
		}

		/// <summary>
		/// Evaluates weather, rule and key number in that order and stops at the first failure;
		/// every check returns false when info is null.
		/// </summary>
		public bool Validate(INFO _info)
		{
			return this.ValidateWeather(_info)
				&& this.ValidateRule(_info)
				&& this.ValidateKeyNumber(_info);
		}

		/// <summary>
		/// A weather id of -1 always passes; any other id must appear in the settable weather ids.
		/// </summary>
		public bool ValidateWeather(INFO _info)
		{
			bool ret = false;
			if(_info != null)
			{
				ret = (weather_id == -1) || (0 <= Array.IndexOf(_info.settable_rule_weather_ids, this.weather_id));
			}
			return ret;
		}

		/// <summary>
		/// Looks the parameter up in the matching settable list for nationality, club and cost;
		/// uses fixed ranges for rarity and attribute; and accepts an unset or NONE type. Example:
		/// a CLUB type with parameter 4 passes only if 4 is among the settable club ids, and an
		/// unlisted type such as 5 always fails.
		/// </summary>
		public bool ValidateRule(LdbFriendEvent.INFO _info)
		{
			bool ret = false;
			if(_info != null)
			{
				int index = 0;
				if(rule_type == (int)LdbFriendEvent.RULE.TYPE.NATIONALITY){
					index = Array.IndexOf(_info.settable_rule_nationality_ids, this.rule_param);
				}else if(rule_type == (int)LdbFriendEvent.RULE.TYPE.CLUB){
					index = Array.IndexOf(_info.settable_rule_club_ids, this.rule_param);
				}else if(rule_type == (int)LdbFriendEvent.RULE.TYPE.COST){
					index = Array.IndexOf(_info.settable_rule_cost_ids, this.rule_param);
				}else if(rule_type == (int)LdbFriendEvent.RULE.TYPE.RARE){
					// A rarity parameter of 1 to 7 passes, so 0 or -1 fails; an attribute
					// parameter of 0 to 2 passes.
					index = (1 <= rule_param && 7 >= rule_param ) ? 0 : -1;		// 無し以外で設定可能な範囲(1～7)であれば0、それ以外は-1をセット
				}else if(rule_type == (int)LdbFriendEvent.RULE.TYPE.ATTRIBUTE){
					index = (0 <= rule_param && 2 >= rule_param ) ? 0 : -1;		// 無し以外で設定可能な範囲(0～2)であれば0、それ以外は-1をセット
				}else if(rule_type == -1 || rule_type == (int)LdbFriendEvent.RULE.TYPE.NONE){
					index = 0;
				}else{
					index = -1;
				}
				if(0 <= index){
					ret = true;
				}
			}
			return ret;
		}

		/// <summary>
		/// Accepts an empty key number, or exactly three characters that parse as an integer. For
		/// example, "" and "012" pass, while "12", "1234" and "ab1" fail; null fails.
		/// </summary>
		public bool ValidateKeyNumber(INFO _info)
		{
			bool ret = false;
			if(_info != null)
			{
				int val;
				bool res = Int32.TryParse(this.key_number, out val);
				ret = (this.key_number != null) && ((res && (this.key_number.Length == 3)) || (0 == this.key_number.Length));
			}
			return ret;
		}

		/// <summary>
		/// The rule part counts as filtering only when both the type and the parameter are set; a
		/// type of 1 with parameter -1 alone does not count.
		/// </summary>
		public bool is_filtering()
		{
			return this.weather_id != -1 || !string.IsNullOrEmpty(this.key_number) || ((this.rule_type != -1) && (-1 != this.rule_param));
		}
	}
	/// <summary>
	/// Created and validated in ResponseFriendEventGetInfo, so it stays null until the first
	/// successful GetInfo with an open event.
	/// </summary>
	public EVENT_FILTER event_filter;

	public LdbFriendEvent() {
	}

	public bool IsOpen {
		get {
			return this.is_open;
		}
	}

	public int EntryableLevel {
		get {
			return this.entryable_level;
		}
	}

	public int HistoryMaxCount {
		get {
			return this.history_max_count;
		}
	}

	public int EventStatus {
		get {
			return this.event_status;
		}
	}

	public int UserStatus {
		get {
			return this.user_status;
		}
	}

	/// <summary>
	/// The setter is the only way to return the flag to 0, since status replies never write a zero
	/// value.
	/// </summary>
	public int EntryFinishedFlag {
		get {
			return this.entry_finished_flag;
		}
		set {
			this.entry_finished_flag = value;
		}
	}

	/// <summary>
	/// Reading this property drains the list: it returns a copy and clears the stored names, so a
	/// second read returns an empty list until new names arrive.
	/// </summary>
	public List<string> FinishedEventNames {
		get {
			List<string> ret = new List<string>( this.finished_event_names );
			this.finished_event_names.Clear();
			return (ret);
		}
	}

	/// <summary>
	/// Returns null when no match info or rental list exists, or when no player has that management
	/// id. The ids come from ResponseGetMatchInfo's 1-based numbering.
	/// </summary>
	public MATCH_INFO.RENTAL_PLAYER GetRentalPlayer(long manage_id)
	{
		MATCH_INFO.RENTAL_PLAYER ret = null;
		if(match_info != null){
			if(match_info.rental_players != null){
				int index = match_info.rental_players.FindIndex(delegate(MATCH_INFO.RENTAL_PLAYER m) {
					return m.mng_id == manage_id;
				});
				if(0 <= index){
					ret = match_info.rental_players[index];
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Set by ResponseCloseEntry; CloseEntry passes it to its callback.
	/// </summary>
	private int close_entry_error;
	//--------------------------------------------------------------------
	// ゲーム開始要求で取得できる情報
	public override void Initialize() {
	}

	/// <summary>
	/// Reads the open flag from block "137" of the start response, checking for the "02" key first
	/// so that a missing key gives false instead of an exception; any other parse error also gives
	/// false.
	/// </summary>
	public void ResponseApplStart(JsonData j) {
		if (j.IsObject) {
			try {
				if (((System.Collections.IDictionary) j[ "137" ]).Contains( "02" )) {
					this.is_open = (1 == (int) j[ "137" ][ "02" ]);
				}
				else {
					this.is_open = false;
				}
			}
			catch (Exception) {
				this.is_open = false;
			}
		}
	}

	/// <summary>
	/// Takes the entry level from "03"/"00"/"00" and the history limit from "03"/"00"/"01" when
	/// present; a missing block or a parse error restores the defaults of int.MaxValue and 0.
	/// </summary>
	public void ResponseMasterData(JsonData j) {
		if (j.IsObject) {
			try {
				if (((System.Collections.IDictionary) j).Contains( "03" )) {
					this.entryable_level = (int) j[ "03" ][ "00" ][ "00" ];
					if (((System.Collections.IDictionary) j[ "03" ][ "00" ]).Contains( "01" )) {
						this.history_max_count = (int) j[ "03" ][ "00" ][ "01" ];
					}
					else {
						this.history_max_count = 0;
					}
				}
				else {
					this.entryable_level = int.MaxValue;
					this.history_max_count = 0;
				}
			}
			catch (Exception) {
				this.entryable_level = int.MaxValue;
				this.history_max_count = 0;
			}
		}
	}

	/// <summary>
	/// Sends the status request in a coroutine; on_finished runs after the command finishes, by
	/// which time the status fields hold whatever ResponseFriendEventGetStatus stored.
	/// </summary>
	public void GetStatus(System.Action on_finished = null) {
		StartCoroutine(_get_status(on_finished));
	}
	private IEnumerator _get_status(System.Action on_finished = null) {
		NwCmdFriendEventGetStatus nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventGetStatus>();
        nc.SetFirstSendTime();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished();
		}
	}

	/// <summary>
	/// When "00"/"00" is not 1, the event is closed and the other status fields keep their old
	/// values; when open, the event and user status are always overwritten.
	/// </summary>
	public void ResponseFriendEventGetStatus(JsonData j) {
		if (j.IsObject) {
			try {
				this.is_open = (1 == (int) j[ "00" ][ "00" ]);
				if (this.is_open) {
					this.event_status = (int) j[ "00" ][ "01" ];
					this.user_status = (int) j[ "00" ][ "02" ];

                    // A zero here leaves the stored flag untouched, so only non-zero flags reach
                    // EntryFinishedFlag.
                    int target = ((int) j[ "00" ][ "03" ]);
                    if (target!=0)
                    {
                        this.entry_finished_flag =  target;
                    }
				    // Event status 0 means no event is running, so the cached entered event is
				    // dropped.
				    if(this.event_status == 0) {
					    this.entried_event = null;
				    }
				}
			}
			catch (Exception) {
				this.is_open = false;
			}
		}
	}

	public void GetInfo(System.Action on_finished = null) {
		StartCoroutine(_get_info(on_finished));
	}
	/// <summary>
	/// on_finished takes no error code; callers check IsOpen and info after it runs.
	/// </summary>
	private IEnumerator _get_info(System.Action on_finished = null) {
		NwCmdFriendEventGetInfo nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventGetInfo>();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished();
		}
	}

	/// <summary>
	/// When the event is open, rebuilds INFO from the reply and the settable-rule arrays, then
	/// reloads the saved filter and resets it if it no longer fits the new settable values. A
	/// closed event or any parse error sets info to null.
	/// </summary>
	public void ResponseFriendEventGetInfo(JsonData j) {
		if (j.IsObject) {
			try {
				this.is_open = (1 == (int) j[ "00" ]);
				if (this.is_open) {
					this.info = new INFO();
					this.info.entried_event_id = (int) j[ "01" ];
					this.info.top_banner_id = (int) j[ "02" ];
					this.info.organizer_entry_need_tp = (int) j[ "03" ];
					this.info.participant_entry_need_tp = (int) j[ "04" ];
					this.info.match_need_tp = (int) j[ "05" ];

					this.info.event_desc_banner_id = (int) j[ "06" ][ "00" ];
					this.info.event_desc_text = j[ "06" ][ "01" ].ToString();

					// Each list's length comes from its block's element count, and its items are
					// read by keys "00", "01" and so on.
					int n = j[ "07" ][ "00" ].Count;
					this.info.settable_rule_weather_ids = new int[n];
					for (int i = 0 ; i < n ; ++i ) {
						// "{0:D2}" pads the index to two digits, so 0 gives "00" and 11 gives
						// "11", matching the reply's key names.
						string key = string.Format( "{0:D2}", i );
						this.info.settable_rule_weather_ids[i] = (int) j[ "07" ][ "00" ][ key ];
					}

					n = j[ "07" ][ "01" ].Count;
					this.info.settable_rule_nationality_ids = new int[n];
					for (int i = 0 ; i < n ; ++i ) {
						string key = string.Format( "{0:D2}", i );
						this.info.settable_rule_nationality_ids[i] = (int) j[ "07" ][ "01" ][ key ];
					}

					n = j[ "07" ][ "02" ].Count;
					this.info.settable_rule_club_ids = new int[n];
					for (int i = 0 ; i < n ; ++i ) {
						string key = string.Format( "{0:D2}", i );
						this.info.settable_rule_club_ids[i] = (int) j[ "07" ][ "02" ][ key ];
					}

					n = j[ "07" ][ "03" ].Count;
					this.info.settable_rule_cost_ids = new int[n];
					for (int i = 0 ; i < n ; ++i ) {
						string key = string.Format( "{0:D2}", i );
						this.info.settable_rule_cost_ids[i] = (int) j[ "07" ][ "03" ][ key ];
					}

					this.info.settable_rule_user_count_min = (int) j[ "07" ][ "04" ];
					this.info.settable_rule_user_count_max = (int) j[ "07" ][ "05" ];

					this.info.entry_banner_id = (int) j[ "08" ];

					// Keys "09" and "10" are optional; without them event_status and the finished
					// names keep their earlier values.
					if (((System.Collections.IDictionary) j).Contains( "09" )) {
						this.event_status = (int) j[ "09" ];
					}

					if (((System.Collections.IDictionary) j).Contains( "10" ) && j[ "10" ].IsObject) {
						n = j[ "10" ].Count;
						for (int i = 0 ; i < n; ++i ) {
							string key = string.Format( "{0:D2}", i );

							// Trailing whitespace is removed from each name before it is queued
							// for FinishedEventNames.
							this.finished_event_names.Add( j[ "10" ][ key ][ "00" ].ToString().TrimEnd() );
						}
					}

					// The filter is rebuilt from saved storage on every open-event reply; a filter
					// that fails validation is cleared and the cleared state is saved.
					this.event_filter = new EVENT_FILTER();
					if(!this.event_filter.Validate(this.info))
					{
						this.event_filter.Reset();
					}
				}
				else {
					this.info = null;
				}
			}
			catch (Exception) {
				this.info = null;
			}
		}
	}

	// ----------------------------------------------------------------------
	// 好みのルール登録
	public void RegistEvent(int rule_weather_id, int rule_target, int rule_user_max,
			 				string rule_key_number, int rule_type, int rule_param1, int rule_param2, int rule_param3, string event_name, System.Action<int> on_finished = null) {
		// The event name moves from the last parameter to the first when passed to the coroutine;
		// the coroutine hands it to the command first as well.
		StartCoroutine(_regist_event(event_name, rule_weather_id, rule_target, rule_user_max,
						rule_key_number, rule_type, rule_param1, rule_param2, rule_param3, on_finished));
	}
	private IEnumerator _regist_event(string event_name, int rule_weather_id, int rule_target, int rule_user_max,
						 				string rule_key_number, int rule_type, int rule_param1, int rule_param2, int rule_param3, System.Action<int> on_finished = null)
	{
		NwCmdFriendEventRegistEvent nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventRegistEvent>();
        nc.SetFirstSendTime();
		nc.ExecCmd(event_name, rule_weather_id, rule_target, rule_user_max, rule_key_number, rule_type, rule_param1, rule_param2, rule_param3);
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			// Passes whatever ResponseRegistEvent last stored: the server code, or -1 when the
			// reply was not an object or failed to parse.
			on_finished(this.regist_event_error);
		}
	}

	private int regist_event_error;
	/// <summary>
	/// Resets the error to -1 first, so a reply that is not an object reports failure; on code 0,
	/// it updates the user's TP from keys "01" and "02".
	/// </summary>
	public void ResponseRegistEvent(JsonData j) {
		this.regist_event_error = -1;
		if (j.IsObject) {
			try {
				this.regist_event_error = (int) j[ "00" ];
				if(this.regist_event_error == 0)
				{
					LdbUser table_user = LDBManager.Instance.GetTable<LdbUser>();
					table_user.SetTp(j[ "01" ].ToString(), (int) j[ "02" ]);
				}
			}
			catch (Exception) {
				this.regist_event_error = -1;
			}
		}
	}

	private int load_favorite_rule_error;
	// ----------------------------------------------------------------------
	// 好みのルール取得
	public void LoadFavoriteRule(System.Action<int> on_finished = null) {
		// The callback receives load_favorite_rule_error, where 0 means favorite_rule was
		// replaced.
		StartCoroutine(_load_favorite_rule(on_finished));
	}
	private IEnumerator _load_favorite_rule(System.Action<int> on_finished = null)
	{
		NwCmdFriendEventLoadFavoriteRule nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventLoadFavoriteRule>();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished(this.load_favorite_rule_error);
		}
	}

	/// <summary>
	/// Parses the saved rule only when the code is 0. Exceptions are swallowed, so the error keeps
	/// the last value assigned before the failure.
	/// </summary>
	public void ResponseLoadFavoriteRule(JsonData j) {
		this.load_favorite_rule_error = -1;
		if (j.IsObject) {
			try {
				this.load_favorite_rule_error = (int) j[ "00" ];
				if(this.load_favorite_rule_error == 0)
				{
					this.favorite_rule = new RULE();
					this.favorite_rule.rule_weather_id = (int) j[ "01" ][ "00" ];
					this.favorite_rule.rule_target = (int) j[ "01" ][ "01" ];
					this.favorite_rule.rule_user_max = (int) j[ "01" ][ "02" ];
					int num;
					// The key number arrives as a number and is padded to three digits, for
					// example 7 becomes "007"; a value that does not parse becomes an empty
					// string.
					if (int.TryParse( j[ "01" ][ "03" ].ToString(), out num )) {
						this.favorite_rule.rule_key_number = string.Format( "{0:D3}", num );
					}
					else {
						this.favorite_rule.rule_key_number = string.Empty;
					}

					this.favorite_rule.rule_type = (int) j[ "01" ][ "04" ][ "00" ];
					this.favorite_rule.rule_param1 = (int) j[ "01" ][ "04" ][ "01" ];
					this.favorite_rule.rule_param2 = (int) j[ "01" ][ "04" ][ "02" ];
					this.favorite_rule.rule_param3 = (int) j[ "01" ][ "04" ][ "03" ];

					this.favorite_rule.rule_event_name = j[ "01" ][ "05" ].ToString().TrimEnd();
                }
			}
			catch (Exception) {
			}
		}
	}

	// ----------------------------------------------------------------------
	// 好みのルール保存
	public void SaveFavoriteRule(int rule_weather_id, int rule_target, int rule_user_max,
			 				string rule_key_number, int rule_type, int rule_param1, int rule_param2, int rule_param3, string rule_event_name, System.Action<int> on_finished = null) {
		StartCoroutine(_save_favorite_rule(rule_weather_id, rule_target, rule_user_max,
						rule_key_number, rule_type, rule_param1, rule_param2, rule_param3, rule_event_name, on_finished));
	}
	private IEnumerator _save_favorite_rule(int rule_weather_id, int rule_target, int rule_user_max,
						 				string rule_key_number, int rule_type, int rule_param1, int rule_param2, int rule_param3, string rule_event_name, System.Action<int> on_finished = null)
	{
		NwCmdFriendEventSaveFavoriteRule nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventSaveFavoriteRule>();
		nc.ExecCmd(rule_weather_id, rule_target, rule_user_max, rule_key_number, rule_type, rule_param1, rule_param2, rule_param3, rule_event_name);
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished(this.save_favorite_rule_error);
		}
	}

	private int save_favorite_rule_error;
	/// <summary>
	/// Stores the server code, or -1 when the reply is not an object or has no readable code; no
	/// local rule state changes here.
	/// </summary>
	public void ResponseSaveFavoriteRule(JsonData j) {
		this.save_favorite_rule_error = -1;
		if (j.IsObject) {
			try {
				this.save_favorite_rule_error = (int) j[ "00" ];
			}
			catch (Exception) {
			}
		}
	}

	// ----------------------------------------------------------------------
	// エントリー締め切り
	public void CloseEntry(System.Action<int> on_finished = null) {
		// The callback receives close_entry_error, which is set by ResponseCloseEntry.
		StartCoroutine(_close_entry(on_finished));
	}
	private IEnumerator _close_entry(System.Action<int> on_finished = null) {
		NwCmdFriendEventCloseEntry nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventCloseEntry>();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished(this.close_entry_error);
		}
	}

	/// <summary>
	/// Only the result code is read; local event state is left for a later status or info request
	/// to refresh.
	/// </summary>
	public void ResponseCloseEntry(JsonData j) {
		this.close_entry_error = -1;
		if (j.IsObject) {
			try {
                this.close_entry_error = (int) j[ "00" ];

            }
			catch (Exception) {
			}
		}
	}

    // ----------------------------------------------------------------------
    // イベント一覧
    public void GetEventList(int rule_weather_id, string rule_key_number, int rule_type, int rule_param, System.Action on_finished = null) {
		StartCoroutine(_get_event_list(rule_weather_id, rule_key_number, rule_type, rule_param, on_finished));
	}
	/// <summary>
	/// The filter values are sent to the server as given; nothing is checked against EVENT_FILTER
	/// here.
	/// </summary>
	private IEnumerator _get_event_list(int rule_weather_id, string rule_key_number, int rule_type, int rule_param, System.Action on_finished = null)
	{
		NwCmdFriendEventGetEventList nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventGetEventList>();
		nc.ExecCmd(rule_weather_id, rule_key_number, rule_type, rule_param);
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished();
		}
	}

	/// <summary>
	/// Builds a new list of entriable events from block "00", stopping at the first entry whose
	/// event id is -1.
	/// </summary>
	public void ResponseGetEventList(JsonData j) {
		if (j.IsObject) {
			try {
				// The list is replaced before parsing, so a failed parse leaves a partial list
				// rather than the previous one.
				this.entriable_events = new List<ENTRIABLE_EVENT_INFO>();

				if (j[ "00" ].IsObject) {
					int r = j[ "00" ].Count;
					for (int i = 0 ; i < r; ++i ) {
						string key = string.Format( "{0:D2}", i );

						ENTRIABLE_EVENT_INFO element = new ENTRIABLE_EVENT_INFO();

						element.event_id = (int) j[ "00" ][ key ][ "00" ];

						// Event id -1 marks the end of the valid entries; no later keys are read.
						if(element.event_id == -1) {
							break;
						}

						element.event_name = j[ "00" ][ key ][ "01" ].ToString().TrimEnd();
						element.entry_end_date = DateTime.Parse( j[ "00" ][ key ][ "02" ].ToString() );
						element.match_end_date = DateTime.Parse( j[ "00" ][ key ][ "03" ].ToString() );
						element.entried_user_count = (int) j[ "00" ][ key ][ "04" ];
						element.temp_user_count = (int) j[ "00" ][ key ][ "05" ];
						// The temporary deadline is read only when there are temporary applicants;
						// otherwise it keeps its default, which is DateTime.MinValue, the same
						// value used for an empty date string.
						if(0 < element.temp_user_count)
						{
							string date = j[ "00" ][ key ][ "06" ].ToString();
							if(!string.IsNullOrEmpty(date))
								element.temp_end_date = DateTime.Parse( date );
							else
								element.temp_end_date = DateTime.MinValue;
						}
						element.max_match_count = (int) j[ "00" ][ key ][ "08" ];

						// Key "08" holds the match count and "07" the organizer flag; they are
						// read out of key order.
						element.is_organizer_friend = ( 1 == (int) j[ "00" ][ key ][ "07" ] );

						element.rule = new RULE();
						element.rule.rule_event_name = element.event_name;
						element.rule.rule_weather_id = (int) j[ "00" ][ key ][ "09" ][ "00" ];
						element.rule.rule_target = (int) j[ "00" ][ key ][ "09" ][ "01" ];
						element.rule.rule_user_max = (int) j[ "00" ][ key ][ "09" ][ "02" ];
						int num;
						// Pads the key number to three digits, so 42 becomes "042"; a value that
						// does not parse becomes an empty string.
						if (int.TryParse( j[ "00" ][ key ][ "09" ][ "03" ].ToString(), out num )) {
							element.rule.rule_key_number = string.Format( "{0:D3}", num );
						}
						else {
							element.rule.rule_key_number = string.Empty;
						}

						element.rule.rule_type = (int) j[ "00" ][ key ][ "09" ][ "04" ][ "00" ];
						element.rule.rule_param1 = (int) j[ "00" ][ key ][ "09" ][ "04" ][ "01" ];
						element.rule.rule_param2 = (int) j[ "00" ][ key ][ "09" ][ "04" ][ "02" ];
						element.rule.rule_param3 = (int) j[ "00" ][ key ][ "09" ][ "04" ][ "03" ];

						element.organizer = new MEMBER();
						element.organizer.user_id = (int) j[ "00" ][ key ][ "10" ][ "00" ];
						// The role integer is cast to the enum without a range check.
						element.organizer.role = (MEMBER.ROLE) ((int) j[ "00" ][ key ][ "10" ][ "01" ]);
						element.organizer.club_name = j[ "00" ][ key ][ "10" ][ "02" ].ToString();
						element.organizer.club_level = (int) j[ "00" ][ key ][ "10" ][ "03" ];
						element.organizer.emblem = (int) j[ "00" ][ key ][ "10" ][ "04" ];
						// The key player's management id is parsed from text as a long; a value
						// that does not parse throws and ends the list at this entry.
						element.organizer.keyman_mng_id = long.Parse( j[ "00" ][ key ][ "10" ][ "05" ].ToString() );
						element.organizer.keyman_mst_id = (int) j[ "00" ][ key ][ "10" ][ "09" ];
						element.organizer.total_offense = (int) j[ "00" ][ key ][ "10" ][ "06" ];
						element.organizer.total_defence = (int) j[ "00" ][ key ][ "10" ][ "07" ];
						element.organizer.star_count = (int) j[ "00" ][ key ][ "10" ][ "08" ];

						this.entriable_events.Add( element );
					}
				}
			}
			catch (Exception) {
			}
		}
	}

	// ----------------------------------------------------------------------
	// エントリー済みイベント情報取得
	public void GetEntriedEventInfo(int event_id, System.Action on_finished = null) {
		// The on_finished callback has no error code; check entried_event.event_id, which is -1
		// when the server returned no event.
		StartCoroutine(_get_entried_event_info(event_id, on_finished));
	}
	private IEnumerator _get_entried_event_info(int event_id, System.Action on_finished = null)
	{
		// A fresh EVENT_INFO is assigned before the request and passed to the command, so
		// entried_event is empty while the request runs and is filled in place by
		// ResponseGetEventInfo.
		this.entried_event = new EVENT_INFO();

		NwCmdFriendEventGetEventInfo nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventGetEventInfo>();
		nc.ExecCmd(this.entried_event, event_id);
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished();
		}
	}

	/// <summary>
	/// Fills dist in place. Event id -1 clears the dates to MinValue and the counts to 0, and
	/// leaves rule and members untouched. Exceptions are swallowed, so dist may be partly filled.
	/// </summary>
	public void ResponseGetEventInfo(EVENT_INFO dist, JsonData j) {
		if (j.IsObject) {
			try {
				dist.event_id = (int) j[ "00" ];
				if (dist.event_id != -1) {
					dist.event_name = j[ "01" ].ToString().TrimEnd();
					dist.entry_end_date = DateTime.Parse( j[ "02" ].ToString() );
					dist.match_end_date = DateTime.Parse( j[ "03" ].ToString() );
					dist.entried_user_count = (int) j[ "04" ];
					dist.temp_user_count = (int) j[ "05" ];
					// A temporary deadline that cannot be parsed becomes DateTime.MinValue, which
					// IsEntryTermOver treats as already passed.
					if(!DateTime.TryParse( j[ "06" ].ToString(), out dist.temp_end_date) ) {
						dist.temp_end_date = DateTime.MinValue;
					}
					dist.cleared_match_count = (int) j[ "07" ];
					dist.max_match_count = (int) j[ "08" ];

					dist.rule = new RULE();
					dist.rule.rule_event_name = dist.event_name;
					dist.rule.rule_weather_id = (int) j[ "09" ][ "00" ];
					dist.rule.rule_target = (int) j[ "09" ][ "01" ];
					dist.rule.rule_user_max = (int) j[ "09" ][ "02" ];
					int num;
					if (int.TryParse( j[ "09" ][ "03" ].ToString(), out num )) {
						dist.rule.rule_key_number = string.Format( "{0:D3}", num );
					}
					else {
						dist.rule.rule_key_number = string.Empty;
					}

					dist.rule.rule_type = (int) j[ "09" ][ "04" ][ "00" ];
					dist.rule.rule_param1 = (int) j[ "09" ][ "04" ][ "01" ];
					dist.rule.rule_param2 = (int) j[ "09" ][ "04" ][ "02" ];
					dist.rule.rule_param3 = (int) j[ "09" ][ "04" ][ "03" ];

					// The member list is rebuilt from block "10", with one entry per element and
					// the same key layout as an organizer in the event list.
					int m = j[ "10" ].Count;
					dist.members = new List<MEMBER>();
					for (int i = 0 ; i < m; ++i ) {
						string key = string.Format( "{0:D2}", i );
						MEMBER member = new MEMBER();
						member.user_id = (int) j[ "10" ][ key ][ "00" ];
						member.role = (MEMBER.ROLE) ((int) j[ "10" ][ key ][ "01" ]);
						member.club_name = j[ "10" ][ key ][ "02" ].ToString();
						member.club_level = (int) j[ "10" ][ key ][ "03" ];
						member.emblem = (int) j[ "10" ][ key ][ "04" ];
						member.keyman_mng_id = long.Parse( j[ "10" ][ key ][ "05" ].ToString() );
						member.keyman_mst_id = (int) j[ "10" ][ key ][ "09" ];
						member.total_offense = (int) j[ "10" ][ key ][ "06" ];
						member.total_defence = (int) j[ "10" ][ key ][ "07" ];
						member.star_count = (int) j[ "10" ][ key ][ "08" ];

						dist.members.Add( member );
					}

					// Key "11" is optional; when it is present, it updates the shared event_status
					// as well as dist.
					if(((System.Collections.IDictionary) j).Contains( "11" ) ) {
						this.event_status = (int) j[ "11" ];
					}
				}
				else {
					// Event id -1 means nothing is entered, so every field is given a neutral
					// value.
					dist.event_name = string.Empty;
					dist.entry_end_date = DateTime.MinValue;
					dist.match_end_date = DateTime.MinValue;
					dist.entried_user_count = 0;
					dist.temp_user_count = 0;
					dist.temp_end_date = DateTime.MinValue;
					dist.cleared_match_count = 0;
					dist.max_match_count = 0;
				}
			}
			catch (Exception) {
			}
		}
	}

	// プレエントリー.
	private int pre_entry_error;
	// ----------------------------------------------------------------------
	// プレエントリー
	public void PreEntry(int event_id, System.Action<int> on_finished = null) {
		// The callback receives pre_entry_error, where -1 means there was no readable reply.
		StartCoroutine(_pre_entry(event_id, on_finished));
	}
	private IEnumerator _pre_entry(int event_id, System.Action<int> on_finished = null)
	{
		NwCmdFriendEventPreEntry nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventPreEntry>();
		nc.ExecCmd(event_id);
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished(this.pre_entry_error);
		}
	}

	/// <summary>
	/// Reads only the result code; no event state changes.
	/// </summary>
	public void ResponsePreEntry(JsonData j) {
		this.pre_entry_error = -1;
		if (j.IsObject) {
			try {
				this.pre_entry_error = (int) j[ "00" ];
			}
			catch (Exception) {
			}
		}
	}

	// 参加登録.
	private int entry_error;
	// ----------------------------------------------------------------------
	// プレエントリーキャンセル
	public void CancelPreEntry(System.Action on_finished = null) {
		// The callback has no error code, and ResponseCancelPreEntry reads nothing from the reply.
		StartCoroutine(_cancel_pre_entry(on_finished));
	}
	private IEnumerator _cancel_pre_entry(System.Action on_finished = null)
	{
		NwCmdFriendEventCancelPreEntry nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventCancelPreEntry>();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished();
		}
	}

	public void ResponseCancelPreEntry(JsonData j) {
	}

	/// <summary>
	/// -1 means no event has been requested; this class only stores the value for callers.
	/// </summary>
	private int entry_request_event_id = -1;
	public int EntryRequestEventId
	{
		get {
			return entry_request_event_id;
		}
		set {
			entry_request_event_id = value;
		}
	}
	// ----------------------------------------------------------------------
	// 参加登録
	public void Entry(System.Action<int> on_finished = null) {
		// The callback receives entry_error, which ResponseEntry resets to -1 before parsing.
		StartCoroutine(_entry(on_finished));
	}
	private IEnumerator _entry(System.Action<int> on_finished = null)
	{
		NwCmdFriendEventEntry nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventEntry>();
        nc.SetFirstSendTime();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished(this.entry_error);
		}
	}

	/// <summary>
	/// On code 0, updates the user's TP from keys "01" and "02"; a parse error forces the code back
	/// to -1 even after a 0 was read.
	/// </summary>
	public void ResponseEntry(JsonData j) {
		this.entry_error = -1;
		if (j.IsObject) {
			try {
				this.entry_error = (int) j[ "00" ];
				if(this.entry_error == 0)
				{
					LdbUser table_user = LDBManager.Instance.GetTable<LdbUser>();
					table_user.SetTp(j[ "01" ].ToString(), (int) j[ "02" ]);
				}
			}
			catch (Exception) {
				this.entry_error = -1;
			}
		}
	}

	// デッキ再編成.
	private int reregist_deck_error;
	// ----------------------------------------------------------------------
	// デッキ再編成
	public void ReRegistDeck(System.Action<int> on_finished = null) {
		// The callback receives reregist_deck_error; no local deck state changes here.
		StartCoroutine(_reregist_deck(on_finished));
	}
	private IEnumerator _reregist_deck(System.Action<int> on_finished = null) {
		NwCmdFriendEventReRegistDeck nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventReRegistDeck>();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished(this.reregist_deck_error);
		}
	}

	/// <summary>
	/// Stores only the server code, or -1 when the reply cannot be read.
	/// </summary>
	public void ResponseReRegistDeck(JsonData j) {
		this.reregist_deck_error = -1;
		if (j.IsObject) {
			try {
				this.reregist_deck_error = (int) j[ "00" ];
			}
			catch (Exception) {
			}
		}
	}

	// 対戦情報取得.
	private int get_match_info_error;
	// ----------------------------------------------------------------------
	// どんな試合をするのか（相手や対戦カードNO、報酬）取得
	public void GetMatchInfo(System.Action<int> on_finished = null) {
		// The callback receives get_match_info_error; 0 means match_info has been rebuilt.
		StartCoroutine(_get_match_info(on_finished));
	}
	private IEnumerator _get_match_info(System.Action<int> on_finished = null) {
		NwCmdFriendEventGetMatchInfo nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventGetMatchInfo>();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished(this.get_match_info_error);
		}
	}

	/// <summary>
	/// Builds match_info from the reply: the match index, own record, opponent, rewards, weather
	/// derived from the entered event, and rental players.
	/// </summary>
	public void ResponseGetMatchInfo(JsonData j) {
		this.get_match_info_error = -1;
		// Cleared first so that any early return or failure leaves no stale match data.
		this.match_info = null;
		// The weather below comes from the entered event's rule, so without an entered event
		// nothing is parsed and the error stays -1.
		if(this.entried_event == null) {
			return;
		}
		if (j.IsObject) {
			try {
				this.get_match_info_error = (int) j[ "00" ];
				if(this.get_match_info_error == 0)
				{
					this.match_info = new MATCH_INFO();
					// The match index is key "04" and the own record is block "05"; block "01"
					// holds the opponent, "02" the rewards and "03" the rentals.
					this.match_info.match_index = (int) j[ "04" ];

					this.match_info.win_num = (int) j[ "05" ][ "00" ];
					this.match_info.loss_num = (int) j[ "05" ][ "01" ];
					this.match_info.draw_num = (int) j[ "05" ][ "02" ];
					this.match_info.gtrs_points = (int) j[ "05" ][ "03" ];
					this.match_info.gain_point = (int) j[ "05" ][ "04" ];
					this.match_info.all_points = (int) j[ "05" ][ "05" ];

					this.match_info.opponent = new MATCH_INFO.OPPONENT_INFO();
					this.match_info.opponent.user_id = (int) j[ "01" ][ "00" ];
					this.match_info.opponent.team_name = j[ "01" ][ "01" ].ToString();
					this.match_info.opponent.player_level = (int) j[ "01" ][ "02" ];
					this.match_info.opponent.emblem = (int) j[ "01" ][ "03" ];
					this.match_info.opponent.keyman_mng_id = long.Parse( j[ "01" ][ "04" ].ToString() );
					this.match_info.opponent.keyman_mst_id = (int) j[ "01" ][ "13" ];
					this.match_info.opponent.total_offence = (int) j[ "01" ][ "05" ];
					this.match_info.opponent.total_defence = (int) j[ "01" ][ "06" ];
					this.match_info.opponent.star = (int) j[ "01" ][ "07" ];

					this.match_info.opponent.win_num = (int) j[ "01" ][ "08" ];
					this.match_info.opponent.loss_num = (int) j[ "01" ][ "09" ];
					this.match_info.opponent.draw_num = (int) j[ "01" ][ "10" ];
					this.match_info.opponent.gtrs_points = (int) j[ "01" ][ "11" ];
					this.match_info.opponent.gain_point = (int) j[ "01" ][ "12" ];
					this.match_info.opponent.all_points = (int) j[ "01" ][ "14" ];


					this.match_info.exp = (int) j[ "02" ][ "00" ];
					this.match_info.coin = (int) j[ "02" ][ "01" ];

					List<LdbGame.Stock> stocks = new List<LdbGame.Stock>();
					// Reward stocks are read until a type of -1 appears or the block ends,
					// whichever comes first.
					for (int i = 0 ; i < j[ "02" ][ "02" ].Count ; ++i) {
						string key = string.Format( "{0:D2}", i );
						LdbGame.Stock stock = default(LdbGame.Stock);
						stock.type = (int) j[ "02" ][ "02" ][ key ][ "00" ];
						// Type -1 marks the end of the valid stocks, so later entries are skipped.
						if (stock.type == -1) {
							break;
						}

						stock.param = (int) j[ "02" ][ "02" ][ key ][ "01" ];
						stock.name = j[ "02" ][ "02" ][ key ][ "02" ].ToString();
						stock.num = (int) j[ "02" ][ "02" ][ key ][ "03" ];
						stock.get_rate = float.Parse( j[ "02" ][ "02" ][ key ][ "05" ].ToString() ); // 99800 -> 99.8%
						stock.get_rate_sp = stock.get_rate; // 不要だが念のため
						stock.get_rate_assho = float.Parse( j[ "02" ][ "02" ][ key ][ "06" ].ToString() ); // 99800 -> 99.8%
						// For type 10 the count is forced to 1, whatever the server sent.
						if ( 10 == stock.type ) { // パーツ情報なら
							stock.num = 1;
						}
						stocks.Add( stock );
					}	
					this.match_info.stocks = stocks.ToArray();

					// 天候
					List<LdbWeather.WeatherProb> wp = new List<LdbWeather.WeatherProb>();
					// The entered event fixes the weather, so the array always has a single entry
					// at probability 100.
					LdbWeather.WeatherProb w = default(LdbWeather.WeatherProb);
					w.weather_id = this.entried_event.rule.rule_weather_id;
					w.probability = 100;
					wp.Add( w );
					this.match_info.weather = wp.ToArray();

					LdbWeather table_weather = LDBManager.Instance.GetTable<LdbWeather>();
					int n = this.match_info.weather.Length;
					// Sums the probabilities per weather group. With a single weather entry this
					// gives one pair, such as group 2 mapped to 100.
					Dictionary<int, float> dic = new Dictionary<int, float>();
					for (int i = 0 ; i < n ; ++i ) {
						int group_id = table_weather.GetWeatherGroupId( this.match_info.weather[i].weather_id );
						if (!dic.ContainsKey( group_id )) {
							dic.Add( group_id, (float) this.match_info.weather[i].probability );
						}
						else {
							dic[ group_id ] += (float) this.match_info.weather[i].probability;
						}
					}
					List<KeyValuePair<int, float>> src = new List<KeyValuePair<int, float>>( dic );
					// Sorts by group id from high to low, for example groups 1 and 3 come out as 3
					// then 1.
					src.Sort(delegate(KeyValuePair<int, float> _x, KeyValuePair<int, float> _y) {
						return (_y.Key - _x.Key);
					});
					this.match_info.weather_pairs = new List<KeyValuePair<int, float>>( src );

					//レンタル選手.
					this.match_info.rental_players = new List<LdbFriendEvent.MATCH_INFO.RENTAL_PLAYER>();
					// When block "03" is not an object, the rental list stays empty but is never
					// null.
					if(j[ "03" ].IsObject) {
						for (int i = 0 ; i < j[ "03" ].Count ; ++i ) {
							string key = string.Format( "{0:D2}", i );
							LdbFriendEvent.MATCH_INFO.RENTAL_PLAYER rental_player = new LdbFriendEvent.MATCH_INFO.RENTAL_PLAYER();

							//2.1以降このキーはなくなったはず
							rental_player.mng_id = 1 + i;

							rental_player.mst_id = (int) j[ "03" ][ key ][ "00" ];
							rental_player.level = (int) j[ "03" ][ key ][ "01" ];
							rental_player.keyman_skill_id = (int) j[ "03" ][ key ][ "02" ];
							// Current values come from keys "03" to "17" and bonus values from
							// "18" to "32", in the same field order; costup is not sent and is set
							// to 0.
							rental_player.current_params = new LdbGame.PlayerParams();
							rental_player.current_params.shoot = (int) j[ "03" ][ key ][ "03" ];
							rental_player.current_params.dribble = (int) j[ "03" ][ key ][ "04" ];
							rental_player.current_params.pass = (int) j[ "03" ][ key ][ "05" ];
							rental_player.current_params.tackle = (int) j[ "03" ][ key ][ "06" ];
							rental_player.current_params.passcut = (int) j[ "03" ][ key ][ "07" ];
							rental_player.current_params.saving = (int) j[ "03" ][ key ][ "08" ];
							rental_player.current_params.highball = (int) j[ "03" ][ key ][ "09" ];
							rental_player.current_params.pksave = (int) j[ "03" ][ key ][ "10" ];
							rental_player.current_params.feed = (int) j[ "03" ][ key ][ "11" ];
							rental_player.current_params.response = (int) j[ "03" ][ key ][ "12" ];
							rental_player.current_params.stamina = (int) j[ "03" ][ key ][ "13" ];
							rental_player.current_params.power = (int) j[ "03" ][ key ][ "14" ];
							rental_player.current_params.speed = (int) j[ "03" ][ key ][ "15" ];
							rental_player.current_params.offense = (int) j[ "03" ][ key ][ "16" ];
							rental_player.current_params.defence = (int) j[ "03" ][ key ][ "17" ];
							rental_player.current_params.costup = 0;
							rental_player.bonus_params = new LdbGame.PlayerParams();
							rental_player.bonus_params.shoot = (int) j[ "03" ][ key ][ "18" ];
							rental_player.bonus_params.dribble = (int) j[ "03" ][ key ][ "19" ];
							rental_player.bonus_params.pass = (int) j[ "03" ][ key ][ "20" ];
							rental_player.bonus_params.tackle = (int) j[ "03" ][ key ][ "21" ];
							rental_player.bonus_params.passcut = (int) j[ "03" ][ key ][ "22" ];
							rental_player.bonus_params.saving = (int) j[ "03" ][ key ][ "23" ];
							rental_player.bonus_params.highball = (int) j[ "03" ][ key ][ "24" ];
							rental_player.bonus_params.pksave = (int) j[ "03" ][ key ][ "25" ];
							rental_player.bonus_params.feed = (int) j[ "03" ][ key ][ "26" ];
							rental_player.bonus_params.response = (int) j[ "03" ][ key ][ "27" ];
							rental_player.bonus_params.stamina = (int) j[ "03" ][ key ][ "28" ];
							rental_player.bonus_params.power = (int) j[ "03" ][ key ][ "29" ];
							rental_player.bonus_params.speed = (int) j[ "03" ][ key ][ "30" ];
							rental_player.bonus_params.offense = (int) j[ "03" ][ key ][ "31" ];
							rental_player.bonus_params.defence = (int) j[ "03" ][ key ][ "32" ];
							rental_player.bonus_params.costup = 0;

							//自発的スキル.
							if(j[ "03" ][ key ][ "33" ] == null) {
								//スキルが無い時.
								rental_player.skill_1 = -1;
							}else{
								// A null skill slot becomes -1, while its level key is still read
								// as an integer.
								rental_player.skill_1 = (int) j[ "03" ][ key ][ "33" ];
							}
							rental_player.skill_level_1 = (int) j[ "03" ][ key ][ "34" ];
							if(j[ "03" ][ key ][ "35" ] == null) {
								//スキルが無い時.
								rental_player.skill_2 = -1;
							}else{
								rental_player.skill_2 = (int) j[ "03" ][ key ][ "35" ];
							}
							rental_player.skill_level_2 = (int) j[ "03" ][ key ][ "36" ];
							if(j[ "03" ][ key ][ "37" ] == null) {
								//スキルが無い時.
								rental_player.skill_3 = -1;
							}else{
								rental_player.skill_3 = (int) j[ "03" ][ key ][ "37" ];
							}
							rental_player.skill_level_3 = (int) j[ "03" ][ key ][ "38" ];
							if(j[ "03" ][ key ][ "39" ] == null) {
								//スキルが無い時.
								rental_player.skill_4 = -1;
							}else{
								rental_player.skill_4 = (int) j[ "03" ][ key ][ "39" ];
							}
							rental_player.skill_level_4 = (int) j[ "03" ][ key ][ "40" ];

							match_info.rental_players.Add(rental_player);
						}
					}
				}
			}
			catch (Exception) {
				// A parse error drops partly built match data and reports -1, even if the server
				// code was 0.
				this.match_info = null;
				this.get_match_info_error = -1;
			}
		}
	}

	private int exit_error;
	// ----------------------------------------------------------------------
	// 履歴に残る状態のまま、（参加ボタンを押さずに）ゲーム終了
	public void Exit(System.Action<int> on_finished = null) {
		// The callback receives exit_error; on success, the entered event and statuses are cleared
		// locally.
		StartCoroutine(_exit(on_finished));
	}
	private IEnumerator _exit(System.Action<int> on_finished = null) {
		NwCmdFriendEventExit nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventExit>();
        nc.SetFirstSendTime();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished(this.exit_error);
		}
	}

	/// <summary>
	/// On code 0, clears the entered event and sets both status fields to 0, as a status reply of
	/// event 0 would.
	/// </summary>
	public void ResponseExit(JsonData j) {
		this.exit_error = -1;
		if (j.IsObject) {
			try {
				this.exit_error = (int) j[ "00" ];
				if(this.exit_error == 0)
				{
					this.entried_event = null;
					this.event_status = 0;
					this.user_status = 0;
				}
			}
			catch (Exception) {
			}
		}
	}

	// ----------------------------------------------------------------------
	// 全イベント一覧
	public void GetHistoryList(System.Action on_finished = null) {
		// The callback takes no error code; event_histories is null after a parse failure.
		StartCoroutine(_get_history_list(on_finished));
	}
	private IEnumerator _get_history_list(System.Action on_finished = null)
	{
		NwCmdFriendEventGetHistoryList nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventGetHistoryList>();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished();
		}
	}

	/// <summary>
	/// Rebuilds the history list from block "00", sorts it by newest event id first, then queues
	/// finished event names from the optional block "01".
	/// </summary>
	public void ResponseGetHistoryList(JsonData j) {
		if (j.IsObject) {
			try {
				this.event_histories = new List<EVENT_HISTORY>();

				int x = 0;
				bool fail = int.TryParse( j[ "00" ][ "00" ].ToString(), out x );
				if(fail) {
					return;
				}

				for (int i = 0 ; i < j[ "00" ].Count; ++i ) {
					string key = string.Format( "{0:D2}", i );

					EVENT_HISTORY element = new EVENT_HISTORY();

					element.event_id = (int) j[ "00" ][ key ][ "00" ];
					element.event_name = j[ "00" ][ key ][ "01" ].ToString().TrimEnd();
					// An unparsable match end date becomes DateTime.MaxValue, meaning it never
					// counts as passed.
					if(!DateTime.TryParse( j[ "00" ][ key ][ "02" ].ToString(), out element.match_end_date )) {
						element.match_end_date = DateTime.MaxValue;
					}

					element.rule = new RULE();
					element.rule.rule_event_name = element.event_name;
					element.rule.rule_weather_id = (int) j[ "00" ][ key ][ "03" ][ "00" ];
					element.rule.rule_target = (int) j[ "00" ][ key ][ "03" ][ "01" ];
					element.rule.rule_user_max = (int) j[ "00" ][ key ][ "03" ][ "02" ];
					int num;
					if (int.TryParse( j[ "00" ][ key ][ "03" ][ "03" ].ToString(), out num )) {
						element.rule.rule_key_number = string.Format( "{0:D3}", num );
					}
					else {
						element.rule.rule_key_number = string.Empty;
					}

					element.rule.rule_type = (int) j[ "00" ][ key ][ "03" ][ "04" ][ "00" ];
					element.rule.rule_param1 = (int) j[ "00" ][ key ][ "03" ][ "04" ][ "01" ];
					element.rule.rule_param2 = (int) j[ "00" ][ key ][ "03" ][ "04" ][ "02" ];
					element.rule.rule_param3 = (int) j[ "00" ][ key ][ "03" ][ "04" ][ "03" ];

					element.organizer = new EVENT_HISTORY.ORGANIZER();
					element.organizer.user_id = (int) j[ "00" ][ key ][ "04" ][ "00" ];
					element.organizer.club_name = j[ "00" ][ key ][ "04" ][ "01" ].ToString();
					element.organizer.club_level = (int) j[ "00" ][ key ][ "04" ][ "02" ];
					element.organizer.emblem = (int) j[ "00" ][ key ][ "04" ][ "03" ];
					element.organizer.keyman_mng_id = long.Parse( j[ "00" ][ key ][ "04" ][ "04" ].ToString() );
					element.organizer.keyman_mst_id = (int) j[ "00" ][ key ][ "04" ][ "05" ];

					this.event_histories.Add( element );
				}

				// イベントIDが新しい順にソートする
				this.event_histories.Sort(delegate(EVENT_HISTORY _a, EVENT_HISTORY _b){
					// Descending by id: ids 5, 9 and 7 come out as 9, 7, 5.
					return _b.event_id - _a.event_id;
                });

                //履歴のイベント終了名
                if (((System.Collections.IDictionary)j).Contains("01") && j["01"].IsObject) 
                {
                    // These names are appended to the same queue as the ones from GetInfo, so one
                    // FinishedEventNames read returns both.
                    int n = j["01"].Count;
                    for (int i = 0; i < n; ++i)
                    {
                        string key = string.Format("{0:D2}", i);

                        this.finished_event_names.Add(j["01"][key]["00"].ToString().TrimEnd());
                    }
                }

            }
            catch (Exception) {
				// Any parse error drops the whole list rather than keeping a partial one.
				this.event_histories = null;
			}
		}
	}

	// ----------------------------------------------------------------------
	// 履歴詳細情報取得
	public void GetHistoryDetail(int event_id, System.Action on_finished = null) {
		// The callback takes no error code; event_history_detail is null after a parse failure.
		StartCoroutine(_get_history_detail(event_id, on_finished));
	}
	private IEnumerator _get_history_detail(int event_id, System.Action on_finished = null)
	{
		NwCmdFriendEventGetHistory nc = NetworkManager.Instance.GetCmd<NwCmdFriendEventGetHistory>();
		nc.ExecCmd(event_id);
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (on_finished != null) {
			on_finished();
		}
	}

	/// <summary>
	/// Rebuilds the history detail: the rule, members, and the organizer's home and away matches
	/// with goals. It also refreshes the goal timelines in match_histories and
	/// match_histories_away.
	/// </summary>
	public void ResponseGetHistory(JsonData j) {
		if (j.IsObject) {
			try {
				this.event_history_detail = new EVENT_HISTORY_DETAIL();

				this.event_history_detail.event_id = (int) j[ "00" ];
				this.event_history_detail.event_name = j[ "01" ].ToString().TrimEnd();
				// As in the history list, an unparsable date becomes DateTime.MaxValue.
				if(!DateTime.TryParse( j[ "02" ].ToString(), out this.event_history_detail.match_end_date )) {
					this.event_history_detail.match_end_date = DateTime.MaxValue;
				}

				this.event_history_detail.rule = new RULE();
				this.event_history_detail.rule.rule_event_name = this.event_history_detail.event_name;
				this.event_history_detail.rule.rule_weather_id = (int) j[ "03" ][ "00" ];
				this.event_history_detail.rule.rule_target = (int) j[ "03" ][ "01" ];
				this.event_history_detail.rule.rule_user_max = (int) j[ "03" ][ "02" ];
				int num;
				if (int.TryParse( j[ "03" ][ "03" ].ToString(), out num )) {
					this.event_history_detail.rule.rule_key_number = string.Format( "{0:D3}", num );
				}
				else {
					this.event_history_detail.rule.rule_key_number = string.Empty;
				}

				this.event_history_detail.rule.rule_type = (int) j[ "03" ][ "04" ][ "00" ];
				this.event_history_detail.rule.rule_param1 = (int) j[ "03" ][ "04" ][ "01" ];
				this.event_history_detail.rule.rule_param2 = (int) j[ "03" ][ "04" ][ "02" ];
				this.event_history_detail.rule.rule_param3 = (int) j[ "03" ][ "04" ][ "03" ];

				this.event_history_detail.members = new List<EVENT_HISTORY_DETAIL.MEMBER>();
				for (int i = 0 ; i < j[ "04" ].Count; ++i ) {
					string key = string.Format( "{0:D2}", i );
					EVENT_HISTORY_DETAIL.MEMBER member = new EVENT_HISTORY_DETAIL.MEMBER();
					member.user_id = (int) j[ "04" ][ key ][ "00" ];
					member.role = (int) j[ "04" ][ key ][ "01" ];
					member.club_name = j[ "04" ][ key ][ "02" ].ToString();
					member.club_level = (int) j[ "04" ][ key ][ "03" ];
					member.emblem = (int) j[ "04" ][ key ][ "04" ];
					member.keyman_mng_id = long.Parse( j[ "04" ][ key ][ "05" ].ToString() );
					// The key player id is key "15" and the point total "16", after the ranking at
					// "14"; the keys are not in field order.
					member.keyman_mst_id = (int) j[ "04" ][ key ][ "15" ];
					member.total_offense = (int) j[ "04" ][ key ][ "06" ];
					member.total_defence = (int) j[ "04" ][ key ][ "07" ];
					member.star_count = (int) j[ "04" ][ key ][ "08" ];

					member.win_num = (int) j[ "04" ][ key ][ "09" ];
					member.loss_num = (int) j[ "04" ][ key ][ "10" ];
					member.draw_num = (int) j[ "04" ][ key ][ "11" ];
					member.gtrs_points = (int) j[ "04" ][ key ][ "12" ];
					member.gain_point = (int) j[ "04" ][ key ][ "13" ];
					member.order = (int) j[ "04" ][ key ][ "14" ];
					member.all_points = (int) j[ "04" ][ key ][ "16" ];

					this.event_history_detail.members.Add( member );
				}

				// The home list is always created, and stays empty when block "05" is not an
				// object.
				this.event_history_detail.matches_home = new List<EVENT_HISTORY_DETAIL.MATCH>();
				if (j[ "05" ].IsObject) {
					// Cleared only when there is home data, so with no home block the previous
					// event's timelines remain.
					this.match_histories.Clear();
					for (int i = 0 ; i < j[ "05" ].Count ; ++i) {
						string key = string.Format( "{0:D2}", i );
						EVENT_HISTORY_DETAIL.MATCH match = new EVENT_HISTORY_DETAIL.MATCH();
						match.match_index = (int) j[ "05" ][ key ][ "00" ];
						match.op_user_id = (int) j[ "05" ][ key ][ "01" ];
						match.my_score = (int) j[ "05" ][ key ][ "02" ];		// 得点にこのキー
						match.op_score = (int) j[ "05" ][ key ][ "03" ];		// 失点にこのキー
						
						match.goals = new List<EVENT_HISTORY_DETAIL.MATCH.GOAL>();
						if ( j[ "05" ][ key ][ "04" ].IsObject ) {
							for ( int g = 0 ; g < j[ "05" ][ key ][ "04" ].Count ; ++g ) {
								string goal_key = string.Format( "{0:D2}", g );
								EVENT_HISTORY_DETAIL.MATCH.GOAL goal = new EVENT_HISTORY_DETAIL.MATCH.GOAL();
								goal.clock = ( int ) j[ "05" ][ key ][ "04" ][ goal_key ][ "00" ];
								goal.team = ( int ) j[ "05" ][ key ][ "04" ][ goal_key ][ "01" ];
								goal.scorer = ( int ) j[ "05" ][ key ][ "04" ][ goal_key ][ "02" ];
								goal.assist = ( int ) j[ "05" ][ key ][ "04" ][ goal_key ][ "03" ];
								if ( 99 == goal.assist ) {
									goal.assist = -1; // アシスト99は存在しないアシストを表す
								}
								match.goals.Add( goal );
							}
							// ゴールを時間順にソートする
							match.goals.Sort( delegate( EVENT_HISTORY_DETAIL.MATCH.GOAL _a , EVENT_HISTORY_DETAIL.MATCH.GOAL _b ) {
								// Sorts goals by clock in ascending order; goals at the same clock
								// may end up in any order, since List.Sort is not stable.
								return ( _a.clock - _b.clock );
							} );

							// 1試合分のゴール情報をリスト化して保存.
							List<LANTEBEX.MatchEvent> goal_history = new List<LANTEBEX.MatchEvent>( );
							// Copies each sorted goal into a MatchEvent; fields the history does
							// not carry are set to 0 or false.
							foreach(EVENT_HISTORY_DETAIL.MATCH.GOAL goal_data in match.goals ) {
								LANTEBEX.MatchEvent me = new LANTEBEX.MatchEvent( );
								me.clock_time = goal_data.clock;
								me.team_side = ( LANTEBEX.TEAM_SIDE )goal_data.team;
								me.eventID = 0;
								me.scorer = goal_data.scorer;
								me.assist = goal_data.assist;
								me.scorer_goals_today = 0;
								me.isLoopShoot = false;
								me.isFreeKick = false;
								goal_history.Add( me );
							}
							{
								// One timeline is added per match that has a goal block, in reply
								// order. The match list is sorted by match_index afterwards, so
								// the two lists can differ in order and length.
								MatchHistory mh = new MatchHistory( goal_history );
								match_histories.Add( mh );
							}
						}
						this.event_history_detail.matches_home.Add( match );
					}

					// 試合のNOを昇順にソートする
					this.event_history_detail.matches_home.Sort( delegate( EVENT_HISTORY_DETAIL.MATCH _a, EVENT_HISTORY_DETAIL.MATCH _b ) {
						// Ascending match number, for example 3, 1, 2 becomes 1, 2, 3.
						return _a.match_index - _b.match_index;
					} );
				}

				this.event_history_detail.matches_away = new List<EVENT_HISTORY_DETAIL.MATCH>();

				// Away matches use the same layout as home matches, seen from the opponent's side,
				// so scores and teams are swapped to the organizer's point of view.
				if (j[ "06" ].IsObject) {
					this.match_histories_away.Clear();
					for (int i = 0 ; i < j[ "06" ].Count ; ++i) {
						string key = string.Format( "{0:D2}", i );

						EVENT_HISTORY_DETAIL.MATCH match = new EVENT_HISTORY_DETAIL.MATCH();
						match.match_index = (int) j[ "06" ][ key ][ "00" ];
						match.op_user_id = (int) j[ "06" ][ key ][ "01" ];
						// The score keys are swapped compared with home matches: "03" is the
						// organizer's score here and "02" the opponent's.
						match.my_score = (int) j[ "06" ][ key ][ "03" ];
						match.op_score = (int) j[ "06" ][ key ][ "02" ];

                        match.goals = new List<EVENT_HISTORY_DETAIL.MATCH.GOAL>();
						if ( j[ "06" ][ key ][ "04" ].IsObject ) {
							for ( int g = 0 ; g < j[ "06" ][ key ][ "04" ].Count ; ++g ) {
								string goal_key = string.Format( "{0:D2}", g );
								EVENT_HISTORY_DETAIL.MATCH.GOAL goal = new EVENT_HISTORY_DETAIL.MATCH.GOAL();
								goal.clock = ( int ) j[ "06" ][ key ][ "04" ][ goal_key ][ "00" ];
								// ★注意★アウェイ試合記録のチーム情報は反転させる
								goal.team = ( int ) j[ "06" ][ key ][ "04" ][ goal_key ][ "01" ];
                                // Only 0 and 1 are swapped; any other team value passes through
                                // unchanged.
                                if(goal.team == 0) {
                                    goal.team = 1;
                                } else if (goal.team == 1) {
                                    goal.team = 0;
                                }
                                
								goal.scorer = ( int ) j[ "06" ][ key ][ "04" ][ goal_key ][ "02" ];
								goal.assist = ( int ) j[ "06" ][ key ][ "04" ][ goal_key ][ "03" ];
								
								if ( 99 == goal.assist ) {
									goal.assist = -1; // アシスト99は存在しないアシストを表す
								}
								match.goals.Add( goal );
							}
							// ゴールを時間順にソートする
							match.goals.Sort( delegate( EVENT_HISTORY_DETAIL.MATCH.GOAL _a , EVENT_HISTORY_DETAIL.MATCH.GOAL _b ) {
								return ( _a.clock - _b.clock );
							} );

							// 1試合分のゴール情報をリスト化して保存.
							List<LANTEBEX.MatchEvent> goal_history = new List<LANTEBEX.MatchEvent>( );
							// As with home matches, each timeline here follows the flipped team
							// values.
							foreach(EVENT_HISTORY_DETAIL.MATCH.GOAL goal_data in match.goals ) {
								LANTEBEX.MatchEvent me = new LANTEBEX.MatchEvent( );
								me.clock_time = goal_data.clock;
								me.team_side = ( LANTEBEX.TEAM_SIDE )goal_data.team;
								me.eventID = 0;
								me.scorer = goal_data.scorer;
								me.assist = goal_data.assist;
								me.scorer_goals_today = 0;
								me.isLoopShoot = false;
								me.isFreeKick = false;
								goal_history.Add( me );
							}
							{
								MatchHistory mh = new MatchHistory( goal_history );
								match_histories_away.Add( mh );
							}
						}

						this.event_history_detail.matches_away.Add( match );
					}

					// Sorted by match number in the same way as the home matches.
					this.event_history_detail.matches_away.Sort( delegate( EVENT_HISTORY_DETAIL.MATCH _a, EVENT_HISTORY_DETAIL.MATCH _b ) {
						return _a.match_index - _b.match_index;
					} );
				}
			}
			catch (Exception) {
				// A failure at any point drops the whole detail, but timeline lists already
				// cleared or filled stay as they are.
				this.event_history_detail = null;
			}
        }
	}

	// 試合が終わったことをサーバに通知.
	public int match_over_error;
	/// <summary>
	/// Stores the server code; a reply that is not an object leaves the previous value, and a parse
	/// error stores -1.
	/// </summary>
	public void ResponseMatchOver(JsonData j) {
		if (j.IsObject) {
			try {
				this.match_over_error = (int) j[ "00" ];
			}
			catch (Exception) {
				this.match_over_error = -1;
			}
		}
	}

	// 現在編成中のデッキをフレンドイベントのレギュレーションに設置可能かチェックする
	// 戻り値は、0はOK、デッキレギュレーションNG、留学選手NG、AP_Cost超えNG、番号は順に割り振っています
	public int CheckCurrentDeckRegulation( RULE friend_event_rule ) {

		// The checks run in order and the first failure decides the result, so a deck that breaks
		// the regulation also being over cost still returns 1.
		int result = 0;
		// A null rule, or a rule of type NONE (for which ToRegulation returns null), skips the
		// regulation check.
		LdbRegulation frend_regulation = (friend_event_rule != null) ? friend_event_rule.ToRegulation() : null;
		// A regulation that has no rules or is not enabled also skips straight to the study-abroad
		// check.
		if (frend_regulation != null && frend_regulation.rules != null && frend_regulation.IsEnable() && !frend_regulation.CheckRegulations(true)) {
			result = 1;
		} else {
			// 留学中の選手がデッキにいるかチェック
			if (LDBManager.Instance.GetTable<LdbStudyAbroad>().CheckStudyingPlayerCurrentDeck()) {
				// Returned when the regulation passes but a player studying abroad is in the
				// current deck, whatever the deck cost.
				result = 2;
			} else {
				// 現在使用中のデッキの総AP-cost設置不可チェック
				if (!LDBManager.Instance.GetTable<LdbDeck>().CheckCurrentDeckCost()) {
					// Returned only when the first two checks pass and the current deck fails the
					// cost check.
					result = 3;
				}
			}
		}
		return result;
	}
}
