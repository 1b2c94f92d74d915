/*
 * Sets a match up and restarts play. _initialize clears the match state, reads the teams from
 * LdbGame and hands them to the native match plugin. It then applies the corrections, resets the
 * UI, ball and camera, and starts the tutorial coroutine for tutorial_stage. The restart methods
 * run coroutines that resume play after stoppages, goals and half time. The two head-coach methods
 * switch a team's weather correction off or back on, and _hcoWeatherDisabled makes each switch run
 * only when the flag differs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LANTEBEX;

/// <summary>
/// 試合マネージャー：初期化と再開
/// </summary>
public partial class MatchManager : MonoBehaviour
{
	/// <summary>
	/// 試合の初期化（MainGame から呼ばれる）
	/// </summary>
	public void Initialize()
	{
		// The count is reset here and not in _initialize, which is what tells a fresh match from a
		// retry that keeps the count.
		_retryCount = 0;
		_initialize();
	}

	/// <summary>
	/// Sets the match up from LdbGame (also on retry and after an engine error) and kicks off.
	/// _retryCount is kept, so setRetryCorrect helps the user side on a retry.
	/// </summary>
	private void _initialize()
	{
		// Stops coroutines left from the previous run, such as a tutorial or restart sequence, so
		// they don't act on the new match.
		StopAllCoroutines();
		_state = State.Initialize;
		// Stays true for the whole setup and is cleared only at the end, just before the state
		// becomes Inplay.
		_pauseRestart = true;
		_pauseSkill = 0;
		_pauseDefense = false;
		_pauseTutorial = false;
		_pauseRetire = false;
		_pauseHCOAnim = false;
		// Restores normal speed in case the previous run left time slowed or stopped.
		Time.timeScale = 1.0f;

		_ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		_ldbCompetition = LDBManager.Instance.GetTable<LdbCompetition>();
		// The same arrays as LdbGame's, so substitutions and the conditions written back during
		// the match are seen on both sides.
		my_players = _ldbGame.my_players;
		op_players = _ldbGame.op_players;

		// Clears every per-side tally of both sides left from the previous run.
		for (int s = 0; s < 2; ++s)
		{
			_score[s] = 0;
			_isDefenseBreak[s] = false;
			_defenseValueFinal[s] = 0.0f;
			_defenseChangeValueMax[s] = 0.0f;
			_comboMax[s] = 0;
			_defenseBreakMax[s] = 0;
			_hcoWeatherDisabled[s] = false;
		}
		goal_skill.Reset();
		ballTouch_type = SCENE_EVENT_TYPE.NONE;
		prevTimeSpan = TimeSpan.Zero;
		currTimeSpan = TimeSpan.Zero;
		ResetFirstHarfClock();
		_isHikari = false;
		is_reset_trail = false;
		_headCoach = new HeadCoach();
		InitializeTutorial();

		// ネイティブプラグイン：チームと選手
		NativeMatchPlugin.Plugin_Initialize();
		NativeMatchPlugin.Plugin_SetWeather(_ldbGame.WeatherInfomation.production_id);
		NativePluginMatchTeam.PluginTeam_SetAttribute(TEAM_SIDE.HOME, (LANTEBEX.Attribute)_ldbGame.my_team_info.attribute);
		NativePluginMatchTeam.PluginTeam_SetAttribute(TEAM_SIDE.AWAY, (LANTEBEX.Attribute)_ldbGame.op_team_info.attribute);
		setBonusPlayerCorrect();		// 選手の能力値を変えるので MatchSetup の前
		MatchSetup.Initialize();
		MatchSetup.Setup(my_players, op_players);
		// Runs after the plugin has the weather, both team attributes and the players from
		// MatchSetup.
		NativeMatchPlugin.Plugin_InitializeMatch();

		// 補正
		initCorrect(true);
		calcBenchCorrect();
		calcCorrect(true);
		setWeatherCorrect(true);
		setCorrect();
		for (int side = 0; side < 2; ++side)
		{
			// Each side's defence gauge starts full: the maximum is reset first, then the plugin's
			// current value is set to that maximum.
			ResetDefenseValueMax(side);
			NativeMatchPlugin.Plugin_SetDefenseValue(side, NativeMatchPlugin.Plugin_GetDefenseValueMax(side));
		}

		// 画面
		MatchSound.Initialize();
		_ui_manager.Initialize();
		// Assignment replaces any handler from an earlier run, so a retry doesn't register the
		// callback twice.
		_ui_manager.onChangeTacticsButton = OnPressTacticsButton;
		_ui_manager.SetScore(0, 0);
		_ui_manager.SetTime(0, 0);
		_ui_manager.SetHalf(0);
		_ui_panel.Initialize(_ldbGame.my_team_info.emblem_id, _ldbGame.op_team_info.emblem_id);
		_ball.Initialize();
		_camera.SetBallObject(_ball.gameObject);
		_camera.Initialize();
		_shootSprite.Initialize();
		_pressSprite.Initialize();
		_defenseValue.Initialize();
		gameObject.GetComponent<MatchManagerPlayer>().Initialize(my_players, op_players);
		ChangeDefenseGauge(0);
		ChangeDefenseGauge(1);

		_hcoBtnController.Initialize();
		_hcoEnemyController.Initialize();
		HCOButtonTimeInit();
		HCOEnemyTimeInit();

		// prev_offense_side starts equal to the plugin's kick-off side, so the two agree at
		// kick-off.
		offense_side = NativeMatchPlugin.Plugin_GetOffenseSide();
		prev_offense_side = offense_side;
		_ui_panel.StartKickOff(0);

		_pauseRestart = false;
		_state = State.Inplay;

		// Stages 0 to 7 each start their own scripted coroutine; any other value starts none.
		switch (tutorial_stage)
		{
		case 0: StartCoroutine(TutorialSpecialMatch()); break;
		case 1: StartCoroutine(TutorialStage1_StartMatch()); break;
		case 2: StartCoroutine(TutorialStage2_StartMatch()); break;
		case 3: StartCoroutine(TutorialStage3_StartMatch()); break;
		case 4: StartCoroutine(TutorialStage4_StartMatch()); break;
		case 5: StartCoroutine(TutorialStage5_StartMatch()); break;
		case 6: StartCoroutine(TutorialStage6_StartMatch()); break;
		case 7: StartCoroutine(TutorialStage7_StartMatch()); break;
		}
	}

	/// <summary>
	/// スローイン・ゴールキック・反則などからの再開
	/// </summary>
	private void Restart()
	{
		StartCoroutine(_restart());
	}

	/// <summary>
	/// コーナーキックからの再開
	/// </summary>
	private void RestartCK()
	{
		// Runs the same coroutine as Restart.
		StartCoroutine(_restart());
	}

	/// <summary>
	/// ゴール後のキックオフ（ディフェンスゲージは全回復）
	/// </summary>
	private void RestartAfterGoal()
	{
		StartCoroutine(MatchRestart());
	}

	/// <summary>
	/// 後半開始：ハーフタイムの回復（setCorrect で決めた率）をしてから再開
	/// </summary>
	private void StartSecond()
	{
		// Every player of both sides gets that side's HP rate, and then the side's defence gauge
		// is topped up by its own rate.
		for (int side = 0; side < 2; ++side)
		{
			for (int i = 0; i < PLAYER_NUM; ++i)
			{
				NativePluginMatchPlayer.PluginPlayer_AddHpRate((TEAM_SIDE)side, i, halftimeRecoveryHpRate[side]);
			}
			RecoverDefenseGauge(side, halftimeRecoveryDefenseGauge[side]);
		}
		_ui_manager.SetHalf(1);
		_ui_panel.StartKickOff(1);
		// Play resumes through the same coroutine as other restarts, after the UI has switched to
		// the second half.
		Restart();
	}

	/// <summary>
	/// 天候を無効化する監督スキルの演出後：対象チームの天候補正を外す
	/// </summary>
	private void EndHCOEffectInVertical()
	{
		for (int team = 0; team < 2; ++team)
		{
			// A team is switched off only when its skill is active and the flag is still clear, so
			// OnDisableHCOWeather runs once until EndHCOEffect clears the flag.
			if (_headCoach.IsSkillActive(team) && !_hcoWeatherDisabled[team])
			{
				_hcoWeatherDisabled[team] = true;
				OnDisableHCOWeather(team);
			}
		}
	}

	/// <summary>
	/// 天候を無効化する監督スキルの効果終了：対象チームの天候補正を戻す
	/// </summary>
	private void EndHCOEffect()
	{
		for (int team = 0; team < 2; ++team)
		{
			// The reverse case: a team whose skill is no longer active but whose flag is still set
			// gets its weather correction back, and the flag is cleared.
			if (!_headCoach.IsSkillActive(team) && _hcoWeatherDisabled[team])
			{
				_hcoWeatherDisabled[team] = false;
				OnEnableHCOWeather(team);
			}
		}
	}
}
