/*
 * Holds a Unity component's friend-related state: the friend list, a user-search hit, one other
 * user's team detail, a manager profile and friendly-match settings. Each public
 * Get/Require/Update/Start method starts a coroutine that issues a NetworkManager command, yields
 * once per frame until it finishes, then invokes a one-shot callback and clears it. The
 * Make/Response/Set methods turn LitJson data into these fields. Their objects are keyed by
 * two-digit strings ("00", "01", ...), and lists use the same keys for element indices.
 * _update_friend reads friend_list_update_result after its command finishes, so that value must
 * already be stored when the coroutine resumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LdbFriend : LDBTableBase {
	/// <summary>
	/// Wraps one match result's goal event list; match_histories holds one entry per match result.
	/// </summary>
	public struct MatchHistory {
		public List<LANTEBEX.MatchEvent> goal_data_list;
		public MatchHistory(List<LANTEBEX.MatchEvent> goal_list) { goal_data_list = goal_list; }
	}

	/// <summary>
	/// Filled by ResponseManagerProfile. When the response does not mark the profile browsable,
	/// only user_id and browsable are set and every other member keeps its default. deck_id is
	/// stored zero-based: the response value minus one.
	/// </summary>
	public class MANAGER_PROFILE {
		public bool browsable;
		public int user_id;
		public string team_name;
		public int stronghold;
		public int emblem;
		public int level;
		public int deck_id;
		public string deck_name;
		public int star;
		public int represent_match_record_win;
		public int represent_match_record_lose;
		public int represent_match_record_draw;
		public int friend_event_total_record_win;
		public int friend_event_total_record_lose;
		public int friend_event_total_record_draw;
		public string last_represent_name;
		public string last_represent_phase_name;
		public int last_represent_phase_rank;
		public int my_league;
		public int my_win_points;
		/// <summary>
		/// A value of 1 means league_ranking_last_order was read from the response; otherwise that
		/// order is set to -1.
		/// </summary>
		public int ranking_exist_flag;
		public int league_ranking_last_order;
		public TACTICAL_SKILL[] tactical_skills;
		public EX_TACTICAL_SKILL[] ex_tactical_skills;

		public class TACTICAL_SKILL {
			public int status;
			public int id;
			public int level;
		}

		public class EX_TACTICAL_SKILL {
			public int id;
			public int level;
		}
	}

	/// <summary>
	/// One row of the friend list built by MakeFriend; star_num is 0 when the response omits it.
	/// </summary>
	public struct Friend {
		public int user_id;
		public string team_name;
		public int level;
		public long league;
		public int league_class; // LeagueClass
		public int league_rank; // LeagueRank
		public string lastlogin;
		public int keyman_player_id;
		public int emblem;
		/// <summary>
		/// Cast straight from the response integer; IsFriend and GetFriendStockCount filter on it.
		/// </summary>
		public LdbFriend.FriendStatus status;
		public bool isBan;
		public int star_num; // Net:1.3.1
	}

	/// <summary>
	/// Built by ResponseUserDetail. players always has 11 entries, bench_players may be empty, and
	/// head_coach is a default GamePlayer when the response flags no coach.
	/// </summary>
	public struct FriendDetail {
		public int user_id;
		public string team_name;
		public int level;
		public int emblem_id;
		public int cost_max;
		public int league_class; // LeagueClass
		public long league_id;
		public int league_rank; // LeagueRank
		public LdbGame.Attribute attribute;
		public LdbGame.GamePlayer[] players;
		public LdbStudyAbroad.StudiedParam[] studied_param;
		public LdbGame.GamePlayer[] bench_players;
		public long bench_keyman_mng_id;
		public LdbGame.GamePlayer head_coach;
	}

	/// <summary>
	/// _update_friend sends these as ints. Reject, Dissolve and Cancel remove the user from the
	/// local list; any other value overwrites that user's status in place.
	/// </summary>
	public enum FriendStatus {
		Require = 1,
		WaitResponse = 2,
		Friend = 3,
		Reject = 4,
		Dissolve = 5,
		Cancel = 6,
		No = 7,
	}

	#region Event Handler
	public delegate void OnGetFriendDetailFinish();
	public delegate void OnGetFriendListFinish();
	public delegate void OnRequireFinish();
	public delegate void OnSearchUserFinish();
	public delegate void OnUpdateFinish();
	#endregion

	public struct SearchUsers {
		public int user_id;
		public string team_name;
		public int level;
		public long league;
		public int keyman_player_id;
		public int emblem;
		public int league_rank; // LeagueRank
		public int league_class; // LeagueClass
		public bool isBan;
		public int star_num; // Net:1.3.1
	}

	/// <summary>
	/// Stays 1 until SetFriendlyMatchInfo reads a value from a response.
	/// </summary>
	private int friendly_match_need_tp = 1;

	/// <summary>
	/// 対戦履歴(試合結果)のデータ
	/// </summary>
	public List<MatchHistory> match_histories = new List<MatchHistory>();

	/// <summary>
	/// Start sets this to an empty array so loops over it work before any list arrives. MakeFriend
	/// replaces it wholesale, and _update_friend may swap in a shorter copy.
	/// </summary>
	public Friend[] friend;

	public FriendDetail friend_detail;

	/// <summary>
	/// All callbacks are one-shot: each coroutine calls its handler once and then sets the field to
	/// null, so a caller assigns the handler again before every request.
	/// </summary>
	public OnRequireFinish onRequireFinish;
	public OnUpdateFinish onUpdateFinish;
	public OnGetFriendListFinish onGetFriendListFinish;

	private SearchUsers[] search_result;

	public OnSearchUserFinish onSearchUserFinish;
	public OnGetFriendDetailFinish onGetFriendDetailFinish;


	/// <summary>
	/// Written by ResponseFriendListUpdate. _update_friend changes the local list only when this is
	/// 0.
	/// </summary>
	public int friend_list_update_result;
	/// <summary>
	/// Written by ResponseFriendApply; nothing in this class reads it.
	/// </summary>
	public int friend_require_result;

	private void Start() {
		friend = new Friend[0];
	}

	/// <summary>
	/// Make friend list.
	/// </summary>
	public void MakeFriend(JsonData j) {
		// If the first entry's "00" is -1, the response is treated as an empty list; otherwise
		// every top-level child becomes one friend. Entries are addressed by index formatted with
		// D2, so 3 friends use keys "00", "01" and "02", and index 100 uses "100".
		int f = -1 != (int)j["00"]["00"] ? j.Count : 0;
		friend = new Friend[f];

		for (int i = 0; i < f; i++) {
			string key = string.Format("{0:D2}", i);

			friend[i].user_id = (int)j[key]["00"];
			friend[i].team_name = j[key]["01"].ToString();
			friend[i].level = (int)j[key]["02"];
			// Parsing the text accepts the number whether LitJson stored it as an int or a long.
			friend[i].league = long.Parse(j[key]["03"].ToString());
			friend[i].lastlogin = j[key]["04"].ToString();
			friend[i].keyman_player_id = (int)j[key]["05"];
			friend[i].emblem = (int)j[key]["06"];
			friend[i].status = (FriendStatus)(int)j[key]["07"];
			friend[i].league_class = (int)j[key]["08"];
			friend[i].league_rank = (int)j[key]["09"];
			friend[i].isBan = (0 != (int)j[key]["10"]);
			// Key "11" may be absent from an entry, in which case star_num is set to 0.
			if(((IDictionary)j[key]).Contains("11"))
			{
				friend[i].star_num = (int)j[key]["11"];
			}
			else{
				friend[i].star_num = 0;
			}
		}
	}

	/// <summary>
	/// Require to be friend.
	/// </summary>
	public void RequireFriend(int user_id) {
		StartCoroutine(_require_friend(user_id));
	}

	/// <summary>
	/// Impl friend to be friend.
	/// </summary>
	IEnumerator _require_friend(int user_id) {
		// Polls the command once per frame; the coroutine ends in the same frame the command
		// reports finished.
		NetworkManager nm = NetworkManager.Instance;

		NwCmdFriendApply nc = nm.GetCmd<NwCmdFriendApply>();
		nc.ExecCmd(user_id);
		while (!nc.IsFinished()) {
			yield return null;
		}
		// The callback below runs whether or not the command reported an error.
		if (nc.IsError()) {
			//Error
		}
		// Cleared after the call so a later request does not fire a stale handler.
		if (null != onRequireFinish) {
			onRequireFinish();
			onRequireFinish = null;
		}
	}

	/// <summary>
	/// Update status for the user. (OK, Deny, bad request)
	/// </summary>
	public void UpdateFriend(int user_id, FriendStatus status) {
		StartCoroutine(_update_friend(user_id, status));
	}

	IEnumerator _update_friend(int user_id, FriendStatus status) {
		NetworkManager nm = NetworkManager.Instance;

		NwCmdFriendListUpdate nc = nm.GetCmd<NwCmdFriendListUpdate>();
		nc.ExecCmd(user_id, (int)status);
		while (!nc.IsFinished()) {
			yield return null;
		}
		if (nc.IsError()) {
			//Error
		}

		// Finds the first list index with this user id. If the user is not in the local list,
		// target_id stays -1 and nothing is changed locally.
		int target_id = -1;
		for (int i = 0; i < friend.Length; i++) {
			if (friend[i].user_id == user_id) {
				target_id = i;
				break;
			}
		}
		// Requires both a locally known user and a stored server result of 0. Any other result
		// leaves the list untouched, but the callback still runs.
		if (-1 != target_id && 0 == friend_list_update_result) {
			switch (status) {
			case FriendStatus.Reject:
			case FriendStatus.Dissolve:
			case FriendStatus.Cancel: {
					// Builds an array one element shorter, copying every entry except the target.
					// With 4 friends and target_id 1, the new array holds old entries 0, 2 and 3.
					int len = friend.Length - 1;
					Friend[] t = new Friend[len];
					int a = 0;
					for (int i = 0; i < friend.Length; i++) {
						if (i != target_id) {
							t[a++] = friend[i];
						}
					}
					friend = t;
				}
				break;
			
			default:
				// Require, WaitResponse, Friend and No keep the entry and only replace its status.
				friend[target_id].status = status;
				break;
			}
		}

		if (null != onUpdateFinish) {
			onUpdateFinish();
			onUpdateFinish = null;
		}
	}

	/// <summary>
	/// Gets the friend list.
	/// </summary>
	public void GetFriendList() {
		StartCoroutine(_get_friend_list());
	}

	IEnumerator _get_friend_list() {
		NetworkManager nm = NetworkManager.Instance;

		NwCmdFriendList nc = nm.GetCmd<NwCmdFriendList>();
		nc.ExecCmd();
		while (!nc.IsFinished()) {
			yield return null;
		}
		// Fires once the command finishes, with no error check; the one-shot handler is then
		// dropped.
		if (null != onGetFriendListFinish) {
			onGetFriendListFinish();
			onGetFriendListFinish = null;
		}
	}


	/// <summary>
	/// Gets the search result.
	/// </summary>
	/// <value>The search result.</value>
	public SearchUsers[] Search_result { get { return search_result; } }

	/// <summary>
	/// Convert JSON data to search result.
	/// </summary>
	public void ResponseSearch(JsonData j) {
		// The response is a single object, not a list. Its "00" value works as both the hit test
		// and the user id: a positive id produces a one-element result. A non-object response, or
		// "00" at 0 or below, gives an empty array.
		if (j.IsObject) {
			int f = (int)j["00"];
			if (0 < f) {
				int a = 0;
				int b = 1;
				search_result = new SearchUsers[b];

				for (int i = a; i < b; i++) {
					// This is the same "00" value used as the hit test above, so the result's user
					// id is always positive.
					search_result[i].user_id = (int)j["00"];
					search_result[i].team_name = j["01"].ToString();
					search_result[i].level = (int)j["02"];
					search_result[i].league = long.Parse(j["03"].ToString());
					search_result[i].keyman_player_id = (int)j["04"];
					search_result[i].emblem = (int)j["05"];
					search_result[i].league_rank = (int)j["06"];
					search_result[i].league_class = (int)j["07"];
					search_result[i].isBan = (0 != (int)j["08"]);
					// Key "09" is optional; star_num falls back to 0.
					if (((IDictionary)j).Contains("09")) {
						search_result[i].star_num = (int)j["09"];
					} else {
						search_result[i].star_num = 0;
					}
				}
			} else {
				search_result = new SearchUsers[0];
			}
		} else {
			search_result = new SearchUsers[0];
		}
	}

	/// <summary>
	/// Starts the search user.
	/// </summary>
	/// <param name="search_code">Search code.</param>
	public void StartSearchUser(int search_code) {
		// The outcome is read through Search_result once onSearchUserFinish fires.
		StartCoroutine(_start_search_user(search_code));
	}

	IEnumerator _start_search_user(int search_code) {
		NetworkManager nm = NetworkManager.Instance;

		NwCmdSearchUserId nc = nm.GetCmd<NwCmdSearchUserId>();
		nc.ExecCmd(search_code);
		while (!nc.IsFinished()) {
			yield return null;
		}
		if (null != onSearchUserFinish) {
			onSearchUserFinish();
			onSearchUserFinish = null;
		}
	}

	/// <summary>
	/// Convert JSON data to friend detail.
	/// </summary>
	public void ResponseUserDetail(JsonData j, int user_id) {
		// user_id comes from the parameter, not the JSON. Key "08" holds one list of players in
		// order: 11 starters, then bench players, then the head coach when "10" is 1.
		friend_detail.user_id = user_id;
		friend_detail.team_name = j["00"].ToString();
		friend_detail.level = (int)j["01"];
		friend_detail.emblem_id = (int)j["02"];
		friend_detail.cost_max = (int)j["03"];
		friend_detail.league_class = (int)j["04"];
		friend_detail.league_id = long.Parse(j["05"].ToString());
		friend_detail.league_rank = (int)j["06"];
		friend_detail.attribute = (LdbGame.Attribute)(int)j["07"];

		LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();

		// Every entry of "08" is parsed before being split into starters, bench and coach.
		int gp_len = j["08"].Count;
		LdbGame.GamePlayer[] t_gp = new LdbGame.GamePlayer[gp_len];
		for (int i = 0; i < gp_len; i++) {
			string key = string.Format("{0:D2}", i);

			// Parsed from text, like league, so either int or long storage is accepted.
			t_gp[i].player_mng_id = long.Parse(j["08"][key]["00"].ToString());
			t_gp[i].player_id = (int)j["08"][key]["01"];
			t_gp[i].level = (int)j["08"][key]["02"];
			// Experience, required experience and keyman skill level are not in the response and
			// are fixed at 0, 10 and 1.
			t_gp[i].exp = 0;
			t_gp[i].required_exp = 10;
			t_gp[i].skill_keyman_id = (int)j["08"][key]["03"];
			t_gp[i].skill_keyman_level = 1;
			t_gp[i].skill_id_1 = (int)j["08"][key]["04"];
			t_gp[i].skill_level_1 = (int)j["08"][key]["05"];
			t_gp[i].skill_id_2 = (int)j["08"][key]["06"];
			t_gp[i].skill_level_2 = (int)j["08"][key]["07"];
			// Net:14.1 skill追加分
			t_gp[i].skill_id_3 = (int)j["08"][key]["43"];
			t_gp[i].skill_level_3 = (int)j["08"][key]["44"];
			
			// 13シーズン追加
			if (((IDictionary)j["08"][key]).Contains("49")) {
				t_gp[i].skill_id_4 = (int)j["08"][key]["49"];
			} else {
				t_gp[i].skill_id_4 = -1;
			}
			if (((IDictionary)j["08"][key]).Contains("50")) {
				t_gp[i].skill_level_4 = (int)j["08"][key]["50"];
			} else {
				t_gp[i].skill_level_4 = -1;
			}
			
			// Current stats are keys "08" through "22" plus costup at "47"; bonus stats follow at
			// "23" through "37" plus costup at "48".
			t_gp[i].current.shoot = (int)j["08"][key]["08"];
			t_gp[i].current.dribble = (int)j["08"][key]["09"];
			t_gp[i].current.pass = (int)j["08"][key]["10"];
			t_gp[i].current.tackle = (int)j["08"][key]["11"];
			t_gp[i].current.passcut = (int)j["08"][key]["12"];
			t_gp[i].current.saving = (int)j["08"][key]["13"];
			t_gp[i].current.highball = (int)j["08"][key]["14"];
			t_gp[i].current.pksave = (int)j["08"][key]["15"];
			t_gp[i].current.feed = (int)j["08"][key]["16"];
			t_gp[i].current.response = (int)j["08"][key]["17"];
			t_gp[i].current.stamina = (int)j["08"][key]["18"];
			t_gp[i].current.power = (int)j["08"][key]["19"];
			t_gp[i].current.speed = (int)j["08"][key]["20"];
			t_gp[i].current.offense = (int)j["08"][key]["21"];
			t_gp[i].current.defence = (int)j["08"][key]["22"];
			t_gp[i].current.costup = (int)j["08"][key]["47"];
			t_gp[i].bonus.shoot = (int)j["08"][key]["23"];
			t_gp[i].bonus.dribble = (int)j["08"][key]["24"];
			t_gp[i].bonus.pass = (int)j["08"][key]["25"];
			t_gp[i].bonus.tackle = (int)j["08"][key]["26"];
			t_gp[i].bonus.passcut = (int)j["08"][key]["27"];
			t_gp[i].bonus.saving = (int)j["08"][key]["28"];
			t_gp[i].bonus.highball = (int)j["08"][key]["29"];
			t_gp[i].bonus.pksave = (int)j["08"][key]["30"];
			t_gp[i].bonus.feed = (int)j["08"][key]["31"];
			t_gp[i].bonus.response = (int)j["08"][key]["32"];
			t_gp[i].bonus.stamina = (int)j["08"][key]["33"];
			t_gp[i].bonus.power = (int)j["08"][key]["34"];
			t_gp[i].bonus.speed = (int)j["08"][key]["35"];
			t_gp[i].bonus.offense = (int)j["08"][key]["36"];
			t_gp[i].bonus.defence = (int)j["08"][key]["37"];
			t_gp[i].bonus.costup = (int)j["08"][key]["48"];
			
			// Keys "38" and "39" are raw position codes mapped through LdbGame.ConvPlayerPos into
			// x and y.
			Vector2 pos = new Vector2();
			pos.x = ldb_game.ConvPlayerPos((int)j["08"][key]["38"]);
			pos.y = ldb_game.ConvPlayerPos((int)j["08"][key]["39"]);
			t_gp[i].field_pos = pos;
			
			t_gp[i].studied_count = (int)j["08"][key]["41"];
			t_gp[i].is_studying = (int)j["08"][key]["42"];
			
			// クラブチーム毎の留学パラメータ
			int len = !string.IsNullOrEmpty(j["08"][key]["40"].ToString()) ? j["08"][key]["40"].Count : 0;
			if (0 < len && -1 == (int)j["08"][key]["40"]["00"]["00"])
				len = 0;
			t_gp[i].studied_param = new LdbStudyAbroad.StudiedParam[len];
			for (int c = 0; c < len; c++) {
				string _key = string.Format("{0:D2}", c);
				
				t_gp[i].studied_param[c].club_id = (int)j["08"][key]["40"][_key]["00"];
				t_gp[i].studied_param[c].bonus.shoot_bonus = (int)j["08"][key]["40"][_key]["01"]["00"];
				t_gp[i].studied_param[c].bonus.dribble_bonus = (int)j["08"][key]["40"][_key]["01"]["01"];
				t_gp[i].studied_param[c].bonus.pass_bonus = (int)j["08"][key]["40"][_key]["01"]["02"];
				t_gp[i].studied_param[c].bonus.tackle_bonus = (int)j["08"][key]["40"][_key]["01"]["03"];
				t_gp[i].studied_param[c].bonus.passcut_bonus = (int)j["08"][key]["40"][_key]["01"]["04"];
				t_gp[i].studied_param[c].bonus.saving_bonus = (int)j["08"][key]["40"][_key]["01"]["05"];
				t_gp[i].studied_param[c].bonus.highball_bonus = (int)j["08"][key]["40"][_key]["01"]["06"];
				t_gp[i].studied_param[c].bonus.pk_save_bonus = (int)j["08"][key]["40"][_key]["01"]["07"];
				t_gp[i].studied_param[c].bonus.feed_bonus = (int)j["08"][key]["40"][_key]["01"]["08"];
				t_gp[i].studied_param[c].bonus.response_bonus = (int)j["08"][key]["40"][_key]["01"]["09"];
				t_gp[i].studied_param[c].bonus.stamina_bonus = (int)j["08"][key]["40"][_key]["01"]["10"];
				t_gp[i].studied_param[c].bonus.power_bonus = (int)j["08"][key]["40"][_key]["01"]["11"];
				t_gp[i].studied_param[c].bonus.speed_bonus = (int)j["08"][key]["40"][_key]["01"]["12"];
				t_gp[i].studied_param[c].bonus.offense_bonus = (int)j["08"][key]["40"][_key]["01"]["13"];
				t_gp[i].studied_param[c].bonus.defence_bonus = (int)j["08"][key]["40"][_key]["01"]["14"];
				
				// Same empty rule for the ability list, but here the elements are plain ints, so
				// the -1 marker is the first element itself rather than its "00" child.
				int _len = !string.IsNullOrEmpty(j["08"][key]["40"][_key]["02"].ToString()) ? j["08"][key]["40"][_key]["02"].Count : 0;
				if (0 < _len && -1 == (int)j["08"][key]["40"][_key]["02"]["00"])
					_len = 0;
				t_gp[i].studied_param[c].get_ability_id = new int[_len];
				for (int s = 0; s < _len; s++) {
					string __key = string.Format("{0:D2}", s);
					
					t_gp[i].studied_param[c].get_ability_id[s] = (int)j["08"][key]["40"][_key]["02"][__key];
				}
				t_gp[i].studied_param[c].country_id = (int)j["08"][key]["40"][_key]["03"];
			}
			
			t_gp[i].skill_coach = (int)j["08"][key]["45"];
			
			// Team colors in "46" use the same empty-list rule as "40"; type is always 0 here.
			int tc_len = !string.IsNullOrEmpty(j["08"][key]["46"].ToString()) ? j["08"][key]["46"].Count : 0;
			if (0 < tc_len && -1 == (int)j["08"][key]["46"]["00"]["00"])
				tc_len = 0;
			t_gp[i].team_color = new LdbMyPlayer.TeamColor[tc_len];
			for (int j2 = 0; j2 < tc_len; j2++) {
				string _key = string.Format("{0:D2}", j2);
				
				t_gp[i].team_color[j2].id = (int)j["08"][key]["46"][_key]["00"];
				t_gp[i].team_color[j2].level = (int)j["08"][key]["46"][_key]["01"];
				t_gp[i].team_color[j2].type = 0;
			}
		}
		
		// The first 11 parsed entries become the starters, so a list shorter than 11 throws an
		// index error.
		friend_detail.players = new LdbGame.GamePlayer[11];
		for (int i = 0; i < 11; i++) {
			friend_detail.players[i] = t_gp[i];
		}
		
		// 1 means the last entry of "08" is the head coach; this is subtracted from the bench
		// length below.
		int is_coach_set = (int)j["10"];
		
		// A bench is built only when the bench keyman id is positive. Its length is gp_len - 11 -
		// is_coach_set: with 17 entries and a coach, the bench is indexes 11 to 15 and the coach
		// is at 16.
		friend_detail.bench_keyman_mng_id = long.Parse(j["09"].ToString());
		if (0 < friend_detail.bench_keyman_mng_id) {
			int bench_len = (gp_len - 11 - is_coach_set);
			friend_detail.bench_players = new LdbGame.GamePlayer[bench_len];
			for (int i = 0; i < bench_len; i++) {
				friend_detail.bench_players[i] = t_gp[11 + i];
			}
		} else {
			friend_detail.bench_players = new LdbGame.GamePlayer[0];
		}
		
		// The coach sits right after the bench. When the bench is empty because the keyman id was
		// not positive, the coach is read from index 11.
		if (1 == is_coach_set) {
			friend_detail.head_coach = t_gp[11 + friend_detail.bench_players.Length];
		} else {
			// With no coach flagged, head_coach is a default GamePlayer.
			friend_detail.head_coach = new LdbGame.GamePlayer();
		}
	}

	/// <summary>
	/// Gets the friend detail.
	/// </summary>
	public void GetFriendDetail(int target_user_id) {
		StartCoroutine(_get_friend_detail(target_user_id));
	}

	IEnumerator _get_friend_detail(int target_user_id) {
		NetworkManager nm = NetworkManager.Instance;

		NwCmdUserDetail nc = nm.GetCmd<NwCmdUserDetail>();
		nc.ExecCmd(target_user_id);
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (null != onGetFriendDetailFinish) {
			onGetFriendDetailFinish();
			onGetFriendDetailFinish = null;
		}
	}


	/// <summary>
	/// Friends the list update.
	/// </summary>
	public void ResponseFriendListUpdate(JsonData j) {
		// Stored here and checked by _update_friend after its command finishes.
		friend_list_update_result = (int)j["00"];
	}

	/// <summary>
	/// Friends the apply.
	/// </summary>
	public void ResponseFriendApply(JsonData j) {
		// Stored for callers; this class does not read it.
		friend_require_result = (int)j["00"];
	}

	/// <summary>
	/// Gets the stock count of friends and requests.
	/// </summary>
	public int GetFriendStockCount() {
		// Counts entries whose status is Friend or Require; WaitResponse and the remaining
		// statuses are not counted.
		int stock = 0;
		for (int i = 0; i < friend.Length; i++) {
			FriendStatus t = friend[i].status;
			if (t == FriendStatus.Friend || t == FriendStatus.Require) {
				stock++;
			}
		}
		return stock;
	}

	/// <summary>
	/// ユーザIDから友だちかの確認
	/// </summary>
	public bool IsFriend(int userId) {
		// Only an entry with status Friend counts; a user with a pending status returns false.
		foreach (Friend frnd in friend) {
			if (frnd.user_id == userId && frnd.status == FriendStatus.Friend) {
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Sets the bench players.
	/// </summary>
	private void SetBenchPlayersDummy() {
		// Fills two bench players with fixed synthetic values: for i = 1, player_id is 101, level
		// is 11, keyman skill is 101 and the two skills are 151 and 201. slen and _len are 0, so
		// the study-parameter loops never run and each array stays empty.
		int len = 2;
		friend_detail.bench_players = new LdbGame.GamePlayer[len];
		
		for(int i = 0; i < len; i++) {
			friend_detail.bench_players[i].player_mng_id = 0L;
			friend_detail.bench_players[i].player_id = 100 * i + 1;
			friend_detail.bench_players[i].level = i + 10;
			friend_detail.bench_players[i].exp = 0;
			friend_detail.bench_players[i].required_exp = 10;
			friend_detail.bench_players[i].skill_keyman_id = 100 + i;
			friend_detail.bench_players[i].skill_keyman_level = 1;
			friend_detail.bench_players[i].skill_id_1 = 150 + i;
			friend_detail.bench_players[i].skill_level_1 = 1;
			friend_detail.bench_players[i].skill_id_2 = 200 + i;
			friend_detail.bench_players[i].skill_level_2 = 1;
			friend_detail.bench_players[i].skill_id_3 = -1;
			friend_detail.bench_players[i].skill_level_3 = -1;
			friend_detail.bench_players[i].current.shoot = 10;
			friend_detail.bench_players[i].current.dribble = 10;
			friend_detail.bench_players[i].current.pass = 10;
			friend_detail.bench_players[i].current.tackle = 10;
			friend_detail.bench_players[i].current.passcut = 10;
			friend_detail.bench_players[i].current.saving = 10;
			friend_detail.bench_players[i].current.highball = 10;
			friend_detail.bench_players[i].current.pksave = 10;
			friend_detail.bench_players[i].current.feed = 10;
			friend_detail.bench_players[i].current.response = 10;
			friend_detail.bench_players[i].current.stamina = 10;
			friend_detail.bench_players[i].current.power = 10;
			friend_detail.bench_players[i].current.speed = 10;
			friend_detail.bench_players[i].current.offense = 10;
			friend_detail.bench_players[i].current.defence = 10;
			friend_detail.bench_players[i].bonus.shoot = 20;
			friend_detail.bench_players[i].bonus.dribble = 20;
			friend_detail.bench_players[i].bonus.pass = 20;
			friend_detail.bench_players[i].bonus.tackle = 20;
			friend_detail.bench_players[i].bonus.passcut = 20;
			friend_detail.bench_players[i].bonus.saving = 20;
			friend_detail.bench_players[i].bonus.highball = 20;
			friend_detail.bench_players[i].bonus.pksave = 20;
			friend_detail.bench_players[i].bonus.feed = 20;
			friend_detail.bench_players[i].bonus.response = 20;
			friend_detail.bench_players[i].bonus.stamina = 20;
			friend_detail.bench_players[i].bonus.power = 20;
			friend_detail.bench_players[i].bonus.speed = 20;
			friend_detail.bench_players[i].bonus.offense = 20;
			friend_detail.bench_players[i].bonus.defence = 20;
			Vector2 pos = new Vector2();
			pos.x = 0f;
			pos.y = 0f;
			friend_detail.bench_players[i].field_pos = pos;
			friend_detail.bench_players[i].studied_count = 0;
			friend_detail.bench_players[i].is_studying = 0;
			
			int slen = 0;
			friend_detail.bench_players[i].studied_param = new LdbStudyAbroad.StudiedParam[slen];
			for (int s = 0; s < slen; s++) {
				friend_detail.bench_players[i].studied_param[s].club_id = i;
				friend_detail.bench_players[i].studied_param[s].bonus.shoot_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.dribble_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.pass_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.tackle_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.passcut_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.saving_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.highball_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.pk_save_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.feed_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.response_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.stamina_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.power_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.speed_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.offense_bonus = 50;
				friend_detail.bench_players[i].studied_param[s].bonus.defence_bonus = 50;
				
				int _len = 0;
				friend_detail.bench_players[i].studied_param[s].get_ability_id = new int[_len];
				for (int c = 0; c < _len; c++) {
					friend_detail.bench_players[i].studied_param[s].get_ability_id[c] = i;
				}
				friend_detail.bench_players[i].studied_param[s].country_id = 0;
			}
		}
	}

	/// <summary>
	/// Null while a request is in flight, since GetManagerProfile clears it, and after a parse that
	/// threw.
	/// </summary>
	public MANAGER_PROFILE manager_profile = null;
	public System.Action onGetManagerProfileFinish = null;

	/// <summary>
	/// プロフィール情報を取得
	/// </summary>
	/// <param name="target_user_id"></param>
	public void GetManagerProfile(int target_user_id) {
		// Cleared first so a profile from an earlier target does not remain. It stays null if
		// ResponseManagerProfile receives a non-object or fails.
		manager_profile = null;

		StartCoroutine(_get_manager_profile(target_user_id));
	}

	IEnumerator _get_manager_profile(int target_user_id) {
		NetworkManager nm = NetworkManager.Instance;

		NwCmdManagerProfile nc = nm.GetCmd<NwCmdManagerProfile>();
		nc.ExecCmd(target_user_id);
		while (!nc.IsFinished()) {
			yield return null;
		}

		if (null != onGetManagerProfileFinish) {
			onGetManagerProfileFinish();
			onGetManagerProfileFinish = null;
		}
	}

	/// <summary>
	/// サーバーから返って来た情報の解析
	/// </summary>
	/// <param name="j"></param>
	public void ResponseManagerProfile(JsonData j, int _target_user_id) {
		// A non-object response leaves manager_profile as it was, which is null after
		// GetManagerProfile.
		if (j.IsObject) {
			try {
				manager_profile = new MANAGER_PROFILE();
				manager_profile.user_id = _target_user_id;
				// Key "09" equal to 1 marks the profile browsable; a missing key or any other
				// value means not browsable, and nothing else is parsed.
				if (((IDictionary)j).Contains("09")) {
					// 閲覧の可否
					manager_profile.browsable = (1 == (int)j["09"]);
				} else {
					manager_profile.browsable = false;
				}
				if (manager_profile.browsable) {
					// 登録チーム名
					manager_profile.team_name = j["00"].ToString();
					// チーム拠点
					manager_profile.stronghold = (int)j["01"];
					// 紋章ID
					manager_profile.emblem = (int)j["02"];
					// 監督レベル
					manager_profile.level = (int)j["03"];
					// デッキ番号
					manager_profile.deck_id = (int)j["04"] - 1;
					// スター
					manager_profile.star = (int)j["05"];
					// 代表対戦記録（勝敗分引き分け）
					int rep_win = (int)j["06"]["00"];
					// Key "06" groups representative-match data: win, lose and draw counts at "00"
					// to "02", then name, phase name and phase rank at "03" to "05".
					manager_profile.represent_match_record_win = rep_win;
					int rep_lose = (int)j["06"]["01"];
					manager_profile.represent_match_record_lose = rep_lose;
					int rep_draw = (int)j["06"]["02"];
					manager_profile.represent_match_record_draw = rep_draw;
					// 代表者の名称
					manager_profile.last_represent_name = j["06"]["03"].ToString();
					// 代表者の最終参加状況：ディヴィジョン名
					manager_profile.last_represent_phase_name = j["06"]["04"].ToString();
					// 代表者の最終参加状況：順位
					manager_profile.last_represent_phase_rank = (int)j["06"]["05"];
					// リーグ情報：自分の所属リーグ
					manager_profile.my_league = (int)j["07"]["00"];
					// リーグ情報：自分の所属リーグの累積Win Pt
					manager_profile.my_win_points = (int)j["07"]["01"];
					// リーグ情報：自分がランキング情報を持っているか
					manager_profile.ranking_exist_flag = (int)j["07"]["02"];
					// リーグ情報：自分がランキング情報を持っていれば、自分の最終順位のorderが入っているが、もってない時ははいっていない
					if (manager_profile.ranking_exist_flag == 1 && j["07"]["03"] != null) {
						// Read only when the ranking flag is 1 and the key is present; otherwise
						// the order is -1.
						manager_profile.league_ranking_last_order = (int)j["07"]["03"];
					} else {
						manager_profile.league_ranking_last_order = -1;
					}
					// 戦術スキル
					int ts_len = j["08"]["00"].Count;
					// Tactical skills come from "08"/"00" as a list of entries, each holding
					// status, id and level.
					manager_profile.tactical_skills = new MANAGER_PROFILE.TACTICAL_SKILL[ts_len];
					for (int i = 0; i < ts_len; i++) {
						string key = string.Format("{0:D2}", i);
						manager_profile.tactical_skills[i] = new MANAGER_PROFILE.TACTICAL_SKILL();
						manager_profile.tactical_skills[i].status = (int)j["08"]["00"][key]["00"];
						manager_profile.tactical_skills[i].id = (int)j["08"]["00"][key]["01"];
						manager_profile.tactical_skills[i].level = (int)j["08"]["00"][key]["02"];
					}
					// 追加戦術スキル
					ts_len = j["08"]["01"].Count;
					// Extra tactical skills come from "08"/"01", each holding only id and level.
					manager_profile.ex_tactical_skills = new MANAGER_PROFILE.EX_TACTICAL_SKILL[ts_len];
					for (int i = 0; i < ts_len; i++) {
						string key = string.Format("{0:D2}", i);
						manager_profile.ex_tactical_skills[i] = new MANAGER_PROFILE.EX_TACTICAL_SKILL();
						manager_profile.ex_tactical_skills[i].id = (int)j["08"]["01"][key]["00"];
						manager_profile.ex_tactical_skills[i].level = (int)j["08"]["01"][key]["01"];
					}
					// デッキ名称
					if (((IDictionary)j).Contains("10") && !string.IsNullOrEmpty(j["10"].ToString())) {
						// Key "10" is optional; a missing or empty value gives string.Empty.
						manager_profile.deck_name = j["10"].ToString();
					} else {
						manager_profile.deck_name = string.Empty;
					}

					//フレンド戦記録
					if(((IDictionary)j).Contains("11") && !string.IsNullOrEmpty(j["11"].ToString()))
					{
						// Key "11" holds friend-event win, lose and draw totals; when missing or
						// empty, all three are 0.
						manager_profile.friend_event_total_record_win = (int)j["11"]["00"];
						manager_profile.friend_event_total_record_lose = (int)j["11"]["01"];
						manager_profile.friend_event_total_record_draw = (int)j["11"]["02"];
					}
					else
					{
						manager_profile.friend_event_total_record_win = 0;
						manager_profile.friend_event_total_record_lose = 0;
						manager_profile.friend_event_total_record_draw = 0;
					}
				}
			} catch (Exception) {
				// Any exception, such as a missing key or a failed cast, discards the whole
				// profile, so a partly filled one is never kept.
				manager_profile = null;
			}
		}
	}

	/// <summary>
	/// Stays false until SetFriendlyMatchInfo reads a 1 from the response.
	/// </summary>
	bool is_open_friendly_match = false;

	public bool IsOpenFriendlyMatch {
		get { return is_open_friendly_match; }
	}

	public int FriendlyMatchNeedTp {
		get { return friendly_match_need_tp; }
	}

	/// <summary>
	/// Reads key "02": "00" equal to 1 opens friendly matches, and "01" is the TP cost. Exceptions
	/// are swallowed, so a value assigned before the throw stays; if "01" fails, the open flag is
	/// updated while the TP keeps its previous value.
	/// </summary>
	public void SetFriendlyMatchInfo(JsonData j) {
		if (j.IsObject) {
			try {
				// つながり（フレンド）戦の開催状況
				is_open_friendly_match = (1 == (int)j["02"]["00"]);
				// フレンド戦に必要なTP
				friendly_match_need_tp = (int)j["02"]["01"];
			} catch (Exception) {
			}
		}
	}
}
