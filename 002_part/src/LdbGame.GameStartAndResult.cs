/*
 * Fills in the opponent team, the match rewards and the result state for a football match, and
 * runs the network steps at the start and end of a match. Play starts with a mode-specific setup
 * such as SetupLeagueGame. NetworkGameStart then runs a start command for the current game_mode,
 * and SetupOpponet has that mode's command object set up the opponent. At the end, SetResult,
 * NetworkGameOver or SetResultRetire decide the outcome and launch the end-of-match coroutines.
 * Those coroutines report completion through is_ready_* flags that callers poll. Much of the state
 * is shared through this table's fields and other LDBManager tables, so later steps read what
 * earlier ones wrote.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class LdbGame : LDBTableBase
{
	/// <summary>
	/// Reads one opponent from the server JSON j into op_team_info and works out the win rewards
	/// for stage_id. Every per-opponent value is indexed by snum, which comes from game_counter, so
	/// game_counter must already point at the current match. Only CUP and WORLD_TOUR read tactical
	/// and head-coach commands; any other mode gets -1 totals and empty command arrays.
	/// </summary>
	public void SetupOpponentTeamInfo_WT_CUP(LitJson.JsonData j, GameMode mode)
	{
		//------------------------------
		// 得点関係、対戦相手チーム情報設定
		//------------------------------
		game_error_code = 0;
		// game_error_code is reset to 0 first, so modes other than CUP and WORLD_TOUR end with 0
		// here and leave deck_error_code as it was. In WORLD_TOUR, deck_error_code is 1 only when
		// the raw code is exactly 1.
		if (mode == GameMode.CUP) {
			deck_error_code = ((int)j ["21"] == 1) ? 1 : 0;
		}
		else if (mode == GameMode.WORLD_TOUR) {
			game_error_code = (int)j ["17"];
			deck_error_code = (game_error_code == 1) ? 1 : 0;
		}

		// Per-opponent JSON entries are keyed by a two-digit index that starts at zero. For
		// example, game_counter 1 gives "00" and game_counter 3 gives "02".
		string snum = string.Format ("{0:D2}", game_counter - 1);

		op_team_info.user_id		= -1;								// 対戦相手のユーザーID
		op_team_info.team_name		= j ["03"] [snum].ToString ();	// チーム名
		op_team_info.uniform_id		= (int)j ["06"] [snum];			// ユニフォームID
		op_team_info.emblem_id		= (int)j ["05"] [snum];			// エンブレムID
		op_team_info.score			= 0;							// 得点
		// The management IDs are read as text and parsed into long. A value that is not an integer
		// makes long.Parse throw, and the setup stops at this point.
		op_team_info.keyman_mng_id	= long.Parse (j ["07"] [snum].ToString ());	// キーマンの管理ＩＤ
		op_team_info.ck_mng_id		= long.Parse (j ["08"] [snum].ToString ());	// CKキッカーの管理ＩＤ
		op_team_info.fk_mng_id		= long.Parse (j ["09"] [snum].ToString ());	// FKキッカーの管理ＩＤ
		op_team_info.pk_mng_id		= long.Parse (j ["10"] [snum].ToString ());	// PKキッカーの管理ＩＤ
		op_team_info.attribute		= (Attribute)(int)j ["11"] [snum];		// 属性
		op_team_info.rental_mng_id	= -1;	// レンタル選手の管理ＩＤ
		op_team_info.rental_id		= -1;	// レンタル選手のパラメータＩＤ

		// 戦術オブジェクト、監督オブジェクト情報取得
		if (mode == GameMode.CUP) {
			//--[戦術オブジェクト]
			op_team_info.total_of = (int)j ["22"] [snum];
			op_team_info.total_df = (int)j ["23"] [snum];
			// The array length follows the number of entries under this opponent's index, so a
			// count of zero leaves an empty command array.
			int tactical_cmd_count = j ["25"] [snum].Count;
			op_team_info.tactical_cmd = new TacticalCommand[tactical_cmd_count];
			for (int i = 0; i < tactical_cmd_count; i++) {
				string snum2 = string.Format ("{0:D2}", i);
				// Command 0 marks an empty slot. Its time fields are blanked in the else branch,
				// and the times are never parsed.
				op_team_info.tactical_cmd [i].command = (int)j ["25"] [snum] [snum2] ["00"];
				if (op_team_info.tactical_cmd [i].command != 0) {
					op_team_info.tactical_cmd [i].start_time_str = j ["25"] [snum] [snum2] ["01"].ToString ();
					op_team_info.tactical_cmd [i].end_time_str = j ["25"] [snum] [snum2] ["02"].ToString ();
					// TimeSpan書式は、24H超の値が利用できないため
					// 24H超の時間指定を準備してもらう代わりに、24H以下に調整することを責任を持って行う。
					bool flag1 = true;
					bool flag2 = true;
					int h = 0;
					int m = 0;
					int hh = 0;
					// The first two colon-separated fields are read as integers and rewritten as
					// hh:mm:ss, so the first field is taken as minutes and the second as seconds.
					// For example, "90:30" gives hh=1, h=30, m=30, so "01:30:30". "45:75" moves
					// the extra 60 seconds into minutes: "00:46:15".
					string[] times = op_team_info.tactical_cmd [i].start_time_str.Split (new char[]{ ':' });
					flag1 = int.TryParse (times [0], out h);
					if (flag1) {
						flag1 = int.TryParse (times [1], out m);
						if (flag1) {
							hh = h / 60;
							h %= 60;
							h += (m / 60);
							m %= 60;
							op_team_info.tactical_cmd [i].start_time_str = hh.ToString ("D2") + ":" + h.ToString ("D2") + ":" + m.ToString ("D2");
						}
					}
					times = op_team_info.tactical_cmd [i].end_time_str.Split (new char[]{ ':' });
					flag2 = int.TryParse (times [0], out h);
					if (flag2) {
						flag2 = int.TryParse (times [1], out m);
						if (flag2) {
							hh = h / 60;
							h %= 60;
							h += (m / 60);
							m %= 60;
							op_team_info.tactical_cmd [i].end_time_str = hh.ToString ("D2") + ":" + h.ToString ("D2") + ":" + m.ToString ("D2");
						}
					}
					// TimeSpan.TryParse runs only when both strings were normalised. The two flags
					// are then overwritten with its results, so a string it still rejects also
					// counts as a failure below.
					if (flag1) {
						if (flag2) {
							flag1 = TimeSpan.TryParse (op_team_info.tactical_cmd [i].start_time_str, out op_team_info.tactical_cmd [i].start_time);
							flag2 = TimeSpan.TryParse (op_team_info.tactical_cmd [i].end_time_str, out op_team_info.tactical_cmd [i].end_time);
						}
					}
					// 時刻が解釈できない場合は該当コマンドが存在しないなデータへ訂正
					if (!flag1 || !flag2) {
						// If either time fails, the whole slot becomes an empty command 0 with
						// zeroed times. It then matches the shape of slots that had no command in
						// the data.
						op_team_info.tactical_cmd [i].command = 0;
						op_team_info.tactical_cmd [i].start_time_str = string.Empty;
						op_team_info.tactical_cmd [i].end_time_str = string.Empty;
						op_team_info.tactical_cmd [i].start_time = TimeSpan.Zero;
						op_team_info.tactical_cmd [i].end_time = TimeSpan.Zero;
					}
				}
				else {
					// An empty slot still gets explicit empty strings and zero times, so no
					// element of the array keeps default nulls.
					op_team_info.tactical_cmd [i].start_time_str = string.Empty;
					op_team_info.tactical_cmd [i].end_time_str = string.Empty;
					op_team_info.tactical_cmd [i].start_time = TimeSpan.Zero;
					op_team_info.tactical_cmd [i].end_time = TimeSpan.Zero;
				}
			}
			//--[監督オブジェクト]
			int head_coach_cmd_count = j ["27"] [snum].Count;
			// The head-coach commands go through the same minutes:seconds normalisation as
			// tactical commands, but each entry has only one time.
			op_team_info.head_coach_cmd = new HeadCoachCommand[head_coach_cmd_count];
			for (int i = 0; i < head_coach_cmd_count; i++) {
				string snum2 = string.Format ("{0:D2}", i);
				op_team_info.head_coach_cmd [i].time_str = j ["27"] [snum] [snum2] ["00"].ToString ();
				// TimeSpan書式は、24H超の値が利用できないため
				// 24H超の時間指定を準備してもらう代わりに、24H以下に調整することを責任を持って行う。
				int hh = 0;
				int h = 0;
				int m = 0;
				string[] times = op_team_info.head_coach_cmd [i].time_str.Split (new char[]{ ':' });
				bool flag1 = int.TryParse (times [0], out h);
				if (flag1) {
					flag1 = int.TryParse (times [1], out m);
					if (flag1) {
						hh = h / 60;
						h %= 60;
						h += (m / 60);
						m %= 60;
						op_team_info.head_coach_cmd [i].time_str = hh.ToString ("D2") + ":" + h.ToString ("D2") + ":" + m.ToString ("D2");
					}
				}
				// The TimeSpan parse is attempted only after the integer step succeeded, so flag1
				// ends true only when both steps worked.
				if (flag1) {
					flag1 = TimeSpan.TryParse (op_team_info.head_coach_cmd [i].time_str, out op_team_info.head_coach_cmd [i].time);
				}
				// 時刻が解釈できない場合はデフォルト情報で初期化
				if (flag1) {
					// The remaining six fields are read only for entries whose time is valid.
					op_team_info.head_coach_cmd [i].team = j ["27"] [snum] [snum2] ["01"].ToString ();
					op_team_info.head_coach_cmd [i].obj = j ["27"] [snum] [snum2] ["02"].ToString ();
					op_team_info.head_coach_cmd [i].obj_value = j ["27"] [snum] [snum2] ["03"].ToString ();
					op_team_info.head_coach_cmd [i].condition = j ["27"] [snum] [snum2] ["04"].ToString ();
					op_team_info.head_coach_cmd [i].condition_value = (int)j ["27"] [snum] [snum2] ["05"];
					op_team_info.head_coach_cmd [i].repeat = (int)j ["27"] [snum] [snum2] ["06"];
				}
				else {
					// Invalid entries are kept in the array with empty strings and -1 values
					// rather than removed, so the array length always matches the JSON count.
					op_team_info.head_coach_cmd [i].time_str = string.Empty;
					op_team_info.head_coach_cmd [i].time = TimeSpan.Zero;
					op_team_info.head_coach_cmd [i].team = string.Empty;
					op_team_info.head_coach_cmd [i].obj = string.Empty;
					op_team_info.head_coach_cmd [i].obj_value = string.Empty;
					op_team_info.head_coach_cmd [i].condition = string.Empty;
					op_team_info.head_coach_cmd [i].condition_value = -1;
					op_team_info.head_coach_cmd [i].repeat = -1;
				}
			}
		}
		else if (mode == GameMode.WORLD_TOUR) {
			//--[戦術オブジェクト]
			op_team_info.total_of = (int)j ["18"] [snum];
			// WORLD_TOUR repeats the CUP logic with a different set of JSON keys for totals,
			// tactical commands and head-coach commands.
			op_team_info.total_df = (int)j ["19"] [snum];
			int tactical_cmd_count = j ["21"] [snum].Count;
			op_team_info.tactical_cmd = new TacticalCommand[tactical_cmd_count];
			for (int i = 0; i < tactical_cmd_count; i++) {
				string snum2 = string.Format ("{0:D2}", i);
				op_team_info.tactical_cmd [i].command = (int)j ["21"] [snum] [snum2] ["00"];
				if (op_team_info.tactical_cmd [i].command != 0) {
					op_team_info.tactical_cmd [i].start_time_str = j ["21"] [snum] [snum2] ["01"].ToString ();
					op_team_info.tactical_cmd [i].end_time_str = j ["21"] [snum] [snum2] ["02"].ToString ();
					// TimeSpan書式は、24H超の値が利用できないため
					// 24H超の時間指定を準備してもらう代わりに、24H以下に調整することを責任を持って行う。
					bool flag1 = true;
					bool flag2 = true;
					int h = 0;
					int m = 0;
					int hh = 0;
					string[] times = op_team_info.tactical_cmd [i].start_time_str.Split (new char[]{ ':' });
					flag1 = int.TryParse (times [0], out h);
					if (flag1) {
						flag1 = int.TryParse (times [1], out m);
						if (flag1) {
							hh = h / 60;
							h %= 60;
							h += (m / 60);
							m %= 60;
							op_team_info.tactical_cmd [i].start_time_str = hh.ToString ("D2") + ":" + h.ToString ("D2") + ":" + m.ToString ("D2");
						}
					}
					times = op_team_info.tactical_cmd [i].end_time_str.Split (new char[]{ ':' });
					flag2 = int.TryParse (times [0], out h);
					if (flag2) {
						flag2 = int.TryParse (times [1], out m);
						if (flag2) {
							hh = h / 60;
							h %= 60;
							h += (m / 60);
							m %= 60;
							op_team_info.tactical_cmd [i].end_time_str = hh.ToString ("D2") + ":" + h.ToString ("D2") + ":" + m.ToString ("D2");
						}
					}
					if (flag1) {
						if (flag2) {
							flag1 = TimeSpan.TryParse (op_team_info.tactical_cmd [i].start_time_str, out op_team_info.tactical_cmd [i].start_time);
							flag2 = TimeSpan.TryParse (op_team_info.tactical_cmd [i].end_time_str, out op_team_info.tactical_cmd [i].end_time);
						}
					}
					// 時刻が解釈できない場合は該当コマンドが存在しないなデータへ訂正
					if (!flag1 || !flag2) {
						op_team_info.tactical_cmd [i].command = 0;
						op_team_info.tactical_cmd [i].start_time_str = string.Empty;
						op_team_info.tactical_cmd [i].end_time_str = string.Empty;
						op_team_info.tactical_cmd [i].start_time = TimeSpan.Zero;
						op_team_info.tactical_cmd [i].end_time = TimeSpan.Zero;
					}
				} else {
					op_team_info.tactical_cmd [i].start_time_str = string.Empty;
					op_team_info.tactical_cmd [i].end_time_str = string.Empty;
					op_team_info.tactical_cmd [i].start_time = TimeSpan.Zero;
					op_team_info.tactical_cmd [i].end_time = TimeSpan.Zero;
				}
			}
			//--[監督オブジェクト]
			int head_coach_cmd_count = j ["23"] [snum].Count;
			op_team_info.head_coach_cmd = new HeadCoachCommand[head_coach_cmd_count];
			for (int i = 0; i < head_coach_cmd_count; i++) {
				string snum2 = string.Format ("{0:D2}", i);
				op_team_info.head_coach_cmd [i].time_str = j ["23"] [snum] [snum2] ["00"].ToString ();
				// TimeSpan書式は、24H超の値が利用できないため
				// 24H超の時間指定を準備してもらう代わりに、24H以下に調整することを責任を持って行う。
				int hh = 0;
				int h = 0;
				int m = 0;
				string[] times = op_team_info.head_coach_cmd [i].time_str.Split (new char[]{ ':' });
				bool flag1 = int.TryParse (times [0], out h);
				if (flag1) {
					flag1 = int.TryParse (times [1], out m);
					if (flag1) {
						hh = h / 60;
						h %= 60;
						h += (m / 60);
						m %= 60;
						op_team_info.head_coach_cmd [i].time_str = hh.ToString ("D2") + ":" + h.ToString ("D2") + ":" + m.ToString ("D2");
					}
				}
				if (flag1) {
					flag1 = TimeSpan.TryParse (op_team_info.head_coach_cmd [i].time_str, out op_team_info.head_coach_cmd [i].time);
				}
				// 時刻が解釈できない場合はデフォルト情報で初期化
				if (flag1) {
					op_team_info.head_coach_cmd [i].team = j ["23"] [snum] [snum2] ["01"].ToString ();
					op_team_info.head_coach_cmd [i].obj = j ["23"] [snum] [snum2] ["02"].ToString ();
					op_team_info.head_coach_cmd [i].obj_value = j ["23"] [snum] [snum2] ["03"].ToString ();
					op_team_info.head_coach_cmd [i].condition = j ["23"] [snum] [snum2] ["04"].ToString ();
					op_team_info.head_coach_cmd [i].condition_value = (int)j ["23"] [snum] [snum2] ["05"];
					op_team_info.head_coach_cmd [i].repeat = (int)j ["23"] [snum] [snum2] ["06"];
				}
				else {
					op_team_info.head_coach_cmd [i].time_str = string.Empty;
					op_team_info.head_coach_cmd [i].time = TimeSpan.Zero;
					op_team_info.head_coach_cmd [i].team = string.Empty;
					op_team_info.head_coach_cmd [i].obj = string.Empty;
					op_team_info.head_coach_cmd [i].obj_value = string.Empty;
					op_team_info.head_coach_cmd [i].condition = string.Empty;
					op_team_info.head_coach_cmd [i].condition_value = -1;
					op_team_info.head_coach_cmd [i].repeat = -1;
				}
			}
		} else {
			//--[戦術オブジェクト]
			op_team_info.total_of = -1;
			// All other modes get -1 totals and zero-length arrays, so code reading tactical_cmd
			// or head_coach_cmd never sees null after this method.
			op_team_info.total_df = -1;
			op_team_info.tactical_cmd = new TacticalCommand[0];
			//--[監督オブジェクト]
			op_team_info.head_coach_cmd = new HeadCoachCommand[0];
		}
		// A raw value of 1 means a normal match. Any other value, including 0, makes it a special
		// match.
		special_match_flag = isSpecialMatchFlagFromJson ((int)j ["13"] [snum]);

		//友情ポイントを設定
		{
			// The friendship point is a single value for the whole response, not per opponent, and
			// it is written straight into the LdbUser table.
			LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
			table.Friendship_point = (int)j ["12"];
		}
		// Each management ID is cast to int before the lookup in op_players.
		op_team_info.keyman_gp_id = SearchGpIdByPlayerId ((int)op_team_info.keyman_mng_id, op_players);
		op_team_info.ck_gp_id = SearchGpIdByPlayerId ((int)op_team_info.ck_mng_id, op_players);
		op_team_info.fk_gp_id = SearchGpIdByPlayerId ((int)op_team_info.fk_mng_id, op_players);
		op_team_info.pk_gp_id = SearchGpIdByPlayerId ((int)op_team_info.pk_mng_id, op_players);

		// The first bench player becomes the bench keyman, and its gp id is the same management ID
		// cast to int. With no bench players, both are -1.
		if( op_bench_players.Length > 0 ){
			op_team_info.bench_keyman_mng_id = op_bench_players[0].player_mng_id;
			op_team_info.bench_keyman_gp_id = (int)op_team_info.bench_keyman_mng_id;
		}else{
			op_team_info.bench_keyman_mng_id = -1;
			op_team_info.bench_keyman_gp_id = -1;
		}

		//相手の戦術スキル
		{
			// The skill key is chosen from the game_mode field, not from the mode argument. Any
			// mode other than CUP and WORLD_TOUR reads key "15".
			string target_key = (game_mode == GameMode.CUP) ? "18" : (game_mode == GameMode.WORLD_TOUR) ? "14" : "15";
			int array_count = j [target_key] [snum].Count;
			op_team_info.tactical_skills = new TacticalSkillInfo[array_count];
			for (int i = 0; i < array_count; ++i) {
				string snum2 = string.Format ("{0:D2}", i);
				op_team_info.tactical_skills [i].skill_id = (int)j [target_key] [snum] [snum2] ["00"];
				// Levels below 1 are raised to 1. For example, 0 or -2 becomes 1, while 3 stays 3.
				op_team_info.tactical_skills [i].skill_level = (1 <= (int)j [target_key] [snum] [snum2] ["01"]) ? (int)j [target_key] [snum] [snum2] ["01"] : 1;
			}
		}
		// There is always exactly one extra skill slot, with skill_id -1 and level 1.
		op_team_info.ex_tactical_skills = new TacticalSkillInfo[1];
		for (int i = 0; i < op_team_info.ex_tactical_skills.Length; ++i) {
			op_team_info.ex_tactical_skills[i].skill_id = -1;
			op_team_info.ex_tactical_skills[i].skill_level = 1;
		}
		// An empty team name sets league_error_flag, except in RAID. SetupOpponet clears the flag
		// beforehand.
		if (op_team_info.team_name == string.Empty ) {
			if (game_mode != GameMode.RAID) {
				// チーム名が取得できない
				league_error_flag = 1;
			}
		}
		// These factors are zeroed on every setup, so no value carries over from the previous
		// opponent.
		kyoteki_flag = 0;
		kyoteki_drop_correct = 0;
		// イベント係数
		event_condition_up_correct = 0;
		event_param_up_correct = 0;

		LdbMyPage pageTable = LDBManager.Instance.GetTable<LdbMyPage> ();
		LdbPenetrateEvent eventTable = LDBManager.Instance.GetTable<LdbPenetrateEvent>();

		// 特別モード
		if( special_match_flag ){
			// 勝利獲得賞金
			if( game_mode == GameMode.WORLD_TOUR ){
				// WORLD_TOUR takes rewards from GetStage. Every other mode, not only CUP, takes
				// them from GetCupStage. The _normal copies keep the stage values even if the
				// event block below replaces win_money and win_exp.
				win_money = pageTable.GetStage( stage_id ).money_sp;
				win_exp = pageTable.GetStage( stage_id ).exp_sp;
				// 育成ポイント加算
				tactical_skill_exp = pageTable.GetStage( stage_id ).tactical_skill_exp_sp;
				win_money_normal = win_money;
				win_exp_normal = win_exp;

				// 侵略イベント獲得
				if( eventTable.OccurPenetrate && sub_game_mode == SubGameMode.PENETRATE ){
					// During an active invasion event in the PENETRATE sub-mode, the event's coin,
					// exp and drop items replace the stage rewards. Both rates are set to 1.0, and
					// separate _tour_penetrate copies are kept.
					win_money = eventTable.probability_info.match_coin;
					win_money_tour_penetrate = eventTable.probability_info.match_coin;
					win_exp = eventTable.probability_info.match_exp;
					win_exp_tour_penetrate = eventTable.probability_info.match_exp;
					sp_money_rate = 1.0f;
					sp_exp_rate = 1.0f;
					stocks = eventTable.probability_info.match_drop_items;
					stocks_tour_penetrate = eventTable.probability_info.match_drop_items;
				}
			}else{
				// The special-match branch for non-WORLD_TOUR modes has no event override.
				win_money = pageTable.GetCupStage( stage_id ).money_sp;
				win_exp = pageTable.GetCupStage( stage_id ).exp_sp;
				// 育成ポイント加算
				tactical_skill_exp = pageTable.GetCupStage( stage_id ).tactical_skill_exp_sp;
				win_money_normal = win_money;
				win_exp_normal = win_exp;
			}
		}else{ // 通常モード
			if( game_mode == GameMode.WORLD_TOUR ){
				// The normal branch mirrors the special one, using the non-"_sp" stage fields.
				win_money = pageTable.GetStage (stage_id).money;
				win_exp = pageTable.GetStage (stage_id).exp;
				// 育成ポイント加算
				tactical_skill_exp = pageTable.GetStage (stage_id).tactical_skill_exp;
				win_money_normal = win_money;
				win_exp_normal = win_exp;

				// 侵略イベント獲得
				if( eventTable.OccurPenetrate && sub_game_mode == SubGameMode.PENETRATE ){
					win_money = eventTable.probability_info.match_coin;
					win_money_tour_penetrate = eventTable.probability_info.match_coin;
					win_exp = eventTable.probability_info.match_exp;
					win_exp_tour_penetrate = eventTable.probability_info.match_exp;
					sp_money_rate = 1.0f;
					sp_exp_rate = 1.0f;
					stocks = eventTable.probability_info.match_drop_items;
					stocks_tour_penetrate = eventTable.probability_info.match_drop_items;
				}
			}else{
				win_money = pageTable.GetCupStage (stage_id).money;
				win_exp = pageTable.GetCupStage (stage_id).exp;
				// 育成ポイント加算
				tactical_skill_exp = pageTable.GetCupStage (stage_id).tactical_skill_exp;
				win_money_normal = win_money;
				win_exp_normal = win_exp;
			}
		}


		// 表示用獲得資産情報
		win_money_result = win_money;
		// The display values copy the final rewards after any event override, so they show event
		// amounts when one applied.
		win_exp_result = win_exp;
	}
	
	/// <summary>
	/// Returns true for every value except 1.
	/// </summary>
	private bool isSpecialMatchFlagFromJson( int sp ){
		if (sp == 1)
			return false;
		return true;
	}

	/// <summary>
	/// Keeps the given weather info as is for the match.
	/// </summary>
	public void SetGameWeatherInfo( LdbWeather.WeatherInfo w_info ){
		weather_info = w_info;
	}

	// リーグ対戦情報をセットアップ
	public void SetupLeagueGame(int op_user_id){
		// ゲームモード    リーグ戦
		game_mode		= GameMode.LEAGUE;
		// League play always uses area 1, stage 1, one game and game_counter 1, so snum-based
		// lookups for this match use index "00".
		sub_game_mode	= SubGameMode.NONE;
		is_skip_normal_game_on_penetrate = false;
        isNoPerfectWin = false;

		// 相手ユーザーID
		op_team_info.user_id = op_user_id;
		// エリアＩＤ
		area_id = 1;
		// ステージＩＤ
		stage_id = 1;
		// ワールドツアーリーグ管理
		LdbLeague2 table = LDBManager.Instance.GetTable<LdbLeague2>();
		// 使用する観客数上限値は固定
		use_tp = 0;
		// 試合回数
		game_number = 1;
		// 賞金・友情ポイント設定
		sp_money_rate = (float)table.money_sp / table.money;
		// Only the numerator is cast, and that is enough to make it float division. For example,
		// money_sp 150 and money 100 give 1.5. If money is 0, the float result is infinity or NaN
		// rather than an exception.
		sp_exp_rate = (float)table.exp_sp / table.exp;
		// ドロップ設定
		stocks = table.stocks;
		stocks_normal = table.stocks;
		// 試合カウンタ
		game_counter = 1;
		// ドロップ変数を初期化
		ClearStock();
		ClearMissionCount();
		is_retire = false;
		//相手フラッグID
		op_emblem_ids = null;

		// The clear time and goal count restart at zero for the league match.
		clear_time = 0;
		goal_count = 0;

		// オリジナルランダムコード
		nw_random_code = MakeRandomCode();
	}

	// ゲーム開始サーバー疎通確認
	// ゲームによって、ネットワーク上の相手のデータが違う 
	// WorldTour 相手のデータを ネットワークから取得
	// Raid      レイドボスのデータを ネットワークから取得
	// League    基本的に、自分か相手ののプレイヤーデータ ネットワークから取得
	//           上記は、LeagueGameInfo2で
	public void NetworkGameStart(){
		// The flag is lowered before the coroutine starts, and _game_start raises it again once
		// the start command has finished. Callers wait on is_ready_network_start.
		is_ready_network_start = false;
		StartCoroutine( _game_start() );
	}
	
	/// <summary>
	/// Runs the start command for the current game_mode and yields one frame at a time until it
	/// reports finished. A mode with no branch skips straight to setting the ready flag.
	/// </summary>
	private IEnumerator _game_start(){

		LdbUser table_user = LDBManager.Instance.GetTable<LdbUser> ();
		// The premium membership state is recorded before the match starts, so it can be compared
		// with the state after the match.
		prematch_user_premium_member_rank = table_user.PremiumMemberRank;
		prematch_user_premium_member_limit = table_user.PremiumMemberLimit;
		prematch_user_premium_member_info = table_user.GetUserPremiumMemberShipInfo (false);

		// OccurPenetrate is cleared before the start command runs. Whether an invasion happened is
		// then decided afresh for each match.
		LdbPenetrateEvent eventTable = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
		// 試合開始前侵略発生フラグを初期化
		eventTable.OccurPenetrate = false;

		NetworkManager nm = NetworkManager.Instance;
		// Each branch uses the same pattern: fetch the command, execute it, then poll IsFinished
		// each frame. The coroutine never times out here.
		if (game_mode == GameMode.WORLD_TOUR) {
			NwCmdTourStart nwclient = nm.GetCmd<NwCmdTourStart> ();
			nwclient.SetFirstSendTime ();
			nwclient.ExecCmd ();
			while (!nwclient.IsFinished ()) {
				yield return null;
			}
		}
		else if (game_mode == GameMode.CUP) {
			// 連戦中のフィーバータイムイベント判定
			LdbEventCollection eventCollectionTable= LDBManager.Instance.GetTable<LdbEventCollection>();
			// The fever-time setup for CUP runs before the start command is sent.
			eventCollectionTable.SetupFeverTimeGame ();
			NwCmdCupStart nwclient = nm.GetCmd<NwCmdCupStart>();
			nwclient.ExecCmd();
			while (!nwclient.IsFinished ()) {
				yield return null;
			}
		}
		else if (game_mode == GameMode.RAID) {
			LdbEventRaid table = LDBManager.Instance.GetTable<LdbEventRaid> ();
			// The boss's current and maximum durability are recorded only when a boss exists,
			// meaning its id is not -1.
			LdbEventRaid.RaidStatus r = table.GetRaidStatus (table.GetRaidBossId ());
			if (r.raid_boss_id != -1) {
				// 時間切れ前のレイドボス残存体力、残存体力上限値
				table.dp_before = r.dp_current;
				table.dp_max_before = r.dp_max;
			}

			NwCmdRaidStart nwclient = nm.GetCmd<NwCmdRaidStart> ();
			nwclient.ExecCmd ();
			while (!nwclient.IsFinished ()) {
				yield return null;
			}
		}
		else if (game_mode == GameMode.LEAGUE) {
			NwCmdLeague2Start nwclient = nm.GetCmd<NwCmdLeague2Start> ();
			nwclient.ExecCmd();
			while( !nwclient.IsFinished() ){
				yield return null;
			}

			// The ranking status is read after the league start command has completed.
			LdbLeague2 league2 = LDBManager.Instance.GetTable<LdbLeague2>();
			// ランキング対象ゲーム
			league2.is_ranking_game = league2.IsRanking();
		}
		else if( game_mode == GameMode.REPRESENT ){
			NwCmdRepresentStart nwclient = nm.GetCmd<NwCmdRepresentStart> ();
			nwclient.ExecCmd();
			while( !nwclient.IsFinished() ){
				yield return null;
			}
		}
		else if( game_mode == GameMode.COMPETITION ){
			LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
			// StartMatch on the competition table runs before the start command is sent.
			table.StartMatch();
			NwCmdCompetitionStart nwclient = nm.GetCmd<NwCmdCompetitionStart>();
			nwclient.ExecCmd();
			while( !nwclient.IsFinished() ){
				yield return null;
			}
		}
		else if( game_mode == GameMode.ARENA ){
			NwCmdArenaMatchStart nwclient = nm.GetCmd<NwCmdArenaMatchStart> ();
			nwclient.ExecCmd();
			while( !nwclient.IsFinished() ){
				yield return null;
			}
		}
		else if( game_mode == GameMode.FRIENDLY ){
			NwCmdFriendlyMatchStart nwclient = nm.GetCmd<NwCmdFriendlyMatchStart> ();
			// FRIENDLY is the only start command that receives the opponent's user id.
			nwclient.ExecCmd(op_team_info.user_id);
			while( !nwclient.IsFinished() ){
				yield return null;
			}
		}
        else if (game_mode == GameMode.FRIEND_EVENT) {
            NwCmdFriendEventStart nwclient = nm.GetCmd<NwCmdFriendEventStart>();
            nwclient.SetFirstSendTime();
            nwclient.ExecCmd();
            while (!nwclient.IsFinished()) {
                yield return null;
            }
        }
		// The flag goes up before the extra work below, so waiting callers may continue before the
		// rental request finishes.
		is_ready_network_start = true;

		// 溢れたCoinを初期化
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		// The overflow coin is reset at every match start, whatever the mode.
		user.overflow_coin = 0;

		// Runs on the first match of a series, or in a WORLD_TOUR invasion match where the normal
		// game is skipped. Later matches in a series keep their drops, clear time and goal count.
		if (game_counter == 1 ||
			(game_mode == GameMode.WORLD_TOUR && sub_game_mode == SubGameMode.PENETRATE
			 && is_skip_normal_game_on_penetrate)) {
			// ドロップ情報変数を初期化
			ClearStock();
			clear_time = 0;
			goal_count = 0;

			// レンタル中の選手情報を取得し、変換
			LdbRentalList table_rental = LDBManager.Instance.GetTable<LdbRentalList>();
			table_rental.SetCurRentalPlayer ( my_team_info.rental_mng_id );
			// The rental player list request is sent without waiting for it to finish.
			NwCmdRentalPlayerList nwclient = nm.GetCmd<NwCmdRentalPlayerList>();
			nwclient.ExecCmd();
		}
		yield return null;
	}

	// 相手情報を取得（ネットワーク）
	// 相手チームのセットアップ
	public void SetupOpponet(){

		// League_error_flag must be cleared before the opponent is set up, because the setup path
		// can set it when the team name is empty.
		competition_status_bonus.ResetOpTeam ();
		//--相手チーム名の取得が失敗しているか最初に必ずリセットを行うこと--
		league_error_flag = 0;

		NetworkManager nm = NetworkManager.Instance;

		if (game_mode == GameMode.WORLD_TOUR) {
			NwCmdTourStart nwclient = nm.GetCmd<NwCmdTourStart> ();
			nwclient.SetupOpponent ();
		} else if (game_mode == GameMode.CUP) {
			NwCmdCupStart nwclient = nm.GetCmd<NwCmdCupStart> ();
			nwclient.SetupOpponent ();
		} else if (game_mode == GameMode.RAID) {
			NwCmdRaidStart nwclient = nm.GetCmd<NwCmdRaidStart> ();
			nwclient.SetupOpponent ();
		} else if (game_mode == GameMode.LEAGUE) {
			NwCmdLeague2Start nwclient = nm.GetCmd<NwCmdLeague2Start> ();
			nwclient.SetupOpponent ();
		} else if( game_mode == GameMode.REPRESENT ){
			NwCmdRepresentStart nwclient = nm.GetCmd<NwCmdRepresentStart>();
			nwclient.SetupOpponent();
		} else if( game_mode == GameMode.COMPETITION ){
			NwCmdCompetitionStart nwclient = nm.GetCmd<NwCmdCompetitionStart>();
			nwclient.SetupOpponent();
			// Only COMPETITION applies the status bonus to the opponent, after the command has set
			// it up. ResetOpTeam above runs for every mode.
			competition_status_bonus.SetupOpTeam( );
		} else if( game_mode == GameMode.ARENA ){
			NwCmdArenaMatchStart nwclient = nm.GetCmd<NwCmdArenaMatchStart>();
			nwclient.SetupOpponent();
		} else if( game_mode == GameMode.FRIENDLY ){
			NwCmdFriendlyMatchStart nwclient = nm.GetCmd<NwCmdFriendlyMatchStart> ();
			nwclient.SetupOpponent();
		} else if (game_mode == GameMode.FRIEND_EVENT) {
            NwCmdFriendEventStart nwclient = nm.GetCmd<NwCmdFriendEventStart>();
            nwclient.SetupOpponent( );
        }

		// With the debug parameter switch on, OverWriteParamater runs last, after the opponent is
		// set up.
		if( SequenceManager.Instance.debug_game_param ){
			OverWriteParamater();
		}
		
	}

	/// <summary>
	/// The outcome comes only from comparing the two team scores; equal scores give DRAW. For
	/// example, 2-1 gives WIN and 0-0 gives DRAW.
	/// </summary>
	public void SetResult(){
		result = GameResult.DRAW;
		if (my_team_info.score > op_team_info.score) {
			result = GameResult.WIN;
		} else if (my_team_info.score < op_team_info.score) {
			result = GameResult.LOSE;
		}
		result_tour_penetrate = GameResult.NONE;
		LdbPenetrateEvent eventTable = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
		// In an invasion match, result_tour_penetrate keeps the real outcome, and result is forced
		// to WIN unless the normal game was skipped. For example, a 1-2 score gives LOSE in
		// result_tour_penetrate but WIN in result.
		if( eventTable.OccurPenetrate && sub_game_mode == SubGameMode.PENETRATE ){
			result_tour_penetrate = result;
			if (!is_skip_normal_game_on_penetrate) {
				result = GameResult.WIN;
			}
		}
		
		// Both error codes are cleared once the result is known.
		game_error_code = 0;
		deck_error_code = 0;
	}
	
	// ゲーム終了時の戦績反映（中断）
	public void SetResultRetire(){
		// Marks the match as abandoned and lost, clears drops and zeroes every reward and display
		// total. Further network work depends on the mode.
		is_retire = true;
		is_ok_network_over = false;
		result = GameResult.LOSE;
		is_ready_user_premiummember_info = true;
		
		// ドロップ情報変数を初期化
		ClearStock();
		
		// 中断セット
		LdbMyPage table = LDBManager.Instance.GetTable<LdbMyPage>();
		table.RetireClearFlag();
		
		// The reward fields are zeroed first, and the result fields then copy those zeros.
		win_exp = 0;
		win_exp_normal = 0;
		win_exp_tour_penetrate = 0;
		win_money = 0;
		win_money_normal = 0;
		win_money_tour_penetrate = 0;
		win_money_result = win_money;
		win_exp_result = win_exp;
		tactical_skill_exp = 0;

		win_exp_plus_result = 0;
		win_money_plus_result = 0;
		win_exp_base_result = 0;
		win_money_base_result = 0;
		win_tactical_skill_exp_result = 0;
		
		// LEAGUE and REPRESENT finish in coroutines that raise their ready flags when done.
		// SetEffectFlagBefore is called here, and _setResultRetireLeague pairs it with
		// SetEffectFlagAfter.
		if (game_mode == GameMode.LEAGUE) {
			is_ok_network_over = true;
			is_ready_network_over = false;
			is_ready_network_league = false;
			//アイテム、コイン、魂、作戦ポイントの差分を取得
			SetEffectFlagBefore();
			LdbLeague2 tableLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
			tableLeague2.SetGameRetire(op_team_info.user_id);
			StartCoroutine("_setResultRetireLeague");
		} else if( game_mode == GameMode.REPRESENT ){
			is_ok_network_over = true;
			is_ready_network_over = false;
			is_ready_network_event_represent = false;
			StartCoroutine ("_setResultRetireRepresent");
		} else {
			// In every other mode, the retire command is sent with my_score and op_score and is
			// not waited on.
			NwCmdGameRetire nwretire = NetworkManager.Instance.GetCmd<NwCmdGameRetire> ();
			nwretire.ExecCmd ((int)game_mode, area_id, stage_id, op_team_info.user_id,
			                  my_score, op_score);
			// The team scores are set to 0 and 1 after the retire command has been handed my_score
			// and op_score. A later score comparison, as in SetResult, then gives LOSE.
			my_team_info.score = 0;
			op_team_info.score = 1;

			
			game_error_code = 0;
			deck_error_code = 0;
		}
	}
	
	/// <summary>
	/// Sends the retire report, waits for it, then raises is_ready_network_over. It then fetches
	/// league game info and calls SetEffectFlagAfter before raising is_ready_network_league.
	/// </summary>
	private IEnumerator _setResultRetireLeague(){
		// A fixed literal mode number is passed here instead of (int)game_mode.
		int gm = 4;
		//スコアはFinish()のタイミングでセットされてしまうので同じタイミングでログをとる
		NwCmdGameRetire nwretire = NetworkManager.Instance.GetCmd<NwCmdGameRetire> ();
		nwretire.ExecCmd (gm, area_id, stage_id, op_team_info.user_id,
		                  my_score, op_score);
		my_team_info.score = 0;
		op_team_info.score = 1;
		
		while (!nwretire.IsFinished ()) {
			yield return null;
		}
		
		// is_ready_network_over goes up as soon as the retire report finishes, before the league
		// info request.
		is_ready_network_over = true;
		NwCmdLeague2GameInfo league2 = NetworkManager.Instance.GetCmd<NwCmdLeague2GameInfo> ();
		league2.ExecCmd ();
		while (!league2.IsFinished()) {
			yield return null;
		}
		// SetEffectFlagAfter runs only after the refreshed league info has arrived.
		SetEffectFlagAfter ();
		is_ready_network_league = true;
	}
	
	/// <summary>
	/// Sends the retire report and waits for it, then raises is_ready_network_over.
	/// </summary>
	private IEnumerator _setResultRetireRepresent(){
		NwCmdGameRetire nwretire = NetworkManager.Instance.GetCmd<NwCmdGameRetire> ();
		nwretire.ExecCmd ((int)game_mode, area_id, stage_id, op_team_info.user_id,
		                  my_score, op_score);
		my_team_info.score = 0;
		op_team_info.score = 1;
		
		while (!nwretire.IsFinished ()) {
			yield return null;
		}

		is_ready_network_over = true;
		LdbRepresent table = LDBManager.Instance.GetTable<LdbRepresent>();
		// Today's game info is refreshed only when JoinedEventId is not -1. Otherwise the
		// coroutine moves straight to the final flag.
		if (table.JoinedEventId != -1) {
			NwCmdTodayRepresentGameInfo today_rerpesent_game_info = NetworkManager.Instance.GetCmd<NwCmdTodayRepresentGameInfo> ();
			today_rerpesent_game_info.ExecCmd (table.JoinedEventId);
			while (!today_rerpesent_game_info.IsFinished ()) {
				yield return null;
			}
		}

		// This flag is raised in both cases, so callers waiting on it are never blocked when there
		// is no joined event.
		is_ready_network_event_represent = true;
	}
	
	// ゲーム終了時の戦績反映
	public void NetworkGameOver(){
		// Decides the result, then decides whether to report the match to the server now. If it
		// reports, _game_over runs; otherwise only the premium member info is refreshed.
		SetResult();
		SetEffectFlagBefore();
		is_ok_network_over = false;
		
		switch (game_mode) {
		case GameMode.WORLD_TOUR:
		case GameMode.CUP:
			if (result == GameResult.WIN) {
				// A WORLD_TOUR or CUP win is reported only after the last match of the series. For
				// example, with game_number 3, a win at game_counter 2 reports nothing.
				if( game_counter >= game_number ){
					is_ok_network_over = true;
					//全ゲーム終了が確定だった場合はNW通信をする
					//発生した時点で通常試合の試合処理は全部終わってるはず
					LdbPenetrateEvent eventTable = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
					LdbGame gameTable = LDBManager.Instance.GetTable<LdbGame>();
					// The sub-mode is read through the LdbGame table from LDBManager. If an
					// invasion occurred but this was not the invasion match, nothing is reported
					// yet.
					if( eventTable.OccurPenetrate && gameTable.sub_game_mode != SubGameMode.PENETRATE ){
						is_ok_network_over = false;
					}
				} else {
					// 勝ちでもまだ先がある場合はなんもしない
				}
			} else {
				// 勝てなかった場合
				if (game_mode == GameMode.WORLD_TOUR && 
					sub_game_mode == SubGameMode.PENETRATE && !is_skip_normal_game_on_penetrate) {
					// A non-win in an invasion match that did not skip the normal game is still
					// reported.
					is_ok_network_over = true;
				} else {
					// 資産関係クリア（３戦トータルは、１戦目で十分。６戦目は、通らない）
					win_money = win_money_normal = win_money_tour_penetrate = win_money_result = win_money_plus_result = win_money_base_result = 0;
					win_exp = win_exp_normal = win_exp_tour_penetrate = win_exp_result = win_exp_plus_result = win_exp_base_result = 0;
					//その他情報クリア
					ClearStock ();
					// 中断セット
					LdbMyPage table = LDBManager.Instance.GetTable<LdbMyPage>();
					table.RetireClearFlag();
				}
			}
			break;
		// RAID, the other listed modes and FRIEND_EVENT always report their result.
		case GameMode.RAID:
			is_ok_network_over = true;
			break;
		case GameMode.LEAGUE:
		case GameMode.REPRESENT:
		case GameMode.COMPETITION:
		case GameMode.FRIENDLY:
		case GameMode.ARENA:
			is_ok_network_over = true;
			break;
        case GameMode.FRIEND_EVENT:
            is_ok_network_over = true;
            break;
        }
		// デバッグ用のパラメータ変更をしている状態では反映しない
		if( SequenceManager.Instance.debug_game_param ){
			// The debug parameter switch blocks reporting in every mode, overriding the checks
			// above.
			is_ok_network_over = false;
		}
		if( is_ok_network_over ){
			// All end-of-match ready flags are lowered before _game_over starts, so callers wait
			// until that coroutine raises them again.
			is_ready_network_over = false;
			is_ready_network_mypage = false;
			is_ready_network_myteam_list = false;
			is_ready_network_league = false;
			is_ready_network_event_collection = false;
			is_ready_network_event_raid = false;
			is_ready_network_event_represent = false;
			is_ready_network_tactical_skill = false;
			is_ready_user_premiummember_info = false;
			StartCoroutine( _game_over() );
		}else{
			// When nothing is reported, only the premium member flag is lowered, and a separate
			// coroutine refreshes that info.
			is_ready_user_premiummember_info = false;
			StartCoroutine( _get_user_premiummember_info() );
		}
	}
}
