/*
 * Resolves one attribute of a player and returns it boxed as object, so its runtime type depends
 * on the field read. A master id skips every search. A rival index reads the current match's
 * opponent list by position. Otherwise a management id is looked up in a fixed chain: own team,
 * current rental, event rentals, friend event rentals, friend team, both sides of the current
 * match, league adversaries, and the profile team. Each source answers the attributes it stores.
 * For any other attribute it records the matched player's master id, which goes to
 * get_player_data_from_master; null comes back when nothing matched.
 */
using UnityEngine;
using System;

public partial class UI_get_comm_datas : MonoBehaviour {

	/*****************
	 * 選手データを返す（UIから使う場合はこっち）
	 * player_id = 選手のプレイヤーIDか、intIDを渡す
	 * index = 取得するパラメータ名を渡す
	 * _is_master_id = 1なら player_id はプレイヤーID、 0ならintID
	 * _is_rival_index = 対戦相手として渡す時は必ず1 適当に渡すと他と被るので
	 * 
	 * ◆注意◆
	 * 返り値の型が混在する場合があるので、必ず [as int]か[as double]か[as bool]か[as string]で型を指定して受け取ること
	 *****************/
	public static System.Object get_player_data( long player_id , PLAYER_DATA_INDEX index , bool _is_master_id = false , bool _is_rival_index = false )
	{
		// Only the friend event rental step and the final master lookup go through result_data.
		// Every other answer is returned straight from its switch case, so the first source that
		// matches both the id and the attribute ends the call.
		System.Object result_data = null;
		// -1 means no source has matched yet. Later steps test it against different thresholds.
		// The own-team search goes on while it is zero or less, and so does the current rental
		// check. Every later source, and the final null check, need it strictly negative.
		int master_id = -1;

		// All six tables are fetched again on every call and are only read. Each branch below
		// tests its table before using it, so a missing table just means that source is skipped.
		LdbMyPlayer my_player_table = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbRentalList rental_table = LDBManager.Instance.GetTable<LdbRentalList>();
		LdbGame game_table = LDBManager.Instance.GetTable<LdbGame>();
		// lige_table supplies the league adversaries that are searched near the end of the chain.
		LdbLeague2 lige_table = LDBManager.Instance.GetTable<LdbLeague2>();
		LdbFriend friend_table = LDBManager.Instance.GetTable<LdbFriend>();
		LdbProfile profile_table = LDBManager.Instance.GetTable<LdbProfile>();

		// With a master id every search is skipped. master_id is set here and control goes
		// straight to the final check, so even GET_ORDER and PARAM_BONUS are handed to
		// get_player_data_from_master.
		if (_is_master_id) {
            // The explicit long-to-int cast keeps only the low 32 bits unless the code is compiled
            // checked. For example, 4294967301 (2^32 + 5) becomes 5. A result below zero makes the
            // method return null.
            master_id = (int)player_id;
        }
		else if (_is_rival_index)
		{
            // master_id is still -1 here, so this test always passes. On the rival path player_id
            // is not an id but a position in the current match's opponent list, and fields are
            // read straight from that slot.
            if ( master_id < 0 )
            {
			    // If the game table or its opponent list is missing, no case returns and master_id
			    // stays -1, so the call ends with null, even for GET_ORDER.
			    if ( game_table != null)
			    {
				    // gamearr_ is indexed with player_id as given, with no range test. The caller
				    // must pass a value from 0 to op_players.Length - 1; any other value throws
				    // IndexOutOfRangeException.
				    LdbGame.GamePlayer[] gamearr_ = game_table.op_players;
				    if (gamearr_ != null)
				    {
					    // On this path the order is the position itself, returned as the boxed
					    // long parameter. Every other GET_ORDER answer below boxes an int, so
					    // unboxing this one as int throws InvalidCastException.
					    if (index == PLAYER_DATA_INDEX.GET_ORDER) {
						    // index自体をランキングとして使いたい時
						    return player_id;
					    }
					    // Cases that return end the call. SKILL_KEYMAN, SKILL_01 to SKILL_04,
					    // SKILL_04_LV and any other index have no case here. They fall out of the
					    // switch and are resolved from master data using the slot's player_id.
					    switch (index) {
					    // Plain attribute cases return the value currently held in the match
					    // record. The matching _BONUS case reads the same field from the bonus
					    // block of that record instead.
					    case PLAYER_DATA_INDEX.OFFENCE:						return gamearr_[player_id].current.offense;
					    case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return gamearr_[player_id].bonus.offense;
					    // A total adds the current value and the bonus: current offense 50 and
					    // bonus 8 give 58. Only offence, defence and cost-up have total cases;
					    // shoot, pass and the rest do not.
					    case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return gamearr_[player_id].current.offense + gamearr_[player_id].bonus.offense;
					    case PLAYER_DATA_INDEX.DEFENCE:						return gamearr_[player_id].current.defence;
					    case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return gamearr_[player_id].bonus.defence;
					    case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return gamearr_[player_id].current.defence + gamearr_[player_id].bonus.defence;
					    case PLAYER_DATA_INDEX.SHOOT:						return gamearr_[player_id].current.shoot;
					    case PLAYER_DATA_INDEX.SHOOT_BONUS:					return gamearr_[player_id].bonus.shoot;
					    case PLAYER_DATA_INDEX.DRIBBLE:						return gamearr_[player_id].current.dribble;
					    case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return gamearr_[player_id].bonus.dribble;
					    case PLAYER_DATA_INDEX.PASS:						return gamearr_[player_id].current.pass;
					    case PLAYER_DATA_INDEX.PASS_BONUS:					return gamearr_[player_id].bonus.pass;
					    case PLAYER_DATA_INDEX.PASSCUT:						return gamearr_[player_id].current.passcut;
					    case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return gamearr_[player_id].bonus.passcut;
					    case PLAYER_DATA_INDEX.SAVING:						return gamearr_[player_id].current.saving;
					    case PLAYER_DATA_INDEX.SAVING_BONUS:				return gamearr_[player_id].bonus.saving;
					    case PLAYER_DATA_INDEX.PK_SAVE:						return gamearr_[player_id].current.pksave;
					    case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return gamearr_[player_id].bonus.pksave;
					    case PLAYER_DATA_INDEX.FEED:						return gamearr_[player_id].current.feed;
					    case PLAYER_DATA_INDEX.FEED_BONUS:					return gamearr_[player_id].bonus.feed;
					    case PLAYER_DATA_INDEX.HIGH_BALL:					return gamearr_[player_id].current.highball;
					    case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return gamearr_[player_id].bonus.highball;
					    case PLAYER_DATA_INDEX.RESPONSE:					return gamearr_[player_id].current.response;
					    case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return gamearr_[player_id].bonus.response;
					    case PLAYER_DATA_INDEX.TACKLE:						return gamearr_[player_id].current.tackle;
					    case PLAYER_DATA_INDEX.TACKLE_BONUS:				return gamearr_[player_id].bonus.tackle;
					    case PLAYER_DATA_INDEX.POWER:						return gamearr_[player_id].current.power;
					    case PLAYER_DATA_INDEX.POWER_BONUS:					return gamearr_[player_id].bonus.power;
					    case PLAYER_DATA_INDEX.SPEED:						return gamearr_[player_id].current.speed;
					    case PLAYER_DATA_INDEX.SPEED_BONUS:					return gamearr_[player_id].bonus.speed;
					    case PLAYER_DATA_INDEX.STAMINA:						return gamearr_[player_id].current.stamina;
					    case PLAYER_DATA_INDEX.STAMINA_BONUS:				return gamearr_[player_id].bonus.stamina;
					    // Level comes from the opponent's match record, not from master data.
					    case PLAYER_DATA_INDEX.LEVEL:						return gamearr_[player_id].level;
						// Opponents are never reported as favourite-locked. This is a constant
						// boxed bool false, not a value read from the record.
						case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
						// Skill levels are read from the match record, but the matching skill ids
						// have no case in this switch. Asking for SKILL_01 on this path therefore
						// returns the master data for the slot's player_id.
						case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return gamearr_[player_id].skill_keyman_level;
						case PLAYER_DATA_INDEX.SKILL_01_LV:					return gamearr_[player_id].skill_level_1;
						case PLAYER_DATA_INDEX.SKILL_02_LV:					return gamearr_[player_id].skill_level_2;
						case PLAYER_DATA_INDEX.SKILL_03_LV:					return gamearr_[player_id].skill_level_3;
					    // PARAM_TOTAL is delegated to get_param_total with the same flags. It gets
					    // _is_rival_index true and the same opponent position in player_id.
					    case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
					    case PLAYER_DATA_INDEX.PARAM_BONUS:
							    {
								    // PARAM_BONUS sums the fifteen bonus attributes and leaves out
								    // costup. A bonus of offense 3, pass 2 and stamina 1, with
								    // everything else 0, returns 6.
								    LdbGame.PlayerParams bonus_ = gamearr_[player_id].bonus;
								    return
									    bonus_.offense +
									    bonus_.defence +
									    bonus_.shoot +
									    bonus_.dribble +
									    bonus_.pass +
									    bonus_.passcut +
									    bonus_.saving +
									    bonus_.pksave +
									    bonus_.feed +
									    bonus_.highball +
									    bonus_.response +
									    bonus_.tackle +
									    bonus_.power +
									    bonus_.speed +
									    bonus_.stamina;
							    }
						// Limit-break count is not read from match data; it is reported as the
						// constant 0.
						case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
						// skill_coach is returned as stored. It is not mapped to -1 when not
						// positive, as the skill id cases in other branches are.
						case PLAYER_DATA_INDEX.COACH_SKILL:					return gamearr_[player_id].skill_coach;
						// Team colour slots 1 to 3 map to team_color[0], [1] and [2]. A slot past
						// the end of the array yields -1, so with two entries slot 3 gives -1.
						// Length is read directly, so team_color must be non-null for these cases.
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return gamearr_[player_id].team_color.Length < 1 ? -1 : gamearr_[player_id].team_color[0].id;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return gamearr_[player_id].team_color.Length < 1 ? -1 : gamearr_[player_id].team_color[0].level;
						// The _TYPE cases are answered only on this path, with a constant 0. On
						// the management-id paths they have no case and fall through to the master
						// lookup.
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_TYPE:		return 0;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return gamearr_[player_id].team_color.Length < 2 ? -1 : gamearr_[player_id].team_color[1].id;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return gamearr_[player_id].team_color.Length < 2 ? -1 : gamearr_[player_id].team_color[1].level;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_TYPE:	return 0;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return gamearr_[player_id].team_color.Length < 3 ? -1 : gamearr_[player_id].team_color[2].id;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return gamearr_[player_id].team_color.Length < 3 ? -1 : gamearr_[player_id].team_color[2].level;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_TYPE:	return 0;
					    // Cost-up is read like the other attributes but is not part of the
					    // PARAM_BONUS sum above.
					    case PLAYER_DATA_INDEX.COST_UP:						return gamearr_[player_id].current.costup;
					    case PLAYER_DATA_INDEX.COST_UP_BONUS:				return gamearr_[player_id].bonus.costup;
					    // Current costup 2 and bonus costup 1 give COST_UP_TOTAL 3.
					    case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return gamearr_[player_id].current.costup + gamearr_[player_id].bonus.costup;
					    }
					    // Reached only when the switch had no case for index. The opponent's
					    // master id carries the request to get_player_data_from_master at the end.
					    master_id = gamearr_[player_id].player_id;
				    }
			    }
			}
		}
		else
		{

			// master_id is always -1 on entry to this branch, so the own-team search runs whenever
			// its table is available. Both flags are false from here on.
			if ( master_id < 0 )
			{
				// Own players are searched through get_my_player_data across three lists in turn.
				// Each call returns a possible answer and a master id.
				if ( my_player_table )
				{
					// 自チーム
					UI_get_comm_datas.get_my_player_data_result ret_ = get_my_player_data(player_id , index , my_player_table.Players);
					// A non-null result means get_my_player_data answered the attribute itself.
					// That ends the call without touching any other source.
					if (ret_.result != null)
						return ret_.result;
					// The master id is kept even when no answer was produced. If the player was
					// found in this list, the final master lookup can still serve the attribute.
					master_id = ret_.master_id;

					// Here zero or less means not found, so the lounge list is tried next. A
					// positive id stops the own-team search and also skips every later source,
					// since they all need master_id at zero or below.
					if (master_id <= 0) {
						// ラウンジ
						ret_ = get_my_player_data(player_id , index , my_player_table.LoungePlayers);
						if (ret_.result!=null)
							return ret_.result;
						// The lounge result replaces the earlier one, so only the last list tried
						// decides whether the staffroom is searched.
						master_id = ret_.master_id;

						// The staffroom list, the last of the three own-team lists, follows the
						// same zero-or-less rule.
						if (master_id <= 0) {
							// 選手枠外
							ret_ = get_my_player_data(player_id , index , my_player_table.StaffroomPlayers);
							if (ret_.result!=null)
								return ret_.result;
							master_id = ret_.master_id;
						}
					}
				}
			}

			// The current rental is checked only while master_id is zero or below. A master_id of
			// exactly 0 left by the own-team search still enters here, but then fails every later
			// strictly negative test. If this rental does not match either,
			// get_player_data_from_master is called with 0.
			if ( 0 >= master_id )
			{
				// レンタル選手
				if ( rental_table )
				{
					// Only one current rental player is held, and it is compared by management id.
					// When it does not match, master_id is left unchanged.
					LdbRentalList.RentalPlayer rental_player_ = rental_table.Cur_rental_player;
					if ( player_id == rental_player_.player_mng_id )
					{
						// A single current rental has no list position, so its order is always 0.
						if (index == PLAYER_DATA_INDEX.GET_ORDER) {
							// index自体をランキングとして使いたい時
							return 0;
						}
						// Rental data has no coach skill, team colours or cost-up, so those cases
						// return fixed values. SKILL_04_LV has no case here and goes to the master
						// lookup.
						switch (index) {
						case PLAYER_DATA_INDEX.OFFENCE:						return rental_player_.current.offense;
						case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return rental_player_.bonus.offense;
						case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return rental_player_.current.offense + rental_player_.bonus.offense;
						// Rental stats come from the rental's own current and bonus blocks:
						// defence 30 plus bonus 0 gives DEFENCE_TOTAL 30.
						case PLAYER_DATA_INDEX.DEFENCE:						return rental_player_.current.defence;
						case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return rental_player_.bonus.defence;
						case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return rental_player_.current.defence + rental_player_.bonus.defence;
						case PLAYER_DATA_INDEX.SHOOT:						return rental_player_.current.shoot;
						case PLAYER_DATA_INDEX.SHOOT_BONUS:					return rental_player_.bonus.shoot;
						case PLAYER_DATA_INDEX.DRIBBLE:						return rental_player_.current.dribble;
						case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return rental_player_.bonus.dribble;
						case PLAYER_DATA_INDEX.PASS:						return rental_player_.current.pass;
						case PLAYER_DATA_INDEX.PASS_BONUS:					return rental_player_.bonus.pass;
						case PLAYER_DATA_INDEX.PASSCUT:						return rental_player_.current.passcut;
						case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return rental_player_.bonus.passcut;
						case PLAYER_DATA_INDEX.SAVING:						return rental_player_.current.saving;
						case PLAYER_DATA_INDEX.SAVING_BONUS:				return rental_player_.bonus.saving;
						case PLAYER_DATA_INDEX.PK_SAVE:						return rental_player_.current.pksave;
						case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return rental_player_.bonus.pksave;
						case PLAYER_DATA_INDEX.FEED:						return rental_player_.current.feed;
						case PLAYER_DATA_INDEX.FEED_BONUS:					return rental_player_.bonus.feed;
						case PLAYER_DATA_INDEX.HIGH_BALL:					return rental_player_.current.highball;
						case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return rental_player_.bonus.highball;
						case PLAYER_DATA_INDEX.RESPONSE:					return rental_player_.current.response;
						case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return rental_player_.bonus.response;
						case PLAYER_DATA_INDEX.TACKLE:						return rental_player_.current.tackle;
						case PLAYER_DATA_INDEX.TACKLE_BONUS:				return rental_player_.bonus.tackle;
						case PLAYER_DATA_INDEX.POWER:						return rental_player_.current.power;
						case PLAYER_DATA_INDEX.POWER_BONUS:					return rental_player_.bonus.power;
						case PLAYER_DATA_INDEX.SPEED:						return rental_player_.current.speed;
						case PLAYER_DATA_INDEX.SPEED_BONUS:					return rental_player_.bonus.speed;
						case PLAYER_DATA_INDEX.STAMINA:						return rental_player_.current.stamina;
						case PLAYER_DATA_INDEX.STAMINA_BONUS:				return rental_player_.bonus.stamina;
						// Level comes from the rental record.
						case PLAYER_DATA_INDEX.LEVEL:						return rental_player_.level;
						case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
						// Skill ids of zero or below become -1. An empty slot stored as 0 is
						// reported as -1, while an id of 15 is returned as 15.
						case PLAYER_DATA_INDEX.SKILL_KEYMAN:				return 0 < rental_player_.keyman_skill_id ? rental_player_.keyman_skill_id : -1;
						case PLAYER_DATA_INDEX.SKILL_01:					return 0 < rental_player_.skill_id_1 ? rental_player_.skill_id_1 : -1;
						case PLAYER_DATA_INDEX.SKILL_02:					return 0 < rental_player_.skill_id_2 ? rental_player_.skill_id_2 : -1;
						case PLAYER_DATA_INDEX.SKILL_03:					return 0 < rental_player_.skill_id_3 ? rental_player_.skill_id_3 : -1;
						case PLAYER_DATA_INDEX.SKILL_04:					return 0 < rental_player_.skill_id_4 ? rental_player_.skill_id_4 : -1;
						// Skill levels are returned as stored, without the -1 mapping applied to
						// ids, so an empty slot's level is whatever the record holds.
						case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return rental_player_.keyman_skill_level;
						case PLAYER_DATA_INDEX.SKILL_01_LV:					return rental_player_.skill_level_1;
						case PLAYER_DATA_INDEX.SKILL_02_LV:					return rental_player_.skill_level_2;
						case PLAYER_DATA_INDEX.SKILL_03_LV:					return rental_player_.skill_level_3;
						// PARAM_TOTAL gets the management id with both flags false. Every
						// management-id branch passes these same arguments.
						case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
						case PLAYER_DATA_INDEX.PARAM_BONUS:
							{
								LdbGame.PlayerParams bonus_ = rental_player_.bonus;
								return
									bonus_.offense +
									bonus_.defence +
									bonus_.shoot +
									bonus_.dribble +
									bonus_.pass +
									bonus_.passcut +
									bonus_.saving +
									bonus_.pksave +
									bonus_.feed +
									bonus_.highball +
									bonus_.response +
									bonus_.tackle +
									bonus_.power +
									bonus_.speed +
									bonus_.stamina;
							}
						case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
						// Coach skill and the team colour ids and levels are all -1 for rentals.
						// This is the value other branches give for a missing team colour slot.
						case PLAYER_DATA_INDEX.COACH_SKILL:					return -1;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return -1;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return -1;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return -1;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return -1;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return -1;
						case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return -1;
						// Cost-up, its bonus and its total are fixed at 0 for rentals. This holds
						// even though the bonus block is the same PlayerParams type that carries
						// costup in match data.
						case PLAYER_DATA_INDEX.COST_UP:						return 0;
						case PLAYER_DATA_INDEX.COST_UP_BONUS:				return 0;
						case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return 0;
						}
						// Reached only for attributes without a case. The rental's master id
						// forwards the request.
						master_id = rental_player_.player_id;
					}
					// Event rentals are searched only when master_id is strictly negative. This
					// test sits inside the rental-table block, so without a rental table the event
					// rentals are skipped as well.
					if ( 0 > master_id )
					{
						if ( rental_table )
						{
							// イベントレンタル選手
							LdbRentalList.RentalPlayer[] rental_arr_ = rental_table.Rental_players;
							// A missing Rental_players array skips the loop and leaves master_id
							// negative, so the search moves on to friend event rentals.
							if (rental_arr_ != null)
							{
								// The scan stops at the first entry whose management id matches,
								// so later duplicates are never read.
								for (int i=0;i<rental_arr_.Length;i++)
								{
									if ( player_id == rental_arr_[i].player_mng_id )
									{
										// The order is the matched entry's position in
										// Rental_players; the third entry returns 2.
										if (index == PLAYER_DATA_INDEX.GET_ORDER) {
											// index自体をランキングとして使いたい時
											return i;
										}
										// Event rentals answer the same attributes as the current
										// rental, plus SKILL_04_LV.
										switch (index) {
										case PLAYER_DATA_INDEX.OFFENCE:						return rental_arr_[i].current.offense;
										case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return rental_arr_[i].bonus.offense;
										case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return rental_arr_[i].current.offense + rental_arr_[i].bonus.offense;
										case PLAYER_DATA_INDEX.DEFENCE:						return rental_arr_[i].current.defence;
										case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return rental_arr_[i].bonus.defence;
										case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return rental_arr_[i].current.defence + rental_arr_[i].bonus.defence;
										case PLAYER_DATA_INDEX.SHOOT:						return rental_arr_[i].current.shoot;
										case PLAYER_DATA_INDEX.SHOOT_BONUS:					return rental_arr_[i].bonus.shoot;
										case PLAYER_DATA_INDEX.DRIBBLE:						return rental_arr_[i].current.dribble;
										case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return rental_arr_[i].bonus.dribble;
										case PLAYER_DATA_INDEX.PASS:						return rental_arr_[i].current.pass;
										case PLAYER_DATA_INDEX.PASS_BONUS:					return rental_arr_[i].bonus.pass;
										case PLAYER_DATA_INDEX.PASSCUT:						return rental_arr_[i].current.passcut;
										case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return rental_arr_[i].bonus.passcut;
										case PLAYER_DATA_INDEX.SAVING:						return rental_arr_[i].current.saving;
										case PLAYER_DATA_INDEX.SAVING_BONUS:				return rental_arr_[i].bonus.saving;
										case PLAYER_DATA_INDEX.PK_SAVE:						return rental_arr_[i].current.pksave;
										case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return rental_arr_[i].bonus.pksave;
										case PLAYER_DATA_INDEX.FEED:						return rental_arr_[i].current.feed;
										case PLAYER_DATA_INDEX.FEED_BONUS:					return rental_arr_[i].bonus.feed;
										case PLAYER_DATA_INDEX.HIGH_BALL:					return rental_arr_[i].current.highball;
										case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return rental_arr_[i].bonus.highball;
										case PLAYER_DATA_INDEX.RESPONSE:					return rental_arr_[i].current.response;
										case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return rental_arr_[i].bonus.response;
										case PLAYER_DATA_INDEX.TACKLE:						return rental_arr_[i].current.tackle;
										case PLAYER_DATA_INDEX.TACKLE_BONUS:				return rental_arr_[i].bonus.tackle;
										case PLAYER_DATA_INDEX.POWER:						return rental_arr_[i].current.power;
										case PLAYER_DATA_INDEX.POWER_BONUS:					return rental_arr_[i].bonus.power;
										case PLAYER_DATA_INDEX.SPEED:						return rental_arr_[i].current.speed;
										case PLAYER_DATA_INDEX.SPEED_BONUS:					return rental_arr_[i].bonus.speed;
										case PLAYER_DATA_INDEX.STAMINA:						return rental_arr_[i].current.stamina;
										case PLAYER_DATA_INDEX.STAMINA_BONUS:				return rental_arr_[i].bonus.stamina;
										// Level and all stats come from the matched entry in
										// Rental_players, not from the current rental.
										case PLAYER_DATA_INDEX.LEVEL:						return rental_arr_[i].level;
										case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
										case PLAYER_DATA_INDEX.SKILL_KEYMAN:				return 0 < rental_arr_[i].keyman_skill_id ? rental_arr_[i].keyman_skill_id : -1;
										case PLAYER_DATA_INDEX.SKILL_01:					return 0 < rental_arr_[i].skill_id_1 ? rental_arr_[i].skill_id_1 : -1;
										case PLAYER_DATA_INDEX.SKILL_02:					return 0 < rental_arr_[i].skill_id_2 ? rental_arr_[i].skill_id_2 : -1;
										case PLAYER_DATA_INDEX.SKILL_03:					return 0 < rental_arr_[i].skill_id_3 ? rental_arr_[i].skill_id_3 : -1;
										case PLAYER_DATA_INDEX.SKILL_04:					return 0 < rental_arr_[i].skill_id_4 ? rental_arr_[i].skill_id_4 : -1;
										case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return rental_arr_[i].keyman_skill_level;
										case PLAYER_DATA_INDEX.SKILL_01_LV:					return rental_arr_[i].skill_level_1;
										case PLAYER_DATA_INDEX.SKILL_02_LV:					return rental_arr_[i].skill_level_2;
										case PLAYER_DATA_INDEX.SKILL_03_LV:					return rental_arr_[i].skill_level_3;
										// Unlike the current rental, the fourth skill level is
										// read from the record here.
										case PLAYER_DATA_INDEX.SKILL_04_LV:					return rental_arr_[i].skill_level_4;
										case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
										case PLAYER_DATA_INDEX.PARAM_BONUS:
											{
												LdbGame.PlayerParams bonus_ = rental_arr_[i].bonus;
												return
													bonus_.offense +
													bonus_.defence +
													bonus_.shoot +
													bonus_.dribble +
													bonus_.pass +
													bonus_.passcut +
													bonus_.saving +
													bonus_.pksave +
													bonus_.feed +
													bonus_.highball +
													bonus_.response +
													bonus_.tackle +
													bonus_.power +
													bonus_.speed +
													bonus_.stamina;
											}
										case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
										case PLAYER_DATA_INDEX.COACH_SKILL:					return -1;
										case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return -1;
										case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return -1;
										case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return -1;
										case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return -1;
										case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return -1;
										case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return -1;
										case PLAYER_DATA_INDEX.COST_UP:						return 0;
										case PLAYER_DATA_INDEX.COST_UP_BONUS:				return 0;
										case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return 0;
										}
										// The master id is recorded for attributes with no case,
										// and break ends the scan. Once master_id is zero or more,
										// every later source is skipped and only the final lookup
										// uses it.
										master_id = rental_arr_[i].player_id;
										break;
									}
								}
							}
						}
					}
				}
			}

			// Friend event rentals are handled entirely by get_friend_event_rental_player_data,
			// which returns an answer or null.
			if ( 0 > master_id )
			{
				// イベントレンタル選手
				result_data = get_friend_event_rental_player_data(player_id , index , _is_master_id);
				// _is_master_id is always false on this path. A null result does not update
				// master_id, so the search continues with the friend team; this helper can answer
				// but never supplies a master id.
				if (result_data != null)
					return result_data;
			}

			if ( 0 > master_id )
			{
				// The friend team search covers the friend's starting players, then the bench,
				// then the head coach. Each is tried only while nothing has matched.
				if ( friend_table )
				{
					// フレンド
					LdbGame.GamePlayer[] gamearr_ = friend_table.friend_detail.players;
					// friend_detail is dereferenced without a test, so it must be present whenever
					// friend_table is. Only the players array is checked for null.
					if (gamearr_ != null)
					{
						for (int i=0;i<gamearr_.Length;i++)
						{
							if ( player_id == gamearr_[i].player_mng_id )
							{
								// The order is the position within the friend's starting players,
								// counted from 0.
								if (index == PLAYER_DATA_INDEX.GET_ORDER) {
									// index自体をランキングとして使いたい時
									return i;
								}
								switch (index) {
								case PLAYER_DATA_INDEX.OFFENCE:						return gamearr_[i].current.offense;
								case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return gamearr_[i].bonus.offense;
								case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return gamearr_[i].current.offense + gamearr_[i].bonus.offense;
								case PLAYER_DATA_INDEX.DEFENCE:						return gamearr_[i].current.defence;
								case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return gamearr_[i].bonus.defence;
								case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return gamearr_[i].current.defence + gamearr_[i].bonus.defence;
								case PLAYER_DATA_INDEX.SHOOT:						return gamearr_[i].current.shoot;
								case PLAYER_DATA_INDEX.SHOOT_BONUS:					return gamearr_[i].bonus.shoot;
								case PLAYER_DATA_INDEX.DRIBBLE:						return gamearr_[i].current.dribble;
								case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return gamearr_[i].bonus.dribble;
								case PLAYER_DATA_INDEX.PASS:						return gamearr_[i].current.pass;
								case PLAYER_DATA_INDEX.PASS_BONUS:					return gamearr_[i].bonus.pass;
								case PLAYER_DATA_INDEX.PASSCUT:						return gamearr_[i].current.passcut;
								case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return gamearr_[i].bonus.passcut;
								case PLAYER_DATA_INDEX.SAVING:						return gamearr_[i].current.saving;
								case PLAYER_DATA_INDEX.SAVING_BONUS:				return gamearr_[i].bonus.saving;
								case PLAYER_DATA_INDEX.PK_SAVE:						return gamearr_[i].current.pksave;
								case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return gamearr_[i].bonus.pksave;
								case PLAYER_DATA_INDEX.FEED:						return gamearr_[i].current.feed;
								case PLAYER_DATA_INDEX.FEED_BONUS:					return gamearr_[i].bonus.feed;
								case PLAYER_DATA_INDEX.HIGH_BALL:					return gamearr_[i].current.highball;
								case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return gamearr_[i].bonus.highball;
								case PLAYER_DATA_INDEX.RESPONSE:					return gamearr_[i].current.response;
								case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return gamearr_[i].bonus.response;
								case PLAYER_DATA_INDEX.TACKLE:						return gamearr_[i].current.tackle;
								case PLAYER_DATA_INDEX.TACKLE_BONUS:				return gamearr_[i].bonus.tackle;
								case PLAYER_DATA_INDEX.POWER:						return gamearr_[i].current.power;
								case PLAYER_DATA_INDEX.POWER_BONUS:					return gamearr_[i].bonus.power;
								case PLAYER_DATA_INDEX.SPEED:						return gamearr_[i].current.speed;
								case PLAYER_DATA_INDEX.SPEED_BONUS:					return gamearr_[i].bonus.speed;
								case PLAYER_DATA_INDEX.STAMINA:						return gamearr_[i].current.stamina;
								case PLAYER_DATA_INDEX.STAMINA_BONUS:				return gamearr_[i].bonus.stamina;
								// Level is taken from the friend's match-format record.
								case PLAYER_DATA_INDEX.LEVEL:						return gamearr_[i].level;
								case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
								// Match records name the key-player skill skill_keyman_id, while
								// rental records use keyman_skill_id. Both are mapped to -1 when
								// not positive.
								case PLAYER_DATA_INDEX.SKILL_KEYMAN:				return 0 < gamearr_[i].skill_keyman_id ? gamearr_[i].skill_keyman_id : -1;
								case PLAYER_DATA_INDEX.SKILL_01:					return 0 < gamearr_[i].skill_id_1 ? gamearr_[i].skill_id_1 : -1;
								case PLAYER_DATA_INDEX.SKILL_02:					return 0 < gamearr_[i].skill_id_2 ? gamearr_[i].skill_id_2 : -1;
								case PLAYER_DATA_INDEX.SKILL_03:					return 0 < gamearr_[i].skill_id_3 ? gamearr_[i].skill_id_3 : -1;
								case PLAYER_DATA_INDEX.SKILL_04:					return 0 < gamearr_[i].skill_id_4 ? gamearr_[i].skill_id_4 : -1;
								case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return gamearr_[i].skill_keyman_level;
								case PLAYER_DATA_INDEX.SKILL_01_LV:					return gamearr_[i].skill_level_1;
								case PLAYER_DATA_INDEX.SKILL_02_LV:					return gamearr_[i].skill_level_2;
								case PLAYER_DATA_INDEX.SKILL_03_LV:					return gamearr_[i].skill_level_3;
								case PLAYER_DATA_INDEX.SKILL_04_LV:					return gamearr_[i].skill_level_4;
								case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
								case PLAYER_DATA_INDEX.PARAM_BONUS:
									{
										LdbGame.PlayerParams bonus_ = gamearr_[i].bonus;
										return
											bonus_.offense +
											bonus_.defence +
											bonus_.shoot +
											bonus_.dribble +
											bonus_.pass +
											bonus_.passcut +
											bonus_.saving +
											bonus_.pksave +
											bonus_.feed +
											bonus_.highball +
											bonus_.response +
											bonus_.tackle +
											bonus_.power +
											bonus_.speed +
											bonus_.stamina;
									}
								case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
								case PLAYER_DATA_INDEX.COACH_SKILL:					return gamearr_[i].skill_coach;
								// Friend records may have a null team_color, so each slot checks
								// both null and length. With a null array or a single entry, slots
								// 2 and 3 return -1.
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return (gamearr_[i].team_color != null && 0 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[0].id : -1;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return (gamearr_[i].team_color != null && 0 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[0].level : -1;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return (gamearr_[i].team_color != null && 1 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[1].id : -1;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return (gamearr_[i].team_color != null && 1 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[1].level : -1;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return (gamearr_[i].team_color != null && 2 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[2].id : -1;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return (gamearr_[i].team_color != null && 2 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[2].level : -1;
								// Friend cost-up values come from the record, unlike the fixed 0
								// reported for rentals.
								case PLAYER_DATA_INDEX.COST_UP:						return gamearr_[i].current.costup;
								case PLAYER_DATA_INDEX.COST_UP_BONUS:				return gamearr_[i].bonus.costup;
								case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return gamearr_[i].current.costup + gamearr_[i].bonus.costup;
								}
								// The master id is kept for unanswered attributes, and break keeps
								// the first match.
								master_id = gamearr_[i].player_id;
								break;
							}
						}
					}
					// Bench players are searched only if no starter matched. gamearr_ is reused to
					// hold the bench array.
					if ( 0 > master_id )
					{
						// 控え
						gamearr_ = friend_table.friend_detail.bench_players;
						if (gamearr_ != null)
						{
							for (int i=0;i<gamearr_.Length;i++)
							{
								if ( player_id == gamearr_[i].player_mng_id )
								{
									// Bench order restarts at 0, so bench position 2 and starter
									// position 2 both report 2. GET_ORDER does not say which list
									// matched.
									if (index == PLAYER_DATA_INDEX.GET_ORDER) {
										// index自体をランキングとして使いたい時
										return i;
									}
									switch (index) {
									case PLAYER_DATA_INDEX.OFFENCE:						return gamearr_[i].current.offense;
									case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return gamearr_[i].bonus.offense;
									case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return gamearr_[i].current.offense + gamearr_[i].bonus.offense;
									case PLAYER_DATA_INDEX.DEFENCE:						return gamearr_[i].current.defence;
									case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return gamearr_[i].bonus.defence;
									case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return gamearr_[i].current.defence + gamearr_[i].bonus.defence;
									case PLAYER_DATA_INDEX.SHOOT:						return gamearr_[i].current.shoot;
									case PLAYER_DATA_INDEX.SHOOT_BONUS:					return gamearr_[i].bonus.shoot;
									case PLAYER_DATA_INDEX.DRIBBLE:						return gamearr_[i].current.dribble;
									case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return gamearr_[i].bonus.dribble;
									case PLAYER_DATA_INDEX.PASS:						return gamearr_[i].current.pass;
									case PLAYER_DATA_INDEX.PASS_BONUS:					return gamearr_[i].bonus.pass;
									case PLAYER_DATA_INDEX.PASSCUT:						return gamearr_[i].current.passcut;
									case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return gamearr_[i].bonus.passcut;
									case PLAYER_DATA_INDEX.SAVING:						return gamearr_[i].current.saving;
									case PLAYER_DATA_INDEX.SAVING_BONUS:				return gamearr_[i].bonus.saving;
									case PLAYER_DATA_INDEX.PK_SAVE:						return gamearr_[i].current.pksave;
									case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return gamearr_[i].bonus.pksave;
									case PLAYER_DATA_INDEX.FEED:						return gamearr_[i].current.feed;
									case PLAYER_DATA_INDEX.FEED_BONUS:					return gamearr_[i].bonus.feed;
									case PLAYER_DATA_INDEX.HIGH_BALL:					return gamearr_[i].current.highball;
									case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return gamearr_[i].bonus.highball;
									case PLAYER_DATA_INDEX.RESPONSE:					return gamearr_[i].current.response;
									case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return gamearr_[i].bonus.response;
									case PLAYER_DATA_INDEX.TACKLE:						return gamearr_[i].current.tackle;
									case PLAYER_DATA_INDEX.TACKLE_BONUS:				return gamearr_[i].bonus.tackle;
									case PLAYER_DATA_INDEX.POWER:						return gamearr_[i].current.power;
									case PLAYER_DATA_INDEX.POWER_BONUS:					return gamearr_[i].bonus.power;
									case PLAYER_DATA_INDEX.SPEED:						return gamearr_[i].current.speed;
									case PLAYER_DATA_INDEX.SPEED_BONUS:					return gamearr_[i].bonus.speed;
									case PLAYER_DATA_INDEX.STAMINA:						return gamearr_[i].current.stamina;
									case PLAYER_DATA_INDEX.STAMINA_BONUS:				return gamearr_[i].bonus.stamina;
									case PLAYER_DATA_INDEX.LEVEL:						return gamearr_[i].level;
									case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
									case PLAYER_DATA_INDEX.SKILL_KEYMAN:				return 0 < gamearr_[i].skill_keyman_id ? gamearr_[i].skill_keyman_id : -1;
									case PLAYER_DATA_INDEX.SKILL_01:					return 0 < gamearr_[i].skill_id_1 ? gamearr_[i].skill_id_1 : -1;
									case PLAYER_DATA_INDEX.SKILL_02:					return 0 < gamearr_[i].skill_id_2 ? gamearr_[i].skill_id_2 : -1;
									case PLAYER_DATA_INDEX.SKILL_03:					return 0 < gamearr_[i].skill_id_3 ? gamearr_[i].skill_id_3 : -1;
									case PLAYER_DATA_INDEX.SKILL_04:					return 0 < gamearr_[i].skill_id_4 ? gamearr_[i].skill_id_4 : -1;
									case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return gamearr_[i].skill_keyman_level;
									case PLAYER_DATA_INDEX.SKILL_01_LV:					return gamearr_[i].skill_level_1;
									case PLAYER_DATA_INDEX.SKILL_02_LV:					return gamearr_[i].skill_level_2;
									case PLAYER_DATA_INDEX.SKILL_03_LV:					return gamearr_[i].skill_level_3;
									case PLAYER_DATA_INDEX.SKILL_04_LV:					return gamearr_[i].skill_level_4;
									case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
									case PLAYER_DATA_INDEX.PARAM_BONUS:
										{
											LdbGame.PlayerParams bonus_ = gamearr_[i].bonus;
											return
												bonus_.offense +
												bonus_.defence +
												bonus_.shoot +
												bonus_.dribble +
												bonus_.pass +
												bonus_.passcut +
												bonus_.saving +
												bonus_.pksave +
												bonus_.feed +
												bonus_.highball +
												bonus_.response +
												bonus_.tackle +
												bonus_.power +
												bonus_.speed +
												bonus_.stamina;
										}
									case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
									case PLAYER_DATA_INDEX.COACH_SKILL:					return gamearr_[i].skill_coach;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return (gamearr_[i].team_color != null && 0 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[0].id : -1;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return (gamearr_[i].team_color != null && 0 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[0].level : -1;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return (gamearr_[i].team_color != null && 1 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[1].id : -1;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return (gamearr_[i].team_color != null && 1 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[1].level : -1;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return (gamearr_[i].team_color != null && 2 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[2].id : -1;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return (gamearr_[i].team_color != null && 2 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[2].level : -1;
									case PLAYER_DATA_INDEX.COST_UP:						return gamearr_[i].current.costup;
									case PLAYER_DATA_INDEX.COST_UP_BONUS:				return gamearr_[i].bonus.costup;
									case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return gamearr_[i].current.costup + gamearr_[i].bonus.costup;
									}
									// As with starters, the first bench match supplies the master
									// id.
									master_id = gamearr_[i].player_id;
									break;
								}
							}
						}
					}
					// The head coach is a single record compared directly, with its fields read
					// through the full friend_detail path each time.
					if ( 0 > master_id )
					{
						// 監督
						if ( player_id == friend_table.friend_detail.head_coach.player_mng_id )
						{
							// The head coach reports order 0, the same as the first starter.
							if (index == PLAYER_DATA_INDEX.GET_ORDER) {
								// index自体をランキングとして使いたい時
								return 0;
							}
							switch (index) {
							case PLAYER_DATA_INDEX.OFFENCE:						return friend_table.friend_detail.head_coach.current.offense;
							case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return friend_table.friend_detail.head_coach.bonus.offense;
							case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return friend_table.friend_detail.head_coach.current.offense + friend_table.friend_detail.head_coach.bonus.offense;
							case PLAYER_DATA_INDEX.DEFENCE:						return friend_table.friend_detail.head_coach.current.defence;
							case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return friend_table.friend_detail.head_coach.bonus.defence;
							case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return friend_table.friend_detail.head_coach.current.defence + friend_table.friend_detail.head_coach.bonus.defence;
							case PLAYER_DATA_INDEX.SHOOT:						return friend_table.friend_detail.head_coach.current.shoot;
							case PLAYER_DATA_INDEX.SHOOT_BONUS:					return friend_table.friend_detail.head_coach.bonus.shoot;
							case PLAYER_DATA_INDEX.DRIBBLE:						return friend_table.friend_detail.head_coach.current.dribble;
							case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return friend_table.friend_detail.head_coach.bonus.dribble;
							case PLAYER_DATA_INDEX.PASS:						return friend_table.friend_detail.head_coach.current.pass;
							case PLAYER_DATA_INDEX.PASS_BONUS:					return friend_table.friend_detail.head_coach.bonus.pass;
							case PLAYER_DATA_INDEX.PASSCUT:						return friend_table.friend_detail.head_coach.current.passcut;
							case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return friend_table.friend_detail.head_coach.bonus.passcut;
							case PLAYER_DATA_INDEX.SAVING:						return friend_table.friend_detail.head_coach.current.saving;
							case PLAYER_DATA_INDEX.SAVING_BONUS:				return friend_table.friend_detail.head_coach.bonus.saving;
							case PLAYER_DATA_INDEX.PK_SAVE:						return friend_table.friend_detail.head_coach.current.pksave;
							case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return friend_table.friend_detail.head_coach.bonus.pksave;
							case PLAYER_DATA_INDEX.FEED:						return friend_table.friend_detail.head_coach.current.feed;
							case PLAYER_DATA_INDEX.FEED_BONUS:					return friend_table.friend_detail.head_coach.bonus.feed;
							case PLAYER_DATA_INDEX.HIGH_BALL:					return friend_table.friend_detail.head_coach.current.highball;
							case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return friend_table.friend_detail.head_coach.bonus.highball;
							case PLAYER_DATA_INDEX.RESPONSE:					return friend_table.friend_detail.head_coach.current.response;
							case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return friend_table.friend_detail.head_coach.bonus.response;
							case PLAYER_DATA_INDEX.TACKLE:						return friend_table.friend_detail.head_coach.current.tackle;
							case PLAYER_DATA_INDEX.TACKLE_BONUS:				return friend_table.friend_detail.head_coach.bonus.tackle;
							case PLAYER_DATA_INDEX.POWER:						return friend_table.friend_detail.head_coach.current.power;
							case PLAYER_DATA_INDEX.POWER_BONUS:					return friend_table.friend_detail.head_coach.bonus.power;
							case PLAYER_DATA_INDEX.SPEED:						return friend_table.friend_detail.head_coach.current.speed;
							case PLAYER_DATA_INDEX.SPEED_BONUS:					return friend_table.friend_detail.head_coach.bonus.speed;
							case PLAYER_DATA_INDEX.STAMINA:						return friend_table.friend_detail.head_coach.current.stamina;
							case PLAYER_DATA_INDEX.STAMINA_BONUS:				return friend_table.friend_detail.head_coach.bonus.stamina;
							// The head coach is answered with the same attribute set as the
							// friend's players.
							case PLAYER_DATA_INDEX.LEVEL:						return friend_table.friend_detail.head_coach.level;
							case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
							case PLAYER_DATA_INDEX.SKILL_KEYMAN:				return 0 < friend_table.friend_detail.head_coach.skill_keyman_id ? friend_table.friend_detail.head_coach.skill_keyman_id : -1;
							case PLAYER_DATA_INDEX.SKILL_01:					return 0 < friend_table.friend_detail.head_coach.skill_id_1 ? friend_table.friend_detail.head_coach.skill_id_1 : -1;
							case PLAYER_DATA_INDEX.SKILL_02:					return 0 < friend_table.friend_detail.head_coach.skill_id_2 ? friend_table.friend_detail.head_coach.skill_id_2 : -1;
							case PLAYER_DATA_INDEX.SKILL_03:					return 0 < friend_table.friend_detail.head_coach.skill_id_3 ? friend_table.friend_detail.head_coach.skill_id_3 : -1;
							case PLAYER_DATA_INDEX.SKILL_04:					return 0 < friend_table.friend_detail.head_coach.skill_id_4 ? friend_table.friend_detail.head_coach.skill_id_4 : -1;
							case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return friend_table.friend_detail.head_coach.skill_keyman_level;
							case PLAYER_DATA_INDEX.SKILL_01_LV:					return friend_table.friend_detail.head_coach.skill_level_1;
							case PLAYER_DATA_INDEX.SKILL_02_LV:					return friend_table.friend_detail.head_coach.skill_level_2;
							case PLAYER_DATA_INDEX.SKILL_03_LV:					return friend_table.friend_detail.head_coach.skill_level_3;
							case PLAYER_DATA_INDEX.SKILL_04_LV:					return friend_table.friend_detail.head_coach.skill_level_4;
							case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
							case PLAYER_DATA_INDEX.PARAM_BONUS:
								{
									LdbGame.PlayerParams bonus_ = friend_table.friend_detail.head_coach.bonus;
									return
										bonus_.offense +
										bonus_.defence +
										bonus_.shoot +
										bonus_.dribble +
										bonus_.pass +
										bonus_.passcut +
										bonus_.saving +
										bonus_.pksave +
										bonus_.feed +
										bonus_.highball +
										bonus_.response +
										bonus_.tackle +
										bonus_.power +
										bonus_.speed +
										bonus_.stamina;
								}
							case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
							// The coach skill of the head coach is returned as stored, without -1
							// mapping.
							case PLAYER_DATA_INDEX.COACH_SKILL:					return friend_table.friend_detail.head_coach.skill_coach;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return (friend_table.friend_detail.head_coach.team_color != null && 0 < friend_table.friend_detail.head_coach.team_color.Length) ? friend_table.friend_detail.head_coach.team_color[0].id : -1;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return (friend_table.friend_detail.head_coach.team_color != null && 0 < friend_table.friend_detail.head_coach.team_color.Length) ? friend_table.friend_detail.head_coach.team_color[0].level : -1;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return (friend_table.friend_detail.head_coach.team_color != null && 1 < friend_table.friend_detail.head_coach.team_color.Length) ? friend_table.friend_detail.head_coach.team_color[1].id : -1;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return (friend_table.friend_detail.head_coach.team_color != null && 1 < friend_table.friend_detail.head_coach.team_color.Length) ? friend_table.friend_detail.head_coach.team_color[1].level : -1;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return (friend_table.friend_detail.head_coach.team_color != null && 2 < friend_table.friend_detail.head_coach.team_color.Length) ? friend_table.friend_detail.head_coach.team_color[2].id : -1;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return (friend_table.friend_detail.head_coach.team_color != null && 2 < friend_table.friend_detail.head_coach.team_color.Length) ? friend_table.friend_detail.head_coach.team_color[2].level : -1;
							case PLAYER_DATA_INDEX.COST_UP:						return friend_table.friend_detail.head_coach.current.costup;
							case PLAYER_DATA_INDEX.COST_UP_BONUS:				return friend_table.friend_detail.head_coach.bonus.costup;
							case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return friend_table.friend_detail.head_coach.current.costup + friend_table.friend_detail.head_coach.bonus.costup;
							}
							// The head coach's master id forwards any attribute without a case.
							master_id = friend_table.friend_detail.head_coach.player_id;
						}
					}
				}
			}

			// Players of the current match's own side are searched next, by management id, with
			// the order taken from my_players.
			if ( 0 > master_id )
			{
				// 試合の自チーム
				if ( game_table != null )
				{
					LdbGame.GamePlayer[] gamearr_ = game_table.my_players;
					if (gamearr_ != null)
					{
						// The loop checks each entry in turn and stops at the first match.
						for (int i=0;i<gamearr_.Length;i++)
						{
							if ( player_id == gamearr_[i].player_mng_id )
							{
								if (index == PLAYER_DATA_INDEX.GET_ORDER) {
									// index自体をランキングとして使いたい時
									return i;
								}
								switch (index) {
								case PLAYER_DATA_INDEX.OFFENCE:						return gamearr_[i].current.offense;
								case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return gamearr_[i].bonus.offense;
								case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return gamearr_[i].current.offense + gamearr_[i].bonus.offense;
								case PLAYER_DATA_INDEX.DEFENCE:						return gamearr_[i].current.defence;
								case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return gamearr_[i].bonus.defence;
								case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return gamearr_[i].current.defence + gamearr_[i].bonus.defence;
								case PLAYER_DATA_INDEX.SHOOT:						return gamearr_[i].current.shoot;
								case PLAYER_DATA_INDEX.SHOOT_BONUS:					return gamearr_[i].bonus.shoot;
								case PLAYER_DATA_INDEX.DRIBBLE:						return gamearr_[i].current.dribble;
								case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return gamearr_[i].bonus.dribble;
								case PLAYER_DATA_INDEX.PASS:						return gamearr_[i].current.pass;
								case PLAYER_DATA_INDEX.PASS_BONUS:					return gamearr_[i].bonus.pass;
								case PLAYER_DATA_INDEX.PASSCUT:						return gamearr_[i].current.passcut;
								case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return gamearr_[i].bonus.passcut;
								case PLAYER_DATA_INDEX.SAVING:						return gamearr_[i].current.saving;
								case PLAYER_DATA_INDEX.SAVING_BONUS:				return gamearr_[i].bonus.saving;
								case PLAYER_DATA_INDEX.PK_SAVE:						return gamearr_[i].current.pksave;
								case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return gamearr_[i].bonus.pksave;
								case PLAYER_DATA_INDEX.FEED:						return gamearr_[i].current.feed;
								case PLAYER_DATA_INDEX.FEED_BONUS:					return gamearr_[i].bonus.feed;
								case PLAYER_DATA_INDEX.HIGH_BALL:					return gamearr_[i].current.highball;
								case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return gamearr_[i].bonus.highball;
								case PLAYER_DATA_INDEX.RESPONSE:					return gamearr_[i].current.response;
								case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return gamearr_[i].bonus.response;
								case PLAYER_DATA_INDEX.TACKLE:						return gamearr_[i].current.tackle;
								case PLAYER_DATA_INDEX.TACKLE_BONUS:				return gamearr_[i].bonus.tackle;
								case PLAYER_DATA_INDEX.POWER:						return gamearr_[i].current.power;
								case PLAYER_DATA_INDEX.POWER_BONUS:					return gamearr_[i].bonus.power;
								case PLAYER_DATA_INDEX.SPEED:						return gamearr_[i].current.speed;
								case PLAYER_DATA_INDEX.SPEED_BONUS:					return gamearr_[i].bonus.speed;
								case PLAYER_DATA_INDEX.STAMINA:						return gamearr_[i].current.stamina;
								case PLAYER_DATA_INDEX.STAMINA_BONUS:				return gamearr_[i].bonus.stamina;
								// Level and stats reflect the match record for the own side.
								case PLAYER_DATA_INDEX.LEVEL:						return gamearr_[i].level;
								case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
								// Key-player and numbered skill ids are mapped to -1 when not
								// positive, the same as in the friend branch.
								case PLAYER_DATA_INDEX.SKILL_KEYMAN:				return 0 < gamearr_[i].skill_keyman_id ? gamearr_[i].skill_keyman_id : -1;
								case PLAYER_DATA_INDEX.SKILL_01:					return 0 < gamearr_[i].skill_id_1 ? gamearr_[i].skill_id_1 : -1;
								case PLAYER_DATA_INDEX.SKILL_02:					return 0 < gamearr_[i].skill_id_2 ? gamearr_[i].skill_id_2 : -1;
								case PLAYER_DATA_INDEX.SKILL_03:					return 0 < gamearr_[i].skill_id_3 ? gamearr_[i].skill_id_3 : -1;
								case PLAYER_DATA_INDEX.SKILL_04:					return 0 < gamearr_[i].skill_id_4 ? gamearr_[i].skill_id_4 : -1;
								case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return gamearr_[i].skill_keyman_level;
								case PLAYER_DATA_INDEX.SKILL_01_LV:					return gamearr_[i].skill_level_1;
								case PLAYER_DATA_INDEX.SKILL_02_LV:					return gamearr_[i].skill_level_2;
								case PLAYER_DATA_INDEX.SKILL_03_LV:					return gamearr_[i].skill_level_3;
								case PLAYER_DATA_INDEX.SKILL_04_LV:					return gamearr_[i].skill_level_4;
								case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
								case PLAYER_DATA_INDEX.PARAM_BONUS:
									{
										LdbGame.PlayerParams bonus_ = gamearr_[i].bonus;
										return
											bonus_.offense +
											bonus_.defence +
											bonus_.shoot +
											bonus_.dribble +
											bonus_.pass +
											bonus_.passcut +
											bonus_.saving +
											bonus_.pksave +
											bonus_.feed +
											bonus_.highball +
											bonus_.response +
											bonus_.tackle +
											bonus_.power +
											bonus_.speed +
											bonus_.stamina;
									}
								case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
								case PLAYER_DATA_INDEX.COACH_SKILL:					return gamearr_[i].skill_coach;
								// Here team_color.Length is read without a null test, so
								// team_color must be non-null when these cases are asked. The
								// friend and profile branches test for null.
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return gamearr_[i].team_color.Length < 1 ? -1 : gamearr_[i].team_color[0].id;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return gamearr_[i].team_color.Length < 1 ? -1 : gamearr_[i].team_color[0].level;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return gamearr_[i].team_color.Length < 2 ? -1 : gamearr_[i].team_color[1].id;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return gamearr_[i].team_color.Length < 2 ? -1 : gamearr_[i].team_color[1].level;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return gamearr_[i].team_color.Length < 3 ? -1 : gamearr_[i].team_color[2].id;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return gamearr_[i].team_color.Length < 3 ? -1 : gamearr_[i].team_color[2].level;
								// Cost-up cases read the match record; COST_UP_TOTAL adds current
								// and bonus.
								case PLAYER_DATA_INDEX.COST_UP:						return gamearr_[i].current.costup;
								case PLAYER_DATA_INDEX.COST_UP_BONUS:				return gamearr_[i].bonus.costup;
								case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return gamearr_[i].current.costup + gamearr_[i].bonus.costup;
								}
								// The master id covers unanswered attributes, and break keeps the
								// first match in my_players.
								master_id = gamearr_[i].player_id;
								break;
							}
						}
					}
				}
			}

			// Opponents are searched here by management id. The rival path at the top reads the
			// same op_players array by position instead.
			if ( 0 > master_id )
			{
				// 対戦相手
				if ( game_table != null )
				{
					LdbGame.GamePlayer[] gamearr_ = game_table.op_players;
					if (gamearr_ != null)
					{
						for (int i=0;i<gamearr_.Length;i++)
						{
							if ( player_id == gamearr_[i].player_mng_id )
							{
								// The order is the opponent's position in op_players, the same
								// number the rival path takes as its player_id.
								if (index == PLAYER_DATA_INDEX.GET_ORDER) {
									// index自体をランキングとして使いたい時
									return i;
								}
								switch (index) {
								case PLAYER_DATA_INDEX.OFFENCE:						return gamearr_[i].current.offense;
								case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return gamearr_[i].bonus.offense;
								case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return gamearr_[i].current.offense + gamearr_[i].bonus.offense;
								case PLAYER_DATA_INDEX.DEFENCE:						return gamearr_[i].current.defence;
								case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return gamearr_[i].bonus.defence;
								case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return gamearr_[i].current.defence + gamearr_[i].bonus.defence;
								case PLAYER_DATA_INDEX.SHOOT:						return gamearr_[i].current.shoot;
								case PLAYER_DATA_INDEX.SHOOT_BONUS:					return gamearr_[i].bonus.shoot;
								case PLAYER_DATA_INDEX.DRIBBLE:						return gamearr_[i].current.dribble;
								case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return gamearr_[i].bonus.dribble;
								case PLAYER_DATA_INDEX.PASS:						return gamearr_[i].current.pass;
								case PLAYER_DATA_INDEX.PASS_BONUS:					return gamearr_[i].bonus.pass;
								case PLAYER_DATA_INDEX.PASSCUT:						return gamearr_[i].current.passcut;
								case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return gamearr_[i].bonus.passcut;
								case PLAYER_DATA_INDEX.SAVING:						return gamearr_[i].current.saving;
								case PLAYER_DATA_INDEX.SAVING_BONUS:				return gamearr_[i].bonus.saving;
								case PLAYER_DATA_INDEX.PK_SAVE:						return gamearr_[i].current.pksave;
								case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return gamearr_[i].bonus.pksave;
								case PLAYER_DATA_INDEX.FEED:						return gamearr_[i].current.feed;
								case PLAYER_DATA_INDEX.FEED_BONUS:					return gamearr_[i].bonus.feed;
								case PLAYER_DATA_INDEX.HIGH_BALL:					return gamearr_[i].current.highball;
								case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return gamearr_[i].bonus.highball;
								case PLAYER_DATA_INDEX.RESPONSE:					return gamearr_[i].current.response;
								case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return gamearr_[i].bonus.response;
								case PLAYER_DATA_INDEX.TACKLE:						return gamearr_[i].current.tackle;
								case PLAYER_DATA_INDEX.TACKLE_BONUS:				return gamearr_[i].bonus.tackle;
								case PLAYER_DATA_INDEX.POWER:						return gamearr_[i].current.power;
								case PLAYER_DATA_INDEX.POWER_BONUS:					return gamearr_[i].bonus.power;
								case PLAYER_DATA_INDEX.SPEED:						return gamearr_[i].current.speed;
								case PLAYER_DATA_INDEX.SPEED_BONUS:					return gamearr_[i].bonus.speed;
								case PLAYER_DATA_INDEX.STAMINA:						return gamearr_[i].current.stamina;
								case PLAYER_DATA_INDEX.STAMINA_BONUS:				return gamearr_[i].bonus.stamina;
								case PLAYER_DATA_INDEX.LEVEL:						return gamearr_[i].level;
								case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
								// Unlike the rival path, this branch answers skill ids from the
								// record, mapped to -1 when not positive.
								case PLAYER_DATA_INDEX.SKILL_KEYMAN:				return 0 < gamearr_[i].skill_keyman_id ? gamearr_[i].skill_keyman_id : -1;
								case PLAYER_DATA_INDEX.SKILL_01:					return 0 < gamearr_[i].skill_id_1 ? gamearr_[i].skill_id_1 : -1;
								case PLAYER_DATA_INDEX.SKILL_02:					return 0 < gamearr_[i].skill_id_2 ? gamearr_[i].skill_id_2 : -1;
								case PLAYER_DATA_INDEX.SKILL_03:					return 0 < gamearr_[i].skill_id_3 ? gamearr_[i].skill_id_3 : -1;
								case PLAYER_DATA_INDEX.SKILL_04:					return 0 < gamearr_[i].skill_id_4 ? gamearr_[i].skill_id_4 : -1;
								case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return gamearr_[i].skill_keyman_level;
								case PLAYER_DATA_INDEX.SKILL_01_LV:					return gamearr_[i].skill_level_1;
								case PLAYER_DATA_INDEX.SKILL_02_LV:					return gamearr_[i].skill_level_2;
								case PLAYER_DATA_INDEX.SKILL_03_LV:					return gamearr_[i].skill_level_3;
								case PLAYER_DATA_INDEX.SKILL_04_LV:					return gamearr_[i].skill_level_4;
								// PARAM_TOTAL uses the management id here, while the rival path
								// passes the position.
								case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
								case PLAYER_DATA_INDEX.PARAM_BONUS:
									{
										LdbGame.PlayerParams bonus_ = gamearr_[i].bonus;
										return
											bonus_.offense +
											bonus_.defence +
											bonus_.shoot +
											bonus_.dribble +
											bonus_.pass +
											bonus_.passcut +
											bonus_.saving +
											bonus_.pksave +
											bonus_.feed +
											bonus_.highball +
											bonus_.response +
											bonus_.tackle +
											bonus_.power +
											bonus_.speed +
											bonus_.stamina;
									}
								case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
								case PLAYER_DATA_INDEX.COACH_SKILL:					return gamearr_[i].skill_coach;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return gamearr_[i].team_color.Length < 1 ? -1 : gamearr_[i].team_color[0].id;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return gamearr_[i].team_color.Length < 1 ? -1 : gamearr_[i].team_color[0].level;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return gamearr_[i].team_color.Length < 2 ? -1 : gamearr_[i].team_color[1].id;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return gamearr_[i].team_color.Length < 2 ? -1 : gamearr_[i].team_color[1].level;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return gamearr_[i].team_color.Length < 3 ? -1 : gamearr_[i].team_color[2].id;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return gamearr_[i].team_color.Length < 3 ? -1 : gamearr_[i].team_color[2].level;
								case PLAYER_DATA_INDEX.COST_UP:						return gamearr_[i].current.costup;
								case PLAYER_DATA_INDEX.COST_UP_BONUS:				return gamearr_[i].bonus.costup;
								case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return gamearr_[i].current.costup + gamearr_[i].bonus.costup;
								}
								// The opponent's master id forwards unanswered attributes, and
								// break stops at the first match.
								master_id = gamearr_[i].player_id;
								break;
							}
						}
					}
				}
			}

			// League adversaries come next. Each adversary exposes one key player through keyman_
			// fields, and only that player can match.
			if ( 0 > master_id )
			{
				if ( lige_table != null )
				{
					LdbLeague2.Adversary[] advarr_ = lige_table.adversary;
					// A null adversary array skips this source.
					if (advarr_ != null)
					{
						for (int i=0;i<advarr_.Length;i++)
						{
							// Only the key player's management id is compared.
							if ( player_id == advarr_[i].keyman_player_mng_id )
							{
								// The order is the adversary's position in the adversary array.
								if (index == PLAYER_DATA_INDEX.GET_ORDER) {
									// index自体をランキングとして使いたい時
									return i;
								}
								// This switch is narrower than the others. It has no case for
								// FAVORITE_LOCKED, SKILL_KEYMAN, SKILL_04, SKILL_04_LV,
								// PARAM_TOTAL, PARAM_BONUS, LIMIT_BRAKE_COUNT, COACH_SKILL, team
								// colour or cost-up. Those attributes go to the master lookup with
								// keyman_player_id.
								switch (index) {
								case PLAYER_DATA_INDEX.OFFENCE:							return advarr_[i].keyman_current.offense;
								case PLAYER_DATA_INDEX.OFFENCE_BONUS:					return advarr_[i].keyman_bonus.offense;
								// Totals add keyman_current and keyman_bonus: 40 and 5 give 45.
								case PLAYER_DATA_INDEX.OFFENCE_TOTAL:					return advarr_[i].keyman_current.offense + advarr_[i].keyman_bonus.offense;
								case PLAYER_DATA_INDEX.DEFENCE:							return advarr_[i].keyman_current.defence;
								case PLAYER_DATA_INDEX.DEFENCE_BONUS:					return advarr_[i].keyman_bonus.defence;
								case PLAYER_DATA_INDEX.DEFENCE_TOTAL:					return advarr_[i].keyman_current.defence + advarr_[i].keyman_bonus.defence;
								case PLAYER_DATA_INDEX.SHOOT:							return advarr_[i].keyman_current.shoot;
								case PLAYER_DATA_INDEX.SHOOT_BONUS:						return advarr_[i].keyman_bonus.shoot;
								case PLAYER_DATA_INDEX.DRIBBLE:							return advarr_[i].keyman_current.dribble;
								case PLAYER_DATA_INDEX.DRIBBLE_BONUS:					return advarr_[i].keyman_bonus.dribble;
								case PLAYER_DATA_INDEX.PASS:							return advarr_[i].keyman_current.pass;
								case PLAYER_DATA_INDEX.PASS_BONUS:						return advarr_[i].keyman_bonus.pass;
								case PLAYER_DATA_INDEX.PASSCUT:							return advarr_[i].keyman_current.passcut;
								case PLAYER_DATA_INDEX.PASSCUT_BONUS:					return advarr_[i].keyman_bonus.passcut;
								case PLAYER_DATA_INDEX.SAVING:							return advarr_[i].keyman_current.saving;
								case PLAYER_DATA_INDEX.SAVING_BONUS:					return advarr_[i].keyman_bonus.saving;
								case PLAYER_DATA_INDEX.PK_SAVE:							return advarr_[i].keyman_current.pksave;
								case PLAYER_DATA_INDEX.PK_SAVE_BONUS:					return advarr_[i].keyman_bonus.pksave;
								case PLAYER_DATA_INDEX.FEED:							return advarr_[i].keyman_current.feed;
								case PLAYER_DATA_INDEX.FEED_BONUS:						return advarr_[i].keyman_bonus.feed;
								case PLAYER_DATA_INDEX.HIGH_BALL:						return advarr_[i].keyman_current.highball;
								case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:					return advarr_[i].keyman_bonus.highball;
								case PLAYER_DATA_INDEX.RESPONSE:						return advarr_[i].keyman_current.response;
								case PLAYER_DATA_INDEX.RESPONSE_BONUS:					return advarr_[i].keyman_bonus.response;
								case PLAYER_DATA_INDEX.TACKLE:							return advarr_[i].keyman_current.tackle;
								case PLAYER_DATA_INDEX.TACKLE_BONUS:					return advarr_[i].keyman_bonus.tackle;
								case PLAYER_DATA_INDEX.POWER:							return advarr_[i].keyman_current.power;
								case PLAYER_DATA_INDEX.POWER_BONUS:						return advarr_[i].keyman_bonus.power;
								case PLAYER_DATA_INDEX.SPEED:							return advarr_[i].keyman_current.speed;
								case PLAYER_DATA_INDEX.SPEED_BONUS:						return advarr_[i].keyman_bonus.speed;
								case PLAYER_DATA_INDEX.STAMINA:							return advarr_[i].keyman_current.stamina;
								case PLAYER_DATA_INDEX.STAMINA_BONUS:					return advarr_[i].keyman_bonus.stamina;
								// Level comes from keyman_level on the adversary.
								case PLAYER_DATA_INDEX.LEVEL:							return advarr_[i].keyman_level;
								// The adversary record has only three skill slots, and each id is
								// mapped to -1 when not positive.
								case PLAYER_DATA_INDEX.SKILL_01:						return 0 < advarr_[i].keyman_skill_1_id ? advarr_[i].keyman_skill_1_id : -1;
								case PLAYER_DATA_INDEX.SKILL_02:						return 0 < advarr_[i].keyman_skill_2_id ? advarr_[i].keyman_skill_2_id : -1;
								case PLAYER_DATA_INDEX.SKILL_03:						return 0 < advarr_[i].keyman_skill_3_id ? advarr_[i].keyman_skill_3_id : -1;
								// The key-player skill level is fixed at 0 rather than read from
								// the adversary.
								case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:					return 0;
								case PLAYER_DATA_INDEX.SKILL_01_LV:						return advarr_[i].keyman_skill_1_level;
								case PLAYER_DATA_INDEX.SKILL_02_LV:						return advarr_[i].keyman_skill_2_level;
								case PLAYER_DATA_INDEX.SKILL_03_LV:						return advarr_[i].keyman_skill_3_level;
								}
								// keyman_player_id forwards unanswered attributes, and break stops
								// at the first adversary whose key player matches.
								master_id = advarr_[i].keyman_player_id;
								break;
							}
						}
					}
				}
			}

			// The profile team is the last source: starters, then bench, then head coach, each
			// tried only while master_id is negative.
			if ( 0 > master_id )
			{
				if ( profile_table != null )
				{
					// プロフィールのチーム
					LdbGame.GamePlayer[] gamearr_ = profile_table.team_profile.players;
					// team_profile is dereferenced without a test, so it must be present whenever
					// profile_table is.
					if (gamearr_ != null)
					{
						for (int i=0;i<gamearr_.Length;i++)
						{
							if ( player_id == gamearr_[i].player_mng_id )
							{
								// The order is the position among the profile's starting players.
								if (index == PLAYER_DATA_INDEX.GET_ORDER) {
									// index自体をランキングとして使いたい時
									return i;
								}
								switch (index) {
								case PLAYER_DATA_INDEX.OFFENCE:						return gamearr_[i].current.offense;
								case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return gamearr_[i].bonus.offense;
								case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return gamearr_[i].current.offense + gamearr_[i].bonus.offense;
								case PLAYER_DATA_INDEX.DEFENCE:						return gamearr_[i].current.defence;
								case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return gamearr_[i].bonus.defence;
								case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return gamearr_[i].current.defence + gamearr_[i].bonus.defence;
								case PLAYER_DATA_INDEX.SHOOT:						return gamearr_[i].current.shoot;
								case PLAYER_DATA_INDEX.SHOOT_BONUS:					return gamearr_[i].bonus.shoot;
								case PLAYER_DATA_INDEX.DRIBBLE:						return gamearr_[i].current.dribble;
								case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return gamearr_[i].bonus.dribble;
								case PLAYER_DATA_INDEX.PASS:						return gamearr_[i].current.pass;
								case PLAYER_DATA_INDEX.PASS_BONUS:					return gamearr_[i].bonus.pass;
								case PLAYER_DATA_INDEX.PASSCUT:						return gamearr_[i].current.passcut;
								case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return gamearr_[i].bonus.passcut;
								case PLAYER_DATA_INDEX.SAVING:						return gamearr_[i].current.saving;
								case PLAYER_DATA_INDEX.SAVING_BONUS:				return gamearr_[i].bonus.saving;
								case PLAYER_DATA_INDEX.PK_SAVE:						return gamearr_[i].current.pksave;
								case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return gamearr_[i].bonus.pksave;
								case PLAYER_DATA_INDEX.FEED:						return gamearr_[i].current.feed;
								case PLAYER_DATA_INDEX.FEED_BONUS:					return gamearr_[i].bonus.feed;
								case PLAYER_DATA_INDEX.HIGH_BALL:					return gamearr_[i].current.highball;
								case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return gamearr_[i].bonus.highball;
								case PLAYER_DATA_INDEX.RESPONSE:					return gamearr_[i].current.response;
								case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return gamearr_[i].bonus.response;
								case PLAYER_DATA_INDEX.TACKLE:						return gamearr_[i].current.tackle;
								case PLAYER_DATA_INDEX.TACKLE_BONUS:				return gamearr_[i].bonus.tackle;
								case PLAYER_DATA_INDEX.POWER:						return gamearr_[i].current.power;
								case PLAYER_DATA_INDEX.POWER_BONUS:					return gamearr_[i].bonus.power;
								case PLAYER_DATA_INDEX.SPEED:						return gamearr_[i].current.speed;
								case PLAYER_DATA_INDEX.SPEED_BONUS:					return gamearr_[i].bonus.speed;
								case PLAYER_DATA_INDEX.STAMINA:						return gamearr_[i].current.stamina;
								case PLAYER_DATA_INDEX.STAMINA_BONUS:				return gamearr_[i].bonus.stamina;
								// Level and stats come from the profile's record for that player.
								case PLAYER_DATA_INDEX.LEVEL:						return gamearr_[i].level;
								case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
								case PLAYER_DATA_INDEX.SKILL_KEYMAN:				return 0 < gamearr_[i].skill_keyman_id ? gamearr_[i].skill_keyman_id : -1;
								case PLAYER_DATA_INDEX.SKILL_01:					return 0 < gamearr_[i].skill_id_1 ? gamearr_[i].skill_id_1 : -1;
								case PLAYER_DATA_INDEX.SKILL_02:					return 0 < gamearr_[i].skill_id_2 ? gamearr_[i].skill_id_2 : -1;
								case PLAYER_DATA_INDEX.SKILL_03:					return 0 < gamearr_[i].skill_id_3 ? gamearr_[i].skill_id_3 : -1;
								case PLAYER_DATA_INDEX.SKILL_04:					return 0 < gamearr_[i].skill_id_4 ? gamearr_[i].skill_id_4 : -1;
								case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return gamearr_[i].skill_keyman_level;
								case PLAYER_DATA_INDEX.SKILL_01_LV:					return gamearr_[i].skill_level_1;
								case PLAYER_DATA_INDEX.SKILL_02_LV:					return gamearr_[i].skill_level_2;
								case PLAYER_DATA_INDEX.SKILL_03_LV:					return gamearr_[i].skill_level_3;
								case PLAYER_DATA_INDEX.SKILL_04_LV:					return gamearr_[i].skill_level_4;
								case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
								case PLAYER_DATA_INDEX.PARAM_BONUS:
									{
										LdbGame.PlayerParams bonus_ = gamearr_[i].bonus;
										return
											bonus_.offense +
											bonus_.defence +
											bonus_.shoot +
											bonus_.dribble +
											bonus_.pass +
											bonus_.passcut +
											bonus_.saving +
											bonus_.pksave +
											bonus_.feed +
											bonus_.highball +
											bonus_.response +
											bonus_.tackle +
											bonus_.power +
											bonus_.speed +
											bonus_.stamina;
									}
								case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
								// The coach skill is returned as stored for profile players.
								case PLAYER_DATA_INDEX.COACH_SKILL:					return gamearr_[i].skill_coach;
								// Profile records may carry a null team_color. The null and length
								// tests return -1 for any absent slot, so slot 1 with an empty
								// array gives -1.
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return (gamearr_[i].team_color != null && 0 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[0].id : -1;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return (gamearr_[i].team_color != null && 0 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[0].level : -1;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return (gamearr_[i].team_color != null && 1 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[1].id : -1;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return (gamearr_[i].team_color != null && 1 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[1].level : -1;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return (gamearr_[i].team_color != null && 2 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[2].id : -1;
								case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return (gamearr_[i].team_color != null && 2 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[2].level : -1;
								case PLAYER_DATA_INDEX.COST_UP:						return gamearr_[i].current.costup;
								case PLAYER_DATA_INDEX.COST_UP_BONUS:				return gamearr_[i].bonus.costup;
								case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return gamearr_[i].current.costup + gamearr_[i].bonus.costup;
								}
								// The profile starter's master id forwards unanswered attributes,
								// and break keeps the first match.
								master_id = gamearr_[i].player_id;
								break;
							}
						}
					}
					// The profile bench is searched only if no profile starter matched.
					if ( 0 > master_id )
					{
						// 控え
						gamearr_ = profile_table.team_profile.bench_players;
						if (gamearr_ != null)
						{
							for (int i=0;i<gamearr_.Length;i++)
							{
								if ( player_id == gamearr_[i].player_mng_id )
								{
									// Bench order counts from 0 within bench_players.
									if (index == PLAYER_DATA_INDEX.GET_ORDER) {
										// index自体をランキングとして使いたい時
										return i;
									}
									switch (index) {
									case PLAYER_DATA_INDEX.OFFENCE:						return gamearr_[i].current.offense;
									case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return gamearr_[i].bonus.offense;
									case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return gamearr_[i].current.offense + gamearr_[i].bonus.offense;
									case PLAYER_DATA_INDEX.DEFENCE:						return gamearr_[i].current.defence;
									case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return gamearr_[i].bonus.defence;
									case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return gamearr_[i].current.defence + gamearr_[i].bonus.defence;
									case PLAYER_DATA_INDEX.SHOOT:						return gamearr_[i].current.shoot;
									case PLAYER_DATA_INDEX.SHOOT_BONUS:					return gamearr_[i].bonus.shoot;
									case PLAYER_DATA_INDEX.DRIBBLE:						return gamearr_[i].current.dribble;
									case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return gamearr_[i].bonus.dribble;
									case PLAYER_DATA_INDEX.PASS:						return gamearr_[i].current.pass;
									case PLAYER_DATA_INDEX.PASS_BONUS:					return gamearr_[i].bonus.pass;
									case PLAYER_DATA_INDEX.PASSCUT:						return gamearr_[i].current.passcut;
									case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return gamearr_[i].bonus.passcut;
									case PLAYER_DATA_INDEX.SAVING:						return gamearr_[i].current.saving;
									case PLAYER_DATA_INDEX.SAVING_BONUS:				return gamearr_[i].bonus.saving;
									case PLAYER_DATA_INDEX.PK_SAVE:						return gamearr_[i].current.pksave;
									case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return gamearr_[i].bonus.pksave;
									case PLAYER_DATA_INDEX.FEED:						return gamearr_[i].current.feed;
									case PLAYER_DATA_INDEX.FEED_BONUS:					return gamearr_[i].bonus.feed;
									case PLAYER_DATA_INDEX.HIGH_BALL:					return gamearr_[i].current.highball;
									case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return gamearr_[i].bonus.highball;
									case PLAYER_DATA_INDEX.RESPONSE:					return gamearr_[i].current.response;
									case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return gamearr_[i].bonus.response;
									case PLAYER_DATA_INDEX.TACKLE:						return gamearr_[i].current.tackle;
									case PLAYER_DATA_INDEX.TACKLE_BONUS:				return gamearr_[i].bonus.tackle;
									case PLAYER_DATA_INDEX.POWER:						return gamearr_[i].current.power;
									case PLAYER_DATA_INDEX.POWER_BONUS:					return gamearr_[i].bonus.power;
									case PLAYER_DATA_INDEX.SPEED:						return gamearr_[i].current.speed;
									case PLAYER_DATA_INDEX.SPEED_BONUS:					return gamearr_[i].bonus.speed;
									case PLAYER_DATA_INDEX.STAMINA:						return gamearr_[i].current.stamina;
									case PLAYER_DATA_INDEX.STAMINA_BONUS:				return gamearr_[i].bonus.stamina;
									case PLAYER_DATA_INDEX.LEVEL:						return gamearr_[i].level;
									case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
									case PLAYER_DATA_INDEX.SKILL_KEYMAN:				return 0 < gamearr_[i].skill_keyman_id ? gamearr_[i].skill_keyman_id : -1;
									case PLAYER_DATA_INDEX.SKILL_01:					return 0 < gamearr_[i].skill_id_1 ? gamearr_[i].skill_id_1 : -1;
									case PLAYER_DATA_INDEX.SKILL_02:					return 0 < gamearr_[i].skill_id_2 ? gamearr_[i].skill_id_2 : -1;
									case PLAYER_DATA_INDEX.SKILL_03:					return 0 < gamearr_[i].skill_id_3 ? gamearr_[i].skill_id_3 : -1;
									case PLAYER_DATA_INDEX.SKILL_04:					return 0 < gamearr_[i].skill_id_4 ? gamearr_[i].skill_id_4 : -1;
									case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return gamearr_[i].skill_keyman_level;
									case PLAYER_DATA_INDEX.SKILL_01_LV:					return gamearr_[i].skill_level_1;
									case PLAYER_DATA_INDEX.SKILL_02_LV:					return gamearr_[i].skill_level_2;
									case PLAYER_DATA_INDEX.SKILL_03_LV:					return gamearr_[i].skill_level_3;
									case PLAYER_DATA_INDEX.SKILL_04_LV:					return gamearr_[i].skill_level_4;
									case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
									case PLAYER_DATA_INDEX.PARAM_BONUS:
										{
											LdbGame.PlayerParams bonus_ = gamearr_[i].bonus;
											return
												bonus_.offense +
												bonus_.defence +
												bonus_.shoot +
												bonus_.dribble +
												bonus_.pass +
												bonus_.passcut +
												bonus_.saving +
												bonus_.pksave +
												bonus_.feed +
												bonus_.highball +
												bonus_.response +
												bonus_.tackle +
												bonus_.power +
												bonus_.speed +
												bonus_.stamina;
										}
									case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
									// Bench entries are answered with the same attribute set as
									// profile starters.
									case PLAYER_DATA_INDEX.COACH_SKILL:					return gamearr_[i].skill_coach;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return (gamearr_[i].team_color != null && 0 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[0].id : -1;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return (gamearr_[i].team_color != null && 0 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[0].level : -1;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return (gamearr_[i].team_color != null && 1 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[1].id : -1;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return (gamearr_[i].team_color != null && 1 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[1].level : -1;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return (gamearr_[i].team_color != null && 2 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[2].id : -1;
									case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return (gamearr_[i].team_color != null && 2 < gamearr_[i].team_color.Length) ? gamearr_[i].team_color[2].level : -1;
									case PLAYER_DATA_INDEX.COST_UP:						return gamearr_[i].current.costup;
									case PLAYER_DATA_INDEX.COST_UP_BONUS:				return gamearr_[i].bonus.costup;
									case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return gamearr_[i].current.costup + gamearr_[i].bonus.costup;
									}
									// The bench player's master id forwards unanswered attributes.
									master_id = gamearr_[i].player_id;
									break;
								}
							}
						}
					}
					// The profile head coach is the final candidate before the null result.
					if ( 0 > master_id )
					{
						// 監督
						if ( player_id == profile_table.team_profile.head_coach.player_mng_id )
						{
							// The head coach's order is 0.
							if (index == PLAYER_DATA_INDEX.GET_ORDER) {
								// index自体をランキングとして使いたい時
								return 0;
							}
							switch (index) {
							case PLAYER_DATA_INDEX.OFFENCE:						return profile_table.team_profile.head_coach.current.offense;
							case PLAYER_DATA_INDEX.OFFENCE_BONUS:				return profile_table.team_profile.head_coach.bonus.offense;
							case PLAYER_DATA_INDEX.OFFENCE_TOTAL:				return profile_table.team_profile.head_coach.current.offense + profile_table.team_profile.head_coach.bonus.offense;
							case PLAYER_DATA_INDEX.DEFENCE:						return profile_table.team_profile.head_coach.current.defence;
							case PLAYER_DATA_INDEX.DEFENCE_BONUS:				return profile_table.team_profile.head_coach.bonus.defence;
							case PLAYER_DATA_INDEX.DEFENCE_TOTAL:				return profile_table.team_profile.head_coach.current.defence + profile_table.team_profile.head_coach.bonus.defence;
							case PLAYER_DATA_INDEX.SHOOT:						return profile_table.team_profile.head_coach.current.shoot;
							case PLAYER_DATA_INDEX.SHOOT_BONUS:					return profile_table.team_profile.head_coach.bonus.shoot;
							case PLAYER_DATA_INDEX.DRIBBLE:						return profile_table.team_profile.head_coach.current.dribble;
							case PLAYER_DATA_INDEX.DRIBBLE_BONUS:				return profile_table.team_profile.head_coach.bonus.dribble;
							case PLAYER_DATA_INDEX.PASS:						return profile_table.team_profile.head_coach.current.pass;
							case PLAYER_DATA_INDEX.PASS_BONUS:					return profile_table.team_profile.head_coach.bonus.pass;
							case PLAYER_DATA_INDEX.PASSCUT:						return profile_table.team_profile.head_coach.current.passcut;
							case PLAYER_DATA_INDEX.PASSCUT_BONUS:				return profile_table.team_profile.head_coach.bonus.passcut;
							case PLAYER_DATA_INDEX.SAVING:						return profile_table.team_profile.head_coach.current.saving;
							case PLAYER_DATA_INDEX.SAVING_BONUS:				return profile_table.team_profile.head_coach.bonus.saving;
							case PLAYER_DATA_INDEX.PK_SAVE:						return profile_table.team_profile.head_coach.current.pksave;
							case PLAYER_DATA_INDEX.PK_SAVE_BONUS:				return profile_table.team_profile.head_coach.bonus.pksave;
							case PLAYER_DATA_INDEX.FEED:						return profile_table.team_profile.head_coach.current.feed;
							case PLAYER_DATA_INDEX.FEED_BONUS:					return profile_table.team_profile.head_coach.bonus.feed;
							case PLAYER_DATA_INDEX.HIGH_BALL:					return profile_table.team_profile.head_coach.current.highball;
							case PLAYER_DATA_INDEX.HIGH_BALL_BONUS:				return profile_table.team_profile.head_coach.bonus.highball;
							case PLAYER_DATA_INDEX.RESPONSE:					return profile_table.team_profile.head_coach.current.response;
							case PLAYER_DATA_INDEX.RESPONSE_BONUS:				return profile_table.team_profile.head_coach.bonus.response;
							case PLAYER_DATA_INDEX.TACKLE:						return profile_table.team_profile.head_coach.current.tackle;
							case PLAYER_DATA_INDEX.TACKLE_BONUS:				return profile_table.team_profile.head_coach.bonus.tackle;
							case PLAYER_DATA_INDEX.POWER:						return profile_table.team_profile.head_coach.current.power;
							case PLAYER_DATA_INDEX.POWER_BONUS:					return profile_table.team_profile.head_coach.bonus.power;
							case PLAYER_DATA_INDEX.SPEED:						return profile_table.team_profile.head_coach.current.speed;
							case PLAYER_DATA_INDEX.SPEED_BONUS:					return profile_table.team_profile.head_coach.bonus.speed;
							case PLAYER_DATA_INDEX.STAMINA:						return profile_table.team_profile.head_coach.current.stamina;
							case PLAYER_DATA_INDEX.STAMINA_BONUS:				return profile_table.team_profile.head_coach.bonus.stamina;
							// Level comes from the profile head coach record.
							case PLAYER_DATA_INDEX.LEVEL:						return profile_table.team_profile.head_coach.level;
							case PLAYER_DATA_INDEX.FAVORITE_LOCKED:				return false;
							case PLAYER_DATA_INDEX.SKILL_KEYMAN:				return 0 < profile_table.team_profile.head_coach.skill_keyman_id ? profile_table.team_profile.head_coach.skill_keyman_id : -1;
							case PLAYER_DATA_INDEX.SKILL_01:					return 0 < profile_table.team_profile.head_coach.skill_id_1 ? profile_table.team_profile.head_coach.skill_id_1 : -1;
							case PLAYER_DATA_INDEX.SKILL_02:					return 0 < profile_table.team_profile.head_coach.skill_id_2 ? profile_table.team_profile.head_coach.skill_id_2 : -1;
							case PLAYER_DATA_INDEX.SKILL_03:					return 0 < profile_table.team_profile.head_coach.skill_id_3 ? profile_table.team_profile.head_coach.skill_id_3 : -1;
							case PLAYER_DATA_INDEX.SKILL_04:					return 0 < profile_table.team_profile.head_coach.skill_id_4 ? profile_table.team_profile.head_coach.skill_id_4 : -1;
							case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV:				return profile_table.team_profile.head_coach.skill_keyman_level;
							case PLAYER_DATA_INDEX.SKILL_01_LV:					return profile_table.team_profile.head_coach.skill_level_1;
							case PLAYER_DATA_INDEX.SKILL_02_LV:					return profile_table.team_profile.head_coach.skill_level_2;
							case PLAYER_DATA_INDEX.SKILL_03_LV:					return profile_table.team_profile.head_coach.skill_level_3;
							case PLAYER_DATA_INDEX.SKILL_04_LV:					return profile_table.team_profile.head_coach.skill_level_4;
							case PLAYER_DATA_INDEX.PARAM_TOTAL:					return get_param_total(player_id , _is_master_id , _is_rival_index);
							case PLAYER_DATA_INDEX.PARAM_BONUS:
								{
									LdbGame.PlayerParams bonus_ = profile_table.team_profile.head_coach.bonus;
									return
										bonus_.offense +
										bonus_.defence +
										bonus_.shoot +
										bonus_.dribble +
										bonus_.pass +
										bonus_.passcut +
										bonus_.saving +
										bonus_.pksave +
										bonus_.feed +
										bonus_.highball +
										bonus_.response +
										bonus_.tackle +
										bonus_.power +
										bonus_.speed +
										bonus_.stamina;
								}
							case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT:			return 0;
							// The coach skill of the profile head coach is returned as stored.
							case PLAYER_DATA_INDEX.COACH_SKILL:					return profile_table.team_profile.head_coach.skill_coach;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01:			return (profile_table.team_profile.head_coach.team_color != null && 0 < profile_table.team_profile.head_coach.team_color.Length) ? profile_table.team_profile.head_coach.team_color[0].id : -1;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV:		return (profile_table.team_profile.head_coach.team_color != null && 0 < profile_table.team_profile.head_coach.team_color.Length) ? profile_table.team_profile.head_coach.team_color[0].level : -1;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02:			return (profile_table.team_profile.head_coach.team_color != null && 1 < profile_table.team_profile.head_coach.team_color.Length) ? profile_table.team_profile.head_coach.team_color[1].id : -1;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV:		return (profile_table.team_profile.head_coach.team_color != null && 1 < profile_table.team_profile.head_coach.team_color.Length) ? profile_table.team_profile.head_coach.team_color[1].level : -1;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03:			return (profile_table.team_profile.head_coach.team_color != null && 2 < profile_table.team_profile.head_coach.team_color.Length) ? profile_table.team_profile.head_coach.team_color[2].id : -1;
							case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV:		return (profile_table.team_profile.head_coach.team_color != null && 2 < profile_table.team_profile.head_coach.team_color.Length) ? profile_table.team_profile.head_coach.team_color[2].level : -1;
							case PLAYER_DATA_INDEX.COST_UP:						return profile_table.team_profile.head_coach.current.costup;
							case PLAYER_DATA_INDEX.COST_UP_BONUS:				return profile_table.team_profile.head_coach.bonus.costup;
							case PLAYER_DATA_INDEX.COST_UP_TOTAL:				return profile_table.team_profile.head_coach.current.costup + profile_table.team_profile.head_coach.bonus.costup;
							}
							// The head coach's master id forwards any attribute without a case.
							master_id = profile_table.team_profile.head_coach.player_id;
						}
					}
				}
			}
		}
		// Negative here has several causes. No source matched; the master-id path produced a
		// negative value after the cast; the rival path could not reach op_players; or the matched
		// record's own player_id was negative. The caller must handle null before casting.
		if ( 0 > master_id ) {
			// 選手が見つからなかった時
			return null;
		}
		// Every attribute that no source answered reaches this lookup with the matched player's
		// master id. So does everything asked on the master-id path.
		result_data = get_player_data_from_master( master_id , index );
		// Whatever get_player_data_from_master returns, null included, is passed through
		// unchanged.
		return result_data;
	}


}
