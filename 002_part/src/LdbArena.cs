/*
 * Holds the client-side state of the arena mode and fills it from server JSON replies, whose
 * members are keyed by two-digit strings such as "00" and "01". Entry, GetInfo, ChangeOpponent,
 * ChangeConditions and Finish each start a coroutine. The coroutine runs a network command from
 * NetworkManager, polls it once per frame until IsFinished, and then invokes the caller's
 * callback. The Action<int> callbacks receive an error field that only the matching Response
 * method writes, so they report whatever that method last stored. Lists inside replies end at the
 * first entry whose leading value is -1, and parsed entries are sorted by order, win count or lose
 * count before they are stored. Every Response method wraps its parsing in try/catch, so on a
 * malformed reply, fields the catch block does not reset keep the values assigned before the
 * failing read.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The list and object getters return the live fields rather than copies, so a caller that changes
/// a returned list changes this table's state.
/// </summary>
public class LdbArena : LDBTableBase
{
	/// <summary>
	/// Set only by ResponseApplStart, to true when "137"/"01" equals 1, and cleared by the fallback
	/// branch of ResponseMyPage.
	/// </summary>
	private bool is_arena_open = false;
	/// <summary>
	/// Written by ResponseInfo and consumed by the IsMatchIllegal getter, which clears it on each
	/// read.
	/// </summary>
	private bool is_match_illegal = false;
	private bool is_arena_entry = false;
	/// <summary>
	/// Remaining entries for the current period, refilled to entryable_count_max by
	/// ResetEntryableCount once the clock passes entryable_count_reset_date.
	/// </summary>
	private int entryable_count = 0;
	private int entryable_count_max = 3;
	/// <summary>
	/// Set to DateTime.MaxValue whenever the player has no entry, which makes the strict comparison
	/// in ResetEntryableCount never true.
	/// </summary>
	private DateTime entryable_count_reset_date = DateTime.MinValue;
	/// <summary>
	/// These initial values match the fallback values that ResponseMyPage restores when the reply
	/// lacks "42" or "43".
	/// </summary>
	private int entryable_level = 50;
	private int event_graphic_id_home = -1;
	/// <summary>
	/// The three counters are zeroed when a run ends: on the third loss in ResponseInfo, on a
	/// successful ResponseFinish, and on a new ResponseEntry.
	/// </summary>
	private int win_count = 0;
	private int lose_count = 0;
	private int successive_win_count = 0;
	private int use_cp = 1;
	/// <summary>
	/// Keeps this default only until ResponseInfo reads "05".
	/// </summary>
	private int clear_win_count = 20;
	private int desc_banner_id = 0;
	private int entry_banner_id = 0;
	private int event_desc_banner_id = 0;
	private string event_desc_text = string.Empty;

	/// <summary>
	/// Built from "06" by ResponseInfo. ResponseChangeOpponent later replaces the opponent and its
	/// change count and cost, and ResponseChangeConditions replaces the condition lists and
	/// need_gb_num_cnd.
	/// </summary>
	public class NEXT_MATCH
	{
		public int match_number;
		public int changable_count_op;
		public int need_gb_num_op;
		public int need_gb_num_cnd;
		public OPPONENT_INFO opponent;
		public List<ADDITIONAL_CONDITION> add_conds_profit;
		public List<ADDITIONAL_CONDITION> add_conds_unprofit;
		public int exp;
		public int coin;
		public LdbGame.Stock[] stocks;
		public LdbWeather.WeatherProb[] weather;
		/// <summary>
		/// Derived from weather rather than read directly: one pair per weather group id, holding
		/// the summed probability, sorted by group id from high to low.
		/// </summary>
		public List<KeyValuePair<int, float>> weather_pairs;
	}
	/// <summary>
	/// The three result values are copied as raw integers from the "01" sub-object of each history
	/// entry.
	/// </summary>
	public class MATCH_HISTORY
	{
		public int match_number;
		public int match_result_1;
		public int match_result_2;
		public int match_result_3;
		public OPPONENT_INFO opponent;
	}

	/// <summary>
	/// order is the only sort key used for rewards. An entry with bonus_type 10 always has num
	/// forced to 1, and bonus_type -1 marks the end of a reward list.
	/// </summary>
	public class REWARD_DATA
	{
		public int bonus_type;
		public int param;
		public string name;
		public int num;
		public int order;
	}
	/// <summary>
	/// win_count is the tier key, and tiers are sorted by it in ascending order.
	/// </summary>
	public class WIN_REWARD_DATA
	{
		public int win_count;
		public List<LdbArena.REWARD_DATA> rewards;
	}
	public class GUP_REWARD_DATA
	{
		public int win_count;
		public List<LdbArena.REWARD_DATA> rewards;
	}

	/// <summary>
	/// When keys "09", "10" or "11" are missing from a reply, total_offence and total_defence fall
	/// back to 0 and rate falls back to -1.
	/// </summary>
	public class OPPONENT_INFO
	{
		public int user_id;
		public string team_name;
		public int player_level;
		public int emblem;
		public long keyman_mng_id;
		public int keyman_mst_id;
		public int status_ban;
		public int league_id;
		public int star;
		public int total_offence;
		public int total_defence;
		public int rate;
	}
	/// <summary>
	/// lose_count is the tier key here, and tiers are sorted by it in ascending order.
	/// </summary>
	public class CLEAR_REWARD_DATA
	{
		public int lose_count;
		public List<LdbArena.REWARD_DATA> rewards;
	}
	/// <summary>
	/// type 1 places a condition in the profit list and type 0 in the unprofit list; any other type
	/// is parsed but stored in neither. text is taken from the skill master's description for
	/// skill_id.
	/// </summary>
	public class ADDITIONAL_CONDITION
	{
		public int order;
		public string text;
		public int type;
		public int skill_id;
	}

	/// <summary>
	/// ResponseInfo replaces this object as a whole, while the change responses mutate it in place,
	/// so a reference a caller held before GetInfo does not see later changes.
	/// </summary>
	private NEXT_MATCH next_match = new NEXT_MATCH();
	private List<MATCH_HISTORY> match_history = new List<MATCH_HISTORY>();
	/// <summary>
	/// The Response methods sometimes clear these lists and sometimes assign new list instances, so
	/// callers should read them through the getters again after each response instead of keeping
	/// references.
	/// </summary>
	private List<REWARD_DATA> gotten_defeat_rewards = new List<REWARD_DATA>();
	private List<REWARD_DATA> gotten_win_rewards = new List<REWARD_DATA>();
	private List<REWARD_DATA> gotten_gup_rewards = new List<REWARD_DATA>();
	private List<REWARD_DATA> gotten_clear_rewards = new List<REWARD_DATA>();
	private List<LdbGbDiscount.OWN_PASS> gotten_gb_cashback = new List<LdbGbDiscount.OWN_PASS>();

	public bool IsArenaOpen
	{
		get
		{
			return is_arena_open;
		}
	}
	/// <summary>
	/// Read-once flag: the getter returns the stored value and resets it, so a second read returns
	/// false until ResponseInfo sets it again.
	/// </summary>
	public bool IsMatchIllegal
	{
		get
		{
			bool res = is_match_illegal;
			is_match_illegal = false;
			return res;
		}
	}
	public bool IsArenaEntry
	{
		get
		{
			return is_arena_entry;
		}
	}
	public int EntryableCount
	{
		get
		{
			return entryable_count;
		}
	}
	public int EntryableCountMax
	{
		get
		{
			return entryable_count_max;
		}
	}
	public DateTime EntryableCountResetDate
	{
		get
		{
			return entryable_count_reset_date;
		}
	}
	/// <summary>
	/// Returns true only when it refills the count. For example, if GetNow is 15:30 on some day and
	/// the reset date lies before it, the count becomes entryable_count_max and the new reset date
	/// becomes 00:00 of the following day.
	/// </summary>
	public bool ResetEntryableCount()
	{
		LdbUser user_table = LDBManager.Instance.GetTable<LdbUser>();
		DateTime now = user_table.GetNow();
		// The comparison is strict, so a now exactly equal to the reset date does not refill.
		if (now > entryable_count_reset_date)
		{
			entryable_count = entryable_count_max;
			now = now.AddDays(1);
			// Rebuilding the value from year, month and day drops the time of day, so the next
			// reset is always at midnight.
			entryable_count_reset_date = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
			return true;
		}
		return false;
	}
	public int EntryableLevel
	{
		get
		{
			return entryable_level;
		}
	}
	public int EventGraphicIdHome
	{
		get
		{
			return event_graphic_id_home;
		}
	}
	public int WinCount
	{
		get
		{
			return win_count;
		}
	}
	public int LoseCount
	{
		get
		{
			return lose_count;
		}
	}
	public int SuccessiveWinCount
	{
		get 
		{
			return successive_win_count;
		}
	}
	public int UseCp
	{
		get
		{
			return use_cp;
		}
	}
	public int ClearWinCount
	{
		get
		{
			return clear_win_count;
		}
	}
	public int DescBannerId
	{
		get
		{
			return desc_banner_id;
		}
	}
	public int EntryBannerId
	{
		get
		{
			return entry_banner_id;
		}
	}
	public int EventDescBannerId
	{
		get
		{
			return event_desc_banner_id;
		}
	}
	public string EventDescText
	{
		get
		{
			return event_desc_text;
		}
	}
	public NEXT_MATCH NextMatch
	{
		get
		{
			return next_match;
		}
	}
	public List<MATCH_HISTORY> MatchHistory
	{
		get
		{
			return match_history;
		}
	}
	public List<REWARD_DATA> GetedDefeatRrewards
	{
		get
		{
			return gotten_defeat_rewards;
		}
	}
	public List<REWARD_DATA> GetedWinRrewards
	{
		get
		{
			return gotten_win_rewards;
		}
	}
	public List<REWARD_DATA> GetedGupRrewards
	{
		get
		{
			return gotten_gup_rewards;
		}
	}
	public List<REWARD_DATA> GetedClearRrewards
	{
		get
		{
			return gotten_clear_rewards;
		}
	}
	public List<LdbGbDiscount.OWN_PASS> GottenGbCashback
	{
		get
		{
			return gotten_gb_cashback;
		}
	}

	/// <summary>
	/// Master tables are rebuilt from scratch on each ResponseInfo, and their tiers are sorted by
	/// threshold.
	/// </summary>
	private List<REWARD_DATA> defeat_rewards_master = new List<REWARD_DATA>();
	private List<WIN_REWARD_DATA> win_rewards_master = new List<WIN_REWARD_DATA>();
	private List<GUP_REWARD_DATA> gup_rewards_master = new List<GUP_REWARD_DATA>();
	private List<CLEAR_REWARD_DATA> clear_rewards_master = new List<CLEAR_REWARD_DATA>();
	public List<REWARD_DATA> DefeatRrewardsMaster
	{
		get
		{
			return defeat_rewards_master;
		}
	}
	public List<WIN_REWARD_DATA> WinRrewardsMaster
	{
		get
		{
			return win_rewards_master;
		}
	}
	public List<GUP_REWARD_DATA> GupRrewardsMaster
	{
		get
		{
			return gup_rewards_master;
		}
	}
	public List<CLEAR_REWARD_DATA> ClearRrewardsMaster
	{
		get
		{
			return clear_rewards_master;
		}
	}

	/// <summary>
	/// Null until the first ResponseInfo succeeds up to reading "11". After that, player_id is -1
	/// when no player is registered.
	/// </summary>
	private LdbGame.GamePlayer registed_player_profile;
	public LdbGame.GamePlayer RegistedPlayerProfile
	{
		get
		{
			return registed_player_profile;
		}
	}

	/// <summary>
	/// Reads only "137". An exception while reading it leaves is_arena_open unchanged, while the
	/// catch still clears is_match_illegal and the obtained defeat rewards.
	/// </summary>
	public void ResponseApplStart( JsonData j )
	{
		if( j.IsObject == true )
		{
			try
			{
				// Casting to IDictionary lets the code test whether the key exists before indexing
				// it.
				if( ((IDictionary)j["137"]).Contains( "01" ) )
				{
					is_arena_open = 1 == (int)j["137"]["01"];
				}
				else
				{
					is_arena_open = false;
				}
			}
			catch(Exception)
			{
				is_match_illegal = false;
				gotten_defeat_rewards.Clear();
			}
		}
	}
	/// <summary>
	/// The arena block is read only when both "42" (entry state and counts) and "43" (button effect
	/// times) exist. Otherwise every field falls back to its default and the arena is marked
	/// closed.
	/// </summary>
	public void ResponseMyPage( JsonData j )
	{
		if( j.IsObject == true )
		{
			try
			{
				if( ((IDictionary)j).Contains( "42" ) == true && ((IDictionary)j).Contains( "43" ) == true )
				{
					is_arena_entry = 1 == (int)j["42"]["00"];
					entryable_count = (int)j["42"]["02"];
					entryable_count_max = (int)j["42"]["03"];
					// win_count and the reset date come from the reply only while the player is
					// entered. Otherwise win_count is 0 and the date is MaxValue, so no refill
					// happens.
					if( is_arena_entry == true )
					{
						win_count = (int)j["42"]["01"];
						entryable_count_reset_date = DateTime.Parse( j["42"]["04"].ToString() );
					}
					else
					{
						win_count = 0;
						entryable_count_reset_date = DateTime.MaxValue;
					}
					entryable_level = (int)j["42"]["05"];
					event_graphic_id_home = (int)j["42"]["06"];
					LdbMyPage mypage_table = LDBManager.Instance.GetTable<LdbMyPage>();
					// The effect start and end times are stored in LdbMyPage as raw strings and
					// are not parsed here.
					mypage_table.arena_button_effect_start_time = j["43"]["00"].ToString();
					mypage_table.arena_button_effect_end_time = j["43"]["01"].ToString();
				}
				else
				{
					is_arena_entry = false;
					win_count = 0;
					entryable_count = 0;
					entryable_count_max = 3;
					entryable_count_reset_date = DateTime.MaxValue;
					entryable_level = 50;
					event_graphic_id_home = -1;
					LdbMyPage mypage_table = LDBManager.Instance.GetTable<LdbMyPage>();
					mypage_table.arena_button_effect_start_time = string.Empty;
					mypage_table.arena_button_effect_end_time = string.Empty;
					is_arena_open = false;
				}
			}
			catch(Exception)
			{
			}
		}
	}
	/// <summary>
	/// lose_count always comes from "00"/"00" and both obtained lists are emptied. Defeat rewards
	/// are parsed only when lose_count has reached 3, and that case also ends the entry and clears
	/// the win streak.
	/// </summary>
	public void ResponseRetire( JsonData j )
	{
		if( j.IsObject == true )
		{
			try
			{
				lose_count = (int)j["00"]["00"];
				gotten_win_rewards.Clear();
				gotten_defeat_rewards.Clear();
				if( 3 <= lose_count)
				{
					// Keys are produced from the index: i = 0 gives "00" and i = 12 gives "12".
					for( int i=0; i<j["00"]["01"].Count; ++i )
					{
						string key = string.Format( "{0:D2}", i );
						LdbArena.REWARD_DATA reward = new LdbArena.REWARD_DATA();
						reward.bonus_type = (int)j["00"]["01"][key]["00"];
						// Unlike the loops in ResponseInfo, a -1 entry here discards every reward
						// collected so far, so a list of [reward, -1] yields an empty result.
						if( reward.bonus_type == -1 )
						{
							gotten_defeat_rewards.Clear();
							break;
						}
						reward.param = (int)j["00"]["01"][key]["01"];
						reward.name = j["00"]["01"][key]["02"].ToString();
						reward.num = (int)j["00"]["01"][key]["03"];
						reward.order = (int)j["00"]["01"][key]["04"];
						if( reward.bonus_type == 10 )
						{
							reward.num = 1;
						}
						gotten_defeat_rewards.Add( reward );
					}
					// Sorts in ascending order, so rewards with orders 3, 1, 2 end up as 1, 2, 3.
					gotten_defeat_rewards.Sort((LdbArena.REWARD_DATA _a, LdbArena.REWARD_DATA _b)=>{ return _a.order-_b.order; } );
					is_arena_entry = false;
					successive_win_count = 0;
				}
			}
			catch(Exception)
			{
				// lose_count may already hold the new value when this catch runs; only the defeat
				// list is emptied.
				gotten_defeat_rewards.Clear();
			}
		}
	}
	/// <summary>
	/// The callback receives entry_error, where 0 means the server accepted the entry.
	/// </summary>
	public void Entry( Int64 player_mng_id, Action<int> on_finished = null )
	{
		StartCoroutine( _entry( player_mng_id, on_finished ) );
	}
	private IEnumerator _entry( Int64 player_mng_id, Action<int> on_finished = null )
	{
		NwCmdArenaEntry nc = NetworkManager.Instance.GetCmd<NwCmdArenaEntry>();
		nc.SetFirstSendTime();
		nc.ExecCmd( player_mng_id );
		while( nc.IsFinished() == false )
		{
			yield return null;
		}
		// On success the team list command also runs and finishes before the callback fires.
		if( entry_error == 0 )
		{
			NwCmdMyTeamList myteam
				= NetworkManager.Instance.GetCmd<NwCmdMyTeamList>();
			myteam.ExecCmd( NwCmdMyTeamList.TYPE.TEAM );
			while( myteam.IsFinished() == false )
			{
				yield return null;
			}
		}
		if( on_finished != null )
		{
			on_finished( entry_error );
		}
	}
	/// <summary>
	/// Shared between ResponseEntry and _entry, so overlapping Entry calls all read the same last
	/// written value.
	/// </summary>
	private int entry_error = 0;
	public void ResponseEntry( JsonData j )
	{
		// Starts at 1, so the error stays 1 when the reply is not an object or "00" cannot be
		// read.
		entry_error = 1;
		if( j.IsObject == true )
		{
			try
			{
				entry_error = (int)j["00"];
				if( entry_error == 0 )
				{
					// The server supplies the remaining entry count and the next reset date, and
					// the run counters are zeroed for the new entry.
					entryable_count = (int)j["01"];
					entryable_count_reset_date = DateTime.Parse( j["02"].ToString() );
					is_arena_entry = true;
					win_count = 0;
					lose_count = 0;
					successive_win_count = 0;
				}
			}
			catch(Exception)
			{
			}
		}
	}

	/// <summary>
	/// The callback carries no error value, so callers have to inspect the table's properties to
	/// learn the outcome.
	/// </summary>
	public void GetInfo( Action on_finished = null )
	{
		StartCoroutine( _get_info( on_finished ) );
	}
	private IEnumerator _get_info( Action on_finished = null )
	{
		NwCmdArenaInfo nc = NetworkManager.Instance.GetCmd<NwCmdArenaInfo>();
		nc.ExecCmd();
		while( nc.IsFinished() == false )
		{
			yield return null;
		}
		if( on_finished != null )
		{
			on_finished();
		}
	}
	/// <summary>
	/// Parses in this order: counters, next match "06", history "07", grade tiers "08", win tiers
	/// "09", clear tiers "10", defeat rewards "13", registered profile "11", banner and text
	/// "14"/"15", and the flag "16". Because the catch is empty, a failure partway leaves the
	/// earlier sections updated and the later ones stale.
	/// </summary>
	public void ResponseInfo( JsonData j )
	{
		if( j.IsObject == true )
		{
			try
			{
				win_count = (int)j["00"];
				lose_count = (int)j["01"];
				successive_win_count = (int)j["02"];
				desc_banner_id = 11603;
				use_cp = (int)j["04"];
				clear_win_count = (int)j["05"];

				// 次の対戦相手
				next_match = new NEXT_MATCH();
				next_match.match_number = (int)j["06"]["00"];
				next_match.changable_count_op = (int)j["06"]["01"];
				next_match.need_gb_num_op = (int)j["06"]["02"];
				// （json["06"]["03"]は不使用）
				next_match.need_gb_num_cnd = (int)j["06"]["04"];
				next_match.opponent = new OPPONENT_INFO();
				next_match.opponent.user_id = (int)j["06"]["05"]["00"];
				next_match.opponent.team_name = j["06"]["05"]["01"].ToString();
				next_match.opponent.player_level = (int)j["06"]["05"]["02"];
				next_match.opponent.emblem = (int)j["06"]["05"]["03"];
				// The keyman id is parsed from its text form into a long.
				next_match.opponent.keyman_mng_id = Int64.Parse(j["06"]["05"]["04"].ToString());
				next_match.opponent.status_ban = (int)j["06"]["05"]["05"];
				next_match.opponent.league_id = (int)j["06"]["05"]["06"];
				next_match.opponent.star = (int)j["06"]["05"]["07"];
				next_match.opponent.keyman_mst_id = (int)j["06"]["05"]["08"];
				// Keys "09" to "11" are optional and are checked before they are read, so older
				// replies without them still parse.
				if( ((IDictionary)j["06"]["05"]).Contains( "09" ) )
				{
					next_match.opponent.total_offence = (int)j["06"]["05"]["09"];
				}
				else
				{
					next_match.opponent.total_offence = 0;
				}
				if( ((IDictionary)j["06"]["05"]).Contains( "10" ) )
				{
					next_match.opponent.total_defence = (int)j["06"]["05"]["10"];
				}
				else
				{
					next_match.opponent.total_defence = 0;
				}
				if( ((IDictionary)j["06"]["05"]).Contains( "11" ) )
				{
					next_match.opponent.rate = (int)j["06"]["05"]["11"];
				}
				else
				{
					next_match.opponent.rate = -1;
				}

				next_match.add_conds_profit = new List<ADDITIONAL_CONDITION>();
				next_match.add_conds_unprofit = new List<ADDITIONAL_CONDITION>();
				for( int i=0; i<j["06"]["06"].Count; ++i )
				{
					string key = string.Format( "{0:D2}", i );
					ADDITIONAL_CONDITION cond = new ADDITIONAL_CONDITION();
					cond.order = (int)j["06"]["06"][key]["00"];
					// A -1 order ends the condition list here, but the conditions already
					// collected are kept.
					if( cond.order == -1 )
					{
						break;
					}
					cond.type = (int)j["06"]["06"][key]["02"];
					cond.skill_id = (int)j["06"]["06"][key]["03"];
					// The skill is looked up for every condition, and its description becomes the
					// displayed text.
					SkillMaster.Data skill = ((LdbSkillMaster)LDBManager.Instance.GetTable<LdbSkillMaster>()).GetSkill( cond.skill_id );
					cond.text = skill.description;
					if( cond.type == 1 )
					{
						next_match.add_conds_profit.Add( cond );
					}
					else if( cond.type == 0 )
					{
						next_match.add_conds_unprofit.Add( cond );
					}
				}
				next_match.add_conds_profit.Sort((ADDITIONAL_CONDITION _a, ADDITIONAL_CONDITION _b)=>{ return _a.order-_b.order; } );
				next_match.add_conds_unprofit.Sort((ADDITIONAL_CONDITION _a, ADDITIONAL_CONDITION _b)=>{ return _a.order-_b.order; } );

				next_match.exp = (int)j["06"]["07"]["00"];
				next_match.coin = (int)j["06"]["07"]["01"];
				List<LdbGame.Stock> stocks = new List<LdbGame.Stock>();
				for( int i=0; i<j["06"]["07"]["02"].Count; ++i )
				{
					string key = string.Format( "{0:D2}", i );
					LdbGame.Stock stock = new LdbGame.Stock();
					stock.type = (int)j["06"]["07"]["02"][key]["00"];
					if( stock.type == -1 )
					{
						break;
					}
					stock.param = (int)j["06"]["07"]["02"][key]["01"];
					stock.name = j["06"]["07"]["02"][key]["02"].ToString();
					stock.num = (int)j["06"]["07"]["02"][key]["03"];
					stock.get_rate = float.Parse( j["06"]["07"]["02"][key]["05"].ToString() );
					// get_rate_sp is not read from the reply; it is copied from get_rate.
					stock.get_rate_sp = stock.get_rate;
					stock.get_rate_assho = float.Parse( j["06"]["07"]["02"][key]["06"].ToString() );
					// Stocks follow the same rule as rewards: type 10 forces num to 1, and type -1
					// ends the list.
					if( stock.type == 10 )
					{
						stock.num = 1;
					}
					stocks.Add( stock );
				}
				next_match.stocks = stocks.ToArray();
				List<LdbWeather.WeatherProb> weather = new List<LdbWeather.WeatherProb>();
				// The weather list has no -1 sentinel, so every entry in "03" is read.
				for( int i=0; i<j["06"]["07"]["03"].Count; ++i )
				{
					string key = string.Format( "{0:D2}", i );
					LdbWeather.WeatherProb prob = new LdbWeather.WeatherProb();
					prob.weather_id = (int)j["06"]["07"]["03"][key]["00"];
					prob.probability = (int)j["06"]["07"]["03"][key]["01"];
					weather.Add( prob );
				}
				next_match.weather = weather.ToArray();
				LdbWeather wt = LDBManager.Instance.GetTable<LdbWeather>();
				int weather_num = next_match.weather.Length;
				// Probabilities are summed per weather group. For example, ids in group 2 with
				// probabilities 30 and 20 plus one id in group 1 with 50 give {2: 50, 1: 50}.
				Dictionary<int, float> dic_weather = new Dictionary<int, float>();
				for( int i=0; i<weather_num; ++i )
				{
					int group = wt.GetWeatherGroupId( next_match.weather[i].weather_id );
					if( dic_weather.ContainsKey(group) == false )
					{
						dic_weather.Add( group, next_match.weather[i].probability );
					}
					else
					{
						dic_weather[group] += next_match.weather[i].probability;
					}
				}
				List<KeyValuePair<int, float>> lst_weather = new List<KeyValuePair<int, float>>(dic_weather);
				// The comparator is y minus x, so the pairs come out sorted by group id from high
				// to low.
				lst_weather.Sort((KeyValuePair<int, float> _x, KeyValuePair<int, float> _y)=>{ return _y.Key-_x.Key; } );
				next_match.weather_pairs = new List<KeyValuePair<int, float>>(lst_weather);

				// これまでの戦歴
				match_history.Clear();
				// History entries stop at match_number -1 and are then sorted by match_number in
				// ascending order.
				for( int i=0; i<j["07"].Count; ++i )
				{
					string key = string.Format( "{0:D2}", i );
					MATCH_HISTORY history = new MATCH_HISTORY();
					history.match_number = (int)j["07"][key]["00"];
					if( history.match_number == -1 ){ break; }
					history.match_result_1 = (int)j["07"][key]["01"]["00"];
					history.match_result_2 = (int)j["07"][key]["01"]["01"];
					history.match_result_3 = (int)j["07"][key]["01"]["02"];
					history.opponent = new OPPONENT_INFO();
					history.opponent.user_id = (int)j["07"][key]["02"]["00"];
					history.opponent.team_name = j["07"][key]["02"]["01"].ToString();
					history.opponent.player_level = (int)j["07"][key]["02"]["02"];
					history.opponent.emblem = (int)j["07"][key]["02"]["03"];
					history.opponent.keyman_mng_id = Int64.Parse(j["07"][key]["02"]["04"].ToString());
					history.opponent.status_ban = (int)j["07"][key]["02"]["05"];
					history.opponent.league_id = (int)j["07"][key]["02"]["06"];
					history.opponent.star = (int)j["07"][key]["02"]["07"];
					history.opponent.keyman_mst_id = (int)j["07"][key]["02"]["08"];
					if( ((IDictionary)j["07"][key]["02"]).Contains( "09" ) )
					{
						history.opponent.total_offence = (int)j["07"][key]["02"]["09"];
					}
					else
					{
						history.opponent.total_offence = 0;
					}
					if( ((IDictionary)j["07"][key]["02"]).Contains( "10" ) )
					{
						history.opponent.total_defence = (int)j["07"][key]["02"]["10"];
					}
					else
					{
						history.opponent.total_defence = 0;
					}
					if( ((IDictionary)j["07"][key]["02"]).Contains( "11" ) )
					{
						history.opponent.rate = (int)j["07"][key]["02"]["11"];
					}
					else
					{
						history.opponent.rate = -1;
					}
					match_history.Add( history );
				}
				match_history.Sort((MATCH_HISTORY _a, MATCH_HISTORY _b)=>{ return _a.match_number-_b.match_number; } );

				// rewards is reassigned to a new list for each tier, so no two tiers share a list.
				List<REWARD_DATA> rewards = new List<REWARD_DATA>();
				gup_rewards_master.Clear();
				// A -1 win count ends the tier list, but an inner reward with bonus_type -1 is
				// only skipped, so later rewards in the same tier are still read.
				for( int i=0; i<j["08"].Count; ++i )
				{
					string key00 = string.Format( "{0:D2}", i );
					LdbArena.GUP_REWARD_DATA dat = new LdbArena.GUP_REWARD_DATA();
					dat.win_count = (int)j["08"][key00]["00"];
					if( dat.win_count == -1 )
					{
						break;
					}
					rewards = new List<REWARD_DATA>();
					for( int k=0; k<j["08"][key00]["01"].Count; ++k )
					{
						string key01 = string.Format( "{0:D2}", k );
						LdbArena.REWARD_DATA reward = new LdbArena.REWARD_DATA();
						reward.bonus_type = (int)j["08"][key00]["01"][key01]["00"];
						reward.param = (int)j["08"][key00]["01"][key01]["01"];
						reward.name = j["08"][key00]["01"][key01]["02"].ToString();
						reward.num = (int)j["08"][key00]["01"][key01]["03"];
						reward.order = (int)j["08"][key00]["01"][key01]["04"];
						if( reward.bonus_type == 10 )
						{
							reward.num = 1;
						}
						if( reward.bonus_type != -1 )
						{
							rewards.Add( reward );
						}
					}
					rewards.Sort((LdbArena.REWARD_DATA _a, LdbArena.REWARD_DATA _b)=>{ return _a.order-_b.order; } );
					dat.rewards = rewards;
					gup_rewards_master.Add( dat );
				}
				gup_rewards_master.Sort((GUP_REWARD_DATA _a, GUP_REWARD_DATA _b)=>{ return _a.win_count-_b.win_count; } );
				win_rewards_master.Clear();
				for( int i=0; i<j["09"].Count; ++i )
				{
					string key00 = string.Format( "{0:D2}", i );
					LdbArena.WIN_REWARD_DATA dat = new LdbArena.WIN_REWARD_DATA();
					dat.win_count = (int)j["09"][key00]["00"];
					if( dat.win_count == -1 )
					{
						break;
					}
					rewards = new List<REWARD_DATA>();
					for( int k=0; k<j["09"][key00]["01"].Count; ++k )
					{
						string key01 = string.Format( "{0:D2}", k );
						LdbArena.REWARD_DATA reward = new LdbArena.REWARD_DATA();
						reward.bonus_type = (int)j["09"][key00]["01"][key01]["00"];
						reward.param = (int)j["09"][key00]["01"][key01]["01"];
						reward.name = j["09"][key00]["01"][key01]["02"].ToString();
						reward.num = (int)j["09"][key00]["01"][key01]["03"];
						reward.order = (int)j["09"][key00]["01"][key01]["04"];
						if( reward.bonus_type == 10 )
						{
							reward.num = 1;
						}
						if( reward.bonus_type != -1 )
						{
							rewards.Add( reward );
						}
					}
					rewards.Sort((LdbArena.REWARD_DATA _a, LdbArena.REWARD_DATA _b)=>{ return _a.order-_b.order; } );
					dat.rewards = rewards;
					win_rewards_master.Add( dat );
				}
				win_rewards_master.Sort((WIN_REWARD_DATA _a, WIN_REWARD_DATA _b)=>{ return _a.win_count-_b.win_count; } );
				clear_rewards_master.Clear();
				// Clear tiers are keyed by lose_count and otherwise parsed the same way as the
				// grade and win tiers.
				for( int i=0; i<j["10"].Count; ++i )
				{
					string key00 = string.Format( "{0:D2}", i );
					LdbArena.CLEAR_REWARD_DATA dat = new LdbArena.CLEAR_REWARD_DATA();
					dat.lose_count = (int)j["10"][key00]["00"];
					if( dat.lose_count == -1 )
					{
						break;
					}
					rewards = new List<REWARD_DATA>();
					for( int k=0; k<j["10"][key00]["01"].Count; ++k )
					{
						string key01 = string.Format( "{0:D2}", k );
						LdbArena.REWARD_DATA reward = new LdbArena.REWARD_DATA();
						reward.bonus_type = (int)j["10"][key00]["01"][key01]["00"];
						reward.param = (int)j["10"][key00]["01"][key01]["01"];
						reward.name = j["10"][key00]["01"][key01]["02"].ToString();
						reward.num = (int)j["10"][key00]["01"][key01]["03"];
						reward.order = (int)j["10"][key00]["01"][key01]["04"];
						if( reward.bonus_type == 10 )
						{
							reward.num = 1;
						}
						if( reward.bonus_type != -1 )
						{
							rewards.Add( reward );
						}
					}
					rewards.Sort((LdbArena.REWARD_DATA _a, LdbArena.REWARD_DATA _b)=>{ return _a.order-_b.order; } );
					dat.rewards = rewards;
					clear_rewards_master.Add( dat );
				}
				clear_rewards_master.Sort((LdbArena.CLEAR_REWARD_DATA _a, LdbArena.CLEAR_REWARD_DATA _b)=>{ return _a.lose_count-_b.lose_count; } );
				defeat_rewards_master.Clear();
				rewards = new List<REWARD_DATA>();
				// Defeat rewards form a flat list from "13" that stops at the first -1 bonus type.
				for( int i=0; i<j["13"].Count; ++i )
				{
					string key = string.Format( "{0:D2}", i );
					LdbArena.REWARD_DATA reward = new LdbArena.REWARD_DATA();
					reward.bonus_type = (int)j["13"][key]["00"];
					if( reward.bonus_type == -1 )
					{
						break;
					}
					reward.param = (int)j["13"][key]["01"];
					reward.name = j["13"][key]["02"].ToString();
					reward.num = (int)j["13"][key]["03"];
					reward.order = (int)j["13"][key]["04"];
					if( reward.bonus_type == 10 )
					{
						reward.num = 1;
					}
					if( reward.bonus_type != -1 )
					{
						rewards.Add( reward );
					}
				}
				rewards.Sort((LdbArena.REWARD_DATA _a, LdbArena.REWARD_DATA _b)=>{ return _a.order-_b.order; } );
				// Replaces the master reference instead of filling the old list.
				defeat_rewards_master = rewards;

				registed_player_profile = LdbProfile.MakeGamePlayerFromJsonData( j["11"], -1 );
				// 登録対象プレイヤーがいない場合
				if( registed_player_profile.player_id <= 0 )
				{
					registed_player_profile.player_id = -1;
				}
				entry_banner_id = 24224;
				event_desc_banner_id = (int)j["14"];
				event_desc_text = j["15"].ToString();
				// Cleared before the "16" check, so the defeat rewards survive only through the
				// branch below.
				gotten_defeat_rewards.Clear();
				if( ((IDictionary)j).Contains( "16" ) )
				{
					// The flag becomes true when "16" equals 0.
					is_match_illegal = 0 == (int)j["16"];
					if( is_match_illegal == true && 3 <= lose_count )
					{
						// Assigns the same list instance as defeat_rewards_master, not a copy.
						gotten_defeat_rewards = defeat_rewards_master;
					}
				}
				else
				{
					is_match_illegal = false;
				}
				// 対戦終了
				if( 3 <= lose_count || is_arena_entry == false )
				{
					is_arena_entry = false;
					win_count = 0;
					lose_count = 0;
					successive_win_count = 0;
				}
			}
			catch(Exception)
			{
			}
		}
	}
	/// <summary>
	/// The callback receives change_opponent_error, where 0 means success.
	/// </summary>
	public void ChangeOpponent( Action<int> on_finished = null )
	{
		StartCoroutine( _change_opponent( on_finished ) );
	}
	private IEnumerator _change_opponent( Action<int> on_finished = null )
	{
		NwCmdArenaChangeOpponent nc
			= NetworkManager.Instance.GetCmd<NwCmdArenaChangeOpponent>();
		nc.SetFirstSendTime();
		nc.ExecCmd();
		while( nc.IsFinished() == false )
		{
			yield return null;
		}
		if( on_finished != null )
		{
			on_finished( change_opponent_error );
		}
	}
	private int change_opponent_error = 0;
	public void ResponseChangeOpponent( JsonData j )
	{
		// Preset to 1 for the same reason as entry_error.
		change_opponent_error = 1;
		if( j.IsObject == true )
		{
			try
			{
				change_opponent_error = (int)j["00"];
				if( change_opponent_error == 0 )
				{
					// The golden ball count is read first but only stored through SetGoldenBall
					// after the whole opponent has parsed, so a failure leaves the stored count
					// unchanged. match_number and the conditions are not touched.
					int gb = (int)j["01"];
					next_match.changable_count_op = (int)j["02"]["00"];
					next_match.need_gb_num_op = (int)j["02"]["01"];
					next_match.opponent = new OPPONENT_INFO();
					next_match.opponent.user_id = (int)j["02"]["02"]["00"];
					next_match.opponent.team_name = j["02"]["02"]["01"].ToString();
					next_match.opponent.player_level = (int)j["02"]["02"]["02"];
					next_match.opponent.emblem = (int)j["02"]["02"]["03"];
					next_match.opponent.keyman_mng_id = Int64.Parse(j["02"]["02"]["04"].ToString());
					next_match.opponent.status_ban = (int)j["02"]["02"]["05"];
					next_match.opponent.league_id = (int)j["02"]["02"]["06"];
					next_match.opponent.star = (int)j["02"]["02"]["07"];
					next_match.opponent.keyman_mst_id = (int)j["02"]["02"]["08"];
					if( ((IDictionary)j["02"]["02"]).Contains( "09" ) )
					{
						next_match.opponent.total_offence = (int)j["02"]["02"]["09"];
					}
					else
					{
						next_match.opponent.total_offence = 0;
					}
					if( ((IDictionary)j["02"]["02"]).Contains( "10" ) )
					{
						next_match.opponent.total_defence = (int)j["02"]["02"]["10"];
					}
					else
					{
						next_match.opponent.total_defence = 0;
					}
					if( ((IDictionary)j["02"]["02"]).Contains( "11" ) )
					{
						next_match.opponent.rate = (int)j["02"]["02"]["11"];
					}
					else
					{
						next_match.opponent.rate = -1;
					}
					LdbUser tb = (LdbUser)LDBManager.Instance.GetTable<LdbUser>();
					tb.SetGoldenBall( gb );
				}
			}
			catch(Exception)
			{
			}
		}
	}

	public void ChangeConditions( Action<int> on_finished = null )
	{
		StartCoroutine( _change_conditions( on_finished ) );
	}
	private IEnumerator _change_conditions( Action<int> on_finished = null )
	{
		NwCmdArenaChangeConditions nc
			= NetworkManager.Instance.GetCmd<NwCmdArenaChangeConditions>();
		nc.SetFirstSendTime();
		nc.ExecCmd();
		while( nc.IsFinished() == false )
		{
			yield return null;
		}
		if( on_finished != null )
		{
			on_finished( change_conditions_error );
		}
	}
	private int change_conditions_error = 0;
	/// <summary>
	/// Replaces need_gb_num_cnd and both condition lists, and stores the new golden ball count from
	/// "01" last.
	/// </summary>
	public void ResponseChangeConditions( JsonData j )
	{
		change_conditions_error = 1;
		if( j.IsObject == true )
		{
			try
			{
				change_conditions_error = (int)j["00"];
				if( change_conditions_error == 0 )
				{
					int gb = (int)j["01"];
					next_match.need_gb_num_cnd = (int)j["02"]["01"];
					next_match.add_conds_profit = new List<ADDITIONAL_CONDITION>();
					next_match.add_conds_unprofit = new List<ADDITIONAL_CONDITION>();
					int conds_num = 0;
					// The list counts as empty when the first member of "02"/"02" is the integer
					// -1; otherwise every key is walked. For example, {"00": -1} gives zero
					// iterations.
					if( j["02"]["02"]["00"].IsInt == false || (int)j["02"]["02"]["00"] != -1 )
					{
						conds_num = j["02"]["02"].Count;
					}
					for( int i=0; i<conds_num; ++i )
					{
						string key = string.Format( "{0:D2}", i );
						ADDITIONAL_CONDITION cond = new ADDITIONAL_CONDITION();
						cond.order = (int)j["02"]["02"][key]["00"];
						if( cond.order == -1 )
						{
							break;
						}
						cond.type = (int)j["02"]["02"][key]["02"];
						cond.skill_id = (int)j["02"]["02"][key]["03"];
						SkillMaster.Data skill = ((LdbSkillMaster)LDBManager.Instance.GetTable<LdbSkillMaster>()).GetSkill( cond.skill_id );
						cond.text = skill.description;
						if( cond.type == 1 )
						{
							next_match.add_conds_profit.Add( cond );
						}
						else if( cond.type == 0 )
						{
							next_match.add_conds_unprofit.Add( cond );
						}
					}
					next_match.add_conds_profit.Sort((ADDITIONAL_CONDITION _a, ADDITIONAL_CONDITION _b)=>{ return _a.order-_b.order; } );
					next_match.add_conds_unprofit.Sort((ADDITIONAL_CONDITION _a, ADDITIONAL_CONDITION _b)=>{ return _a.order-_b.order; } );
					LdbUser tb = (LdbUser)LDBManager.Instance.GetTable<LdbUser>();
					tb.SetGoldenBall( gb );
				}
			}
			catch(Exception)
			{
				// Forces the error back to 1 even when "00" had already been read as 0.
				change_conditions_error = 1;
			}
		}
	}

	/// <summary>
	/// finish_mode is passed unchanged to the finish command, and the callback receives
	/// finish_error.
	/// </summary>
	public void Finish( int finish_mode, Action<int> on_finished = null )
	{
		StartCoroutine( _finish( finish_mode, on_finished ) );
	}
	private IEnumerator _finish( int finish_mode, Action<int> on_finished = null )
	{
		NwCmdArenaFinish nc = NetworkManager.Instance.GetCmd<NwCmdArenaFinish>();
		nc.SetFirstSendTime();
		nc.ExecCmd( finish_mode );
		while( nc.IsFinished() == false )
		{
			yield return null;
		}
		if( finish_error == 0 )
		{
			NwCmdMyTeamList myteam
				= NetworkManager.Instance.GetCmd<NwCmdMyTeamList>();
			myteam.ExecCmd( NwCmdMyTeamList.TYPE.TEAM );
			while( myteam.IsFinished() == false )
			{
				yield return null;
			}
		}
		if( on_finished != null )
		{
			on_finished( finish_error );
		}
	}
	private int finish_error = 0;
	/// <summary>
	/// The three result lists are cleared before parsing, so a failed or non-object reply never
	/// shows results from an earlier finish. "01" holds grade rewards, "02" clear rewards and "03"
	/// cashback passes.
	/// </summary>
	public void ResponseFinish( JsonData j )
	{
		finish_error = 1;
		gotten_gup_rewards.Clear();
		gotten_clear_rewards.Clear();
		gotten_gb_cashback.Clear();
		if( j.IsObject == true )
		{
			try
			{
				finish_error = (int)j["00"];
				if( finish_error == 0 )
				{
					int result_code = (int)j["01"]["00"];
					List<REWARD_DATA> rewards = new List<REWARD_DATA>();
					// A result code of -1 means no rewards of that kind, and the empty list is
					// still assigned.
					if( result_code != -1 )
					{
						for( int i=0; i<j["01"]["01"].Count; ++i )
						{
							string key = string.Format( "{0:D2}", i );
							LdbArena.REWARD_DATA reward = new LdbArena.REWARD_DATA();
							reward.bonus_type = (int)j["01"]["01"][key]["00"];
							if( reward.bonus_type == -1 )
							{
								break;
							}
							reward.param = (int)j["01"]["01"][key]["01"];
							reward.name = j["01"]["01"][key]["02"].ToString();
							reward.num = (int)j["01"]["01"][key]["03"];
							reward.order = (int)j["01"]["01"][key]["04"];
							if( reward.bonus_type == 10 )
							{
								reward.num = 1;
							}
							rewards.Add( reward );
						}
						rewards.Sort((LdbArena.REWARD_DATA _a, LdbArena.REWARD_DATA _b)=>{ return _a.order-_b.order; } );
					}
					gotten_gup_rewards = rewards;
					int result_code2 = (int)j["02"]["00"];
					List<REWARD_DATA> rewards2 = new List<REWARD_DATA>();
					if( result_code2 != -1 )
					{
						for( int i=0; i<j["02"]["01"].Count; ++i )
						{
							string key = string.Format( "{0:D2}", i );
							LdbArena.REWARD_DATA reward = new LdbArena.REWARD_DATA();
							reward.bonus_type = (int)j["02"]["01"][key]["00"];
							if( reward.bonus_type == -1 )
							{
								break;
							}
							reward.param = (int)j["02"]["01"][key]["01"];
							reward.name = j["02"]["01"][key]["02"].ToString();
							reward.num = (int)j["02"]["01"][key]["03"];
							reward.order = (int)j["02"]["01"][key]["04"];
							if( reward.bonus_type == 10 )
							{
								reward.num = 1;
							}
							rewards2.Add( reward );
						}
						rewards2.Sort((LdbArena.REWARD_DATA _a, LdbArena.REWARD_DATA _b)=>{ return _a.order-_b.order; } );
					}
					gotten_clear_rewards = rewards2;
					List<LdbGbDiscount.OWN_PASS> own_pass = new List<LdbGbDiscount.OWN_PASS>();
					for( int i=0; i<j["03"].Count; ++i )
					{
						string key = string.Format( "{0:D2}", i );
						LdbGbDiscount.OWN_PASS pass = new LdbGbDiscount.OWN_PASS();
						pass.backpre = (int)j["03"][key]["00"];
						// A backpre of -1 ends the pass list. The passes collected before it are
						// sorted by backpre in ascending order.
						if( pass.backpre == -1 )
						{
							break;
						}
						pass.limit = DateTime.Parse( j["03"][key]["01"].ToString() );
						// applying is true only when the value is exactly 1.
						pass.applying = 1 == (int)j["03"][key]["02"];
						own_pass.Add( pass );
					}
					own_pass.Sort((LdbGbDiscount.OWN_PASS _a, LdbGbDiscount.OWN_PASS _b)=>{ return _a.backpre-_b.backpre; } );
					gotten_gb_cashback = own_pass;

					// 対戦終了
					is_arena_entry = false;
					win_count = 0;
					lose_count = 0;
					successive_win_count = 0;
				}
			}
			catch(Exception)
			{
				finish_error = 1;
				gotten_gup_rewards.Clear();
				gotten_clear_rewards.Clear();
				gotten_gb_cashback.Clear();
			}
		}
	}

	/// <summary>
	/// Counters come from "08"/"00" to "08"/"02", win rewards from "08"/"03" and defeat rewards
	/// from "08"/"04". Both obtained lists are cleared before parsing.
	/// </summary>
	public void ResponseMatchOver( JsonData j )
	{
		gotten_win_rewards.Clear();
		gotten_defeat_rewards.Clear();
		if( j.IsObject == true )
		{
			try
			{
				win_count = (int)j["08"]["00"];
				lose_count = (int)j["08"]["01"];
				successive_win_count = (int)j["08"]["02"];
				for( int i=0; i<j["08"]["03"].Count; ++i )
				{
					string key = string.Format( "{0:D2}", i );
					LdbArena.REWARD_DATA reward = new LdbArena.REWARD_DATA();
					reward.bonus_type = (int)j["08"]["03"][key]["00"];
					// As in ResponseRetire, a -1 entry discards every reward collected before it
					// in this list.
					if( reward.bonus_type == -1 )
					{
						gotten_win_rewards.Clear();
						break;
					}
					reward.param = (int)j["08"]["03"][key]["01"];
					reward.name = j["08"]["03"][key]["02"].ToString();
					reward.num = (int)j["08"]["03"][key]["03"];
					reward.order = (int)j["08"]["03"][key]["04"];
					if( reward.bonus_type == 10 )
					{
						reward.num = 1;
					}
					gotten_win_rewards.Add( reward );
				}
				gotten_win_rewards.Sort((LdbArena.REWARD_DATA _a, LdbArena.REWARD_DATA _b)=>{ return _a.order-_b.order; } );
				for( int i=0; i<j["08"]["04"].Count; ++i )
				{
					string key = string.Format( "{0:D2}", i );
					LdbArena.REWARD_DATA reward = new LdbArena.REWARD_DATA();
					reward.bonus_type = (int)j["08"]["04"][key]["00"];
					if( reward.bonus_type == -1 )
					{
						gotten_defeat_rewards.Clear();
						break;
					}
					reward.param = (int)j["08"]["04"][key]["01"];
					reward.name = j["08"]["04"][key]["02"].ToString();
					reward.num = (int)j["08"]["04"][key]["03"];
					reward.order = (int)j["08"]["04"][key]["04"];
					if( reward.bonus_type == 10 )
					{
						reward.num = 1;
					}
					gotten_defeat_rewards.Add( reward );
				}
				gotten_defeat_rewards.Sort((LdbArena.REWARD_DATA _a, LdbArena.REWARD_DATA _b)=>{ return _a.order-_b.order; } );

				// The third loss ends the entry and the streak but keeps win_count and lose_count;
				// ResponseInfo zeroes those later.
				if( 3 <= lose_count )
				{
					is_arena_entry = false;
					successive_win_count = 0;
				}
			}
			catch(Exception)
			{
				gotten_win_rewards.Clear();
				gotten_defeat_rewards.Clear();
			}
		}
	}

	/// <summary>
	/// Looks up the master data for the managed id. For example, a player with position 3 and
	/// rarity 5 returns true, while position 6 or rarity 4 returns false.
	/// </summary>
	public bool IsPlayerRegistable( Int64 player_manage_id )
	{
		int master_id = UI_get_comm_datas.GetMasterId( player_manage_id );
		PlayerMasterAsset pma = PlayerMasterManager.Instance.Get( master_id );
		// Positions 4, 5, 6, 7 and 8 are all rejected.
		bool result = pma.position != 4 && pma.position != 7 && pma.position != 6 && pma.position != 5 && pma.position != 8;
		if( result == false )
		{
			return false;
		}
		if( pma.rarity < 5 )
		{
			return false;
		}
		return true;
	}
}
