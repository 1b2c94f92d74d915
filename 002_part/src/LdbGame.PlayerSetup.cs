/*
 * Builds the match rosters for both sides before a game starts. SetupMyPlayers reads the local
 * tables (current deck, owned players, rental list, friend event, user, login, tactical skills)
 * and fills my_players, my_bench_players, my_coach_player, my_plan and my_team_info.
 * SetupOpponentPlayers parses a server JSON object whose keys are two-digit strings into
 * op_players, op_bench_players, op_coach_player and op_plan, reading the entry for match
 * game_counter - 1. Both give every player the same match-start state: Normal condition, new
 * five-slot offense arrays, head-coach skill Setup and stamina 1. SpecialParamRate supplies the
 * event multiplier applied to the player's own side, and the two search helpers turn ids into
 * array indices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LdbGame : LDBTableBase
{
	/// <summary>
	/// Must run after the deck, owned-player, user and login tables are loaded, since every lookup
	/// goes through LDBManager. Overwrites all of the player's own roster fields, so calling it
	/// again rebuilds them from the current deck.
	/// </summary>
	public void SetupMyPlayers()
	{
		// Reseeds Unity's global random generator from whole seconds since startup, so any random
		// draw made later depends on when this runs.
		UnityEngine.Random.seed = (int)UnityEngine.Time.realtimeSinceStartup;
		LdbMyPlayer myPlayerTable = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbDeck deckTable = LDBManager.Instance.GetTable<LdbDeck>();
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		LdbDeck.Deck curDeck = deckTable.GetCurDeck();
		LdbRentalList rentalList = LDBManager.Instance.GetTable<LdbRentalList>();
		// The number of starters comes from the deck's mng id list; field_pos is read with the
		// same index, so it needs at least as many entries.
		int playerCount = curDeck.player_mng_id.Length;
		// GamePlayer is a value type, so the new array already holds default players whose fields
		// can be assigned directly.
		this.my_players = new LdbGame.GamePlayer[playerCount];
		for (int i = 0; i < playerCount; i++)
		{
			this.my_players[i].player_mng_id = curDeck.player_mng_id[i];
			LdbMyPlayer.MyPlayer myPlayer = myPlayerTable.GetPlayerByMngId(this.my_players[i].player_mng_id);
			// An owned player is found when player_id is not -1; otherwise the slot is filled from
			// a rental source, tried in order: rental by mng id, then friend-event rental by mng
			// id, then friend-event rental by master id.
			if (myPlayer.player_id != -1)
			{
				this.my_players[i].player_id = myPlayer.player_id;
				this.my_players[i].level = myPlayer.level;
				this.my_players[i].exp = myPlayer.exp;
				this.my_players[i].required_exp = myPlayer.required_exp;
				this.my_players[i].skill_keyman_id = myPlayer.skill_keyman_id;
				this.my_players[i].skill_keyman_level = myPlayer.skill_keyman_level;
				this.my_players[i].skill_id_1 = myPlayer.skill_id_1;
				this.my_players[i].skill_level_1 = myPlayer.skill_level_1;
				this.my_players[i].skill_id_2 = myPlayer.skill_id_2;
				this.my_players[i].skill_level_2 = myPlayer.skill_level_2;
				this.my_players[i].skill_id_3 = myPlayer.skill_id_3;
				this.my_players[i].skill_level_3 = myPlayer.skill_level_3;
				this.my_players[i].skill_id_4 = myPlayer.skill_id_4;
				this.my_players[i].skill_level_4 = myPlayer.skill_level_4;
				this.my_players[i].current = myPlayer.current;
				this.my_players[i].bonus = myPlayer.bonus;
				this.my_players[i].field_pos = curDeck.field_pos[i];
				this.my_players[i].studied_param = myPlayer.studied_param;
			}
			else if (user.Rental_player_mng_id != (long)-1)
			{
				// The rental list is searched by the user's selected rental mng id, not by this
				// slot's mng id, so any slot that misses the owned-player table is filled with
				// that same rental.
				LdbRentalList.RentalPlayer rentalPlayer = rentalList.SearchByMngId(user.Rental_player_mng_id);
				if (rentalPlayer.player_mng_id != (long)-1)
				{
					this.my_players[i].player_id = rentalPlayer.player_id;
					this.my_players[i].level = rentalPlayer.level;
					// Rentals carry no progress, so exp restarts at 0 with a fixed required_exp of
					// 10 and keyman skill level 1.
					this.my_players[i].exp = 0;
					this.my_players[i].required_exp = 10;
					this.my_players[i].skill_keyman_id = rentalPlayer.keyman_skill_id;
					this.my_players[i].skill_keyman_level = 1;
					this.my_players[i].skill_id_1 = rentalPlayer.skill_id_1;
					this.my_players[i].skill_level_1 = rentalPlayer.skill_level_1;
					this.my_players[i].skill_id_2 = rentalPlayer.skill_id_2;
					this.my_players[i].skill_level_2 = rentalPlayer.skill_level_2;
					this.my_players[i].skill_id_3 = rentalPlayer.skill_id_3;
					this.my_players[i].skill_level_3 = rentalPlayer.skill_level_3;
					this.my_players[i].skill_id_4 = rentalPlayer.skill_id_4;
					this.my_players[i].skill_level_4 = rentalPlayer.skill_level_4;
					this.my_players[i].current = rentalPlayer.current;
					this.my_players[i].bonus = rentalPlayer.bonus;
					this.my_players[i].field_pos = curDeck.field_pos[i];
					this.my_players[i].studied_param = rentalPlayer.studied_param;
				}
				else
				{
					// Marks the slot empty first; it stays -1 unless a friend-event rental with
					// the same mng id is found below.
					this.my_players[i].player_id = -1;
					LdbFriendEvent friendEvent = LDBManager.Instance.GetTable<LdbFriendEvent>();
					// match_info or its rental list may be null when no friend event is active;
					// the slot then keeps player_id -1.
					if (friendEvent.match_info != null && friendEvent.match_info.rental_players != null)
					{
						foreach (LdbFriendEvent.MATCH_INFO.RENTAL_PLAYER eventRental in friendEvent.match_info.rental_players)
						{
							if (user.Rental_player_mng_id == eventRental.mng_id)
							{
								this.my_players[i].player_id = eventRental.mst_id;
								this.my_players[i].level = eventRental.level;
								this.my_players[i].exp = 0;
								this.my_players[i].required_exp = 10;
								this.my_players[i].skill_keyman_id = eventRental.keyman_skill_id;
								this.my_players[i].skill_keyman_level = 1;
								this.my_players[i].skill_id_1 = eventRental.skill_1;
								this.my_players[i].skill_level_1 = eventRental.skill_level_1;
								this.my_players[i].skill_id_2 = eventRental.skill_2;
								this.my_players[i].skill_level_2 = eventRental.skill_level_2;
								this.my_players[i].skill_id_3 = eventRental.skill_3;
								this.my_players[i].skill_level_3 = eventRental.skill_level_3;
								this.my_players[i].skill_id_4 = eventRental.skill_4;
								this.my_players[i].skill_level_4 = eventRental.skill_level_4;
								this.my_players[i].current = eventRental.current_params;
								this.my_players[i].bonus = eventRental.bonus_params;
								this.my_players[i].field_pos = curDeck.field_pos[i];
								// Event rentals have no study-abroad data, so studied_param is
								// null here rather than an array.
								this.my_players[i].studied_param = null;
								break;
							}
						}
					}
				}
			}
			else if (user.Rental_player_mst_id != -1)
			{
				// A master-id rental has no management id, so the slot's mng id is set to -1;
				// later mng-id lookups such as SearchGpIdByMngId can then match it only through a
				// -1 id.
				this.my_players[i].player_mng_id = (long)-1;
				this.my_players[i].player_id = -1;
				LdbFriendEvent friendEvent = LDBManager.Instance.GetTable<LdbFriendEvent>();
				if (friendEvent.match_info != null && friendEvent.match_info.rental_players != null)
				{
					foreach (LdbFriendEvent.MATCH_INFO.RENTAL_PLAYER eventRental in friendEvent.match_info.rental_players)
					{
						// Matched by master id, the first rental in the event list with that id
						// wins and the loop stops.
						if (user.Rental_player_mst_id == eventRental.mst_id)
						{
							this.my_players[i].player_id = eventRental.mst_id;
							this.my_players[i].level = eventRental.level;
							this.my_players[i].exp = 0;
							this.my_players[i].required_exp = 10;
							this.my_players[i].skill_keyman_id = eventRental.keyman_skill_id;
							this.my_players[i].skill_keyman_level = 1;
							this.my_players[i].skill_id_1 = eventRental.skill_1;
							this.my_players[i].skill_level_1 = eventRental.skill_level_1;
							this.my_players[i].skill_id_2 = eventRental.skill_2;
							this.my_players[i].skill_level_2 = eventRental.skill_level_2;
							this.my_players[i].skill_id_3 = eventRental.skill_3;
							this.my_players[i].skill_level_3 = eventRental.skill_level_3;
							this.my_players[i].skill_id_4 = eventRental.skill_4;
							this.my_players[i].skill_level_4 = eventRental.skill_level_4;
							this.my_players[i].current = eventRental.current_params;
							this.my_players[i].bonus = eventRental.bonus_params;
							this.my_players[i].field_pos = curDeck.field_pos[i];
							this.my_players[i].studied_param = null;
							break;
						}
					}
				}
			}
			// Match-start state is set for every slot, including one that stayed empty, so the
			// match code always finds allocated arrays and initialized skill slots.
			this.my_players[i].condition = MatchPlayerCondition.Condition.Normal;
			this.my_players[i].conditionByKeyman = 0;
			this.my_players[i].offense_up = new float[5];
			this.my_players[i].friend_offense_up = new float[5];
			this.my_players[i].bench_offense_up = new float[5];
			this.my_players[i].active_headcoach_skill.Setup();
			this.my_players[i].active_headcoach_skill_friend.Setup();
			this.my_players[i].active_headcoach_skill_bench.Setup();
			this.my_players[i].ResetOfDfCorrection();
			this.my_players[i].stamina = 1f;
			// Rate is 1 outside event-collection areas and raid mode, or for non-special players;
			// only then are current and bonus left unscaled. A rate of 1.5, for example, scales
			// both stat blocks through MultiplyParam.
			float paramRate = this.SpecialParamRate(this.my_players[i].player_id);
			if (paramRate != 1f)
			{
				MultiplyParam(ref this.my_players[i].current, paramRate);
				MultiplyParam(ref this.my_players[i].bonus, paramRate);
			}
		}
		// Bench entries equal to -1 are empty and skipped, so my_bench_players holds only the
		// filled entries, packed from index 0. Four entries with one -1 give three bench players.
		int benchCount = curDeck.bench_info.player_mng_ids.Length;
		List<LdbGame.GamePlayer> benchList = new List<LdbGame.GamePlayer>();
		// One struct is reused for every bench player; List.Add stores a copy, so later writes to
		// benchPlayer don't change entries already added.
		LdbGame.GamePlayer benchPlayer = default(LdbGame.GamePlayer);
		for (int j = 0; j < benchCount; j++)
		{
			if (curDeck.bench_info.player_mng_ids[j] != -1L)
			{
				benchPlayer.player_mng_id = curDeck.bench_info.player_mng_ids[j];
				// Bench players are looked up only in the owned-player table; no rental fallback
				// applies to the bench.
				LdbMyPlayer.MyPlayer benchSource = myPlayerTable.GetPlayerByMngId(benchPlayer.player_mng_id);
				benchPlayer.player_id = benchSource.player_id;
				benchPlayer.level = benchSource.level;
				benchPlayer.exp = benchSource.exp;
				benchPlayer.required_exp = benchSource.required_exp;
				benchPlayer.skill_keyman_id = benchSource.skill_keyman_id;
				benchPlayer.skill_keyman_level = benchSource.skill_keyman_level;
				benchPlayer.skill_id_1 = benchSource.skill_id_1;
				benchPlayer.skill_level_1 = benchSource.skill_level_1;
				benchPlayer.skill_id_2 = benchSource.skill_id_2;
				benchPlayer.skill_level_2 = benchSource.skill_level_2;
				benchPlayer.skill_id_3 = benchSource.skill_id_3;
				benchPlayer.skill_level_3 = benchSource.skill_level_3;
				benchPlayer.skill_id_4 = benchSource.skill_id_4;
				benchPlayer.skill_level_4 = benchSource.skill_level_4;
				benchPlayer.current = benchSource.current;
				benchPlayer.bonus = benchSource.bonus;
				// Position comes from the deck's field_pos entry at the bench index j.
				benchPlayer.field_pos = curDeck.field_pos[j];
				benchPlayer.studied_param = benchSource.studied_param;
				benchPlayer.condition = MatchPlayerCondition.Condition.Normal;
				benchPlayer.conditionByKeyman = 0;
				benchPlayer.offense_up = new float[5];
				benchPlayer.friend_offense_up = new float[5];
				benchPlayer.bench_offense_up = new float[5];
				benchPlayer.active_headcoach_skill.Setup();
				benchPlayer.active_headcoach_skill_friend.Setup();
				benchPlayer.active_headcoach_skill_bench.Setup();
				benchPlayer.ResetOfDfCorrection();
				benchPlayer.stamina = 1f;
				float benchRate = this.SpecialParamRate(benchPlayer.player_id);
				if (benchRate != 1f)
				{
					MultiplyParam(ref benchPlayer.current, benchRate);
					MultiplyParam(ref benchPlayer.bonus, benchRate);
				}
				benchList.Add(benchPlayer);
			}
		}
		this.my_bench_players = benchList.ToArray();
		// Reset to default first so no coach from a previous match remains; with no head coach
		// (mng id 0 or less) only player_mng_id is set.
		this.my_coach_player = default(LdbGame.GamePlayer);
		this.my_coach_player.player_mng_id = curDeck.headcoach_mng_id;
		if (this.my_coach_player.player_mng_id > 0L)
		{
			LdbMyPlayer.MyPlayer coachSource = myPlayerTable.GetPlayerByMngId(this.my_coach_player.player_mng_id);
			this.my_coach_player.player_id = coachSource.player_id;
			this.my_coach_player.level = coachSource.level;
			this.my_coach_player.exp = coachSource.exp;
			this.my_coach_player.required_exp = coachSource.required_exp;
			this.my_coach_player.skill_keyman_id = coachSource.skill_keyman_id;
			this.my_coach_player.skill_keyman_level = coachSource.skill_keyman_level;
			this.my_coach_player.skill_id_1 = coachSource.skill_id_1;
			this.my_coach_player.skill_level_1 = coachSource.skill_level_1;
			this.my_coach_player.skill_id_2 = coachSource.skill_id_2;
			this.my_coach_player.skill_level_2 = coachSource.skill_level_2;
			this.my_coach_player.skill_id_3 = coachSource.skill_id_3;
			this.my_coach_player.skill_level_3 = coachSource.skill_level_3;
			// The coach copies skills 1 to 3 only; skill 4 stays at its default value.
			this.my_coach_player.current = coachSource.current;
			this.my_coach_player.bonus = coachSource.bonus;
			this.my_coach_player.studied_param = coachSource.studied_param;
			this.my_coach_player.condition = MatchPlayerCondition.Condition.Normal;
			this.my_coach_player.conditionByKeyman = 0;
			this.my_coach_player.offense_up = new float[5];
			this.my_coach_player.friend_offense_up = new float[5];
			this.my_coach_player.bench_offense_up = new float[5];
			this.my_coach_player.active_headcoach_skill.Setup();
			this.my_coach_player.active_headcoach_skill_friend.Setup();
			this.my_coach_player.active_headcoach_skill_bench.Setup();
			this.my_coach_player.ResetOfDfCorrection();
			this.my_coach_player.stamina = 1f;
			float coachRate = this.SpecialParamRate(this.my_coach_player.player_id);
			if (coachRate != 1f)
			{
				MultiplyParam(ref this.my_coach_player.current, coachRate);
				MultiplyParam(ref this.my_coach_player.bonus, coachRate);
			}
			// skill_coach and team_color are copied only for the coach, after scaling; owned
			// starters and bench players keep defaults for these.
			this.my_coach_player.skill_coach = coachSource.skill_coach;
			this.my_coach_player.team_color = coachSource.team_color;
		}
		// Copies the deck's three plans of three slots each, taking starter and bench deck ids
		// unchanged.
		this.my_plan = new LdbPlan();
		for (int k = 0; k < 3; k++)
		{
			for (int l = 0; l < 3; l++)
			{
				this.my_plan.data[k].player[l].stamen_deck_ids = curDeck.plan.data[k].player[l].stamen_deck_ids;
				this.my_plan.data[k].player[l].bench_deck_ids = curDeck.plan.data[k].player[l].bench_deck_ids;
			}
		}
		LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();
		this.my_team_info.user_id = login.User_id;
		this.my_team_info.team_name = user.Team_name;
		this.my_team_info.uniform_id = user.Uniform;
		this.my_team_info.emblem_id = user.Emblem;
		this.my_team_info.score = 0;
		this.my_team_info.rental_mng_id = user.Rental_player_mng_id;
		this.my_team_info.rental_id = user.Rental_player_mst_id;
		this.my_team_info.keyman_mng_id = curDeck.keyman_player_mng_id;
		this.my_team_info.ck_mng_id = curDeck.ck_player_mng_id;
		this.my_team_info.fk_mng_id = curDeck.fk_player_mng_id;
		this.my_team_info.pk_mng_id = curDeck.pk_player_mng_id;
		// Each role index is the position of that mng id in my_players, or -1 if no starter has
		// it.
		this.my_team_info.keyman_gp_id = this.SearchGpIdByMngId(this.my_team_info.keyman_mng_id, this.my_players);
		this.my_team_info.ck_gp_id = this.SearchGpIdByMngId(this.my_team_info.ck_mng_id, this.my_players);
		this.my_team_info.fk_gp_id = this.SearchGpIdByMngId(this.my_team_info.fk_mng_id, this.my_players);
		this.my_team_info.pk_gp_id = this.SearchGpIdByMngId(this.my_team_info.pk_mng_id, this.my_players);
		this.my_team_info.bench_keyman_mng_id = curDeck.bench_info.keyman_mng_id;
		// The bench keyman is searched in my_players, not my_bench_players, so it gets -1 unless
		// that id also belongs to a starter.
		this.my_team_info.bench_keyman_gp_id = this.SearchGpIdByMngId(this.my_team_info.bench_keyman_mng_id, this.my_players);
		// Totals start at -1 and the command lists start empty; they are filled during the match.
		this.my_team_info.total_of = -1;
		this.my_team_info.total_df = -1;
		this.my_team_info.tactical_cmd = new LdbGame.TacticalCommand[0];
		this.my_team_info.head_coach_cmd = new LdbGame.HeadCoachCommand[0];
		this.my_team_info.headcoach_mng_id = curDeck.headcoach_mng_id;
		LdbTacticalSkill tacticalSkill = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		int useSlotCount = tacticalSkill.GetUseSlotCount();
		// The array is sized by GetUseSlotCount, and each slot with status 1 fills the next index,
		// so that count must be at least the number of status-1 slots.
		this.my_team_info.tactical_skills = new LdbGame.TacticalSkillInfo[useSlotCount];
		int skillIndex = 0;
		for (int m = 0; m < tacticalSkill.slots.Count; m++)
		{
			LdbTacticalSkill.Slot slot = tacticalSkill.slots[m];
			if (slot.status == 1)
			{
				LdbTacticalSkill.UnLockedSkill unLockedSkillInfo = tacticalSkill.GetUnLockedSkillInfo(tacticalSkill.slots[m].skill_id);
				this.my_team_info.tactical_skills[skillIndex].skill_id = unLockedSkillInfo.skill_id;
				// Levels below 1 are raised to 1; an unlocked skill reporting level 0 is used at
				// level 1.
				this.my_team_info.tactical_skills[skillIndex].skill_level = ((1 <= unLockedSkillInfo.level) ? unLockedSkillInfo.level : 1);
				skillIndex++;
			}
		}
		// Premium membership controls two things here: whether extra tactical slots are read, and
		// whether the retry popup may continue.
		LdbUser.PREMIUM_MEMBERSHIP_INFO premiumInfo = user.GetUserPremiumMemberShipInfo(false);
		if (premiumInfo != null && premiumInfo.t_skill_num > 0)
		{
			// Extra slots are used only when the membership grants tactical skill slots; otherwise
			// the ex array is empty.
			useSlotCount = tacticalSkill.GetUseExSlotCount();
		}
		else
		{
			useSlotCount = 0;
		}
		if (premiumInfo != null && premiumInfo.match_retry > 0)
		{
			this.retry_popup_continue_expired = false;
		}
		else
		{
			// With no membership info or no match retries, the retry popup is flagged as expired.
			this.retry_popup_continue_expired = true;
		}
		// Ex slots that are not status 1, or hold no skill id above 0, are skipped, so the tail of
		// the array can stay at default entries with skill_id 0.
		this.my_team_info.ex_tactical_skills = new LdbGame.TacticalSkillInfo[useSlotCount];
		skillIndex = 0;
		for (int n = 0; n < useSlotCount; n++)
		{
			LdbTacticalSkill.Slot exSlot = tacticalSkill.ex_slots[n];
			if (exSlot.status == 1)
			{
				if (0 < tacticalSkill.ex_slots[n].skill_id)
				{
					LdbTacticalSkill.UnLockedSkill exSkillInfo = tacticalSkill.GetUnLockedSkillInfo(tacticalSkill.ex_slots[n].skill_id);
					this.my_team_info.ex_tactical_skills[skillIndex].skill_id = exSkillInfo.skill_id;
					this.my_team_info.ex_tactical_skills[skillIndex].skill_level = ((1 <= exSkillInfo.level) ? exSkillInfo.level : 1);
					skillIndex++;
				}
			}
		}
		// Always clears the competition bonus for the player's team, then builds it again only in
		// competition mode.
		this.competition_status_bonus.ResetMyTeam();
		if (this.game_mode == LdbGame.GameMode.COMPETITION)
		{
			this.competition_status_bonus.SetupMyTeam();
		}
	}

	/// <summary>
	/// Returns the stat multiplier for a player id: the event collection's rate when inside an
	/// event-collection area and the player is special there, else the raid rate in raid mode for a
	/// special player, else 1. The collection check comes first, so in a collection area the raid
	/// table is never consulted.
	/// </summary>
	public float SpecialParamRate(int player_id)
	{
		float result = 1.0f;
		if (this.IsEventCollectionArea())
		{
			LdbEventCollection collection = LDBManager.Instance.GetTable<LdbEventCollection>();
			if (collection.IsSpecialPlayer(player_id))
			{
				result = collection.special_param_rate;
			}
		}
		else if (this.game_mode == LdbGame.GameMode.RAID)
		{
			LdbEventRaid raid = LDBManager.Instance.GetTable<LdbEventRaid>();
			if (raid.IsSpecialPlayer(player_id, 0))
			{
				result = raid.special_param_rate;
			}
		}
		return result;
	}

	/// <summary>
	/// Same selection as SpecialParamRate but returns the extra condition level; 0 means no bonus.
	/// </summary>
	public int SpecialConditionUp(int player_id)
	{
		int result = 0;
		if (this.IsEventCollectionArea())
		{
			LdbEventCollection collection = LDBManager.Instance.GetTable<LdbEventCollection>();
			if (collection.IsSpecialPlayer(player_id))
			{
				result = collection.special_condition_up;
			}
		}
		else if (this.game_mode == LdbGame.GameMode.RAID)
		{
			LdbEventRaid raid = LDBManager.Instance.GetTable<LdbEventRaid>();
			if (raid.IsSpecialPlayer(player_id, 0))
			{
				result = raid.special_condition_up;
			}
		}
		return result;
	}

	/// <summary>
	/// Linear search returning the index of the first player with this mng id, or -1 if none has
	/// it. Duplicate ids resolve to the lowest index.
	/// </summary>
	private int SearchGpIdByMngId(long mng_id, LdbGame.GamePlayer[] gp)
	{
		int result = -1;
		for (int i = 0; i < gp.Length; i++)
		{
			if (gp[i].player_mng_id == mng_id)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Same as SearchGpIdByMngId but matches the master player id; the first match wins and -1
	/// means not found.
	/// </summary>
	private int SearchGpIdByPlayerId(int player_id, LdbGame.GamePlayer[] gp)
	{
		int result = -1;
		for (int i = 0; i < gp.Length; i++)
		{
			if (gp[i].player_id == player_id)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// The top-level keys of j differ by mode. Player and formation keys default to "02" and "04"
	/// for modes not listed, including WORLD_TOUR and CUP, which also read coach flags, totals and
	/// plans under their own keys.
	/// </summary>
	public void SetupOpponentPlayers(LitJson.JsonData j, LdbGame.GameMode mode)
	{
		string playersKey = "02";
		if (mode == LdbGame.GameMode.LEAGUE)
		{
			playersKey = "00";
		}
		else if (mode == LdbGame.GameMode.REPRESENT)
		{
			playersKey = "02";
		}
		else if (mode == LdbGame.GameMode.COMPETITION)
		{
			playersKey = "03";
		}
		string formationKey = "04";
		if (mode == LdbGame.GameMode.LEAGUE)
		{
			formationKey = "02";
		}
		else if (mode == LdbGame.GameMode.REPRESENT)
		{
			formationKey = "04";
		}
		else if (mode == LdbGame.GameMode.COMPETITION)
		{
			formationKey = "05";
		}
		// Every per-match lookup uses the previous game counter as a two-digit key; with
		// game_counter 3 the key is "02".
		string matchKey = string.Format("{0:D2}", this.game_counter - 1);
		bool hasCoach = false;
		// Only WORLD_TOUR and CUP responses say whether a coach is attached; a nonzero flag means
		// the last player entry is the coach.
		if (mode == LdbGame.GameMode.WORLD_TOUR || mode == LdbGame.GameMode.CUP)
		{
			if (mode == LdbGame.GameMode.CUP)
			{
				hasCoach = ((int)j["26"][matchKey]["00"] != 0);
			}
			else if (mode == LdbGame.GameMode.WORLD_TOUR)
			{
				hasCoach = ((int)j["22"][matchKey]["00"] != 0);
			}
		}
		// Players are stored under two-digit index keys inside the match entry, and each player's
		// fields are also keyed by two-digit strings.
		int playerCount = j[playersKey][matchKey].Count;
		LdbGame.GamePlayer[] players = new LdbGame.GamePlayer[playerCount];
		for (int i = 0; i < playerCount; i++)
		{
			string indexKey = string.Format("{0:D2}", i);
			// The mng id is parsed from the JSON value's text, so it can hold a 64-bit value.
			players[i].player_mng_id = long.Parse(j[playersKey][matchKey][indexKey]["00"].ToString());
			players[i].player_id = (int)j[playersKey][matchKey][indexKey]["01"];
			players[i].level = (int)j[playersKey][matchKey][indexKey]["02"];
			players[i].exp = (int)j[playersKey][matchKey][indexKey]["03"];
			players[i].required_exp = (int)j[playersKey][matchKey][indexKey]["04"];
			players[i].current.shoot = (int)j[playersKey][matchKey][indexKey]["05"];
			players[i].current.dribble = (int)j[playersKey][matchKey][indexKey]["06"];
			players[i].current.pass = (int)j[playersKey][matchKey][indexKey]["07"];
			players[i].current.tackle = (int)j[playersKey][matchKey][indexKey]["08"];
			players[i].current.passcut = (int)j[playersKey][matchKey][indexKey]["09"];
			players[i].current.saving = (int)j[playersKey][matchKey][indexKey]["10"];
			players[i].current.highball = (int)j[playersKey][matchKey][indexKey]["11"];
			players[i].current.pksave = (int)j[playersKey][matchKey][indexKey]["12"];
			players[i].current.feed = (int)j[playersKey][matchKey][indexKey]["13"];
			players[i].current.response = (int)j[playersKey][matchKey][indexKey]["14"];
			players[i].current.stamina = (int)j[playersKey][matchKey][indexKey]["15"];
			players[i].current.power = (int)j[playersKey][matchKey][indexKey]["16"];
			players[i].current.speed = (int)j[playersKey][matchKey][indexKey]["17"];
			players[i].current.offense = (int)j[playersKey][matchKey][indexKey]["18"];
			players[i].current.defence = (int)j[playersKey][matchKey][indexKey]["19"];
			players[i].bonus.shoot = (int)j[playersKey][matchKey][indexKey]["20"];
			players[i].bonus.dribble = (int)j[playersKey][matchKey][indexKey]["21"];
			players[i].bonus.pass = (int)j[playersKey][matchKey][indexKey]["22"];
			players[i].bonus.tackle = (int)j[playersKey][matchKey][indexKey]["23"];
			players[i].bonus.passcut = (int)j[playersKey][matchKey][indexKey]["24"];
			players[i].bonus.saving = (int)j[playersKey][matchKey][indexKey]["25"];
			players[i].bonus.highball = (int)j[playersKey][matchKey][indexKey]["26"];
			players[i].bonus.pksave = (int)j[playersKey][matchKey][indexKey]["27"];
			players[i].bonus.feed = (int)j[playersKey][matchKey][indexKey]["28"];
			players[i].bonus.response = (int)j[playersKey][matchKey][indexKey]["29"];
			players[i].bonus.stamina = (int)j[playersKey][matchKey][indexKey]["30"];
			players[i].bonus.power = (int)j[playersKey][matchKey][indexKey]["31"];
			players[i].bonus.speed = (int)j[playersKey][matchKey][indexKey]["32"];
			players[i].bonus.offense = (int)j[playersKey][matchKey][indexKey]["33"];
			players[i].bonus.defence = (int)j[playersKey][matchKey][indexKey]["34"];
			players[i].skill_keyman_id = (int)j[playersKey][matchKey][indexKey]["35"];
			players[i].skill_keyman_level = (int)j[playersKey][matchKey][indexKey]["36"];
			players[i].skill_id_1 = (int)j[playersKey][matchKey][indexKey]["37"];
			players[i].skill_level_1 = (int)j[playersKey][matchKey][indexKey]["38"];
			players[i].skill_id_2 = (int)j[playersKey][matchKey][indexKey]["39"];
			players[i].skill_level_2 = (int)j[playersKey][matchKey][indexKey]["40"];
			players[i].skill_id_3 = (int)j[playersKey][matchKey][indexKey]["41"];
			players[i].skill_level_3 = (int)j[playersKey][matchKey][indexKey]["42"];
			// Skill 4 is optional in the response; a missing key gives -1 for its id or level.
			if (((System.Collections.IDictionary)j[playersKey][matchKey][indexKey]).Contains("46"))
			{
				players[i].skill_id_4 = (int)j[playersKey][matchKey][indexKey]["46"];
			}
			else
			{
				players[i].skill_id_4 = -1;
			}
			if (((System.Collections.IDictionary)j[playersKey][matchKey][indexKey]).Contains("47"))
			{
				players[i].skill_level_4 = (int)j[playersKey][matchKey][indexKey]["47"];
			}
			else
			{
				players[i].skill_level_4 = -1;
			}
			// Key "43" holds a flat list of ability ids, two per study entry, so the entry count
			// is half the value count. Six values give three entries: (00,01), (02,03), (04,05).
			int studyValueCount = j[playersKey][matchKey][indexKey]["43"].Count;
			int studyCount = Mathf.RoundToInt((float)studyValueCount * 0.5f);
			players[i].studied_param = new LdbStudyAbroad.StudiedParam[studyCount];
			players[i].studied_count = studyCount;
			players[i].is_studying = 0;
			int[,] abilityIds = new int[studyCount, 2];
			int valueIndex = 0;
			for (int studyIndex = 0; studyIndex < studyCount; studyIndex++)
			{
				for (int abilityIndex = 0; abilityIndex < 2; abilityIndex++)
				{
					string valueKey = string.Format("{0:D2}", valueIndex);
					abilityIds[studyIndex, abilityIndex] = (int)j[playersKey][matchKey][indexKey]["43"][valueKey];
					valueIndex++;
				}
			}
			for (int k = 0; k < studyCount; k++)
			{
				// Opponent study entries carry only ability ids; club, country and all stat
				// bonuses are zeroed.
				players[i].studied_param[k].club_id = 0;
				players[i].studied_param[k].bonus.shoot_bonus = 0;
				players[i].studied_param[k].bonus.dribble_bonus = 0;
				players[i].studied_param[k].bonus.pass_bonus = 0;
				players[i].studied_param[k].bonus.tackle_bonus = 0;
				players[i].studied_param[k].bonus.passcut_bonus = 0;
				players[i].studied_param[k].bonus.saving_bonus = 0;
				players[i].studied_param[k].bonus.highball_bonus = 0;
				players[i].studied_param[k].bonus.pk_save_bonus = 0;
				players[i].studied_param[k].bonus.feed_bonus = 0;
				players[i].studied_param[k].bonus.response_bonus = 0;
				players[i].studied_param[k].bonus.stamina_bonus = 0;
				players[i].studied_param[k].bonus.power_bonus = 0;
				players[i].studied_param[k].bonus.speed_bonus = 0;
				players[i].studied_param[k].bonus.offense_bonus = 0;
				players[i].studied_param[k].bonus.defence_bonus = 0;
				int abilityCount = 0;
				for (int l = 0; l < 2; l++)
				{
					// Only positive ids are counted, then that many are copied from the front of
					// the pair; a pair (12, 0) yields [12].
					if (abilityIds[k, l] > 0)
					{
						abilityCount++;
					}
				}
				players[i].studied_param[k].get_ability_id = new int[abilityCount];
				for (int m = 0; m < abilityCount; m++)
				{
					players[i].studied_param[k].get_ability_id[m] = abilityIds[k, m];
				}
				players[i].studied_param[k].country_id = 0;
			}
			players[i].skill_coach = (int)j[playersKey][matchKey][indexKey]["44"];
			// An empty text form of key "45" means no colors; a first color whose id is -1 also
			// means none, so team_color becomes an empty array.
			int colorCount = (!string.IsNullOrEmpty(j[playersKey][matchKey][indexKey]["45"].ToString())) ? j[playersKey][matchKey][indexKey]["45"].Count : 0;
			if ((int)j[playersKey][matchKey][indexKey]["45"]["00"]["00"] == -1)
			{
				colorCount = 0;
			}
			players[i].team_color = new LdbMyPlayer.TeamColor[colorCount];
			for (int n = 0; n < colorCount; n++)
			{
				string colorKey = string.Format("{0:D2}", n);
				players[i].team_color[n].id = (int)j[playersKey][matchKey][indexKey]["45"][colorKey]["00"];
				players[i].team_color[n].level = (int)j[playersKey][matchKey][indexKey]["45"][colorKey]["01"];
				players[i].team_color[n].type = 0;
			}
			// Formation is per match, so every player writes the same value; a negative formation
			// leaves field_pos at its default.
			int formation = (int)j[formationKey][matchKey];
			this.op_team_formation = formation;
			if (formation >= 0)
			{
				Vector2 field_pos;
				if (mode == LdbGame.GameMode.LEAGUE)
				{
					if (i < 11)
					{
						// In LEAGUE each starter's position is taken from keys "41" and "42" on
						// the player.
						field_pos.x = this.ConvPlayerPos((int)j[playersKey][matchKey][indexKey]["41"]);
						field_pos.y = this.ConvPlayerPos((int)j[playersKey][matchKey][indexKey]["42"]);
					}
					else
					{
						field_pos = Vector2.zero;
					}
				}
				else if (i < 11)
				{
					// For other modes, starter i takes its position from the formation table entry
					// at index 3 + i, so starter 0 reads entry 3 and starter 10 reads entry 13.
					UI_formation_datas.s_position_data positionData = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(formation, (UI_formation_datas.FORMATION_DATA_INDEX)Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + i));
					field_pos.x = positionData.position_x;
					field_pos.y = positionData.position_y;
				}
				else
				{
					// Bench players and the coach, indexes 11 and up, get no field position.
					field_pos = Vector2.zero;
				}
				players[i].field_pos = field_pos;
			}
			players[i].condition = MatchPlayerCondition.Condition.Normal;
			players[i].conditionByKeyman = 0;
			players[i].offense_up = new float[5];
			players[i].friend_offense_up = new float[5];
			players[i].bench_offense_up = new float[5];
			players[i].active_headcoach_skill.Setup();
			players[i].active_headcoach_skill_friend.Setup();
			players[i].active_headcoach_skill_bench.Setup();
			players[i].ResetOfDfCorrection();
			players[i].stamina = 1f;
		}
		// In WORLD_TOUR and CUP the response gives team totals; each player, bench and coach
		// included, gets an equal rounded share as current value and a zero bonus. A total offense
		// of 1500 over 15 players gives 100 each. A negative total leaves the parsed values
		// unchanged.
		if (mode == LdbGame.GameMode.WORLD_TOUR || mode == LdbGame.GameMode.CUP)
		{
			int totalOffense = -1;
			int totalDefence = -1;
			if (mode == LdbGame.GameMode.CUP)
			{
				totalOffense = (int)j["22"][matchKey];
				totalDefence = (int)j["23"][matchKey];
			}
			else if (mode == LdbGame.GameMode.WORLD_TOUR)
			{
				totalOffense = (int)j["18"][matchKey];
				totalDefence = (int)j["19"][matchKey];
			}
			if (0 <= totalOffense)
			{
				int current_add_offense = (int)Mathf.Round((float)totalOffense / (float)players.Length);
				for (int offenseIndex = 0; offenseIndex < players.Length; offenseIndex++)
				{
					players[offenseIndex].current.offense = current_add_offense;
					players[offenseIndex].bonus.offense = 0;
				}
			}
			if (0 <= totalDefence)
			{
				int current_add_defence = (int)Mathf.Round((float)totalDefence / (float)players.Length);
				for (int defenceIndex = 0; defenceIndex < players.Length; defenceIndex++)
				{
					players[defenceIndex].current.defence = current_add_defence;
					players[defenceIndex].bonus.defence = 0;
				}
			}
		}
		// The first 11 entries are the starters, so the response must contain at least 11 players.
		this.op_players = new LdbGame.GamePlayer[11];
		for (int starterIndex = 0; starterIndex < 11; starterIndex++)
		{
			this.op_players[starterIndex] = players[starterIndex];
		}
		// The rest are bench players, minus the coach when present. Seventeen entries with a coach
		// give 5 bench players and the coach at index 16.
		int benchCount = playerCount - 11;
		if (hasCoach)
		{
			benchCount--;
			this.op_coach_player = players[11 + benchCount];
		}
		else
		{
			this.op_coach_player = default(LdbGame.GamePlayer);
		}
		this.op_bench_players = new LdbGame.GamePlayer[benchCount];
		for (int benchIndex = 0; benchIndex < benchCount; benchIndex++)
		{
			this.op_bench_players[benchIndex] = players[11 + benchIndex];
		}
		this.op_plan = new LdbPlan();
		// The plan key is chosen from the game_mode field rather than from the mode argument.
		string planKey = (this.game_mode != LdbGame.GameMode.CUP) ? "16" : "20";
		for (int planIndex = 0; planIndex < 3; planIndex++)
		{
			for (int slotIndex = 0; slotIndex < 3; slotIndex++)
			{
				string slotKey = string.Format("{0:D2}", slotIndex);
				int stamenId = (int)j[planKey][matchKey][slotKey]["00"];
				int benchId = (int)j[planKey][matchKey][slotKey]["01"];
				// Deck ids below 100 are shifted down by one, while -1 and ids of 100 or more are
				// kept; 5 becomes 4 and 105 stays 105.
				this.op_plan.data[planIndex].player[slotIndex].stamen_deck_ids = ((stamenId >= 100 || stamenId == -1) ? stamenId : (stamenId - 1));
				this.op_plan.data[planIndex].player[slotIndex].bench_deck_ids = ((benchId >= 100 || benchId == -1) ? benchId : (benchId - 1));
			}
		}
	}
}
