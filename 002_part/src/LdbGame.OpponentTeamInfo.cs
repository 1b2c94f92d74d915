/*
 * Fills the opponent side of a match from a server response. Each public setup variant reads the
 * opponent team's name, uniform, emblem, keyman and set-piece taker IDs, attribute and tactical
 * skills from its own key layout. It then sets the win rewards from that mode's own table and maps
 * the keyman IDs to placement groups through SearchGpIdByPlayerId over op_players and
 * op_bench_players. Each variant returns true on failure and false on success, and fills the team
 * fields only when game_error_code ends up 0. The private dummy builders make a fixed
 * eleven-player roster, a three-player bench and a team record; the roster has to exist before the
 * team record so its keyman lookups find players.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

//----- Ldbテーブルクラス -----
/// <summary>
/// 試合情報 読み書きクラス
/// </summary>
public partial class LdbGame : LDBTableBase {

    /// <summary>
    /// 対戦相手情報をセットアップする。
    /// </summary>
    /// <param name="j">League1_00-00-1で得たJsonData</param>
    /// <returns>Success=false, Fail=true</returns>
    public bool SetupOpponentTeamInfo_Competition(JsonData j) {

        // Inverted flag: true means failure, as the return doc states; it only flips in the else
        // branch, when game_error_code is nonzero.
        bool error = false;

        // Cleared on every call so a deck error left by an earlier setup does not carry into this
        // match.
        deck_error_code = 0;

		// The response's status field is read first; a nonzero value skips all filling and makes
		// the method return true.
		game_error_code = (int)j["00"];

        LdbCompetition competition_data = LDBManager.Instance.GetTable<LdbCompetition>();

        // Looks up today's competition match. A match_id of -1 means there is none, and the status
        // is then forced to 1, so the method fails even when the server reported 0.
        LdbCompetition.MATCH_DATA ldb_competition_match_data = competition_data.GetTodayMatchData(false);
        if( ldb_competition_match_data.match_id == -1 ){
            game_error_code = 1;
        }

        if( game_error_code == 0 ){
            // TeamInfo
            op_team_info.team_name     = j["04"].ToString();
            // Keys are two-digit strings: in this layout 04 is the name, 07 the uniform and 06 the
            // emblem.
            op_team_info.uniform_id    = (int)j["07"];
            op_team_info.emblem_id     = (int)j["06"];
            op_team_info.score         = 0;
            // Each ID goes through ToString and then Int64.Parse, so a value stored as a JSON
            // number or as a numeric string both parse. Anything non-numeric throws
            // FormatException part way through, after the earlier fields have already been
            // overwritten.
            op_team_info.keyman_mng_id = System.Int64.Parse(j["08"].ToString());
            op_team_info.ck_mng_id     = System.Int64.Parse(j["09"].ToString());
            op_team_info.fk_mng_id     = System.Int64.Parse(j["10"].ToString());
            op_team_info.pk_mng_id     = System.Int64.Parse(j["11"].ToString());
            // The integer is cast straight to Attribute with no range check, so an unknown number
            // yields an enum value with no named member.
            op_team_info.attribute     = (Attribute)(int)j["12"];

            // Opponents built here carry no rental player, so both rental IDs are pinned to -1.
            op_team_info.rental_mng_id = -1;
            op_team_info.rental_id     = -1;

            // 戦術スキル
            int team_tactical_skill_num = j["13"].Count;
            // One slot per entry in the 13 object; an empty object gives a zero-length array and
            // the loop does not run.
            op_team_info.tactical_skills = new TacticalSkillInfo[ team_tactical_skill_num ];
            for( int i = 0; i < team_tactical_skill_num; i++ ){
                // Entries are keyed 00, 01 and so on, so the index is zero-padded to two digits:
                // i=3 gives 03 and i=12 gives 12. The count therefore only matches the keys when
                // they run from 00 without gaps.
                string str_idx = string.Format( "{0:D2}", i );
                op_team_info.tactical_skills[i].skill_id    = (int)j["13"][str_idx]["00"];
                // Levels below 1 are raised to 1: a stored 0 or -2 becomes 1, while a stored 4
                // stays 4.
                op_team_info.tactical_skills[i].skill_level = ( 1 <= (int)j["13"][str_idx]["01"] ) ? (int)j["13"][str_idx]["01"] : 1;
            }
            // エクストラ戦術スキル
            if( ((IDictionary)j).Contains("21") == true ){
                // Extra tactical skills are optional. JsonData is queried through
                // IDictionary.Contains, so a missing 21 key is detected rather than indexed.
                team_tactical_skill_num = j["21"].Count;
                op_team_info.ex_tactical_skills = new TacticalSkillInfo[ team_tactical_skill_num ];
                for( int i = 0; i < team_tactical_skill_num; i++ ){
                    string str_idx = string.Format( "{0:D2}", i );
                    op_team_info.ex_tactical_skills[i].skill_id    = (int)j["21"][str_idx]["00"];
                    op_team_info.ex_tactical_skills[i].skill_level = ( 1 <= (int)j["21"][str_idx]["01"] ) ? (int)j["21"][str_idx]["01"] : 1;
                }
            } else {
                // Without extra skills, a single placeholder entry with skill_id -1 and level 1 is
                // stored, so ex_tactical_skills is never empty on this path.
                op_team_info.ex_tactical_skills = new TacticalSkillInfo[ 1 ];
                for( int i = 0; i < op_team_info.ex_tactical_skills.Length; i++ ){
                    op_team_info.ex_tactical_skills[i].skill_id = -1;
                    op_team_info.ex_tactical_skills[i].skill_level = 1;
                }
            }

            // Totals are set to -1 and both command lists to empty arrays rather than being left
            // over from a previous match.
            op_team_info.total_of = -1;
            op_team_info.total_df = -1;
            op_team_info.tactical_cmd   = new TacticalCommand[0];
            op_team_info.head_coach_cmd = new HeadCoachCommand[0];

            // Rewards come from today's competition match record. The normal and result copies
            // start equal, so a coin value of 300 leaves win_money, win_money_normal and
            // win_money_result all at 300.
            special_match_flag = false;
            win_money = ldb_competition_match_data.coin;
            win_exp   = ldb_competition_match_data.exp;
            win_money_normal = win_money;
            win_exp_normal   = win_exp;
            win_money_result = win_money;
            win_exp_result   = win_exp;

            // Bonus and correction values are zeroed so nothing from an earlier match applies to
            // this one.
            tactical_skill_exp     = 0;
            kyoteki_flag           = 0;
            kyoteki_drop_correct   = 0;
            event_condition_up_correct = 0;
            event_param_up_correct     = 0;

            // キーマンIDからキーマン配置グループIDを探す
            op_team_info.keyman_gp_id    = SearchGpIdByPlayerId( (int)op_team_info.keyman_mng_id, op_players );
            // The manager IDs are narrowed from long to int for the search. op_players is read as
            // it stands, so this opponent's starters need to be loaded before this method runs for
            // the group IDs to match.
            op_team_info.ck_gp_id        = SearchGpIdByPlayerId( (int)op_team_info.ck_mng_id	  , op_players );
            op_team_info.fk_gp_id        = SearchGpIdByPlayerId( (int)op_team_info.fk_mng_id	  , op_players );
            op_team_info.pk_gp_id        = SearchGpIdByPlayerId( (int)op_team_info.pk_mng_id	  , op_players );
            // The bench keyman is searched in op_bench_players, not among the starters, so it
            // resolves only against the bench roster.
            op_team_info.bench_keyman_mng_id	  = System.Int64.Parse(j["14"].ToString());	// ベンチメンバー中のキーマンの管理ID
            op_team_info.bench_keyman_gp_id		  = SearchGpIdByPlayerId( (int)op_team_info.bench_keyman_mng_id, op_bench_players );

        } else {
            // 万が一、試合情報が取得できなかった場合のため...
            error = true;
        }
        
        // true on the failure path, false once all fields are filled.
        return error;
    }

    /// <summary>
    /// 対戦相手情報をセットアップする(Arena)。
    /// </summary>
    /// <param name="j">ARA_09_00-18-1で得たJsonData</param>
    /// <returns>Success=false, Fail=true</returns>
    public bool SetupOpponentTeamInfo_Arena(JsonData j) {
        
        // Same structure as the competition setup, with identical keys 04 through 14. The
        // differences are the extra skills key (18 instead of 21), the reward source, and the
        // absence of a local match check, so only the response status can fail it.
        bool error = false;

        deck_error_code = 0;

		game_error_code = (int)j["00"];
        
        if( game_error_code == 0 ){
            // The arena table is fetched only on the success path; its NextMatch supplies the coin
            // and exp below.
            LdbArena arena = LDBManager.Instance.GetTable<LdbArena>();

            // TeamInfo
            op_team_info.team_name     = j["04"].ToString();
            op_team_info.uniform_id    = (int)j["07"];
            op_team_info.emblem_id     = (int)j["06"];
            op_team_info.score         = 0;
            op_team_info.keyman_mng_id = System.Int64.Parse(j["08"].ToString());
            op_team_info.ck_mng_id     = System.Int64.Parse(j["09"].ToString());
            op_team_info.fk_mng_id     = System.Int64.Parse(j["10"].ToString());
            op_team_info.pk_mng_id     = System.Int64.Parse(j["11"].ToString());
            op_team_info.attribute     = (Attribute)(int)j["12"];

            op_team_info.rental_mng_id = -1;
            op_team_info.rental_id     = -1;

            // 戦術スキル
            int team_tactical_skill_num = j["13"].Count;
            op_team_info.tactical_skills = new TacticalSkillInfo[ team_tactical_skill_num ];
            for( int i = 0; i < team_tactical_skill_num; i++ ){
                string str_idx = string.Format( "{0:D2}", i );
                op_team_info.tactical_skills[i].skill_id    = (int)j["13"][str_idx]["00"];
                op_team_info.tactical_skills[i].skill_level = ( 1 <= (int)j["13"][str_idx]["01"] ) ? (int)j["13"][str_idx]["01"] : 1;
            }
            // エクストラ戦術スキル
            if( ((IDictionary)j).Contains("18") == true ){
                // Arena extra skills live under 18; when that key is absent, the same single
                // placeholder with skill_id -1 is stored.
                team_tactical_skill_num = j["18"].Count;
                op_team_info.ex_tactical_skills = new TacticalSkillInfo[ team_tactical_skill_num ];
                for( int i = 0; i < team_tactical_skill_num; i++ ){
                    string str_idx = string.Format( "{0:D2}", i );
                    op_team_info.ex_tactical_skills[i].skill_id    = (int)j["18"][str_idx]["00"];
                    op_team_info.ex_tactical_skills[i].skill_level = ( 1 <= (int)j["18"][str_idx]["01"] ) ? (int)j["18"][str_idx]["01"] : 1;
                }
            } else {
                op_team_info.ex_tactical_skills = new TacticalSkillInfo[ 1 ];
                for( int i = 0; i < op_team_info.ex_tactical_skills.Length; i++ ){
                    op_team_info.ex_tactical_skills[i].skill_id = -1;
                    op_team_info.ex_tactical_skills[i].skill_level = 1;
                }
            }

            op_team_info.total_of = -1;
            op_team_info.total_df = -1;
            op_team_info.tactical_cmd   = new TacticalCommand[0];
            op_team_info.head_coach_cmd = new HeadCoachCommand[0];

            special_match_flag = false;
            // Rewards are read from the arena's next match record and copied unchanged into the
            // normal and result fields.
            win_money = arena.NextMatch.coin;
            win_exp   = arena.NextMatch.exp;
            win_money_normal = win_money;
            win_exp_normal   = win_exp;
            win_money_result = win_money;
            win_exp_result   = win_exp;

            tactical_skill_exp     = 0;
            kyoteki_flag           = 0;
            kyoteki_drop_correct   = 0;
            event_condition_up_correct = 0;
            event_param_up_correct     = 0;

            // キーマンIDからキーマン配置グループIDを探す
            op_team_info.keyman_gp_id	= SearchGpIdByPlayerId( (int)op_team_info.keyman_mng_id, op_players );
            // As in the competition path, the lookup depends on op_players already holding this
            // opponent's starters.
            op_team_info.ck_gp_id		= SearchGpIdByPlayerId( (int)op_team_info.ck_mng_id	   , op_players );
            op_team_info.fk_gp_id		= SearchGpIdByPlayerId( (int)op_team_info.fk_mng_id	   , op_players );
            op_team_info.pk_gp_id		= SearchGpIdByPlayerId( (int)op_team_info.pk_mng_id    , op_players );
            op_team_info.bench_keyman_mng_id	= System.Int64.Parse(j["14"].ToString());	// ベンチメンバー中のキーマンの管理ID
            // Bench keyman resolved against op_bench_players, with its ID taken from key 14 just
            // above.
            op_team_info.bench_keyman_gp_id		= SearchGpIdByPlayerId( (int)op_team_info.bench_keyman_mng_id, op_bench_players );

        } else {
            // 万が一、試合情報が取得できなかった場合のため...
            error = true;
        }
        
        // true only when the response status was nonzero.
        return error;
    }

    /// <summary>
    /// 対戦相手情報をセットアップする(フレンドリーマッチ)。
    /// </summary>
    /// <param name="j">FRN_00_01-00-7_7の戻りのJsonData</param>
    /// <returns>Success=false, Fail=true</returns>
    public bool SetupOpponentTeamInfo_FriendlyMatch(JsonData j)
    {
        // Fills the same fields as the other modes, but the response keys sit one lower: 03 name,
        // 06 uniform, 05 emblem, 07 to 10 keyman and set-piece IDs, 11 attribute, 12 tactical
        // skills, 13 bench keyman and 17 extra skills.
        bool error = false;

        deck_error_code = 0;

        // No status field is read from this response. The code is set to 0 directly, so the fill
        // branch runs and the result is false unless a parse or cast throws.
        game_error_code = 0;
        
        if (game_error_code == 0)
        {
            // TeamInfo
            op_team_info.team_name     = j["03"].ToString();
            op_team_info.uniform_id    = (int)j["06"];
            op_team_info.emblem_id     = (int)j["05"];
            op_team_info.score         = 0;
            // long.Parse is the same call as the System.Int64.Parse used in the other setups.
            op_team_info.keyman_mng_id = long.Parse(j["07"].ToString());
            op_team_info.ck_mng_id     = long.Parse(j["08"].ToString());
            op_team_info.fk_mng_id     = long.Parse(j["09"].ToString());
            op_team_info.pk_mng_id     = long.Parse(j["10"].ToString());
            op_team_info.attribute     = (Attribute)(int)j["11"];

            op_team_info.rental_mng_id = -1;
            op_team_info.rental_id     = -1;

            // 戦術スキル
            int team_tactical_skill_num = j["12"].Count;
            op_team_info.tactical_skills = new TacticalSkillInfo[ team_tactical_skill_num ];
            for( int i = 0; i < team_tactical_skill_num; i++ ){
                string str_idx = string.Format( "{0:D2}", i );
                op_team_info.tactical_skills[i].skill_id    = (int)j["12"][str_idx]["00"];
                op_team_info.tactical_skills[i].skill_level = ( 1 <= (int)j["12"][str_idx]["01"] ) ? (int)j["12"][str_idx]["01"] : 1;
            }
            // エクストラ戦術スキル
            if( ((IDictionary)j).Contains("17") == true ){
                // Optional extra skills come from 17, with the same single placeholder when the
                // key is missing.
                team_tactical_skill_num = j["17"].Count;
                op_team_info.ex_tactical_skills = new TacticalSkillInfo[ team_tactical_skill_num ];
                for( int i = 0; i < team_tactical_skill_num; i++ ){
                    string str_idx = string.Format( "{0:D2}", i );
                    op_team_info.ex_tactical_skills[i].skill_id    = (int)j["17"][str_idx]["00"];
                    op_team_info.ex_tactical_skills[i].skill_level = ( 1 <= (int)j["17"][str_idx]["01"] ) ? (int)j["17"][str_idx]["01"] : 1;
                }
            } else {
                op_team_info.ex_tactical_skills = new TacticalSkillInfo[ 1 ];
                for( int i = 0; i < op_team_info.ex_tactical_skills.Length; i++ ){
                    op_team_info.ex_tactical_skills[i].skill_id = -1;
                    op_team_info.ex_tactical_skills[i].skill_level = 1;
                }
            }

            op_team_info.total_of = -1;
            op_team_info.total_df = -1;
            op_team_info.tactical_cmd   = new TacticalCommand[0];
            op_team_info.head_coach_cmd = new HeadCoachCommand[0];

            special_match_flag = false;
            // Friendly matches pay nothing: all six reward fields end up 0.
            win_money =  0;
            win_exp   =  0;
            win_money_normal = win_money;
            win_exp_normal   = win_exp;
            win_money_result = win_money;
            win_exp_result   = win_exp;

            tactical_skill_exp     = 0;
            kyoteki_flag           = 0;
            kyoteki_drop_correct   = 0;
            event_condition_up_correct = 0;
            event_param_up_correct     = 0;

            // キーマンIDからキーマン配置グループIDを探す
            op_team_info.keyman_gp_id = SearchGpIdByPlayerId((int)op_team_info.keyman_mng_id, op_players);
            op_team_info.ck_gp_id     = SearchGpIdByPlayerId((int)op_team_info.ck_mng_id	  , op_players);
            op_team_info.fk_gp_id     = SearchGpIdByPlayerId((int)op_team_info.fk_mng_id	  , op_players);
            op_team_info.pk_gp_id     = SearchGpIdByPlayerId((int)op_team_info.pk_mng_id	  , op_players);
            // Bench keyman ID from key 13, looked up among the bench players only.
            op_team_info.bench_keyman_mng_id = long.Parse(j["13"].ToString());	// ベンチメンバー中のキーマンの管理ID
            op_team_info.bench_keyman_gp_id  = SearchGpIdByPlayerId((int)op_team_info.bench_keyman_mng_id, op_bench_players);
        }
        else
        {
            // 万が一、試合情報が取得できなかった場合のため...
            error = true;
        }
        
        // false on the normal path, since the status was never nonzero.
        return error;
    }

    /// <summary>
    /// 対戦相手情報をセットアップする(フレンドイベント)。
    /// </summary>
    /// <param name="j">eventData</param>
    /// <returns>Success=false, Fail=true</returns>
    public bool SetupOpponentTeamInfo_FriendEvent(JsonData j)
    {
        bool error = false;

        deck_error_code = 0;

        // The status is read first and is overridden to 1 below if the friend event table holds no
        // match info, so either a server error or a missing local match fails the setup.
        game_error_code = (int)j["00"];

        LdbFriendEvent friend_event_data = LDBManager.Instance.GetTable<LdbFriendEvent>();

        // match_info also supplies the coin and exp rewards, and the null check guards those later
        // reads.
        LdbFriendEvent.MATCH_INFO match_info = friend_event_data.match_info;
        if( match_info == null ){
            game_error_code = 1;
        }

        if( game_error_code == 0 ){
            // TeamInfo
            op_team_info.team_name     = j["07"].ToString();
            // This layout differs from every other mode: 07 name, 10 uniform, 09 emblem, 11
            // attribute, 12 to 15 keyman and set-piece IDs, 16 bench keyman, 17 tactical skills
            // and 18 extra skills.
            op_team_info.uniform_id    = (int)j["10"];
            op_team_info.emblem_id     = (int)j["09"];
            op_team_info.score         = 0;
            op_team_info.keyman_mng_id = long.Parse(j["12"].ToString());
            op_team_info.ck_mng_id     = long.Parse(j["13"].ToString());
            op_team_info.fk_mng_id     = long.Parse(j["14"].ToString());
            op_team_info.pk_mng_id     = long.Parse(j["15"].ToString());
            op_team_info.attribute     = (Attribute)(int)j["11"];

            op_team_info.rental_mng_id = -1;
            op_team_info.rental_id     = -1;

            // 戦術スキル
            int team_tactical_skill_num = j["17"].Count;
            op_team_info.tactical_skills = new TacticalSkillInfo[ team_tactical_skill_num ];
            for( int i = 0; i < team_tactical_skill_num; i++ ){
                string str_idx = string.Format( "{0:D2}", i );
                op_team_info.tactical_skills[i].skill_id    = (int)j["17"][str_idx]["00"];
                op_team_info.tactical_skills[i].skill_level = ( 1 <= (int)j["17"][str_idx]["01"] ) ? (int)j["17"][str_idx]["01"] : 1;
            }
            // エクストラ戦術スキル
            if( ((IDictionary)j).Contains("18") == true ){
                team_tactical_skill_num = j["18"].Count;
                op_team_info.ex_tactical_skills = new TacticalSkillInfo[ team_tactical_skill_num ];
                for( int i = 0; i < team_tactical_skill_num; i++ ){
                    string str_idx = string.Format( "{0:D2}", i );
                    op_team_info.ex_tactical_skills[i].skill_id    = (int)j["18"][str_idx]["00"];
                    op_team_info.ex_tactical_skills[i].skill_level = ( 1 <= (int)j["18"][str_idx]["01"] ) ? (int)j["18"][str_idx]["01"] : 1;
                }
            } else {
                op_team_info.ex_tactical_skills = new TacticalSkillInfo[ 1 ];
                for( int i = 0; i < op_team_info.ex_tactical_skills.Length; i++ ){
                    op_team_info.ex_tactical_skills[i].skill_id = -1;
                    op_team_info.ex_tactical_skills[i].skill_level = 1;
                }
            }

            op_team_info.total_of = -1;
            op_team_info.total_df = -1;
            op_team_info.tactical_cmd   = new TacticalCommand[0];
            op_team_info.head_coach_cmd = new HeadCoachCommand[0];

            special_match_flag = false;
            // Rewards come from the friend event's match info and are copied into the normal and
            // result fields.
            win_money = match_info.coin;
            win_exp   = match_info.exp;
            win_money_normal = win_money;
            win_exp_normal   = win_exp;
            win_money_result = win_money;
            win_exp_result   = win_exp;

            tactical_skill_exp     = 0;
            kyoteki_flag           = 0;
            kyoteki_drop_correct   = 0;
            event_condition_up_correct = 0;
            event_param_up_correct     = 0;

            // キーマンIDからキーマン配置グループIDを探す
            op_team_info.keyman_gp_id = SearchGpIdByPlayerId((int)op_team_info.keyman_mng_id, op_players);
            op_team_info.ck_gp_id     = SearchGpIdByPlayerId((int)op_team_info.ck_mng_id, op_players);
            op_team_info.fk_gp_id     = SearchGpIdByPlayerId((int)op_team_info.fk_mng_id, op_players);
            op_team_info.pk_gp_id     = SearchGpIdByPlayerId((int)op_team_info.pk_mng_id, op_players);
            // Bench keyman ID from key 16, resolved against op_bench_players.
            op_team_info.bench_keyman_mng_id = System.Int64.Parse(j["16"].ToString());	// ベンチメンバー中のキーマンの管理ID
            op_team_info.bench_keyman_gp_id  = SearchGpIdByPlayerId((int)op_team_info.bench_keyman_mng_id, op_bench_players);

        } else {
            // 万が一、試合情報が取得できなかった場合のため...
            error = true;
        }

        // true when the status was nonzero or the match info was missing.
        return error;
    }

    // ダミー情報をセット
    private void SetDmyOpponentPlayers(){
        // A fixed starting eleven. Each player's manager and player IDs run from 1 to 11, which
        // the dummy team's keyman ID of 1 depends on.
        int num = 11;

        op_players = new GamePlayer[ num ];
        for( int i = 0; i < num; i++ ){
            op_players[i].player_mng_id  = 1+i;
            op_players[i].player_id      = 1+i;
            op_players[i].level          = 1;
            op_players[i].exp            = 0;
            op_players[i].required_exp   = 1;
            // All current and bonus stats are set to 100.
            op_players[i].current.shoot    = 100;
            op_players[i].current.dribble  = 100;
            op_players[i].current.pass     = 100;
            op_players[i].current.tackle   = 100;
            op_players[i].current.passcut  = 100;
            op_players[i].current.saving   = 100;
            op_players[i].current.highball = 100;
            op_players[i].current.pksave   = 100;
            op_players[i].current.feed     = 100;
            op_players[i].current.response = 100;
            op_players[i].current.stamina  = 100;
            op_players[i].current.power    = 100;
            op_players[i].current.speed    = 100;
            op_players[i].current.offense  = 100;
            op_players[i].current.defence  = 100;
            op_players[i].bonus.shoot    = 100;
            op_players[i].bonus.dribble  = 100;
            op_players[i].bonus.pass     = 100;
            op_players[i].bonus.tackle   = 100;
            op_players[i].bonus.passcut  = 100;
            op_players[i].bonus.saving   = 100;
            op_players[i].bonus.highball = 100;
            op_players[i].bonus.pksave   = 100;
            op_players[i].bonus.feed     = 100;
            op_players[i].bonus.response = 100;
            op_players[i].bonus.stamina  = 100;
            op_players[i].bonus.power    = 100;
            op_players[i].bonus.speed    = 100;
            op_players[i].bonus.offense  = 100;
            op_players[i].bonus.defence  = 100;
            // No keyman skill (-1). Slot 1 holds skill ID 1, which the trailing comment marks as
            // no skill, while slots 2 to 4 use -1.
            op_players[i].skill_keyman_id    = -1;
            op_players[i].skill_keyman_level = 1;
            op_players[i].skill_id_1         = 1;	// スキルなし
            op_players[i].skill_level_1      = 1;
            op_players[i].skill_id_2         = -1;
            op_players[i].skill_level_2      = 1;
            op_players[i].skill_id_3         = -1;
            op_players[i].skill_level_3      = 1;
            op_players[i].skill_id_4         = -1;
            op_players[i].skill_level_4      = 1;
            int defFormat = 19;
            // Formation 19 is written to op_team_formation on every pass with the same value, so
            // the result equals a single write.
            op_team_formation = defFormat;
            Vector2 dmyPosition;
            // Each position comes from formation 19's data at enum index 3+i, so player 0 reads
            // index 3 and player 10 reads index 13. Enum.ToObject converts the integer without
            // checking that such a member exists.
            UI_formation_datas.s_position_data reposition_data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(defFormat, (UI_formation_datas.FORMATION_DATA_INDEX)System.Enum.ToObject( typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + i ) );
            dmyPosition.x = reposition_data.position_x;
            dmyPosition.y = reposition_data.position_y;
            op_players[i].field_pos      = dmyPosition;
            op_players[i].condition      = MatchPlayerCondition.Condition.Normal;
            op_players[i].conditionByKeyman = 0;
            // Two five-entry offense-up arrays start zero-filled. The head-coach skill holders are
            // reset through Setup and the defence corrections through ResetOfDfCorrection.
            op_players[i].offense_up = new float[5];
            op_players[i].friend_offense_up = new float[5];
            op_players[i].active_headcoach_skill.Setup();
            op_players[i].active_headcoach_skill_friend.Setup();
            op_players[i].active_headcoach_skill_bench.Setup();
            op_players[i].ResetOfDfCorrection();
            // Stamina starts full at 1.0.
            op_players[i].stamina        = 1.0f; // スタミナ値
        }
    }

    // ダミー情報をセット
    private void SetDmyOpponentTeamInfo(){
        // Fills op_team_info with fixed values and reads the League2 table for rewards. It reads
        // op_players for the keyman lookups, so SetDmyOpponentPlayers needs to run first.
        op_team_info.team_name     = "League2";
        op_team_info.uniform_id    = 1;
        op_team_info.emblem_id     = 1;
        op_team_info.score         = 0;
        // The keyman and all three set-piece IDs are 1, so with the dummy roster they all resolve
        // to the first player (i=0).
        op_team_info.keyman_mng_id = 1;
        op_team_info.ck_mng_id     = 1;
        op_team_info.fk_mng_id     = 1;
        op_team_info.pk_mng_id     = 1;
        op_team_info.attribute     = Attribute.POWER;

        op_team_info.rental_mng_id = -1;
        op_team_info.rental_id     = -1;

        // Five empty tactical skill slots (skill_id -1, level 1) and one empty extra slot.
        op_team_info.tactical_skills = new TacticalSkillInfo[ 5 ];
        for( int i = 0; i < op_team_info.tactical_skills.Length; i++ ){
            op_team_info.tactical_skills[i].skill_id = -1;
            op_team_info.tactical_skills[i].skill_level = 1;
        }
        op_team_info.ex_tactical_skills = new TacticalSkillInfo[ 1 ];
        for( int i = 0; i < op_team_info.ex_tactical_skills.Length; i++ ){
            op_team_info.ex_tactical_skills[i].skill_id = -1;
            op_team_info.ex_tactical_skills[i].skill_level = 1;
        }

        op_team_info.total_of = -1;
        op_team_info.total_df = -1;
        op_team_info.tactical_cmd   = new TacticalCommand[0];
        op_team_info.head_coach_cmd = new HeadCoachCommand[0];

        special_match_flag = false;
        // League2 money and exp become the reward and are copied into the normal and result
        // fields.
        LdbLeague2 league2_data = LDBManager.Instance.GetTable<LdbLeague2>();
        win_money          = league2_data.money;
        win_exp            = league2_data.exp;
        win_money_normal   = win_money;
        win_exp_normal     = win_exp;
        win_money_result   = win_money;
        win_exp_result     = win_exp;

        // Keyteki and event correction fields are zeroed, as in the response-driven setups.
        kyoteki_flag           = 0;
        kyoteki_drop_correct   = 0;
        event_condition_up_correct = 0;
        event_param_up_correct     = 0;

        // キーマンIDからキーマン配置グループIDを探す
        op_team_info.keyman_gp_id    = SearchGpIdByPlayerId( (int)op_team_info.keyman_mng_id, op_players );
        op_team_info.ck_gp_id        = SearchGpIdByPlayerId( (int)op_team_info.ck_mng_id	  , op_players );
        op_team_info.fk_gp_id        = SearchGpIdByPlayerId( (int)op_team_info.fk_mng_id	  , op_players );
        op_team_info.pk_gp_id        = SearchGpIdByPlayerId( (int)op_team_info.pk_mng_id	  , op_players );

        // league_error_flag is cleared once the dummy team is complete.
        league_error_flag = 0;
    }

    // ベンチメンバーをダミー情報から作る
    private void SetOpponentBenchPlayersDummy(){
        // Three fixed bench players with IDs 1 to 3, the same IDs as the first three dummy
        // starters.
        int num = 3;

        op_bench_players = new GamePlayer[ num ];

        for( int i = 0; i < num; i++ ){
            // ダミー情報を作る
            op_bench_players[i].player_mng_id  = i+1;
            op_bench_players[i].player_id      = i+1;
            op_bench_players[i].level          = 1;
            // Level 1 with 11 of 20 exp; current stats are 33 and bonus stats 55 throughout.
            op_bench_players[i].exp            = 11;
            op_bench_players[i].required_exp   = 20;
            op_bench_players[i].current.shoot      = 33;
            op_bench_players[i].current.dribble    = 33;
            op_bench_players[i].current.pass       = 33;
            op_bench_players[i].current.tackle     = 33;
            op_bench_players[i].current.passcut    = 33;
            op_bench_players[i].current.saving     = 33;
            op_bench_players[i].current.highball   = 33;
            op_bench_players[i].current.pksave     = 33;
            op_bench_players[i].current.feed       = 33;
            op_bench_players[i].current.response   = 33;
            op_bench_players[i].current.stamina    = 33;
            op_bench_players[i].current.power      = 33;
            op_bench_players[i].current.speed      = 33;
            op_bench_players[i].current.offense    = 33;
            op_bench_players[i].current.defence    = 33;
            op_bench_players[i].bonus.shoot      = 55;
            op_bench_players[i].bonus.dribble    = 55;
            op_bench_players[i].bonus.pass       = 55;
            op_bench_players[i].bonus.tackle     = 55;
            op_bench_players[i].bonus.passcut    = 55;
            op_bench_players[i].bonus.saving     = 55;
            op_bench_players[i].bonus.highball   = 55;
            op_bench_players[i].bonus.pksave     = 55;
            op_bench_players[i].bonus.feed       = 55;
            op_bench_players[i].bonus.response   = 55;
            op_bench_players[i].bonus.stamina    = 55;
            op_bench_players[i].bonus.power      = 55;
            op_bench_players[i].bonus.speed      = 55;
            op_bench_players[i].bonus.offense    = 55;
            op_bench_players[i].bonus.defence    = 55;
            // Skill IDs are offset by the index: player 0 gets keyman skill 200 and skills 100,
            // 150 and 120, while player 2 gets 202, 102, 152 and 122. Slot 4 is -1 with level -1.
            op_bench_players[i].skill_keyman_id    = 200 + i;
            op_bench_players[i].skill_keyman_level = 1;
            op_bench_players[i].skill_id_1         = 100 + i;
            op_bench_players[i].skill_level_1      = 1;
            op_bench_players[i].skill_id_2         = 150 + i;
            op_bench_players[i].skill_level_2      = 1;
            op_bench_players[i].skill_id_3         = 120 + i;
            op_bench_players[i].skill_level_3      = 1;
            op_bench_players[i].skill_id_4         = -1;
            op_bench_players[i].skill_level_4      = -1;
            // Study data is empty: no studied parameters, a count of 0 and not currently studying.
            op_bench_players[i].studied_param      = new LdbStudyAbroad.StudiedParam[0];
            op_bench_players[i].studied_count      = 0;
            op_bench_players[i].is_studying        = 0;
            // Bench players have no field position, so it is Vector2.zero.
            Vector2 bench_dmy_position = Vector2.zero;
            op_bench_players[i].field_pos        = bench_dmy_position;
            op_bench_players[i].condition        = MatchPlayerCondition.Condition.Normal;
            op_bench_players[i].conditionByKeyman = 0;
            op_bench_players[i].offense_up = new float[5];
            op_bench_players[i].friend_offense_up = new float[5];
            // Unlike the starters, bench players also get a five-entry bench_offense_up array.
            op_bench_players[i].bench_offense_up = new float[5];
            op_bench_players[i].active_headcoach_skill.Setup();
            op_bench_players[i].active_headcoach_skill_friend.Setup();
            op_bench_players[i].active_headcoach_skill_bench.Setup();
            op_bench_players[i].ResetOfDfCorrection();
            // Stamina starts full at 1.0, matching the starters.
            op_bench_players[i].stamina          = 1.0f;	// スタミナ値
        }
    }
};
