/*
 * Applies weather, ability, bonus and retry corrections to each player of a match, sends them to
 * the native match-player plugin, and keeps copies in per-player arrays. The effectAbility
 * handlers run first and record avoidance flags, added offense and defense, Isiki slots and a
 * weather resistance id per player. setWeatherCorrect then clears the weather caches, reads the
 * current weather, softens each value by the player's resistance id through calcResistParam and
 * calcResistCondition, and pushes the result to the plugin. EnableWeatherCorrect and
 * DisableWeatherCorrect replay those cached values, or neutral ones, for a chosen list of players
 * without clearing the caches. The remaining helpers list or count players by attribute, former
 * club or nationality, scale stats by bonus rates, and apply retry corrections.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LANTEBEX;
using System.Linq;



public partial class MatchManager : MonoBehaviour {

	/// <summary>
	/// Indexes the per-side array by the enum's integer value, so a TEAM_SIDE outside the array's
	/// range throws; GetComboMax and GetDefenseBreakMax below follow the same rule.
	/// </summary>
	public float GetDefenseChangeValueMax( TEAM_SIDE side )
	{
		return _defenseChangeValueMax[ (int)side ];
	}

	public int GetComboMax( TEAM_SIDE side )
	{
		return _comboMax[ (int)side ];
	}

	public int GetDefenseBreakMax( TEAM_SIDE side )
	{
		return _defenseBreakMax[ (int)side ];
	}

	/// <summary>
	/// Folds the clock from GetTotalClockEx into whole seconds, for example 12 minutes 30 seconds
	/// gives 750.
	/// </summary>
	public int GetMatchClockSec()
	{
		int minute, sec;
		GetTotalClockEx( out minute, out sec );
		return minute * 60 + sec;
	}

	
	/// <summary>
	/// Only STAMINA uses rate. ALL sets avoidCondition and passes 2 to the plugin, each
	/// special-state type sets avoidStatus and tells the plugin to avoid the matching
	/// MATCH_PLAYER_STATE, and any type not listed does nothing.
	/// </summary>
	void effectAbilityConditionCorrect( int team_side, int ridx, AbilitySkillData.eTYPE type, float rate )
	{
		switch( type )
		{
			case AbilitySkillData.eTYPE.ALL:
				avoidCondition[team_side, ridx] = true;
				NativePluginMatchPlayer.PluginPlayer_SetAvoidConditionDown( (TEAM_SIDE)team_side, ridx, 2 );
				break;

			case AbilitySkillData.eTYPE.STAMINA:
				// Multiplies rather than assigns, so several stamina abilities on one player
				// compound: from 1.0, rates 0.8 and then 0.5 leave 0.4.
				avoidStamina[team_side, ridx] *= rate;
				break;

			case AbilitySkillData.eTYPE.HE:
				// avoidStatus is one flag shared by every special-state type; which state is
				// avoided is known only from the plugin call.
				avoidStatus[team_side, ridx] = true;
				NativePluginMatchPlayer.PluginPlayer_SetAvoidSpecialState( MATCH_PLAYER_STATE.HEADING_EFFECT,		(TEAM_SIDE)team_side, ridx, true );
                break;

			case AbilitySkillData.eTYPE.FK:
				avoidStatus[team_side, ridx] = true;
				NativePluginMatchPlayer.PluginPlayer_SetAvoidSpecialState( MATCH_PLAYER_STATE.FREE_KICK,			(TEAM_SIDE)team_side, ridx, true );
				break;

			case AbilitySkillData.eTYPE.PS:
				avoidStatus[team_side, ridx] = true;
				NativePluginMatchPlayer.PluginPlayer_SetAvoidSpecialState( MATCH_PLAYER_STATE.PENALTY_SHOT,		(TEAM_SIDE)team_side, ridx, true );
                break;

			case AbilitySkillData.eTYPE.HURRY:
				avoidStatus[team_side, ridx] = true;
				NativePluginMatchPlayer.PluginPlayer_SetAvoidSpecialState( MATCH_PLAYER_STATE.HURRY_UP,			(TEAM_SIDE)team_side, ridx, true );
				break;

			case AbilitySkillData.eTYPE.DR:
				avoidStatus[team_side, ridx] = true;
				NativePluginMatchPlayer.PluginPlayer_SetAvoidSpecialState( MATCH_PLAYER_STATE.DIRECT,				(TEAM_SIDE)team_side, ridx, true );
				break;

			case AbilitySkillData.eTYPE.TK:
				avoidStatus[team_side, ridx] = true;
				NativePluginMatchPlayer.PluginPlayer_SetAvoidSpecialState( MATCH_PLAYER_STATE.TACKLE_EFFECT,		(TEAM_SIDE)team_side, ridx, true );
				break;

			case AbilitySkillData.eTYPE.PC:
				avoidStatus[team_side, ridx] = true;
				NativePluginMatchPlayer.PluginPlayer_SetAvoidSpecialState( MATCH_PLAYER_STATE.PASS_CUT,			(TEAM_SIDE)team_side, ridx, true );
				break;

			case AbilitySkillData.eTYPE.SE:
				avoidStatus[team_side, ridx] = true;
				NativePluginMatchPlayer.PluginPlayer_SetAvoidSpecialState( MATCH_PLAYER_STATE.SAVING_EFFECT,		(TEAM_SIDE)team_side, ridx, true );
				break;

			case AbilitySkillData.eTYPE.PARALYS:
				avoidStatus[team_side, ridx] = true;
				NativePluginMatchPlayer.PluginPlayer_SetAvoidSpecialState( MATCH_PLAYER_STATE.PARALYSIS,			(TEAM_SIDE)team_side, ridx, true );
				break;
		}
	}

	/// <summary>
	/// Type values of 10000 and up are read as a nationality offset by 10000, lower values as a
	/// club index, so 10003 counts nationality 3 and 12 counts club 12. The count covers starting
	/// and bench players, and count × rate is added, so 4 players at 0.05 add 0.2 and repeated
	/// calls accumulate.
	/// </summary>
	void effectAbilityOffenseCorrect( int team_side, int ridx, AbilitySkillData.eTYPE type, float rate )
	{
		int count = ( (int)type >= 10000 ) ? countPlayerByNationality( team_side, (int)type - 10000 ) : countPlayerByClub( team_side, (int)type );
		offenseCorrectAdd[team_side, ridx] += count * rate;
	}

	/// <summary>
	/// Same split and count as the offense handler, but the product is added to defenseCorrectAdd.
	/// </summary>
	void effectAbilityDefenseCorrect( int team_side, int ridx, AbilitySkillData.eTYPE type, float rate )
	{
		int count = ( (int)type >= 10000 ) ? countPlayerByNationality( team_side, (int)type - 10000 ) : countPlayerByClub( team_side, (int)type );
		defenseCorrectAdd[team_side, ridx] += count * rate;
	}

	/// <summary>
	/// The rate is rounded to a signed byte, and zero changes nothing. Of the five slots, the one
	/// whose index equals the type's integer value gains x and the other four lose x: type 2 with
	/// rate 3 gives slot 2 +3 and slots 0, 1, 3 and 4 −3. A type of 5 or more raises no slot, so
	/// all five lose x.
	/// </summary>
	void effectAbilityIsikiCorrect( int team_side, int ridx, AbilitySkillData.eTYPE type, float rate )
	{
		sbyte x = (sbyte)Mathf.RoundToInt( rate );

		if( x == 0 )
		{
			return;
		}

		for( int cnt = 0; cnt < 5; cnt++ )
		{
			if( cnt == (int)type )
			{
				isikiCorrect[team_side, ridx][cnt] += x;
			}
			else
			{
				isikiCorrect[team_side, ridx][cnt] -= x;
			}
		}
	}

	/// <summary>
	/// Decides from the weather's production_id whether this ability type applies to the current
	/// weather. If it does, the rounded rate is stored as the player's index into
	/// weatherResistanceTable, which setWeatherCorrect reads later. Types not handled in the switch
	/// store nothing.
	/// </summary>
	void effectAbilityWeatherCorrect( int team_side, int ridx, AbilitySkillData.eTYPE type, float rate )
	{
        int id = -1;
		LdbWeather.WeatherInfo info = _ldbGame.WeatherInfomation;
		id = info.production_id;

		bool effectFlg = false;
		switch( type )
		{
			case AbilitySkillData.eTYPE.ALL:
				// Matches every id below 6 except 1, which includes 0 and negative ids as well as
				// 2 to 5.
				if( id != 1 && id < 6 )
				{
					effectFlg = true;
				}
				break;

			case AbilitySkillData.eTYPE.STAMINA:
				switch( id )
				{
					case 2:
					case 3:
						effectFlg = true;
						break;
				}
				break;

			case AbilitySkillData.eTYPE.HE:
				switch( id )
				{
					case 4:
					case 5:
						effectFlg = true;
						break;
				}
				break;

			case AbilitySkillData.eTYPE.FK:
				switch( id )
				{
					case 2:
					case 4:
						effectFlg = true;
						break;
				}
				break;

			case AbilitySkillData.eTYPE.PS:
				switch( id )
				{
					case 3:
					case 5:
						effectFlg = true;
						break;
				}
				break;
			case AbilitySkillData.eTYPE.HURRY:
				if( id == 2 )
				{
					effectFlg = true;
				}
				break;
			case AbilitySkillData.eTYPE.DR:
				if( id == 3 )
				{
					effectFlg = true;
				}
				break;
			case AbilitySkillData.eTYPE.TK:
				if( id == 4 )
				{
					effectFlg = true;
				}
				break;
			case AbilitySkillData.eTYPE.PC:
				if( id == 5 )
				{
					effectFlg = true;
				}
				break;
			case AbilitySkillData.eTYPE.SE:
				switch( id )
				{
					case 6:
					case 7:
						effectFlg = true;
						break;
				}
				break;
			case AbilitySkillData.eTYPE.PARALYS:
				switch( id )
				{
					case 2:
					case 3:
					case 6:
					case 7:
						effectFlg = true;
						break;
				}
				break;
			case AbilitySkillData.eTYPE.TR:
				switch( id )
				{
					case 4:
					case 5:
					case 6:
					case 7:
						effectFlg = true;
						break;
				}
				break;
			case AbilitySkillData.eTYPE.CLUB_12:
				// Matches every id except 1.
				if( id != 1 )
				{
					effectFlg = true;
				}
				break;
			case AbilitySkillData.eTYPE.CLUB_13:
				if( id == 6 )
				{
					effectFlg = true;
				}
				break;
			case AbilitySkillData.eTYPE.CLUB_14:
				if( id == 7 )
				{
					effectFlg = true;
				}
				break;
			case AbilitySkillData.eTYPE.CLUB_15:
				switch( id )
				{
					case 2:
					case 6:
						effectFlg = true;
						break;
				}
				break;
			case AbilitySkillData.eTYPE.CLUB_16:
				switch( id )
				{
					case 3:
					case 7:
						effectFlg = true;
						break;
				}
				break;
			case AbilitySkillData.eTYPE.CLUB_17:
				switch( id )
				{
					case 4:
					case 6:
						effectFlg = true;
						break;
				}
				break;
			case AbilitySkillData.eTYPE.CLUB_18:
				switch( id )
				{
					case 5:
					case 7:
						effectFlg = true;
						break;
				}
				break;
			case AbilitySkillData.eTYPE.CR:
				switch( id )
				{
					case 2:
					case 4:
					case 6:
						effectFlg = true;
						break;
				}
				break;
			case AbilitySkillData.eTYPE.CLUB_20:
				switch( id )
				{
					case 3:
					case 5:
					case 7:
						effectFlg = true;
						break;
				}
				break;
        }

		// Only a matching call writes the id, so a non-matching call keeps the earlier value, and
		// of several matching calls the last one wins.
		if( effectFlg )
		{
			// Rate 2.4 gives index 2. With a three-entry table, rate 3 is past the end and is
			// stored as -1. calcResistParam and calcResistCondition treat -1, or any negative
			// index, as no resistance and return the weather value unchanged.
			int resist_id = Mathf.RoundToInt( rate );
			if( resist_id >= weatherResistanceTable.Length )
			{
				resist_id = -1;
			}

			weatherResistanceId[team_side, ridx] = resist_id;
		}
	}

	/// <summary>
	/// InitWeatherCorrect must run first, so every cache restarts from neutral before this pass
	/// writes skill, stamina, condition, parameter and offense/defense values. weatherResistanceId
	/// has to be set by the ability handlers before this runs, or no resistance is applied.
	/// </summary>
	void setWeatherCorrect( bool first )
	{
		InitWeatherCorrect( first );

		LdbWeather.SkillTriggereType weather_type;
        LdbWeather.WeatherInfo info = _ldbGame.WeatherInfomation;
		weather_type = info.skill_triggere;

		// Skill probability corrections are built for side 0 only, so side 1 keeps the zeros that
		// InitWeatherCorrect wrote.
		for( int i = 0; i < PLAYER_NUM; i++ )
		{
			int resist_id = weatherResistanceId[0, i];
			// Each weather skill rate is pulled toward 1.0 by the player's resistance level, then
			// converted to 5% steps in setWeatherCorrectSkill.
			float resist_control = calcResistParam( weather_type.control, resist_id );
			float resist_dribble = calcResistParam( weather_type.dribble, resist_id );
			float resist_heading = calcResistParam( weather_type.heading, resist_id );
			float resist_passcut = calcResistParam( weather_type.passcut, resist_id );
			float resist_pass = calcResistParam( weather_type.pass, resist_id );
			float resist_saving = calcResistParam( weather_type.saving, resist_id );
			float resist_shoot = calcResistParam( weather_type.shoot, resist_id );
			float resist_tuckle = calcResistParam( weather_type.tuckle, resist_id );
			float resist_trap = calcResistParam( weather_type.trap, resist_id );

			setWeatherCorrectSkill( 0, i, SKILL_TYPE.CONTROL, resist_control );
			setWeatherCorrectSkill( 0, i, SKILL_TYPE.DRIBBLE, resist_dribble );
			setWeatherCorrectSkill( 0, i, SKILL_TYPE.HEADING, resist_heading );
			setWeatherCorrectSkill( 0, i, SKILL_TYPE.PASSCUT, resist_passcut );
			setWeatherCorrectSkill( 0, i, SKILL_TYPE.PASS, resist_pass );
			setWeatherCorrectSkill( 0, i, SKILL_TYPE.SAVING, resist_saving );
			setWeatherCorrectSkill( 0, i, SKILL_TYPE.SHOOT, resist_shoot );
			setWeatherCorrectSkill( 0, i, SKILL_TYPE.TACKLE, resist_tuckle );
			setWeatherCorrectSkill( 0, i, SKILL_TYPE.TRAP, resist_trap );
		}

        //天候 体力

        for (int side = 0; side < 2; side++) {
            // Stamina covers both sides. The resisted rate becomes the HP decrease rate in the
            // plugin and in the cache that EnableWeatherCorrectStamina reads.
            for (int i = 0; i < PLAYER_NUM; i++) {
                int resist_id = weatherResistanceId[side, i];
                float rate = calcResistParam(_ldbGame.WeatherInfomation.stamina_id, resist_id);
                setWeatherCorrectStamina(side, i, rate);
            }
        }

		//天候 コンディション
		for( int side = 0; side < 2; side++ )
		{
			for( int i = 0; i < PLAYER_NUM; i++ )
			{
				int resist_id = weatherResistanceId[side, i];
				// condition_id is rounded before resistance is applied. Only first-time or
				// substituted players receive it, the same players whose cached condition
				// InitWeatherCorrect cleared, so the other players keep their earlier cached value
				// for Enable and Disable.
				int condition = calcResistCondition( Mathf.RoundToInt( _ldbGame.WeatherInfomation.condition_id ), resist_id );
				LdbGame.GamePlayer player = (side == 0) ? my_players[i] : op_players[i];
				if( first || player.is_substitution )
				{
					setWeatherCorrectCondition( side, i, condition );
				}
			}
		}

        LdbWeather.WeatherInfo infoTmp = _ldbGame.WeatherInfomation;
        // Each effect entry picks one side from team_id (1 gives side 0, 2 gives side 1, any other
        // value stays 0) and one attribute from attribute_id (1, 2 and 3 give 0, 1 and 2, any
        // other value gives 3, meaning every player).
        foreach (LdbWeather.EffectParamsInfo eff_info in infoTmp.effect) {
			LdbWeather.EffectParams effect = eff_info.param_effect;
			float shoot = effect.shoot;
			float dribble = effect.dribble;
			float pass = effect.pass;
			float tackle = effect.tackle;
			float passcut = effect.passcut;
			float saving = effect.saving;
			float highball = effect.highball;
			float pksave = effect.pksave;
			float feed = effect.feed;
			float response = effect.response;
			float stamina = effect.stamina;
			float power = effect.power;
			float speed = effect.speed;
			float offense = effect.offense;
			float defence = effect.defence;

			int side = 0;
			switch( eff_info.team_id )
			{
				case 1: side = 0; break;
				case 2: side = 1; break;
            }

			int attr = 3;
			switch( eff_info.attribute_id )
			{
                case 1:
                    attr = 0;
                    break;              //attr = FW
				case 2:
                    attr = 1;
					break;              //attr = MF
				case 3:
                    attr = 2;
                    break;              //attr = DF
			}

            List<int> targetPlayers = listupTargetPlayerAttribute(side, attr);

			foreach( int i in targetPlayers )
			{
				// Each multiplier is scaled by 100 and rounded, so 1.1 gives 110. The second
				// argument is the SKILL_PLAYER_STATUS index, which does not follow the order of
				// the lines: pass is 1 and dribble is 2. The cache entry is assigned, not added,
				// so a later effect entry replaces an earlier one for the same player and stat.
				setWeatherCorrectParameter( side, i, 0, Mathf.RoundToInt( shoot * 100.0f ) );
				setWeatherCorrectParameter( side, i, 2, Mathf.RoundToInt( dribble * 100.0f ) );
				setWeatherCorrectParameter( side, i, 1, Mathf.RoundToInt( pass * 100.0f ) );
				setWeatherCorrectParameter( side, i, 3, Mathf.RoundToInt( tackle * 100.0f ) );
				setWeatherCorrectParameter( side, i, 4, Mathf.RoundToInt( passcut * 100.0f ) );
				setWeatherCorrectParameter( side, i, 5, Mathf.RoundToInt( saving * 100.0f ) );
				setWeatherCorrectParameter( side, i, 10, Mathf.RoundToInt( highball * 100.0f ) );
				setWeatherCorrectParameter( side, i, 11, Mathf.RoundToInt( pksave * 100.0f ) );
				setWeatherCorrectParameter( side, i, 12, Mathf.RoundToInt( feed * 100.0f ) );
				setWeatherCorrectParameter( side, i, 13, Mathf.RoundToInt( response * 100.0f ) );
				setWeatherCorrectParameter( side, i, 16, Mathf.RoundToInt( stamina * 100.0f ) );
				setWeatherCorrectParameter( side, i, 14, Mathf.RoundToInt( power * 100.0f ) );
				setWeatherCorrectParameter( side, i, 15, Mathf.RoundToInt( speed * 100.0f ) );

                // The multiplier before any weather is saved, at the player's first weather entry, so
                // that EnableWeatherCorrectOffense and EnableWeatherCorrectDefense can restore it, or
                // rebuild it as base × weather multiplier.
                if( Mathf.Approximately(weatherCorrectOffenseMul[side, i], 1.0f) ) weatherCorrectOffenseBase[side, i] = offenseCorrectMul[side, i];
                // The live multiplier and the weather-only multiplier grow together, and several
                // entries compound: base 1.2 with offense 1.1 gives live 1.32 and weather 1.1.
                offenseCorrectMul[side, i] *= offense;
				weatherCorrectOffenseMul[side, i] *= offense;

                if( Mathf.Approximately(weatherCorrectDefenseMul[side, i], 1.0f) ) weatherCorrectDefenseBase[side, i] = defenseCorrectMul[side, i];
                defenseCorrectMul[side, i] *= defence;
				weatherCorrectDefenseMul[side, i] *= defence;
            }
		}
	}

	/// <summary>
	/// Turns a rate into whole 5% steps around 1.0: 0.9 gives -2 and 1.15 gives 3. The same value
	/// is sent to the plugin and cached so EnableWeatherCorrectSKill can send it again.
	/// </summary>
	void setWeatherCorrectSkill( int team_side, int ridx, SKILL_TYPE type, float rate )
	{
		int value = Mathf.RoundToInt( ( rate - 1.0f ) / 0.05f );
		NativePluginMatchPlayer.PluginPlayer_AddSkillTypeProbCorrect( (TEAM_SIDE)team_side, ridx, (int)type, value );
		weatherCorrectSkill[team_side, ridx, (int)type] = value;
	}

	/// <summary>
	/// The rate is cached next to the plugin call so EnableWeatherCorrectStamina can restore it
	/// after a disable.
	/// </summary>
	void setWeatherCorrectStamina( int team_side, int ridx, float rate )
	{
		NativePluginMatchPlayer.PluginPlayer_SetDecHpRate( (TEAM_SIDE)team_side, ridx, rate );
		weatherCorrectStanina[team_side, ridx] = rate;
	}

	/// <summary>
	/// The amount is cached so EnableWeatherCorrectCondition can send the opposite sign to undo it
	/// and the same sign to redo it.
	/// </summary>
	void setWeatherCorrectCondition( int team_side, int ridx, int rate )
	{
		NativePluginMatchPlayer.PluginPlayer_AddCondition( (TEAM_SIDE)team_side, ridx, rate, false );
		weatherCorrectCondition[team_side, ridx] = rate;
	}

	/// <summary>
	/// Writes the value to the WEATHER correction slot of the given status and mirrors it in
	/// weatherCorrectParameter for EnableWeatherCorrectParameter.
	/// </summary>
	void setWeatherCorrectParameter( int team_side, int ridx, int type, int rate )
	{
		NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect( (TEAM_SIDE)team_side, ridx, PPARAM_CORRECT_ID.WEATHER, (SKILL_PLAYER_STATUS)type, rate );
		weatherCorrectParameter[team_side, ridx, type] = rate;
	}

	/// <summary>
	/// Sets skill and parameter caches to 0, stamina to 1.0 and both weather multipliers to 1.0.
	/// The condition cache is cleared only for first-time or substituted players.
	/// Enum.GetValues(...).Length is used as the slot count, so the cache arrays need at least that
	/// many slots per player.
	/// </summary>
	void InitWeatherCorrect( bool first )
	{
		for( int side = 0; side < 2; side++ )
		{
			for( int i = 0; i < PLAYER_NUM; i++ )
			{
				int j;
				for(j = 0; j < Enum.GetValues( typeof( SKILL_TYPE ) ).Length; j++ )
				{
					weatherCorrectSkill[side, i, j] = 0;
				}
				weatherCorrectStanina[side, i] = 1.0f;

				LdbGame.GamePlayer player = (side == 0) ? my_players[i] : op_players[i];
				if( first || player.is_substitution )
				{
					weatherCorrectCondition[side, i] = 0;
				}

				for(j = 0; j < Enum.GetValues( typeof( SKILL_PLAYER_STATUS ) ).Length; j++ )
				{
					weatherCorrectParameter[side, i, j] = 0;
				}

                weatherCorrectDefenseMul[side, i] = 1.0f;
                weatherCorrectOffenseMul[side, i] = 1.0f;
			}
		}
	}

    /// <summary>
    /// Sends neutral values for every weather cache of the listed players but leaves the caches
    /// intact, so EnableWeatherCorrect can later send the stored values again in the same six
    /// steps.
    /// </summary>
    private void DisableWeatherCorrect(int tgtTeam, List<int> targetPlayers)
    {
        EnableWeatherCorrectSKill(tgtTeam, targetPlayers, false);
        EnableWeatherCorrectStamina(tgtTeam, targetPlayers, false);
        EnableWeatherCorrectCondition(tgtTeam, targetPlayers, false);
        EnableWeatherCorrectParameter(tgtTeam, targetPlayers, false);
        EnableWeatherCorrectOffense(tgtTeam, targetPlayers, false);
        EnableWeatherCorrectDefense(tgtTeam, targetPlayers, false);
    }

    private void EnableWeatherCorrect(int tgtTeam, List<int> targetPlayers)
    {
        EnableWeatherCorrectSKill(tgtTeam, targetPlayers, true);
        EnableWeatherCorrectStamina(tgtTeam, targetPlayers, true);
        EnableWeatherCorrectCondition(tgtTeam, targetPlayers, true);
        EnableWeatherCorrectParameter(tgtTeam, targetPlayers, true);
        EnableWeatherCorrectOffense(tgtTeam, targetPlayers, true);
        EnableWeatherCorrectDefense(tgtTeam, targetPlayers, true);
    }

    /// <summary>
    /// Entries of 0 are skipped because nothing was applied for them. Disabling sends 0 and
    /// enabling sends the cached step count.
    /// </summary>
    void EnableWeatherCorrectSKill(int tgtTeam, List<int> targetPlayers, bool b){
        foreach( int i in targetPlayers )
	    {
            for (int j = 0; j < Enum.GetValues(typeof(SKILL_TYPE)).Length; j++) {
                if( weatherCorrectSkill[tgtTeam, i, j] != 0 )
                {
                    NativePluginMatchPlayer.PluginPlayer_AddSkillTypeProbCorrect( (TEAM_SIDE)tgtTeam, i, j, b ? weatherCorrectSkill[tgtTeam, i, j] : 0);
                }
            }
        }
    }

    void EnableWeatherCorrectStamina(int tgtTeam, List<int> targetPlayers, bool b){
        foreach( int i in targetPlayers )
	    {
            // A zero rate is skipped. Disabling sets the HP decrease rate back to the neutral 1.0.
            if( !Mathf.Approximately(weatherCorrectStanina[tgtTeam, i], 0.0f) )
            {
                NativePluginMatchPlayer.PluginPlayer_SetDecHpRate( (TEAM_SIDE)tgtTeam, i, b ? weatherCorrectStanina[tgtTeam, i] : 1.0f );
                
            }
        }
    }

    /// <summary>
    /// Condition is changed by a relative amount, so disabling sends the cached amount with its
    /// sign flipped: a cached -2 sends +2 on disable and -2 on enable. Each player therefore needs
    /// Enable and Disable to alternate.
    /// </summary>
    void EnableWeatherCorrectCondition(int tgtTeam, List<int> targetPlayers, bool b){
        foreach( int i in targetPlayers )
	    {
            if( weatherCorrectCondition[tgtTeam, i] != 0 )
            {
                NativePluginMatchPlayer.PluginPlayer_AddCondition( (TEAM_SIDE)tgtTeam, i, b ? weatherCorrectCondition[tgtTeam, i] : -weatherCorrectCondition[tgtTeam, i], false );
            }
		}
    }

    /// <summary>
    /// Non-zero entries are written to the WEATHER slot again, with 0 on disable and the cached
    /// value on enable.
    /// </summary>
    void EnableWeatherCorrectParameter(int tgtTeam, List<int> targetPlayers, bool b){
        foreach( int i in targetPlayers )
	    {
            for (int j = 0; j < Enum.GetValues(typeof(SKILL_PLAYER_STATUS)).Length; j++) {
				if( weatherCorrectParameter[tgtTeam, i, j] != 0 )
				{
					NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect( (TEAM_SIDE)tgtTeam, i, PPARAM_CORRECT_ID.WEATHER, (SKILL_PLAYER_STATUS)j, b ? weatherCorrectParameter[tgtTeam, i, j] : 0 );
				}
			}
        }
    }

    /// <summary>
    /// Players whose weather multiplier is 1.0 are skipped because no base was saved for them. The
    /// live value is recomputed from the base rather than multiplied, so repeated enables do not
    /// compound: base 1.2 with weather 1.1 gives 1.32 on enable and 1.2 on disable.
    /// </summary>
    void EnableWeatherCorrectOffense(int tgtTeam, List<int> targetPlayers, bool b){
        foreach( int i in targetPlayers )
	    {
            if ( !Mathf.Approximately(weatherCorrectOffenseMul[tgtTeam, i], 1.0f)) {
                offenseCorrectMul[tgtTeam, i] = b ? weatherCorrectOffenseBase[tgtTeam, i] * weatherCorrectOffenseMul[tgtTeam, i] : weatherCorrectOffenseBase[tgtTeam, i];
			}
        }
    }

    /// <summary>
    /// Same recompute-from-base rule as the offense version, applied to defenseCorrectMul.
    /// </summary>
    void EnableWeatherCorrectDefense(int tgtTeam, List<int> targetPlayers, bool b){
        foreach( int i in targetPlayers )
	    {
            if ( !Mathf.Approximately(weatherCorrectDefenseMul[tgtTeam, i], 1.0f)) {
                defenseCorrectMul[tgtTeam, i] = b ? weatherCorrectDefenseBase[tgtTeam, i] * weatherCorrectDefenseMul[tgtTeam, i] : weatherCorrectDefenseBase[tgtTeam, i];
			}
        }
    }

    /// <summary>
    /// For both sides, fetches bonus rates by player_mng_id and scales each current stat with
    /// rounding: shoot 80 at rate 1.05 becomes 84. The stats are changed in place, so a second call
    /// scales them again. The offense and defense rates are only stored as scales.
    /// </summary>
    void setBonusPlayerCorrect()
    {
        LdbGame ldb = LDBManager.Instance.GetTable<LdbGame>();

        for (int i = 0; i < 2; i++)
        {
            LdbGame.GamePlayer[] players = (i == 0) ? my_players : op_players;

            for (int j = 0; j < PLAYER_NUM; j++)
            {
                // 企業選手の補正値を取得
                LdbGame.CompetitionStatusBonus.BonusRates rates = ldb.competition_status_bonus.GetBonusRate(players[j].player_mng_id);

                // パラメーター補正値の設定
                players[j].current.shoot = Mathf.RoundToInt(players[j].current.shoot * rates.shoot);
                players[j].current.dribble = Mathf.RoundToInt(players[j].current.dribble * rates.dribble);
                players[j].current.pass = Mathf.RoundToInt(players[j].current.pass * rates.pass);
                players[j].current.tackle = Mathf.RoundToInt(players[j].current.tackle * rates.tackle);
                players[j].current.passcut = Mathf.RoundToInt(players[j].current.passcut * rates.passcut);
                players[j].current.saving = Mathf.RoundToInt(players[j].current.saving * rates.saving);
                players[j].current.highball = Mathf.RoundToInt(players[j].current.highball * rates.highball);
                players[j].current.pksave = Mathf.RoundToInt(players[j].current.pksave * rates.pksave);
                players[j].current.feed = Mathf.RoundToInt(players[j].current.feed * rates.feed);
                players[j].current.response = Mathf.RoundToInt(players[j].current.response * rates.response);
                players[j].current.speed = Mathf.RoundToInt(players[j].current.speed * rates.speed);
                players[j].current.power = Mathf.RoundToInt(players[j].current.power * rates.power);
                players[j].current.stamina = Mathf.RoundToInt(players[j].current.stamina * rates.stamina);
                players[j].bonus_player_offense_scale = rates.offence;
                players[j].bonus_player_defense_scale = rates.defence;
            }
        }
    }

	//天候耐性Lv取得
	float calcResistParam( float param, int resist )
	{
		// An index outside the table means no resistance, and the weather value is returned
		// unchanged.
		if( resist < 0 || resist >= weatherResistanceTable.Length )
		{
			return param;
		}

		float resist_rate = weatherResistanceTable[resist].param;

		// Scales the distance from 1.0 by the table's param: weather 0.8 with resist rate 0.5
		// gives 0.9, and resist rate 0 gives the neutral 1.0.
		float diff = (param - 1.0f) * resist_rate + 1.0f;
		return diff;
	}

	int calcResistCondition( int condition, int resist )
	{
		// An index outside the table leaves the condition unchanged.
		if( resist < 0 || resist >= weatherResistanceTable.Length )
		{
			return condition;
		}

		int resist_value = weatherResistanceTable[resist].condition;

		// Moves the condition toward zero by the table amount without crossing it: +3 with
		// resistance 2 gives 1, -1 with resistance 2 gives 0, and 0 stays 0.
		if( condition == 0 )
		{
			return condition;
		}
		else if( condition > 0 )
		{
			condition -= resist_value;
			if( condition < 0 )
			{
				condition = 0;
			}
		}
		else if( condition < 0 )
		{
			condition += resist_value;
			if( condition > 0 )
			{
				condition = 0;
			}
		}

		return condition;
	}

	//攻撃属性FW/MF/DFが合致する選手一覧
	List<int> listupTargetPlayerAttribute( int team_side, int attr, List<int> target_players = null )
	{
		List<int> players = new List<int>();

		// Attribute 3 returns every index from 0 to PLAYER_NUM-1 and ignores target_players.
		// Attributes 0 to 2 filter target_players, or every index when it is null, by the master
		// asset's attribute. Any other value returns an empty list.
		if( attr == 3 ) // ALL
		{
            players = new List<int>(Enumerable.Range(0, PLAYER_NUM));
        }
		else if( attr == 0 || attr == 1 || attr == 2 )
		{
			LdbGame.GamePlayer[] game_player = ( team_side == 0 ) ? my_players : op_players ;

			IEnumerable<int> c = target_players ?? Enumerable.Range(0, PLAYER_NUM);

			foreach (int i in c){
                LdbGame.GamePlayer player = game_player[i];

                PlayerMasterAsset plAssed = PlayerMasterManager.Instance.Get(player.player_id);
				if( (int)plAssed.attribute == attr )
				{
					players.Add( i );
				}
			}
		}

		return players;
	}

	//前所属一致する選手一覧
	List<int> listupTargetPlayerOriginalTeam( int team_side, int team_index, List<int> target_players = null )
	{
		List<int> players = new List<int>();

		LdbGame.GamePlayer[] game_player = ( team_side == 0 ) ? my_players : op_players ;

        IEnumerable<int> c = target_players ?? Enumerable.Range(0, PLAYER_NUM);

        foreach( int i in c ){
            PlayerMasterAsset plAssed = PlayerMasterManager.Instance.Get(game_player[i].player_id);
            // A team_index missing from clubTable matches no one, so the list comes back empty;
            // otherwise a player matches when the table's club name equals their former team name.
            if (SkillData.clubTable.ContainsKey(team_index) && SkillData.clubTable[team_index] == plAssed.former_position_team_name)
            {
				players.Add( i );
			}
		}

		return players;
	}

	//国籍一致する選手一覧
	List<int> listupTargetPlayerNationality( int team_side, int nationality, List<int> target_players = null )
	{
		List<int> players = new List<int>();

		LdbGame.GamePlayer[] game_player = ( team_side == 0 ) ? my_players : op_players ;

        IEnumerable<int> c = target_players ?? Enumerable.Range(0, PLAYER_NUM);

		foreach( int i in c ){
			PlayerMasterAsset plAssed = PlayerMasterManager.Instance.Get(game_player[i].player_id);
			// Keeps indices, from target_players or every index, whose master nationality equals
			// the given one.
			if( plAssed.nationality == nationality )
			{
				players.Add( i );
			}
		}

		return players;
	}

	//所属チームが試合に関わっている選手(先発＋交代)数を取得
	int countPlayerByClub( int team_side, int club_index )
	{
		// An unknown club index counts zero players.
		if( !SkillData.clubTable.ContainsKey( club_index ) )
		{
			return 0;
		}

		string itemCSVClubName = SkillData.clubTable[club_index];
		int count = 0;

		// Counts from _ldbGame's starting and bench arrays rather than from my_players and
		// op_players.
		LdbGame.GamePlayer[] play = ( team_side == 0 ) ? _ldbGame.my_players : _ldbGame.op_players;
		for( int i = 0; i < play.Length; i++ )
		{
			PlayerMasterAsset assed = PlayerMasterManager.Instance.Get( play[i].player_id );
			if( itemCSVClubName == assed.former_position_team_name )
			{
				count++;
			}
		}

		LdbGame.GamePlayer[] bench = ( team_side == 0 ) ? _ldbGame.my_bench_players : _ldbGame.op_bench_players;
		for( int i = 0; i < bench.Length; i++ )
		{
			// Bench entries with a negative player_id are empty slots and are skipped.
			if( bench[i].player_id >= 0 )
			{
				PlayerMasterAsset assed = PlayerMasterManager.Instance.Get( bench[i].player_id );
				if( itemCSVClubName == assed.former_position_team_name )
				{
					count++;
				}
			}
		}

		return count;
	}

	//国籍が試合に関わっている選手(先発＋交代)数を取得
	int countPlayerByNationality( int team_side, int nationality )
	{
		// Counts the same way as countPlayerByClub, with no table lookup, so any nationality value
		// is compared directly.
		int count = 0;

		LdbGame.GamePlayer[] play = ( team_side == 0 ) ? _ldbGame.my_players : _ldbGame.op_players;
		for( int i = 0; i < play.Length; i++ )
		{
			PlayerMasterAsset assed = PlayerMasterManager.Instance.Get( play[i].player_id );
			if( nationality == assed.nationality )
			{
				count++;
			}
		}

		LdbGame.GamePlayer[] bench = ( team_side == 0 ) ? _ldbGame.my_bench_players : _ldbGame.op_bench_players;
		for( int i = 0; i < bench.Length; i++ )
		{
			if( bench[i].player_id >= 0 )
			{
				PlayerMasterAsset assed = PlayerMasterManager.Instance.Get( bench[i].player_id );
				if( nationality == assed.nationality )
				{
					count++;
				}
			}
		}

		return count;
	}

	/// <summary>
	/// Retry 1 doubles side 0's defense retry correction, retry 2 doubles offense and defense, and
	/// retry 3 or more triples both; each call multiplies the current values. A retry count of 0 or
	/// less changes nothing here or in the condition steps below.
	/// </summary>
	void setRetryCorrect( bool first )
	{
		// リトライ補正
		if( _retryCount == 1)
		{
			for( int i = 0; i < PLAYER_NUM; i++ )
			{
				defenseRetryCorrect[0, i] *= 2.0f;
			}
		}
		else if( _retryCount == 2)
		{
			for( int i = 0; i < PLAYER_NUM; i++ )
			{
				offenseRetryCorrect[0, i] *= 2.0f;
				defenseRetryCorrect[0, i] *= 2.0f;
			}
		}
		else if( _retryCount >= 3)
		{
			for( int i = 0; i < PLAYER_NUM; i++ )
			{
				offenseRetryCorrect[0, i] *= 3.0f;
				defenseRetryCorrect[0, i] *= 3.0f;
			}
		}

		// Condition changes reach only first-time or substituted players. Side 0 moves down by 1,
		// 1, 2 and 2 for retries 1 to 4 and up; side 1 moves up by 0, 1, 1 and 2. Results below 0
		// become VeryGood and results above 4 become VeryBad.
		if( _retryCount == 1 )
		{
			for( int i = 0; i < PLAYER_NUM; i++ )
			{
				if( first || my_players[i].is_substitution )
				{
					my_players[i].condition--;
					// Enum arithmetic can leave the defined range, so the value is checked as an
					// int: 1 minus 2 gives -1, which is clamped to VeryGood.
					if( (int)my_players[i].condition < 0 )
					{
						my_players[i].condition = MatchPlayerCondition.Condition.VeryGood;
					}
				}
			}
		}
		else if( _retryCount == 2 )
		{
			for( int i = 0; i < PLAYER_NUM; i++ )
			{
				if( first || my_players[i].is_substitution )
				{
					my_players[i].condition--;
					if( (int)my_players[i].condition < 0 )
					{
						my_players[i].condition = MatchPlayerCondition.Condition.VeryGood;
					}
				}
				if( first || op_players[i].is_substitution )
				{
					op_players[i].condition++;
					if( (int)op_players[i].condition > 4 )
					{
						op_players[i].condition = MatchPlayerCondition.Condition.VeryBad;
					}
				}
			}
		}
		else if( _retryCount == 3 )
		{
			for( int i = 0; i < PLAYER_NUM; i++ )
			{
				if( first || my_players[i].is_substitution )
				{
					my_players[i].condition -= 2;
					if( (int)my_players[i].condition < 0 )
					{
						my_players[i].condition = MatchPlayerCondition.Condition.VeryGood;
					}
				}
				if( first || op_players[i].is_substitution )
				{
					op_players[i].condition++;
					if( (int)op_players[i].condition > 4 )
					{
						op_players[i].condition = MatchPlayerCondition.Condition.VeryBad;
					}
				}
			}
		}
		else if( _retryCount >= 4 )
		{
			for( int i = 0; i < PLAYER_NUM; i++ )
			{
				if( first || my_players[i].is_substitution )
				{
					my_players[i].condition -= 2;
					if( (int)my_players[i].condition < 0 )
					{
						my_players[i].condition = MatchPlayerCondition.Condition.VeryGood;
					}
				}
				if( first || op_players[i].is_substitution )
				{
					op_players[i].condition += 2;
					if( (int)op_players[i].condition > 4 )
					{
						op_players[i].condition = MatchPlayerCondition.Condition.VeryBad;
					}
				}
			}
		}
	}
}
