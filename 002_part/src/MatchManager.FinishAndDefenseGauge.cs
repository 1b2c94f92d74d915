/*
 * Ends a match and runs the defense gauge exchanges between the two sides. Sides are 0 and 1
 * throughout, and side ^ 1 gives the other one. At match end, resuming from pause may jump to
 * Timeup, which reads the final score from NativeMatchPlugin and plays a result effect. That
 * effect's callback either offers a retry or writes totals into _ldbGame, then Finish calls
 * Finalize. On the gauge side, _changeDefenseValue scales each hit and charges it against the
 * _defenseValueFinal mirror, while ChangeDefenseGauge and AddDefenseGauge push plugin values to
 * the gauge UI and the _isDefenseBreak flags.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LANTEBEX;
using static SkillData;

public partial class MatchManager : MonoBehaviour
{
    /// <summary>
    /// Only RETRY_GAME and RESULT are handled; any other E_SCENE_TO value falls through the switch
    /// and does nothing.
    /// </summary>
    public void ChangeSceneTo(UICommon.E_SCENE_TO scene)
    {
        switch (scene)
        {
        case UICommon.E_SCENE_TO.RETRY_GAME:

            _initialize();

            break;

        case UICommon.E_SCENE_TO.RESULT:

            _camera.Initialize();

            // When _ldbGame tests false there is no game record to update, so the match is just
            // reinitialized instead of finalized.
            if (_ldbGame)
            {
                // At most one mode-specific step runs; modes other than these three go straight to
                // the totals below.
                if (_ldbGame.game_mode == LdbGame.GameMode.COMPETITION)
                {
                    CalcTeamPoint();
                }
                else if (_ldbGame.game_mode == LdbGame.GameMode.FRIEND_EVENT)
                {
                    SetGoalEventHistoryToFriendEvent();
                }
                else if (_ldbGame.game_mode == LdbGame.GameMode.FRIENDLY)
                {
                    SetGoalEventHistoryToFriendlyMatch();
                }

                // Index 0 of _score is the own team and index 1 the opponent, matching
                // my_team_info and op_team_info.
                _ldbGame.my_team_info.score = _score[0];
                _ldbGame.op_team_info.score = _score[1];
                int clear_time = GetMatchClockSec();
                _ldbGame.clear_time += clear_time;
                _ldbGame.goal_count += _score[0];
                // combo_max keeps the larger of the stored value and this match's home peak
                // (stored 12, match 9 keeps 12), while defence_break_max below accumulates
                // instead.
                _ldbGame.combo_max = _ldbGame.combo_max >= GetComboMax(LANTEBEX.TEAM_SIDE.HOME) ? _ldbGame.combo_max : GetComboMax(LANTEBEX.TEAM_SIDE.HOME);
                _ldbGame.defence_break_max += GetDefenseBreakMax(LANTEBEX.TEAM_SIDE.HOME);
                // Same keep-the-larger rule as combo_max, using the home side's largest single
                // gauge change.
                _ldbGame.defence_change_value = _ldbGame.defence_change_value >= GetDefenseChangeValueMax(LANTEBEX.TEAM_SIDE.HOME) ? _ldbGame.defence_change_value : GetDefenseChangeValueMax(LANTEBEX.TEAM_SIDE.HOME);
                _ldbGame.my_score += _score[0];
                _ldbGame.op_score += _score[1];

                // Runs only after every total above has been written into _ldbGame.
                _ldbGame.NetworkGameOver();

                LDBManager.Instance.GetTable<LdbTutorial>().FinishGameTutorial();
                Finalize();
            }
            else
            {
                _initialize();
            }

            break;
        }
    }

    /// <summary>
    /// Pause only raises _pauseRetire; resume first checks whether the score already decides the
    /// match before play restarts.
    /// </summary>
    public void GetUiOperation(UICommon.E_OPERATION operation)
    {
        switch (operation)
        {
        case UICommon.E_OPERATION.GAME_PAUSE:

            _pauseRetire = true;

            break;
        case UICommon.E_OPERATION.GAME_RESUME:

            bool is_assho = false;
            bool max_point = false;

            // With isNoPerfectWin the lead rule is replaced by a goal cap of 9 own goals;
            // otherwise a lead of three or more counts, e.g. 4-1.
            if (_ldbGame.isNoPerfectWin)
            {
                max_point = (_score[0] >= 9);
            }
            else
            {
                is_assho = (_score[0] >= _score[1] + 3);
            }

            // In RAID mode any lead of at least one goal counts, e.g. 1-0.
            bool is_gekiassho = (_ldbGame.game_mode == LdbGame.GameMode.RAID && _score[0] >= _score[1] + 1);
            LdbEventCollection lec = LDBManager.Instance.GetTable<LdbEventCollection>();
            // During an item collection event the early end is suppressed; otherwise the break
            // skips RestartAfterGoal, so the match ends through Timeup instead of resuming.
            if (is_assho || is_gekiassho || max_point)
            {
                if (!lec.isItemCollectionEvent())
                {
                    StartCoroutine(Timeup());
                    break;
                }
            }
            
            RestartAfterGoal();

            break;
        }
    }

    /// <summary>
    /// Shows the offside banner, plays the whistle and voice when a SoundManager exists, waits 1.5
    /// scaled seconds, then restarts play.
    /// </summary>
    IEnumerator Update_Offside_wait()
    {
        _ui_panel.StartOffside();

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.Whistle02);
            SoundManager.Instance.PlaySE(SoundManager.SeId.VoiceOffside);
        }
        yield return new WaitForSeconds(1.5f);

        Restart();
    }

    /// <summary>
    /// The coroutine that ends a match: it fixes the final score, shows the time-up banner when
    /// needed, and hands off to one result effect whose callback is OnResultEffectFinished.
    /// </summary>
    IEnumerator Timeup()
    {
		// The trail reset coroutine is stopped only if it is marked as running.
		if (is_reset_trail) StopCoroutine(reset_trailrenderer);

        // Time scale is put back to 1, so the waits below last their nominal seconds.
        Time.timeScale = 1.0f;
        // The plugin's goal counts replace _score, so later steps use the plugin's final tally.
        _score[0] = NativeMatchPlugin.GetTeamGoal(0);
        _score[1] = NativeMatchPlugin.GetTeamGoal(1);
        // Here the three-goal rule applies whatever isNoPerfectWin is, while max_point still
        // requires it.
        bool is_assho = (_score[0] >= _score[1] + 3);
        bool is_gekiassho = (_ldbGame.game_mode == LdbGame.GameMode.RAID && _score[0] >= _score[1] + 1);
        bool max_point = (_ldbGame.isNoPerfectWin && _score[0] >= 9);

        LdbEventCollection lec = LDBManager.Instance.GetTable<LdbEventCollection>();
        // The time-up banner and its 2-second wait appear only when no early-end rule applies, or
        // when an item collection event overrides them.
        if (!(is_assho || is_gekiassho || max_point) || lec.isItemCollectionEvent())
        {
            _ui_panel.StartTimeup();
            yield return new WaitForSeconds(2.0f);
        }

        if (LDBManager.Instance != null)
        {
            // Only the lead rules get this special effect; a max_point end with no such lead falls
            // through to the ordinary win effect.
            if ((is_assho || is_gekiassho))
            {
                if (!lec.isItemCollectionEvent())
                {
                    // LotStock draws a rarity, and total counts the stocks of that rarity. The
                    // last AUTO stock goes to the effect, so GetStock must return at least one
                    // entry here.
                    if (_ldbGame.stocks.Length > 0)
                    {
                        int rare = _ldbGame.LotStock(true);
                        int total = _ldbGame.GetStockCount(rare, true);

                        // 自動獲得を抽選

                        LdbGame.Stock[] automakings = _ldbGame.GetStock(LdbGame.STOCK_CATEGOLY.AUTO);
                        //フレ勝ちイベントの場合はガチャメダルを獲得した演出にする
                        if (_ldbGame.game_mode == LdbGame.GameMode.FRIEND_EVENT)
                        {
                            for (int i = 0; i < automakings.Length; ++i)
                            {
                                automakings[i].get_flag = 1;
                            }
                        }
                        _ui_manager.CreateAsshoEffect(automakings[automakings.Length - 1], total, OnResultEffectFinished);
                    }
                    else
                    {
                        _ui_manager.CreateAsshoEffect(OnResultEffectFinished);
                    }
                    // Returning here keeps the win, lose and draw effects from also playing; the
                    // lead effect still calls OnResultEffectFinished.
                    yield break;
                }
            }

            // Exactly one of the win, lose and draw effects plays, and each reports back through
            // the same callback.
            if (_score[0] > _score[1])
            {
                _ui_manager.CreateWinEffect(OnResultEffectFinished);
            }
            else if (_score[0] < _score[1])
            {
                _ui_manager.CreateLoseEffect(OnResultEffectFinished);
            }
            else
            {
                _ui_manager.CreateDrawEffect(OnResultEffectFinished);
            }
        }
        else
        {
            LDBManager.Instance.GetTable<LdbTutorial>().FinishGameTutorial(); // チュートリアル終了

            _ui_camera.clearFlags = CameraClearFlags.Depth;
            Finalize();
        }
    }

    /// <summary>
    /// Decides between a retry popup and saving the result.
    /// </summary>
    void OnResultEffectFinished()
    {
        // A retry is offered only in WORLD_TOUR outside PENETRATE, or in CUP, when the home side
        // did not win; a draw such as 2-2 also qualifies.
        bool is_retry = ((_ldbGame.game_mode == LdbGame.GameMode.WORLD_TOUR && _ldbGame.sub_game_mode != LdbGame.SubGameMode.PENETRATE) || _ldbGame.game_mode == LdbGame.GameMode.CUP) && _score[0] <= _score[1];
        
        if (is_retry)
        {
            // The popup receives the number of earlier retries, and the counter grows after each
            // offer.
            _ui_manager.CreateRetryPopup(OnRetryPopupFinished, _retryCount);
            ++_retryCount;

            // The camera goes back to its first phase, ready for a replay.
            _camera.changePhase(MatchCamera.SubMode.PHASE_1ST);
        }
        else
        {
            // ネットワーク送信
            _ldbGame.my_team_info.score = _score[0];
            _ldbGame.op_team_info.score = _score[1];
            int clear_time = GetMatchClockSec();
            _ldbGame.clear_time += clear_time;
            _ldbGame.goal_count += _score[0];
            // The stock player list is emptied only when this is the last game.
            if (_ldbGame.isLastGame())
            {
                _stockPlayer.Clear();
            }
            // When tutorial_stage is 0, the mode histories, stat totals and NetworkGameOver are
            // all skipped, and Finish runs the tutorial ending instead.
            if (tutorial_stage != 0)
            {
                if (_ldbGame.game_mode == LdbGame.GameMode.COMPETITION)
                {
                    CalcTeamPoint();
                }
                else if (_ldbGame.game_mode == LdbGame.GameMode.FRIEND_EVENT)
                {
                    SetGoalEventHistoryToFriendEvent();
                }
                else if (_ldbGame.game_mode == LdbGame.GameMode.FRIENDLY)
                {
                    SetGoalEventHistoryToFriendlyMatch();
                }

                // PENETRATE writes into separate _tour_penetrate fields built from the stored
                // totals plus this match, and leaves the base totals unchanged.
                if (_ldbGame.game_mode == LdbGame.GameMode.WORLD_TOUR && _ldbGame.sub_game_mode == LdbGame.SubGameMode.PENETRATE)
                {
                    _ldbGame.combo_max_tour_penetrate = (_ldbGame.combo_max >= GetComboMax(LANTEBEX.TEAM_SIDE.HOME) ? _ldbGame.combo_max : GetComboMax(LANTEBEX.TEAM_SIDE.HOME));
                    // For example, a stored defence_break_max of 3 plus 2 breaks this match puts 5
                    // in the penetrate field, while defence_break_max stays 3.
                    _ldbGame.defence_break_max_tour_penetrate = _ldbGame.defence_break_max + GetDefenseBreakMax(LANTEBEX.TEAM_SIDE.HOME);
                    _ldbGame.defence_change_value_tour_penetrate = (_ldbGame.defence_change_value >= GetDefenseChangeValueMax(LANTEBEX.TEAM_SIDE.HOME) ? _ldbGame.defence_change_value : GetDefenseChangeValueMax(LANTEBEX.TEAM_SIDE.HOME));
                    _ldbGame.my_score_tour_penetrate = _ldbGame.my_score + _score[0];
                    _ldbGame.op_score_tour_penetrate = _ldbGame.op_score + _score[1];
                }
                else
                {
                    // Other modes update the base totals in place with the same rules as
                    // ChangeSceneTo.
                    _ldbGame.combo_max = (_ldbGame.combo_max >= GetComboMax(LANTEBEX.TEAM_SIDE.HOME) ? _ldbGame.combo_max : GetComboMax(LANTEBEX.TEAM_SIDE.HOME));
                    _ldbGame.defence_break_max += GetDefenseBreakMax(LANTEBEX.TEAM_SIDE.HOME);
                    _ldbGame.defence_change_value = _ldbGame.defence_change_value >= GetDefenseChangeValueMax(LANTEBEX.TEAM_SIDE.HOME) ? _ldbGame.defence_change_value : GetDefenseChangeValueMax(LANTEBEX.TEAM_SIDE.HOME);
                    _ldbGame.my_score += _score[0];
                    _ldbGame.op_score += _score[1];
                }

                _ldbGame.NetworkGameOver();
            }

            StartCoroutine(Finish());
        }
    }

    /// <summary>
    /// Waits for the tutorial ending first when tutorial_stage is 0, then runs the same teardown as
    /// every other path.
    /// </summary>
    IEnumerator Finish()
    {
        if (tutorial_stage == 0)
        {
            yield return StartCoroutine(TutorialFinish());
        }

        LDBManager.Instance.GetTable<LdbTutorial>().FinishGameTutorial(); // チュートリアル終了
        
        // After the match the UI camera clears only depth.
        _ui_camera.clearFlags = CameraClearFlags.Depth;
        Finalize();
    }

    /// <summary>
    /// Forwards the player's retry choice to the UI manager.
    /// </summary>
    void OnRetryPopupFinished(bool isRetry)
    {
        _ui_manager.DecideRetry(isRetry);
    }

    /// <summary>
    /// Teardown order: sound and cameras first, both gauges reset to 0, then SequenceManager is
    /// told the game finished. Frame rate and time scale are restored before the native plugin is
    /// finalized last.
    /// </summary>
    void Finalize()
    {
        MatchSound.Finalize();
        _ui_camera.gameObject.SetActive(false);
        _camera.Finalize();

        _defenseGaugeManager.ResetValue(0, 0f);
        _defenseGaugeManager.ResetValue(1, 0f);

        SequenceManager.Instance.FinishGame();

        Application.targetFrameRate = 60; // FPSは標準
        Time.timeScale = 1.0f;
        NativeMatchPlugin.Plugin_Finalize();
    }

    /// <summary>
    /// Keeps only KICK_OFF events from the plugin's log, in index order, and replaces any stored
    /// friend-event history with a single new entry. In other modes the guard makes this a no-op.
    /// </summary>
    void SetGoalEventHistoryToFriendEvent()
    {
        if (_ldbGame.game_mode == LdbGame.GameMode.FRIEND_EVENT)
        {
            List<LANTEBEX.MatchEvent> events = new List<LANTEBEX.MatchEvent>();
            int num = NativeMatchPlugin.Plugin_GetMatchEventNum();
            for (int i = 0; i < num; i++)
            {
                LANTEBEX.MatchEvent matchEvent = NativeMatchPlugin.Plugin_GetMatchEvent(i);
                if (matchEvent.eventID == LANTEBEX.MATCH_EVENT_ID.KICK_OFF)
                {
                    events.Add(matchEvent);
                }
            }

            LdbFriendEvent event_info = LDBManager.Instance.GetTable<LdbFriendEvent>();
            event_info.match_histories.Clear();
            LdbFriendEvent.MatchHistory history = new LdbFriendEvent.MatchHistory(events);
            event_info.match_histories.Add(history);
        }
    }

    /// <summary>
    /// Same kick-off filtering as the friend-event version, but it replaces the LdbFriend history
    /// instead.
    /// </summary>
    void SetGoalEventHistoryToFriendlyMatch()
    {
        if (_ldbGame.game_mode == LdbGame.GameMode.FRIENDLY)
        {
            List<LANTEBEX.MatchEvent> events = new List<LANTEBEX.MatchEvent>();
            int num = NativeMatchPlugin.Plugin_GetMatchEventNum();
            for (int i = 0; i < num; i++)
            {
                LANTEBEX.MatchEvent matchEvent = NativeMatchPlugin.Plugin_GetMatchEvent(i);
                if (matchEvent.eventID == LANTEBEX.MATCH_EVENT_ID.KICK_OFF)
                {
                    events.Add(matchEvent);
                }
            }

            LdbFriend event_info = LDBManager.Instance.GetTable<LdbFriend>();
            event_info.match_histories.Clear();
            LdbFriend.MatchHistory history = new LdbFriend.MatchHistory(events);
            event_info.match_histories.Add(history);
        }
    }

    /// <summary>
    /// Starts the darkened-stadium effect for a defense break with sound, camera play and stadium
    /// effect on, and flare off; EndBlackout reverses each step.
    /// </summary>
    void StartBlackout()
    {
        MatchSound.StartHikari();
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakDark);
        }

        _camera.SetHikariPlay();

        SetFlare(false);
        gameObject.GetComponent<MatchManagerStadium>().SetEffect(true);
    }

    /// <summary>
    /// Plays the same sound effect as StartBlackout, then turns the stadium effect off, resets the
    /// camera and restores the flare.
    /// </summary>
    void EndBlackout()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakDark);
        }
        gameObject.GetComponent<MatchManagerStadium>().SetEffect(false);
        MatchSound.EndHikari();
        _camera.ResetHikariPlay();
        SetFlare(true);
    }

    /// <summary>
    /// Tells whether the ball is in the half that the given side attacks. Ends swap at half time:
    /// side 0 attacks +z in the first half and -z in the second.
    /// </summary>
    bool isOppositeArea(int side)
    {
        MATCH_PHASE phase = (MATCH_PHASE)NativeMatchPlugin.GetPhase();

        // Phases other than the two halves return false, and so does a ball at exactly z = 0.
        if (phase == MATCH_PHASE.FIRST_HALF)
        {
            if (side == 0)
            {
                Vector3 pos = _ball.GetPosition();
                return pos.z > 0.0f;
            }
            else
            {
                Vector3 pos = _ball.GetPosition();
                return pos.z < 0.0f;
            }
        }
        else if (phase == MATCH_PHASE.SECOND_HALF)
        {
            if (side == 0)
            {
                Vector3 pos = _ball.GetPosition();
                return pos.z < 0.0f;
            }
            else
            {
                Vector3 pos = _ball.GetPosition();
                return pos.z > 0.0f;
            }
        }

        return false;
    }

    /// <summary>
    /// True only when the ball is past 17.5 on the z axis toward the end side 0 attacks in the
    /// current half, and the plugin reports side 0 as the offense; the result comes from phase,
    /// ball z and offense side.
    /// </summary>
    bool isPenaltyArea(int side)
    {
        MATCH_PHASE phase = (MATCH_PHASE)NativeMatchPlugin.GetPhase();

        if (phase == MATCH_PHASE.FIRST_HALF)
        {
            Vector3 pos = _ball.GetPosition();
            if (pos.z > 17.5f)
            {
                return NativeMatchPlugin.Plugin_GetOffenseSide() == 0;
            }
        }
        else if (phase == MATCH_PHASE.SECOND_HALF)
        {
            Vector3 pos = _ball.GetPosition();
            if (pos.z < -17.5f)
            {
                return NativeMatchPlugin.Plugin_GetOffenseSide() == 0;
            }
        }

        return false;
    }

    /// <summary>
    /// Plays the flash sound, counts time down by the MatchSpeedButton frame value once per
    /// rendered frame, then records the side's combo. For example, time 30 with frame 2 ends after
    /// 15 frames.
    /// </summary>
    IEnumerator _effectDefenseBreak(int side, int ridx, int id, float value, float value_act, float value_combo, float time)
    {
        SoundManager.Instance.PlaySE(SoundManager.SeId.FlashPlay);

        while (time > 0.0f)
        {
            int frame = gameObject.GetComponent<MatchSpeedButton>().frame;
            time -= frame;
            yield return 0;
        }

        int combo = NativeMatchPlugin.Plugin_GetComboCount(side);
        _defenseValue.SetComboCount(side, combo);
        // _comboMax keeps each side's highest combo seen.
        if (_comboMax[side] < combo) _comboMax[side] = combo;
    }

    /// <summary>
    /// Waits like _effectDefenseBreak, then scales value into a final hit on the opposite side's
    /// gauge mirror. It reports the breakdown to _defenseValue and updates the per-side peaks.
    /// </summary>
    IEnumerator _changeDefenseValue(int side, int ridx, int id, float value, float value_act, float value_combo, float time, bool isValueCONST = false)
    {
        while (time > 0.0f)
        {
            int frame = gameObject.GetComponent<MatchSpeedButton>().frame;
            time -= frame;
            yield return 0;
        }

        if (SoundManager.Instance != null)
        {
            // Id 19 plays the skill sound; other actions raise pitch by 200 per combo, so combo 3
            // gives 600.
            if (id == 19)
            {
                // スキル
                SoundManager.Instance.PlaySE(SoundManager.SeId.SkillSuccess);
            }
            else
            {
                // 通常アクション
                SoundManager.Instance.PlayManagedSePitch(SoundManager.SeId.ActionName, NativeMatchPlugin.Plugin_GetComboCount(side) * 200);
            }
        }

        // op_side is the side whose gauge mirror takes the hit.
        int op_side = side ^ 1;
        int attr = 0;
        int team_attr = 0;
        // When ridx is negative or LDBManager is missing, value_keyman stays 1 and both attributes
        // stay 0, so the attribute factor below works out to 1.0.
        float value_keyman = 1.0f;
        if (ridx >= 0 && LDBManager.Instance != null)
        {
            // A negative value temporarily flips side so the player comes from the other roster
            // (side 0 with value -5 reads op_players[ridx]); side is flipped back before the skill
            // lookups.
            if (value < 0.0f) side = side ^ 1;
            LdbGame.GamePlayer player = (side == 0 ? my_players[ridx] : op_players[ridx]);
            if (value < 0.0f) side = side ^ 1;
            PlayerMasterAsset playerAsset = PlayerMasterManager.Instance.Get(player.player_id);

            attr = playerAsset.attribute;
            // team_attr is the attribute of the team opposite to side: side 0 reads op_team_info.
            team_attr = (int)(side == 0 ? _ldbGame.op_team_info.attribute : _ldbGame.my_team_info.attribute);

            float now_value = NativeMatchPlugin.Plugin_GetDefenseValue(side);
            float max_value = NativeMatchPlugin.Plugin_GetDefenseValueMax(side);
            // The side's gauge as a rounded percent, e.g. 45 of 150 gives 30, which the keyman
            // gauge conditions test.
            int now_rate = Mathf.RoundToInt((now_value / max_value) * 100.0f);

            float keyman_rate = 1.0f;
            float bench_rate = 1.0f;
            float friend_rate = 1.0f;
            int keyman_skill_id = SkillManager.GetKeymanSkillID(side);
            // For each effect slot whose target includes this player, offense_up[i] multiplies in
            // only when the gauge condition holds. The head coach factor multiplies in whenever
            // that skill is active, whatever the gauge.
            if (keyman_skill_id > 0)
            {
                for (int i = 0,max = SkillManager.GetKeymanSkillEffectNum(keyman_skill_id);i < max;i++)
                {
                    if (SkillManager.IsKeymanSkillTargetPlayer(side, ridx, keyman_skill_id, i, my_players, op_players))
                    {
                        if (SkillManager.IsKeymanSkillDefenseGaugeCondition(now_rate, keyman_skill_id, i))
                        {
                            keyman_rate *= player.offense_up[i];
                        }

                        if (IsActiveHeadCoachSkill(side))
                        {
                            keyman_rate *= player.active_headcoach_skill.offense_up[i];
                        }
                    }
                }
            }
            // Bench and friend keyman skills follow the same slot pattern with their own arrays
            // and head coach factors.
            int bench_skill_id = SkillManager.GetBenchKeymanSkillID(side);
            if (bench_skill_id > 0)
            {
                for (int i = 0, max = SkillManager.GetKeymanSkillEffectNum(bench_skill_id); i < max; i++)
                {
                    if (SkillManager.IsKeymanSkillTargetPlayer(side, ridx, bench_skill_id, i, my_players, op_players))
                    {
                        if (SkillManager.IsKeymanSkillDefenseGaugeCondition(now_rate, bench_skill_id, i))
                        {
                            bench_rate *= player.bench_offense_up[i];
                        }

                        if (IsActiveHeadCoachSkill(side))
                        {
                            bench_rate *= player.active_headcoach_skill_bench.offense_up[i];
                        }
                    }
                }
            }
            int friend_skill_id = SkillManager.GetFriendKeymanSkillID(side);
            if (friend_skill_id > 0)
            {
                for (int i = 0, max = SkillManager.GetKeymanSkillEffectNum(friend_skill_id); i < max; i++)
                {
                    if (SkillManager.IsKeymanSkillTargetPlayer(side, ridx, friend_skill_id, i, my_players, op_players))
                    {
                        if (SkillManager.IsKeymanSkillDefenseGaugeCondition(now_rate, friend_skill_id, i))
                        {
                            friend_rate *= player.friend_offense_up[i];
                        }

                        if (IsActiveHeadCoachSkill(side))
                        {
                            friend_rate *= player.active_headcoach_skill_friend.offense_up[i];
                        }
                    }
                }
            }

            // Bench adds only its excess over 1, while friend scales the whole: keyman 1.2, bench
            // 1.1 and friend 1.5 give (1.2 + 0.1) * 1.5 = 1.95.
            value_keyman = (keyman_rate + (bench_rate - 1.0f)) * friend_rate; // スキル

            // For a positive value the head coach check is made for the other side, and side is
            // restored right after.
            if (value > 0.0f) side = side ^ 1;
            
            float disrate;
            if (IsActiveHeadCoachSkill(side))
            {
                disrate = (player.offense_down * player.active_headcoach_skill.offense_down
                           + (player.bench_offense_down * player.active_headcoach_skill_bench.offense_down - 1.0f))
                           * (player.friend_offense_down * player.active_headcoach_skill_friend.offense_down);
            }
            else
            {
                // Same shape as the offense factors: offense_down 0.8, bench 0.9 and friend 1.0
                // give (0.8 - 0.1) * 1.0 = 0.7.
                disrate = (player.offense_down + (player.bench_offense_down - 1.0f)) * player.friend_offense_down;
            }
            if (value > 0.0f) side = side ^ 1;
            // The floor of 0.01 keeps the disruption factor from zeroing the hit or flipping its
            // sign.
            disrate = Mathf.Max(disrate, 0.01f);
            value_keyman *= disrate; // 妨害スキル

            value_keyman *= player.headcoach_offense_up; // ヘッドコーチスキル
        }

        // 属性効果補正値
        float value_team = 1.0f;

        // Takes (team_attr - attr) mod 3 and shifts it by one. Attr 1 against team 0 gives 2, then
        // 0, so 0.5; attr 0 against team 1 gives 1, then 2, so 2.0; equal attributes give 1.0.
        int attr_dir = team_attr - attr;
        if (attr_dir < 0) attr_dir += 3;
        attr_dir = (attr_dir + 1) % 3;

        // A difference below -3 stays negative after the shift and matches no case, leaving
        // value_team at 1.0.
        switch (attr_dir)
        {
        case 0:
            value_team = 0.5f;
            break; // 無利
        case 1:
            value_team = 1.0f;
            break; // 等倍
        case 2:
            value_team = 2.0f;
            break; // 有利
        }

        float final_value = 0;

        // With isValueCONST the raw value is used and every multiplier is skipped.
        if (!isValueCONST)
        {
            // 最終計算
            final_value = value * value_act * value_combo * value_keyman * value_team;
        }
        else
        {
            final_value = value;
        }

        // Nonzero results are pushed to a magnitude of at least 1 (-0.3 becomes -1, 0.4 becomes
        // 1); exactly 0 stays 0.
        if (final_value < 0.0f)
        {
            final_value = Mathf.Min(final_value, -1.0f);
        }
        if (final_value > 0.0f)
        {
            final_value = Mathf.Max(final_value, 1.0f);
        }

        bool isGutsState_Opposite = NativePluginMatchTeam.PluginTeam_GetIsGutsState((TEAM_SIDE)op_side);
        
        bool isBreak = false;
        // A mirror at 0 takes no hit. A hit at least the remainder breaks and zeroes it, unless
        // guts holds it at 1: remainder 30 with hit 35 breaks, hit 20 leaves 10, and a negative
        // hit raises it.
        if (_defenseValueFinal[op_side] > 0.0f)
        {
            if (final_value >= _defenseValueFinal[op_side])
            {
                if (!isGutsState_Opposite)
                {
                    isBreak = true;
                    _defenseValueFinal[op_side] = 0;
                }
                else
                {
                    //ガッツによる処理
                    isBreak = false;
                    _defenseValueFinal[op_side] = 1.0f;
                }
            }
            else
            {
                _defenseValueFinal[op_side] -= final_value;
            }
        }

        // A break pauses defense handling, sets _isHikari and starts the blackout.
        if (isBreak)
        {
            _pauseDefense = true;
            _isHikari = true;
            StartBlackout();
        }

        int combo = NativeMatchPlugin.Plugin_GetComboCount(side);
        _defenseValue.SetDefenseValue(side, ridx, value, value_act, value_combo, value_keyman, value_team, id, combo, attr, isBreak, isValueCONST, isGutsState_Opposite);
        
        // These keep per-side peaks: the largest final_value, the highest combo and the number of
        // breaks.
        if (_defenseChangeValueMax[side] < final_value) _defenseChangeValueMax[side] = final_value;
        if (_comboMax[side] < combo) _comboMax[side] = combo;
        if (isBreak) _defenseBreakMax[side]++;

        // Only non-break hits wait 0.1 seconds and then count toward num_defense_dec.
        if (!isBreak)
        {
            yield return new WaitForSeconds(0.1f);
            num_defense_dec++;
        }
    }

    /// <summary>
    /// Adds recover_rate of the maximum, capped at the maximum: max 200 with rate 0.25 adds 50, so
    /// 180 becomes 200.
    /// </summary>
    void RecoverDefenseGauge(int side, float recover_rate)
    {
        float now_value = NativeMatchPlugin.Plugin_GetDefenseValue(side);
        float max_value = NativeMatchPlugin.Plugin_GetDefenseValueMax(side);
        float convert = max_value * recover_rate;
        now_value += convert;
        now_value = Mathf.Min(now_value, max_value);

        NativeMatchPlugin.Plugin_SetDefenseValue(side, now_value);

        ChangeDefenseGauge(side);

        // Guts display is cleared once the gauge is above 1.
        if (now_value > 1f)
        {
            _defenseGaugeManager.ClearGuts(side);
        }
    }

    // ディフェンスゲージ表示変更
    public void ChangeDefenseGauge(int side)
    {
        // Copies the plugin's max and value into the gauge UI and into the _defenseValueFinal
        // mirror that _changeDefenseValue charges against.
        float defense_max = NativeMatchPlugin.Plugin_GetDefenseValueMax(side);
        float defense_value = NativeMatchPlugin.Plugin_GetDefenseValue(side);

        _defenseGaugeManager.SetMax(side, defense_max);
        _defenseGaugeManager.SetValue(side, defense_value);

        _defenseValueFinal[side] = defense_value;

        // Below 1 counts as broken, so a value of 0.5 sets the break flag and the plugin special
        // state.
        if (defense_value >= 1.0f)
        {
            _isDefenseBreak[side] = false;
            NativePluginMatchPlayer.PluginPlayer_ClearSpecialStateDefenseBreak((TEAM_SIDE)side);
        }
        else
        {
            _isDefenseBreak[side] = true;
            NativePluginMatchPlayer.PluginPlayer_SetSpecialStateDefenseBreak((TEAM_SIDE)side);
        }
    }

	/// <summary>
	/// The break sequence runs only on a fresh change from intact to broken. It waits 0.25 seconds
	/// and then for the HCO animation before the blackout and panel start.
	/// </summary>
	public IEnumerator ChangeDefenseGaugeWithDefenseBreak(int side)
	{
		bool alreadyDefenseBreak = _isDefenseBreak[side];
		ChangeDefenseGauge(side);
		if (!alreadyDefenseBreak && _isDefenseBreak[side])
		{
			yield return new WaitForSeconds(0.25f);
			while(!_hcoBtnController.HasHCOAnimDone)
			{
				yield return null;
			}
			_pauseDefense = true;
			StartBlackout();
			StartCoroutine(_startDefenseBreakPanel(side));
		}
	}

    // ディフェンスゲージ表示追加
    // アタック・ディフェンス用メソッド
    public void AddDefenseGauge(int side, float value, bool isBreak, bool isGutsState)
    {
        // The UI gauge gets the raw value first, and prev_defense_value is read before any plugin
        // write below.
        _defenseGaugeManager.AddValue(side, value);

        float prev_defense_value = NativeMatchPlugin.Plugin_GetDefenseValue(side);
        float defense_max = NativeMatchPlugin.Plugin_GetDefenseValueMax(side);
        // A break forces the mirror, the plugin value and the UI to 0, then starts the break
        // panel.
        if (isBreak)
        {
            _defenseValueFinal[side] = 0.0f;

            NativeMatchPlugin.Plugin_SetDefenseValue(side, 0.0f);
            _defenseGaugeManager.SetValue(side, 0.0f);

            _isDefenseBreak[side] = true;
            StartCoroutine(_startDefenseBreakPanel(side));
        }
        else
        {
            float nowValue = NativeMatchPlugin.Plugin_GetDefenseValue(side);
            float newValue = nowValue + value;
            // Results clamp to 0, and anything between 0 and 1 becomes 1: 5 plus -4.5 gives 0.5,
            // stored as 1.
            if (newValue < 0.0f) newValue = 0.0f;
            if (0.0f < newValue && newValue <= 1.0f) newValue = 1.0f;
            // With guts, a drop from 1 or more straight to 0 is held at 1 and the guts display is
            // set.
            if (nowValue >= 1.0f && newValue == 0.0f)
            {
                if (isGutsState == true)
                {
                    newValue = 1.0f;
                    _defenseGaugeManager.SetValue(side, 1.0f);
                    _defenseGaugeManager.SetGuts(side);
                }
            }
            // Rising from 1 or less to above 1 clears the guts display.
            if (nowValue <= 1.0f && newValue > 1.0f)
            {
                _defenseGaugeManager.ClearGuts(side);
            }

            // The plugin is written only on a real change, and the break state is cleared only by
            // positive additions.
            if (nowValue != newValue)
            {
                NativeMatchPlugin.Plugin_SetDefenseValue(side, newValue);
                if (value > 0.0f)
                {
                    _isDefenseBreak[side] = false;
                    NativePluginMatchPlayer.PluginPlayer_ClearSpecialStateDefenseBreak((TEAM_SIDE)side);
                }
            }
        }

        // Both rates use the raw value, not the clamped newValue: prev 60 with value -20 and max
        // 100 gives 60 and 40.
        int prev_rate = Mathf.RoundToInt((prev_defense_value / defense_max) * 100.0f);
        int now_rate = Mathf.RoundToInt(((prev_defense_value + value) / defense_max) * 100.0f);

		int o_keyman_skill_id = SkillManager.GetKeymanSkillID(side);
        if (o_keyman_skill_id > 0)
        {
            for (int i = 0, max = SkillManager.GetKeymanSkillEffectNum(o_keyman_skill_id); i < max; i++)
            {
                // Each effect slot is checked against the change from prev_rate to now_rate.
                if (SkillManager.IsKeymanSkillDefenseGaugeConditionCL(prev_rate, now_rate, o_keyman_skill_id, i))
                {
                    KeymanSkillData data = SkillManager.GetKeymanSkillData(o_keyman_skill_id, i);

                    List<long> target_ids = SkillManager.GetKeymanSkillTargetPlayers(side, i, my_players, op_players);
                    for (int k = 0; k < target_ids.Count; k++)
                    {
                        // CUT_HP is the only effect handled; other effects do nothing here.
                        switch (data.effect)
                        {
                        case KEYMAN_SKILL_EFFECT.CUT_HP:
                            // The value stored in target_ids is passed as the player index.
                            // effect_value is a percent, so 20 adds a rate of 0.2.
                            NativePluginMatchPlayer.PluginPlayer_AddHpRate((TEAM_SIDE)side, (int)target_ids[k], data.effect_value * 0.01f);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Break sequence over 1.5 seconds: after 0.5 the chance panel and effect appear, after 0.2
    /// more the sound plays and the special state is set, and after 0.8 more the blackout ends and
    /// defense resumes.
    /// </summary>
    IEnumerator _startDefenseBreakPanel(int side)
    {
        yield return new WaitForSeconds(0.5f);
        _ui_panel.StartChance(side);
        _ui_manager.SetDefenseBreakEffect(true);

        yield return new WaitForSeconds(0.2f);

        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.DefenseHokai);
        }
        NativePluginMatchPlayer.PluginPlayer_SetSpecialStateDefenseBreak((TEAM_SIDE)side);

        yield return new WaitForSeconds(0.8f);

        EndBlackout();
        _pauseDefense = false;

		// Each tutorial flag is set only on that side's first break.
		if (tutorial_defense_break_home == 0 && side == 0) tutorial_defense_break_home = 1;
		if (tutorial_defense_break_away == 0 && side == 1) tutorial_defense_break_away = 1;
    }

    /// <summary>
    /// Marks the tutorial click, plays the button sound and lights only the shoot sprite. The
    /// TutorialManager is notified only when tutorial_stage is nonzero.
    /// </summary>
    void OnPressShootButton(GameObject go)
    {
		tutorialShootButtonClicked = true;
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonShoot);
        }
        _shootSprite.On();
        _pressSprite.Off();
		if(tutorial_stage != 0)
		{
			Singleton<TutorialManager>.Instance.SendMessage("OnClick");
		}
    }

    /// <summary>
    /// Mirror of the shoot button: it lights only the press sprite and sets its own tutorial flag.
    /// </summary>
    void OnPressPressButton(GameObject go)
    {
		tutorialPressButtonClicked = true;
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonShoot);
        }
        _pressSprite.On();
        _shootSprite.Off();
		if(tutorial_stage != 0)
		{
			Singleton<TutorialManager>.Instance.SendMessage("OnClick");
		}
    }

	void OnPressHCOSkillButton()
	{
		// All three checks must pass, or the press is ignored.
		if(IsAbleToPressHCO()
			&& IsHCOButtonReady()
			&& !IsPause())
		{
			StartHCOButtonUI();
			int gameFlow, gameToMatchRuleClock;
			GetMatchClock(out gameFlow, out gameToMatchRuleClock);
			// The second half adds 45 to the clock value, so 10 in the second half becomes 55.
			MATCH_PHASE gameFlow2 = (MATCH_PHASE)NativeMatchPlugin.GetPhase();
			HeadCoachSkillData.Effect hcoEffect = HeadCoachSkillData.Effect.NONE;
			const int player_select = 0; //プレイヤーは変更しない
			// The keyman skill is activated before the head coach skill itself.
			ActiveKeymanSkillWithHeadCoachSkill(player_select);
			hcoEffect = _headCoach.ActivateSkill(gameFlow2 == MATCH_PHASE.SECOND_HALF ? gameFlow + 45
				: gameFlow, gameToMatchRuleClock, my_players, op_players, player_select);
			HCOSkillEffectSet(hcoEffect,player_select);
		}
	}

	/// <summary>
	/// Routes an activated head coach effect to gauge refreshes or weather callbacks; fear and
	/// offense effects need nothing here.
	/// </summary>
	void HCOSkillEffectSet(HeadCoachSkillData.Effect hcoEffect, int team)
	{
        LdbWeather.WeatherInfo weather_info = this._ldbGame.WeatherInfomation;
        int weatherId = weather_info.production_id;

		Action callbackHCOSkillEffectEnd = () =>
		{
			EndHCOEffect();
		};

		Action callbackHCOSkillInVerticalEffectEnd = () =>
		{
			EndHCOEffectInVertical();
		};

		switch (hcoEffect)
		{
			case HeadCoachSkillData.Effect.STATE_FEAR:
			case HeadCoachSkillData.Effect.STATE_FEAR_INVALIDATION:
			case HeadCoachSkillData.Effect.STATE_FEAR_RESET:
				break;
			case HeadCoachSkillData.Effect.PARAM_OFFENSE:
				break;
			case HeadCoachSkillData.Effect.PARAM_DEFENCE:
				// A negative target team skips the effect. Otherwise the gauge is refreshed now,
				// and a callback refreshes it again when the head coach runs it.
				int side = _headCoach.GetSkillTargetTeam(team);
			    if (side >= 0)
			    {
			        _headCoach.SetCallback(() =>
			        {
			            ChangeDefenseGauge(side);
			        }, team);
			        ChangeDefenseGauge(side);
			    }
			    break;
			case HeadCoachSkillData.Effect.DF_DAMAGE:
				int side2 = _headCoach.GetSkillTargetTeam(team);
				if(side2 >= 0)
				{
					// Damage can turn a gauge from intact to broken, so this goes through the
					// coroutine that plays the break sequence.
					StartCoroutine(ChangeDefenseGaugeWithDefenseBreak(side2));
				}
				break;
			case HeadCoachSkillData.Effect.DF_RECOVER:
				int side3 = _headCoach.GetSkillTargetTeam(team);
				if(side3 >= 0)
				{
					ChangeDefenseGauge(side3);
				}
				break;
			case HeadCoachSkillData.Effect.WEATHER_INVALIDATION:
			    // The end-effect callback is registered with the head coach, and the vertical end
			    // runs right away.
			    _headCoach.SetCallback(callbackHCOSkillEffectEnd, team);
				callbackHCOSkillInVerticalEffectEnd();
				break;
			case HeadCoachSkillData.Effect.RAIN_INVALIDATION:
			    // Grouped variants accept either of two production ids, while the WEAK and HARD
			    // variants below accept one; any other weather leaves the effect without
			    // callbacks.
			    if (weatherId == 2 || weatherId == 3)
			    {
			        _headCoach.SetCallback(callbackHCOSkillEffectEnd, team);
					callbackHCOSkillInVerticalEffectEnd();
			    }
				break;
			case HeadCoachSkillData.Effect.SNOW_INVALIDATION:
			    if (weatherId == 4 || weatherId == 5)
			    {
			        _headCoach.SetCallback(callbackHCOSkillEffectEnd, team);
					callbackHCOSkillInVerticalEffectEnd();
			    }
				break;
			case HeadCoachSkillData.Effect.NATU_INVALIDATION:
			    if (weatherId == 6 || weatherId == 7)
			    {
			        _headCoach.SetCallback(callbackHCOSkillEffectEnd, team);
					callbackHCOSkillInVerticalEffectEnd();
			    }
				break;
			case HeadCoachSkillData.Effect.RAIN_WEAK_INVALIDATION:
			    if (weatherId == 2)
			    {
			        _headCoach.SetCallback(callbackHCOSkillEffectEnd, team);
					callbackHCOSkillInVerticalEffectEnd();
			    }
				break;
			case HeadCoachSkillData.Effect.RAIN_HARD_INVALIDATION:
			    if (weatherId == 3)
			    {
			        _headCoach.SetCallback(callbackHCOSkillEffectEnd, team);
					callbackHCOSkillInVerticalEffectEnd();
			    }
				break;

			case HeadCoachSkillData.Effect.SNOW_WEAK_INVALIDATION:
			    if (weatherId == 4)
			    {
			        _headCoach.SetCallback(callbackHCOSkillEffectEnd, team);
					callbackHCOSkillInVerticalEffectEnd();
			    }
				break;
			case HeadCoachSkillData.Effect.SNOW_HARD_INVALIDATION:
			    if (weatherId == 5)
			    {
			        _headCoach.SetCallback(callbackHCOSkillEffectEnd, team);
					callbackHCOSkillInVerticalEffectEnd();
			    }
				break;
			case HeadCoachSkillData.Effect.NATU_WEAK_INVALIDATION:
			    if (weatherId == 6)
			    {
			        _headCoach.SetCallback(callbackHCOSkillEffectEnd, team);
					callbackHCOSkillInVerticalEffectEnd();
			    }
				break;
			case HeadCoachSkillData.Effect.NATU_HARD_INVALIDATION:
			    if (weatherId == 7)
			    {
			        _headCoach.SetCallback(callbackHCOSkillEffectEnd, team);
					callbackHCOSkillInVerticalEffectEnd();
			    }
				break;
		}
	}
}
