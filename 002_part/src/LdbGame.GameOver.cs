/*
 * Handles the end of a match. _game_over first drops supporter stocks when the match is in a cup
 * collection area. It then scales the rewards through calc_result_reward and keeps the base, total
 * and bonus amounts in the win_*_result fields. Next it sends the result command for the current
 * game_mode and runs a fixed series of refresh requests. Each request is polled once per frame
 * until IsFinished, and an is_ready_* flag is set after each stage. AddStockPlayer fills the two
 * stock lists during play, and the formation helpers map between ids and positions in
 * formation_table.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LANTEBEX;

public partial class LdbGame : LDBTableBase
{
	/// <summary>
	/// True only in CUP mode when LdbMyPage reports the current area_id as a collection area; every
	/// other mode returns false.
	/// </summary>
	public bool IsEventCollectionArea()
	{
		var ret = false;
		var mp = LDBManager.Instance.GetTable<LdbMyPage>();
		if (LdbGame.GameMode.CUP == game_mode && mp.IsCollectionArea(area_id)) 
		{
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// ゲーム終了時の送信
	/// </summary>
	/// <returns></returns>
	IEnumerator _game_over()
	{
		// Fetched before any branch because the item collection check near the end of the
		// coroutine reuses it in every mode.
		var lec = LDBManager.Instance.GetTable<LdbEventCollection>();
		if(IsEventCollectionArea())
		{
			// Runs before the loop below, so it sees the stock list while supporter stocks are
			// still in it.
			lec.CalcGetItemCount();
			// Walks backwards so removing an entry does not shift the indices still to be visited.
			// An entry is dropped when its stock has type 1 and its param equals the event's
			// supporter_player_id.
			for(int count=stock_get_list.Count-1;0<=count;count--)
			{
				var stock = stocks[stock_get_list[count]];
				if(stock.type==1 && stock.param==lec.supporter_player_id)
				{
					stock_get_list.Remove(stock_get_list[count]);
				}
			}
		}

		int game_id = 0; // ゲーム種別ID
		// Turns stock indices into 1-based numbers for the server. For example, list {0,3} is sent
		// as {1,4}. Most result commands below send this array, but the friendly command does not.
		int[] get_stock_number = stock_get_list.ToArray();
		if( 0<get_stock_number.Length )
		{
			for( int i=0; i<get_stock_number.Length; i++ ) get_stock_number[i]++;
		}
		else
		{
	        get_stock_number = new int[]{-1};//何も獲得していない場合は-1を送る
		}
		
		var nm = NetworkManager.Instance;

		if (LdbGame.GameMode.WORLD_TOUR == game_mode)
		{
			// game_id stays 0 for a hard tour and for every mode other than tour and cup; it is
			// later passed to BringUpSkill.
			if (!is_hard) game_id = 1;

			// 勝利報酬を算出
			int money = 0;
			int exp = 0;
			
			int my_scr = 0;
			int op_scr = 0;
			
			float def_chg_val = 0;
			int cmb_max = 0;
			int def_brk_max = 0;
			
			// Sent as the last tour argument: 0 only after a won penetrate sub-match, 1 in every
			// other case.
			int penetrate_result = 1;
			
			if(LdbGame.SubGameMode.PENETRATE == sub_game_mode)
			{
				if(GameResult.WIN == result_tour_penetrate)
				{
					// The payout is the basic reward plus the penetrate reward, each scaled on its
					// own. Both calls pass 0 for the draw and lose rates, so any result other than
					// WIN scales them to 0.
					penetrate_result = 0;
					
					//基本の報酬
					var basic_exp = win_exp_normal; 
					var basic_money = win_money_normal;
					var basic_tactical_skill = tactical_skill_exp;
					calc_result_reward(ref basic_exp, ref basic_money, ref basic_tactical_skill, 0.0f, 0.0f, result, game_mode);
					//貫通の報酬
					var penetrate_exp = win_exp_tour_penetrate;
					var penetrate_money = win_money_tour_penetrate;
					var penetrate_tactical_skill = tactical_skill_exp;
					calc_result_reward(ref penetrate_exp, ref penetrate_money, ref penetrate_tactical_skill, 0.0f, 0.0f, result, game_mode);
					
					win_money_result = basic_money + penetrate_money;
					win_exp_result = basic_exp + penetrate_exp;
					// Only the penetrate part of the tactical skill experience is kept here, not
					// the sum of both parts.
					win_tactical_skill_exp_result = penetrate_tactical_skill;
					
					// Bonus is total minus unscaled base. For example, bases 100 and 50 scaled to
					// a total of 180 give a bonus of 30.
					win_money_plus_result = win_money_result - (win_money_normal + win_money_tour_penetrate);
					win_exp_plus_result = win_exp_result - (win_exp_normal + win_exp_tour_penetrate);
					
					win_money_base_result = win_money_normal + win_money_tour_penetrate;
					win_exp_base_result = win_exp_normal + win_exp_tour_penetrate;
					
					money = win_money_result;
					exp = win_exp_result;
					
					// On a penetrate win, the score and stat values come from the *_tour_penetrate
					// fields instead of the normal match fields.
					my_scr =  my_score_tour_penetrate;
					op_scr = op_score_tour_penetrate;
					
					def_chg_val = defence_change_value_tour_penetrate;
					cmb_max =combo_max_tour_penetrate;
					def_brk_max = defence_break_max_tour_penetrate;
				}
				else
				{
					penetrate_result = 1;
					
					var basic_exp = win_exp_normal; 
					var basic_money = win_money_normal;
					var basic_tactical_skill = tactical_skill_exp;
					// Passes GameResult.WIN instead of result, so a lost penetrate sub-match still
					// pays the normal match reward at the full win rate.
					calc_result_reward(ref basic_exp, ref basic_money, ref basic_tactical_skill, 0.0f, 0.0f, GameResult.WIN, game_mode);
					
					win_money_result = basic_money;
					win_exp_result = basic_exp;
					win_tactical_skill_exp_result = basic_tactical_skill;
					
					win_money_plus_result = win_money_result - win_money_normal;
					win_exp_plus_result = win_exp_result - win_exp_normal;
					
					win_money_base_result = win_money_normal;
					win_exp_base_result = win_exp_normal;
					
					money = basic_money;
					exp = basic_exp;
					
					my_scr =  my_score;
					op_scr = op_score;
					
					def_chg_val = defence_change_value;
					cmb_max =combo_max;
					def_brk_max = defence_break_max;
					
					stock_get_list_penetrate.Clear();//敗北した場合はリストを空にしてしまう。
				}
			}
			else
			{
				// Regular tour: the draw and lose rates are 0, so a non-win pays nothing. For
				// example, win_exp 200 on DRAW gives 200 × 0 × multiplier = 0.
				var exp_work = win_exp; 
				var money_work = win_money;
				var tactical_skill_work = tactical_skill_exp;
				calc_result_reward( ref exp_work, ref money_work, ref tactical_skill_work, 0.0f, 0.0f, result, game_mode );
				
				win_money_result = money_work;
				win_exp_result = exp_work;
				win_tactical_skill_exp_result = tactical_skill_work;
				
				win_money_plus_result = win_money_result - win_money;
				win_exp_plus_result = win_exp_result - win_exp;
				
				win_money_base_result = win_money;
				win_exp_base_result = win_exp;
				
				money = money_work;
				exp = exp_work;
				
				my_scr =  my_score;
				op_scr = op_score;
				
				def_chg_val = defence_change_value;
				cmb_max =combo_max;
				def_brk_max = defence_break_max;
				// Emptied so that a non-penetrate tour always sends {-1} as its penetrate stock
				// array.
				stock_get_list_penetrate.Clear();
			}
			
			
			// Same 1-based conversion as the main stock list, with {-1} when nothing was kept.
			int[] get_stock_number_penetrate = stock_get_list_penetrate.ToArray();
			if( 0<get_stock_number_penetrate.Length )
			{
				for( int i=0; i<get_stock_number_penetrate.Length; i++ ) get_stock_number_penetrate[i]++;
			}
			else
			{
		        get_stock_number_penetrate = new int[]{-1};//何も獲得していない場合は-1を送る
			}
			
			NwCmdTourOver nc = nm.GetCmd<NwCmdTourOver>();
			// Of the result commands here, only tour and friend event call SetFirstSendTime before
			// ExecCmd.
			nc.SetFirstSendTime();
			nc.ExecCmd( get_stock_number, get_stock_number_penetrate, area_id, stage_id, money, exp, -1, -1, my_scr, op_scr, def_chg_val, cmb_max, def_brk_max,penetrate_result );
			while( !nc.IsFinished() ) { yield return null; }
		}
		else if (LdbGame.GameMode.CUP == game_mode)
		{
			game_id = 2;
			var event_item_id = 0;
			var event_item_num = 0;

			var table = LDBManager.Instance.GetTable<LdbEventCollection>();
			// Event item id and count are sent only while an item collection event is running;
			// otherwise both stay 0. CheckFeverTime is called after they are read.
			if(table.isItemCollectionEvent())
			{
				event_item_id = table.item_id;
				event_item_num = table.get_item_num;
				table.CheckFeverTime();
			}

			// Cup also passes 0 for both rates, so only a win pays a reward.
			var exp_work = win_exp; 
			var money_work = win_money;
			var tactical_skill_work = tactical_skill_exp;
			calc_result_reward( ref exp_work, ref money_work, ref tactical_skill_work, 0.0f, 0.0f, result, game_mode );

			win_money_result = money_work;
			win_exp_result = exp_work;
			win_tactical_skill_exp_result = tactical_skill_work;

			win_money_plus_result = win_money_result - win_money;
			win_exp_plus_result = win_exp_result - win_exp;

			win_money_base_result = win_money;
			win_exp_base_result = win_exp;

			NwCmdCupOver nc = nm.GetCmd<NwCmdCupOver>();
			// Sends the goal_count and clear_time fields of this object, not any local of the same
			// name.
			nc.ExecCmd( get_stock_number, area_id, stage_id, money_work, exp_work, event_item_id, event_item_num, my_score, op_score, defence_change_value, combo_max, defence_break_max , clear_time, goal_count);
			while( !nc.IsFinished() ) { yield return null; }

			if(IsTimeAttackMatch())
			{
				// The finish callback is assigned before the request, so the flag clears even if
				// the callback fires during the request call. The loop then yields until it does.
				var connecting = true;
				var event_time_atack = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
				event_time_atack.actionGetTimeAtackRecordFinish = ()=>
				{
					connecting = false;
				};
				event_time_atack.GetTimeAtackRecord(-1);

				while(connecting)
				{
					yield return null;
				}
			}
			else if(IsGoalRushMatch())
			{
				// Same callback-and-wait pattern as the time attack branch, for the goal rush
				// record.
				var connecting = true;
				var eventGoalRush = LDBManager.Instance.GetTable<LdbEventGoalRush>();
				eventGoalRush.actionGetGoalRushRecordFinish = ()=>
				{
					connecting = false;
				};
				eventGoalRush.GetGoalRushRecord(-1);
				
				while(connecting)
				{
					yield return null;
				}
			}
		}
		else if (LdbGame.GameMode.RAID == game_mode)
		{
			//挑戦中のBossIDを取得しておく。
			var eventRaid = LDBManager.Instance.GetTable<LdbEventRaid>();
			// Boss id, finder_id and gacha_point are read before the status refresh, so they
			// describe the state from before this challenge.
			var raidBossId = eventRaid.GetRaidBossId();
			var raidStatus = eventRaid.GetRaidStatus(raidBossId);
			
			//撃破SSRガチャ報酬用
			var finder_id = raidStatus.finder_id;
			var gacha_point = raidStatus.gacha_point;

			//挑戦を反映した情報を取得
			NwCmdRaidStatus cmdRaidStatus = nm.GetCmd<NwCmdRaidStatus>();
			// Refreshes the raid status. GetRaidStatus is then called again with a freshly read
			// boss id to get the updated values.
			cmdRaidStatus.ExecCmd(1);
			while (!cmdRaidStatus.IsFinished()) { yield return null; }
			
			//前回通信のスコアから最新のステータスを確定させる。
			raidStatus = eventRaid.GetRaidStatus(eventRaid.GetRaidBossId());

			// dp_before is updated only when a boss is present (id not -1) and its current dp
			// differs from the stored value.
			if (raidStatus.raid_boss_id != -1 && raidStatus.dp_current != eventRaid.dp_before)
			{
				eventRaid.dp_before = raidStatus.dp_current;
			}
			
			var exp_work = win_exp; 
			var money_work = win_money;
			var tactical_skill_work = tactical_skill_exp;
			// Raid takes its draw and lose rates from the first raid team instead of fixed
			// constants.
			calc_result_reward( ref exp_work, ref money_work, ref tactical_skill_work, eventRaid.raid_team[0].draw_rate, eventRaid.raid_team[0].lose_rate, result, game_mode );
			
			win_money_result = money_work;
			win_exp_result = exp_work;
			win_tactical_skill_exp_result = tactical_skill_work;
			
			win_money_plus_result = win_money_result - win_money;
			win_exp_plus_result = win_exp_result - win_exp;
			
			win_money_base_result = win_money;
			win_exp_base_result = win_exp;

			var nc = nm.GetCmd<NwCmdRaidOver>();
			// The boss id is read again after the refresh. The command sends the pre-refresh
			// finder_id and gacha_point together with the current CalcDP(true) value.
			nc.ExecCmd(eventRaid.GetRaidBossId(), finder_id, eventRaid.CalcDP(true), gacha_point, money_work, exp_work);
			while (!nc.IsFinished()) { yield return null; }
		}
		else if (LdbGame.GameMode.LEAGUE == game_mode)
		{
			var exp_work = win_exp; 
			var money_work = win_money;
			var tactical_skill_work = tactical_skill_exp;
			// Draw pays 70% and loss pays 50% of the base. For example, win_money 1000 on LOSE,
			// with multiplier 1 and weather at 100, gives 500.
			calc_result_reward( ref exp_work, ref money_work, ref tactical_skill_work, 0.7f, 0.5f, result, game_mode );
			
			win_money_result = money_work;
			win_exp_result = exp_work;
			win_tactical_skill_exp_result = tactical_skill_work;
			
			win_money_plus_result = win_money_result - win_money;
			win_exp_plus_result = win_exp_result - win_exp;
			
			win_money_base_result = win_money;
			win_exp_base_result = win_exp;
			
			// 試合を終えたことにする
			LdbLeague2 table = LDBManager.Instance.GetTable<LdbLeague2>();
			// The local league table marks the opponent's match as played and stores both scores
			// before the result is sent.
			table.SetGameEnd(op_team_info.user_id);
			table.SetGameScore(op_team_info.user_id, my_team_info.score, op_team_info.score);

			NwCmdLeague2Over nc = nm.GetCmd<NwCmdLeague2Over>();
			nc.ExecCmd(op_team_info.user_id, get_stock_number, my_score, op_score,money_work, exp_work, defence_change_value, combo_max, defence_break_max );
			while( !nc.IsFinished() ) { yield return null; }
		}
		else if (LdbGame.GameMode.REPRESENT == game_mode)
		{
			var exp_work = win_exp; 
			var money_work = win_money;
			var tactical_skill_work = tactical_skill_exp;
			calc_result_reward( ref exp_work, ref money_work, ref tactical_skill_work, 0.7f, 0.5f, result, game_mode );
			
			win_money_result = money_work;
			win_exp_result = exp_work;
			win_tactical_skill_exp_result = tactical_skill_work;
			
			win_money_plus_result = win_money_result - win_money;
			win_exp_plus_result = win_exp_result - win_exp;
			
			win_money_base_result = win_money;
			win_exp_base_result = win_exp;
			
			var nc = nm.GetCmd<NwCmdRepresentOver>();
			nc.ExecCmd(get_stock_number, money_work, exp_work, defence_change_value, combo_max, defence_break_max);
			while (!nc.IsFinished()) { yield return null; }
		}
		else if (LdbGame.GameMode.COMPETITION == game_mode)
		{
			var exp_work = win_exp; 
			var money_work = win_money;
			var tactical_skill_work = tactical_skill_exp;
			calc_result_reward( ref exp_work, ref money_work, ref tactical_skill_work, 0.7f, 0.5f, result, game_mode );
			
			win_money_result = money_work;
			win_exp_result = exp_work;
			win_tactical_skill_exp_result = tactical_skill_work;
			
			win_money_plus_result = win_money_result - win_money;
			win_exp_plus_result = win_exp_result - win_exp;
			
			win_money_base_result = win_money;
			win_exp_base_result = win_exp;
			
			var LT = LDBManager.Instance.GetTable<LdbCompetition>();
			// A missing team_point sends 0 points.
			var getPoint = LT.team_point != null? LT.team_point.total:0;

			var nc = nm.GetCmd<NwCmdCompetitionOver>();
			nc.ExecCmd(get_stock_number, getPoint, money_work, exp_work, defence_change_value, combo_max, defence_break_max);
			while (!nc.IsFinished()) { yield return null; }
		}
		else if (LdbGame.GameMode.ARENA == game_mode)
		{
			var exp_work = win_exp; 
			var money_work = win_money;
			var tactical_skill_work = tactical_skill_exp;
			calc_result_reward( ref exp_work, ref money_work, ref tactical_skill_work, 0.7f, 0.5f, result, game_mode );
			
			win_money_result = money_work;
			win_exp_result = exp_work;
			win_tactical_skill_exp_result = tactical_skill_work;
			
			win_money_plus_result = win_money_result - win_money;
			win_exp_plus_result = win_exp_result - win_exp;
			
			win_money_base_result = win_money;
			win_exp_base_result = win_exp;
			
			var nc = nm.GetCmd<NwCmdArenaMatchOver>();
			// The final false argument separates a normal arena finish from
			// ArenaOverOnOpponentIllegal, which passes true.
			nc.ExecCmd(get_stock_number, money_work, exp_work, defence_change_value, combo_max, defence_break_max, my_score, op_score, false);
			while (!nc.IsFinished()) { yield return null; }
		}
		else if (LdbGame.GameMode.FRIENDLY == game_mode)
		{
			var exp_work = win_exp; 
			var money_work = win_money;
			var tactical_skill_work = tactical_skill_exp;
			// The friendly reward is computed and kept for display, but the friendly command below
			// sends only the opponent and the goal data.
			calc_result_reward( ref exp_work, ref money_work, ref tactical_skill_work, 0.7f, 0.5f, result, game_mode );
			
			win_money_result = money_work;
			win_exp_result = exp_work;
			win_tactical_skill_exp_result = tactical_skill_work;
			
			win_money_plus_result = win_money_result - win_money;
			win_exp_plus_result = win_exp_result - win_exp;
			
			win_money_base_result = win_money;
			win_exp_base_result = win_exp;
			
			var ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();

			// This local hides the goal_count field. Goals are taken from the first entry of
			// match_histories, and 0 is used when the history or its goal list is missing or
			// empty.
			int goal_count = 0;
			if(ldbFriend.match_histories != null && 0 < ldbFriend.match_histories.Count)
			{
				if(ldbFriend.match_histories[0].goal_data_list != null)
				{
					goal_count = ldbFriend.match_histories[0].goal_data_list.Count;
				}
			}
			
			int[] goal_clocks;
			int[] goal_teams;
			int[] goal_scorers;	
			int[] goal_assists;
			// Four parallel arrays, one element per goal. clock_time is floored, so 12.7 becomes
			// 12. With no goals, each array is {-1}.
			if(0 < goal_count)
			{
				goal_clocks = new int[goal_count];
				goal_teams = new int[goal_count];
				goal_scorers = new int[goal_count];
				goal_assists= new int[goal_count];

				for(int i=0;i<goal_count;i++)
				{
					goal_clocks[i] = Mathf.FloorToInt(ldbFriend.match_histories[0].goal_data_list[i].clock_time);
					goal_teams[i] = (int)ldbFriend.match_histories[0].goal_data_list[i].team_side;
					goal_scorers[i] = ldbFriend.match_histories[0].goal_data_list[i].scorer;
					goal_assists[i] = ldbFriend.match_histories[0].goal_data_list[i].assist;
				}
			}
			else
			{
				goal_clocks = new int[]{-1};//何も獲得していない場合は-1を送る
				goal_teams = new int[]{-1};
				goal_scorers = new int[]{-1};
				goal_assists= new int[]{-1};
			}

			var nc = nm.GetCmd<NwCmdFriendlyMatchOver>();
			nc.ExecCmd(op_team_info.user_id, goal_clocks, goal_teams, goal_scorers, goal_assists);
			while (!nc.IsFinished()) { yield return null; }
		}
		else if (LdbGame.GameMode.FRIEND_EVENT == game_mode)
		{
			// Same reward rates and display fields as the friendly branch, but this command also
			// sends money, exp, stocks, stats and scores.
			var exp_work = win_exp; 
			var money_work = win_money;
			var tactical_skill_work = tactical_skill_exp;
			calc_result_reward( ref exp_work, ref money_work, ref tactical_skill_work, 0.7f, 0.5f, result, game_mode );
			
			win_money_result = money_work;
			win_exp_result = exp_work;
			win_tactical_skill_exp_result = tactical_skill_work;
			
			win_money_plus_result = win_money_result - win_money;
			win_exp_plus_result = win_exp_result - win_exp;
			
			win_money_base_result = win_money;
			win_exp_base_result = win_exp;
			
			var ldbFriendEvent = LDBManager.Instance.GetTable<LdbFriendEvent>();

			// Goal data is gathered the same way as in the friendly branch, here from
			// LdbFriendEvent's first match history.
			int goal_count = 0;
			if(ldbFriendEvent.match_histories != null && 0 < ldbFriendEvent.match_histories.Count)
			{
				if(ldbFriendEvent.match_histories[0].goal_data_list != null)
				{
					goal_count = ldbFriendEvent.match_histories[0].goal_data_list.Count;
				}
			}
			
			int[] goal_clocks;
			int[] goal_teams;
			int[] goal_scorers;	
			int[] goal_assists;
			if(0 < goal_count)
			{
				goal_clocks = new int[goal_count];
				goal_teams = new int[goal_count];
				goal_scorers = new int[goal_count];
				goal_assists= new int[goal_count];

				for(int i=0;i<goal_count;i++)
				{
					goal_clocks[i] = Mathf.FloorToInt(ldbFriendEvent.match_histories[0].goal_data_list[i].clock_time);
					goal_teams[i] = (int)ldbFriendEvent.match_histories[0].goal_data_list[i].team_side;
					goal_scorers[i] = ldbFriendEvent.match_histories[0].goal_data_list[i].scorer;
					goal_assists[i] = ldbFriendEvent.match_histories[0].goal_data_list[i].assist;
				}
			}
			else
			{
				goal_clocks = new int[]{-1};//何も獲得していない場合は-1を送る
				goal_teams = new int[]{-1};
				goal_scorers = new int[]{-1};
				goal_assists= new int[]{-1};
			}

			var nc = nm.GetCmd<NwCmdFriendEventOver>();
			nc.SetFirstSendTime();
			nc.ExecCmd( money_work, exp_work, get_stock_number
			           , defence_change_value, combo_max, defence_break_max
			           , my_score, op_score
			           , goal_clocks, goal_teams, goal_scorers, goal_assists );
			while (!nc.IsFinished()) { yield return null; }
		}

		// The refresh stages below run in a fixed order. Each is_ready flag is set whether or not
		// its request ran, so the flags turn true in the order they appear here.
		is_ready_network_over = true;//通信終わり

		var lt = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		// Only when at least one regular or ex slot is in use and the scaled tactical experience
		// is positive. Each regular slot with status 1 gets the same amount. Each ex slot gets it
		// only when its status is 1 and its skill_id is positive. The id and exp lists stay
		// index-aligned.
		if(0 < lt.GetUseSlotCount() || 0 < lt.GetUseExSlotCount())
		{
			if(0 < win_tactical_skill_exp_result)
			{
				var _skill_id_list = new List<int>();
				var _exp_list   = new List<int>();
				foreach(var slot in lt.slots)
				{
					if(1 == slot.status)
					{
						_skill_id_list.Add(slot.skill_id);
						_exp_list.Add(win_tactical_skill_exp_result);
					}
				}

				foreach(var slot in lt.ex_slots)
				{
					if(1 == slot.status && 0 < slot.skill_id)
					{
						_skill_id_list.Add(slot.skill_id);
						_exp_list.Add(win_tactical_skill_exp_result);
					}
				}
				// game_id and the weather type are sent with the skill experience.
				lt.BringUpSkill(_skill_id_list.ToArray() , _exp_list.ToArray() , game_id, weather_info.type_id);
			}
		}
		is_ready_network_tactical_skill = true;//通信終わり

		// The premium member info is refreshed after every match, whatever the mode.
		NwCmdPremiummemberUserInfo ncpui = nm.GetCmd<NwCmdPremiummemberUserInfo>();
		ncpui.ExecCmd();
		while(!ncpui.IsFinished()) { yield return null; }
		is_ready_user_premiummember_info = true;

		// The my page refresh and SetEffectFlagAfter run only for tour and cup.
		if (LdbGame.GameMode.WORLD_TOUR == game_mode || LdbGame.GameMode.CUP == game_mode)
		{
			NwCmdMyPage mypage = nm.GetCmd<NwCmdMyPage>();
			mypage.ExecCmd(false);
			while( !mypage.IsFinished() ) { yield return null; }
			SetEffectFlagAfter();
		}
		is_ready_network_mypage = true;//通信終わり

		// League refreshes its game info and present list before calling SetEffectFlagAfter.
		if(LdbGame.GameMode.LEAGUE == game_mode)
		{
			NwCmdLeague2GameInfo league2 = nm.GetCmd<NwCmdLeague2GameInfo>();
			league2.ExecCmd();
			while( !league2.IsFinished() ) { yield return null; }
			
			NwCmdPresentList present = nm.GetCmd<NwCmdPresentList>();
			present.ExecCmd();
			while( !present.IsFinished() ) { yield return null; }
			
			SetEffectFlagAfter();
		}
		
		is_ready_network_league = true;//通信終わり

		// The team list is refreshed in every mode.
		NwCmdMyTeamList myteam = nm.GetCmd<NwCmdMyTeamList>();
		myteam.ExecCmd(NwCmdMyTeamList.TYPE.TEAM);
		while (!myteam.IsFinished()) { yield return null; }
		is_ready_network_myteam_list = true;//通信終わり

		var le = LDBManager.Instance.GetTable<LdbEvent>();
		// event_id stays -1 unless SearchEvent returns an event of the Collection type.
		if(lec.isItemCollectionEvent())
		{
			NwCmdEventCollection collection = nm.GetCmd<NwCmdEventCollection>();

			int event_id = -1;
			var event_info = le.SearchEvent(LdbEvent.Event_Type.Collection);
			if(event_info.type==LdbEvent.Event_Type.Collection)
			{
				event_id = event_info.event_id;
			}

			collection.ExecCmd(event_id);
			while( !collection.IsFinished() ) { yield return null; }
		}
		is_ready_network_event_collection = true;//通信終わり

		// The raid status is refreshed with argument 3 whenever a raid event is active, not only
		// after a raid match.
		if(le.IsActiveEvent(LdbEvent.Event_Type.Raid, false))
		{
			//レイドボスステータス
			var cmdRaidStatus = nm.GetCmd<NwCmdRaidStatus>();
			cmdRaidStatus.ExecCmd(3);
			while (!cmdRaidStatus.IsFinished()) { yield return null; }
		}
		is_ready_network_event_raid = true;//通信終わり

		if(LdbGame.GameMode.REPRESENT == game_mode)
		{
			var lr = LDBManager.Instance.GetTable<LdbRepresent>();
			// -1 means no represent event has been joined, so the daily info request is skipped.
			if(-1 != lr.JoinedEventId)
			{
				var cmd = NetworkManager.Instance.GetCmd<NwCmdTodayRepresentGameInfo>();
				cmd.ExecCmd(lr.JoinedEventId);
				while (!cmd.IsFinished()) { yield return null; }
			}
		}
		is_ready_network_event_represent = true;//通信終わり

		// One last frame yield after every flag has been set.
		yield return null;
	}

	/// <summary>
	/// 不正値であることを検知した為(対戦相手の切断、スコア)
	/// </summary>
	/// <returns></returns>
	public IEnumerator ArenaOverOnOpponentIllegal()
	{
		// Forces a 1–0 win with every reward field zeroed and goal_count 1. It sends an arena
		// result with zero money and exp and the true flag, then refreshes the team list. Only
		// is_ready_user_premiummember_info is set.
		result = GameResult.WIN;
		int[] get_stock_number = new int[]{-1};

		win_money = 0;
		win_money_normal = 0;
		win_money_result = 0;
		win_exp = 0;
		win_exp_normal = 0;
		win_exp_result = 0;
		win_tactical_skill_exp_result = 0;
		win_money_plus_result = 0;
		win_exp_plus_result = 0;
		win_money_base_result = 0;
		win_exp_base_result = 0;

		defence_change_value = 0;
		combo_max = 0;
		defence_break_max = 0;
		my_score = 1;
		op_score = 0;
		clear_time = 0;
		goal_count = 1;
		
		NwCmdArenaMatchOver nc = NetworkManager.Instance.GetCmd<NwCmdArenaMatchOver>();
		nc.ExecCmd(get_stock_number, 0, 0, defence_change_value, combo_max, defence_break_max, my_score, op_score, true);
		while (!nc.IsFinished()) { yield return null; }
		
		NwCmdMyTeamList myteam = NetworkManager.Instance.GetCmd<NwCmdMyTeamList>();
		myteam.ExecCmd(NwCmdMyTeamList.TYPE.TEAM);
		while (!myteam.IsFinished()) { yield return null; }
		is_ready_user_premiummember_info = true;

	}

	/// <summary>
	/// Standalone premium info fetch. It sets the same flag that _game_over sets after its own
	/// premium request.
	/// </summary>
	private IEnumerator _get_user_premiummember_info()
	{
		var nm = NetworkManager.Instance;
		NwCmdPremiummemberUserInfo ncpui = nm.GetCmd<NwCmdPremiummemberUserInfo>();
		ncpui.ExecCmd();
		while(!ncpui.IsFinished()) { yield return null; }
		is_ready_user_premiummember_info = true;
	}

	/// <summary>
	/// 結果で得られる報酬を算出
	/// </summary>
	void calc_result_reward( ref int _exp, ref int _money, ref int _tactical_skill, float _rate_draw, float _rate_lose, GameResult _result, GameMode _game_mode )
	{
		// Each multiplier starts at 1 and is multiplied by every matching effect value. For
		// example, two exp effects of 1.1 give 1.21. Each effect index counts toward only the
		// first category it matches, checked in the order exp, money, tactical.
		var elem_exp_adjust_value = 1f;
		var elem_money_adjust_value = 1f;
		var elem_tactical_adjust_value = 1f;

		var lt = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		foreach(var s in lt.slots)
		{
			var unLock = lt.GetUnLockedSkillInfo(s.skill_id);
			var skill_info = lt.GetSkillInfo(s.skill_id);
			for(int i = 0 ; i < skill_info.effects.Length ; i++)
			{
				if(lt.IsIncreaseExpSkill(unLock.skill_id , i))
				{
					elem_exp_adjust_value *= lt.GetEffectCorrectValue(unLock.skill_id , unLock.level , i);
				}
				else if(lt.IsIncreaseMoneySkill(unLock.skill_id , i))
				{
					elem_money_adjust_value *= lt.GetEffectCorrectValue(unLock.skill_id , unLock.level , i);
				}
				else if(lt.IsIncreaseTacExpSkill(unLock.skill_id , i))
				{
					elem_tactical_adjust_value *= lt.GetEffectCorrectValue(unLock.skill_id , unLock.level , i);
				}
			}
		}

		// Ex skills come from my_team_info.ex_tactical_skills, not from the table's ex_slots, and
		// are scaled the same way as the regular slots.
		var ex_skill_cnt = my_team_info.ex_tactical_skills.Length;
		for(int i = 0 ; i < ex_skill_cnt ; i++)
		{
			var id = my_team_info.ex_tactical_skills[i].skill_id;
			var unLock = lt.GetUnLockedSkillInfo(id);
			var skill_info = lt.GetSkillInfo(id);
			for(int j = 0 ; j < skill_info.effects.Length ; j++)
			{
				if(lt.IsIncreaseExpSkill(unLock.skill_id , j))
				{
					elem_exp_adjust_value *= lt.GetEffectCorrectValue(unLock.skill_id , unLock.level , j);
				}
				else if(lt.IsIncreaseMoneySkill(unLock.skill_id , j))
				{
					elem_money_adjust_value *= lt.GetEffectCorrectValue(unLock.skill_id , unLock.level , j);
				}
				else if(lt.IsIncreaseTacExpSkill(unLock.skill_id , j))
				{
					elem_tactical_adjust_value *= lt.GetEffectCorrectValue(unLock.skill_id , unLock.level , j);
				}
			}
		}
		
		// Win applies only the skill multipliers. Draw and lose also apply their rate. Any other
		// result leaves all three values unchanged, skill multipliers included.
		if(GameResult.WIN == _result)
		{
			_exp   = Mathf.RoundToInt(_exp   * elem_exp_adjust_value);
			_money = Mathf.RoundToInt(_money * elem_money_adjust_value);
			_tactical_skill  = Mathf.RoundToInt(_tactical_skill * elem_tactical_adjust_value);
		}
		else if(GameResult.DRAW == _result)
		{
			_exp   = Mathf.RoundToInt(_exp   * _rate_draw * elem_exp_adjust_value);
			_money = Mathf.RoundToInt(_money * _rate_draw * elem_money_adjust_value);
			_tactical_skill  = Mathf.RoundToInt(_tactical_skill * _rate_draw * elem_tactical_adjust_value);
		}
		else if(GameResult.LOSE == _result)
		{
			_exp   = Mathf.RoundToInt(_exp   * _rate_lose * elem_exp_adjust_value);
			_money = Mathf.RoundToInt(_money * _rate_lose * elem_money_adjust_value);
			_tactical_skill  = Mathf.RoundToInt(_tactical_skill * _rate_lose * elem_tactical_adjust_value);

		}
		
		// The weather boosts are percentages: 100 leaves the value unchanged and 120 multiplies by
		// 1.2. For example, exp 1000 × 1.1 = 1100, then × 1.2 = 1320. Tactical experience is not
		// touched from here on. Rounding happens at each stage.
		_exp   = Mathf.RoundToInt( _exp * (weather_info.club_exp_boost_per * 0.01f) );
		_money = Mathf.RoundToInt( _money * (weather_info.getcoin_boost_per * 0.01f) );

		if(_game_mode == LdbGame.GameMode.WORLD_TOUR && !is_hard)
		{
			// GetRewardBoost returns exp ratio at index 0 and money ratio at index 1. It applies
			// only to a normal tour and to cup.
			float[] ratio = GetRewardBoost(wt_boost_rewards);
			_exp = Mathf.RoundToInt(_exp * ratio[0]);
			_money = Mathf.RoundToInt(_money * ratio[1]);
		}
		else if(_game_mode == LdbGame.GameMode.CUP)
		{
			float[] ratio = GetRewardBoost(cup_boost_rewards);
			_exp = Mathf.RoundToInt(_exp * ratio[0]);
			_money = Mathf.RoundToInt(_money * ratio[1]);
		}
	}

	/// <summary>
	/// フォーメーションIDから文字列に
	/// </summary>
	/// <returns>The formation2 string.</returns>
	/// <param name="id">Identifier.</param>
	public string ConvFormationId2String(int id)
	{
		// id is used directly as a position in formation_table.
		return formation_table[id];
	}
	
	/// <summary>
	/// 文字列からフォーメーションIDに
	/// </summary>
	/// <returns>The formation id.</returns>
	/// <param name="str">Formation string.</param>
	public int ConvFormationString2Id(string str)
	{
		// Linear search that returns the position of the first equal entry, or -1 when no entry
		// matches.
		var cnt = 0;
		int r = -1;
		foreach(var f in formation_table)
		{
			if(f==str)
			{
				r = cnt;
				break;
			}
			cnt++;
		}
		return r;
	}

	/// <summary>
	/// 個別攻略ストックを覚える
	/// </summary>
	/// <param name="_stock_no">Stock no.</param>
	public void AddStockPlayer(int _stock_no)
	{
		// Stocks from a penetrate tour sub-match go to their own list, which the tour command
		// sends separately. All other stocks go to stock_get_list, which _game_over converts to
		// 1-based numbers.
		if(LdbGame.GameMode.WORLD_TOUR == game_mode && LdbGame.SubGameMode.PENETRATE == sub_game_mode)
		{
			stock_get_list_penetrate.Add( _stock_no );
		}
		else
		{
			stock_get_list.Add( _stock_no );
		}
	}
}
