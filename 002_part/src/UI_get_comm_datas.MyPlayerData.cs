/*
 * Looks up one attribute, chosen by PLAYER_DATA_INDEX, of a player identified by management id,
 * and returns it boxed as an object. The array overload scans one roster. The owned-player method
 * calls it on Players, then LoungePlayers, then StaffroomPlayers. The rental method checks the
 * current rental player first, then Rental_players. When a player is matched but the index has no
 * case in the local switch, the matched player's player_id is kept as a master id and the value
 * comes from get_player_data_from_master. With no match anywhere, the result is null.
 */
using UnityEngine;

/// 選手データ共通処理
public partial class UI_get_comm_datas : MonoBehaviour
{
	/// <summary>
	/// Scans one roster array for the first entry whose player_mng_id equals player_id. The
	/// returned result object carries two values: the boxed attribute, or null when the index has
	/// no case below, and the matched entry's player_id as master_id. A null array or no match
	/// leaves the defaults set just below, so callers can tell "not found" apart from "found but
	/// unhandled index".
	/// </summary>
	public static get_my_player_data_result get_my_player_data(long player_id, PLAYER_DATA_INDEX index, LdbMyPlayer.MyPlayer[] players)
	{
		get_my_player_data_result result = new get_my_player_data_result();
		// Null here means either no match or an unhandled index; master_id tells the two apart.
		result.result = null;
		// The -1 default lets callers test 0 >= master_id as "not found"; a matched entry whose
		// player_id is zero or negative also reads as not found.
		result.master_id = -1;

		if (null != players)
		{
			// The loop stops at the first match, so a duplicate management id later in the array
			// is never seen.
			for (int i = 0; i < players.Length; ++i)
			{
				// mstr_id, key_id
				if (player_id == players[i].player_mng_id)
				{
					switch (index)
					{
					// Gives the position within this one array, not across rosters; for example,
					// the third lounge entry yields 2 even when the Players array holds other
					// entries.
					case PLAYER_DATA_INDEX.GET_ORDER				: result.result = i;									break;
						
					case PLAYER_DATA_INDEX.MASTER_ID				: result.result = players[i].player_id;									break;
					case PLAYER_DATA_INDEX.OFFENCE					: result.result = players[i].current.offense;							break;
					case PLAYER_DATA_INDEX.OFFENCE_BONUS			: result.result = players[i].bonus.offense;								break;
					// Offence and defence totals come from helpers that take the whole entry,
					// while COST_UP_TOTAL below is summed inline.
					case PLAYER_DATA_INDEX.OFFENCE_TOTAL			: result.result = get_player_ofTotal(players[i]);						break;
					case PLAYER_DATA_INDEX.DEFENCE					: result.result = players[i].current.defence;							break;
					case PLAYER_DATA_INDEX.DEFENCE_BONUS			: result.result = players[i].bonus.defence;								break;
					case PLAYER_DATA_INDEX.DEFENCE_TOTAL			: result.result = get_player_dfTotal(players[i]);						break;
					case PLAYER_DATA_INDEX.SHOOT					: result.result = players[i].current.shoot;								break;
					case PLAYER_DATA_INDEX.SHOOT_BONUS				: result.result = players[i].bonus.shoot;								break;
					case PLAYER_DATA_INDEX.DRIBBLE					: result.result = players[i].current.dribble;							break;
					case PLAYER_DATA_INDEX.DRIBBLE_BONUS			: result.result = players[i].bonus.dribble;								break;
					case PLAYER_DATA_INDEX.PASS						: result.result = players[i].current.pass;								break;
					case PLAYER_DATA_INDEX.PASS_BONUS				: result.result = players[i].bonus.pass;								break;
					case PLAYER_DATA_INDEX.PASSCUT					: result.result = players[i].current.passcut;							break;
					case PLAYER_DATA_INDEX.PASSCUT_BONUS			: result.result = players[i].bonus.passcut;								break;
					case PLAYER_DATA_INDEX.SAVING					: result.result = players[i].current.saving;							break;
					case PLAYER_DATA_INDEX.SAVING_BONUS				: result.result = players[i].bonus.saving;								break;
					case PLAYER_DATA_INDEX.PK_SAVE					: result.result = players[i].current.pksave;							break;
					case PLAYER_DATA_INDEX.PK_SAVE_BONUS			: result.result = players[i].bonus.pksave;								break;
					case PLAYER_DATA_INDEX.FEED						: result.result = players[i].current.feed;								break;
					case PLAYER_DATA_INDEX.FEED_BONUS				: result.result = players[i].bonus.feed;								break;
					case PLAYER_DATA_INDEX.HIGH_BALL				: result.result = players[i].current.highball;							break;
					case PLAYER_DATA_INDEX.HIGH_BALL_BONUS			: result.result = players[i].bonus.highball;							break;
					case PLAYER_DATA_INDEX.RESPONSE					: result.result = players[i].current.response;							break;
					case PLAYER_DATA_INDEX.RESPONSE_BONUS			: result.result = players[i].bonus.response;							break;
					case PLAYER_DATA_INDEX.TACKLE					: result.result = players[i].current.tackle;							break;
					case PLAYER_DATA_INDEX.TACKLE_BONUS				: result.result = players[i].bonus.tackle;								break;
					case PLAYER_DATA_INDEX.POWER					: result.result = players[i].current.power;								break;
					case PLAYER_DATA_INDEX.POWER_BONUS				: result.result = players[i].bonus.power;								break;
					case PLAYER_DATA_INDEX.SPEED					: result.result = players[i].current.speed;								break;
					case PLAYER_DATA_INDEX.SPEED_BONUS				: result.result = players[i].bonus.speed;								break;
					case PLAYER_DATA_INDEX.STAMINA					: result.result = players[i].current.stamina;							break;
					case PLAYER_DATA_INDEX.STAMINA_BONUS			: result.result = players[i].bonus.stamina;								break;
					case PLAYER_DATA_INDEX.LEVEL					: result.result = players[i].level;										break;
					case PLAYER_DATA_INDEX.FAVORITE_LOCKED			: result.result = players[i].is_locked;									break;
					// Skill ids of zero or less are reported as -1, so callers see one "no skill"
					// value; levels on the _LV cases are passed through without this
					// normalization.
					case PLAYER_DATA_INDEX.SKILL_KEYMAN				: result.result = 0 < players[i].skill_keyman_id ? players[i].skill_keyman_id : -1;	break;
					case PLAYER_DATA_INDEX.SKILL_01					: result.result = 0 < players[i].skill_id_1 ? players[i].skill_id_1 : -1;			break;
					case PLAYER_DATA_INDEX.SKILL_02					: result.result = 0 < players[i].skill_id_2 ? players[i].skill_id_2 : -1;			break;
					case PLAYER_DATA_INDEX.SKILL_03					: result.result = 0 < players[i].skill_id_3 ? players[i].skill_id_3 : -1;			break;
					case PLAYER_DATA_INDEX.SKILL_04					: result.result = 0 < players[i].skill_id_4 ? players[i].skill_id_4 : -1;			break;
					case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV			: result.result = players[i].skill_keyman_level;						break;
					case PLAYER_DATA_INDEX.SKILL_01_LV				: result.result = players[i].skill_level_1;								break;
					case PLAYER_DATA_INDEX.SKILL_02_LV				: result.result = players[i].skill_level_2;								break;
					case PLAYER_DATA_INDEX.SKILL_03_LV				: result.result = players[i].skill_level_3;								break;
					case PLAYER_DATA_INDEX.SKILL_04_LV				: result.result = players[i].skill_level_4;								break;
					// Passes the management id rather than the matched entry, so
					// get_my_param_total does its own lookup.
					case PLAYER_DATA_INDEX.PARAM_TOTAL				: result.result = get_my_param_total(player_id);						break;
					case PLAYER_DATA_INDEX.PARAM_BONUS				:
						LdbGame.PlayerParams player_bonus = players[i].bonus;
						// Adds the fifteen bonus fields; costup is not part of this sum. For
						// example, an offense bonus of 3 and a speed bonus of 2 with all other
						// bonuses 0 give 5.
						result.result = player_bonus.offense
							+ player_bonus.defence
							+ player_bonus.shoot
							+ player_bonus.dribble
							+ player_bonus.pass
							+ player_bonus.passcut
							+ player_bonus.saving
							+ player_bonus.pksave
							+ player_bonus.feed
							+ player_bonus.highball
							+ player_bonus.response
							+ player_bonus.tackle
							+ player_bonus.power
							+ player_bonus.speed
							+ player_bonus.stamina;
						break;
					case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT		: result.result = players[i].limit_break;								break;
					case PLAYER_DATA_INDEX.STUDIED_COUNT			: result.result = players[i].studied_count;								break;
					case PLAYER_DATA_INDEX.COACH_SKILL				: result.result = players[i].skill_coach;								break;
					// A missing team-colour slot yields -1 for id and level but 0 for type; for
					// example, with two entries, slot 3 returns -1, -1 and 0. team_color is read
					// through Length, so it must be non-null for these cases.
					case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01		: result.result = players[i].team_color.Length < 1 ? -1 : players[i].team_color[0].id;			break;
					case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV	: result.result = players[i].team_color.Length < 1 ? -1 : players[i].team_color[0].level;		break;
					case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_TYPE	: result.result = players[i].team_color.Length < 1 ? 0 : players[i].team_color[0].type;			break;
					case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02		: result.result = players[i].team_color.Length < 2 ? -1 : players[i].team_color[1].id;			break;
					case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV	: result.result = players[i].team_color.Length < 2 ? -1 : players[i].team_color[1].level;		break;
					case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_TYPE	: result.result = players[i].team_color.Length < 2 ? 0 : players[i].team_color[1].type;			break;
					case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03		: result.result = players[i].team_color.Length < 3 ? -1 : players[i].team_color[2].id;			break;
					case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV	: result.result = players[i].team_color.Length < 3 ? -1 : players[i].team_color[2].level;		break;
					case PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_TYPE	: result.result = players[i].team_color.Length < 3 ? 0 : players[i].team_color[2].type;			break;
					case PLAYER_DATA_INDEX.COST_UP					: result.result = players[i].current.costup;							break;
					case PLAYER_DATA_INDEX.COST_UP_BONUS			: result.result = players[i].bonus.costup;								break;
					// current.costup plus bonus.costup, computed here rather than through a
					// helper.
					case PLAYER_DATA_INDEX.COST_UP_TOTAL			: result.result = players[i].current.costup + players[i].bonus.costup;	break;
					}
					
					// Set whether or not a case matched; callers read it only when result is null,
					// to fall back to master data.
					result.master_id = players[i].player_id;
					
					// Leaves the for loop; the earlier break only leaves the switch.
					break;
				}
			}
		}
		
		return result;
	}
	
	// 自分の所持選手情報を取得
	public static object get_my_player_data(long player_id, PLAYER_DATA_INDEX index, bool _is_master_id = false)
	{
		// Resolves an owned player's attribute. Either player_id is already a master id, or each
		// roster is searched in turn, stopping at the first that yields a value or a positive
		// master id.
		object result = null;
		int master_id = -1;

		// A null table skips every roster search, so master_id stays -1 and null is returned
		// unless _is_master_id is set.
		LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// With _is_master_id set, player_id is a master id; the roster search is skipped and the
		// value always comes from master data, so roster-only values such as level or bonuses are
		// not reachable this way. The cast keeps only the low 32 bits of the long.
		if (_is_master_id)
		{
			// mstr_id で渡された
			master_id = (int)(player_id);
		}
		else
		if (null != table)
		{
			// メンバー
			get_my_player_data_result result_member = get_my_player_data(player_id, index, table.Players);
			// A non-null boxed value is final and returned at once, whatever its type.
			if (null != result_member.result)
			{
				return result_member.result;
			}
			master_id = result_member.master_id;
			// The lounge is searched only when the member roster gave no positive master id. A
			// member found with an unhandled index goes straight to master data instead.
			if (0 >= master_id)
			{
				// 休憩
				get_my_player_data_result result_lounge = get_my_player_data(player_id, index, table.LoungePlayers);
				if (null != result_lounge.result)
				{
					return result_lounge.result;
				}
				master_id = result_lounge.master_id;
				// Same rule for the staffroom: it is searched only when neither earlier roster
				// matched with a positive master id.
				if (0 >= master_id)
				{
					// 研究
					get_my_player_data_result result_staffroom = get_my_player_data(player_id, index, table.StaffroomPlayers);
					if (null != result_staffroom.result)
					{
						return result_staffroom.result;
					}
					master_id = result_staffroom.master_id;
				}
			}
		}
		
		// Not found in any roster, or no table, gives null.
		if (0 >= master_id)
		{
			return result;
		}
		
		// Reached only with a positive master id, from a matched entry whose index had no local
		// case or from the _is_master_id path.
		result = get_player_data_from_master(master_id, index);

		return result;
	}

	// 借りている選手情報を取得
	public static object get_rental_player_data(long player_id, PLAYER_DATA_INDEX index, bool _is_master_id = false)
	{
		// Resolves a rented player's attribute. It looks at Cur_rental_player first and
		// Rental_players second, returning straight from the switch where a case exists. Unlike
		// the owned-player method, it treats only a negative master id as not found.
		object result = null;
		int master_id = -1;

		// As with the owned table, a null table leaves master_id at -1 so the method returns null
		// unless _is_master_id is set.
		LdbRentalList table = LDBManager.Instance.GetTable<LdbRentalList>();

		if (_is_master_id)
		{
			// mstr_id で渡された
			master_id = (int)(player_id);
		}
		else
		if (null != table)
		{
			// キーウーマンの場合
			LdbRentalList.RentalPlayer player = table.Cur_rental_player;
			// Cur_rental_player is read and compared with no null check of its own.
			if (player_id == player.player_mng_id)
			{
				// 選手リストの番号
				if (index == PLAYER_DATA_INDEX.GET_ORDER)
				{
					// The current rental player always reports order 0, the same value the first
					// Rental_players entry reports below.
					return 0;
				}

				switch (index)
				{
				case PLAYER_DATA_INDEX.OFFENCE					: return player.current.offense;
				case PLAYER_DATA_INDEX.OFFENCE_BONUS			: return player.bonus.offense;
				case PLAYER_DATA_INDEX.OFFENCE_TOTAL			: return player.current.offense + player.bonus.offense;
				case PLAYER_DATA_INDEX.DEFENCE					: return player.current.defence;
				case PLAYER_DATA_INDEX.DEFENCE_BONUS			: return player.bonus.defence;
				case PLAYER_DATA_INDEX.DEFENCE_TOTAL			: return player.current.defence + player.bonus.defence;
				case PLAYER_DATA_INDEX.SHOOT					: return player.current.shoot;
				case PLAYER_DATA_INDEX.SHOOT_BONUS				: return player.bonus.shoot;
				case PLAYER_DATA_INDEX.DRIBBLE					: return player.current.dribble;
				case PLAYER_DATA_INDEX.DRIBBLE_BONUS			: return player.bonus.dribble;
				case PLAYER_DATA_INDEX.PASS						: return player.current.pass;
				case PLAYER_DATA_INDEX.PASS_BONUS				: return player.bonus.pass;
				case PLAYER_DATA_INDEX.PASSCUT					: return player.current.passcut;
				case PLAYER_DATA_INDEX.PASSCUT_BONUS			: return player.bonus.passcut;
				case PLAYER_DATA_INDEX.SAVING					: return player.current.saving;
				case PLAYER_DATA_INDEX.SAVING_BONUS				: return player.bonus.saving;
				case PLAYER_DATA_INDEX.PK_SAVE					: return player.current.pksave;
				case PLAYER_DATA_INDEX.PK_SAVE_BONUS			: return player.bonus.pksave;
				case PLAYER_DATA_INDEX.FEED						: return player.current.feed;
				case PLAYER_DATA_INDEX.FEED_BONUS				: return player.bonus.feed;
				case PLAYER_DATA_INDEX.HIGH_BALL				: return player.current.highball;
				case PLAYER_DATA_INDEX.HIGH_BALL_BONUS			: return player.bonus.highball;
				case PLAYER_DATA_INDEX.RESPONSE					: return player.current.response;
				case PLAYER_DATA_INDEX.RESPONSE_BONUS			: return player.bonus.response;
				case PLAYER_DATA_INDEX.TACKLE					: return player.current.tackle;
				case PLAYER_DATA_INDEX.TACKLE_BONUS				: return player.bonus.tackle;
				case PLAYER_DATA_INDEX.POWER					: return player.current.power;
				case PLAYER_DATA_INDEX.POWER_BONUS				: return player.bonus.power;
				case PLAYER_DATA_INDEX.SPEED					: return player.current.speed;
				case PLAYER_DATA_INDEX.SPEED_BONUS				: return player.bonus.speed;
				case PLAYER_DATA_INDEX.STAMINA					: return player.current.stamina;
				case PLAYER_DATA_INDEX.STAMINA_BONUS			: return player.bonus.stamina;
				case PLAYER_DATA_INDEX.LEVEL					: return player.level;
				// Rental players are never reported as locked.
				case PLAYER_DATA_INDEX.FAVORITE_LOCKED			: return false;
				case PLAYER_DATA_INDEX.SKILL_KEYMAN				: return 0 < player.keyman_skill_id ? player.keyman_skill_id : -1;
				case PLAYER_DATA_INDEX.SKILL_01					: return 0 < player.skill_id_1 ? player.skill_id_1 : -1;
				case PLAYER_DATA_INDEX.SKILL_02					: return 0 < player.skill_id_2 ? player.skill_id_2 : -1;
				case PLAYER_DATA_INDEX.SKILL_03					: return 0 < player.skill_id_3 ? player.skill_id_3 : -1;
				case PLAYER_DATA_INDEX.SKILL_04					: return 0 < player.skill_id_4 ? player.skill_id_4 : -1;
				case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV			: return player.keyman_skill_level;
				case PLAYER_DATA_INDEX.SKILL_01_LV				: return player.skill_level_1;
				case PLAYER_DATA_INDEX.SKILL_02_LV				: return player.skill_level_2;
				case PLAYER_DATA_INDEX.SKILL_03_LV				: return player.skill_level_3;
				case PLAYER_DATA_INDEX.SKILL_04_LV				: return player.skill_level_4;
				// Only reached when _is_master_id is false, so that flag is passed on as false.
				case PLAYER_DATA_INDEX.PARAM_TOTAL				: return get_param_total(player_id, _is_master_id);
				case PLAYER_DATA_INDEX.PARAM_BONUS				:
					LdbGame.PlayerParams player_bonus = player.bonus;
					return player_bonus.offense
						+ player_bonus.defence
						+ player_bonus.shoot
						+ player_bonus.dribble
						+ player_bonus.pass
						+ player_bonus.passcut
						+ player_bonus.saving
						+ player_bonus.pksave
						+ player_bonus.feed
						+ player_bonus.highball
						+ player_bonus.response
						+ player_bonus.tackle
						+ player_bonus.power
						+ player_bonus.speed
						+ player_bonus.stamina;
				// Rental players always report a limit-break count of 0. Indexes without a case
				// here, such as STUDIED_COUNT, COACH_SKILL or the team-colour and cost-up indexes,
				// fall through to master data.
				case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT		: return 0;
				}

				// Kept so an unhandled index is resolved from master data; a player_id of 0 here
				// still counts as found under the 0 > master_id tests below.
				master_id = player.player_id;
			}

			// The list is searched only when the current rental player did not match, since a
			// match leaves master_id at zero or above.
			if (0 > master_id 
				&& null != table)
			{
				// ライバル
				LdbRentalList.RentalPlayer[] players = table.Rental_players;
				if (null != players)
				{
					for (int i = 0; i < players.Length; ++i)
					{
						// mstr_id, key_id
						if (player_id == players[i].player_mng_id)
						{
							// 選手リストの番号
							if (index == PLAYER_DATA_INDEX.GET_ORDER)
							{
								// The position within Rental_players, independent of the current
								// rental player's fixed 0.
								return i;
							}

							switch (index)
							{
							case PLAYER_DATA_INDEX.OFFENCE					: return players[i].current.offense;
							case PLAYER_DATA_INDEX.OFFENCE_BONUS			: return players[i].bonus.offense;
							case PLAYER_DATA_INDEX.OFFENCE_TOTAL			: return players[i].current.offense + players[i].bonus.offense;
							case PLAYER_DATA_INDEX.DEFENCE					: return players[i].current.defence;
							case PLAYER_DATA_INDEX.DEFENCE_BONUS			: return players[i].bonus.defence;
							case PLAYER_DATA_INDEX.DEFENCE_TOTAL			: return players[i].current.defence + players[i].bonus.defence;
							case PLAYER_DATA_INDEX.SHOOT					: return players[i].current.shoot;
							case PLAYER_DATA_INDEX.SHOOT_BONUS				: return players[i].bonus.shoot;
							case PLAYER_DATA_INDEX.DRIBBLE					: return players[i].current.dribble;
							case PLAYER_DATA_INDEX.DRIBBLE_BONUS			: return players[i].bonus.dribble;
							case PLAYER_DATA_INDEX.PASS						: return players[i].current.pass;
							case PLAYER_DATA_INDEX.PASS_BONUS				: return players[i].bonus.pass;
							case PLAYER_DATA_INDEX.PASSCUT					: return players[i].current.passcut;
							case PLAYER_DATA_INDEX.PASSCUT_BONUS			: return players[i].bonus.passcut;
							case PLAYER_DATA_INDEX.SAVING					: return players[i].current.saving;
							case PLAYER_DATA_INDEX.SAVING_BONUS				: return players[i].bonus.saving;
							case PLAYER_DATA_INDEX.PK_SAVE					: return players[i].current.pksave;
							case PLAYER_DATA_INDEX.PK_SAVE_BONUS			: return players[i].bonus.pksave;
							case PLAYER_DATA_INDEX.FEED						: return players[i].current.feed;
							case PLAYER_DATA_INDEX.FEED_BONUS				: return players[i].bonus.feed;
							case PLAYER_DATA_INDEX.HIGH_BALL				: return players[i].current.highball;
							case PLAYER_DATA_INDEX.HIGH_BALL_BONUS			: return players[i].bonus.highball;
							case PLAYER_DATA_INDEX.RESPONSE					: return players[i].current.response;
							case PLAYER_DATA_INDEX.RESPONSE_BONUS			: return players[i].bonus.response;
							case PLAYER_DATA_INDEX.TACKLE					: return players[i].current.tackle;
							case PLAYER_DATA_INDEX.TACKLE_BONUS				: return players[i].bonus.tackle;
							case PLAYER_DATA_INDEX.POWER					: return players[i].current.power;
							case PLAYER_DATA_INDEX.POWER_BONUS				: return players[i].bonus.power;
							case PLAYER_DATA_INDEX.SPEED					: return players[i].current.speed;
							case PLAYER_DATA_INDEX.SPEED_BONUS				: return players[i].bonus.speed;
							case PLAYER_DATA_INDEX.STAMINA					: return players[i].current.stamina;
							case PLAYER_DATA_INDEX.STAMINA_BONUS			: return players[i].bonus.stamina;
							case PLAYER_DATA_INDEX.LEVEL					: return players[i].level;
							case PLAYER_DATA_INDEX.FAVORITE_LOCKED			: return false;
							case PLAYER_DATA_INDEX.SKILL_KEYMAN				: return 0 < players[i].keyman_skill_id ? players[i].keyman_skill_id : -1;
							case PLAYER_DATA_INDEX.SKILL_01					: return 0 < players[i].skill_id_1 ? players[i].skill_id_1 : -1;
							case PLAYER_DATA_INDEX.SKILL_02					: return 0 < players[i].skill_id_2 ? players[i].skill_id_2 : -1;
							case PLAYER_DATA_INDEX.SKILL_03					: return 0 < players[i].skill_id_3 ? players[i].skill_id_3 : -1;
							case PLAYER_DATA_INDEX.SKILL_04					: return 0 < players[i].skill_id_4 ? players[i].skill_id_4 : -1;
							case PLAYER_DATA_INDEX.SKILL_KEYMAN_LV			: return players[i].keyman_skill_level;
							case PLAYER_DATA_INDEX.SKILL_01_LV				: return players[i].skill_level_1;
							case PLAYER_DATA_INDEX.SKILL_02_LV				: return players[i].skill_level_2;
							case PLAYER_DATA_INDEX.SKILL_03_LV				: return players[i].skill_level_3;
							case PLAYER_DATA_INDEX.SKILL_04_LV				: return players[i].skill_level_4;
							// Totals for list entries go through get_rental_param_total, while the
							// current rental player uses get_param_total.
							case PLAYER_DATA_INDEX.PARAM_TOTAL				: return get_rental_param_total(player_id, _is_master_id);
							case PLAYER_DATA_INDEX.PARAM_BONUS				:
								LdbGame.PlayerParams player_bonus = players[i].bonus;
								return player_bonus.offense
									+ player_bonus.defence
									+ player_bonus.shoot
									+ player_bonus.dribble
									+ player_bonus.pass
									+ player_bonus.passcut
									+ player_bonus.saving
									+ player_bonus.pksave
									+ player_bonus.feed
									+ player_bonus.highball
									+ player_bonus.response
									+ player_bonus.tackle
									+ player_bonus.power
									+ player_bonus.speed
									+ player_bonus.stamina;
							// Same fixed 0 as for the current rental player.
							case PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT		: return 0;
							}

							// データ取得の為にid確保
							master_id = players[i].player_id;
							// First match wins; later entries with the same management id are
							// ignored.
							break;
						}
					}
				}
			}
		}

		// Only a negative master id means not found here, so a matched rental entry with player_id
		// 0 goes on to the master lookup.
		if (0 > master_id)
		{
			return result;
		}

		// Reached for a matched rental player with an unhandled index, or straight from the
		// _is_master_id path.
		result = get_player_data_from_master(master_id, index);

		return result;
	}
}
