/*
 * Holds the GoalRush event data and fetches it from the server: event info, the player's record,
 * the ranking, the result shown at app start, and rewards after a cup ends. Each Get method starts
 * a coroutine that runs a network command, polls it once per frame until it finishes, then fires a
 * matching finish action once and clears it, so callers must assign the action again before each
 * request. The separate Response methods read LitJson objects whose keys are two-digit strings
 * ("00", "01", ...). They build the nested classes and store them in the public fields. When
 * parsing fails, a field gets an empty object, null, or stays as it was, depending on the method.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

///////////////////////////////////////////////////////////////////////////////
/// @brief  イベント:GoalRush用
public class LdbEventGoalRush : LDBTableBase
{
	/// <summary>
	/// One reward entry, read from keys "00" to "03" of a reward object in that order: type, param,
	/// name, num.
	/// </summary>
	public class REWARD_DATA
	{
		public int		type;
		public int		param;
		public string	name;
		public int		num;
	}
	/// <summary>
	/// Cumulative reward: total_goal_count and the rewards tied to it. In ResponseApplStart the
	/// same count field is compared against 1 rather than used as a count.
	/// </summary>
	public class ACHIEVE_REWARD
	{
		public int					total_goal_count;
		public REWARD_DATA[]		rewards;
	}
	/// <summary>
	/// Reward for players whose rank falls in the band from start_rank to end_rank.
	/// </summary>
	public class RANK_REWARD
	{
		public int					start_rank;
		public int					end_rank;
		public REWARD_DATA[]		rewards;
	}
	public class GOAL_REWARD
	{
		public int					goal_count;
		public REWARD_DATA[]		rewards;
	}
	/// <summary>
	/// Event details from ResponseGoalRushEventInfo. After a parse failure every field here is 0 or
	/// null.
	/// </summary>
	public class EVENT_INFO
	{
		public int					cup_area_id;
		public int					detail_banner_id;
		public string				detail_message;
		public ACHIEVE_REWARD		achieve_reward;
		public RANK_REWARD[]		rank_rewards;
		public GOAL_REWARD[]		goal_rewards;
	}
	/// <summary>
	/// The player's own standing from ResponseGoalRushRecord. user_goal_count is 0 when rank is
	/// negative.
	/// </summary>
	public class RECORD
	{
		public int rank;
		public int user_goal_count;
		public int total_goal_count;
	}
	/// <summary>
	/// Result filled by ResponseApplStart. The event and reward fields are only set when disp_flag
	/// is true.
	/// </summary>
	public class EVENT_RESULT
	{
		public bool					disp_flag;
		public int					event_id;
		public int					banner_id;
		public int					rank;			// 順位
		public int					user_goal;		// 自分のゴール数
		public int					total_goal;		// 全体の数
		public ACHIEVE_REWARD		achieve_reward;	// 累計報酬
		public RANK_REWARD			rank_reward;	// 順位報酬
	}

	///////////////////////////////////////////////////////////////////////////////
	/// イベントインフォ
	//==========================
	public EVENT_INFO			event_info = null;

	/// 終了
	public System.Action actionGetGoalRushEventInfoFinish = null;
	
	///////////////////////////////////////////////////////////////////////////////
	/// 個人記録
	//==========================
	public RECORD record = null;
	
	/// 情報取得終了通知用アクション
	public System.Action		actionGetGoalRushRecordFinish = null;
	
	

	///////////////////////////////////////////////////////////////////////////////
	/// ランキング
	//==========================
	public ui_event_ranking.RANKING_INFO ranking_info = null;
	
	/// ゴールランキング情報取得通知用アクション
	public System.Action		actionGetGoalRushRankingFinish = null;




	///////////////////////////////////////////////////////////////////////////////
	/// 終了
	//==========================
	public EVENT_RESULT event_result = null;
	
	
	/// <summary>
	/// Per-goal-count rewards from ResponseCupOver, sorted ascending by goal_count. It is null
	/// until that method succeeds, and it is reset to null at the start of each call.
	/// </summary>
	public GOAL_REWARD[] match_over_rewards = null;
	///////////////////////////////////////////////////////////////////////////////
	/// 関数

	///////////////////////////////////////////////////////////////////////////////
	public LdbEventGoalRush()
	{
	}

	/// イベント情報取得
	public void GetGoalRushEventInfo()
	{
		StartCoroutine( _get_goal_rush_event_info() );
	}
	private IEnumerator _get_goal_rush_event_info()
	{
		NwCmdEventGoalrush nc = NetworkManager.Instance.GetCmd<NwCmdEventGoalrush>();
		nc.ExecCmd();
		// Yields one frame per check, so the finish action runs at least one frame after ExecCmd.
		while (!nc.IsFinished())
		{
			yield return null;
		}
		
		// The action fires once and is then cleared, so a second request without a new assignment
		// notifies nobody.
		if (null != actionGetGoalRushEventInfoFinish)
		{
			actionGetGoalRushEventInfoFinish();
			actionGetGoalRushEventInfoFinish = null;
		}
	}
	/// イベント情報取得レスポンスパース
	public void ResponseGoalRushEventInfo( JsonData j )
	{
		// A non-object response leaves the previous event_info untouched.
		if( j.IsObject )
		{
			try
			{
				{
					//NOTE:conv:ldb.L00
					event_info = new EVENT_INFO();
					event_info.cup_area_id		= (int)j["00"]["00"];
					event_info.detail_banner_id	= (int)j["00"]["01"];
					event_info.detail_message	= j["00"]["02"].ToString();
					
					//
					//NOTE:conv:ldb.L01-00
					ACHIEVE_REWARD awd = new ACHIEVE_REWARD();
					awd.total_goal_count		= (int)j["01"]["00"];
					{
						List<REWARD_DATA> rewards = new List<REWARD_DATA>();
						// Array entries sit under zero-padded keys: index 0 is "00" and index 12
						// is "12". The loop runs to Count, so a missing key in that sequence
						// throws and falls into the catch below.
						for (int i = 0;i < j["01"]["01"].Count;i++)
						{
							string id = string.Format("{0:D2}", i);
							REWARD_DATA _r		= new REWARD_DATA();
							_r.type	= (int)j["01"]["01"][id]["00"];
							_r.param= (int)j["01"]["01"][id]["01"];
							_r.name	= j["01"]["01"][id]["02"].ToString();
							_r.num	= (int)j["01"]["01"][id]["03"];
							// Type 10 rewards always get num 1, whatever the server sent. The same
							// rule repeats in every reward loop below.
							if( _r.type == 10 ) _r.num = 1;
							rewards.Add( _r );
						}
						awd.rewards					= rewards.ToArray();
					}
					event_info.achieve_reward	= awd;
					
					//
					//NOTE:conv:ldb.L02
					{
						List<RANK_REWARD> awd_list = new List<RANK_REWARD>();
						for (int i = 0;i < j["02"].Count;i++)
						{
							string id	= string.Format("{0:D2}",i);
							RANK_REWARD _awd				= new RANK_REWARD();
							_awd.start_rank	= (int)j["02"][id]["00"];
							_awd.end_rank	= (int)j["02"][id]["01"];
							{
								List<REWARD_DATA> rewards = new List<REWARD_DATA>();
								for (int s = 0;s < j["02"][id]["02"].Count;s++)
								{
									string _id = string.Format("{0:D2}", s);
									REWARD_DATA _r	= new REWARD_DATA();
									_r.type			= (int)j["02"][id]["02"][_id]["00"];
									_r.param		= (int)j["02"][id]["02"][_id]["01"];
									_r.name			= j["02"][id]["02"][_id]["02"].ToString();
									_r.num			= (int)j["02"][id]["02"][_id]["03"];
									if( _r.type == 10 ) _r.num = 1;
									rewards.Add( _r );
								}
								_awd.rewards		= rewards.ToArray();
							}
							awd_list.Add( _awd );
						}
						//順位順にソートしておく
						awd_list.Sort(
							delegate(RANK_REWARD _a, RANK_REWARD _b){
								// Sorts ascending by start_rank. For example, bands starting at 11
								// and 1 give 11 - 1 = 10 > 0, so the band starting at 1 comes
								// first.
								return (_a.start_rank - _b.start_rank);
							}
						);
						event_info.rank_rewards	= awd_list.ToArray();
					}
					//
					//NOTE:conv:ldb.L03
					{
						List<GOAL_REWARD> awd_list	= new List<GOAL_REWARD>();
						for (int i = 0;i < j["03"].Count;i++)
						{
							string id						= string.Format("{0:D2}",i);
							GOAL_REWARD _awd				= new GOAL_REWARD();
							_awd.goal_count					= (int)j["03"][id]["00"];
							{
								List<REWARD_DATA> rewards = new List<REWARD_DATA>();
								for (int s = 0;s < j["03"][id]["01"].Count;s++)
								{
									string _id = string.Format("{0:D2}", s);
									REWARD_DATA _r	= new REWARD_DATA();
									_r.type			= (int)j["03"][id]["01"][_id]["00"];
									_r.param		= (int)j["03"][id]["01"][_id]["01"];
									_r.name			= j["03"][id]["01"][_id]["02"].ToString();
									_r.num			= (int)j["03"][id]["01"][_id]["03"];
									if( _r.type == 10 ) _r.num = 1;
									rewards.Add( _r );
								}
								_awd.rewards	= rewards.ToArray();
							}
							awd_list.Add( _awd );
						}
						//ゴール数順にソートしておく
						awd_list.Sort(
							delegate(GOAL_REWARD _a, GOAL_REWARD _b){
								// Sorts ascending by goal_count, using the same subtraction
								// comparison as the rank sort.
								return (_a.goal_count - _b.goal_count);
							}
						);
						event_info.goal_rewards	= awd_list.ToArray();
					}
				}
			} catch(System.Exception) {
				// Any parse error replaces event_info with an empty EVENT_INFO, so its arrays are
				// null and callers must check them.
				event_info			= new EVENT_INFO();
			}
		}
	}

	
	
	/// 個人記録取得
	public void GetGoalRushRecord( int _event_id = -1)
	{
		StartCoroutine( _get_goal_rush_record( _event_id ) );
	}
	private IEnumerator _get_goal_rush_record( int _event_id )
	{
		NwCmdGoalrushRecord nc = NetworkManager.Instance.GetCmd<NwCmdGoalrushRecord>();
		// The default -1 is passed to the command as is.
		nc.ExecCmd( _event_id );
		while (!nc.IsFinished())
		{
			yield return null;
		}
		
		if (null != actionGetGoalRushRecordFinish)
		{
			actionGetGoalRushRecordFinish();
			actionGetGoalRushRecordFinish = null;
		}
	}
	/// 個人記録取得レスポンスパース
	public void ResponseGoalRushRecord( JsonData j )
	{
		if( j.IsObject )
		{
			try
			{
				record							= new RECORD();
				record.rank						= (int)j["00"];
				// A negative rank means the player has no ranked record. Key "01" is then not read
				// and the goal count is forced to 0.
				if ( 0 > record.rank )
				{
					record.user_goal_count		= 0 ;
				}
				else
				{
					record.user_goal_count		= (int)j["01"];
				}
				record.total_goal_count			= (int)j["02"];
			} catch(System.Exception) {
				// On failure record becomes a blank RECORD, with rank 0 and both counts 0.
				record			= new RECORD();
			}
		}

	}

	
	
	/// ランキング情報取得
	public void GetGoalRushRanking( int _event_id, int _start_position, int _user_ranking_flag)
	{
		// Cleared before the request, so ranking_info stays null until a successful response is
		// parsed.
		ranking_info	= null;
		StartCoroutine( _get_goalrush_ranking(_event_id, _start_position, _user_ranking_flag ) );
	}
	private IEnumerator _get_goalrush_ranking( int _event_id, int _start_position, int _user_ranking_flag )
	{
		NwCmdGoalrushRanking nc = NetworkManager.Instance.GetCmd<NwCmdGoalrushRanking>();
		nc.ExecCmd( _event_id, _start_position,_user_ranking_flag );
		while (!nc.IsFinished())
		{
			yield return null;
		}
		
		if (null != actionGetGoalRushRankingFinish)
		{
			actionGetGoalRushRankingFinish();
			actionGetGoalRushRankingFinish = null;
		}
	}
	/// ランキング情報取得レスポンスパース
	public void ResponseGoalRushRanking( JsonData j )
	{
		if( j.IsObject )
		{
			try
			{
				int fail = (int)j["00"];
				// Key "00" is a failure code: only 0 is parsed, and any other value leaves
				// ranking_info null.
				if ( fail == 0 )
				{
					ranking_info								= new ui_event_ranking.RANKING_INFO();
			ranking_info.mode								= ui_event_ranking.Mode.GoalRush;
					ranking_info.my_rank						= (int)j["01"];
					ranking_info.start_position					= (int)j["02"];
					ranking_info.ranking_total_num				= (int)j["04"];
					List<ui_event_ranking.RANKING_INFO.USER_INFO> users = new List<ui_event_ranking.RANKING_INFO.USER_INFO>();
					// With a total of 0, key "03" is not read and users becomes an empty array
					// rather than null.
					if ( 0 < ranking_info.ranking_total_num )
					{
						for (int i = 0; i < j["03"].Count; i++)
						{
							string id										= string.Format("{0:D2}", i);
							ui_event_ranking.RANKING_INFO.USER_INFO _info	= new ui_event_ranking.RANKING_INFO.USER_INFO();
							_info.ranking_user_id							= (int)j["03"][id]["00"];
							_info.ranking_team_name							= j["03"][id]["01"].ToString( );
							_info.ranking_emblem							= (int)j["03"][id]["02"];
							_info.ranking_order								= (int)j["03"][id]["03"];
							_info.score_1									= (int)j["03"][id]["04"];
							_info.score_2									= -1;		// このデータは使用しないので（ゴールランキング）
							_info.keyman_player_mst_id						= (int)j["03"][id]["05"];
							// The id comes back through a string and long.Parse, so it is not
							// limited to int range.
							_info.keyman_player_mng_id						= long.Parse(j["03"][id]["06"].ToString( ));
							_info.status_ban								= (int)j["03"][id]["07"];
							_info.star										= (int)j["03"][id]["08"];
							//
							users.Add( _info );
						}
						//ランキング順にソートしておく
						users.Sort(
							delegate(ui_event_ranking.RANKING_INFO.USER_INFO _a, ui_event_ranking.RANKING_INFO.USER_INFO _b){
								// Sorts ascending by ranking_order.
								return (_a.ranking_order - _b.ranking_order);
							}
						);
					}
					ranking_info.users				= users.ToArray();
				}
				else
				{
					ranking_info					= null;
				}
			} catch(System.Exception) {
			}
		}
	}
	
	/// 開始通知
	/// L135(01)
	public void ResponseApplStart( JsonData j )
	{
		// Non-object input returns early and keeps the previous event_result.
		if (j.IsObject == false)
		{
			return;
		}
		try
		{
			// Reads the L135 block at j["135"]["01"].
			int disp_flag = (int)j["135"]["01"]["00"];
			event_result = new EVENT_RESULT();
			// The flag is inverted: a server value of 0 sets disp_flag true, and any nonzero value
			// such as 1 sets it false, skipping the rest.
			event_result.disp_flag = (disp_flag != 0 ? false : true);
			if (event_result.disp_flag)
			{
				event_result.event_id = (int)j["135"]["01"]["01"];
				event_result.banner_id = (int)j["135"]["01"]["02"];
				event_result.rank = (int)j["135"]["01"]["03"];
				event_result.user_goal = (int)j["135"]["01"]["04"];
				event_result.total_goal = (int)j["135"]["01"]["05"];
				{
					//累計報酬
					//L01-00
					ACHIEVE_REWARD awd = new ACHIEVE_REWARD();
					awd.total_goal_count = (int)j["135"]["01"]["06"]["00"];
					List<REWARD_DATA> rewards = new List<REWARD_DATA>();
					// The list under "01" is read only when this value equals 1. Any other value,
					// such as 0, gives an empty rewards array.
					if (awd.total_goal_count == 1)
					{
						//達成
						//L01-01
						for (int i = 0; i < j["135"]["01"]["06"]["01"].Count; i++)
						{
							string id = string.Format("{0:D2}", i);
							REWARD_DATA data = new REWARD_DATA();
							data.type = (int)j["135"]["01"]["06"]["01"][id]["00"];
							data.param = (int)j["135"]["01"]["06"]["01"][id]["01"];
							data.name = j["135"]["01"]["06"]["01"][id]["02"].ToString();
							data.num = (int)j["135"]["01"]["06"]["01"][id]["03"];
							if (data.type == 10)
							{
								//コインの時は1固定になる
								data.num = 1;
							}
							rewards.Add(data);
						}
					}
					awd.rewards = rewards.ToArray();
					event_result.achieve_reward = awd;
				}
				//
				{
					//順位報酬
					RANK_REWARD awd = new RANK_REWARD();
					//L02-00
					awd.start_rank = (int)j["135"]["01"]["07"]["00"];
					//L02-01
					awd.end_rank = (int)j["135"]["01"]["07"]["01"];
					// Unlike the cumulative reward, the rank reward list is always read when
					// disp_flag is true.
					List<REWARD_DATA> rewards = new List<REWARD_DATA>();
					//L02-02
					for (int i = 0; i < j["135"]["01"]["07"]["02"].Count; i++)
					{
						string id = string.Format("{0:D2}", i);
						REWARD_DATA data = new REWARD_DATA();
						data.type = (int)j["135"]["01"]["07"]["02"][id]["00"];
						data.param = (int)j["135"]["01"]["07"]["02"][id]["01"];
						data.name = j["135"]["01"]["07"]["02"][id]["02"].ToString();
						data.num = (int)j["135"]["01"]["07"]["02"][id]["03"];
						if (data.type == 10)
						{
							//コインの時は1固定になる
							data.num = 1;
						}
						rewards.Add(data);
					}
					awd.rewards = rewards.ToArray();
					event_result.rank_reward = awd;
				}
			}
		}
		catch (System.Exception)
		{
			// Any parse error discards the whole result, leaving event_result null.
			event_result = null;
		}

	}
	
	/// <summary>
	/// Parses the rewards under key "12" after a cup ends into match_over_rewards.
	/// </summary>
	public void ResponseCupOver( JsonData j )
	{
		// Reset first, so a non-object input or a parse error leaves match_over_rewards null.
		this.	match_over_rewards = null;
		if (j.IsObject == false)
		{
			return;
		}
		try
		{
			List<GOAL_REWARD> goal_rewards = new List<GOAL_REWARD>();
			//L12
			for (int i = 0; i < j["12"].Count; i++)
			{
				string id = string.Format("{0:D2}", i);
				GOAL_REWARD awd = new GOAL_REWARD();
				awd.goal_count = (int)j["12"][id]["00"];
				// A goal_count of -1 ends the loop, so that entry and any after it are dropped. If
				// the first entry is -1, the result is an empty array, not null.
				if (awd.goal_count == -1)
				{
					//個人報酬が無い場合＝スコア記録なしサーバー側で-1で送ってくる
					break;
				}
				List<REWARD_DATA> rewards = new List<REWARD_DATA>();
				for (int n = 0; n < j["12"][id]["01"].Count; n++)
				{
					string nid = string.Format("{0:D2}", n);
					REWARD_DATA data = new REWARD_DATA();
					data.type = (int)j["12"][id]["01"][nid]["00"];
					data.param = (int)j["12"][id]["01"][nid]["01"];
					data.name = j["12"][id]["01"][nid]["02"].ToString();
					data.num = (int)j["12"][id]["01"][nid]["03"];
					if (data.type == 10)
					{
						//コインの時は1固定になる
						data.num = 1;
					}
					rewards.Add(data);
				}
				awd.rewards = rewards.ToArray();
				goal_rewards.Add(awd);
			}
			// Sorts ascending by goal_count after the loop, including when the list was cut short
			// by the -1 marker.
			goal_rewards.Sort(
				delegate(GOAL_REWARD _a, GOAL_REWARD _b)
				{
					return (_a.goal_count - _b.goal_count);
				}
			);
			this.	match_over_rewards	= goal_rewards.ToArray();
		}
		catch (System.Exception)
		{
		}
	}
}
