/*
 * Runs the head-coach skill (HCO) gauges for the user and the enemy side, works out team points at
 * match end, and provides the restart coroutines. Each gauge is timed in whole seconds of the
 * total match clock. A cool-time value below zero marks a gauge as resting and ready. A charge
 * phase fills from 0 up past 1 over the charge time. Starting the skill sets the sustain time, and
 * the gauge then drains from 1 down below 0. After that a recharge begins unless the controller
 * reports it has finished. The enemy side fires its skill from scripted commands checked against
 * the match clock, while the user side starts through StartHCOButtonUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using System.Runtime.InteropServices;   // DllImport
using LANTEBEX;

public partial class MatchManager : MonoBehaviour {

    //defineのように使う場合
    private static int FRAME_MIN = 1;
    private static int FRAME_MAX = 50;

    #region フィールド

    /// <summary>
    /// Holds a skill's id, side and ridx, plus the type, side and ridx of an older ball touch.
    /// Reset sets every field to -1, cast to the enum type for the enum fields, as an empty marker.
    /// Each setter fills only its own half.
    /// </summary>
    struct goalSkill {
        public int skill_id;
        public LANTEBEX.TEAM_SIDE skill_side;
        public int skill_ridx;
        public LANTEBEX.SCENE_EVENT_TYPE old_ballTouch_type;
        public LANTEBEX.TEAM_SIDE old_ballTouch_side;
        public int old_ballTouch_ridx;

        public void Reset() {
            skill_id = -1;
            skill_side = (LANTEBEX.TEAM_SIDE)(-1);
            skill_ridx = -1;
            old_ballTouch_type = (LANTEBEX.SCENE_EVENT_TYPE)(-1);
            old_ballTouch_side = (LANTEBEX.TEAM_SIDE)(-1);
            old_ballTouch_ridx = -1;
        }
        public void SetSkill(int _skill_id, LANTEBEX.TEAM_SIDE _skill_side, int _skill_ridx) {
            skill_id = _skill_id;
            skill_side = _skill_side;
            skill_ridx = _skill_ridx;
        }
        public void SetBallTouch(LANTEBEX.SCENE_EVENT_TYPE _ballTouch_type, LANTEBEX.TEAM_SIDE _ballTouch_side, int _ballTouch_ridx) {
            old_ballTouch_type = _ballTouch_type;
            old_ballTouch_side = _ballTouch_side;
            old_ballTouch_ridx = _ballTouch_ridx;
        }
    };

    /// <summary>
    /// Pairs a float param with an int condition; the constructor just stores both.
    /// </summary>
    struct WeatherResistance {
        public float param;
        public int condition;

        public WeatherResistance(float param, int condition) {
            this.param = param;
            this.condition = condition;
        }
    };
    #endregion

    /// <summary>
    /// Arms the user gauge for its first charge. hasHCOButtonCharged = true selects the rising
    /// formula in UpdateHCOButtonTime. startTime and timeBef at 0 mean the first charge is measured
    /// from clock 0:00. For example, a first charge time of 30 fills at 0:31, because the fill has
    /// to pass 1.
    /// </summary>
    private void HCOButtonTimeInit()            //初期化
    {
        coolTimeMax = _hcoBtnController.SetFirstChargeTime();
        timeBef = 0;
        startTime = 0;
        hasHCOButtonCharged = true;
    }

    /// <summary>
    /// coolTimeMax falls below zero in two cases: when a charge completes, and when a sustain ends.
    /// It stays there until StartHCOButtonUI or a recharge sets a new time.
    /// </summary>
    private bool IsHCOButtonReady() {

        if (coolTimeMax < 0) {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Returns silently when IsAbleToPressHCO refuses. Otherwise it switches the gauge into its
    /// sustain phase. hasHCOButtonCharged was left false by the completed charge, so the next
    /// updates drain the fill from 1.
    /// </summary>
    private void StartHCOButtonUI()                 //HCO本体のスキル発動
    {
        if (!IsAbleToPressHCO()) {
            return;
        }

        if (SoundManager.Instance) {            //サウンドの再生部分
            SoundManager.Instance.PlaySE(SoundManager.SeId.SkillOffense_5);
        }

        // The sustain time becomes the new gauge length. With startTime set just below, the drain
        // is measured from this press.
        coolTimeMax = _hcoBtnController.SetSustainTime();                //スキル発動時間

        int timeReceive1; int timeReceive2;
        GetTotalClock(out timeReceive1, out timeReceive2);                  //時間の計算
        _hcoEnemyController.StopAnimation();                //相手のアニメーションをとめる
        // Converts the clock to total seconds, so 12:05 gives 725, the same unit
        // UpdateHCOButtonTime uses.
        startTime = timeReceive1 * 60 + timeReceive2;
        StartCoroutine(StartHCOAnim());                                   //演出のコルーチン起動

    }


    /// <summary>
    /// Sets _pauseHCOAnim for the whole animation. This makes IsAbleToPressHCO refuse, so the user
    /// gauge is neither pressed nor updated until the animation is done. The stadium effect and the
    /// camera's Hikari play are switched on here and undone in the same order after the animation.
    /// </summary>
    private IEnumerator StartHCOAnim() {                //演出のシーン
        _pauseHCOAnim = true;
        _camera.SetHikariPlay();
        this.gameObject.GetComponent<MatchManagerStadium>().SetEffect(true);
        string skillName = _hcoBtnController.SetHeadCoachSkillName();               //スキルネームの取得
        string skillInfo = _hcoBtnController.SetHeadCoachSkillDescription();        //スキルデスクリプション
        _hcoBtnController.StartHCOSkillAnimationLong(skillName, skillInfo);
        // Polls once per frame until the controller reports that the animation has finished.
        while (!_hcoBtnController.HasHCOAnimDone) {
            yield return null;
        }
        if (_hcoBtnController.HasHCOAnimDone) {
            this.gameObject.GetComponent<MatchManagerStadium>().SetEffect(false);     //ヒカリ効果終わり   
            MatchSound.EndHikari();
            _camera.ResetHikariPlay();
            _pauseHCOAnim = false;                      //演出おしまい！

            // The skill effect and sustain display are started only when the sustain time is
            // positive. A zero sustain time goes straight to the -0.01 fill on the next update.
            if (_hcoBtnController.SetSustainTime() > 0) {

                _ui_manager.SetHeadCoachSkillEffect(true);          //自分のチームにスキルエフェクト
                _hcoBtnController.HCOButtonSustain();               //スキル発動中に
            }

        }
    }



    /// <summary>
    /// Refuses when the controller has finished, when no skill is held (id 0 or less), during a
    /// skill pause, during the HCO animation, or while the game is paused. UpdateHCOButtonTime uses
    /// this same gate.
    /// </summary>
    bool IsAbleToPressHCO() {       //ホールド押していいかどうか
        bool isAble = false;
        if (_hcoBtnController.HasFinished
            || _hcoBtnController.GetHeadCoachSkillId() <= 0  //スキル保持してない
            || Update_PauseSkill() 
            || _pauseHCOAnim
            || IsPause()) {
            isAble = false;
        }
        else {
            isAble = true;
        }
        return isAble;
    }
    /// <summary>
    /// Called repeatedly. It advances whichever phase is running by comparing the elapsed seconds
    /// since startTime with coolTimeMax. It does nothing while coolTimeMax is negative.
    /// </summary>
    private void UpdateHCOButtonTime()          //ゲーム内の時間
    {
        if (!IsAbleToPressHCO()) {
            return;
        }
        float fill = 0f;
        if (coolTimeMax >= 0)
        {
            int timeMin, timeSec;
            GetTotalClock(out timeMin, out timeSec);
            int timeBefTemp = timeMin * 60 + timeSec;

            // Keeps the largest time seen so far. If the clock reads lower, as with a replay, the
            // earlier reading is reused, so the gauge never moves backwards.
            if (timeBef > timeBefTemp)      //リプレイするもののため
            {
                timeBefTemp = timeBef;
            }
            timeBef = timeBefTemp;
            int timePassed = timeBefTemp - startTime;           //経過時間の計算

            // A zero length would divide by zero. Instead, 1.01 or -0.01 is chosen so the matching
            // threshold below is crossed at once.
            if (coolTimeMax == 0) {
                fill = hasHCOButtonCharged ? 1.01f : -0.01f;
            }
            else {
                // While charging, the fill rises as elapsed/length; while sustaining, it falls as
                // 1 - elapsed/length. With a length of 20 and 5 seconds passed, charging gives
                // 0.25 and sustaining gives 0.75.
                fill = hasHCOButtonCharged ? (float)(timePassed) / (float)coolTimeMax :
                    1f - (((float)(timePassed)) / (float)coolTimeMax);
            }

            // The raw value is sent before the threshold checks, so the controller can briefly
            // receive values such as 1.01 or -0.01.
            _hcoBtnController.SetFillAmount(fill);

            // The checks use strict comparisons, so exactly 1 or 0 does not end a phase. A length
            // of 30 completes only once 31 seconds have passed.
            if (fill > 1f)                              //ゲージが満タンの場合
            {
                coolTimeMax = -1;                       //再度演出を行わないため
                startTime = 0;                          //再度演出を行わないため
                timeBef = 0;
                hasHCOButtonCharged = false;
                _hcoBtnController.HCOButtonChargeDone();
            }
            else if (fill < 0f)                         //ゲージがゼロの場合
            {
                // The sustain phase is over. The effect is switched off and the gauge is reset to
                // resting. hasHCOButtonCharged goes back to true, so a following recharge rises
                // again.
                _hcoBtnController.HCOButtonSustainDone();       //期間終了
                hasHCOButtonCharged = true;
                _ui_manager.SetHeadCoachSkillEffect(false);
                coolTimeMax = -1;
                timeBef = 0;
                // Once the controller has finished, the button is shown with (true, false) and no
                // recharge is scheduled. coolTimeMax stays at -1.
                if (_hcoBtnController.HasFinished) {
                    _ui_manager.ShowHeadCoachButton(true, false);
                    return;
                }
                // The recharge is timed from the current clock reading, not from timeBef.
                coolTimeMax = _hcoBtnController.SetReChargeTime();      //再充電のための時間をセット
                startTime = timeMin * 60 + timeSec;     //開始時間
                _hcoBtnController.HCOButtonCharge();
            }
        }
    }



    #region 敵HCO
    /// <summary>
    /// Fetches the LdbGame table on each call. It refuses when no enemy skill is held, when the
    /// controller has finished, in REPRESENT game mode, during a skill pause, or while paused.
    /// Unlike the user gate, it does not check _pauseHCOAnim.
    /// </summary>
    private bool IsAbleHCOSEnemy() {
        bool isAble = false;
        LdbGame match = LDBManager.Instance.GetTable<LdbGame>();

        if (!hasHCOSEnemy) {     //HCO持ってない
            return false;
        }
        if (_hcoEnemyController.HasFinished
            || match.game_mode == LdbGame.GameMode.REPRESENT
            || Update_PauseSkill()
            || IsPause()) {
            isAble = false;
        }
        else {
            isAble = true;
        }
        return isAble;
    }

    /// <summary>
    /// Ready means the enemy cool time is negative, the resting state after a charge or a sustain.
    /// </summary>
    private bool IsHCOEnemyReady() {               //HCO敵準備完了
        if (coolTimeMaxEnemyHCOS < 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The enemy start time and previous time begin at -1, so at clock 0:00 the elapsed time
    /// already reads 1 second. A skill id of -1 marks the enemy as holding no skill.
    /// </summary>
    private void HCOEnemyTimeInit() {             //初期化
        coolTimeMaxEnemyHCOS = _hcoEnemyController.SetFirstChargeTime();
        startTimeEnemyHCOS = -1;
        timeBefEnemy = -1;

        hasHCOSEnemy = _hcoEnemyController.GetHeadCoachSkillId() == -1 ? false : true;      //HCO持っているのか否か
        hasHCOEnemyCharge = true;
    }


    /// <summary>
    /// Puts the enemy gauge into its sustain phase and records the start second. It also stops the
    /// user button's animation while the enemy animation plays. Unlike StartHCOButtonUI, it has no
    /// gate check of its own.
    /// </summary>
    private void StartHCOEnymUI()           //相手が発動するスキルの部分
    {
        if (SoundManager.Instance) {            //サウンドの設定
            SoundManager.Instance.PlaySE(SoundManager.SeId.SkillOffense_5);
        }


        coolTimeMaxEnemyHCOS = _hcoEnemyController.SetSustainTime();        //発動時間
        int timeReceive1; int timeReceive2;
        GetTotalClock(out timeReceive1, out timeReceive2);                  //時計
        _hcoBtnController.StopAnimation();                //HCO（こちら）アニメーションを止める処理
        startTimeEnemyHCOS = timeReceive1 * 60 + timeReceive2;
        StartCoroutine(StartHCOEnemyAnim());                                   //演出してくれるコルーチン

    }
    /// <summary>
    /// Mirrors StartHCOAnim for the enemy controller. It also sets _pauseHCOAnim, which blocks the
    /// user gauge during the enemy animation. Only the enemy skill effect is switched on
    /// afterwards.
    /// </summary>
    private IEnumerator StartHCOEnemyAnim() {

        _pauseHCOAnim = true;
        _camera.SetHikariPlay();
        this.gameObject.GetComponent<MatchManagerStadium>().SetEffect(true);
        string skillName = _hcoEnemyController.SetHeadCoachSkillName();         //スキルの名前
        string skillInfo = _hcoEnemyController.SetHeadCoachSkillDescription();      //スキルの説明
        _hcoEnemyController.StartHCOSkillAnimationLong(skillName, skillInfo);       //敵のスキル名、内容説明をだす
        while (!_hcoEnemyController.HasHCOAnimDone) {
            yield return null;
        }
        if (_hcoEnemyController.HasHCOAnimDone) {
            this.gameObject.GetComponent<MatchManagerStadium>().SetEffect(false);     //ヒカリ効果終わり   
            MatchSound.EndHikari();
            _camera.ResetHikariPlay();
            _pauseHCOAnim = false;                                                      //完了したとき

            if (_hcoEnemyController.SetSustainTime() > 0) {

                _ui_manager.SetHeadCoachSkillEffectEnemy(true);           //敵チームにスキルのエフェクトを。
            }
        }
    }

    /// <summary>
    /// When the enemy gauge is resting and side 1 has no active skill, the method scans the enemy's
    /// scripted commands. It fires the first command that is due and passes CheckEnemySkill. The
    /// timer update then runs on every allowed call.
    /// </summary>
    private void UpdateHCOEmemy()               //敵チームのHCOの時間を更新
    {
        if (!hasHCOSEnemy) {     //HCOもってない
            return;
        }
        if (!IsAbleHCOSEnemy()) {
            return;
        }


        if (IsHCOEnemyReady()) {
            // Returning here skips UpdateHCOSEnemyTime. That is harmless, because a ready gauge
            // has a negative cool time and the timer would do nothing anyway.
            if (_headCoach.IsSkillActive(1))                                //引数：SIDE
            {
                return;
            }
            LdbGame.TeamInfo enemyTeam = _ldbGame.op_team_info;
            HeadCoachSkillData.Effect skillEffect = HeadCoachSkillData.Effect.NONE;
            LANTEBEX.MATCH_PHASE phase = (LANTEBEX.MATCH_PHASE)NativeMatchPlugin.GetPhase();      //前半後半のフェーズ
            int timeMin, timeSec;
            GetMatchClock(out timeMin, out timeSec);


            // Commands are tried in array order, and a negative repeat removes a command from
            // consideration.
            for (int i = 0; i < enemyTeam.head_coach_cmd.Length; i++) {
                if (enemyTeam.head_coach_cmd[i].repeat < 0) {
                    continue;
                }

                // Builds one timeline across both halves. A second-phase reading of 3:20 becomes
                // (3+45)*60+20 = 2900 seconds, which is then compared with the command's time in
                // seconds.
                int frame = (phase == LANTEBEX.MATCH_PHASE.SECOND) ? (timeMin + 45) * 60 + timeSec : timeMin * 60 + timeSec;
                if (frame < enemyTeam.head_coach_cmd[i].time.TotalSeconds)
                    continue;

                // The keyman effects tied to the head-coach skill are applied first. The skill is
                // then activated with the same +45 minute offset. The UI and gauge start only when
                // the effect is not NONE.
                if (_headCoach.CheckEnemySkill(enemyTeam.head_coach_cmd[i], i, my_players, op_players)) {

                    ActiveKeymanSkillWithHeadCoachSkill(1);  //引数：SIDE
                    skillEffect = _headCoach.ActivateSkill((phase == LANTEBEX.MATCH_PHASE.SECOND) ? timeMin + 45 : timeMin,
                        timeSec, my_players, op_players, 1);
                    if (skillEffect != HeadCoachSkillData.Effect.NONE) {
                        HCOSkillEffectSet(skillEffect, 1);
                        StartHCOEnymUI();
                    }

                    // Only one command is acted on per call, even if ActivateSkill returned NONE.
                    break;
                }
            }
        }

        // Runs the enemy gauge whether or not a command fired, so a skill that just started begins
        // draining from the next call.
        UpdateHCOSEnemyTime();
    }
    /// <summary>
    /// Uses the same phase arithmetic as UpdateHCOButtonTime, including the guard against the clock
    /// moving backwards and the zero-length case. Unlike the user side, no fill is sent to the
    /// controller and no charge call is made on recharge. The fill only drives the phase changes.
    /// </summary>
    private void UpdateHCOSEnemyTime()                          //発動後の時間更新
    {

        float fill = 0f;
        if (coolTimeMaxEnemyHCOS >= 0)
        {
            int timeMin, timeSec;
            GetTotalClock(out timeMin, out timeSec);
            int timeBefTemp = timeMin * 60 + timeSec;

            if (timeBefEnemy > timeBefTemp)              //リプレイのため
            {
                timeBefTemp = timeBefEnemy;
            }
            timeBefEnemy = timeBefTemp;                  //直前時間の記憶
            int timePassed = timeBefTemp - startTimeEnemyHCOS;

            /***計算部***/
            if (coolTimeMaxEnemyHCOS == 0) {
                fill = hasHCOEnemyCharge ? 1.01f : -0.01f;
            }
            else {
                fill = hasHCOEnemyCharge ? (float)(timePassed) / (float)coolTimeMaxEnemyHCOS :
                    1f - (((float)(timePassed)) / (float)coolTimeMaxEnemyHCOS);
            }

            /**判定**/
            if (fill > 1f)                              //フルチャージ
            {
                coolTimeMaxEnemyHCOS = -1;                       //演出を再度しないための証明
                startTimeEnemyHCOS = 0;                          //演出を再度しないための証明
                timeBefEnemy = 0;
                hasHCOEnemyCharge = false;
                _hcoEnemyController.HCOButtonChargeDone();        //チャージ終了
            }
            else if (fill < 0f)                         //0パーセントの時
            {
                _hcoEnemyController.HCOButtonSustainDone();
                hasHCOEnemyCharge = true;
                _ui_manager.SetHeadCoachSkillEffectEnemy(false);
                coolTimeMaxEnemyHCOS = -1;
                timeBefEnemy = 0;
                // A finished enemy controller leaves the gauge resting at -1 with no recharge.
                if (_hcoEnemyController.HasFinished)        //終了
                {
                    return;
                }
                coolTimeMaxEnemyHCOS = _hcoEnemyController.SetReChargeTime();      //充電中の時間をセット
                startTimeEnemyHCOS = timeMin * 60 + timeSec;     //開始時間
            }
        }
    }

    #endregion 敵HCO
    #region チームポイントの計算
    /*試合終了時*/
    private void CalcTeamPoint() {
        // Asks the plugin for the match result before any match event is read. It then combines
        // base points (goals, win, assho) with per-player special bonuses into the competition's
        // team_point fields. Only players listed in special_players add player points.
        NativeMatchPlugin.Plugin_GetMatchResult();

        LdbCompetition.CONSTANT_DATA constant = _ldbCompetition.constant_data;
        int pointGoal = constant.base_point_goal;               //試合の得点
        int pointWin = constant.bonus_win;                      //試合に勝ったか？
        int pointAssho = constant.bonus_assho;                  //完封か？
        float pointSpGoal = constant.sp_player_goal;            //パフォーマンス達成ゴール
        float pointSpAsist = constant.sp_player_asist;          //パフォーマンス達成アシスト
        float pointRankUpper = constant.rank_upper;             //ランクが自分のとこより上かどうか
        float pointRankSame = constant.rank_same;               //ランクが自分のとこと同じか
        float pointRankLower = constant.rank_lower;             //ランクが自分のところより下どうか
        int enemyRank = _ldbCompetition.current_adversary.rankType;     //相手のランク
        float rankBonus = 1.0f;
        // rankType 0, 1 and 2 select the upper, same and lower multiplier. Any other value keeps
        // 1.0.
        switch (enemyRank) {
            case 0:
                rankBonus = pointRankUpper;
                break;
            case 1:
                rankBonus = pointRankSame;
                break;
            case 2:
                rankBonus = pointRankLower;
                break;
        }

        float pointBonus = _ldbCompetition.current_adversary.point_bonus;
        float cpBonus = 1.0f;
        int cpLv = _ldbCompetition.use_cp;
        // Only use_cp values of 2 and 3 change the multiplier; any other level keeps 1.0.
        switch (cpLv) {
            case 2:
                cpBonus = _ldbCompetition.constant_data.cp2_bonus;
                break;
            case 3:
                cpBonus = _ldbCompetition.constant_data.cp3_bonus;
                break;
        }

        float feverBonus = _ldbCompetition.team_point.fever_bonus;
        float behindBonus = _ldbCompetition.team_point.behind_bonus;        //ビハインドボーナス

        int basic = _ldbGame.my_team_info.score * pointGoal;            //試合の得点をかける
        // A draw earns no win bonus, because the bonus needs a strictly higher user score.
        int win = _ldbGame.op_team_info.score >= _ldbGame.my_team_info.score ? 0 : pointWin;
        // Despite its label, this bonus is granted on a winning margin of at least 3: 3-0 and 4-1
        // qualify, 2-0 does not.
        int assho = 3 > _ldbGame.my_team_info.score - _ldbGame.op_team_info.score ? 0 : pointAssho;    //assho
        // Multiplies the four bonus factors and rounds to two decimals. For example, 1.2 * 1.1 *
        // 1.0 * 1.0 gives 1.32.
        float bonus = (float)System.Math.Round(pointBonus * cpBonus * feverBonus * behindBonus, 2);     //float warning
        // For example, a 4-1 win with a goal point of 10, a win bonus of 20 and an assho bonus of
        // 15 gives (40+20+15) * 1.2 * 1.32 = 118.8. This is rounded up later to 119.
        float subTotalBasic = (basic + win + assho) * rankBonus * bonus;
        float subTotalPlayer = 0f;
        List<LdbCompetition.TEAM_POINT.PLAYER_POINT> goals = new List<LdbCompetition.TEAM_POINT.PLAYER_POINT>();
        List<LdbCompetition.TEAM_POINT.PLAYER_POINT> assists = new List<LdbCompetition.TEAM_POINT.PLAYER_POINT>();      //選手のチーム計算ポイント
        List<LdbCompetition.TEAM_POINT.PLAYER_POINT> evals = new List<LdbCompetition.TEAM_POINT.PLAYER_POINT>();
        // Goals and assists are collected only when the user scored. Every USER SHOOT event is
        // scanned.
        if (0 < _ldbGame.my_team_info.score)                    //スコアを持っている．
        {
            int event_num = NativeMatchPlugin.Plugin_GetMatchEventNum();
            for (int idx = 0; idx < event_num; idx++) {
                LANTEBEX.MatchEvent matchEvent = NativeMatchPlugin.Plugin_GetMatchEvent(idx);
                if (matchEvent.team_side != LANTEBEX.TEAM_SIDE.USER || matchEvent.eventID != LANTEBEX.MATCH_EVENT_ID.SHOOT) {
                    continue;
                }

                int mst_id = GetPlayerMstId(matchEvent.scorer);
                long mng_id = GetPlayerMngId(matchEvent.scorer);
                int level = GetPlayerLevel(matchEvent.scorer);
                int paramBonus = GetPlayerParamBonus(matchEvent.scorer);
                int plusPoint = GetPlayerPlusPoint(matchEvent.scorer);
                float specialBonus = GetSpecialBonus(mst_id, level, paramBonus, plusPoint);
                // A zero special bonus marks a player outside special_players, and no goal entry
                // is made.
                if (!Mathf.Approximately(specialBonus, 0f)) {
                    LdbCompetition.TEAM_POINT.PLAYER_POINT player = new LdbCompetition.TEAM_POINT.PLAYER_POINT();
                    player.mst_id = mst_id;
                    player.mng_id = mng_id;
                    player.point = Mathf.CeilToInt(specialBonus * pointSpGoal);
                    player.level = level;
                    player.param_bonus = paramBonus;
                    // Player points use the bonus product but never less than 1. A bonus of 0.8
                    // leaves player points unreduced, while the basic subtotal is reduced.
                    subTotalPlayer += player.point * rankBonus * (bonus < 1f ? 1f : bonus);
                    goals.Add(player);
                }

                //アシスト者が存在
                if (0 <= matchEvent.assist) {
                    // Assist points use the same combined starter/bench index as the scorer, with
                    // the assist multiplier.
                    int mstId_assist = GetPlayerMstId(matchEvent.assist);
                    long mngId_assist = GetPlayerMngId(matchEvent.assist);
                    int level_assist = GetPlayerLevel(matchEvent.assist);
                    int paramBonus_assist = GetPlayerParamBonus(matchEvent.assist);
                    int plusPoint_assist = GetPlayerPlusPoint(matchEvent.assist);
                    specialBonus = GetSpecialBonus(mstId_assist, level_assist, paramBonus_assist, plusPoint_assist);
                    if (!Mathf.Approximately(specialBonus, 0f)) {
                        LdbCompetition.TEAM_POINT.PLAYER_POINT player = new LdbCompetition.TEAM_POINT.PLAYER_POINT();
                        player.mst_id = mstId_assist;
                        player.mng_id = mngId_assist;
                        player.point = Mathf.CeilToInt(specialBonus * pointSpAsist);
                        player.level = level_assist;
                        player.param_bonus = paramBonus_assist;
                        subTotalPlayer += player.point * rankBonus * (bonus < 1f ? 1f : bonus);
                        assists.Add(player);
                    }
                }
            }
        }

        // Indices below PLAYER_NUM read my_players and the rest read my_bench_players at idx -
        // PLAYER_NUM, the same mapping the GetPlayer helpers use.
        int player_numAll = _ldbGame.my_players.Length + _ldbGame.my_bench_players.Length;
        for (int idx = 0; idx < player_numAll; idx++) {
            float paramRatio = 1f;
            LdbGame.GamePlayer gamePlayerInfo = (idx >= PLAYER_NUM) ? _ldbGame.my_bench_players[idx - PLAYER_NUM] : _ldbGame.my_players[idx];
            int mstId = GetPlayerMstId(idx);
            int level = GetPlayerLevel(idx);
            int paramBonus = GetPlayerParamBonus(idx);
            int plusPoint = GetPlayerPlusPoint(idx);
            float specialBonus = GetSpecialBonus(mstId, level, paramBonus, plusPoint);
            // Evaluation points are only given to special players who also have a nonzero
            // evaluation.
            if (Mathf.Approximately(specialBonus, 0f)) {
                continue;
            }
            float evalPoint = NativeMatchPlugin.Plugin_GetPlayerEvalPoint(LANTEBEX.TEAM_SIDE.USER, idx);
            if (Mathf.Approximately(evalPoint, 0f)) {
                continue;
            }

            // The position is taken from the player's field coordinates. Areas not listed keep a
            // ratio of 1.
            switch (UI_formation_datas.GetPosition(gamePlayerInfo.field_pos.x, gamePlayerInfo.field_pos.y)) {
                case UI_formation_datas.E_AREA.GK:
                    paramRatio = constant.sp_player_gk_rating;
                    break;
                case UI_formation_datas.E_AREA.LSDF:
                case UI_formation_datas.E_AREA.RSDF:
                case UI_formation_datas.E_AREA.CDF:
                    paramRatio = constant.sp_player_df_rating;
                    break;
                case UI_formation_datas.E_AREA.DMF:
                case UI_formation_datas.E_AREA.LSMF:
                case UI_formation_datas.E_AREA.RSMF:
                case UI_formation_datas.E_AREA.AMF:
                    paramRatio = constant.sp_player_mf_rating;
                    break;
                case UI_formation_datas.E_AREA.LWING:
                case UI_formation_datas.E_AREA.RWING:
                case UI_formation_datas.E_AREA.FW:
                    paramRatio = constant.sp_player_fw_rating;
                    break;
            }

            long mngId = GetPlayerMngId(idx);
            LdbCompetition.TEAM_POINT.PLAYER_POINT player = new LdbCompetition.TEAM_POINT.PLAYER_POINT();
            player.mst_id = mstId;
            player.mng_id = mngId;
            // For example, an evaluation of 6.5, a special bonus of 1.3 and a ratio of 1.2 give
            // 10.14, which rounds up to 11.
            player.point = Mathf.CeilToInt(evalPoint * specialBonus * paramRatio);
            player.level = level;
            player.param_bonus = paramBonus;
            subTotalPlayer += player.point * rankBonus * (bonus < 1f ? 1f : bonus);
            evals.Add(player);
        }

        // The two subtotals are each rounded up before being added, so the total can exceed the
        // rounded-up sum of the raw values.
        LdbCompetition.TEAM_POINT team_point = _ldbCompetition.team_point;
        team_point.basic = basic;
        team_point.win = win;
        team_point.assho = assho;
        team_point.enemy_rank = enemyRank;
        team_point.rank_bonus = rankBonus;
        team_point.point_bonus = pointBonus;
        team_point.sub_total_basic = Mathf.CeilToInt(subTotalBasic);            //チーム間ポイントの計算(SUB)
        team_point.sub_total_player = Mathf.CeilToInt(subTotalPlayer);
        team_point.total = team_point.sub_total_basic + team_point.sub_total_player;        //チーム間ポイントのTOTALの計算
        team_point.goals = goals.ToArray();
        team_point.assists = assists.ToArray();
        team_point.evals = evals.ToArray();         //単純評価ポイント
    }


    #endregion


    #region サブルーチン
    /// <summary>
    /// 特別選手のボーナス倍率
    /// </summary>
    /// <param name="playerMstId">選手マスターID</param>
    /// <param name="level">戦術レベル</param>
    /// <param name="paramBonus">パラメータボーナス</param>
    /// <param name="plusPoint">加算ポイント</param>
    /// <returns></returns>
    private float GetSpecialBonus(int playerMstId, int level, int paramBonus, int plusPoint) {
        // Searches special_players linearly, and the first matching id wins. It returns 1 + (bonus
        // + level bonus + limit-break bonus + plusPoint) / 100, using float division. For example,
        // 20, 5, 3 and 2 give 1.30. Callers treat the 0 returned for a player not in the list as
        // "skip".
        foreach (LdbCompetition.SPECIAL_PLAYER specialPlayer in _ldbCompetition.special_players) {
            if (playerMstId == specialPlayer.player_id) {
                // 主人公、限界突破、戦術レベルボーナスの加算
                int levelBonus = _ldbCompetition.GetBonusPlayerLevelBonusValue(playerMstId, level);
                int breakBonus = _ldbCompetition.GetBonusPlayerLimitBreakBonusValue(playerMstId, paramBonus);
                return 1f + (specialPlayer.bonus + levelBonus + breakBonus + plusPoint) / 100f;
            }
        }

        return 0f;
    }

    private int GetPlayerMstId(int index) {
        // Index 0 up to PLAYER_NUM-1 reads starters, and higher indices read my_bench_players at
        // index - PLAYER_NUM. For example, with PLAYER_NUM 11, index 12 reads bench slot 1.
        return (index >= PLAYER_NUM) ? _ldbGame.my_bench_players[index - PLAYER_NUM].player_id : _ldbGame.my_players[index].player_id;
    }

    private long GetPlayerMngId(int index) {
        return (index >= PLAYER_NUM) ? _ldbGame.my_bench_players[index - PLAYER_NUM].player_mng_id : _ldbGame.my_players[index].player_mng_id;
    }

    private int GetPlayerLevel(int index) {
        LdbGame.GamePlayer player = (index >= PLAYER_NUM) ? _ldbGame.my_bench_players[index - PLAYER_NUM] : _ldbGame.my_players[index];
        return player.level;
    }

    private int GetPlayerParamBonus(int index) {
        LdbGame.GamePlayer player = (index >= PLAYER_NUM) ? _ldbGame.my_bench_players[index - PLAYER_NUM] : _ldbGame.my_players[index];
        // Returns the offense part of the player's bonus, which GetSpecialBonus feeds into the
        // limit-break lookup.
        return player.bonus.offense;
    }

    private int GetPlayerPlusPoint(int index) {
        // Players the competition does not list as bonus players contribute no plus point.
        if (!_ldbCompetition.IsBonusPlayer(GetPlayerMstId(index))) {
            return 0;
        }

        LdbGame.GamePlayer player = (index >= PLAYER_NUM) ? _ldbGame.my_bench_players[index - PLAYER_NUM] : _ldbGame.my_players[index];
        return player.bonus_player_plus_point;
    }

    /// <summary>
    /// ヘッドコーチスキル発動中か（相手にも）
    /// </summary>
    /// <param name="side"></param>
    /// <returns></returns>
    bool IsActiveHeadCoachSkill(int side) {
        // Active means the remaining duration for that side is positive; zero or less counts as
        // inactive.
        if (_headCoach.GetSkillDurationTime(side) > 0) {
            return true;
        }
        return false;
    }

    // ヘッドコーチスキル発動を条件とするキーマンスキルの効果を適用する
    void ActiveKeymanSkillWithHeadCoachSkill(int side) {
        // Only a keyman skill id above zero is processed. Among its sub-effects, only those
        // conditioned on HCO_OFFENSE act, and only HP_RECOVER has an effect. It is applied to each
        // target the SkillManager lists for the side and sub-effect.
        int skillId = SkillManager.GetKeymanSkillID(side);
        if (skillId > 0) {
            int keymanNum = SkillManager.GetKeymanSkillEffectNum(skillId);
            for (int subId = 0; subId < keymanNum; subId++) {
                SkillData.KeymanSkillData skillData = SkillManager.GetKeymanSkillData(skillId, subId);
                if (skillData.condition == LANTEBEX.KEYMAN_SKILL_CONDITION.HCO_OFFENSE) {
                    List<long> playerIndex = SkillManager.GetKeymanSkillTargetPlayers(side, subId, my_players, op_players);
                    for (int i = 0; i < playerIndex.Count; i++) {
                        LANTEBEX.KEYMAN_SKILL_EFFECT skillEffectId = skillData.effect;
                        switch (skillEffectId) {
                            case LANTEBEX.KEYMAN_SKILL_EFFECT.HP_RECOVER:        // HP回復
                                // The value stored in playerIndex is passed as the player index.
                                // effect_value is a percentage, so 30
                                // gives a 0.3 HP rate.
                                NativePluginMatchPlayer.PluginPlayer_AddHpRate((LANTEBEX.TEAM_SIDE)side, (int)playerIndex[i], skillData.effect_value * 0.01f);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }

    /**以下、テストコード**/
    [System.Diagnostics.Conditional("DEBUG_TEST")]
    void Test() {

    }

    /// <summary>
    /// Carries DEBUG_TEST, so calls to it are dropped unless that symbol is defined; the loop body
    /// is empty.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_TEST")]
    void Test_SetUserTeamFear() {

        for (int i = 0; i < PLAYER_NUM; i++) {
        }

    }
    [System.Diagnostics.Conditional("DEBUG_TEST")]
    void Test_ListupTacticalSKillTargetPlayer() {

        // The rosters are copied into backup arrays sized USER_PLAYER_MAX and copied back at the
        // end, so the test parameters set below are undone afterwards.
        LdbGame.GamePlayer[] my_playersBak = new LdbGame.GamePlayer[UI_formation_datas.USER_PLAYER_MAX];
        my_players.CopyTo(my_playersBak, 0);
        LdbGame.GamePlayer[] op_playersBak = new LdbGame.GamePlayer[UI_formation_datas.USER_PLAYER_MAX];
        op_players.CopyTo(op_playersBak, 0);

        // Row 0 is applied to my_players and row 1 to op_players, one string per slot.
        string[,] setPlayerParam = {
            {
                "625,  154,  161,  178,  187,  175,  493,  488,  485,  475,  496,  346,  367,  380,  1,  497, KM_024, SE_001, SE_001",
                "626,  272,  282,  336,  441,  467,  154,  181,  176,  234,  226,  331,  451,  413,  1,  446, KM_024, DR_001, DR_001",
                "627,  326,  315,  368,  456,  472,  178,  189,  182,  262,  284,  396,  431,  439,  1,  451, KM_024, DR_001, DR_001",
                "628,  263,  266,  319,  426,  418,  140,  176,  168,  211,  208,  301,  442,  386,  1,  435, KM_024, DR_001, DR_001",
                "635,  271,  323,  378,  370,  386,  166,  173,  189,  278,  273,  372,  381,  424,  1,  378, KM_024, DR_001, DR_001",
                "640,  369,  342,  486,  333,  341,  151,  160,  176,  292,  256,  353,  366,  441,  1,  340, KM_024, DR_001, DR_001",
                "639,  394,  447,  421,  278,  260,  184,  175,  182,  284,  292,  454,  371,  425,  1,  282, KM_024, DR_001, DR_001",
                "630,  386,  396,  462,  312,  320,  163,  170,  148,  287,  241,  378,  350,  428,  1,  331, KM_024, DR_001, DR_001",
                "632,  500,  492,  397,  246,  258,  179,  165,  192,  293,  284,  493,  476,  432,  1,  287, KM_024, DR_001, DR_001",
                "649,  446,  391,  385,  217,  226,  167,  178,  156,  273,  254,  421,  449,  417,  1,  256, KM_024, DR_001, DR_001",
                "661,  473,  352,  348,  220,  233,  174,  151,  181,  284,  274,  437,  432,  428,  1,  271, KM_024, DR_001, DR_001"
            }, {
                "00012,  142,  138,  186,  171,  163,  476,  462,  451,  481,  470,  321,  346,  354,  1,  475, KM_024, SE_028, SE_001",
                "00013,  348,  390,  394,  364,  387,  161,  147,  176,  283,  262,  388,  376,  425,  1,  336, KM_024, DR_001, DR_001",
                "00014,  284,  285,  344,  440,  427,  170,  165,  159,  284,  277,  351,  447,  426,  1,  458, KM_024, DR_001, DR_001",
                "00015,  387,  378,  411,  336,  342,  177,  161,  184,  291,  263,  369,  390,  436,  1,  326, KM_024, DR_001, DR_001",
                "00016,  276,  271,  322,  468,  471,  189,  176,  164,  276,  271,  348,  436,  417,  1,  472, KM_024, DR_001, DR_001",
                "00017,  342,  385,  499,  366,  381,  165,  175,  152,  256,  254,  316,  323,  458,  1,  367, KM_024, DR_001, DR_001",
                "00018,  467,  377,  380,  241,  256,  156,  168,  164,  267,  281,  426,  432,  412,  1,  264, KM_024, DR_001, DR_001",
                "00019,  378,  471,  462,  312,  324,  141,  159,  163,  275,  281,  395,  381,  447,  1,  331, KM_024, DR_001, DR_001",
                "00020,  489,  500,  423,  277,  289,  186,  164,  158,  298,  299,  476,  415,  438,  1,  294, KM_024, DR_001, DR_001",
                "00021,  292,  340,  436,  376,  394,  188,  160,  175,  256,  211,  358,  376,  455,  1,  386, KM_024, DR_001, DR_001",
                "00022,  226,  268,  295,  278,  295,  134,  126,  135,  214,  204,  276,  262,  331,  1,  289, KM_024, DR_001, DR_001"
            },
        };

        List<int> abilityTargetZonePlayer = new List<int>{ 0, 4, 8}; 

        /*テスト用選択肢*/
        int no = 1;
        // no keeps counting across both loops, so the opponent slots continue the numbering after
        // the user slots.
        for (int i = 0; i < UI_formation_datas.USER_PLAYER_MAX; i++) {
            TestUtils.SetPlayerParams(ref my_players[i], setPlayerParam[0, i], no++);
        }
        for (int i = 0; i < UI_formation_datas.USER_PLAYER_MAX; i++) {
            TestUtils.SetPlayerParams(ref op_players[i], setPlayerParam[1, i], no++);
        }

        LdbTacticalSkill skillTable = LDBManager.Instance.GetTable<LdbTacticalSkill>();     //スキルの取得
        // Loads the skill with id 532 from the table and sets apply and targeting on effects 0 and
        // 1 to the test values.
        TacticalSkillData.Data skill = skillTable.GetSkillInfo(532);                        //スキルの取得
        skill.apply = TacticalSkillData.Apply.Overwrite;
        skill.effects[0].MainTarget = TacticalSkillData.MainTarget.Start;
        skill.effects[0].SubTarget = TacticalSkillData.SubTarget.Start;
        skill.effects[0].SubTargetParam = 1;
        skill.effects[1].MainTarget = TacticalSkillData.MainTarget.Start;
        skill.effects[1].SubTarget = TacticalSkillData.SubTarget.Nationality;               //国籍選択
        skill.effects[1].SubTargetParam = 9;
        skill.effects[1].EffectCorrectValueGroupId = (int)UI_formation_datas.USER_PLAYER_MAX;

        List<int> myMemberIndex = null;     //ターゲット初期化
        if (skill.apply == TacticalSkillData.Apply.Overwrite)
        {
            // Each effect's target list is built from the previous list, so effect 1 works on what
            // effect 0 selected.
            for (int eiffectIndex = 0; eiffectIndex < 2; eiffectIndex++) {      //それぞれのターゲットを設定
                myMemberIndex = listupTacticalSkillTargetPlayer(0, skill.effects[eiffectIndex].SubTarget, skill.effects[eiffectIndex].SubTargetParam, myMemberIndex);
            }
        }

        // Puts back the saved rosters.
        my_playersBak.CopyTo(my_players, 0);
        op_playersBak.CopyTo(op_players, 0);

    }

    #endregion

    #region 関数

    /// <summary>
    /// Does all the restart work before its single yield. _pauseRestart is held true throughout,
    /// and the state becomes Inplay at the end. Pause flags are cleared first, and defense breaks
    /// are cleared for both sides.
    /// </summary>
    IEnumerator MatchRestart() {
        _pauseRestart = true;
        _pauseSkill = 0;
        _pauseDefense = false;
        _pauseRetire = false;
        _pauseHCOAnim = false;
        NativeMatchPlugin.Restart();
        _isDefenseBreak[(int)LANTEBEX.TEAM_SIDE.USER] = false;
        _isDefenseBreak[(int)LANTEBEX.TEAM_SIDE.ENEMY] = false;
        NativePluginMatchPlayer.PluginPlayer_ClearSpecialStateDefenseBreak(LANTEBEX.TEAM_SIDE.USER);
        NativePluginMatchPlayer.PluginPlayer_ClearSpecialStateDefenseBreak(LANTEBEX.TEAM_SIDE.ENEMY);
        this.gameObject.GetComponent<MatchManagerPlayer>().Restart();
        _shootSprite.Restart();
        _pressSprite.Restart();

        Restart_Update();
        this.gameObject.GetComponent<MatchManagerPlayer>()._Update(my_players, op_players);
        _ball.Initialize();
        _camera.Restart();
        // The previous offense side is set equal to the current one, so the two start out the same
        // after the restart.
        offense_side = NativeMatchPlugin.Plugin_GetOffenseSide();
        prev_offense_side = offense_side;
        NativeMatchPlugin.Plugin_ClearComboCount(0);
        NativeMatchPlugin.Plugin_ClearComboCount(1);
        _defenseValue.Initialize();
        MatchSound.Restart();       //試合のマッチサウンドの再生
        // Both sides' defense gauges are refilled with a value of 1.0.
        RecoverDefenseGauge(0, 1.0f);       //守備のゲージの回復
        RecoverDefenseGauge(1, 1.0f);       //同上
        _pauseRestart = false;
        _state = State.Inplay;       //状態にインプレイを


        // A single yield lets the restart run as a coroutine and end on the following frame.
        yield return null;
    }

    /// <summary>
    /// ヘッドコーチスキル発動後の再開
    /// </summary>
    /// <returns></returns>
    IEnumerator MatchRestart_HCO() {
        // Differs from MatchRestart in several ways. It keeps the defense-break state, does not
        // restart the player manager or the ball, and resets the HCO button controller. It calls
        // ChangeDefenseGauge for each side instead of refilling the gauges to 1.0.
        _pauseRestart = true;
        _pauseSkill = 0;
        _pauseDefense = false;
        _pauseRetire = false;
        _pauseHCOAnim = false;
        NativeMatchPlugin.Restart();
        _shootSprite.Restart();
        _pressSprite.Restart();
        _hcoBtnController.Initialize();     //HCO画面初期化
        Restart_Update();
        this.gameObject.GetComponent<MatchManagerPlayer>()._Update(my_players, op_players);
        _camera.Restart();      //カメラの再始動
        MatchSound.Restart();
        offense_side = NativeMatchPlugin.Plugin_GetOffenseSide();
        prev_offense_side = offense_side;
        NativeMatchPlugin.Plugin_ClearComboCount(0);
        NativeMatchPlugin.Plugin_ClearComboCount(1);
        _defenseValue.Initialize();
        ChangeDefenseGauge((int)LANTEBEX.TEAM_SIDE.USER);        //守備関係
        ChangeDefenseGauge((int)LANTEBEX.TEAM_SIDE.ENEMY);
        _pauseRestart = false;
        _state = State.Inplay;

        yield return null;
    }

    #endregion
}
