/*
 * Static lookups that turn a player id and a PLAYER_DATA_INDEX, or a request for a whole parameter
 * set, into values read from the tables returned by LDBManager.Instance.GetTable and from
 * PlayerMasterManager master assets. Each kind of player has its own source: owned players are
 * searched across three collections in a fixed order, rental players fall back to the friend event
 * table, friend, bench, head coach and league keyman players come from their own tables, and
 * anything unresolved falls through to the master asset. The index-based getters return a boxed
 * value or null, while the struct-style getters return a freshly constructed default when no
 * player matches. Study bonuses are scaled by a per-player rate from LdbGame.addStudiedRate, and
 * every call reads the tables again.
 */
using UnityEngine;

public partial class UI_get_comm_datas : MonoBehaviour {
	/////////////////////////////////////////////////////////////////////////////
	// レンタル選手データを得る
	/////////////////////////////////////////////////////////////////////////////
	public static object get_friend_event_rental_player_data(long player_id, PLAYER_DATA_INDEX index, bool _is_master_id){
		// Resolves one data item for a friend event rental player: values held on the rental entry
		// are answered directly, and every other index is answered from the master asset of that
		// player, so the result is a boxed value of whichever type the chosen field has, or null.
		object target = null;
		int master_index = -1;

		// When the flag is set, the id is treated as a master id and the rental table is never
		// read, so even current-parameter indices are answered from master data.
		if (_is_master_id)
		{
			master_index = (int)player_id;
		}
		else
		{
			LdbFriendEvent tbl = LDBManager.Instance.GetTable<LdbFriendEvent>();

			// The entry is matched on mng_id, and the loop stops at the first match, so a later
			// duplicate mng_id is never reached; with no match master_index stays -1 and the
			// method returns null.
			if (tbl.match_info != null && tbl.match_info.rental_players != null) {
				for(int i = 0; i < tbl.match_info.rental_players.Count; i++){
					if(player_id == tbl.match_info.rental_players[i].mng_id){
						// GET_ORDER returns the position of the entry in rental_players rather
						// than any field of it, for example 2 for the third rental player.
						if (index == PLAYER_DATA_INDEX.GET_ORDER){ return i; }
				 
						// Only the indices listed here are served from the rental entry; any other
						// index, such as a name, leaves the switch and continues to the master
						// lookup below with this entry's mst_id.
						switch (index)
						{
							case PLAYER_DATA_INDEX.OFFENCE:			    return tbl.match_info.rental_players[i].current_params.offense;
							case PLAYER_DATA_INDEX.OFFENCE_BONUS:		return tbl.match_info.rental_players[i].bonus_params.offense;
							case PLAYER_DATA_INDEX.OFFENCE_TOTAL:	    return tbl.match_info.rental_players[i].current_params.offense + tbl.match_info.rental_players[i].bonus_params.offense;
							case PLAYER_DATA_INDEX.DEFENCE:    	        return tbl.match_info.rental_players[i].current_params.defence;
							case PLAYER_DATA_INDEX.DEFENCE_BONUS:	    return tbl.match_info.rental_players[i].bonus_params.defence;
							case PLAYER_DATA_INDEX.DEFENCE_TOTAL:	    return tbl.match_info.rental_players[i].current_params.defence + tbl.match_info.rental_players[i].bonus_params.defence;
							case PLAYER_DATA_INDEX.SHOOT:     		    return tbl.match_info.rental_players[i].current_params.shoot;
							case PLAYER_DATA_INDEX.SHOOT_BONUS:	        return tbl.match_info.rental_players[i].bonus_params.shoot;
							case PLAYER_DATA_INDEX.DRIBBLE: 		    return tbl.match_info.rental_players[i].current_params.dribble;
							case PLAYER_DATA_INDEX.DRIBBLE_BONUS:		return tbl.match_info.rental_players[i].bonus_params.dribble;
							case PLAYER_DATA_INDEX.PASS:     		    return tbl.match_info.rental_players[i].current_params.pass;
							case PLAYER_DATA_INDEX.PASS_BONUS:	        return tbl.match_info.rental_players[i].bonus_params.pass;
							case PLAYER_DATA_INDEX.PASSCUT:	   		    return tbl.match_info.rental_players[i].current_params.passcut;
							case PLAYER_DATA_INDEX.PASSCUT_BONUS:   	return tbl.match_info.rental_players[i].bonus_params.passcut;
							case PLAYER_DATA_INDEX.SAVING:     	        return tbl.match_info.rental_players[i].current_params.saving;
							case PLAYER_DATA_INDEX.SAVING_BONUS:     	return tbl.match_info.rental_players[i].bonus_params.saving;
							case PLAYER_DATA_INDEX.PK_SAVE:      	    return tbl.match_info.rental_players[i].current_params.pksave;
							case PLAYER_DATA_INDEX.PK_SAVE_BONUS:    	return tbl.match_info.rental_players[i].bonus_params.pksave;
							case PLAYER_DATA_INDEX.FEED:     	        return tbl.match_info.rental_players[i].current_params.feed;
							case PLAYER_DATA_INDEX.FEED_BONUS:       	return tbl.match_info.rental_players[i].bonus_params.feed;
							case PLAYER_DATA_INDEX.HIGH_BALL: 	        return tbl.match_info.rental_players[i].current_params.highball;
							case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:  	return tbl.match_info.rental_players[i].bonus_params.highball;
							case PLAYER_DATA_INDEX.RESPONSE: 	        return tbl.match_info.rental_players[i].current_params.response;
							case PLAYER_DATA_INDEX.RESPONSE_BONUS:   	return tbl.match_info.rental_players[i].bonus_params.response;
							case PLAYER_DATA_INDEX.TACKLE: 	   		    return tbl.match_info.rental_players[i].current_params.tackle;
							case PLAYER_DATA_INDEX.TACKLE_BONUS:    	return tbl.match_info.rental_players[i].bonus_params.tackle;
							case PLAYER_DATA_INDEX.POWER: 	   		    return tbl.match_info.rental_players[i].current_params.power;
							case PLAYER_DATA_INDEX.POWER_BONUS:     	return tbl.match_info.rental_players[i].bonus_params.power;
							case PLAYER_DATA_INDEX.SPEED: 	        	return tbl.match_info.rental_players[i].current_params.speed;
							case PLAYER_DATA_INDEX.SPEED_BONUS:    	    return tbl.match_info.rental_players[i].bonus_params.speed;
							case PLAYER_DATA_INDEX.STAMINA: 	        return tbl.match_info.rental_players[i].current_params.stamina;
							case PLAYER_DATA_INDEX.STAMINA_BONUS:      	return tbl.match_info.rental_players[i].bonus_params.stamina;
							case PLAYER_DATA_INDEX.LEVEL: 	        	return tbl.match_info.rental_players[i].level;
							// Rental players always report not locked and, further down, a limit
							// break count of 0, whatever the master data holds.
							case PLAYER_DATA_INDEX.FAVORITE_LOCKED:		return false;
							// Skill ids of 0 or below are reported as -1, so callers test for -1
							// to see an empty slot; a skill_1 of 0 gives -1, a skill_1 of 305
							// gives 305.
							case PLAYER_DATA_INDEX.SKILL_KEYMAN:        return 0 < tbl.match_info.rental_players[i].keyman_skill_id ? tbl.match_info.rental_players[i].keyman_skill_id : -1;
							case PLAYER_DATA_INDEX.SKILL_01:        	return 0 < tbl.match_info.rental_players[i].skill_1 ? tbl.match_info.rental_players[i].skill_1 : -1;
							case PLAYER_DATA_INDEX.SKILL_02:        	return 0 < tbl.match_info.rental_players[i].skill_2 ? tbl.match_info.rental_players[i].skill_2 : -1;
							case PLAYER_DATA_INDEX.SKILL_03:        	return 0 < tbl.match_info.rental_players[i].skill_3 ? tbl.match_info.rental_players[i].skill_3 : -1;
							case PLAYER_DATA_INDEX.SKILL_04:        	return 0 < tbl.match_info.rental_players[i].skill_4 ? tbl.match_info.rental_players[i].skill_4 : -1;
							// The keyman skill level is fixed at 1 for rental players instead of
							// being read from the entry.
							case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:     return 1;
							case PLAYER_DATA_INDEX.SKILL_01_LV:        	return tbl.match_info.rental_players[i].skill_level_1;
							case PLAYER_DATA_INDEX.SKILL_02_LV:        	return tbl.match_info.rental_players[i].skill_level_2;
							case PLAYER_DATA_INDEX.SKILL_03_LV:        	return tbl.match_info.rental_players[i].skill_level_3;
							case PLAYER_DATA_INDEX.SKILL_04_LV:        	return tbl.match_info.rental_players[i].skill_level_4;
							// The parameter total is delegated with the same id and flag, so it is
							// computed by that method and not from this entry.
							case PLAYER_DATA_INDEX.PARAM_TOTAL:		    return get_friend_event_rental_param_total(player_id, _is_master_id);
							case PLAYER_DATA_INDEX.PARAM_BONUS:			 
								// Sums all fifteen bonus fields of the entry; for example bonus
								// offense 5, defence 3 and all others 0 gives 8.
								LdbGame.PlayerParams param = tbl.match_info.rental_players[i].bonus_params;
								return param.offense + param.defence + 
									param.shoot + param.dribble + param.pass + param.passcut + param.saving + param.pksave + param.feed + param.highball + param.response + 
									param.tackle + param.power + param.speed + param.stamina;
							case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:	return 0;
						}

						// Reached only for indices the switch does not handle; the found entry's
						// master id is carried into the master lookup.
						master_index = tbl.match_info.rental_players[i].mst_id;
						break;
					}
				}
			}
		}

		// A negative index means no master id was given or found, and null is returned instead of
		// querying the master manager.
		if (0 > master_index) { return null; }
		target = get_player_data_from_master(master_index, index);

		return target;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// 汎用、選手マスターより選手データを得る
	/////////////////////////////////////////////////////////////////////////////
	public static object get_player_data_from_master(int player_mst_id, PLAYER_DATA_INDEX index){
		// Reads one data item from the master asset of a player; null is returned for a negative
		// id, for a missing asset and for any index without a case below.
		object target = null;

		int master_index = player_mst_id;
		if (0 > master_index) { return null; }

		// MASTER_ID is answered before the asset lookup, so it returns the id even when no asset
		// exists for it.
		if (index == PLAYER_DATA_INDEX.MASTER_ID) { return master_index; }
		
		// The asset is fetched once, and every case below reads from it.
		PlayerMasterAsset	profile = PlayerMasterManager.Instance.Get(master_index);
		
		if(null != profile){
			switch (index)
			{
				case PLAYER_DATA_INDEX.NAME:     	target = profile.name_s; break;
				case PLAYER_DATA_INDEX.NAME_L:   	target = profile.name_l; break;
				case PLAYER_DATA_INDEX.TEAM_NAME:	target = profile.former_position_team_name; break;
				case PLAYER_DATA_INDEX.TYPE:	    target = profile.attribute; break;
				case PLAYER_DATA_INDEX.COST:	    target = profile.formation_cost; break;
				
				case PLAYER_DATA_INDEX.TITLE:	    target = profile.title; break;
				case PLAYER_DATA_INDEX.POSITION:	target = profile.position; break;
				                                    
				case PLAYER_DATA_INDEX.STAMINA_MAX:	target = profile.p2_stamina; break;
				case PLAYER_DATA_INDEX.LEVEL_MAX:	target = profile.level_max; break;
				// Rarity is not a field of the asset; it comes from UI_PDP_Utils for the same
				// master index.
				case PLAYER_DATA_INDEX.RARITY:	    target = UI_PDP_Utils.GetPlayerRarity(master_index); break;

				// As with rental players, non-positive skill ids become -1 so an empty slot reads
				// the same from either source.
				case PLAYER_DATA_INDEX.SKILL_KEYMAN:target = 0 >= profile.keyman_skill_id ? -1 : profile.keyman_skill_id; break;
				case PLAYER_DATA_INDEX.SKILL_01:	target = 0 >= profile.skill_1_id ? -1 : profile.skill_1_id; break;
				case PLAYER_DATA_INDEX.SKILL_02:	target = 0 >= profile.skill_2_id ? -1 : profile.skill_2_id; break;
				// The SKILL_04 index is served by the asset's skill_ex fields, here and in
				// SKILL_04_LV.
				case PLAYER_DATA_INDEX.SKILL_04:	target = 0 >= profile.skill_ex_id ? -1 : profile.skill_ex_id; break;
			 
				case PLAYER_DATA_INDEX.NATIONALITY:	target = profile.nationality; break;
				case PLAYER_DATA_INDEX.SKIN_COLOR:	target = profile.skincolor_id; break;
				case PLAYER_DATA_INDEX.HAIR_ID:	    target = profile.hair_id; break;
				case PLAYER_DATA_INDEX.HAIR_COLOR:	target = profile.hair_color_id; break;

				case PLAYER_DATA_INDEX.OFFENCE:	    	target = profile.p1_offense; break;
				case PLAYER_DATA_INDEX.OFFENCE_BONUS:	target = profile.offense_bonus; break;
				case PLAYER_DATA_INDEX.OFFENCE_TOTAL:	target = profile.p1_offense + profile.offense_bonus; break;
				case PLAYER_DATA_INDEX.DEFENCE:			target = profile.p1_defence; break;
				// The defence bonus is read from the field named defence, and the total adds it to
				// p1_defence, for example 40 + 6 = 46.
				case PLAYER_DATA_INDEX.DEFENCE_BONUS:	target = profile.defence; break;
				case PLAYER_DATA_INDEX.DEFENCE_TOTAL:	target = profile.p1_defence + profile.defence; break;
				case PLAYER_DATA_INDEX.SHOOT:     		target = profile.p1_shoot; 	break;
				case PLAYER_DATA_INDEX.SHOOT_BONUS:		target = profile.shoot_bonus; 	break;
				case PLAYER_DATA_INDEX.DRIBBLE: 		target = profile.p1_dribble;	break;
				case PLAYER_DATA_INDEX.DRIBBLE_BONUS:	target = profile.dribble_bonus;	break;
				case PLAYER_DATA_INDEX.PASS:     		target = profile.p1_pass; 	break;
				case PLAYER_DATA_INDEX.PASS_BONUS:		target = profile.pass_bonus; 	break;
				case PLAYER_DATA_INDEX.PASSCUT:	   		target = profile.p1_passcut;	break;
				case PLAYER_DATA_INDEX.PASSCUT_BONUS:	target = profile.passcut_bonus;	break;
				case PLAYER_DATA_INDEX.SAVING:     		target = profile.p1_saving; 	break;
				case PLAYER_DATA_INDEX.SAVING_BONUS:	target = profile.saving_bonus; 	break;
				case PLAYER_DATA_INDEX.PK_SAVE:      	target = profile.p1_pksave;		break;
				case PLAYER_DATA_INDEX.PK_SAVE_BONUS:	target = profile.pksave_bonus;		break;
				case PLAYER_DATA_INDEX.FEED:     		target = profile.p1_feed; 	break;
				case PLAYER_DATA_INDEX.FEED_BONUS:  	target = profile.feed_bonus; 	break;
				case PLAYER_DATA_INDEX.HIGH_BALL: 		target = profile.p1_highball;	break;
				case PLAYER_DATA_INDEX.HIGH_BALL_BONUS: target = profile.highball_bonus;		break;
				case PLAYER_DATA_INDEX.RESPONSE: 		target = profile.p1_response;	break;
				case PLAYER_DATA_INDEX.RESPONSE_BONUS:  target = profile.response_bonus;	break;
				case PLAYER_DATA_INDEX.TACKLE: 			target = profile.p1_tackle;		break;
				case PLAYER_DATA_INDEX.TACKLE_BONUS:  	target = profile.tackle_bonus;		break;
				case PLAYER_DATA_INDEX.POWER: 			target = profile.p1_power;		break;
				case PLAYER_DATA_INDEX.POWER_BONUS:     target = profile.power_bonus;		break;
				case PLAYER_DATA_INDEX.SPEED: 			target = profile.p1_speed;		break;
				case PLAYER_DATA_INDEX.SPEED_BONUS:    	target = profile.speed_bonus;		break;
				case PLAYER_DATA_INDEX.STAMINA: 		target = profile.p1_stamina;	break;
				case PLAYER_DATA_INDEX.STAMINA_BONUS:   target = profile.stamina_bonus;	break;
				case PLAYER_DATA_INDEX.LEVEL: 			target = profile.level; 	break;

				case PLAYER_DATA_INDEX.SKILL_01_LV:		target = profile.skill_1_level;	break;
				case PLAYER_DATA_INDEX.SKILL_02_LV:		target = profile.skill_2_level;	break;
				case PLAYER_DATA_INDEX.SKILL_04_LV:		target = profile.skill_ex_level; 	break;

				// PARAM_TOTAL comes straight from the asset's p1_total, while the bonus-type
				// indices that follow are fixed at 0 for master data.
				case PLAYER_DATA_INDEX.PARAM_TOTAL:		target = profile.p1_total; break;
				case PLAYER_DATA_INDEX.PARAM_BONUS:		target = 0; break;
				case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:		target = 0; break;

				case PLAYER_DATA_INDEX.COACH_SKILL:		target = 0 >= profile.skill_coach ? -1 : profile.skill_coach; break;

				case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:	 	target = 0 >= profile.team_color_1_id ? -1 : profile.team_color_1_id; break;
				case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:  target = profile.team_color_1_level; break;
				case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:	 	target = 0 >= profile.team_color_2_id ? -1 : profile.team_color_2_id; break;
				case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:  target = profile.team_color_2_level; break;
				case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:	 	target = 0 >= profile.team_color_3_id ? -1 : profile.team_color_3_id; break;
				case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:  target = profile.team_color_3_level; break;

				// COST_UP and COST_UP_TOTAL share the cost_up value, and COST_UP_BONUS is always
				// 0, so the total equals the base here.
				case PLAYER_DATA_INDEX.COST_UP:			
				case PLAYER_DATA_INDEX.COST_UP_TOTAL:	target = profile.cost_up; break;
				case PLAYER_DATA_INDEX.COST_UP_BONUS:	target = 0; break;
			}
		}
		// target stays null for any index not listed, so callers must be ready for a null result
		// even when the asset exists.
		return target;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// 選手の総合値を得る
	/////////////////////////////////////////////////////////////////////////////
	public static int get_player_ofTotal(LdbMyPlayer.MyPlayer player){
		// Offence total of an owned player: current offense plus bonus offense plus the study
		// bonus, which is each studied entry's offense bonus multiplied by the player's study
		// rate.
		int offence = 0;
		int study_ofBonus = 0;

		// A null or empty studied_param array skips the rate lookup and leaves the study bonus at
		// 0.
		if(player.studied_param != null && player.studied_param.Length > 0){
			// The rate is fetched once per call and cast to int, and that single value multiplies
			// every entry.
			int study_rate = (int)LdbGame.addStudiedRate(player.player_id);
			for(int i = 0; i < player.studied_param.Length; i++){
				study_ofBonus += player.studied_param[i].bonus.offense_bonus * study_rate;
			}
		}

		// For example current 50, bonus 10, two studied entries with offense bonus 3 and 2 and a
		// rate of 2 give 50 + 10 + (6 + 4) = 70.
		offence = player.current.offense + player.bonus.offense + study_ofBonus;
		return offence;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// 選手の総合値を得る
	/////////////////////////////////////////////////////////////////////////////
	public static int get_player_dfTotal(LdbMyPlayer.MyPlayer player){
		// Defence counterpart of get_player_ofTotal, built the same way from current, bonus and
		// rate-scaled study defence bonuses.
		int defence = 0;
		int study_dfBonus = 0;
		
		if(player.studied_param != null && player.studied_param.Length > 0){
			int study_rate = (int)LdbGame.addStudiedRate(player.player_id);
			for(int i = 0; i < player.studied_param.Length; i++){
				study_dfBonus += player.studied_param[i].bonus.defence_bonus * study_rate;
			}
		}
		
		// For example current 45, bonus 5 and one studied entry with defence bonus 4 at rate 3
		// give 45 + 5 + 12 = 62.
		defence = player.current.defence + player.bonus.defence + study_dfBonus;
		return defence;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// 選手の留学パラメーター合計値を得る
	/////////////////////////////////////////////////////////////////////////////
	public static int get_player_studyParamTotal(LdbMyPlayer.MyPlayer player){
		// Returns only the study part: all fifteen bonus fields of every studied entry, each
		// multiplied by the study rate, without the player's current or bonus values.
		int study_paramBonus = 0;
		
		// No studied entries means a result of 0 and no call to addStudiedRate.
		if(player.studied_param != null && player.studied_param.Length > 0){
			int study_rate = (int)LdbGame.addStudiedRate(player.player_id);
			for(int i = 0; i < player.studied_param.Length; i++){
				study_paramBonus += player.studied_param[i].bonus.shoot_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.dribble_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.pass_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.tackle_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.passcut_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.saving_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.highball_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.pk_save_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.feed_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.response_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.stamina_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.power_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.speed_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.offense_bonus * study_rate;
				study_paramBonus += player.studied_param[i].bonus.defence_bonus * study_rate;
			}
		}
		// For example one entry whose bonuses add up to 7 at rate 2 gives 14, and two such entries
		// give 28.
		return study_paramBonus;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// プレイヤーデータを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbMyPlayer.MyPlayer get_my_player(long player_id){
		// Looks up an owned player by management id in three collections in turn; if the table
		// itself is missing, a new default MyPlayer is returned.
		LdbMyPlayer.MyPlayer target = new LdbMyPlayer.MyPlayer();
		LdbMyPlayer my_players = LDBManager.Instance.GetTable<LdbMyPlayer>();
		
		if(my_players != null){
			target = my_players.GetPlayerByMngId(player_id);

			// A player_mng_id of 0 or below is taken as not found, which moves the search on to
			// the lounge players and then to the staffroom players.
			if(target.player_mng_id <= 0){
				target = my_players.GetLoungePlayerByMngId(player_id);
			}

			if (target.player_mng_id <= 0){
				target = my_players.GetStaffroomPlayerByMngId(player_id);
			}


		}
		// The result is whatever the last lookup returned, so a player found in none of the three
		// collections is whatever GetStaffroomPlayerByMngId returns for a miss.
		return target;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// 所持選手のパラメーターを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbGame.PlayerParams get_my_player_param(long player_id, bool _get_current){
		// Returns the current or bonus parameter set of an owned player, chosen by _get_current;
		// with no table or no match the freshly constructed params are returned.
		LdbGame.PlayerParams current_player_param = new LdbGame.PlayerParams();
		LdbMyPlayer tbl = LDBManager.Instance.GetTable<LdbMyPlayer>();
		
		if(tbl != null){
			// is_hit makes the first match win: Players are searched first, then LoungePlayers,
			// then StaffroomPlayers, and later collections are skipped once a match is found.
			bool is_hit = false;

			// 試合メンバー
			LdbMyPlayer.MyPlayer[] game_player = tbl.Players;
			if(game_player != null){
				for(int i = 0; i < game_player.Length; i++){
					if(player_id == game_player[i].player_mng_id){
						// true selects the current set and false selects the bonus set; the same
						// rule holds in every collection below.
						if(_get_current){
							current_player_param = game_player[i].current;
						}
						else{
							current_player_param = game_player[i].bonus;
						}
						is_hit = true;
						break;
					}
				}
			}

			// 試合メンバー（ラウンジ）
			game_player = tbl.LoungePlayers;
			// Each later collection is read only when the earlier ones did not match and when the
			// collection itself is not null.
			if(!is_hit && game_player != null){
				for(int i = 0; i < game_player.Length; i++){
					if(player_id == game_player[i].player_mng_id){
						if(_get_current){
							current_player_param = game_player[i].current;
						}
						else{
							current_player_param = game_player[i].bonus;
						}
						is_hit = true;
						break;
					}
				}
			}

			// 試合メンバー（スタッフルーム）
			game_player = tbl.StaffroomPlayers;
			if(!is_hit && game_player != null){
				for(int i = 0; i < game_player.Length; i++){
					if(player_id == game_player[i].player_mng_id){
						if(_get_current){
							current_player_param = game_player[i].current;
						}
						else{
							current_player_param = game_player[i].bonus;
						}
						is_hit = true;
						break;
					}
				}
			}
		}
		// Callers cannot tell a miss from a player whose parameters equal the default values.
		return current_player_param;
	}

	/////////////////////////////////////////////////////////////////////////////
	// 所持選手の留学パラメーターを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbStudyAbroad.StudiedParam[] get_my_player_study_param(long player_id){
		// Returns the studied_param array of an owned player, searched in the same Players, Lounge
		// and Staffroom order with the first match winning; a miss gives an empty array.
		LdbStudyAbroad.StudiedParam[] study_params = new LdbStudyAbroad.StudiedParam[0];
		LdbMyPlayer tbl = LDBManager.Instance.GetTable<LdbMyPlayer>();
		
		if(tbl != null){
			bool is_hit = false;
			
			// 試合メンバー
			LdbMyPlayer.MyPlayer[] game_player = tbl.Players;
			if(game_player != null){
				for(int i = 0; i < game_player.Length; i++){
					if(player_id == game_player[i].player_mng_id){
						// The player's array is returned as stored, so a matched player can still
						// yield null, which is why the total helpers above test for null as well
						// as length.
						study_params = game_player[i].studied_param;
						is_hit = true;
						break;
					}
				}
			}
			
			// 試合メンバー（ラウンジ）
			game_player = tbl.LoungePlayers;
			if(!is_hit && game_player != null){
				for(int i = 0; i < game_player.Length; i++){
					if(player_id == game_player[i].player_mng_id){
						study_params = game_player[i].studied_param;
						is_hit = true;
						break;
					}
				}
			}
			
			// 試合メンバー（スタッフルーム）
			game_player = tbl.StaffroomPlayers;
			if(!is_hit && game_player != null){
				for(int i = 0; i < game_player.Length; i++){
					if(player_id == game_player[i].player_mng_id){
						study_params = game_player[i].studied_param;
						is_hit = true;
						break;
					}
				}
			}
		}
		return study_params;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// レンタル選手データを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbGame.PlayerParams get_rental_player_param(long player_id, bool _get_current){
		// Returns the current or bonus parameter set of a rental player, trying the rental list
		// first and the friend event rental players second.
		LdbGame.PlayerParams current_player_param = new LdbGame.PlayerParams();
		// shoot = -1 marks not found; any matching entry replaces the whole set, so a shoot still
		// below 0 afterwards triggers the fallback below.
		current_player_param.shoot = -1;
		LdbRentalList tbl = LDBManager.Instance.GetTable<LdbRentalList>();
		
		if(tbl != null){
			
			// 試合メンバー
			LdbRentalList.RentalPlayer[] rental_player = tbl.Rental_players;
			if(rental_player != null){
				for(int i = 0; i < rental_player.Length; i++){
					// The first entry whose player_mng_id matches is used, and the loop stops
					// there.
					if(player_id == rental_player[i].player_mng_id){
						if(_get_current){
							current_player_param = rental_player[i].current;
						}
						else{
							current_player_param = rental_player[i].bonus;
						}
						break;
					}
				}
			}
		}

		// 見つからなければフレンド対抗のレンタル選手から得る
		if(0 > current_player_param.shoot){
			LdbFriendEvent friend_event_tbl = LDBManager.Instance.GetTable<LdbFriendEvent>();
			// GetRentalPlayer is called only when match_info and its rental_players list exist; a
			// null result leaves the current params unchanged.
			if(friend_event_tbl.match_info != null && friend_event_tbl.match_info.rental_players != null){
				LdbFriendEvent.MATCH_INFO.RENTAL_PLAYER rental_player = friend_event_tbl.GetRentalPlayer(player_id);
				if(rental_player != null){
					if(_get_current){
						current_player_param = rental_player.current_params;
					}
					else{
						current_player_param = rental_player.bonus_params;
					}
				}
			}
		}
		// If neither source matched, the returned set still has shoot -1, which callers can use to
		// detect a miss.
		return current_player_param;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// レンタル選手の留学パラメーターを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbStudyAbroad.StudiedParam[] get_rental_player_study_param(long player_id){
		// Returns the studied_param array of a rental list player, or an empty array when none
		// matches; unlike get_rental_player_param there is no friend event fallback here.
		LdbStudyAbroad.StudiedParam[] study_params = new LdbStudyAbroad.StudiedParam[0];
		LdbRentalList tbl = LDBManager.Instance.GetTable<LdbRentalList>();
		
		if(tbl != null){
			
			// 試合メンバー
			LdbRentalList.RentalPlayer[] rental_player = tbl.Rental_players;
			if(rental_player != null){
				for(int i = 0; i < rental_player.Length; i++){
					if(player_id == rental_player[i].player_mng_id){
						study_params = rental_player[i].studied_param;
						break;
					}
				}
			}
		}
		// As with owned players, a matched entry's array is returned as stored and may be null.
		return study_params;
	}

	/////////////////////////////////////////////////////////////////////////////
	// プレイヤーデータを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbGame.PlayerParams get_friend_player_param(long player_id, bool _get_current){
		// Returns the current or bonus set of a player in the friend's detail players, matched on
		// player_mng_id, or default params when none matches.
		LdbGame.PlayerParams current_player_param = new LdbGame.PlayerParams();
		LdbFriend friend_tbl = LDBManager.Instance.GetTable<LdbFriend>();
		
		// Only friend_detail.players is searched here; bench players and the head coach are
		// covered by the detail getters below.
		LdbGame.GamePlayer[] game_player = friend_tbl.friend_detail.players;;
		if(game_player != null){
			for(int i = 0; i < game_player.Length; i++){
				if(player_id == game_player[i].player_mng_id){
					if(_get_current){
						current_player_param = game_player[i].current;
					}
					else{
						current_player_param = game_player[i].bonus;
					}
					break;
				}
			}
		}
		return current_player_param;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// プレイヤーデータを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbGame.GamePlayer get_friend_player_detail(long player_id){
		// Returns the whole GamePlayer entry for a friend's player, or a new GamePlayer when no
		// entry matches.
		LdbGame.GamePlayer player_detail = new LdbGame.GamePlayer();
		LdbFriend friend_tbl = LDBManager.Instance.GetTable<LdbFriend>();
		
		LdbGame.GamePlayer[] game_player = friend_tbl.friend_detail.players;;
		if(game_player != null){
			for(int i = 0; i < game_player.Length; i++){
				if(player_id == game_player[i].player_mng_id){
					// The matched entry from the table is what is returned.
					player_detail = game_player[i];
					break;
				}
			}
		}
		return player_detail;
	}

	/////////////////////////////////////////////////////////////////////////////
	// プレイヤーデータを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbGame.GamePlayer get_friend_bench_player_detail(long player_id){
		// Same lookup as get_friend_player_detail but over the friend's bench players.
		LdbGame.GamePlayer player_detail = new LdbGame.GamePlayer();
		LdbFriend friend_tbl = LDBManager.Instance.GetTable<LdbFriend>();
		
		LdbGame.GamePlayer[] game_player = friend_tbl.friend_detail.bench_players;
		// An empty bench skips the loop and the new default GamePlayer is returned.
		if(game_player.Length > 0){
			for(int i = 0; i < game_player.Length; i++){
				if(player_id == game_player[i].player_mng_id){
					player_detail = game_player[i];
					break;
				}
			}
		}
		return player_detail;
	}

	/////////////////////////////////////////////////////////////////////////////
	// プレイヤーデータを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbGame.GamePlayer get_friend_headcoach_player_detail(long player_id){
		// The friend has a single head coach entry, so the id is compared once and no loop is
		// needed.
		LdbGame.GamePlayer player_detail = new LdbGame.GamePlayer();
		LdbFriend friend_tbl = LDBManager.Instance.GetTable<LdbFriend>();

		// On a mismatch the new default GamePlayer is returned rather than the head coach.
		if(player_id == friend_tbl.friend_detail.head_coach.player_mng_id){
			player_detail = friend_tbl.friend_detail.head_coach;	
		}
		return player_detail;
	}

	/////////////////////////////////////////////////////////////////////////////
	// フレンド選手の留学パラメーターを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbStudyAbroad.StudiedParam[] get_friend_player_study_param(long player_id){
		// Returns the studied_param array of a friend's player, searched only in
		// friend_detail.players; a miss gives an empty array.
		LdbStudyAbroad.StudiedParam[] study_params = new LdbStudyAbroad.StudiedParam[0];
		LdbFriend friend_tbl = LDBManager.Instance.GetTable<LdbFriend>();
		
		LdbGame.GamePlayer[] game_player = friend_tbl.friend_detail.players;;
		if(game_player != null){
			for(int i = 0; i < game_player.Length; i++){
				if(player_id == game_player[i].player_mng_id){
					study_params = game_player[i].studied_param;
					break;
				}
			}
		}
		return study_params;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// プレイヤーデータを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbGame.PlayerParams get_league_player_param(long player_id, bool _get_current){
		// Returns the keyman current or bonus set of a league adversary whose keyman_player_mng_id
		// matches; other adversary players cannot be matched here.
		LdbGame.PlayerParams current_player_param = new LdbGame.PlayerParams();
		LdbLeague2 league_tbl = LDBManager.Instance.GetTable<LdbLeague2>();
		
		LdbLeague2.Adversary[] game_player = league_tbl.adversary;
		if(game_player != null){
			for(int i = 0; i < game_player.Length; i++){
				// The comparison is against the keyman id of each adversary, and the first match
				// wins.
				if(player_id == game_player[i].keyman_player_mng_id){
					if(_get_current){
						current_player_param = game_player[i].keyman_current;
					}
					else{
						current_player_param = game_player[i].keyman_bonus;
					}
					break;
				}
			}
		}
		return current_player_param;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// リーグ選手の留学パラメーターを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbStudyAbroad.StudiedParam[] get_league_player_study_param(long player_id){
		// Returns the studied_param of the adversary whose keyman id matches, or an empty array
		// when none does.
		LdbStudyAbroad.StudiedParam[] study_params = new LdbStudyAbroad.StudiedParam[0];
		LdbLeague2 league_tbl = LDBManager.Instance.GetTable<LdbLeague2>();
		
		LdbLeague2.Adversary[] game_player = league_tbl.adversary;
		if(game_player != null){
			for(int i = 0; i < game_player.Length; i++){
				if(player_id == game_player[i].keyman_player_mng_id){
					study_params = game_player[i].studied_param;
					break;
				}
			}
		}
		return study_params;
	}
	
	/////////////////////////////////////////////////////////////////////////////
	// 選手データを得る
	/////////////////////////////////////////////////////////////////////////////
	public static LdbGame.PlayerParams get_master_player_param(int player_mst_id, bool _get_current){
		// Builds a full parameter set from the master asset: p1 values for current, bonus values
		// otherwise; the id goes straight to the master manager with no negative check.
		LdbGame.PlayerParams current_player_param = new LdbGame.PlayerParams();
		int player_index = player_mst_id;

		// 個別選手データ
		PlayerMasterAsset	master_profile = PlayerMasterManager.Instance.Get(player_index);
		
		// A missing asset leaves every field at its default.
		if(master_profile != null){
			if(_get_current){
				current_player_param.offense	= 	master_profile.p1_offense;
				current_player_param.defence	= 	master_profile.p1_defence;
				current_player_param.shoot		= 	master_profile.p1_shoot;
				current_player_param.dribble	= 	master_profile.p1_dribble;
				current_player_param.pass		= 	master_profile.p1_pass;
				current_player_param.passcut	= 	master_profile.p1_passcut;
				current_player_param.saving		= 	master_profile.p1_saving;
				current_player_param.pksave		= 	master_profile.p1_pksave;
				current_player_param.feed		= 	master_profile.p1_feed;
				current_player_param.highball	= 	master_profile.p1_highball;
				current_player_param.response	= 	master_profile.p1_response;
				current_player_param.tackle		= 	master_profile.p1_tackle;
				current_player_param.power		= 	master_profile.p1_power;
				current_player_param.speed		= 	master_profile.p1_speed;
				current_player_param.stamina	= 	master_profile.p1_stamina;
				// Only the current set carries cost_up; the bonus set sets costup to 0, as
				// get_player_data_from_master does for COST_UP_BONUS.
				current_player_param.costup		= 	master_profile.cost_up;
			}
			else{
				current_player_param.offense	=	master_profile.offense_bonus;
				// The defence bonus again comes from the field named defence, so this set agrees
				// with the DEFENCE_BONUS index of get_player_data_from_master.
				current_player_param.defence	= 	master_profile.defence;
				current_player_param.shoot		= 	master_profile.shoot_bonus;
				current_player_param.dribble	=	master_profile.dribble_bonus;
				current_player_param.pass		= 	master_profile.pass_bonus;
				current_player_param.passcut	= 	master_profile.passcut_bonus;
				current_player_param.saving		= 	master_profile.saving_bonus;
				current_player_param.pksave		= 	master_profile.pksave_bonus;
				current_player_param.feed		= 	master_profile.feed_bonus;
				current_player_param.highball	= 	master_profile.highball_bonus;
				current_player_param.response	= 	master_profile.response_bonus;
				current_player_param.tackle		= 	master_profile.tackle_bonus;
				current_player_param.power		= 	master_profile.power_bonus;
				current_player_param.speed		= 	master_profile.speed_bonus;
				current_player_param.stamina	= 	master_profile.stamina_bonus;
				current_player_param.costup		= 	0;
			}
		}
		return current_player_param;
	}

	/////////////////////////////////////////////////////////////////////////////
	// パラメーター合計値を得る
	/////////////////////////////////////////////////////////////////////////////
	private static int get_param_total(long player_id, bool _is_master_id, bool _is_rival_index = false){
		// Adds up the values that get_player_data returns for every index in parameters_for_total,
		// counting negative values as 0.
		int param_total = 0;

		for(int i = 0; i < parameters_for_total.Length; i++){
			// Convert.ToInt32 turns the boxed result into an int, and a null result converts to 0,
			// so a missing item adds nothing to the total.
			int param_value = System.Convert.ToInt32(get_player_data(player_id, parameters_for_total[i], _is_master_id, _is_rival_index));
			// Negative values such as the -1 empty marker are clamped to 0; for example 40, -1 and
			// 25 give 65.
			param_total += (0 > param_value) ? 0 : param_value;
		}

		return param_total;
	}
}
