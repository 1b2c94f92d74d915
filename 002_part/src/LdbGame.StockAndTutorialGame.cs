/*
 * Builds and samples per-match data held in the partial LdbGame table. It draws reward stocks by
 * weighted chance, records which slots were drawn and in what quantity, sums and summarises player
 * parameters, and prepares a fixed tutorial league match. LotStock and GetStockCount append to
 * stock_get_list and stock_count_list, or to their penetrate counterparts when the mode is
 * WORLD_TOUR with the PENETRATE sub mode. GetStock and GetStockCountList read those lists back,
 * using the same mode test to choose between them. SetupTutorialGame sets both teams, players,
 * stocks and weather to fixed values, and with the sequence manager's debug flag on,
 * OverWriteParamater then replaces the teams and stocks from a text resource.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public partial class LdbGame : LDBTableBase
{
	/// <summary>
	/// Turns the recorded draw indices into Stock entries, one per index and in draw order, so an
	/// index drawn twice appears twice. NORMAL reads stock_get_list against stocks_normal.
	/// TOUR_PENETRATE reads the penetrate lists, but only inside the penetrate tour. ALL joins
	/// normal then penetrate. AUTO and any other value pick one set by the current mode. Stock is a
	/// value type, as the element field writes elsewhere in this class show, so the returned array
	/// holds copies.
	/// </summary>
	public LdbGame.Stock[] GetStock(LdbGame.STOCK_CATEGOLY param = STOCK_CATEGOLY.AUTO)
	{
        Stock[] list;
        if (param == LdbGame.STOCK_CATEGOLY.NORMAL)
        {
            list = new Stock[stock_get_list.Count];
            for (int i = 0; i < stock_get_list.Count; ++i)
            {
                // Example: stock_get_list [2, 0, 2] yields stocks_normal[2], stocks_normal[0],
                // stocks_normal[2].
                list[i] = stocks_normal[stock_get_list[i]];
            }
        }
        else if (param == LdbGame.STOCK_CATEGOLY.TOUR_PENETRATE)
        {
            if (game_mode == LdbGame.GameMode.WORLD_TOUR && sub_game_mode == LdbGame.SubGameMode.PENETRATE)
            {
                list = new Stock[stock_get_list_penetrate.Count];
                for (int i = 0; i < stock_get_list_penetrate.Count; ++i)
                {
                    list[i] = stocks_tour_penetrate[stock_get_list_penetrate[i]];
                }
            }
            else
            {
                // Outside the penetrate tour an empty array is returned rather than reading
                // stock_get_list_penetrate.
                list = new Stock[0];
            }
        }
        else if (param == LdbGame.STOCK_CATEGOLY.ALL)
        {
            List<Stock> tmpstocks = new List<Stock>();
            for (int i = 0; i < stock_get_list.Count; ++i)
            {
                tmpstocks.Add(stocks_normal[stock_get_list[i]]);
            }
            // Penetrate draws are appended only in the penetrate tour; elsewhere ALL gives the
            // same result as NORMAL.
            if (game_mode == LdbGame.GameMode.WORLD_TOUR && sub_game_mode == LdbGame.SubGameMode.PENETRATE)
            {
                for (int i = 0; i < stock_get_list_penetrate.Count; ++i)
                {
                    tmpstocks.Add(stocks_tour_penetrate[stock_get_list_penetrate[i]]);
                }
            }
            list = tmpstocks.ToArray();
        }
        else
        {
            // This is the same mode test LotStock and GetStockCount use when appending, so AUTO
            // reads back whichever list the draws went into.
            if (game_mode == LdbGame.GameMode.WORLD_TOUR && sub_game_mode == LdbGame.SubGameMode.PENETRATE)
            {
                list = new Stock[stock_get_list_penetrate.Count];
                for (int i = 0; i < stock_get_list_penetrate.Count; ++i)
                {
                    list[i] = stocks_tour_penetrate[stock_get_list_penetrate[i]];
                }
            }
            else
            {
                list = new Stock[stock_get_list.Count];
                for (int i = 0; i < stock_get_list.Count; ++i)
                {
                    list[i] = stocks_normal[stock_get_list[i]];
                }
            }
        }
        return list;
	}
    /// <summary>
    /// Copies the count list for the current mode into a new array, so callers can change the
    /// result without touching the recorded counts. Each entry comes from one GetStockCount call,
    /// in call order.
    /// </summary>
    public int[] GetStockCountList()
    {
        int[] ret;
        if (game_mode == LdbGame.GameMode.WORLD_TOUR && sub_game_mode == LdbGame.SubGameMode.PENETRATE)
        {
            ret = new int[stock_count_list_penetrate.Count];
            for (int i = 0; i < stock_count_list_penetrate.Count; ++i)
            {
                ret[i] = stock_count_list_penetrate[i];
            }
        }
        else
        {
            ret = new int[stock_count_list.Count];
            for (int i = 0; i < stock_count_list.Count; ++i)
            {
                ret[i] = stock_count_list[i];
            }
        }
        
        return ret;
    }

	/// <summary>
	/// Draws one stock slot by weighted chance and records it. The weight column is chosen per
	/// stock: assho_flag takes precedence over special_match_flag, which takes precedence over the
	/// plain get_rate. The rates need not total 100, because the roll is scaled to their sum.
	/// </summary>
	public int LotStock(bool assho_flag = false)
	{
		int num = stocks.Length;
		float[] rates = new float[num];
		
		for(int i = 0;i < num;i++)
		{
            if (assho_flag == true)
            {
                rates[i] = stocks[i].get_rate_assho;				
			}
			else if(special_match_flag == true){
				rates[i] = stocks[i].get_rate_sp;
			}
			else{
				rates[i] = stocks[i].get_rate;
			}
		}
		float sum = 0;
		for(int i = 0;i < num;i++)
		{
			sum += rates[i];
		}
		// Example: rates 50, 30 and 20 give a sum of 100. A roll of 65 passes the running total 50
		// and stops at 80, so index 1 is picked.
		float randomValue = UnityEngine.Random.Range(0f,sum);
		sum = 0f;
		// Stays -1 when no slot is picked, for example when stocks is empty and the loops never
		// run.
		int index = -1;
		for(int i = 0;i < num;i++)
		{
			sum += rates[i];
			if(randomValue < sum)
			{
				index = i;
				break;
			}
		}

        // The draw goes to the penetrate list in the penetrate tour and to the normal list
        // otherwise; GetStock reads it back under the same test.
        if (game_mode == LdbGame.GameMode.WORLD_TOUR && sub_game_mode == LdbGame.SubGameMode.PENETRATE)
        {
            stock_get_list_penetrate.Add(index);
        }
        else
        {
            stock_get_list.Add(index);
        }

		return index;
	}

	/// <summary>
	/// Rolls whether the stock slot _idx comes in multiples, using the weather's per-slot rate and
	/// count, and records the outcome. The result is 1 unless the roll succeeds. Each call appends
	/// exactly one entry to the count list, and when count exceeds 1 it also appends extra copies
	/// of the slot index to the draw list. assho_flag switches to the weather's assho table.
	/// </summary>
	public int GetStockCount(int _idx,bool assho_flag = false)
	{
		int count = 1;
		LdbWeather.StockRateInfo[] rate_info = null;
        if (assho_flag == true)
        {
            rate_info = weather_info.assho_stock_infos; 
        }
		else 
		{
			rate_info = weather_info.stock_infos; 
		}
        // An index past the end of the table, or a null table, falls back to slot 0. For example,
        // _idx 5 against a 3-entry table reads entry 0.
        int stock_idx = ( rate_info == null || _idx >= rate_info.Length ? 0 : _idx );   // lot_idxの補正
        // A null or empty table skips the roll, so count stays 1. The tutorial weather sets both
        // tables empty, so every tutorial draw counts 1.
        if (rate_info != null && rate_info.Length > 0)
        {
            float rate = rate_info[stock_idx].rate;
            // rate is treated as a percentage against a roll from 0 to 100. With rate 30, rolls
            // below 30 succeed, roughly 30% of them.
            float rand_val = UnityEngine.Random.Range(0f,100f);
            if ( rand_val < rate )
            {
                count = rate_info[stock_idx].count;
                int i;
                // Only count - 1 copies are added. With count 3 the index goes in twice more, so
                // if it was already added once, as LotStock does, it appears three times. The
                // index written is stock_idx, so after the fallback above it is 0.
                for ( i = 0; i < count - 1; ++i)
                {
                    if (game_mode == LdbGame.GameMode.WORLD_TOUR && sub_game_mode == LdbGame.SubGameMode.PENETRATE)
                    {
                        stock_get_list_penetrate.Add(stock_idx);
                    }
                    else
                    {
                        stock_get_list.Add(stock_idx);
                    }
                }
            }
		}
        // The count is recorded even when it stays 1, keeping one count entry per call.
        if (game_mode == LdbGame.GameMode.WORLD_TOUR && sub_game_mode == LdbGame.SubGameMode.PENETRATE)
        {
            stock_count_list_penetrate.Add(count);
        }
        else
        {
            stock_count_list.Add(count);
        }
		return count;
	}

	/// <summary>
	/// Sums all fifteen PlayerParams fields with equal weight. For example, shoot 3 and speed 2
	/// with every other field 0 gives 5. Negative fields reduce the total.
	/// </summary>
	public int CalcTotalBonus(PlayerParams pp)
	{
		int total = 0;
		total += pp.shoot;
		total += pp.dribble;
		total += pp.pass;
		total += pp.tackle;
		total += pp.passcut;
		total += pp.saving;
		total += pp.highball;
		total += pp.pksave;
		total += pp.feed;
		total += pp.response;
		total += pp.stamina;
		total += pp.power;		// 追加
		total += pp.speed;		// 追加
		total += pp.offense;
		total += pp.defence;
		return total;
	}

	/// <summary>
	/// Has an empty body, so calling it has no effect.
	/// </summary>
	public void DebugPrintParams(PlayerParams pp)
	{
	}

	/// <summary>
	/// Reduces a parameter set to a single PLAYER_BONUS_STATUS code, as an int. It tests the fields
	/// in a fixed priority order and takes the first positive one. Example: shoot 0, pass 3 and
	/// stamina 5 gives PASS, and stamina is dropped. Zero and negative values are passed over, and
	/// if no field is positive the result is -1.
	/// </summary>
	int NetworkBonusParam(PlayerParams pp)
	{
		// とりあえず、最初の値を送信、残りは無視する
		int ret = -1;
		if (pp.shoot > 0) { ret = (int)PLAYER_BONUS_STATUS.SHOOT; }
		else if (pp.dribble > 0) { ret = (int)PLAYER_BONUS_STATUS.DRIBBLE; }
		else if (pp.pass > 0) { ret = (int)PLAYER_BONUS_STATUS.PASS; }
		else if (pp.tackle > 0) { ret = (int)PLAYER_BONUS_STATUS.TACKLE; }
		else if (pp.passcut > 0) { ret = (int)PLAYER_BONUS_STATUS.PASS_CUT; }
		else if (pp.saving > 0) { ret = (int)PLAYER_BONUS_STATUS.SAVING; }
		else if (pp.highball > 0) { ret = (int)PLAYER_BONUS_STATUS.HIGHBALL; }
		else if (pp.pksave > 0) { ret = (int)PLAYER_BONUS_STATUS.PK_SAVE; }
		else if (pp.feed > 0) { ret = (int)PLAYER_BONUS_STATUS.FEED; }
		else if (pp.response > 0) { ret = (int)PLAYER_BONUS_STATUS.RESPONSE; }
		else if (pp.stamina > 0) { ret = (int)PLAYER_BONUS_STATUS.STAMINA; }
		else if (pp.power > 0) { ret = (int)PLAYER_BONUS_STATUS.POWER; }
		else if (pp.speed > 0) { ret = (int)PLAYER_BONUS_STATUS.SPEED; }
		else if (pp.offense > 0) { ret = (int)PLAYER_BONUS_STATUS.OFFENSE; }
		else if (pp.defence > 0) { ret = (int)PLAYER_BONUS_STATUS.DEFENCE; }

		return ret;
	}

    /// <summary>
    /// Picks the attribute whose players have the highest combined defence. Each player's current
    /// defence plus bonus defence is added to the sum for that player's master attribute. Players
    /// with a negative player_id are skipped, and a master attribute outside the three cases adds
    /// to no sum. A null array leaves all sums at 0 and returns POWER.
    /// </summary>
    public Attribute GetDefenceAttribute(GamePlayer[] _player_ids)
    {
        Attribute res = Attribute.POWER;

        int power_defence = 0;
        int technique_defence = 0;
        int speed_defence = 0;
        if (_player_ids != null)
        {
            for (int i = 0; i < _player_ids.Length; i++)
            {
                int master_id = _player_ids[i].player_id;
                if (0 <= master_id)
                {
                    PlayerMasterAsset _master = PlayerMasterManager.Instance.Get(master_id);
                    //選手の属性に合わせて属性値を集計
                    switch (_master.attribute)
                    {
                    case (int)Attribute.POWER:
                        power_defence += _player_ids[i].current.defence;
                        power_defence += _player_ids[i].bonus.defence;
                        break;
                    case (int)Attribute.TECHNIQUE:
                        technique_defence += _player_ids[i].current.defence;
                        technique_defence += _player_ids[i].bonus.defence;
                        break;
                    case (int)Attribute.SPEED:
                        speed_defence += _player_ids[i].current.defence;
                        speed_defence += _player_ids[i].bonus.defence;
                        break;
                    }
                }
            }
        }
        // The largest sum names the attribute. For example, power 10, technique 20 and speed 5
        // returns TECHNIQUE, and power 10, technique 5 and speed 20 returns SPEED.
        if (power_defence < speed_defence)
        {
            // When speed beats power, a tie between speed and technique keeps SPEED; for example
            // power 10, speed 20 and technique 20 returns SPEED.
            if (speed_defence < technique_defence)
            {
                res = Attribute.TECHNIQUE;
            }
            else
            {
                res = Attribute.SPEED;
            }
        }
        else
        {
            // Ties with power keep POWER. Power equal to speed lands here, and power equal to
            // technique keeps POWER, so sums of 10, 10 and 10 return POWER.
            if (power_defence < technique_defence)
            {
                res = Attribute.TECHNIQUE;
            }
            else
            {
                res = Attribute.POWER;
            }
        }

        return res;
    }

    /// <summary>
    /// ブーストされた情報を返す
    /// </summary>
    /// <param name="_boost_rewards"></param>
    /// <returns>
    /// 0...クラブ経験値獲得倍率
    /// 1...コイン獲得倍率
    /// 2...戦術スキル経験値獲得倍率
    /// </returns>
    private float[] GetRewardBoost( BoostGameRewards _boost_rewards )
    {

        // The three boost lists are scanned in order. In each list, the first entry whose start
        // and end times both parse and contain the current time, inclusive at both ends, sets that
        // multiplier, and later matches are ignored. The percentage is scaled by 0.01, so 150
        // gives 1.5, and without a match the factor stays 1.0. The current time comes from
        // LdbUser.GetNow, and the strings are parsed with DateTime.TryParse under the current
        // culture.
        float[] result = new float[3]{ 1.0f, 1.0f, 1.0f };

        DateTime start_time_buf;
        DateTime end_time_buf;
        DateTime now_time = LDBManager.Instance.GetTable<LdbUser>().GetNow();

        // クラブ経験値ブースト情報の取得
        foreach (var info in _boost_rewards.club_exp_boost)
        {
            // An entry with a time that does not parse is skipped instead of failing the whole
            // call.
            if (DateTime.TryParse( info.start_time, out start_time_buf) &&
                DateTime.TryParse( info.end_time, out end_time_buf) &&
                start_time_buf <= now_time && now_time <= end_time_buf)
            {
                result[0] = info.reward_boost_per * 0.01f;
                break;
            }
        }

        // コインブースト情報の取得
        foreach (var info in _boost_rewards.getcoin_boost)
        {
            if (DateTime.TryParse( info.start_time, out start_time_buf) &&
                DateTime.TryParse( info.end_time, out end_time_buf) &&
                start_time_buf <= now_time && now_time <= end_time_buf)
            {
                result[1] = info.reward_boost_per * 0.01f;
                break;
            }
        }

        // 戦術スキル獲得ブースト情報の取得
        foreach (var info in _boost_rewards.tacticalskill_exp_boost)
        {
            if (DateTime.TryParse( info.start_time, out start_time_buf) &&
                DateTime.TryParse( info.end_time, out end_time_buf) &&
                start_time_buf <= now_time && now_time <= end_time_buf)
            {
                result[2] = info.reward_boost_per * 0.01f;
                break;
            }
        }

        return result;


    }

    /// <summary>
    /// Calls the "before" step on the table that owns the current mode. For WORLD_TOUR and CUP it
    /// runs only after a win and passes area_id and stage_id; for LEAGUE it runs on every result.
    /// Other modes do nothing.
    /// </summary>
    private void SetEffectFlagBefore()
    {
        {
            if (game_mode == LdbGame.GameMode.WORLD_TOUR)
            {
                LdbMyPage mypage_tbl = LDBManager.Instance.GetTable<LdbMyPage>();
                if (result == GameResult.WIN)
                {
                    mypage_tbl.ClearWorldTour_before(area_id, stage_id);
                }
            }
            else if (game_mode == LdbGame.GameMode.CUP)
            {
                LdbMyPage mypage_tbl = LDBManager.Instance.GetTable<LdbMyPage>();
                if (result == GameResult.WIN)
                {
                    mypage_tbl.ClearCup_before(area_id, stage_id);
                }
            }
            else if (game_mode == LdbGame.GameMode.LEAGUE)
            {
                LdbLeague2 league2_tbl = LDBManager.Instance.GetTable<LdbLeague2>();
                league2_tbl.CompleteGames_before();
            }
        }
    }

    /// <summary>
    /// Counterpart of SetEffectFlagBefore with the "after" step. For WORLD_TOUR and CUP it runs
    /// without the win check that the before step has.
    /// </summary>
    private void SetEffectFlagAfter()
    {
        {
            if (game_mode == LdbGame.GameMode.WORLD_TOUR)
            {
                LdbMyPage mypage_tbl = LDBManager.Instance.GetTable<LdbMyPage>();
                mypage_tbl.ClearWorldTour_after(area_id, stage_id);
            }
            else if (game_mode == LdbGame.GameMode.CUP)
            {
                LdbMyPage mypage_tbl = LDBManager.Instance.GetTable<LdbMyPage>();
                mypage_tbl.ClearCup_after(area_id, stage_id);
            }
            else if (game_mode == LdbGame.GameMode.LEAGUE)
            {
                LdbLeague2 league2_tbl = LDBManager.Instance.GetTable<LdbLeague2>();
                league2_tbl.CompleteGames_after();
            }
        }
    }

	/// <summary>
	/// Replaces both teams, their players and the stock tables with rows from the
	/// debug_player_param text resource. Zero-based rows 3 to 13 hold my players, rows 15 to 25 the
	/// opponent's players, and rows 28 and 29 the two team rows. In a team row, fields 1 to 4 are
	/// master player ids for keyman, ck, fk and pk, and field 5 is the formation name. If the
	/// resource is missing, a warning is shown and nothing changes.
	/// </summary>
	void OverWriteParamater()
	{
		UnityEngine.Object obj = Resources.Load("debug_player_param");

		if (obj == null)
		{
			WarningManager.Instance.PopupWarning("デバッグ用ファイルが読み込めません");
			return;
		}
		TextAsset obj2 = (TextAsset)UnityEngine.Object.Instantiate(obj);

		// Splitting on the single newline character gives zero-based rows, so lines[28] is the
		// file's 29th line.
		string[] lines = obj2.text.Split("\n"[0]);
		int index = 0;
		// Management ids run 1 to 11 for my players and continue 12 to 22 for the opponent,
		// because the counter is not reset between the two player loops.
		int k_mng_id = 1;

		string[] ss = lines[28].Split(","[0]);

		string formation = ss[5];

		op_team_formation = ConvFormationString2Id(formation);

		index = 3;
		for (int i = 0; i < 11; i++)
		{
			my_players[i] = SetDebugPlayer(my_players[i], lines[index++], op_team_formation, i, k_mng_id++);
		}

		// my_team_infoの書き換え
		my_team_info.user_id = 1;
		my_team_info.team_name = "TEST A";
		my_team_info.uniform_id = 1;
		my_team_info.emblem_id = 1;
		my_team_info.score = 0;

		// Computed after the players are replaced, so the attribute reflects the loaded defence
		// values.
		my_team_info.attribute = GetDefenceAttribute(my_players);

		// SearchMngId looks for the row's master ids among the players just built, so these
		// lookups must come after the player loop. An id with no match gives -1. The gp ids are
		// then resolved from those management ids.
		my_team_info.keyman_mng_id = SearchMngId( my_players, int.Parse(ss[1]));
		my_team_info.ck_mng_id = SearchMngId( my_players, int.Parse(ss[2]));
		my_team_info.fk_mng_id = SearchMngId( my_players, int.Parse(ss[3]));
		my_team_info.pk_mng_id = SearchMngId( my_players, int.Parse(ss[4]));
		my_team_info.keyman_gp_id = SearchGpIdByMngId( my_team_info.keyman_mng_id, my_players );
		my_team_info.ck_gp_id = SearchGpIdByMngId( my_team_info.ck_mng_id, my_players );
		my_team_info.fk_gp_id = SearchGpIdByMngId( my_team_info.fk_mng_id, my_players );
		my_team_info.pk_gp_id = SearchGpIdByMngId( my_team_info.pk_mng_id, my_players );
		my_team_info.rental_mng_id = -1;
		my_team_info.rental_id = -1;
		my_team_info.total_of = -1;
		my_team_info.total_df = -1;

		my_team_info.tactical_cmd = new TacticalCommand[0];

		my_team_info.head_coach_cmd = new HeadCoachCommand[0];

		// Five tactical skill slots and one extra slot are created empty, each with skill_id -1
		// and level 1.
		my_team_info.tactical_skills = new TacticalSkillInfo[5];
		for (int i = 0; i < my_team_info.tactical_skills.Length; i++)
		{
			my_team_info.tactical_skills[i].skill_id = -1;
			my_team_info.tactical_skills[i].skill_level = 1;
		}

		my_team_info.ex_tactical_skills = new TacticalSkillInfo[1];
		for (int i = 0; i < my_team_info.ex_tactical_skills.Length; i++)
		{
			my_team_info.ex_tactical_skills[i].skill_id = -1;
			my_team_info.ex_tactical_skills[i].skill_level = 1;
		}

		// op_team_infoの書き換え
		ss = lines[29].Split(","[0]);

		formation = ss[5];

		op_team_formation = ConvFormationString2Id(formation);
		
		index = 15;
		for (int i = 0; i < 11; i++)
		{
			// Same row layout as my players, read from rows 15 to 25.
			op_players[i] = SetDebugPlayer(op_players[i], lines[index++], op_team_formation, i, k_mng_id++);
		}

		// op_team_infoの書き換え
		op_team_info.user_id = 2;
		op_team_info.team_name = "TEST B";
		op_team_info.uniform_id = 2;
		op_team_info.emblem_id = 2;
		op_team_info.score = 0;

		op_team_info.attribute = GetDefenceAttribute(op_players);

		op_team_info.keyman_mng_id = SearchMngId( op_players, int.Parse(ss[1]));
		op_team_info.ck_mng_id = SearchMngId( op_players, int.Parse(ss[2]));
		op_team_info.fk_mng_id = SearchMngId( op_players, int.Parse(ss[3]));
		op_team_info.pk_mng_id = SearchMngId( op_players, int.Parse(ss[4]));
		op_team_info.keyman_gp_id = SearchGpIdByMngId( op_team_info.keyman_mng_id, op_players );
		op_team_info.ck_gp_id = SearchGpIdByMngId( op_team_info.ck_mng_id, op_players );
		op_team_info.fk_gp_id = SearchGpIdByMngId( op_team_info.fk_mng_id, op_players );
		op_team_info.pk_gp_id = SearchGpIdByMngId( op_team_info.pk_mng_id, op_players );
		op_team_info.rental_mng_id = -1;
		op_team_info.rental_id = -1;
		op_team_info.total_of = -1;
		op_team_info.total_df = -1;

		op_team_info.tactical_cmd = new TacticalCommand[0];

		op_team_info.head_coach_cmd = new HeadCoachCommand[0];
					
		op_team_info.tactical_skills = new TacticalSkillInfo[5];
		for (int i = 0; i < op_team_info.tactical_skills.Length; i++)
		{
			op_team_info.tactical_skills[i].skill_id = -1;
			op_team_info.tactical_skills[i].skill_level = 1;
		}

		op_team_info.ex_tactical_skills = new TacticalSkillInfo[1];
		for (int i = 0; i < op_team_info.ex_tactical_skills.Length; i++)
		{
			op_team_info.ex_tactical_skills[i].skill_id = -1;
			op_team_info.ex_tactical_skills[i].skill_level = 1;
		}

		// With a single stock whose three rates are all 100, LotStock always picks slot 0 while
		// these tables are in place. stocks_normal gets the same entry, so GetStock with NORMAL
		// resolves to it as well.
		stocks = new Stock[1];
		stocks[0].type = 1;
		stocks[0].param = 1355;
		stocks[0].name = PlayerMasterManager.Instance.Get(stocks[0].param).name_l;
		stocks[0].num = 1;
		stocks[0].get_flag = 0;
		stocks[0].get_rate = 100;
		stocks[0].get_rate_sp = 100;
        stocks[0].get_rate_assho = 100;
        stocks_normal = new Stock[1];
        stocks_normal[0].type = 1;
        stocks_normal[0].param = 1355;
        stocks_normal[0].name = PlayerMasterManager.Instance.Get(stocks[0].param).name_l;
        stocks_normal[0].num = 1;
        stocks_normal[0].get_flag = 0;
        stocks_normal[0].get_rate = 100;
        stocks_normal[0].get_rate_sp = 100;
        stocks_normal[0].get_rate_assho = 100;
	}

	/// <summary>
	/// Linear search for the first player whose player_id equals master_id. Returns that player's
	/// player_mng_id, or -1 when nothing matches or the array is empty.
	/// </summary>
	long SearchMngId(GamePlayer[] players, int master_id)
	{
		long retVal = -1;

		foreach (GamePlayer gp in players)
		{
			if (gp.player_id == master_id)
			{
				retVal = gp.player_mng_id;
				break;
			}
		}

		return retVal;
	}

	/// <summary>
	/// Fills one player from a comma-separated row. Column 0 is the player id, columns 1 to 15 are
	/// the current parameters, and columns 16 to 18 are skill names resolved through
	/// LdbSkillMaster.GetSkillId. Level, experience and every bonus value are reset, and stamina
	/// starts at 1. A row with fewer than 19 columns throws from the indexing, and a non-numeric
	/// value throws from int.Parse.
	/// </summary>
	GamePlayer SetDebugPlayer(GamePlayer gp, string l_str, int formation_id, int fpos, int k_mng_id)
	{
		int index = 0;
		string[] ss = l_str.Split(","[0]);

		gp.player_mng_id = k_mng_id;						// プレイヤーマネジメントID K
        gp.player_id = int.Parse(ss[index++]);  // プレイヤーID
		gp.level = 1;							// 現在のレベル K
		gp.exp = 0;							// 現在の経験値　K
		gp.required_exp = 0;				// 次のレベルまでに必要な経験値 K

		gp.current.shoot = int.Parse(ss[index++]);
		gp.current.dribble = int.Parse(ss[index++]);
		gp.current.pass = int.Parse(ss[index++]);
		gp.current.tackle = int.Parse(ss[index++]);
		gp.current.passcut = int.Parse(ss[index++]);
		gp.current.saving = int.Parse(ss[index++]);
		gp.current.highball = int.Parse(ss[index++]);
		gp.current.pksave = int.Parse(ss[index++]);
		gp.current.feed = int.Parse(ss[index++]);
		gp.current.response = int.Parse(ss[index++]);
		// The file's parameter columns run speed, power, stamina, which differs from the order
		// CalcTotalBonus adds them, so a row must follow the order read here.
		gp.current.speed = int.Parse(ss[index++]);
		gp.current.power = int.Parse(ss[index++]);
		gp.current.stamina = int.Parse(ss[index++]);
		gp.current.offense = int.Parse(ss[index++]);
		gp.current.defence = int.Parse(ss[index++]);

		gp.bonus.shoot = 0;
		gp.bonus.dribble = 0;
		gp.bonus.pass = 0;
		gp.bonus.tackle = 0;
		gp.bonus.passcut = 0;
		gp.bonus.saving = 0;
		gp.bonus.highball = 0;
		gp.bonus.pksave = 0;
		gp.bonus.feed = 0;
		gp.bonus.response = 0;
		gp.bonus.stamina = 0;
		gp.bonus.power = 0;
		gp.bonus.speed = 0;
		gp.bonus.offense = 0;
		gp.bonus.defence = 0;

		LdbSkillMaster skill_master = LDBManager.Instance.GetTable<LdbSkillMaster>();
		gp.skill_keyman_id = skill_master.GetSkillId(ss[index++]);	// キーマンスキルID K
		gp.skill_keyman_level = 1;					// キーマンスキルレベル K
		gp.skill_id_1 = skill_master.GetSkillId(ss[index++]);     // スキルID1 K
		gp.skill_level_1 = 1;						// スキルレベル1 K
		gp.skill_id_2 = skill_master.GetSkillId(ss[index++]);     // スキルID2 K
		gp.skill_level_2 = 1;						// スキルレベル2 K

		// Condition, keyman effects, offense boosts and head coach skills are reset the same way
		// set_tutorial_player_param resets them.
		gp.condition = MatchPlayerCondition.Condition.Normal;
		gp.conditionByKeyman = 0;
		gp.offense_up = new float[5];
		gp.friend_offense_up = new float[5];
		gp.bench_offense_up = new float[5];
		gp.active_headcoach_skill.Setup();
		gp.active_headcoach_skill_friend.Setup();
		gp.active_headcoach_skill_bench.Setup();

		gp.ResetOfDfCorrection();

		gp.stamina = 1f;

		return gp;
	}

    /// <summary>
    /// Reads emblem ids from the "05" member, whose children are keyed by zero-padded indices. With
    /// a Count of 3 it reads keys "00", "01" and "02" in that order. The D2 format pads to at least
    /// two digits, so index 100 becomes "100".
    /// </summary>
    public void SetOpponentEmblems( JsonData j )
    {
        int count = j["05"].Count;
        op_emblem_ids = new int[count];
        for (int i = 0; i < count; ++i)
        {
            string index = string.Format("{0:D2}", i);
            op_emblem_ids[i] = (int)j["05"][ index ];
        }
    }

    /// <summary>
    /// Prepares a fixed league match for the tutorial. My team takes the user's id, team name,
    /// uniform and emblem, while the opponent, all 22 players, the stocks and the weather are
    /// constants. Rewards and TP cost are zero and both benches are empty. The sub mode is NONE, so
    /// draws use the normal lists.
    /// </summary>
    public void SetupTutorialGame()
    {
        game_mode = LdbGame.GameMode.LEAGUE;

        sub_game_mode = SubGameMode.NONE;
        is_skip_normal_game_on_penetrate = false;

		isNoPerfectWin = false;
        LdbLogin login_tbl = LDBManager.Instance.GetTable<LdbLogin>();
        LdbUser user_tbl = LDBManager.Instance.GetTable<LdbUser>();

        my_team_info.user_id = login_tbl.User_id;
        my_team_info.team_name = user_tbl.Team_name;
        my_team_info.uniform_id = user_tbl.Uniform;
        my_team_info.emblem_id = user_tbl.Emblem;
        my_team_info.score = 0;
        my_team_info.rental_mng_id = -1;
        my_team_info.rental_id = -1;
        my_team_info.attribute = Attribute.POWER;

        // These keyman and kicker ids are player ids, which set_tutorial_player_param also uses as
        // management ids, so 763 finds the player built from id 763.
        string myF = "4-3-3 1v_1";
        my_team_info.keyman_mng_id = 763;
        my_team_info.ck_mng_id = 799;
        my_team_info.fk_mng_id = 750;
        my_team_info.pk_mng_id = 763;
        my_team_info.total_of = -1;
        my_team_info.total_df = -1;
        my_team_info.tactical_cmd = new LdbGame.TacticalCommand[0];
        my_team_info.head_coach_cmd = new LdbGame.HeadCoachCommand[0];
        my_team_info.tactical_skills = new LdbGame.TacticalSkillInfo[5];
        for (int i = 0; i < my_team_info.tactical_skills.Length; i++)
        {
            my_team_info.tactical_skills[i].skill_id = -1;
            my_team_info.tactical_skills[i].skill_level = 1;
        }
        my_team_info.ex_tactical_skills = new LdbGame.TacticalSkillInfo[1];
        for (int i = 0; i < my_team_info.ex_tactical_skills.Length; i++)
        {
            my_team_info.ex_tactical_skills[i].skill_id = -1;
            my_team_info.ex_tactical_skills[i].skill_level = 1;
        }

        op_team_info.user_id = 1;
        op_team_info.team_name = "ワールドフレンズ";
        op_team_info.uniform_id = 30;
        op_team_info.emblem_id = 10;
        op_team_info.score = 0;
        op_team_info.rental_mng_id = -1;
        op_team_info.rental_id = -1;
        op_team_info.attribute = Attribute.POWER;

        string opF = "4-4-2 dv_1";
        op_team_info.keyman_mng_id = 552;
        op_team_info.ck_mng_id = 552;
        op_team_info.fk_mng_id = 468;
        op_team_info.pk_mng_id = 468;
        op_team_info.total_of = -1;
        op_team_info.total_df = -1;
        op_team_info.tactical_cmd = new LdbGame.TacticalCommand[0];
        op_team_info.head_coach_cmd = new LdbGame.HeadCoachCommand[0];
        op_team_info.tactical_skills = new LdbGame.TacticalSkillInfo[5];
        for (int i = 0; i < op_team_info.tactical_skills.Length; i++)
        {
            op_team_info.tactical_skills[i].skill_id = -1;
            op_team_info.tactical_skills[i].skill_level = 1;
        }
        op_team_info.ex_tactical_skills = new LdbGame.TacticalSkillInfo[1];
        for (int i = 0; i < op_team_info.ex_tactical_skills.Length; i++)
        {
            op_team_info.ex_tactical_skills[i].skill_id = -1;
            op_team_info.ex_tactical_skills[i].skill_level = 1;
        }

        // Entry i is placed at formation position i of its team, so the order of these ids sets
        // where each player stands.
        int[] my_players_playerdid = {  791,
                                        10704,
                                        871,
                                        716,
                                        737,
                                        799,
                                        724,
                                        761,
                                        750,
                                        763,
                                        885 };
        int[] op_players_playerdid = {  298,
                                        481,
                                        248,
                                        415,
                                        416,
                                        333,
                                        399,
                                        234,
                                        552,
                                        388,
                                        468 };
        my_players = new GamePlayer[11];
        op_players = new GamePlayer[11];
        for (int i = 0; i < 11; i++)
        {
            // My players are built at level 10 and the opponents at level 1.
            my_players[i] = set_tutorial_player_param( my_players_playerdid[i], 10, i, myF );
            op_players[i] = set_tutorial_player_param( op_players_playerdid[i], 1, i, opF );
        }

        win_money = 0;
        win_exp = 0;
        win_money_normal = win_money;
        win_exp_normal = win_exp;
        win_money_result = win_money;
        win_exp_result = win_exp;

        use_tp = 0;

        // These lookups search the player arrays, so they must run after the arrays are filled
        // above.
        my_team_info.keyman_gp_id = SearchGpIdByMngId( my_team_info.keyman_mng_id, my_players );
        my_team_info.ck_gp_id = SearchGpIdByMngId( my_team_info.ck_mng_id, my_players );
        my_team_info.fk_gp_id = SearchGpIdByMngId( my_team_info.fk_mng_id, my_players );
        my_team_info.pk_gp_id = SearchGpIdByMngId( my_team_info.pk_mng_id, my_players );
        op_team_info.keyman_gp_id = SearchGpIdByMngId( op_team_info.keyman_mng_id, op_players );
        op_team_info.ck_gp_id = SearchGpIdByMngId( op_team_info.ck_mng_id, op_players );
        op_team_info.fk_gp_id = SearchGpIdByMngId( op_team_info.fk_mng_id, op_players );
        op_team_info.pk_gp_id = SearchGpIdByMngId( op_team_info.pk_mng_id, op_players );

        my_bench_players = new LdbGame.GamePlayer[0];
        op_bench_players = new LdbGame.GamePlayer[0];
        my_team_info.bench_keyman_gp_id = -1;
        my_team_info.bench_keyman_mng_id = -1;
        op_team_info.bench_keyman_gp_id = -1;
        op_team_info.bench_keyman_mng_id = -1;

        op_plan = new LdbPlan();
        my_plan = new LdbPlan();
        SetOpponentPlanDummy();
        SetMyPlanDummy();


        // Each of the four stocks gets 100 / 4 = 25 in all three rate columns, so LotStock picks
        // each with equal chance. The same entries go into stocks and stocks_normal.
        int[] stockList = { 7898, 690, 748, 821 };
        stocks = new Stock[stockList.Length];
        stocks_normal = new Stock[stockList.Length];

        for (int i = 0;i < stocks.Length;i++)
        {
            stocks[i].type = 1;
            stocks[i].param = stockList[i];
            stocks[i].name = PlayerMasterManager.Instance.Get(stocks[i].param).name_l;
            stocks[i].num = 1;
            stocks[i].get_flag = 0;
            stocks[i].get_rate = 100f / (float)stockList.Length;
            stocks[i].get_rate_sp = 100f / (float)stockList.Length;
            stocks[i].get_rate_assho = 100f / (float)stockList.Length;
            stocks_normal[i].type = 1;
            stocks_normal[i].param = stockList[i];
            stocks_normal[i].name = PlayerMasterManager.Instance.Get(stocks[i].param).name_l;
            stocks_normal[i].num = 1;
            stocks_normal[i].get_flag = 0;
            stocks_normal[i].get_rate = 100f / (float)stockList.Length;
            stocks_normal[i].get_rate_sp = 100f / (float)stockList.Length;
            stocks_normal[i].get_rate_assho = 100f / (float)stockList.Length;
        }

        op_emblem_ids = new int[0];

        game_counter = 1;
        // With special_match_flag false, LotStock uses get_rate unless assho_flag is passed.
        special_match_flag = false;
        // A neutral weather: every trigger and effect multiplier is 1.0, and the empty stock rate
        // tables keep GetStockCount at 1.
        LdbWeather.WeatherInfo info = new LdbWeather.WeatherInfo();
        info.type_id = 1;
        info.type_name = "快晴";
        info.group_id = 1;
        info.group_name = "晴れ";
        info.description = "選手能力変動なし";
        info.skill_triggere.control = 1.0f;
        info.skill_triggere.dribble = 1.0f;
        info.skill_triggere.heading = 1.0f;
        info.skill_triggere.passcut = 1.0f;
        info.skill_triggere.pass = 1.0f;
        info.skill_triggere.saving = 1.0f;
        info.skill_triggere.shoot = 1.0f;
        info.skill_triggere.tuckle = 1.0f;
        info.skill_triggere.trap = 1.0f;
        info.stamina_id = 1.0f;
        info.condition_id = 0;
        info.stock_infos = new LdbWeather.StockRateInfo[0];
        info.assho_stock_infos = new LdbWeather.StockRateInfo[0];
        info.effect = new LdbWeather.EffectParamsInfo[6];
        // The six effects cover two teams by three attributes. Indices 0 to 2 get team 1 and 3 to
        // 5 get team 2, while attribute_id cycles 1, 2, 3; so i = 4 gives team 2, attribute 2.
        for ( int i =0; i < 6; ++i )
        {
            info.effect[i].team_id = 1;
            if (i >= 3)
            {
                info.effect[i].team_id = 2;
            }
            if ( i % 3 == 0 )
            {
                info.effect[i].attribute_id = 1;
            }
            else if ( i % 3 == 1 )
            {
                info.effect[i].attribute_id = 2;
            }
            else if (i % 3 == 2)
            {
                info.effect[i].attribute_id = 3;
            }
            info.effect[i].param_effect.shoot = 1.0f;
            info.effect[i].param_effect.dribble = 1.0f;
            info.effect[i].param_effect.pass = 1.0f;
            info.effect[i].param_effect.tackle = 1.0f;
            info.effect[i].param_effect.passcut = 1.0f;
            info.effect[i].param_effect.saving = 1.0f;
            info.effect[i].param_effect.highball = 1.0f;
            info.effect[i].param_effect.pksave = 1.0f;
            info.effect[i].param_effect.feed = 1.0f;
            info.effect[i].param_effect.response = 1.0f;
            info.effect[i].param_effect.stamina = 1.0f;
            info.effect[i].param_effect.power = 1.0f;
            info.effect[i].param_effect.speed = 1.0f;
            info.effect[i].param_effect.offense = 1.0f;
            info.effect[i].param_effect.defence = 1.0f;
        }
        SetGameWeatherInfo( info );

		// Runs last, so the debug data replaces the teams and stocks set above.
		if (SequenceManager.Instance.debug_game_param)
		{
			OverWriteParamater();
		}
    }
    /// <summary>
    /// Builds a player directly from master data. The management id and the player id are the same
    /// value. The three master skills get level 1, slots 3 and 4 are empty (-1), and the current
    /// parameters come from set_player_param_from_level for the given level. The player starts in
    /// Normal condition with stamina 1.
    /// </summary>
    GamePlayer set_tutorial_player_param(int player_id, int level, int fpos, string formation)
    {
        GamePlayer gp = new GamePlayer();

        PlayerMasterAsset player = PlayerMasterManager.Instance.Get( player_id );
        gp.player_mng_id = player_id;
        gp.player_id = player_id;
        gp.level = level;
        gp.exp = 0;
        gp.required_exp = 0;
        gp.skill_keyman_id = player.keyman_skill_id;
        gp.skill_keyman_level = 1;
        gp.skill_id_1 = player.skill_1_id;
        gp.skill_level_1 = 1;
        gp.skill_id_2 = player.skill_2_id;
        gp.skill_level_2 = 1;
        gp.skill_id_3 = -1;
        gp.skill_level_3 = 1;
        gp.skill_id_4 = -1;
        gp.skill_level_4 = 1;
        gp.current = set_player_param_from_level( player_id, level );

        Vector2 play_pos;
        int formation_id = ConvFormationString2Id( formation );
        // Formation data is read at enum value 3 + fpos, so position 0 reads value 3 and position
        // 10 reads value 13.
        UI_formation_datas.s_position_data d_temp = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(formation_id, (UI_formation_datas.FORMATION_DATA_INDEX)Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + fpos));
        play_pos.x = d_temp.position_x;
        play_pos.y = d_temp.position_y;
        gp.field_pos = play_pos;

        gp.condition = MatchPlayerCondition.Condition.Normal;
        gp.conditionByKeyman = 0;
        gp.offense_up = new float[5] {0f, 0f, 0f, 0f, 0f};
        gp.friend_offense_up = new float[5] { 0f, 0f, 0f, 0f, 0f };
        gp.bench_offense_up = new float[5] { 0f, 0f, 0f, 0f, 0f };
        gp.active_headcoach_skill.Setup();
        gp.active_headcoach_skill_friend.Setup();
        gp.active_headcoach_skill_bench.Setup();

        gp.ResetOfDfCorrection();

        gp.stamina = 1f;

        return gp;
    }

    /// <summary>
    /// Has an empty body, so calling it has no effect.
    /// </summary>
    void DebugDisplayParams(PlayerParams pp)
    {
    }
}
