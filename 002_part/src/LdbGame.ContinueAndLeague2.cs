/*
 * Turns server replies held as LitJson JsonData into state on LdbGame: level-based player stats,
 * the continue request and its reply, world tour and cup boost schedules, and the opponent roster
 * and team details for League2 and Represent matches. Continue runs as a coroutine that sends a
 * command, polls it every frame, and then fires and clears onNetworkContinueFinish. The reply
 * handler is the only code here that sets game_continue_error after the reset. For League2,
 * SetupOpponentPlayers_League2 must run before SetupOpponentTeamInfo_League2, because the team
 * info resolves its keyman and set-piece ids by searching op_players and op_bench_players. Lists
 * in the JSON are objects keyed by two-digit indexes such as "00" and "01".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public partial class LdbGame : LDBTableBase {
	
	//////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////
	// レベルを指定して選手の能力値を取得
	//////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////
	
	// レベルを指定して選手の能力値を取得
	public PlayerParams set_player_param_from_level(int player_id, int level) {
		// Builds a fresh PlayerParams from master data for player_id. Every stat is computed by
		// CalcParamByLevel from the asset's paired p1/p2 values, the player's growth_type, the
		// requested level and the master's level cap. Stats not assigned here keep the defaults of
		// new PlayerParams.
		PlayerParams param = new PlayerParams();
		PlayerMasterManager mng = PlayerMasterManager.Instance;
		PlayerMasterAsset asset = PlayerMasterManager.Instance.Get(player_id);
		// The cap comes from the manager, not the asset, and every stat below is computed against
		// the same cap.
		int level_max = mng.GetLevelMax(player_id);

		// The fifteen match stats all follow the same pattern. Only the value pair changes from
		// line to line; growth type, level and cap are shared.
		param.shoot     = mng.CalcParamByLevel(asset.p1_shoot,      asset.p2_shoot,     asset.growth_type, level, level_max);
		param.dribble   = mng.CalcParamByLevel(asset.p1_dribble,    asset.p2_dribble,   asset.growth_type, level, level_max);
		param.pass      = mng.CalcParamByLevel(asset.p1_pass,       asset.p2_pass,      asset.growth_type, level, level_max);
		param.tackle    = mng.CalcParamByLevel(asset.p1_tackle,     asset.p2_tackle,    asset.growth_type, level, level_max);
		param.passcut   = mng.CalcParamByLevel(asset.p1_passcut,    asset.p2_passcut,   asset.growth_type, level, level_max);
		param.saving    = mng.CalcParamByLevel(asset.p1_saving,     asset.p2_saving,    asset.growth_type, level, level_max);
		param.highball  = mng.CalcParamByLevel(asset.p1_highball,   asset.p2_highball,  asset.growth_type, level, level_max);
		param.pksave    = mng.CalcParamByLevel(asset.p1_pksave,     asset.p2_pksave,    asset.growth_type, level, level_max);
		param.feed      = mng.CalcParamByLevel(asset.p1_feed,       asset.p2_feed,      asset.growth_type, level, level_max);
		param.response  = mng.CalcParamByLevel(asset.p1_response,   asset.p2_response,  asset.growth_type, level, level_max);
		param.stamina   = mng.CalcParamByLevel(asset.p1_stamina,    asset.p2_stamina,   asset.growth_type, level, level_max);
		param.power     = mng.CalcParamByLevel(asset.p1_power,      asset.p2_power,     asset.growth_type, level, level_max);
		param.speed     = mng.CalcParamByLevel(asset.p1_speed,      asset.p2_speed,     asset.growth_type, level, level_max);
		param.offense   = mng.CalcParamByLevel(asset.p1_offense,    asset.p2_offense,   asset.growth_type, level, level_max);
		param.defence   = mng.CalcParamByLevel(asset.p1_defence,    asset.p2_defence,   asset.growth_type, level, level_max);
		// costup uses the cost_up and cost_up_max pair instead of a p1/p2 pair, but goes through
		// the same level curve.
		param.costup	= mng.CalcParamByLevel(asset.cost_up, asset.cost_up_max, asset.growth_type, level, level_max);

		return param;
	}
	
	//////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////
	// ゲームコンテニュー
	//////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////
	public int gameContinueError { get { return game_continue_error; } }
	
	/// <summary>
	/// The error is cleared before the coroutine starts, so a value left from an earlier continue
	/// can't be read as this one's result. It stays 0 unless ResponseGameContinue finds key "02".
	/// </summary>
	public void NetworkContinue(bool is_continue_ticket,bool is_free_continue){
		game_continue_error = 0;
		
		StartCoroutine(_network_continue(is_continue_ticket, is_free_continue));
	}
	
	// notice 通信処理を行うコルーチン
	IEnumerator _network_continue(bool is_continue_ticket,bool is_free_continue)
	{
		// Sends the continue command with the item chosen below, waits for it to finish, then
		// notifies the listener.
		NetworkManager nm = NetworkManager.Instance;
		NwCmdGameContinue gmcont = nm.GetCmd<NwCmdGameContinue>();
		
		// Choosing the item to spend: golden ball is the default, a ticket overrides it, and free
		// continue overrides both. If both flags are true, the item is FREE_CONTINUE.
		LdbUser.ItemId item_id = LdbUser.ItemId.GOLDEN_BALL;
		if(is_continue_ticket){
			item_id = LdbUser.ItemId.CONTINUE_TICKET;		
		}
		if(is_free_continue){
			item_id = LdbUser.ItemId.FREE_CONTINUE;	
		}
		gmcont.ExecCmd(item_id);
		
		// Polls once per frame. The coroutine never times out, so it ends only when the command
		// reports finished.
		while (!gmcont.IsFinished())
		{
			yield return null;
		}
		
		// The callback is read only after the command finishes, so a listener set any time before
		// then is still called. It is cleared after the call, so it runs once and a later continue
		// doesn't fire it again unless it is set again.
		if(onNetworkContinueFinish!=null){
			onNetworkContinueFinish();
			onNetworkContinueFinish = null;
		}
	}
	
	//ゲームコンテニューからのレスポンス
	public void ResponseGameContinue(JsonData j)
	{
		
		// The error code is taken only when the reply carries key "02". Without it, the 0 set by
		// NetworkContinue counts as success.
		if(j.ContainsKey("02")){
			game_continue_error = (int)j["02"];
		}
		
		//エラーでなければ
		if(game_continue_error==0){
			//00は特殊アイテムを見る　ゲームコンテニュー成功時帰ってくるアイテムは新魔球要素なし
			int normal_item_id		= (int)(j)["00"];
			// On success, "00" is the consumed item's id and "01" its new count. An id of 0 means
			// nothing was consumed, so the user's item table is left unchanged.
			int normal_item_num		= (int)(j)["01"];
			//消費アイテムがあれば更新しておく。
			if(normal_item_id!=0){
				LdbUser userTable = LDBManager.Instance.GetTable<LdbUser>();
				userTable.UpdateItemNum(normal_item_id, normal_item_num);
			}
		}
	}
	
	//////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////
	// ブーストからのレスポンス
	//////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////
	public void ResponseApplStart(JsonData j)
	{
		// "67" and "68" are read with no presence check, so a reply missing either key throws
		// here, before any boost list is touched.
		bonus_rate_worldtour = (int)j["67"];
		bonus_rate_cup = (int)j["68"];
		
		// Key "142" holds up to six boost lists. "00" to "02" are world tour club exp, coin and
		// tactical skill exp; "03" to "05" are the same three for cups. Each entry has start time
		// "00" and end time "01" as strings and a percentage "02".
		if(j.ContainsKey("142")){
			if(j["142"].ContainsKey("00")){
				int data_num = j["142"]["00"].Count;
				// The array is sized from the list's entry count. Entries are then read by rebuilt
				// keys, so the list must use consecutive indexes from "00".
				wt_boost_rewards.club_exp_boost = new BoostInfo[data_num];
				for(int i=0; i<data_num; i++){
					// D2 zero-pads the loop index to match the JSON keys: i = 3 gives "03", i = 12
					// gives "12".
					string _index = string.Format("{0:D2}", i);
					wt_boost_rewards.club_exp_boost[i].start_time = j["142"]["00"][_index]["00"].ToString();
					wt_boost_rewards.club_exp_boost[i].end_time = j["142"]["00"][_index]["01"].ToString();
					wt_boost_rewards.club_exp_boost[i].reward_boost_per =  (int)j["142"]["00"][_index]["02"];
				}
			}
			else
			{
				// A missing list becomes an empty array rather than keeping the previous schedule,
				// so stale boosts from an earlier reply are dropped.
				wt_boost_rewards.club_exp_boost = new BoostInfo[0];
			}

			if(j["142"].ContainsKey("01")){
				int data_num = j["142"]["01"].Count;
				wt_boost_rewards.getcoin_boost = new BoostInfo[data_num];
				for(int i=0; i<data_num; i++){
					string _index = string.Format("{0:D2}", i);
					wt_boost_rewards.getcoin_boost[i].start_time = j["142"]["01"][_index]["00"].ToString();
					wt_boost_rewards.getcoin_boost[i].end_time = j["142"]["01"][_index]["01"].ToString();
					wt_boost_rewards.getcoin_boost[i].reward_boost_per =  (int)j["142"]["01"][_index]["02"];
				}
			}
			else
			{
				wt_boost_rewards.getcoin_boost = new BoostInfo[0];
			}
			
			// Same read as the two lists above, for world tour tactical skill exp.
			if(j["142"].ContainsKey("02")){
				int data_num = j["142"]["02"].Count;
				wt_boost_rewards.tacticalskill_exp_boost = new BoostInfo[data_num];
				for(int i=0; i<data_num; i++){
					string _index = string.Format("{0:D2}", i);
					wt_boost_rewards.tacticalskill_exp_boost[i].start_time = j["142"]["02"][_index]["00"].ToString();
					wt_boost_rewards.tacticalskill_exp_boost[i].end_time = j["142"]["02"][_index]["01"].ToString();
					wt_boost_rewards.tacticalskill_exp_boost[i].reward_boost_per =  (int)j["142"]["02"][_index]["02"];
				}
			}
			else
			{
				wt_boost_rewards.tacticalskill_exp_boost = new BoostInfo[0];
			}

			// "03" to "05" fill cup_boost_rewards in the same order as the world tour lists.
			if(j["142"].ContainsKey("03")){
				int data_num = j["142"]["03"].Count;
				cup_boost_rewards.club_exp_boost = new BoostInfo[data_num];
				for(int i=0; i<data_num; i++){
					string _index = string.Format("{0:D2}", i);
					cup_boost_rewards.club_exp_boost[i].start_time = j["142"]["03"][_index]["00"].ToString();
					cup_boost_rewards.club_exp_boost[i].end_time = j["142"]["03"][_index]["01"].ToString();
					cup_boost_rewards.club_exp_boost[i].reward_boost_per =  (int)j["142"]["03"][_index]["02"];
				}
			}
			else
			{
				cup_boost_rewards.club_exp_boost = new BoostInfo[0];
			}
			
			if(j["142"].ContainsKey("04")){
				int data_num = j["142"]["04"].Count;
				cup_boost_rewards.getcoin_boost = new BoostInfo[data_num];
				for(int i=0; i<data_num; i++){
					string _index = string.Format("{0:D2}", i);
					cup_boost_rewards.getcoin_boost[i].start_time = j["142"]["04"][_index]["00"].ToString();
					cup_boost_rewards.getcoin_boost[i].end_time = j["142"]["04"][_index]["01"].ToString();
					cup_boost_rewards.getcoin_boost[i].reward_boost_per =  (int)j["142"]["04"][_index]["02"];
				}
			}
			else
			{
				cup_boost_rewards.getcoin_boost = new BoostInfo[0];
			}
			
			if(j["142"].ContainsKey("05")){
				int data_num = j["142"]["05"].Count;
				cup_boost_rewards.tacticalskill_exp_boost = new BoostInfo[data_num];
				for(int i=0; i<data_num; i++){
					string _index = string.Format("{0:D2}", i);
					cup_boost_rewards.tacticalskill_exp_boost[i].start_time = j["142"]["05"][_index]["00"].ToString();
					cup_boost_rewards.tacticalskill_exp_boost[i].end_time = j["142"]["05"][_index]["01"].ToString();
					cup_boost_rewards.tacticalskill_exp_boost[i].reward_boost_per =  (int)j["142"]["05"][_index]["02"];
				}
			}
			else
			{
				cup_boost_rewards.tacticalskill_exp_boost = new BoostInfo[0];
			}
		}
		else
		{
			// Without "142" at all, all six schedules are reset to empty arrays, so later code
			// sees no active boosts.
			wt_boost_rewards.club_exp_boost = new BoostInfo[0];
			wt_boost_rewards.getcoin_boost = new BoostInfo[0];
			wt_boost_rewards.tacticalskill_exp_boost = new BoostInfo[0];
			cup_boost_rewards.club_exp_boost = new BoostInfo[0];
			cup_boost_rewards.getcoin_boost = new BoostInfo[0];
			cup_boost_rewards.tacticalskill_exp_boost = new BoostInfo[0];
		}
	}

	/// <summary>
	/// Scales the fifteen match stats of the caller's PlayerParams in place, truncating each result
	/// toward zero. For example, shoot 57 at rate 1.5 gives 85.5, stored as 85. costup is not
	/// scaled.
	/// </summary>
	public void MultiplyParam(ref PlayerParams param, float rate)
	{
		param.shoot = (int)(param.shoot * rate);
		param.dribble = (int)(param.dribble * rate);
		param.pass = (int)(param.pass * rate);
		param.tackle = (int)(param.tackle * rate);
		param.passcut = (int)(param.passcut * rate);
		param.saving = (int)(param.saving * rate);
		param.highball = (int)(param.highball * rate);
		param.pksave = (int)(param.pksave * rate);
		param.feed = (int)(param.feed * rate);
		param.response = (int)(param.response * rate);
		param.stamina = (int)(param.stamina * rate);
		param.power = (int)(param.power * rate);
		param.speed = (int)(param.speed * rate);
		param.offense = (int)(param.offense * rate);
		param.defence = (int)(param.defence * rate);
	}
	
	/// <summary>
	/// Reads the opponent's registered players from "00" into GamePlayer values. The first eleven
	/// become starters. With the reserve flag set, the last entry becomes the coach, and the ones
	/// in between may become the bench. The three plans come from "17".
	/// </summary>
	public void SetupOpponentPlayers_League2(JsonData j) {
		// reg
		string json_index_reg = "00";
		
		//リザーブがいるかいないか
 		bool reserver_flag = false;
		int a0;
		// Any nonzero value under top-level "19" sets the reserve flag. It also decides whether
		// the last registered entry is taken as the coach.
		if((int)j["19"]==0){
			a0= 0;
		}else{
			a0 = 1;
		}
		reserver_flag = (a0!=0);//0が返されたら、FALSEとみなすので、0でない場合TRUE
							   //~リザーブがいるかいないか
		
		// num
		int num_of_reg = j[json_index_reg].Count;
		// The whole roster is parsed first and split into starters, bench and coach afterwards.
		GamePlayer[] all_players = new GamePlayer[num_of_reg];
		
		// ~reg
		
		//読み込むだけ読み込んでおこう
		for (int i = 0; i < num_of_reg; i++)
		{
			// json index
			string index = string.Format("{0:D2}", i);
			// GamePlayerに設定
			all_players[i].player_mng_id    = long.Parse(j[json_index_reg][index]["00"].ToString());
			// Per-player keys: "00" is the management id, parsed from text as a long. "05" to "19"
			// are current stats and "20" to "34" bonus stats, in the same stat order.
			all_players[i].player_id        = (int)j[json_index_reg][index]["01"];
			all_players[i].level            = (int)j[json_index_reg][index]["02"];
			all_players[i].exp              = (int)j[json_index_reg][index]["03"];
			all_players[i].required_exp     = (int)j[json_index_reg][index]["04"];
			all_players[i].current.shoot    = (int)j[json_index_reg][index]["05"];
			all_players[i].current.dribble  = (int)j[json_index_reg][index]["06"];
			all_players[i].current.pass     = (int)j[json_index_reg][index]["07"];
			all_players[i].current.tackle   = (int)j[json_index_reg][index]["08"];
			all_players[i].current.passcut  = (int)j[json_index_reg][index]["09"];
			all_players[i].current.saving   = (int)j[json_index_reg][index]["10"];
			all_players[i].current.highball = (int)j[json_index_reg][index]["11"];
			all_players[i].current.pksave   = (int)j[json_index_reg][index]["12"];
			all_players[i].current.feed     = (int)j[json_index_reg][index]["13"];
			all_players[i].current.response = (int)j[json_index_reg][index]["14"];
			all_players[i].current.stamina  = (int)j[json_index_reg][index]["15"];
			all_players[i].current.power    = (int)j[json_index_reg][index]["16"];
			all_players[i].current.speed    = (int)j[json_index_reg][index]["17"];
			all_players[i].current.offense  = (int)j[json_index_reg][index]["18"];
			all_players[i].current.defence  = (int)j[json_index_reg][index]["19"];
	
			all_players[i].bonus.shoot      = (int)j[json_index_reg][index]["20"];
			all_players[i].bonus.dribble    = (int)j[json_index_reg][index]["21"];
			all_players[i].bonus.pass       = (int)j[json_index_reg][index]["22"];
			all_players[i].bonus.tackle     = (int)j[json_index_reg][index]["23"];
			all_players[i].bonus.passcut    = (int)j[json_index_reg][index]["24"];
			all_players[i].bonus.saving     = (int)j[json_index_reg][index]["25"];
			all_players[i].bonus.highball   = (int)j[json_index_reg][index]["26"];
			all_players[i].bonus.pksave     = (int)j[json_index_reg][index]["27"];
			all_players[i].bonus.feed       = (int)j[json_index_reg][index]["28"];
			all_players[i].bonus.response   = (int)j[json_index_reg][index]["29"];
			all_players[i].bonus.stamina    = (int)j[json_index_reg][index]["30"];
			all_players[i].bonus.power      = (int)j[json_index_reg][index]["31"];
			all_players[i].bonus.speed      = (int)j[json_index_reg][index]["32"];
			all_players[i].bonus.offense    = (int)j[json_index_reg][index]["33"];
			all_players[i].bonus.defence    = (int)j[json_index_reg][index]["34"];
			
			all_players[i].skill_keyman_id  = (int)j[json_index_reg][index]["35"];
			all_players[i].skill_keyman_level = (int)j[json_index_reg][index]["36"];
			all_players[i].skill_id_1       = (int)j[json_index_reg][index]["37"];
			all_players[i].skill_level_1    = (int)j[json_index_reg][index]["38"];
			all_players[i].skill_id_2       = (int)j[json_index_reg][index]["39"];
			all_players[i].skill_level_2    = (int)j[json_index_reg][index]["40"];
			// Skill slot 3 sits at "46"/"47", after the study and position keys, not next to slots
			// 1 and 2.
			all_players[i].skill_id_3       = (int)j[json_index_reg][index]["46"];
			all_players[i].skill_level_3    = (int)j[json_index_reg][index]["47"];

			// Slot 4 is optional. A missing id or level is stored as -1, each checked on its own.
			if (j[json_index_reg][index].ContainsKey("50")) {
				all_players[i].skill_id_4 = (int)j[json_index_reg][index]["50"];
			} else {
				all_players[i].skill_id_4 = -1;
			}

			if (j[json_index_reg][index].ContainsKey("51")) {
				all_players[i].skill_level_4 = (int)j[json_index_reg][index]["51"];
			} else {
				all_players[i].skill_level_4 = -1;
			}

			all_players[i].studied_count    = (int)j[json_index_reg][index]["44"];
			all_players[i].is_studying      = (int)j[json_index_reg][index]["45"];
			// Study history "43": an empty text form counts as no entries. A first entry whose
			// club id is -1 also means none, so a list holding only that entry yields an empty
			// array.
			int all_student_number = string.IsNullOrEmpty(j[json_index_reg][index]["43"].ToString()) ? 0 : j[json_index_reg][index]["43"].Count;
			if (all_student_number > 0 && (int)j[json_index_reg][index]["43"]["00"]["00"] == -1)
			{
				all_student_number = 0;
			}
			
			all_players[i].studied_param = new LdbStudyAbroad.StudiedParam[all_student_number];
			for ( int k = 0; k < all_student_number; k++ ) {
				string str_k = string.Format("{0:D2}", k);
				all_players[i].studied_param[k].club_id = (int)j[json_index_reg][index]["43"][str_k]["00"];
				// notice 以下は、StudyAbroadBonusParamRecordのメンバ数だけ連続しているため、
				//        この項目ずつ、コードを分けて記述しています。
				//bonus
				all_players[i].studied_param[k].bonus.shoot_bonus      = (int)j[json_index_reg][index]["43"][str_k]["01"]["00"];
				all_players[i].studied_param[k].bonus.dribble_bonus    = (int)j[json_index_reg][index]["43"][str_k]["01"]["01"];
				all_players[i].studied_param[k].bonus.pass_bonus       = (int)j[json_index_reg][index]["43"][str_k]["01"]["02"];
				all_players[i].studied_param[k].bonus.tackle_bonus     = (int)j[json_index_reg][index]["43"][str_k]["01"]["03"];
				all_players[i].studied_param[k].bonus.passcut_bonus    = (int)j[json_index_reg][index]["43"][str_k]["01"]["04"];
				all_players[i].studied_param[k].bonus.saving_bonus     = (int)j[json_index_reg][index]["43"][str_k]["01"]["05"];
				all_players[i].studied_param[k].bonus.highball_bonus   = (int)j[json_index_reg][index]["43"][str_k]["01"]["06"];
				all_players[i].studied_param[k].bonus.pk_save_bonus    = (int)j[json_index_reg][index]["43"][str_k]["01"]["07"];
				all_players[i].studied_param[k].bonus.feed_bonus       = (int)j[json_index_reg][index]["43"][str_k]["01"]["08"];
				all_players[i].studied_param[k].bonus.response_bonus   = (int)j[json_index_reg][index]["43"][str_k]["01"]["09"];
				all_players[i].studied_param[k].bonus.stamina_bonus    = (int)j[json_index_reg][index]["43"][str_k]["01"]["10"];
				all_players[i].studied_param[k].bonus.power_bonus      = (int)j[json_index_reg][index]["43"][str_k]["01"]["11"];
				all_players[i].studied_param[k].bonus.speed_bonus      = (int)j[json_index_reg][index]["43"][str_k]["01"]["12"];
				all_players[i].studied_param[k].bonus.offense_bonus    = (int)j[json_index_reg][index]["43"][str_k]["01"]["13"];
				all_players[i].studied_param[k].bonus.defence_bonus    = (int)j[json_index_reg][index]["43"][str_k]["01"]["14"];
				//special ability
				int sub_num = string.IsNullOrEmpty(j[json_index_reg][index]["43"][str_k]["02"].ToString()) ? 0 : j[json_index_reg][index]["43"][str_k]["02"].Count;
				if (sub_num > 0 && (int)j[json_index_reg][index]["43"][str_k]["02"]["00"] == -1)
				{
					sub_num = 0;
				}
				
				all_players[i].studied_param[k].get_ability_id = new int[sub_num];
				for (int l = 0; l < sub_num; l++)
				{
					string str_l = string.Format("{0:D2}", l);
					all_players[i].studied_param[k].get_ability_id[l] = (int)j[json_index_reg][index]["43"][str_k]["02"][str_l];
				}
				//country id
				all_players[i].studied_param[k].country_id = (int)j[json_index_reg][index]["43"][str_k]["03"];
			}
			
			// The formation is read from top-level "02" on every pass, so op_team_formation ends
			// up the same for every player. Negative values become 19 before use.
			int j2 = ((int)j["02"]);
			if(j2<0){
				j2 = 19;//不正データの場合は未定義数値なので、4-4-2へ
			}
			op_team_formation = j2;
			
			int apos_x_or_zahyou = ((int)j[json_index_reg][index]["41"]);
			int apos_y = ((int)j[json_index_reg][index]["42"]);
			Vector2 pos;
			//選手の初期位置が不正の場合は初期配置を設置
			if((apos_x_or_zahyou==-1||apos_y==-1) && i<11){
				UI_formation_datas.s_position_data pos_data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(j2,(UI_formation_datas.FORMATION_DATA_INDEX)System.Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX),3+i));
				pos.x = pos_data.position_x;
				pos.y = pos_data.position_y;				
			}else{//初期化
				pos.x = ConvPlayerPos(apos_x_or_zahyou);
				pos.y = ConvPlayerPos(apos_y);
			}
			
			all_players[i].field_pos = pos;
			
			// Match-time state is not in the reply, so it starts fresh: normal condition, no
			// keyman condition, five-slot offense arrays, reset head coach skills and DF
			// corrections, and full stamina of 1.0.
			all_players[i].condition = MatchPlayerCondition.Condition.Normal;
			all_players[i].conditionByKeyman = 0;

			all_players[i].offense_up = new float[5];
			all_players[i].friend_offense_up = new float[5];
			all_players[i].bench_offense_up = new float[5];
			all_players[i].active_headcoach_skill.Setup();
			all_players[i].active_headcoach_skill_friend.Setup();
			all_players[i].active_headcoach_skill_bench.Setup();
			all_players[i].ResetOfDfCorrection();

			all_players[i].stamina = 1.0f;
			
			all_players[i].skill_coach						= (int)j[json_index_reg][index]["48"];
			// Team colours "49" use the same empty and -1 sentinel rule as the study list, and
			// every colour gets type 0.
			int team_color_num = string.IsNullOrEmpty(j[json_index_reg][index]["49"].ToString())?0:j[json_index_reg][index]["49"].Count;
			if (team_color_num > 0 && (int)j[json_index_reg][index]["49"]["00"]["00"] == -1)
			{
				team_color_num = 0;
			}
			all_players[i].team_color = new LdbMyPlayer.TeamColor[team_color_num];
			for ( int l = 0; l < team_color_num; l++ )
			{
				string str_l = string.Format("{0:D2}", l);
				all_players[i].team_color[l].id = (int)j[json_index_reg][index]["49"][str_l]["00"];
				all_players[i].team_color[l].level = (int)j[json_index_reg][index]["49"][str_l]["01"];
				all_players[i].team_color[l].type = 0;
			}
		}
		
		//ユーザースタメン設定
		op_players = new GamePlayer[11];
		// Requires at least eleven registered entries; with fewer, the copy throws an index error.
		for (int i = 0; i < 11; i++)
		{
			op_players[i] = all_players[i];
		}
		
		//ベンチ
		long bench_keyman_mng_id = long.Parse(j["16"].ToString());
		
		//リザーブ数
		int reserve_num = num_of_reg - 11;
		
		//リザーブがいる場合
		if(reserver_flag){
			//コーチはかならずいることになっている
			reserve_num--;
			// The coach is the final entry. For example, 17 entries give reserve_num 6, reduced to
			// 5; the coach is entry 16 and the bench is entries 11 to 15.
			op_coach_player=all_players[11+reserve_num];
		}else{
			//リザーブがいない場合はコーチがいない
			op_coach_player = new GamePlayer();
		}
		
		// The bench is filled only when top-level "16" holds a positive id. Otherwise it is empty,
		// even if reserves were parsed.
		if(bench_keyman_mng_id>0){
			//サブのメンバー設定
			op_bench_players = new GamePlayer[reserve_num];
			for (int i = 0; i < reserve_num; i++)
			{
				op_bench_players[i] = all_players[11+i];
			}		
		}else{
			op_bench_players = new GamePlayer[0];
		}



		op_plan = new LdbPlan();
				
		// Three plans, each with three deck slots. "00" of each slot is the starter deck id and
		// "01" the bench deck id.
		for (int i = 0; i < 3; i++) {
			string plan_texnum = string.Format("{0:D2}", i);
			for (int plantexid = 0; plantexid < 3; plantexid++) {
				string plantexdeckpos = string.Format("{0:D2}", plantexid);
				//スタメン
				op_plan.data[i].player[plantexid].stamen_deck_ids = (int)j["17"][plan_texnum][plantexdeckpos]["00"];
				//ベンチ
				op_plan.data[i].player[plantexid].bench_deck_ids  = (int)j["17"][plan_texnum][plantexdeckpos]["01"];
			}
		}
		
	}
	
	// 対戦チームの各情報を取得する
	public void SetupOpponentTeamInfo_League2(JsonData j) {
		
		// Clears both error codes, then copies the opponent's name, kit, emblem, attribute and the
		// management ids of the keyman and set-piece takers. The score starts at 0.
		game_error_code = 0;
		deck_error_code = 0;
		
		op_team_info.team_name = j["01"].ToString();
		op_team_info.uniform_id = (int)j["04"];
		op_team_info.emblem_id 	= (int)j["03"];
		op_team_info.score = 0;
		
		op_team_info.keyman_mng_id	= long.Parse(j["05"].ToString());
		op_team_info.ck_mng_id		= long.Parse(j["06"].ToString());
		op_team_info.fk_mng_id		= long.Parse(j["07"].ToString());
		op_team_info.pk_mng_id		= long.Parse(j["08"].ToString());
		op_team_info.attribute	= (Attribute)((int)j["09"]);
		
		// Rental and totals are set to -1, and the command lists are empty; this reply supplies
		// none of them.
		op_team_info.rental_mng_id	= -1;
		op_team_info.rental_id		= -1;
		op_team_info.total_of		= -1;
		op_team_info.total_df		= -1;
		op_team_info.tactical_cmd = new TacticalCommand[0];	
		op_team_info.head_coach_cmd = new HeadCoachCommand[0];
		// The special match flag decides which reward set is read from LdbLeague2 further down.
		special_match_flag = isSpecialMatchFlagFromJson((int)j["11"]);
		// タクティカルスキル数
		int num = j[15].Count;
		string ex_key= "15";
		op_team_info.tactical_skills = new TacticalSkillInfo[num];
		// タクティカルスキルをRestから取得		
		for (int i = 0; i < num; i++) {
			string index = string.Format("{0:D2}", i);
			op_team_info.tactical_skills[i].skill_id     = (int)j[ex_key][index]["00"];
			// Levels below 1 are raised to 1: a level of 0 becomes 1, and 3 stays 3.
			op_team_info.tactical_skills[i].skill_level = 1 <= (int)j[ex_key][index]["01"] ? (int)j[ex_key][index]["01"] : 1;	};

		// 強化タクティカルスキル数
		if(j.ContainsKey("20"))
			{
				ex_key= "20";
				num = j[20].Count;
				op_team_info.ex_tactical_skills = new TacticalSkillInfo[num];
				// タクティカルスキルをRestから取得		
				for (int i = 0; i < num; i++) {
					string index = string.Format("{0:D2}", i);
					op_team_info.ex_tactical_skills[i].skill_id     = (int)j[ex_key][index]["00"];
					op_team_info.ex_tactical_skills[i].skill_level = 1 <= (int)j[ex_key][index]["01"] ? (int)j[ex_key][index]["01"] : 1;	
				}
			}
			else
			{
				op_team_info.ex_tactical_skills = new TacticalSkillInfo[1];
				for (int i = 0; i < op_team_info.ex_tactical_skills.Length; i++) {
					op_team_info.ex_tactical_skills[i].skill_id = -1;
					op_team_info.ex_tactical_skills[i].skill_level = 1;
				}
			}

		LdbLeague2 l2_data = LDBManager.Instance.GetTable<LdbLeague2>();
		if (special_match_flag) {
			// Special matches use the _sp rewards. Either way, the normal and result copies start
			// equal to the chosen win money and exp.
			win_money = l2_data.money_sp;
			win_exp = l2_data.exp_sp;
			tactical_skill_exp = l2_data.tactical_skill_exp_sp;
		}else{
		win_money								= l2_data.money;
		win_exp 								= l2_data.exp;
		tactical_skill_exp 						= l2_data.tactical_skill_exp;
		}
		win_money_normal						= win_money;
		win_exp_normal							= win_exp;
		win_money_result						= win_money;
		win_exp_result							= win_exp;
		
		// Event correction values are zeroed, so nothing from an earlier match carries over.
		this.kyoteki_flag					= 0;
		this.kyoteki_drop_correct			= 0;
		this.event_condition_up_correct	 	= 0;
		this.event_param_up_correct		 	= 0;
		
		// Management ids are cast to int for the lookup and searched among op_players, which
		// SetupOpponentPlayers_League2 fills.
		op_team_info.keyman_gp_id	= SearchGpIdByPlayerId((int)op_team_info.keyman_mng_id, op_players);
		op_team_info.ck_gp_id		= SearchGpIdByPlayerId((int)op_team_info.ck_mng_id, op_players);
		op_team_info.fk_gp_id		= SearchGpIdByPlayerId((int)op_team_info.fk_mng_id, op_players);
		op_team_info.pk_gp_id		= SearchGpIdByPlayerId((int)op_team_info.pk_mng_id, op_players);

		op_team_info.bench_keyman_mng_id = long.Parse(j["16"].ToString());
		// The bench keyman id is read from "16" again and looked up among op_bench_players, which
		// is empty when that id is not positive.
		op_team_info.bench_keyman_gp_id = SearchGpIdByPlayerId(
			(int)op_team_info.bench_keyman_mng_id, op_bench_players);
		//League2エラー同期用
		league_error_flag = (int)j["12"];
	}
	/// <summary>
	/// Same setup for a Represent match, with its own key layout. It returns true when "14" holds a
	/// nonzero error. In that case only the two error codes change and none of the team fields
	/// below are touched.
	/// </summary>
	public bool SetupOpponentTeamInfo_Represent(JsonData j)
	{
		bool is_team_join_cancel = false;

		deck_error_code = 0;
		game_error_code = (int)j["14"];

		if(game_error_code==0){
		// Keys are shifted compared with League2: name "03", uniform "06", emblem "05", takers
		// "07" to "10", attribute "11".
		op_team_info.team_name = j["03"].ToString();
		op_team_info.uniform_id = (int)j["06"];
		op_team_info.emblem_id 	= (int)j["05"];
		op_team_info.score = 0;
		
		op_team_info.keyman_mng_id	= long.Parse(j["07"].ToString());
		op_team_info.ck_mng_id		= long.Parse(j["08"].ToString());
		op_team_info.fk_mng_id		= long.Parse(j["09"].ToString());
		op_team_info.pk_mng_id		= long.Parse(j["10"].ToString());
		op_team_info.attribute	= (Attribute)((int)j["11"]);
		
		op_team_info.rental_mng_id	= -1;
		op_team_info.rental_id		= -1;
		op_team_info.total_of = -1;
		op_team_info.total_df = -1;
		
		// タクティカルスキル数
		int num = j[15].Count;
		string ex_key = "15";
		op_team_info.tactical_skills = new TacticalSkillInfo[num];
		
		// タクティカルスキルをRestから取得		
		for (int i = 0; i < num; i++) {
			string index = string.Format("{0:D2}", i);
			op_team_info.tactical_skills[i].skill_id     = (int)j[ex_key][index]["00"];
			// Same rule as League2: skill levels below 1 are raised to 1.
			op_team_info.tactical_skills[i].skill_level = 1 <= (int)j[ex_key][index]["01"] ? (int)j[ex_key][index]["01"] : 1;		};
		
		// 強化タクティカルスキル数
		if(j.ContainsKey("20"))
			{
				
				ex_key = "20";
				num = j[20].Count;
				op_team_info.ex_tactical_skills = new TacticalSkillInfo[num];
				for (int i = 0; i < num; i++) {
					string index = string.Format("{0:D2}", i);
					op_team_info.ex_tactical_skills[i].skill_id     = (int)j[ex_key][index]["00"];
					op_team_info.ex_tactical_skills[i].skill_level = 1 <= (int)j[ex_key][index]["01"] ? (int)j[ex_key][index]["01"] : 1;	
				}
			}
			else
			{
				// Same single -1 placeholder as League2 when "20" is absent.
				op_team_info.ex_tactical_skills = new TacticalSkillInfo[1];
				for (int i = 0; i < op_team_info.ex_tactical_skills.Length; i++) {
					op_team_info.ex_tactical_skills[i].skill_id = -1;
					op_team_info.ex_tactical_skills[i].skill_level = 1;
				}
			}
		op_team_info.tactical_cmd = new TacticalCommand[0];
		
		op_team_info.head_coach_cmd = new HeadCoachCommand[0];
		
		// コンフィグデータから各種ゲーム設定の値を取得
		special_match_flag = false;
		LdbRepresent rp_data = LDBManager.Instance.GetTable<LdbRepresent>();
		win_money								= rp_data.represent_datas[rp_data.JoinedEventId].win_money;
		win_exp									= rp_data.represent_datas[rp_data.JoinedEventId].win_exp;		win_money_normal						= win_money;
		win_exp_normal							= win_exp;
		win_money_result						= win_money;
		win_exp_result							= win_exp;
		tactical_skill_exp						= rp_data.represent_datas[rp_data.JoinedEventId].tactical_skill_exp;
		this.kyoteki_flag						= 0;
		this.kyoteki_drop_correct				= 0;
		this.event_condition_up_correct	 		= 0;
		this.event_param_up_correct		 		= 0;
		
		LdbUser userEntity = LDBManager.Instance.GetTable<LdbUser>();
		// The reply's "12" overwrites the user's friendship points; in League2 this key is the
		// error flag instead.
		userEntity.Friendship_point = (int)j["12"];
		
		// These lookups search op_players and op_bench_players as they are at this point, so both
		// must already hold this opponent.
		op_team_info.keyman_gp_id	= SearchGpIdByPlayerId((int)op_team_info.keyman_mng_id, op_players);
		op_team_info.ck_gp_id		= SearchGpIdByPlayerId((int)op_team_info.ck_mng_id, op_players);
		op_team_info.fk_gp_id		= SearchGpIdByPlayerId((int)op_team_info.fk_mng_id, op_players);
		op_team_info.pk_gp_id		= SearchGpIdByPlayerId((int)op_team_info.pk_mng_id, op_players);
		
		op_team_info.bench_keyman_mng_id = long.Parse(j["16"].ToString());
		op_team_info.bench_keyman_gp_id = SearchGpIdByPlayerId(
			(int)op_team_info.bench_keyman_mng_id, op_bench_players);
		}else{
			is_team_join_cancel = true;
		}
		return is_team_join_cancel;
	}
	
	
}
