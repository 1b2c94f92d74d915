/*
 * Fetches time-attack event data from the server and turns the JSON replies into typed fields:
 * event info with rank-reward tiers, the player's per-stage record, a ranking page, and an
 * end-of-event result. Each Get method starts a coroutine that runs a network command, polls it
 * each frame until it finishes, and then fires a one-shot callback. Each Response method parses
 * one JSON reply into its matching field. The parsers read nested objects keyed by two-digit
 * indices. Lists are sorted ascending before they are stored as arrays.
 */
using UnityEngine;
using System.Collections;
using System.Linq;


public class LdbEventTimeAtack : LDBTableBase
{
	public class REWARD_DATA
	{
		public int type;
		public int param;
		public string name;
		public int num;
	}

	public class RANK_REWARD
	{
		public int start_rank;
		public int end_rank;
		public REWARD_DATA[] rewards;
	}

	public EVENT_INFO		event_info;
	public class EVENT_INFO {
		public int cup_area_id;
		public int detail_banner_id;
		public string detail_message;
		public RANK_REWARD[] rank_rewards;
	}

	public RECORD			record;
	public class RECORD
	{
		public class CLEAR_TIME
		{
			public int cup_stage_id;
			public int clear_time;
		}

		public int rank;
		public CLEAR_TIME[] clear_times;

		/// <summary>
		/// Sums the stage times, but returns -1 as soon as any stage holds -1. For example, times
		/// 30 and 45 give 75, while 30 and -1 give -1. An empty array gives 0.
		/// </summary>
		public int GetTotalClearTime() {
			int ret = 0;
			foreach( CLEAR_TIME item in clear_times ) {
				if( -1 == item.clear_time ) {
					return -1;
				} else {
					ret += item.clear_time;
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns the stored rank only when every stage has a time other than -1; otherwise it
		/// returns -1.
		/// </summary>
		public int GetRank() {
			foreach(CLEAR_TIME item in clear_times ) {
				if( -1 == item.clear_time ) {
					return -1;
				}
			}

			return rank;
		}

		/// <summary>
		/// A stage id with no entry also returns -1, so a missing stage cannot be told apart from a
		/// stage stored as -1.
		/// </summary>
		public int GetStageClearTime(int stage_id )
		{
			foreach( CLEAR_TIME item in clear_times ) {
				if( stage_id == item.cup_stage_id ) {
					return item.clear_time;
				}
			}
			return -1;
		}
	};

	public System.Action	actionGetTimeAtackEventInfoFinish;
	public void GetTimeAtackEventInfo()
	{
		// Runs as a coroutine so the caller is not blocked while the command is in flight.
		StartCoroutine(_get_time_atack_event_info());
	}

	private IEnumerator _get_time_atack_event_info()
	{
		NwCmdEventTimeatack	nc = NetworkManager.Instance.GetCmd<NwCmdEventTimeatack>();
		nc.ExecCmd();
		// Checks the command once per frame until it reports that it has finished.
		while(!nc.IsFinished()) {
			yield return null;
		}

		// The callback fires only once: it is cleared after the call, so the next request must
		// register it again.
		if( null != actionGetTimeAtackEventInfoFinish ) {
			actionGetTimeAtackEventInfoFinish();
			actionGetTimeAtackEventInfoFinish = null;
		}
	}

	public void ResponseTimeAtackEventInfo(LitJson.JsonData j)
	{
		// If the reply is not a JSON object, any earlier event_info is left unchanged.
		if(j.IsObject)
		{
			try{
				event_info = new EVENT_INFO();

				event_info.cup_area_id = (int)j["00"]["00"];
				event_info.detail_banner_id = (int)j["00"]["01"];
				event_info.detail_message = j["00"]["02"].ToString();

				var _rankRewards = new System.Collections.Generic.List<RANK_REWARD>();
				// Entries are keyed by zero-padded indices, so i = 3 reads key "03". The loop
				// count comes from the object's Count.
				for( int i=0; i<j["01"].Count; ++i )
				{
					var _key = string.Format("{0:D2}",i);
					
					var _rankReward = new RANK_REWARD();
					_rankReward.start_rank = (int)j["01"][_key]["00"];
					_rankReward.end_rank = (int)j["01"][_key]["01"];
					
					var _rewards = new System.Collections.Generic.List<REWARD_DATA>();
					for( int j2=0; j2<j["01"][_key]["02"].Count; ++j2 )
					{
						var _key2 = string.Format("{0:D2}",j2);
						
						var _reward = new REWARD_DATA();
						_reward.type = (int)j["01"][_key]["02"][_key2]["00"];
						_reward.param = (int)j["01"][_key]["02"][_key2]["01"];
						_reward.name = j["01"][_key]["02"][_key2]["02"].ToString();
						_reward.num = (int)j["01"][_key]["02"][_key2]["03"];
						// A HologramCard reward always shows a count of 1, whatever count the
						// server sent.
						if (_reward.type == (int)ItemLocalize.TYPE.HologramCard)
						{
							_reward.num = 1;
						}
						
						_rewards.Add(_reward);
					}
					
					_rankReward.rewards = _rewards.ToArray();
					
					_rankRewards.Add(_rankReward);
				}
				
				_rankRewards.Sort
				(
					delegate( RANK_REWARD _a, RANK_REWARD _b )
					{
						// Orders the tiers by start_rank, ascending. For example, tiers starting
						// at 11 and 1 end up as 1, then 11.
						return _a.start_rank - _b.start_rank;
					}
				);
				
				event_info.rank_rewards = _rankRewards.ToArray();

			}
			catch( System.Exception ) {
				// After a parse failure, event_info is left empty rather than null, with every
				// field at its default, including a null rank_rewards.
				event_info = new EVENT_INFO();
			}
		}
	}

	public System.Action	actionGetTimeAtackRecordFinish;
	/// <summary>
	/// The default -1 is passed straight through to the command.
	/// </summary>
	public void GetTimeAtackRecord(int _event_id = -1 )
	{
		StartCoroutine(_get_time_atack_record(_event_id));
	}
	
	private IEnumerator _get_time_atack_record(int _event_id)
	{
		NwCmdTimeatackRecord	nc = NetworkManager.Instance.GetCmd<NwCmdTimeatackRecord>();
		nc.ExecCmd(_event_id);
		while(!nc.IsFinished()) {
			yield return null;
		}

		// As with the event-info request, the callback is cleared after it is invoked.
		if( null != actionGetTimeAtackRecordFinish ) {
			actionGetTimeAtackRecordFinish();
			actionGetTimeAtackRecordFinish = null;
		}

	}

	public void ResponseTimeAtackRecord(LitJson.JsonData j)
	{
		if(j.IsObject)
		{
			try{
				record = new RECORD();
				
				record.rank = (int)j["00"];
				
				var _clear_times = new System.Collections.Generic.List<RECORD.CLEAR_TIME>();
				for( int i=0; i<j["01"].Count; ++i )
				{
					var _key = string.Format("{0:D2}",i);
					
					var _clear_time = new RECORD.CLEAR_TIME();
					_clear_time.cup_stage_id = (int)j["01"][_key]["00"];
					_clear_time.clear_time = (int)j["01"][_key]["01"];
					
					_clear_times.Add(_clear_time);
				}
				
				// Clear times are stored in ascending cup_stage_id order, whatever order the
				// server used.
				_clear_times.Sort
				(
					delegate( RECORD.CLEAR_TIME _a, RECORD.CLEAR_TIME _b )
					{
						return _a.cup_stage_id - _b.cup_stage_id;
					}
				);
				
				record.clear_times = _clear_times.ToArray();

			}
			catch( System.Exception ) {
				// After a parse failure, record is an empty RECORD with a null clear_times.
				record = new RECORD();
			}
		}
	}

	public ui_event_ranking.RANKING_INFO	ranking_info;
	public System.Action	actionGetTimeAtackRankingFinish;
	public void GetTimeAtackRanking(int _event_id, int _start_position, int _user_ranking_flag )
	{
		// Clearing ranking_info first means that, when the callback runs, null shows that no
		// successful ranking was parsed for this request.
		ranking_info = null;

		StartCoroutine(_get_timeatack_ranking(_event_id, _start_position, _user_ranking_flag));
	}
	
	private IEnumerator _get_timeatack_ranking(int _event_id, int _start_position, int _user_ranking_flag)
	{
		NwCmdTimeatackRanking	nc = NetworkManager.Instance.GetCmd<NwCmdTimeatackRanking>();
		nc.ExecCmd(_event_id, _start_position, _user_ranking_flag );
		while(!nc.IsFinished()) {
			yield return null;
		}
		
		if( null != actionGetTimeAtackRankingFinish ) {
			actionGetTimeAtackRankingFinish();
			actionGetTimeAtackRankingFinish = null;
		}
	}

	public void ResponseTimeAtackRanking(LitJson.JsonData j)
	{
		if(j.IsObject)
		{
			try
			{
				int _res_code = (int)j["00"];
				// Only result code 0 builds ranking data; any other code leaves ranking_info null.
				if(0 == _res_code)
				{
					ranking_info = new ui_event_ranking.RANKING_INFO();
					
					ranking_info.mode = ui_event_ranking.Mode.TimeAttack;

					ranking_info.my_rank = (int)j["01"];
					ranking_info.start_position = (int)j["02"];
					ranking_info.ranking_total_num = (int)j["04"];
					
					var _users = new System.Collections.Generic.List<ui_event_ranking.RANKING_INFO.USER_INFO>();
					// With a total of 0, the user list at key "03" is not read, and users becomes
					// an empty array.
					if( 0<ranking_info.ranking_total_num )
					{
						for( int i=0; i<j["03"].Count; ++i )
						{
							var _key = string.Format("{0:D2}",i);
							
							var _user = new ui_event_ranking.RANKING_INFO.USER_INFO();
							_user.ranking_user_id = (int)j["03"][_key]["00"];
							_user.ranking_team_name = j["03"][_key]["01"].ToString();
							_user.ranking_emblem = (int)j["03"][_key]["02"];
							_user.ranking_order = (int)j["03"][_key]["03"];
							_user.score_1 = (int)j["03"][_key]["04"];
							// Time attack fills only score_1; score_2 is set to -1.
							_user.score_2 = -1;
							_user.keyman_player_mst_id = (int)j["03"][_key]["05"];
							// This id is read through its string form with long.Parse, rather than
							// cast to int like the other fields.
							_user.keyman_player_mng_id = long.Parse(j["03"][_key]["06"].ToString());
							_user.status_ban = (int)j["03"][_key]["07"];
							_user.star = (int)j["03"][_key]["08"];
							
							_users.Add(_user);
						}
						
						_users.Sort
						(
							delegate( ui_event_ranking.RANKING_INFO.USER_INFO _a, ui_event_ranking.RANKING_INFO.USER_INFO _b )
							{
								// Sorts users by ranking_order, ascending.
								return _a.ranking_order - _b.ranking_order;
							}
						);
					}
					
					ranking_info.users = _users.ToArray();
				}
				else
				{
					ranking_info = null;
				}
			}
			catch( System.Exception ) {
			}
		}
	}

	public EVENT_RESULT	event_result;
	public class EVENT_RESULT {
		public bool				disp_flag;
		public int				event_id;
		public int				banner_id;
		public int				rank;
		public int				clear_time;
		public RANK_REWARD		rank_reward;
	}
	public void ResponseApplStart(LitJson.JsonData j)
	{
		if(j.IsObject)
		{
			try{
				event_result = new EVENT_RESULT();
				// disp_flag is true only when the status value is 0; every other field is read
				// only in that case.
				event_result.disp_flag = (0 == (int)j["135"]["00"]["00"])?(true):(false);
				if( true == event_result.disp_flag )
				{
					event_result.event_id = (int)j["135"]["00"]["01"];
					event_result.banner_id = (int)j["135"]["00"]["02"];
					event_result.rank = (int)j["135"]["00"]["03"];
					event_result.clear_time = (int)j["135"]["00"]["04"];
					
					var _rankReward = new RANK_REWARD();
					_rankReward.start_rank = (int)j["135"]["00"]["05"]["00"];
					_rankReward.end_rank = (int)j["135"]["00"]["05"]["01"];
					
					var _rewards = new System.Collections.Generic.List<REWARD_DATA>();
					for( int j2=0; j2<j["135"]["00"]["05"]["02"].Count; ++j2 )
					{
						var _key2 = string.Format("{0:D2}",j2);
						
						var _reward = new REWARD_DATA();
						_reward.type = (int)j["135"]["00"]["05"]["02"][_key2]["00"];
						_reward.param = (int)j["135"]["00"]["05"]["02"][_key2]["01"];
						_reward.name = j["135"]["00"]["05"]["02"][_key2]["02"].ToString();
						_reward.num = (int)j["135"]["00"]["05"]["02"][_key2]["03"];
						// Applies the same HologramCard count rule as the event-info parser.
						if (_reward.type == (int)ItemLocalize.TYPE.HologramCard)
						{
							_reward.num = 1;
						}
						
						_rewards.Add(_reward);
					}
					
					_rankReward.rewards = _rewards.ToArray();
					
					event_result.rank_reward = _rankReward;

				}
			}
			catch( System.Exception ) {
				// Unlike the other parsers, a failure here sets event_result to null rather than
				// leaving an empty object.
				event_result = null;
			}
		}
	}

}
