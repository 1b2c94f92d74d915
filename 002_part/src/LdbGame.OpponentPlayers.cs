/*
 * Builds the opponent side of a match from a LitJson object whose keys are two-digit strings,
 * filling this LdbGame's op_players, op_bench_players, op_coach_player, op_team_formation and
 * op_plan. Each of the three entry points reads the same per-player record layout and turns every
 * record into a GamePlayer with stats, skills, study-abroad history, field position, team colors
 * and fresh match state. The flat player list is then split: the first 11 records become starters,
 * a trailing record becomes the coach when the coach flag is set, and the records between them
 * become the bench when the opponent id is positive. The entry points differ in which top-level
 * keys hold the list, coach flag, formation, opponent id and plan, and the representative setup
 * can also place players from formation table data.
 */
using System;
using UnityEngine;
using System.Collections;
using LitJson;

public partial class LdbGame : LDBTableBase
{
    /// <summary>
    /// Sets up the opponent for the representative flow: players come from key 02, the coach flag
    /// from 19, formation from 04, opponent id from 16 and the plan from 17. The player list must
    /// hold at least 11 records, because the starter copy below always indexes 0 through 10 and a
    /// shorter list throws IndexOutOfRangeException.
    /// </summary>
    public void	SetupOpponentPlayers_Represent(JsonData j, LdbGame.GameMode mode)
    {
        JsonData playerJson = j["02"];

        bool existCoachInOpponentData;
        // A zero in key 19 means the last record is not a coach; any other value, negative
        // included, marks it as one.
        if ((int)j["19"] == 0)
        {
            existCoachInOpponentData = false;
        }
        else
        {
            existCoachInOpponentData = true;
        }

        // num counts every record in one list: starters, bench and, if flagged, the coach.
        int num = playerJson.Count;
        var players = new LdbGame.GamePlayer[num];

        for (int i = 0; i < num; i++)
        {
            // Records are keyed by zero-padded index, so i = 3 looks up "03" and i = 12 looks up
            // "12"; from 100 on the key grows to three digits. The keys must run from 00 to num-1
            // without gaps, since LitJson's indexer throws on a missing key.
            var key = string.Format("{0:D2}", i);

            // The management id is parsed from the value's text, so it works whether LitJson holds
            // the number as int or long; the explicit int casts used for the other fields throw
            // InvalidCastException when the value is not an int.
            players[i].player_mng_id = long.Parse(playerJson[key]["00"].ToString());
            players[i].player_id = (int)playerJson[key]["01"];
            players[i].level = (int)playerJson[key]["02"];
            players[i].exp = (int)playerJson[key]["03"];
            players[i].required_exp = (int)playerJson[key]["04"];

            // Keys 05 to 19 hold the fifteen current stats in a fixed order.
            players[i].current.shoot = (int)playerJson[key]["05"];
            players[i].current.dribble = (int)playerJson[key]["06"];
            players[i].current.pass = (int)playerJson[key]["07"];
            players[i].current.tackle = (int)playerJson[key]["08"];
            players[i].current.passcut = (int)playerJson[key]["09"];
            players[i].current.saving = (int)playerJson[key]["10"];
            players[i].current.highball = (int)playerJson[key]["11"];
            players[i].current.pksave = (int)playerJson[key]["12"];
            players[i].current.feed = (int)playerJson[key]["13"];
            players[i].current.response = (int)playerJson[key]["14"];
            players[i].current.stamina = (int)playerJson[key]["15"];
            players[i].current.power = (int)playerJson[key]["16"];
            players[i].current.speed = (int)playerJson[key]["17"];
            players[i].current.offense = (int)playerJson[key]["18"];
            players[i].current.defence = (int)playerJson[key]["19"];

            // Keys 20 to 34 hold the bonus values in the same stat order as 05 to 19, each offset
            // by 15.
            players[i].bonus.shoot = (int)playerJson[key]["20"];
            players[i].bonus.dribble = (int)playerJson[key]["21"];
            players[i].bonus.pass = (int)playerJson[key]["22"];
            players[i].bonus.tackle = (int)playerJson[key]["23"];
            players[i].bonus.passcut = (int)playerJson[key]["24"];
            players[i].bonus.saving = (int)playerJson[key]["25"];
            players[i].bonus.highball = (int)playerJson[key]["26"];
            players[i].bonus.pksave = (int)playerJson[key]["27"];
            players[i].bonus.feed = (int)playerJson[key]["28"];
            players[i].bonus.response = (int)playerJson[key]["29"];
            players[i].bonus.stamina = (int)playerJson[key]["30"];
            players[i].bonus.power = (int)playerJson[key]["31"];
            players[i].bonus.speed = (int)playerJson[key]["32"];
            players[i].bonus.offense = (int)playerJson[key]["33"];
            players[i].bonus.defence = (int)playerJson[key]["34"];

            // Skill keys are not contiguous: the keyman skill and skills 1 and 2 use 35 to 40,
            // skill 3 sits at 46 and 47, and 41 to 45 carry position and study data.
            players[i].skill_keyman_id = (int)playerJson[key]["35"];
            players[i].skill_keyman_level = (int)playerJson[key]["36"];
            players[i].skill_id_1 = (int)playerJson[key]["37"];
            players[i].skill_level_1 = (int)playerJson[key]["38"];
            players[i].skill_id_2 = (int)playerJson[key]["39"];
            players[i].skill_level_2 = (int)playerJson[key]["40"];
            players[i].skill_id_3 = (int)playerJson[key]["46"];
            players[i].skill_level_3 = (int)playerJson[key]["47"];

            // Keys 50 and 51 may be absent. Checking through IDictionary.Contains avoids the
            // exception the indexer raises on a missing key, and -1 is stored instead. Each key is
            // checked on its own, so a record with only 50 gets a real id and a level of -1.
            players[i].skill_id_4 = ((IDictionary)playerJson[key]).Contains("50") ? (int)playerJson[key]["50"] : -1;
            players[i].skill_level_4 = ((IDictionary)playerJson[key]).Contains("51") ? (int)playerJson[key]["51"] : -1;

            players[i].studied_count = (int)playerJson[key]["44"];
            players[i].is_studying = (int)playerJson[key]["45"];

            // Key 43 is the study-abroad list. Its length comes from Count, but if the first
            // entry's own 00 field is -1, the list is treated as empty, so an empty history is
            // sent as one placeholder entry. Entry 00 is read even when the text check gives 0, so
            // the list must contain at least one entry.
            int studiedCount = !string.IsNullOrEmpty(playerJson[key]["43"].ToString()) ? playerJson[key]["43"].Count : 0;
            if ((int)playerJson[key]["43"]["00"]["00"] == -1)
            {
                studiedCount = 0;
            }

            // The array length follows the trimmed count, so a placeholder-only list yields a
            // zero-length array, not null.
            players[i].studied_param = new LdbStudyAbroad.StudiedParam[studiedCount];

            for (int j2 = 0; j2 < studiedCount; j2++)
            {
                var key2 = string.Format("{0:D2}", j2);
                // Each study entry holds the club id at 00, a block of fifteen bonuses at 01
                // (keyed 00 to 14, in the same stat order as the player's bonus), a list of
                // ability ids at 02 and a country id at 03.
                players[i].studied_param[j2].club_id = (int)playerJson[key]["43"][key2]["00"];
                players[i].studied_param[j2].bonus.shoot_bonus = (int)playerJson[key]["43"][key2]["01"]["00"];
                players[i].studied_param[j2].bonus.dribble_bonus = (int)playerJson[key]["43"][key2]["01"]["01"];
                players[i].studied_param[j2].bonus.pass_bonus = (int)playerJson[key]["43"][key2]["01"]["02"];
                players[i].studied_param[j2].bonus.tackle_bonus = (int)playerJson[key]["43"][key2]["01"]["03"];
                players[i].studied_param[j2].bonus.passcut_bonus = (int)playerJson[key]["43"][key2]["01"]["04"];
                players[i].studied_param[j2].bonus.saving_bonus = (int)playerJson[key]["43"][key2]["01"]["05"];
                players[i].studied_param[j2].bonus.highball_bonus = (int)playerJson[key]["43"][key2]["01"]["06"];
                players[i].studied_param[j2].bonus.pk_save_bonus = (int)playerJson[key]["43"][key2]["01"]["07"];
                players[i].studied_param[j2].bonus.feed_bonus = (int)playerJson[key]["43"][key2]["01"]["08"];
                players[i].studied_param[j2].bonus.response_bonus = (int)playerJson[key]["43"][key2]["01"]["09"];
                players[i].studied_param[j2].bonus.stamina_bonus = (int)playerJson[key]["43"][key2]["01"]["10"];
                players[i].studied_param[j2].bonus.power_bonus = (int)playerJson[key]["43"][key2]["01"]["11"];
                players[i].studied_param[j2].bonus.speed_bonus = (int)playerJson[key]["43"][key2]["01"]["12"];
                players[i].studied_param[j2].bonus.offense_bonus = (int)playerJson[key]["43"][key2]["01"]["13"];
                players[i].studied_param[j2].bonus.defence_bonus = (int)playerJson[key]["43"][key2]["01"]["14"];

                // The ability list follows the same placeholder rule as the outer list. Its
                // elements are plain ints rather than objects, so the -1 check reads ["00"] one
                // level shallower.
                int num8 = !string.IsNullOrEmpty(playerJson[key]["43"][key2]["02"].ToString()) ? playerJson[key]["43"][key2]["02"].Count : 0;
                if ((int)playerJson[key]["43"][key2]["02"]["00"] == -1)
                {
                    num8 = 0;
                }

                players[i].studied_param[j2].get_ability_id = new int[num8];
                for (int k = 0; k < num8; k++)
                {
                    var key3 = string.Format("{0:D2}", k);
                    players[i].studied_param[j2].get_ability_id[k] = (int)playerJson[key]["43"][key2]["02"][key3];
                }

                players[i].studied_param[j2].country_id = (int)playerJson[key]["43"][key2]["03"];
            }

            // Formation is a top-level value that is read again on every pass; it does not depend
            // on i, so each pass writes the same value to op_team_formation.
            int formation = (int)j["04"];
            this.op_team_formation = formation;
            // With a negative formation no position is written, and field_pos keeps the default it
            // had when the array was created.
            if (formation >= 0)
            {
                Vector2 pos;
                // Only REPRESENT mode takes positions from the record's keys 41 and 42; every
                // other mode ignores those keys and looks the slot up in the formation table.
                if (mode == LdbGame.GameMode.REPRESENT)
                {
                    pos.x = this.ConvPlayerPos((int)playerJson[key]["41"]);
                    pos.y = this.ConvPlayerPos((int)playerJson[key]["42"]);
                }
                else
                {
                    // The table index is 3 + i converted to FORMATION_DATA_INDEX, so record 0
                    // reads index 3 and record 10 reads 13. Bench and coach records continue past
                    // that, reading index 14 and above.
                    var formData = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(formation, (UI_formation_datas.FORMATION_DATA_INDEX)Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + i));
                    pos.x = formData.position_x;
                    pos.y = formData.position_y;
                }
                players[i].field_pos = pos;
            }

            // This match state is set to fixed starting values instead of being read from the
            // JSON: normal condition, no keyman condition, head-coach skill state set up afresh
            // and the defensive correction reset.
            players[i].condition = MatchPlayerCondition.Condition.Normal;
            players[i].conditionByKeyman = 0;
            // Each of the three offense-up arrays gets five slots, all 0f.
            players[i].offense_up = new float[5];
            players[i].friend_offense_up = new float[5];
            players[i].bench_offense_up = new float[5];
            players[i].active_headcoach_skill.Setup();
            players[i].active_headcoach_skill_friend.Setup();
            players[i].active_headcoach_skill_bench.Setup();
            players[i].ResetOfDfCorrection();
            // Live stamina starts at 1f whatever the record's stamina stat is; that stat, from key
            // 15, stays in current.stamina.
            players[i].stamina = 1f;
            players[i].skill_coach = (int)playerJson[key]["48"];

            // Key 49 holds team colors under the same placeholder rule: if the first entry's 00 is
            // -1, the player has no colors, and entry 00 must exist.
            int teamColorCount = !string.IsNullOrEmpty(playerJson[key]["49"].ToString()) ? playerJson[key]["49"].Count : 0;
            if ((int)playerJson[key]["49"]["00"]["00"] == -1)
            {
                teamColorCount = 0;
            }

            players[i].team_color = new LdbMyPlayer.TeamColor[teamColorCount];
            for (int j3 = 0; j3 < teamColorCount; j3++)
            {
                var key4 = string.Format("{0:D2}", j3);
                players[i].team_color[j3].id = (int)playerJson[key]["49"][key4]["00"];
                players[i].team_color[j3].level = (int)playerJson[key]["49"][key4]["01"];
                // Every parsed color is stored as COMPLETE; the record carries no type field.
                players[i].team_color[j3].type = LdbMyPlayer.TeamColor.ColorType.COMPLETE;
            }
        }

        // Records 00 to 10 become starters, in order.
        this.op_players = new LdbGame.GamePlayer[11];
        for (int i2 = 0; i2 < 11; i2++)
        {
            op_players[i2] = players[i2];
        }

        long opponentId = long.Parse(j["16"].ToString());
        // numOfHands starts as the number of records after the starters. Example: 17 records with
        // the coach flag set gives 6, which drops to 5; the coach is record 16 and the bench is
        // records 11 to 15. Without the flag, all 6 go to the bench.
        int numOfHands = num - 11;

        if (existCoachInOpponentData)
        {
            numOfHands--;
            // After the decrement, 11 + numOfHands equals num - 1, so the coach is always the
            // final record of the list.
            this.op_coach_player = players[11 + numOfHands];
        }
        else
        {
            // Without a coach record, op_coach_player is a default-constructed GamePlayer, so
            // nothing from an earlier setup remains in that field.
            this.op_coach_player = new LdbGame.GamePlayer();
        }

        // A positive opponent id fills the bench from the records between the starters and the
        // coach. An id of zero or below gives an empty bench even when bench records were sent,
        // while a flagged coach is still taken from the data.
        if (opponentId > 0L)
        {
            this.op_bench_players = new LdbGame.GamePlayer[numOfHands];
            for (int i3 = 0; i3 < numOfHands; i3++)
            {
                this.op_bench_players[i3] = players[11 + i3];
            }
        }
        else
        {
            this.op_bench_players = new LdbGame.GamePlayer[0];
        }

        // The plan is a 3 by 3 grid: the outer key 00 to 02 picks the op_plan.data entry and the
        // inner key 00 to 02 picks the player slot. Each cell holds the starter deck id at 00 and
        // the bench deck id at 01.
        this.op_plan = new LdbPlan();
        for (int formation = 0; formation < 3; formation++)
        {
            var key = string.Format("{0:D2}", formation);
            for (int m = 0; m < 3; m++)
            {
                var key2 = string.Format("{0:D2}", m);
                this.op_plan.data[formation].player[m].stamen_deck_ids = (int)j["17"][key][key2]["00"];
                this.op_plan.data[formation].player[m].bench_deck_ids = (int)j["17"][key][key2]["01"];
            }
        }
    }


    /// <summary>
    /// Sets up the opponent from competition data: players under 03, coach flag 17, formation 05,
    /// opponent id 14 and plan 15. There is no mode parameter, so field positions always come from
    /// the record's keys 41 and 42 through ConvPlayerPos.
    /// </summary>
    public void	SetupOpponentPlayers_Competition(JsonData j)
    {
        JsonData playerJson = j["03"];

        bool existCoachInOpponentData;
        // This 17 is a top-level key; the 17 read inside each player record below is the speed
        // stat.
        if ((int)j["17"] == 0)
        {
            existCoachInOpponentData = false;
        }
        else
        {
            existCoachInOpponentData = true;
        }

        int num = playerJson.Count;
        var players = new LdbGame.GamePlayer[num];

        for (int i = 0; i < num; i++)
        {
            var key = string.Format("{0:D2}", i);

            players[i].player_mng_id = long.Parse(playerJson[key]["00"].ToString());
            players[i].player_id = (int)playerJson[key]["01"];
            players[i].level = (int)playerJson[key]["02"];
            players[i].exp = (int)playerJson[key]["03"];
            players[i].required_exp = (int)playerJson[key]["04"];

            players[i].current.shoot = (int)playerJson[key]["05"];
            players[i].current.dribble = (int)playerJson[key]["06"];
            players[i].current.pass = (int)playerJson[key]["07"];
            players[i].current.tackle = (int)playerJson[key]["08"];
            players[i].current.passcut = (int)playerJson[key]["09"];
            players[i].current.saving = (int)playerJson[key]["10"];
            players[i].current.highball = (int)playerJson[key]["11"];
            players[i].current.pksave = (int)playerJson[key]["12"];
            players[i].current.feed = (int)playerJson[key]["13"];
            players[i].current.response = (int)playerJson[key]["14"];
            players[i].current.stamina = (int)playerJson[key]["15"];
            players[i].current.power = (int)playerJson[key]["16"];
            players[i].current.speed = (int)playerJson[key]["17"];
            players[i].current.offense = (int)playerJson[key]["18"];
            players[i].current.defence = (int)playerJson[key]["19"];

            players[i].bonus.shoot = (int)playerJson[key]["20"];
            players[i].bonus.dribble = (int)playerJson[key]["21"];
            players[i].bonus.pass = (int)playerJson[key]["22"];
            players[i].bonus.tackle = (int)playerJson[key]["23"];
            players[i].bonus.passcut = (int)playerJson[key]["24"];
            players[i].bonus.saving = (int)playerJson[key]["25"];
            players[i].bonus.highball = (int)playerJson[key]["26"];
            players[i].bonus.pksave = (int)playerJson[key]["27"];
            players[i].bonus.feed = (int)playerJson[key]["28"];
            players[i].bonus.response = (int)playerJson[key]["29"];
            players[i].bonus.stamina = (int)playerJson[key]["30"];
            players[i].bonus.power = (int)playerJson[key]["31"];
            players[i].bonus.speed = (int)playerJson[key]["32"];
            players[i].bonus.offense = (int)playerJson[key]["33"];
            players[i].bonus.defence = (int)playerJson[key]["34"];

            players[i].skill_keyman_id = (int)playerJson[key]["35"];
            players[i].skill_keyman_level = (int)playerJson[key]["36"];
            players[i].skill_id_1 = (int)playerJson[key]["37"];
            players[i].skill_level_1 = (int)playerJson[key]["38"];
            players[i].skill_id_2 = (int)playerJson[key]["39"];
            players[i].skill_level_2 = (int)playerJson[key]["40"];
            players[i].skill_id_3 = (int)playerJson[key]["46"];
            players[i].skill_level_3 = (int)playerJson[key]["47"];

            // A record without 50 or 51 loads -1 for that field instead of failing.
            players[i].skill_id_4 = ((IDictionary)playerJson[key]).Contains("50") ? (int)playerJson[key]["50"] : -1;
            players[i].skill_level_4 = ((IDictionary)playerJson[key]).Contains("51") ? (int)playerJson[key]["51"] : -1;

            players[i].studied_count = (int)playerJson[key]["44"];
            players[i].is_studying = (int)playerJson[key]["45"];

            // Example: a 43 list with two real entries gives 2 and fills two StudiedParam slots,
            // while a list whose only entry has 00 equal to -1 gives 0.
            int studiedCount = !string.IsNullOrEmpty(playerJson[key]["43"].ToString()) ? playerJson[key]["43"].Count : 0;
            if ((int)playerJson[key]["43"]["00"]["00"] == -1)
            {
                studiedCount = 0;
            }

            players[i].studied_param = new LdbStudyAbroad.StudiedParam[studiedCount];

            for (int j2 = 0; j2 < studiedCount; j2++)
            {
                var key2 = string.Format("{0:D2}", j2);
                players[i].studied_param[j2].club_id = (int)playerJson[key]["43"][key2]["00"];
                players[i].studied_param[j2].bonus.shoot_bonus = (int)playerJson[key]["43"][key2]["01"]["00"];
                players[i].studied_param[j2].bonus.dribble_bonus = (int)playerJson[key]["43"][key2]["01"]["01"];
                players[i].studied_param[j2].bonus.pass_bonus = (int)playerJson[key]["43"][key2]["01"]["02"];
                players[i].studied_param[j2].bonus.tackle_bonus = (int)playerJson[key]["43"][key2]["01"]["03"];
                players[i].studied_param[j2].bonus.passcut_bonus = (int)playerJson[key]["43"][key2]["01"]["04"];
                players[i].studied_param[j2].bonus.saving_bonus = (int)playerJson[key]["43"][key2]["01"]["05"];
                players[i].studied_param[j2].bonus.highball_bonus = (int)playerJson[key]["43"][key2]["01"]["06"];
                players[i].studied_param[j2].bonus.pk_save_bonus = (int)playerJson[key]["43"][key2]["01"]["07"];
                players[i].studied_param[j2].bonus.feed_bonus = (int)playerJson[key]["43"][key2]["01"]["08"];
                players[i].studied_param[j2].bonus.response_bonus = (int)playerJson[key]["43"][key2]["01"]["09"];
                players[i].studied_param[j2].bonus.stamina_bonus = (int)playerJson[key]["43"][key2]["01"]["10"];
                players[i].studied_param[j2].bonus.power_bonus = (int)playerJson[key]["43"][key2]["01"]["11"];
                players[i].studied_param[j2].bonus.speed_bonus = (int)playerJson[key]["43"][key2]["01"]["12"];
                players[i].studied_param[j2].bonus.offense_bonus = (int)playerJson[key]["43"][key2]["01"]["13"];
                players[i].studied_param[j2].bonus.defence_bonus = (int)playerJson[key]["43"][key2]["01"]["14"];

                int num8 = !string.IsNullOrEmpty(playerJson[key]["43"][key2]["02"].ToString()) ? playerJson[key]["43"][key2]["02"].Count : 0;
                if ((int)playerJson[key]["43"][key2]["02"]["00"] == -1)
                {
                    num8 = 0;
                }

                players[i].studied_param[j2].get_ability_id = new int[num8];
                for (int k = 0; k < num8; k++)
                {
                    var key3 = string.Format("{0:D2}", k);
                    players[i].studied_param[j2].get_ability_id[k] = (int)playerJson[key]["43"][key2]["02"][key3];
                }

                players[i].studied_param[j2].country_id = (int)playerJson[key]["43"][key2]["03"];
            }

            // Here formation comes from key 05 rather than 04.
            int formation = (int)j["05"];
            this.op_team_formation = formation;
            if (formation >= 0)
            {
                Vector2 pos;
                // There is no formation-table lookup in this setup, but a negative formation still
                // skips the position write.
                pos.x = this.ConvPlayerPos((int)playerJson[key]["41"]);
                pos.y = this.ConvPlayerPos((int)playerJson[key]["42"]);
                players[i].field_pos = pos;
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
            // Live stamina starts full for every record, coach and bench included.
            players[i].stamina = 1f;
            players[i].skill_coach = (int)playerJson[key]["48"];

            int teamColorCount = !string.IsNullOrEmpty(playerJson[key]["49"].ToString()) ? playerJson[key]["49"].Count : 0;
            if ((int)playerJson[key]["49"]["00"]["00"] == -1)
            {
                teamColorCount = 0;
            }

            players[i].team_color = new LdbMyPlayer.TeamColor[teamColorCount];
            for (int j3 = 0; j3 < teamColorCount; j3++)
            {
                var key4 = string.Format("{0:D2}", j3);
                players[i].team_color[j3].id = (int)playerJson[key]["49"][key4]["00"];
                players[i].team_color[j3].level = (int)playerJson[key]["49"][key4]["01"];
                players[i].team_color[j3].type = LdbMyPlayer.TeamColor.ColorType.COMPLETE;
            }
        }

        // op_players always has length 11. A list with fewer records throws here, before bench or
        // coach is set, while op_team_formation has already been updated.
        this.op_players = new LdbGame.GamePlayer[11];
        for (int i2 = 0; i2 < 11; i2++)
        {
            op_players[i2] = players[i2];
        }

        // The opponent id is parsed from text, so it loads whether the JSON stores it as a string
        // or as a number.
        long opponentId = long.Parse(j["14"].ToString());
        int numOfHands = num - 11;

        if (existCoachInOpponentData)
        {
            numOfHands--;
            this.op_coach_player = players[11 + numOfHands];
        }
        else
        {
            this.op_coach_player = new LdbGame.GamePlayer();
        }

        // Example: 16 records, no coach flag and id 5 put records 11 to 15 on the bench. With id 0
        // the bench is empty and those five records are not kept anywhere.
        if (opponentId > 0L)
        {
            this.op_bench_players = new LdbGame.GamePlayer[numOfHands];
            for (int i3 = 0; i3 < numOfHands; i3++)
            {
                this.op_bench_players[i3] = players[11 + i3];
            }
        }
        else
        {
            this.op_bench_players = new LdbGame.GamePlayer[0];
        }

        // The plan grid is read from top-level key 15. Inside a player record, key 15 is the
        // stamina stat instead; only the top-level one is used here.
        this.op_plan = new LdbPlan();
        for (int member = 0; member < 3; member++)
        {
            var key = string.Format("{0:D2}", member);
            for (int k = 0; k < 3; k++)
            {
                var key2 = string.Format("{0:D2}", k);
                this.op_plan.data[member].player[k].stamen_deck_ids = (int)j["15"][key][key2]["00"];
                this.op_plan.data[member].player[k].bench_deck_ids = (int)j["15"][key][key2]["01"];
            }
        }
    }

    /// <summary>
    /// Arena data uses the same top-level keys as the competition setup (03, 17, 05, 14, 15) and
    /// the same per-record layout, so both methods build the same opponent state from the same
    /// JSON.
    /// </summary>
    public void	SetupOpponentPlayers_Arena(JsonData j)
    {
        JsonData playerJson = j["03"];

        bool existCoachInOpponentData;
        // Coach presence is a plain int at top-level key 17: zero means no coach, anything else
        // means the last record is the coach.
        if ((int)j["17"] == 0)
        {
            existCoachInOpponentData = false;
        }
        else
        {
            existCoachInOpponentData = true;
        }

        // The record count covers every role, so at least 11 records are needed before the split
        // below.
        int num = playerJson.Count;
        var players = new LdbGame.GamePlayer[num];

        for (int i = 0; i < num; i++)
        {
            var key = string.Format("{0:D2}", i);

            // Record 09 fills players[9]. Each field read throws if its key is missing, so every
            // record must carry keys 00 to 49, except the optional 50 and 51.
            players[i].player_mng_id = long.Parse(playerJson[key]["00"].ToString());
            players[i].player_id = (int)playerJson[key]["01"];
            players[i].level = (int)playerJson[key]["02"];
            players[i].exp = (int)playerJson[key]["03"];
            players[i].required_exp = (int)playerJson[key]["04"];

            players[i].current.shoot = (int)playerJson[key]["05"];
            players[i].current.dribble = (int)playerJson[key]["06"];
            players[i].current.pass = (int)playerJson[key]["07"];
            players[i].current.tackle = (int)playerJson[key]["08"];
            players[i].current.passcut = (int)playerJson[key]["09"];
            players[i].current.saving = (int)playerJson[key]["10"];
            players[i].current.highball = (int)playerJson[key]["11"];
            players[i].current.pksave = (int)playerJson[key]["12"];
            players[i].current.feed = (int)playerJson[key]["13"];
            players[i].current.response = (int)playerJson[key]["14"];
            players[i].current.stamina = (int)playerJson[key]["15"];
            players[i].current.power = (int)playerJson[key]["16"];
            players[i].current.speed = (int)playerJson[key]["17"];
            players[i].current.offense = (int)playerJson[key]["18"];
            players[i].current.defence = (int)playerJson[key]["19"];

            players[i].bonus.shoot = (int)playerJson[key]["20"];
            players[i].bonus.dribble = (int)playerJson[key]["21"];
            players[i].bonus.pass = (int)playerJson[key]["22"];
            players[i].bonus.tackle = (int)playerJson[key]["23"];
            players[i].bonus.passcut = (int)playerJson[key]["24"];
            players[i].bonus.saving = (int)playerJson[key]["25"];
            players[i].bonus.highball = (int)playerJson[key]["26"];
            players[i].bonus.pksave = (int)playerJson[key]["27"];
            players[i].bonus.feed = (int)playerJson[key]["28"];
            players[i].bonus.response = (int)playerJson[key]["29"];
            players[i].bonus.stamina = (int)playerJson[key]["30"];
            players[i].bonus.power = (int)playerJson[key]["31"];
            players[i].bonus.speed = (int)playerJson[key]["32"];
            players[i].bonus.offense = (int)playerJson[key]["33"];
            players[i].bonus.defence = (int)playerJson[key]["34"];

            players[i].skill_keyman_id = (int)playerJson[key]["35"];
            players[i].skill_keyman_level = (int)playerJson[key]["36"];
            players[i].skill_id_1 = (int)playerJson[key]["37"];
            players[i].skill_level_1 = (int)playerJson[key]["38"];
            players[i].skill_id_2 = (int)playerJson[key]["39"];
            players[i].skill_level_2 = (int)playerJson[key]["40"];
            players[i].skill_id_3 = (int)playerJson[key]["46"];
            players[i].skill_level_3 = (int)playerJson[key]["47"];

            players[i].skill_id_4 = ((IDictionary)playerJson[key]).Contains("50") ? (int)playerJson[key]["50"] : -1;
            players[i].skill_level_4 = ((IDictionary)playerJson[key]).Contains("51") ? (int)playerJson[key]["51"] : -1;

            players[i].studied_count = (int)playerJson[key]["44"];
            players[i].is_studying = (int)playerJson[key]["45"];

            // The text guard alone never gives an empty history, because the -1 check after it
            // still indexes entry 00. An empty history therefore arrives as the placeholder entry.
            int studiedCount = !string.IsNullOrEmpty(playerJson[key]["43"].ToString()) ? playerJson[key]["43"].Count : 0;
            if ((int)playerJson[key]["43"]["00"]["00"] == -1)
            {
                studiedCount = 0;
            }

            players[i].studied_param = new LdbStudyAbroad.StudiedParam[studiedCount];

            for (int j2 = 0; j2 < studiedCount; j2++)
            {
                var key2 = string.Format("{0:D2}", j2);
                players[i].studied_param[j2].club_id = (int)playerJson[key]["43"][key2]["00"];
                players[i].studied_param[j2].bonus.shoot_bonus = (int)playerJson[key]["43"][key2]["01"]["00"];
                players[i].studied_param[j2].bonus.dribble_bonus = (int)playerJson[key]["43"][key2]["01"]["01"];
                players[i].studied_param[j2].bonus.pass_bonus = (int)playerJson[key]["43"][key2]["01"]["02"];
                players[i].studied_param[j2].bonus.tackle_bonus = (int)playerJson[key]["43"][key2]["01"]["03"];
                players[i].studied_param[j2].bonus.passcut_bonus = (int)playerJson[key]["43"][key2]["01"]["04"];
                players[i].studied_param[j2].bonus.saving_bonus = (int)playerJson[key]["43"][key2]["01"]["05"];
                players[i].studied_param[j2].bonus.highball_bonus = (int)playerJson[key]["43"][key2]["01"]["06"];
                players[i].studied_param[j2].bonus.pk_save_bonus = (int)playerJson[key]["43"][key2]["01"]["07"];
                players[i].studied_param[j2].bonus.feed_bonus = (int)playerJson[key]["43"][key2]["01"]["08"];
                players[i].studied_param[j2].bonus.response_bonus = (int)playerJson[key]["43"][key2]["01"]["09"];
                players[i].studied_param[j2].bonus.stamina_bonus = (int)playerJson[key]["43"][key2]["01"]["10"];
                players[i].studied_param[j2].bonus.power_bonus = (int)playerJson[key]["43"][key2]["01"]["11"];
                players[i].studied_param[j2].bonus.speed_bonus = (int)playerJson[key]["43"][key2]["01"]["12"];
                players[i].studied_param[j2].bonus.offense_bonus = (int)playerJson[key]["43"][key2]["01"]["13"];
                players[i].studied_param[j2].bonus.defence_bonus = (int)playerJson[key]["43"][key2]["01"]["14"];

                int num8 = !string.IsNullOrEmpty(playerJson[key]["43"][key2]["02"].ToString()) ? playerJson[key]["43"][key2]["02"].Count : 0;
                // An ability list of [-1] yields a zero-length get_ability_id; a list of [12, 30]
                // would yield two ids.
                if ((int)playerJson[key]["43"][key2]["02"]["00"] == -1)
                {
                    num8 = 0;
                }

                players[i].studied_param[j2].get_ability_id = new int[num8];
                for (int k = 0; k < num8; k++)
                {
                    var key3 = string.Format("{0:D2}", k);
                    players[i].studied_param[j2].get_ability_id[k] = (int)playerJson[key]["43"][key2]["02"][key3];
                }

                players[i].studied_param[j2].country_id = (int)playerJson[key]["43"][key2]["03"];
            }

            // A negative formation at key 05 skips position writes for every record, since the
            // value is the same on each pass.
            int formation = (int)j["05"];
            this.op_team_formation = formation;
            if (formation >= 0)
            {
                Vector2 pos;
                pos.x = this.ConvPlayerPos((int)playerJson[key]["41"]);
                pos.y = this.ConvPlayerPos((int)playerJson[key]["42"]);
                players[i].field_pos = pos;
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
            players[i].skill_coach = (int)playerJson[key]["48"];

            // Team color entries give the id at 00 and the level at 01; the list's own length
            // decides how many are kept, unless the first id is -1.
            int teamColorCount = !string.IsNullOrEmpty(playerJson[key]["49"].ToString()) ? playerJson[key]["49"].Count : 0;
            if ((int)playerJson[key]["49"]["00"]["00"] == -1)
            {
                teamColorCount = 0;
            }

            players[i].team_color = new LdbMyPlayer.TeamColor[teamColorCount];
            for (int j3 = 0; j3 < teamColorCount; j3++)
            {
                var key4 = string.Format("{0:D2}", j3);
                players[i].team_color[j3].id = (int)playerJson[key]["49"][key4]["00"];
                players[i].team_color[j3].level = (int)playerJson[key]["49"][key4]["01"];
                players[i].team_color[j3].type = LdbMyPlayer.TeamColor.ColorType.COMPLETE;
            }
        }

        // Starters are the first eleven records, whatever their positions and whatever the coach
        // flag says.
        this.op_players = new LdbGame.GamePlayer[11];
        for (int i2 = 0; i2 < 11; i2++)
        {
            op_players[i2] = players[i2];
        }

        long opponentId = long.Parse(j["14"].ToString());
        // Example: 12 records with the coach flag give a bench length of 0 and record 11 as the
        // coach. Without the flag, and with a positive id, record 11 is the only bench player.
        int numOfHands = num - 11;

        if (existCoachInOpponentData)
        {
            numOfHands--;
            this.op_coach_player = players[11 + numOfHands];
        }
        else
        {
            this.op_coach_player = new LdbGame.GamePlayer();
        }

        // The bench is filled only for a positive opponent id at top-level key 14; otherwise
        // op_bench_players is an empty array, not null.
        if (opponentId > 0L)
        {
            this.op_bench_players = new LdbGame.GamePlayer[numOfHands];
            for (int i3 = 0; i3 < numOfHands; i3++)
            {
                this.op_bench_players[i3] = players[11 + i3];
            }
        }
        else
        {
            this.op_bench_players = new LdbGame.GamePlayer[0];
        }

        // Each op_plan.data entry gets three player slots. If an outer or inner key is missing
        // under 15, the indexer throws and op_plan stays partly filled.
        this.op_plan = new LdbPlan();
        for (int member = 0; member < 3; member++)
        {
            var key = string.Format("{0:D2}", member);
            for (int k = 0; k < 3; k++)
            {
                var key2 = string.Format("{0:D2}", k);
                this.op_plan.data[member].player[k].stamen_deck_ids = (int)j["15"][key][key2]["00"];
                this.op_plan.data[member].player[k].bench_deck_ids = (int)j["15"][key][key2]["01"];
            }
        }
    }
}
