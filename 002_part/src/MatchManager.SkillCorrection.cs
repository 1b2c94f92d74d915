/*
 * Turns per-player skill, bench, coach and tactical corrections into final match parameters and
 * pushes them into the native match plugin. calcBenchCorrect fills _benchOffense and
 * _benchDefense, and the tactical-skill routines scale shared arrays such as foulRateCorrect,
 * offenseCorrectMul, defenseCorrectMul and the halftime recovery factors. setCorrect reads all of
 * these, so they must run before it for their effect to reach the plugin. setCorrect also stores
 * each player's base_offense and base_defense, which CalcDefenseMaxValueWithoutWeatherEffect later
 * reloads to rebuild offense and defense from the per-source effect histories and hand the defense
 * values to _headCoach. Command-limited tactical effects are applied and removed through
 * OnPressTacticsButton, which clears the four command groups before setting the chosen one.
 */
using System.Collections.Generic;
using UnityEngine;
using LANTEBEX;

public partial class MatchManager : MonoBehaviour
{
    /// <summary>
    /// Runs the correction arrays through the final formulas for both sides and every slot below
    /// PLAYER_NUM, sending each result to the native plugin. Because it reads _benchOffense,
    /// _benchDefense and the multiplier arrays, any change to them afterwards has no effect until
    /// it runs again. It also resets _npcDfCorrection and recomputes it from the opponent side.
    /// </summary>
    void setCorrect()
    {
        // This table is fetched through LDBManager rather than taken from _ldbGame, and only its
        // coach entries are read here.
        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();

        //------------------------------------------
        // 反則率　上限値は2倍
        for (int teamSideLoop = 0; teamSideLoop < 2; teamSideLoop++)
        {
            // Only the foul multipliers are capped, so 2.5 becomes 2.0 while 0.8 is kept; offense
            // and defense multipliers have no upper bound in this method.
            for (int i = 0; i < PLAYER_NUM; i++)
            {
                // 反則率が倍率の上限以上の場合、上限にする
                if (foulRateCorrect[teamSideLoop, i] > 2.0f)
                {
                    foulRateCorrect[teamSideLoop, i] = 2.0f;
                }
            }
        }

        // NPC 守備力補正のフラグ OFF
        _npcDfCorrection = false;
        // The flag is cleared before the loop so that only players found in this pass can set it
        // again.
        for (int teamSideLoop = 0; teamSideLoop < 2; teamSideLoop++)
        {
            // The halftime base rates of 0.30 and 0.20 are scaled by the per-side tactical
            // factors; a StaminaRecover factor of 1.5 gives 0.45 and a DefenceRecover factor of
            // 1.5 gives 0.30.
            halftimeRecoveryHpRate[teamSideLoop] = 0.30f * halftimeRecoveryHpRateCorrect[teamSideLoop];
            halftimeRecoveryDefenseGauge[teamSideLoop] = 0.20f * halftimeRecoveryDefenseGaugeCorrect[teamSideLoop];

            for (int i = 0; i < PLAYER_NUM; i++)
            {
                //
                // 反則率倍率
                //
                {
                    // 反則率倍率をnativeプラグインに渡す
                    float add_num = (foulRateCorrect[teamSideLoop, i] - 1.0f);
                    // The plugin receives the offset from 1 rather than the multiplier itself, so
                    // a rate of 1.3 sends 0.3 and a rate of 0.8 sends -0.2. After the cap above,
                    // the largest value sent is 1.0.
                    NativePluginMatchPlayer.PluginPlayer_SetFoulFreq((TEAM_SIDE)teamSideLoop, i, add_num);
                }

                // Side 0 reads my_players and side 1 op_players; the same index i addresses
                // MatchSetup._player_params and every correction array.
                LdbGame.GamePlayer player_lp = (teamSideLoop == 0) ? my_players[i] : op_players[i];

                //
                // 攻撃力=基本値+ベンチ補正+監督補正
                //

                // [チーム][プレイヤーの位置にいる選手][攻撃]
                float stamen = MatchSetup._player_params[teamSideLoop, i].offense;
                // ベンチ補正
                stamen += _benchOffense[teamSideLoop] / 11;

                // 監督補正
                var coach_player_lp = (teamSideLoop == 0) ? ldbGame.my_coach_player : ldbGame.op_coach_player;
                // The coach contributes only when player_mng_id is positive; a zero or negative id
                // adds nothing to offense here or to defense below.
                if (coach_player_lp.player_mng_id > 0)
                {
                    // Example: with base offense 100, _benchOffense 220 and coach offense 50 plus
                    // bonus 5, stamen becomes 100 + 20 + 5 = 125 before scaling.
                    stamen += (coach_player_lp.current.offense + coach_player_lp.bonus.offense) / 11f;
                }
                // Team-colour and bonus-player scales are folded into offense before base_offense
                // is stored, so with scales 1.0 and 1.2 the stored value in the example is 150.
                // Defense below stores its value before its scales are applied.
                stamen *= player_lp.teamcolor_offense_scale * player_lp.bonus_player_offense_scale;

                // base_offense keeps the value before skill corrections so that
                // CalcDefenseMaxValueWithoutWeatherEffect can reapply offenseCorrectAdd,
                // offenseCorrectMul and offenseRetryCorrect to it later.
                if (teamSideLoop == 0)
                {
                    my_players[i].base_offense = stamen;
                }
                else
                {
                    op_players[i].base_offense = stamen;
                }

                // The additive correction comes first, then the tactical multiplier and the retry
                // multiplier; in the example, an add of 10, a multiplier of 1.1 and a retry of 1.0
                // give (150 + 10) * 1.1 = 176.
                _stamenOffense[teamSideLoop, i] = (stamen + this.offenseCorrectAdd[teamSideLoop, i]) * this.offenseCorrectMul[teamSideLoop, i] * this.offenseRetryCorrect[teamSideLoop, i];
                // Results below 1 are raised to 1, so a heavy debuff or a negative add never sends
                // zero or a negative offense.
                if (_stamenOffense[teamSideLoop, i] < 1.0f)
                {
                    _stamenOffense[teamSideLoop, i] = 1.0f;
                }
                // The plugin takes integers, so the float is rounded here: 175.6 becomes 176.
                NativePluginMatchPlayer.PluginPlayer_SetPlayerParameterOffense((TEAM_SIDE)teamSideLoop, i, Mathf.RoundToInt(_stamenOffense[teamSideLoop, i]));

                //
                // 守備力=基本値+ベンチ補正+監督補正
                //

                // [チーム][プレイヤーの位置にいる選手][守備]
                float base_defense = MatchSetup._player_params[teamSideLoop, i].defence;

                // ベンチ補正
                base_defense += _benchDefense[teamSideLoop] / 11;

                // 監督補正
                if (coach_player_lp.player_mng_id > 0)
                {
                    // Bench and coach values are spread as for offense, and the coach check reuses
                    // coach_player_lp from above.
                    base_defense += (coach_player_lp.current.defence + coach_player_lp.bonus.defence) / 11f;
                }

                // NPCの守備削りを考慮した数値を出す
                float base_defense_fornpc = base_defense;

                // base_defense is stored before the add, multiplier, retry and bonus-player
                // corrections, and CalcDefenseMaxValueWithoutWeatherEffect reapplies those
                // corrections to this stored value.
                if (teamSideLoop == 0)
                {
                    my_players[i].base_defense = base_defense;
                }
                else
                {
                    op_players[i].base_defense = base_defense;
                }

                // Order matters because the add comes before the multiply: an add of 10 with a
                // multiplier of 1.2 turns 100 into 132, not 130.
                base_defense = (base_defense + this.defenseCorrectAdd[teamSideLoop, i]) * this.defenseCorrectMul[teamSideLoop, i] * this.defenseRetryCorrect[teamSideLoop, i];

                // ボーナス補正
                base_defense *= player_lp.bonus_player_defense_scale;

                // defense_up、defense_down、bench_up、bench_down、friend_up、friend_down、teamcolor_down 回避のみ補正強度以下になることはない
                float defense_basevalue = Mathf.Max((player_lp.defense_up * player_lp.defense_down + (player_lp.bench_defense_up - 1.0f) + (player_lp.bench_defense_down - 1.0f)) * player_lp.friend_defense_up * player_lp.friend_defense_down * player_lp.teamcolor_defense_scale, 0.01f);

                // defense_basevalue multiplies defense_up by defense_down but adds the two bench
                // factors as offsets from 1, then multiplies by the friend and team-colour
                // factors. With 1.2, 0.9, bench 1.1 and 0.95, and the rest at 1.0, it is 1.08 +
                // 0.1 - 0.05 = 1.13. The 0.01 floor keeps it positive when debuffs outweigh it.
                _stamenDefense[teamSideLoop, i] = base_defense * defense_basevalue;

                // NPCの守備削りを考慮した数値を出す
                if (teamSideLoop == 1 && _stamenDefense[teamSideLoop, i] != base_defense_fornpc)
                {
                    // The flag is set when any opponent-side player's corrected defense differs
                    // from its bench-and-coach base. The float comparison is exact, so any
                    // correction that moves the value at all sets it, and
                    // CalcDefenseMaxValueWithoutWeatherEffect then stops using the server
                    // total_df.
                    _npcDfCorrection = true;
                }

                // The floor of 1 is applied after the comparison above, so the comparison sees the
                // unfloored value.
                if (_stamenDefense[teamSideLoop, i] < 1.0f)
                {
                    _stamenDefense[teamSideLoop, i] = 1.0f;
                }
                // Defense is rounded like offense before it goes to the plugin. The
                // personal-parameter call after it sends the twelve isikiCorrect entries cast to
                // int, so 2.9 becomes 2, and the avoid stamina value is sent last.
                NativePluginMatchPlayer.PluginPlayer_SetPlayerParameterDefense((TEAM_SIDE)teamSideLoop, i, Mathf.RoundToInt(_stamenDefense[teamSideLoop, i]));

                //
                // personalParamCorrect
                //
                NativePluginMatchPlayer.PluginPlayer_SetPersonalParamCorrect((TEAM_SIDE)teamSideLoop, i, PPARAM_CORRECT_ID.STATUS_ADJUST_ALL, // スキルIDはオールステータス固定
                    (int)isikiCorrect[teamSideLoop, i][0], (int)isikiCorrect[teamSideLoop, i][1], (int)isikiCorrect[teamSideLoop, i][2], (int)isikiCorrect[teamSideLoop, i][3],
                    (int)isikiCorrect[teamSideLoop, i][4], (int)isikiCorrect[teamSideLoop, i][5], (int)isikiCorrect[teamSideLoop, i][6], (int)isikiCorrect[teamSideLoop, i][7],
                    (int)isikiCorrect[teamSideLoop, i][8], (int)isikiCorrect[teamSideLoop, i][9], (int)isikiCorrect[teamSideLoop, i][10], (int)isikiCorrect[teamSideLoop, i][11]
                  );

                // 最後に回避のスタミナ値
                NativePluginMatchPlayer.PluginPlayer_SetAvoidHpDown((TEAM_SIDE)teamSideLoop, i, avoidStamina[teamSideLoop, i]);
            }
        }
    }

    /// <summary>
    /// Rebuilds offense and defense for one side from the stored base values and the per-source
    /// effect histories, then pushes them to the plugin again. Each history's values are multiplied
    /// together starting from 1.0, so an empty history leaves its factor at 1.0. Entries keyed as
    /// weather are skipped unless calcWeather is true, which is also the only case that writes
    /// Debug.Log output. base_offense and base_defense must already have been set by setCorrect.
    /// </summary>
    public void CalcDefenseMaxValueWithoutWeatherEffect(LANTEBEX.USER_SIDE side, int team, bool calcWeather=false)
    {
        // Only USER_SIDE_MY reads my_players; every other side value, NPC included, reads
        // op_players, while (int)side indexes the correction arrays.
        var player = (side == LANTEBEX.USER_SIDE.USER_SIDE_MY) ? my_players : op_players;

        if (calcWeather)
        {
            Debug.Log("-CalcDefenseMaxValueWithoutWeatherEffect calcWeather "+calcWeather);
        }
        // stamenDefense is a fresh local array, and _stamenDefense from setCorrect is not updated
        // by this method.
        float[] stamenDefense = new float[PLAYER_NUM];
        float stamen_total = 0.0f;
        int playerindex = 0;
        for (playerindex = 0; playerindex < PLAYER_NUM; ++playerindex)
        {
            float defence_up = 1.0f;
            //DefenseUpとなるフィールド効果類は布陣効果とフレンド値の処理へ	
            foreach (var item in player[playerindex].defense_up_history)
            {
                // Example: a defense_up history with a non-weather entry of 1.1 and a weather
                // entry of 1.2 gives 1.1 without calcWeather and 1.32 with it.
                if ((item.Key != LANTEBEX.KEYMAN_SKILL_CONDITION.KEYMAN_SKILL_CONDITION_WEATHER) || (calcWeather == true))
                {
                    defence_up = defence_up * item.Value;
                }
            }
            float defence_down = 1.0f;
            //DefenseUpとなるフィールド効果類は布陣効果とフレンド値の処理へ	
            foreach (var item in player[playerindex].defense_down_history)
            {
                if ((item.Key != LANTEBEX.KEYMAN_SKILL_CONDITION.KEYMAN_SKILL_CONDITION_WEATHER) || (calcWeather == true))
            {
                    defence_down = defence_down * item.Value;
                }
            }
            float friend_defence_up = 1.0f;
            // The friend factors later multiply the whole defense expression, unlike the bench
            // factors.
            foreach (var item in player[playerindex].friend_defense_up_history)
            {
                if ((item.Key != LANTEBEX.KEYMAN_SKILL_CONDITION.KEYMAN_SKILL_CONDITION_WEATHER) || (calcWeather == true))
            {
                    friend_defence_up = friend_defence_up * item.Value;
                }
            }
            float friend_defence_down = 1.0f;
            foreach (var item in player[playerindex].friend_defense_down_history)
            {
                if ((item.Key != LANTEBEX.KEYMAN_SKILL_CONDITION.KEYMAN_SKILL_CONDITION_WEATHER) || (calcWeather == true))
            {
                    friend_defence_down = friend_defence_down * item.Value;
                }
            }
            float bench_defense_up = 1.0f;
            // The bench histories multiply together here, but their product is later added as an
            // offset from 1: entries of 1.1 and 1.05 give 1.155, an offset of 0.155.
            foreach (var item in player[playerindex].bench_defense_up_history)
            {
                if ((item.Key != LANTEBEX.KEYMAN_SKILL_CONDITION.KEYMAN_SKILL_CONDITION_WEATHER) || (calcWeather == true))
                {
                    bench_defense_up = bench_defense_up * item.Value;
                    if (calcWeather == true){
                        Debug.Log("-CalcDefenseMaxValueWithoutWeatherEffect item.Key "+item.Key+" item.Value "+item.Value+" bench_defense_up "+bench_defense_up);
                    }
                }
            }
            float bench_defense_down = 1.0f;
            foreach (var item in player[playerindex].bench_defense_down_history)
            {
                if ((item.Key != LANTEBEX.KEYMAN_SKILL_CONDITION.KEYMAN_SKILL_CONDITION_WEATHER) || (calcWeather == true))
                {
                    bench_defense_down = bench_defense_down * item.Value;
                    if (calcWeather == true){
                        Debug.Log("-CalcDefenseMaxValueWithoutWeatherEffect item.Key "+item.Key+" item.Value "+item.Value+" bench_defense_down "+bench_defense_down);
                    }
                }
            }

            //
            // spliteした分の補正を再度実施
            //

            // 攻撃力　ここから
            float basevalue_o = player[playerindex].base_offense;
            // Offense uses the same add, multiply, retry order and floor of 1 as setCorrect;
            // base_offense already carries the team-colour and bonus-player scales.
            basevalue_o = (basevalue_o + this.offenseCorrectAdd[(int)side, playerindex]) * this.offenseCorrectMul[(int)side, playerindex] * this.offenseRetryCorrect[(int)side, playerindex];
            if (basevalue_o < 1.0f)
            {
                basevalue_o = 1.0f;
            }
            NativePluginMatchPlayer.PluginPlayer_SetPlayerParameterOffense((TEAM_SIDE)side, playerindex, Mathf.RoundToInt(basevalue_o));

            // 守備力　ここから
            float basevalue = player[playerindex].base_defense;
            // Defense repeats the setCorrect order of add, multiply, retry and then the
            // bonus-player scale before the history-based factor.
            basevalue = (basevalue + this.defenseCorrectAdd[(int)side, playerindex]) * this.defenseCorrectMul[(int)side, playerindex] * this.defenseRetryCorrect[(int)side, playerindex];
            basevalue *= player[playerindex].bonus_player_defense_scale;

            // defense_up、defense_down、bench_up、bench_down、friend_up、friend_down、teamcolor_down 回避のみ補正強度以下になることはない
            float defense_basevalue = Mathf.Max((defence_up * defence_down + (bench_defense_up - 1.0f) + (bench_defense_down - 1.0f)) * friend_defence_up * friend_defence_down * player[playerindex].teamcolor_defense_scale, 0.01f);

            // The formula matches setCorrect, but its factors are rebuilt from the histories
            // instead of the player's stored defense_up and related fields, so the weather filter
            // can change the result.
            stamenDefense[playerindex] = basevalue * defense_basevalue;
            NativePluginMatchPlayer.PluginPlayer_SetPlayerParameterDefense((TEAM_SIDE)side, playerindex, Mathf.RoundToInt(stamenDefense[playerindex]));

            // stamen_total sums the unrounded values, not the integers sent to the plugin.
            stamen_total = stamen_total + stamenDefense[playerindex];
        }
        // The server total_df is used only for the NPC side, when setCorrect found no defense
        // correction and total_df is non-negative; otherwise the _stamenDefense values from
        // setCorrect are summed.
        float stamen_default = 0.0f;

        // 相手がNPCの場合はサーバから返却された守備力総和を使用する
        // 上記以外は自身で守備力を分配した値の総和を使用する
        if ((side == LANTEBEX.USER_SIDE.USER_SIDE_NPC) && (this._npcDfCorrection == false) && (this._ldbGame.op_team_info.total_df >= 0))
        {
            // ※スキル補正を除いた値で送られてくる
            stamen_default = (float)this._ldbGame.op_team_info.total_df;
        }
        else
        {
            for (int i = 0; i < PLAYER_NUM; ++i)
            {
                stamen_default += this._stamenDefense[(int)side, i];
            }
        }

        // RecalcDefense receives this method's per-player array and unrounded total, and team is
        // passed through unchanged before the gauge update for the same side.
        _headCoach.RecalcDefense(side, stamenDefense, stamen_total, team);

        ChangeDefenseGauge((int)side);
    }

    /// <summary>
    /// Sums each side's bench offense and defense, made of current plus bonus plus studied bonuses,
    /// and halves the totals into _benchOffense and _benchDefense. setCorrect later spreads these
    /// over the players.
    /// </summary>
    private void calcBenchCorrect()
    {
        //------------------------------------------
        // ベンチメンバーの攻撃力・守備力を合算
        for (int teamSideLoop = 0; teamSideLoop < 2; teamSideLoop++)
        {
            int benchOffense = 0;
            int benchDefense = 0;

            var benches = (teamSideLoop == 0) ? _ldbGame.my_bench_players : _ldbGame.op_bench_players;
            // The bench lists come from _ldbGame, and an empty list leaves both totals at 0.
            foreach (LdbGame.GamePlayer data in benches)
            {
                LdbGame.GamePlayer bench_lp = data;

                int curDefend = bench_lp.current.defence + bench_lp.bonus.defence;
                int curOffense = bench_lp.current.offense + bench_lp.bonus.offense;

                // 留学していればそのボーナスを率に応じて加算
                var studied_params = bench_lp.studied_param;
                // The studied rate is truncated to int before use, so 2.7 counts as 2. It is
                // fetched even when studied_param is null but is used only inside the check.
                int percent = (int)LdbGame.addStudiedRate(bench_lp.player_id);
                if (studied_params != null)
                {
                    foreach (var studied_param in studied_params)
                    {
                        var study_bonus = studied_param.bonus;
                        // Each studied entry adds its bonus times this percent: an offense_bonus
                        // of 3 with percent 2 adds 6.
                        curOffense += study_bonus.offense_bonus * percent;
                        curDefend += study_bonus.defence_bonus * percent;
                    }
                }

                benchOffense += curOffense;
                benchDefense += curDefend;
            }
            // Halving and adding 0.25 never lands on an exact .5, so the tie rule of Mathf.Round
            // never applies. A total of 301 gives 150.75 and rounds to 151, 300 gives 150.25 and
            // rounds to 150, and an empty bench gives round(0.25) = 0.
            _benchOffense[teamSideLoop] = Mathf.Round(benchOffense * 0.5f + 0.25f);
            _benchDefense[teamSideLoop] = Mathf.Round(benchDefense * 0.5f + 0.25f);
        }
    }

    /// <summary>
    /// Reports whether effect effectIndex of a skill may apply under the current weather
    /// production_id. WeatherId -1 accepts any weather, and each id from 0 to 11 accepts its own
    /// fixed set of one or two production ids, with some production ids accepted by several
    /// WeatherIds. Any other WeatherId returns false.
    /// </summary>
    private bool checkTacticalSkillWeatherCondition(TacticalSkillData.Data skill, int effectIndex)
    {
        // production_id is read once, and result starts false so that only a matching case turns
        // it true.
        LdbWeather.WeatherInfo weatherInfo = _ldbGame.WeatherInfomation;
        int weather = weatherInfo.production_id;
        bool result = false;
        // For instance, WeatherId 3 passes for production ids 2 and 4 and fails for 3.
        switch (skill.effects[effectIndex].WeatherId)
        {
            case -1:
                result = true;
                break;
            case 0:
                if (weather == 1) { result = true; }
                break;
            case 1:
                if (weather == 2 || weather == 3) { result = true; }
                break;
            case 2:
                if (weather == 4 || weather == 5) { result = true; }
                break;
            case 3:
                if (weather == 2 || weather == 4) { result = true; }
                break;
            case 4:
                if (weather == 3 || weather == 5) { result = true; }
                break;
            case 5:
                if (weather == 2) { result = true; }
                break;
            case 6:
                if (weather == 3) { result = true; }
                break;
            case 7:
                if (weather == 4) { result = true; }
                break;
            case 8:
                if (weather == 5) { result = true; }
                break;
            case 9:
                if (weather == 6 || weather == 7) { result = true; }
                break;
            case 10:
                if (weather == 6) { result = true; }
                break;
            case 11:
                if (weather == 7) { result = true; }
                break;
        }
        return result;
    }

    /// <summary>
    /// プレイヤー補正
    /// </summary>
    private void setTacticalSkillCorrect()
    {
        // Both teams' skill slots are walked as one index range with ex_tactical_skills first:
        // with 2 ex slots and 5 regular ones, j values 0-1 are ex slots 0-1 and j values 2-6 are
        // regular slots 0-4.
        LdbTacticalSkill ldbTS = LDBManager.Instance.GetTable<LdbTacticalSkill>();

        // チームごとに
        for (int i = 0; i < 2; i++)
        {
            LdbGame.TeamInfo team = (i == 0) ? _ldbGame.my_team_info : _ldbGame.op_team_info;
            int numsTacticalSkills = team.ex_tactical_skills.Length + team.tactical_skills.Length;
            for (int j = 0; j < numsTacticalSkills; j++)
            {
                bool ex = (j < team.ex_tactical_skills.Length);
                // id is the slot number inside its own list and becomes slot_no in
                // effectTacticalSkillCorrect.
                int id = (!ex) ? j - team.ex_tactical_skills.Length : j;
                int skillId = (!ex) ? team.tactical_skills[id].skill_id : team.ex_tactical_skills[id].skill_id;
                int skillLevel = (!ex) ? team.tactical_skills[id].skill_level : team.ex_tactical_skills[id].skill_level;
                // A negative skill_id marks an empty slot, which is skipped.
                if (skillId >= 0)
                {
                    TacticalSkillData.Data skill = ldbTS.GetSkillInfo(skillId);
                    for (int k = 0; k < skill.effects.Length; k++)
                    {
                        if (this.checkTacticalSkillWeatherCondition(skill, k))
                        {
                            // Only effects not tied to a command are applied here; command-limited
                            // effects wait for setTacticalSkillCorrectLimitedCommand.
                            if (skill.effects[k].LimitedCommand == TacticalSkillData.LimitedCommand.None)
                            {
                                this.effectTacticalSkillCorrect(i, id, skillId, skillLevel, k);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 系統のスキルを補正するための関数
    /// </summary>
    /// <param name="command"></param>
    /// <param name="team_side"></param>
    private void setTacticalSkillCorrectLimitedCommand(TacticalSkillData.LimitedCommand command, int team_side)
    {
        // Uses the same slot walk and weather check as setTacticalSkillCorrect, but for one team
        // and only for effects whose LimitedCommand equals command. Multiplier-type effects
        // written here reach the plugin only when setCorrect runs afterwards, while status effects
        // are sent to the plugin at once.
        LdbTacticalSkill ldbTS = LDBManager.Instance.GetTable<LdbTacticalSkill>();

        LdbGame.TeamInfo team = (team_side == 0) ? _ldbGame.my_team_info : _ldbGame.op_team_info;
        int numsTacticalSkills = team.ex_tactical_skills.Length + team.tactical_skills.Length;
        for (int j = 0; j < numsTacticalSkills; j++)
        {
            bool ex = (j < team.ex_tactical_skills.Length);
            int id = (!ex) ? j - team.ex_tactical_skills.Length : j;
            int skillId = (!ex) ? team.tactical_skills[id].skill_id : team.ex_tactical_skills[id].skill_id;
            int skillLevel = (!ex) ? team.tactical_skills[id].skill_level : team.ex_tactical_skills[id].skill_level;
            if (skillId >= 0)
            {
                TacticalSkillData.Data skill = ldbTS.GetSkillInfo(skillId);
                for (int k = 0; k < skill.effects.Length; k++)
                {
                    if (this.checkTacticalSkillWeatherCondition(skill, k))
                    {
                        if (skill.effects[k].LimitedCommand == command)
                        {
                            this.effectTacticalSkillCorrect(team_side, id, skillId, skillLevel, k);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies one effect of one skill to the correction arrays or to the plugin. For status
    /// effects, value becomes a level in which each 0.01 above 1 is one step from
    /// PARAM_CORRECT_LEVEL_DEFAULT, clamped to the min and max: 1.15 gives DEFAULT + 15 and 0.9
    /// gives DEFAULT - 10.
    /// </summary>
    private void effectTacticalSkillCorrect(int team_side, int slot_no, int skill_id, int skill_level, int effectIndex)
    {
        LdbTacticalSkill ldbTS = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        TacticalSkillData.Data skill = ldbTS.GetSkillInfo(skill_id);
        // The skill info and the level's value are looked up again from skill_id and skill_level
        // rather than passed in.
        float value = ldbTS.GetEffectCorrectValue(skill_id, skill_level, effectIndex);
        // The correction id is offset by team_side * 5 + slot_no from TACTICAL_SKILL_START, so
        // side 1 slot 2 uses START + 7. clearTacticalSkillCorrect builds the same id to remove the
        // entry.
        PPARAM_CORRECT_ID corrent_id = (PPARAM_CORRECT_ID)((int)PPARAM_CORRECT_ID.TACTICAL_SKILL_START + team_side * 5 + slot_no);
        int statusLevel = Mathf.Clamp(Mathf.RoundToInt((value - 1.0f) / 0.01f) + PARAM_CORRECT_LEVEL_DEFAULT, PARAM_CORRECT_LEVEL_MIN, PARAM_CORRECT_LEVEL_MAX);
        // An unrecognised MainTarget leaves this array empty, so the effect changes nothing.
        int[] affectedSides = new int[0];
        switch (skill.effects[effectIndex].MainTarget)
        {
            case TacticalSkillData.MainTarget.Start:
                affectedSides = new int[] { team_side };
                break;
            case TacticalSkillData.MainTarget.Opponent:
                // XOR with 1 flips side 0 to 1 and side 1 to 0.
                affectedSides = new int[] { team_side ^ 1 };
                break;
            case TacticalSkillData.MainTarget.Both:
                affectedSides = new int[] { 0, 1 };
                break;
            default:
                break;
        }
        List<int> targetPlayers = null;
        foreach (int side in affectedSides)
        {
            // In Overwrite mode the target list is narrowed by chaining the sub-targets of the
            // effects before effectIndex, with each call receiving the previous list. For
            // effectIndex 0 the loop does not run, targetPlayers stays null and the side is
            // skipped.
            if (skill.apply == TacticalSkillData.Apply.Overwrite)
            {
                for (int i = 0; i < effectIndex; i++)
                {
                    targetPlayers = this.listupTacticalSkillTargetPlayer(side, skill.effects[i].SubTarget, skill.effects[i].SubTargetParam, targetPlayers);
                }
            }
            else
            {
                // Otherwise this effect's own sub-target alone chooses the players.
                targetPlayers = this.listupTacticalSkillTargetPlayer(side, skill.effects[effectIndex].SubTarget, skill.effects[effectIndex].SubTargetParam);
            }
            // A null list skips the side, whether it comes from an unknown sub-target or the case
            // above; an empty list passes but touches no player.
            if (targetPlayers == null) continue;
            switch (skill.effects[effectIndex].TargetStatus)
            {
                case TacticalSkillData.Status.StaminaRecover:
                    // Recovery factors are per side, not per player. Normal mode multiplies, so
                    // two 1.2 effects give 1.44, while Overwrite sets the value outright and the
                    // last effect applied wins.
                    halftimeRecoveryHpRateCorrect[(side)] = (skill.apply != TacticalSkillData.Apply.Overwrite) ? halftimeRecoveryHpRateCorrect[(side)] * value : value;
                    break;
                case TacticalSkillData.Status.DefenceRecover:
                    halftimeRecoveryDefenseGaugeCorrect[(side)] = (skill.apply != TacticalSkillData.Apply.Overwrite) ? halftimeRecoveryDefenseGaugeCorrect[(side)] * value : value;
                    break;
                case TacticalSkillData.Status.Foul:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        // Foul, offense and defense effects only change the arrays; setCorrect
                        // applies them later and caps foul at 2.0 there.
                        foulRateCorrect[side, targetPlayer] = (skill.apply != TacticalSkillData.Apply.Overwrite) ? foulRateCorrect[side, targetPlayer] * value : value;
                    }
                    break;
                case TacticalSkillData.Status.Offence:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        offenseCorrectMul[side, targetPlayer] = (skill.apply != TacticalSkillData.Apply.Overwrite) ? offenseCorrectMul[side, targetPlayer] * value : value;
                    }
                    break;
                case TacticalSkillData.Status.Defence:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        defenseCorrectMul[side, targetPlayer] = (skill.apply != TacticalSkillData.Apply.Overwrite) ? defenseCorrectMul[side, targetPlayer] * value : value;
                    }
                    break;
                case TacticalSkillData.Status.Shoot:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        // Status effects bypass the arrays and go straight to the plugin under
                        // corrent_id at statusLevel; the remaining cases differ only in the
                        // SKILL_PLAYER_STATUS they pass.
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.OFFENSE_SHOOT, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.Dribble:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.OFFENSE_DRIBBLE, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.Pass:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.OFFENSE_PASS, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.PassCut:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.DEFENSE_CUT, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.Tackle:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.DEFENSE_TACKLE, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.Power:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.POWER, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.Speed:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.SPEED, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.Stamina:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.STAMINA, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.PkSave:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.DEFENSE_PK, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.HighBall:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.HIGH_CONTROL, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.Saving:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.DEFENSE_SAVE, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.Feed:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.DEFENSE_ASSIST_F, statusLevel);
                    }
                    break;
                case TacticalSkillData.Status.Responce:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_SetStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id, SKILL_PLAYER_STATUS.DEFENSE_ASSIST_D, statusLevel);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// 指定コマンドに限定された系統スキルの補正を解除する
    /// </summary>
    /// <param name="command"></param>
    /// <param name="team_side"></param>
    private void clearTacticalSkillCorrectLimitedCommand(TacticalSkillData.LimitedCommand command, int team_side)
    {
        // Reverses the command-limited effects of one team's skills. Unlike the apply path it does
        // not check the weather, so an effect is cleared whether or not its weather matches. The
        // team is read from the LdbGame table fetched through LDBManager rather than from
        // _ldbGame.
        LdbTacticalSkill ldbTS = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
        LdbGame.TeamInfo team = (team_side == 0) ? ldbGame.my_team_info : ldbGame.op_team_info;
        int numsTacticalSkills = team.ex_tactical_skills.Length + team.tactical_skills.Length;
        for (int j = 0; j < numsTacticalSkills; j++)
        {
            bool ex = (j < team.ex_tactical_skills.Length);
            int id = (!ex) ? j - team.ex_tactical_skills.Length : j;
            int skillId = (!ex) ? team.tactical_skills[id].skill_id : team.ex_tactical_skills[id].skill_id;
            int skillLevel = (!ex) ? team.tactical_skills[id].skill_level : team.ex_tactical_skills[id].skill_level;
            if (skillId >= 0)
            {
                TacticalSkillData.Data skill = ldbTS.GetSkillInfo(skillId);
                for (int k = 0; k < skill.effects.Length; k++)
                {
                    if (skill.effects[k].LimitedCommand == command)
                    {
                        this.clearTacticalSkillCorrect(team_side, id, skillId, k);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 系統スキルを消す系
    /// </summary>
    /// <param name="team_side"></param>
    /// <param name="slot_no"></param>
    /// <param name="skill_id"></param>
    /// <param name="effectIndex"></param>
    private void clearTacticalSkillCorrect(int team_side, int slot_no, int skill_id, int effectIndex)
    {
        // Removes, for every targeted player, the plugin status correction stored under the same
        // id that effectTacticalSkillCorrect used. Only the listed status kinds are cleared; Foul,
        // Offence, Defence and the recovery factors written to arrays are left as they are. The
        // target list always uses this effect's own sub-target, including for skills in Overwrite
        // mode.
        LdbTacticalSkill ldbTS = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        TacticalSkillData.Data skill = ldbTS.GetSkillInfo(skill_id);
        PPARAM_CORRECT_ID corrent_id = (PPARAM_CORRECT_ID)((int)PPARAM_CORRECT_ID.TACTICAL_SKILL_START + team_side * 5 + slot_no);
        int[] affectedSides = new int[0];
        switch (skill.effects[effectIndex].MainTarget)
        {
            case TacticalSkillData.MainTarget.Start:
                affectedSides = new int[] { team_side };
                break;
            case TacticalSkillData.MainTarget.Opponent:
                affectedSides = new int[] { team_side ^ 1 };
                break;
            case TacticalSkillData.MainTarget.Both:
                affectedSides = new int[] { 0, 1 };
                break;
            default:
                break;
        }
        foreach (int side in affectedSides)
        {
            List<int> targetPlayers = this.listupTacticalSkillTargetPlayer(side, skill.effects[effectIndex].SubTarget, skill.effects[effectIndex].SubTargetParam);
            if (targetPlayers == null) continue;
            switch (skill.effects[effectIndex].TargetStatus)
            {
                case TacticalSkillData.Status.Shoot:
                case TacticalSkillData.Status.Dribble:
                case TacticalSkillData.Status.Pass:
                case TacticalSkillData.Status.PassCut:
                case TacticalSkillData.Status.Tackle:
                case TacticalSkillData.Status.Power:
                case TacticalSkillData.Status.Speed:
                case TacticalSkillData.Status.Stamina:
                case TacticalSkillData.Status.Saving:
                case TacticalSkillData.Status.PkSave:
                case TacticalSkillData.Status.Feed:
                case TacticalSkillData.Status.Responce:
                case TacticalSkillData.Status.HighBall:
                    foreach (int targetPlayer in targetPlayers)
                    {
                        NativePluginMatchPlayer.PluginPlayer_ClearStatusCorrect((TEAM_SIDE)side, targetPlayer, corrent_id);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Dispatches a sub-target kind to the matching selector, passing side, parameter and
    /// target_players through so that callers can chain selections. Any other kind returns null,
    /// which callers treat as having no target.
    /// </summary>
    private List<int> listupTacticalSkillTargetPlayer(int target_side, TacticalSkillData.SubTarget target, int param, List<int> target_players = null)
    {
        switch (target)
        {
            case TacticalSkillData.SubTarget.Start:
                return listupTargetPlayerAttribute(target_side, param, target_players);
            case TacticalSkillData.SubTarget.OriginalTeam:
                return listupTargetPlayerOriginalTeam(target_side, param, target_players);
            case TacticalSkillData.SubTarget.Nationality:
                return listupTargetPlayerNationality(target_side, param, target_players);
            case TacticalSkillData.SubTarget.None:
                return listupTargetPlayerAttribute(target_side, 3, target_players);//ポジション条件がNoneは中盤選手の効果
        }
        return null;
    }

    /// <summary>
    /// 作戦、スキルのON/OFFが切り替わったタイミングで呼ぶ
    /// </summary>
    /// <param name="on"></param>
    /// <param name="skill_id"></param>
    /// <param name="teamSide"></param>
    public void OnPressTacticsButton(bool on, int skill_id, int teamSide)
    {
        // Maps the tactics skill ids handled here to their command, and any other id returns at
        // once without change. Example: turning skill 8 on clears all four command groups for the
        // team and applies its LeftSide effects, while turning it off clears only LeftSide.
        var skillCommandTable = new System.Collections.Generic.Dictionary<int, TacticalSkillData.LimitedCommand>
        {
            { 3, TacticalSkillData.LimitedCommand.Start },
            { 2, TacticalSkillData.LimitedCommand.Counter },
            { 8, TacticalSkillData.LimitedCommand.LeftSide },
            { 7, TacticalSkillData.LimitedCommand.RightSide },
        };

        if (!skillCommandTable.ContainsKey(skill_id))
        {
            return;
        }

        if (on)
        {
            // Clearing all four groups first keeps at most one command group's status corrections
            // active at a time for that team.
            clearTacticalSkillCorrectLimitedCommand(TacticalSkillData.LimitedCommand.Start, teamSide);
            clearTacticalSkillCorrectLimitedCommand(TacticalSkillData.LimitedCommand.RightSide, teamSide);
            clearTacticalSkillCorrectLimitedCommand(TacticalSkillData.LimitedCommand.LeftSide, teamSide);
            clearTacticalSkillCorrectLimitedCommand(TacticalSkillData.LimitedCommand.Counter, teamSide);

            setTacticalSkillCorrectLimitedCommand(skillCommandTable[skill_id], teamSide);
        }
        else
        {
            clearTacticalSkillCorrectLimitedCommand(skillCommandTable[skill_id], teamSide);
        }
    }
    /// <summary>
    /// パーソナルスキルで状態変化する場合はここで補正する
    /// </summary>
    void setAbilityCorrect()
    {
        //------------------------------------------
        // 特性スキル補正
        //------------------------------------------

        for (int teamSideLoop = 0; teamSideLoop < 2; teamSideLoop++)
        {
            // Side 0 reads my_players and side 1 op_players; the loop covers indices 0 to 10, so
            // each array needs at least 11 entries.
            LdbGame.GamePlayer[] players = (teamSideLoop == 0) ? my_players : op_players;

            //------------------------------------------
            // 特性スキルの適用
            //------------------------------------------
            for (int i = 0; i < 11; ++i)
            {
                LdbGame.GamePlayer player = players[i];

                // Players without studied_param, and entries without get_ability_id, contribute
                // nothing.
                if (player.studied_param != null)
                {
                    for (int j = 0; j < player.studied_param.Length; j++)
                    {
                        // 特性スキルの場合、この配列に番号が入っているので、そのIDから特性を引いて補正する
                        if (player.studied_param[j].get_ability_id != null)
                        {
                            for (int k = 0; k < player.studied_param[j].get_ability_id.Length; k++)
                            {
                                int ability_id = player.studied_param[j].get_ability_id[k];
                                // -1 ends the id list for this entry, so no id after it is read:
                                // {5, -1, 7} applies only 5.
                                if (ability_id == -1) { break; }
                                // Each id indexes the ability table directly, and its category
                                // picks which effect routine receives the type and rate.
                                // Categories outside the six cases are ignored.
                                AbilitySkillData table = LoadAbilitySkill.Instance.ability;
                                AbilitySkillData.eCATEGORY category = table.table[ability_id].category;
                                AbilitySkillData.eTYPE type = table.table[ability_id].type;
                                float rate = table.table[ability_id].rate;
                                switch (category)
                                {
                                    case AbilitySkillData.eCATEGORY.SKILL:
                                        effectAbilitySkillCorrect(teamSideLoop, i, type, rate);
                                        break;
                                    case AbilitySkillData.eCATEGORY.CONDITION:
                                        effectAbilityConditionCorrect(teamSideLoop, i, type, rate);
                                        break;
                                    case AbilitySkillData.eCATEGORY.OFFENSE:
                                        effectAbilityOffenseCorrect(teamSideLoop, i, type, rate);
                                        break;
                                    case AbilitySkillData.eCATEGORY.DEFENSE:
                                        effectAbilityDefenseCorrect(teamSideLoop, i, type, rate);
                                        break;
                                    case AbilitySkillData.eCATEGORY.ISIKI:
                                        effectAbilityIsikiCorrect(teamSideLoop, i, type, rate);
                                        break;
                                    case AbilitySkillData.eCATEGORY.WEATHER:
                                        effectAbilityWeatherCorrect(teamSideLoop, i, type, rate);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

    }
    /// <summary>
    /// 特性スキルによるスキル種別の発動確率補正
    /// </summary>
    /// <param name="team_side"></param>
    /// <param name="ridx"></param>
    /// <param name="type"></param>
    /// <param name="rate"></param>
    void effectAbilitySkillCorrect(int team_side, int ridx, AbilitySkillData.eTYPE type, float rate)
    {
        // Converts a rate into steps of 0.05 from 1, so 1.10 gives level 2, 0.95 gives -1 and 1.0
        // gives 0. The level is sent to the plugin as the probability correction for the skill
        // type passed as an int.
        int level = UnityEngine.Mathf.RoundToInt((rate - 1.0f) / 0.05f);
        NativePluginMatchPlayer.PluginPlayer_SetSkillTypeProbCorrect((TEAM_SIDE)team_side, ridx, (int)type, level);
    }
}
