/*
 * Runs each match frame: Update steps the native match simulation a clamped number of times per
 * frame, and on each step Update_MatchExec reads ball-touch events, offense changes, clock,
 * tactics, sounds and defense gauges from NativeMatchPlugin. When the plugin reports an
 * out-of-play event, Outofplay clears the pause flags, switches the state and dispatches to a
 * goal, timeup, foul or restart handler, most of which start coroutines. Shared fields such as
 * offense_side, ballTouch_type, goal_skill, _isDefenseBreak and the _pause flags carry values
 * between the steps in one frame and across frames. Clock helpers turn the plugin clock into
 * minutes and seconds, and FinishGoal and the bonus helpers build the scorer panel after a home
 * goal.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LANTEBEX;

public partial class MatchManager : MonoBehaviour
{
	/// <summary>
	/// Coroutine that steps the plugin and refreshes ball and player transforms once per rendered
	/// frame; the loop has no exit, so it runs until the coroutine is stopped or its object is
	/// destroyed.
	/// </summary>
	private IEnumerator _restart_ck()
	{
		for(;;)
		{
			NativeMatchPlugin.Execute();
			
			Update_MatchExec_Ball();
			Update_MatchExec_Player();
			yield return null;
		}
	}
	/// <summary>
	/// Single-step version of the loop in _restart_ck: one plugin step, then the ball and player
	/// visuals are synced to the new state.
	/// </summary>
	private void Restart_Update()
	{
		NativeMatchPlugin.Execute();
		Update_MatchExec_Ball();
		Update_MatchExec_Player();
	}

	/// <summary>
	/// Per-frame driver: speed-button state, then up to speed_frame simulation steps, then the
	/// Escape key check.
	/// </summary>
	private void Update()
	{
		// ボタン押下操作できるかどうか
		bool speed_button_flag = (!IsPause() && tutorial_stage < 0);
		// The speed button is enabled only while the match is not paused and no tutorial stage is
		// active (tutorial_stage is negative outside tutorials).
		this.gameObject.GetComponent<MatchSpeedButton>().EnableSpeedButton(speed_button_flag);

		// 倍速判定
		int speed_frame = this.gameObject.GetComponent<MatchSpeedButton>().frame;

		// The button's frame count is clamped into FRAME_MIN..FRAME_MAX, so a faster speed setting
		// runs more simulation steps in the same rendered frame.
		if(speed_frame < FRAME_MIN) speed_frame = FRAME_MIN;
		if(speed_frame > FRAME_MAX) speed_frame = FRAME_MAX;

		// Each pass checks the pause conditions first; any of them returns from Update at once, so
		// the Escape check below is reached only when no pause stops the loop.
		for(int i = 0; i < speed_frame; i++)
		{
			if(Update_PauseSkill()) { return; }							//  スキル発動時 一時停止時間判定
			if(_pauseTutorial ) { return; }								// チュートリアル時一時停止作る
			if(_pauseRestart)
			{
				return;
			}
			if(_pauseDefense )
			{
				return;	
			}
			if(_pauseHCOAnim)
			{
				return;
			}
			if(_pauseRetire)
			{
				return;								// リタイア確認パネル表示中一時停止
			}

			// Update_MatchExec returns false after a plugin error or an out-of-play event, and the
			// remaining speed steps of this frame are dropped.
			if(Update_MatchExec() == false) { break; }
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnClickRetireButton(this.gameObject);
		}

	}
	/// <summary>
	/// One simulation step. It records the touch event, handles offense changes, refreshes the
	/// sub-systems, then advances the plugin; it returns false when the match must stop stepping
	/// this frame.
	/// </summary>
	private bool Update_MatchExec()
	{
		// HCO設定：シュート
		ballTouch_type = NativeMatchPlugin.Plugin_GetSceneEventTypeNow(ref ballTouch_actorType, ref ballTouch_side, ref ballTouch_ridx, ref ballTouch_lastSide, ref ballTouch_lastRidx);
		if(ballTouch_type != SCENE_EVENT_TYPE.NONE)
		{
			// A touch that is neither a shot nor a clearance, following a shot, ends that shot's
			// sequence, so the stored goal skill is dropped before the new touch is recorded.
			if
				( ballTouch_type != SCENE_EVENT_TYPE.SHOOT
				 &&
				  ballTouch_type != SCENE_EVENT_TYPE.CLEARANCE
				 &&
				  goal_skill.old_ballTouch_type == SCENE_EVENT_TYPE.SHOOT
				)
			{
				goal_skill.Reset();
			}
			goal_skill.SetBallTouch(ballTouch_type, ballTouch_side, ballTouch_ridx);
		}

		// ディフェンス&オフェンスの切り替わり判定
		prev_offense_side = offense_side;
		offense_side = NativeMatchPlugin.Plugin_GetOffenseSide();
		// On a change of possession, both teams' combo counts are cleared and the defense value
		// display is reset, so combos never carry across possessions.
		if(offense_side != prev_offense_side)
		{
			NativeMatchPlugin.Plugin_ClearComboCount(0);
			NativeMatchPlugin.Plugin_ClearComboCount(1);

			_defenseValue.Initialize();
		}

		// 各データ更新
		Update_MatchExec_Ball();
		Update_MatchExec_Player();
		Update_MatchExec_Clock();
		Update_MatchExec_EnemyTactics();
		Update_MatchExec_Goal();
		Update_MatchExec_Tutorial();

		Update_MatchExec_Sound();
		UpdateHCOButtonTime();
		UpdateHCOEmemy();

		// 当たり判定 Success
		if(ballTouch_type == SCENE_EVENT_TYPE.SHOOT)
		{
			_shootSprite.Success();
		}
		if( ballTouch_type != SCENE_EVENT_TYPE.NONE)
		{
			if(ballTouch_side == LANTEBEX.TEAM_SIDE.HOME)
			{
				_pressSprite.Success();
			}
		}

		// Sides 0 and 1 are cast to TEAM_SIDE; a side that has left the guts state has its guts
		// display cleared.
		for(int t = 0; t < 2; ++t)
		{
			bool guts_flag = NativePluginMatchTeam.PluginTeam_GetIsGutsState((LANTEBEX.TEAM_SIDE)t);
			if(guts_flag == false)
			{
				_defenseGaugeManager.ClearGuts(t);
			}
		}

		bool updated_defenseGauge = false;
		bool ended_match = false;
		// The plugin advances in 1/20-second steps scaled by timeScale until this frame's time is
		// used up. Example: deltaTime 0.12 at timeScale 1 gives 0.07, 0.02, then -0.03, so three
		// Execute calls. The do-while always runs at least one step.
		float deltaTime = Time.smoothDeltaTime;
		if (deltaTime > 1.0f) deltaTime = 1.0f;
		do
		{
			int errcode = NativeMatchPlugin.Execute();
			// A negative plugin result re-initialises the match and stops stepping; any other
			// non-zero value means play has stopped.
			if (errcode < 0)
			{
				_initialize();
				return false;
			}
			ended_match = (errcode != 0);
			// A defense-gauge change ends the loop early so the gauge coroutines start before
			// further steps are taken.
			updated_defenseGauge = Update_MatchExec_DefenseGauge();
			deltaTime -= (1.0f / 20.0f) * Time.timeScale;	// 20FPSベースでの計算
		} while (!updated_defenseGauge && (ended_match == false && deltaTime > 0));

		if(ended_match)
		{
			Outofplay();
			return false;
		}

		return true;
	}

	/// <summary>
	/// Handles a stoppage reported by the plugin: trail handling, pause and state reset, then a
	/// handler chosen by the out-of-play id.
	/// </summary>
	private void Outofplay()
	{
		// The trail coroutine is created on every stoppage but started only in some cases below.
		reset_trailrenderer = ResetBallTrailRenderer();
		LANTEBEX_OUTOFPLAY_ID outplay_info = NativeMatchPlugin.GetOutOfPlayID();

		// タイムアウト時にトレイルレンダラーを消さないようする対応
		int score_dif = _score[(int)LANTEBEX.TEAM_SIDE.HOME] - _score[(int)LANTEBEX.TEAM_SIDE.AWAY];
		// score_dif is home minus away from the scores held before this goal is read in. Example:
		// 3-1 with a goal gives 2, so the trail is left as is; at 2-1 it is reset.
		bool professional_flag = score_dif >= 2 && (outplay_info ==LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_SCORE_BLUE || outplay_info == LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_SCORE_RED);
		if(outplay_info != LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_END && !professional_flag)
		{
			StartCoroutine(reset_trailrenderer);
		}
		// _pauseRestart makes Update return early on later frames until the restart flow clears
		// it; the other pause flags are cleared so they cannot outlast the stoppage.
		_pauseRestart = true;
		_pauseSkill   = 0;
		_pauseDefense = false;
		_pauseRetire  = false;
		_pauseHCOAnim = false;

		_state = State.Outofplay;

		_camera.OutOfPlay();		// 最初アウトオブプレイが来た時のみのカメラ動作
		_isHikari = false;			// アウトオブプレイで策感が途切れる対策

		NativeMatchPlugin.Plugin_ClearComboCount(0);
		NativeMatchPlugin.Plugin_ClearComboCount(1);

		_defenseValue.Initialize();		// ゲージの数字を初期化
		_defenseValue.Clear();			// ロゴを初期化

		// Throw-ins, goal kicks, plain fouls, kick-offs and unknown ids all share the
		// whistle-and-Restart path; corner kicks use RestartCK instead.
		switch(outplay_info)
		{
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_END:			// 試合終了（TIMEUP）
			Outofplay_Timeup();
			break;
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_SCORE_BLUE:		// ゴール（ホーム）
			Outofplay_GoalHome();
			break;
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_SCORE_RED:		// ゴール（アウェー）
			Outofplay_GoalAway();
			break;
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_OFFSIDE:			// オフサイド
			Outofplay_Offside();
			break;
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_FOUL_FK:			// フリーキック
			Outofplay_Foul_FK();
			break;
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_FOUL_PK:			// ペナルティーキック
			Outofplay_Foul_PK();
			break;
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_CK_BLUE:			// コーナキック（ホーム）
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_CK_RED:				// コーナキック（アウェイ）
			Outofplay_RestartCK();
			break;
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_THROW_BLUE:		// スローイン（ホーム）
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_THROW_RED:		// スローイン（アウェイ）
			Outofplay_Restart();
			break;
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_GK_BLUE:		// ゴールキック（ホーム）
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_GK_RED:			// ゴールキック（アウェイ）
			Outofplay_Restart();
			break;
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_FOUL:			// 反則
			Outofplay_Restart();
			break;
		case LANTEBEX_OUTOFPLAY_ID.LANTEBEX_OUTOFPLAY_HE:				// 開始プレー
			Outofplay_Restart();
			break;
		default:
			/* 本来は通らないルート */
			Outofplay_Restart();
			break;
		}
	}

	/// <summary>
	/// Hides every ball trail for the stoppage and puts the trail times back once the ball has
	/// moved and the longest trail has had time to fade. is_reset_trail stays true while it runs.
	/// </summary>
	private IEnumerator ResetBallTrailRenderer()
	{
		is_reset_trail = true;
		// wait_time ends up as the largest trail time among the ball, the effect and the children
		// of both effect objects. Example: times 0.5, 0.3 and a child at 0.8 give a 0.8 s wait.
		float wait_time = 0;
		float trail_time = _ball._ball.GetComponent<TrailRenderer>().time;
		if (trail_time > wait_time)
		{
			wait_time = trail_time;
		}
		float trail_time_ef = _ball._effect.GetComponent<TrailRenderer>().time;
		if(trail_time_ef > wait_time)
		{
			wait_time = trail_time_ef;
		}
		TrailRenderer[] ball_ef_children = _ball._effect.GetComponentsInChildren<TrailRenderer>();
		float[] time_ef_children = new float[ball_ef_children.Length];
		for(int i = 0; i < ball_ef_children.Length; ++i)
		{
			time_ef_children[i] = ball_ef_children[i].time;
			// Each child's time is saved before it is set to -10, so the saved array holds the
			// values to put back at the end.
			ball_ef_children[i].time = -10;
			if(time_ef_children[i] > wait_time)
			{
				wait_time = time_ef_children[i];
			}
		}
		float trail_time_ef_sk = _ball._effect_skill.GetComponent<TrailRenderer>().time;
		TrailRenderer[] ball_ef_sk_children = _ball._effect_skill.GetComponentsInChildren<TrailRenderer>();
		float[] time_ef_sk_children = new float[ball_ef_sk_children.Length];
		for(int i = 0; i < ball_ef_sk_children.Length; ++i)
		{
			time_ef_sk_children[i] = ball_ef_sk_children[i].time;
			ball_ef_sk_children[i].time = -10;
			if(time_ef_sk_children[i] > wait_time)
			{
				wait_time = time_ef_sk_children[i];
			}
		}
		_ball._ball.GetComponent<TrailRenderer>().enabled = false;
		_ball._ball.GetComponent<TrailRenderer>().time = -10;
		_ball._effect.GetComponent<TrailRenderer>().time = -10;
		_ball._effect_skill.GetComponent<TrailRenderer>().time = -10;		
		_ball.SetEffect(false);
		_ball.SetSkillEffect(false);

		Vector3 nowPos = _ball.transform.position;
		Vector3 prePos = nowPos;
		// prePos is fixed at the starting position, so this loop holds the trails off each frame
		// until the ball leaves that spot, such as when it is placed for the restart.
		while(Mathf.Approximately(Vector3.Distance(nowPos, prePos), 0.0f))
		{
			_ball._ball.GetComponent<TrailRenderer>().enabled = false;
			_ball._ball.GetComponent<TrailRenderer>().time = -10;
			_ball._effect.GetComponent<TrailRenderer>().time = -10;
			_ball._effect_skill.GetComponent<TrailRenderer>().time = -10;
			_ball.SetEffect(false);
			_ball.SetSkillEffect(false);
			nowPos = _ball.transform.position;
			yield return null;
		}

		// After the wait, the saved times are put back in the same order they were read, and the
		// ball trail is enabled again.
		yield return new WaitForSeconds(wait_time);
		_ball._ball.GetComponent<TrailRenderer>().time = trail_time;
		_ball._effect.GetComponent<TrailRenderer>().time = trail_time_ef;
		_ball._effect_skill.GetComponent<TrailRenderer>().time = trail_time_ef_sk;
		for(int i = 0; i < ball_ef_children.Length; ++i)
		{
			ball_ef_children[i].time = time_ef_children[i];
		}
		for(int i = 0; i < ball_ef_sk_children.Length; ++i)
		{
			ball_ef_sk_children[i].time = time_ef_sk_children[i];
		}
		_ball._ball.GetComponent<TrailRenderer>().enabled = true;
		is_reset_trail = false;
	}

	/// <summary>
	/// Chooses halftime or full time from the plugin's phase; any phase other than the first half
	/// ends the match through Timeup.
	/// </summary>
	private void Outofplay_Timeup()
	{
		//===[ ハーフタイムの場合 ]===
		MATCH_PHASE matchphase = (MATCH_PHASE)NativeMatchPlugin.GetPhase();
		if( matchphase == MATCH_PHASE.FIRST_HALF)
		{
			if(SoundManager.Instance)
			{
				SoundManager.Instance.PlaySE(SoundManager.SeId.Whistle03);
				SoundManager.Instance.PlaySE(SoundManager.SeId.VoiceHalftime);
			}

			// The first-half clock is recorded here so GetTotalClockEx can add it during the
			// second half.
			SetFirstHarfClock();

			StartCoroutine(Outofplay_Halftime_wait());
		}
		//===[ 試合終了の場合 ]===
		else if ( matchphase == MATCH_PHASE.SECOND_HALF)
		{
			// ホイッスルの成否
			if(SoundManager.Instance)
			{
				SoundManager.Instance.PlaySE(SoundManager.SeId.Whistle04);
				SoundManager.Instance.PlaySE(SoundManager.SeId.VoiceTimeup);
			}

			StartCoroutine(Timeup());
		}
		else
		{
			StartCoroutine(Timeup());
		}
	}

	/// <summary>
	/// Shows the halftime panel, waits 1.5 seconds, then starts the second half.
	/// </summary>
	private IEnumerator	Outofplay_Halftime_wait()
	{
		_ui_panel.StartHalftime();

		yield return new WaitForSeconds(1.5f);
		StartSecond();
		yield break;
	}

	/// <summary>
	/// Home goal: plays the goal sounds, refreshes both scores from the plugin and starts the goal
	/// effect with FinishGoal as its end action.
	/// </summary>
	private void Outofplay_GoalHome()
	{
		//===[ 自分のチームのデータ挿入 ]===

		if(SoundManager.Instance)
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.Whistle01);	// pinch
			SoundManager.Instance.PlaySE(SoundManager.SeId.VoiceGoal);	// ゴールめっちゃうるさい

			MatchSound.SetGoal(0);
		}

		_score[0] = NativeMatchPlugin.GetTeamGoal(0);
		_score[1] = NativeMatchPlugin.GetTeamGoal(1);
		
		int player_index = -1;
		int passer_index = 0;
		int paster_index = -1;
		int paster2_index = 0;

		// The plugin fills the scorer and passer indices; player_index selects from my_players and
		// passer_index is passed to the goal effect.
		NativeMatchPlugin.Plugin_GetOutOfPlayPlayer(ref player_index, ref passer_index, ref paster_index, ref paster2_index);

		// The placeholder name and position 0 stay in place when the player's id is negative.
		string player_name = "未設定";
		int player_potision = 0;
		LdbGame.GamePlayer player;
		player = my_players[player_index];
		if(player.player_id >= 0)
		{
			PlayerMasterAsset data = PlayerMasterManager.Instance.Get(player.player_id);
			player_name = data.name_s;
			player_potision = data.position;
		}

		Action EndAction = FinishGoal;

		int skill_id = -1;
		// The skill is shown only if goal_skill recorded it for the home side and the same player
		// index who scored.
		if( goal_skill.skill_side == LANTEBEX.TEAM_SIDE.HOME
		 && goal_skill.skill_ridx == player_index)
		{
			skill_id = goal_skill.skill_id;
		}

		// Matches with stock rewards draw a lottery stock and pass the last AUTO-category stock
		// and the drawn count to the goal effect.
		if(_ldbGame.stocks.Length > 0)
		{	//===[ ストック報酬ある試合の場合 ]===
			int lottery_id = _ldbGame.LotStock(false);
			int lottery_count = _ldbGame.GetStockCount(lottery_id, false);

			LdbGame.Stock[] fix_stocks = _ldbGame.GetStock(LdbGame.STOCK_CATEGOLY.AUTO);

			// フレンド戦は1回目のストックの時から抽選枠が来る。
			if (_ldbGame.game_mode == LdbGame.GameMode.FRIEND_EVENT) {
				// In friend-event mode every AUTO stock is marked as obtained before the effect
				// starts.
				for (int i = 0; i < fix_stocks.Length; ++i) {
					fix_stocks[i].get_flag = 1;
				}
			}

			_ui_manager.StartGoalEffect(_score[0], _score[1], player_name, player_potision, passer_index, fix_stocks[fix_stocks.Length-1], lottery_count, EndAction, skill_id);
		}
		else
		{
			_ui_manager.StartGoalEffect(_score[0], _score[1], player_name, player_potision, passer_index, true, EndAction, skill_id);
		}
	}

	/// <summary>
	/// Away goal: same sequence as the home goal, but it reads op_players only when LDBManager
	/// exists, checks goal_skill against the away side and passes no end action, so FinishGoal does
	/// not run.
	/// </summary>
	private void Outofplay_GoalAway()
	{
		//===[ 相手のチームのデータ挿入 ]===

		if(SoundManager.Instance)
		{
			SoundManager.Instance.PlaySE( SoundManager.SeId.Whistle01);	// pinch
			SoundManager.Instance.PlaySE( SoundManager.SeId.VoiceGoal);		// ゴールめっちゃうるさい

			MatchSound.SetGoal(1);
		}

		_score[0] = NativeMatchPlugin.GetTeamGoal(0);
		_score[1] = NativeMatchPlugin.GetTeamGoal(1);
		
		int player_index = -1;
		int passer_index = 0;
		int paster_index = -1;
		int paster2_index = 0;

		NativeMatchPlugin.Plugin_GetOutOfPlayPlayer(ref player_index, ref passer_index, ref paster_index, ref paster2_index);

		string player_name = "未設定";
		int player_potision = 0;
		LdbGame.GamePlayer player;
		if(LDBManager.Instance)
		{
			player = op_players[player_index];
			if(player.player_id >= 0)
			{
				PlayerMasterAsset data = PlayerMasterManager.Instance.Get(player.player_id);
				player_name = data.name_s;
				player_potision = data.position;
			}
		}
		int skill_id = -1;
		if( goal_skill.skill_side == LANTEBEX.TEAM_SIDE.AWAY
		 && goal_skill.skill_ridx == player_index)
		{
			skill_id = goal_skill.skill_id;
		}


		_ui_manager.StartGoalEffect(_score[0], _score[1], player_name, player_potision, passer_index, false, null, skill_id);
	}

	private void Outofplay_Offside()
	{
		StartCoroutine(Update_Offside_wait());
	}
	/// <summary>
	/// Plays a sound for this step's touch, then updates the combo sound for the attacking side.
	/// </summary>
	private void Update_MatchExec_Sound()
	{
		if(SoundManager.Instance == null)
			return;

		if(ballTouch_type != SCENE_EVENT_TYPE.NONE)
		{
			switch(ballTouch_type)
			{
			case SCENE_EVENT_TYPE.PASS:
				SoundManager.Instance.PlaySE(SoundManager.SeId.BallKick01);
				break;
			case SCENE_EVENT_TYPE.LONGPASS:
				SoundManager.Instance.PlaySE(SoundManager.SeId.BallLongKick01);
			break;
			case SCENE_EVENT_TYPE.SHOOT:
				MatchSound.SetShoot();
				SoundManager.Instance.PlaySE(SoundManager.SeId.BallShoot01);

			break;
			// Clearance, throw and flick touches play no sound here.
			case SCENE_EVENT_TYPE.CLEARANCE:
			case SCENE_EVENT_TYPE.THROW:
			case SCENE_EVENT_TYPE.FLICK:
				break;
			case SCENE_EVENT_TYPE.SAVE:
				SoundManager.Instance.PlaySE(SoundManager.SeId.BallSave);
				break;
			case SCENE_EVENT_TYPE.CUTBALL:
				// A cut-ball sends 0 for a home touch and 1 for any other side.
				int side = (ballTouch_side  == TEAM_SIDE.HOME) ? 0 : 1;
				MatchSound.SetSave(side);
				SoundManager.Instance.PlaySE(SoundManager.SeId.BallCatch);
				break;
			}
		}

		// ディフェンスブレイク中はコールアウトとコンボを鳴らさない
		if(_isDefenseBreak[0] || _isDefenseBreak[1]){ return; }

		if(_state == State.Inplay && offense_side >= 0)
		{
			int combo_count = NativeMatchPlugin.Plugin_GetComboCount(offense_side);

			MatchSound.SetCombo(combo_count);
		}
	}
	private void Outofplay_Foul_FK()
	{
		StartCoroutine(Update_Foul_FK_wait());
	}
	private void Outofplay_Foul_PK()
	{
		StartCoroutine(Update_Foul_PK_wait());
	}
	private void Outofplay_Restart()
	{
		if(SoundManager.Instance)
			SoundManager.Instance.PlaySE( SoundManager.SeId.Whistle02 );
		Restart();
	}
	private void Outofplay_RestartCK()
	{
		if(SoundManager.Instance)
			SoundManager.Instance.PlaySE( SoundManager.SeId.Whistle02 );
		RestartCK();
	}

	/// <summary>
	/// Places the ball: from plugin physics when it is not held by a playset animation, otherwise
	/// from the playset's pose and animation frame.
	/// </summary>
	private void Update_MatchExec_Ball()
	{
		PlaysetControlMode playset = NativeMatchPlugin.GetBallControlMode();
		// An out-of-range playset file index is also treated as free ball, so the table lookup
		// below always gets a valid index.
		if(playset.mode == LANTEBEX_ACTOR_CTRLMODE_ID.PASSIVE || playset._file < 0 || playset._file >= PlayerMotion.player_playset_id_tbl.Length)
		{
			_ball._ball.GetComponent<TrailRenderer>().enabled = true;
			_ball.transform.position  = NativeMatchPlugin.GetBallPosition();
			_ball.transform.rotation  = Quaternion.identity;
			_ball._ball.transform.localPosition  = new Vector3(0, 0, 0);
		}
		else
		{
			_ball._ball.GetComponent<TrailRenderer>().enabled = false;
			_ball.transform.position = playset._pos;
			// _rot is in radians and becomes a Y-axis rotation in degrees; _flip of 1 mirrors the
			// ball on X.
			_ball.transform.eulerAngles = new Vector3(0, playset._rot * Mathf.Rad2Deg, 0);
			string playerplaysetdirpath = PlayerMotion.player_playset_id_tbl[playset._file] + "_BAL";

			_ball.SetAnimation(playerplaysetdirpath, (int)playset._frame);
            _ball.transform.localScale = new Vector3((playset._flip == 1 ? -1 : 1), 1, 1);
		}
		// && binds tighter than ||, so the effect shows when the defending side is in break: home
		// broken while away attacks, or away broken while home attacks.
		_ball.SetEffect(_isDefenseBreak[0] && (offense_side == 1) || _isDefenseBreak[1] && (offense_side == 0));
		_ball.SetSkillEffect((NativeMatchPlugin.Plugin_GetOffenseSide() == 0 && (_playerSkillState != 0)));
		_ball.SetInplay(_state == State.Inplay && offense_side >= 0);
	}

	/// <summary>
	/// Refreshes players, then polls the plugin's skill state; only state 1 starts a skill.
	/// </summary>
	private void Update_MatchExec_Player()
	{
		gameObject.GetComponent<MatchManagerPlayer>().__Update(my_players, op_players);
		int side = 0, ridx = 0, skill_id = 0;
		Vector3 pos = Vector3.zero;

		int next_state = NativeMatchPlugin.Plugin_GetPlayerSkill(ref side, ref ridx, ref skill_id, ref pos);
		_playerSkillState = next_state;
		// The skill position's X is negated before it is passed to the camera and the effect.
		pos.x = -pos.x;
		switch(next_state)
		{
		case 0:
			break;
		case 1:
			LdbSkillMaster lsm = LDBManager.Instance.GetTable<LdbSkillMaster>();
			SkillMaster.Data skill = lsm.GetSkill(skill_id);
			LdbSkillMaster.Category scat = lsm.GetSkillCategory(skill_id);
			// Skills of the GOAL, HE and FK categories are recorded in goal_skill so a goal by the
			// same player can show the skill.
			if(scat == LdbSkillMaster.Category.GOAL || scat == LdbSkillMaster.Category.HE || scat == LdbSkillMaster.Category.FK)
			{
				goal_skill.SetSkill(skill_id, (LANTEBEX.TEAM_SIDE)side, ridx);
			}

			_skillPanel.SetSkillID(skill_id);
			_camera.Skill(pos);
			pos.y = 0;
			CreateSkillEffect(skill_id, pos);
			// _pauseSkill is set to 2 here; the pause check in Update runs on it.
			_pauseSkill = 2;

			// チュートリアル用スキル発動ステージ更新
			if(tutorial_skill == 0)
			{
				tutorial_skill = 1;
			}
			break;
		case 2:
			break;
		case 3:
			break;
		}
	}

	/// <summary>
	/// The plugin time is divided by 30 and rounded to whole seconds, then split into minutes and
	/// seconds. Example: 5430 gives 181, so m is 3 and s is 1.
	/// </summary>
	private void GetMatchClock(out int m, out int s)
	{
		LANTEBEX_MatchClock clock = NativeMatchPlugin.GetMatchClock();
		m = (int)Mathf.Floor(Mathf.Round(clock.time / (float)30) / (float)60);
		s = (int)(Mathf.Round(clock.time / (float)30) % (float)60);
	}

	/// <summary>
	/// Same split as GetMatchClock, plus 45 minutes in the second half.
	/// </summary>
	private void GetTotalClock(out int m, out int s)
	{
		LANTEBEX_MatchClock clock = NativeMatchPlugin.GetMatchClock();
		m = (int)Mathf.Floor(Mathf.Round(clock.time / (float)30) / (float)60);
		s = (int)(Mathf.Round(clock.time / (float)30) % (float)60);
		MATCH_PHASE phase = (MATCH_PHASE)NativeMatchPlugin.GetPhase();
		m += (phase == MATCH_PHASE.SECOND_HALF) ? 45 : 0;
	}
	
	private void ResetFirstHarfClock()
	{
		first_harf_clock_m = 0;
		first_harf_clock_s = 0;
	}
	
	private void SetFirstHarfClock()
	{
		MATCH_PHASE phase = (MATCH_PHASE)NativeMatchPlugin.GetPhase();
		if(phase == MATCH_PHASE.FIRST_HALF)
		{
			int m, s;
			GetMatchClock(out m, out s);
			first_harf_clock_m = m;
			first_harf_clock_s = s;
		}
	}
	
	/// <summary>
	/// In the second half the recorded first-half minutes and seconds are added separately.
	/// Example: 45:30 recorded and 2:10 now gives m 47 and s 40.
	/// </summary>
	private void GetTotalClockEx(out int m, out int s)
	{
		LANTEBEX_MatchClock clock = NativeMatchPlugin.GetMatchClock();
		m = (int)Mathf.Floor(Mathf.Round(clock.time / (float)30) / (float)60);
		s = (int)(Mathf.Round(clock.time / (float)30) % (float)60);
		MATCH_PHASE phase = (MATCH_PHASE)NativeMatchPlugin.GetPhase();
		m += (phase == MATCH_PHASE.SECOND_HALF) ? first_harf_clock_m : 0;
		s += (phase == MATCH_PHASE.SECOND_HALF) ? first_harf_clock_s : 0;
	}

	/// <summary>
	/// Updates currTimeSpan and the displayed time; prevTimeSpan keeps the previous value, so
	/// (prev, curr] is the time passed this step.
	/// </summary>
	private void Update_MatchExec_Clock()
	{
		int m, s;
		GetMatchClock(out m, out s);

		//妙な加算をしているせいで徐々に試合時間が短くなるので、ここで補正。
		if(prevTimeSpan < currTimeSpan) prevTimeSpan = currTimeSpan;

		currTimeSpan = new TimeSpan(0, m, s);

		MATCH_PHASE phase = (MATCH_PHASE)NativeMatchPlugin.GetPhase();
		if(phase == MATCH_PHASE.SECOND_HALF)
		{
			// Second-half clock values restart from zero, so 45 minutes are added to make
			// currTimeSpan a whole-match time.
			currTimeSpan += new TimeSpan(0, 45, 0);
		}

		_ui_manager.SetTime(m, s);
		_headCoach.UpdateTime(((phase != MATCH_PHASE.SECOND_HALF) ? m : m+45), s, 0);
		_headCoach.UpdateTime(((phase != MATCH_PHASE.SECOND_HALF) ? m : m+45), s, 1);
	}

	/// <summary>
	/// Checks each of the opponent's tactical commands against this step's time window.
	/// </summary>
	private void Update_MatchExec_EnemyTactics()
	{
		LdbGame.TeamInfo op_team_info = _ldbGame.op_team_info;
		for(int i = 0; i < op_team_info.tactical_cmd.Length; ++i)
		{
			InvokeEnemeyTactics(op_team_info.tactical_cmd[i]);
		}
	}

	private void InvokeEnemeyTactics(LdbGame.TacticalCommand cmd)
	{
		// A command's start or end fires only when its time falls inside (prev, curr]. Example:
		// prev 10:00, curr 10:01 and start 10:01 fire once; on the next step prev is 10:01, so it
		// does not fire again.
		if(prevTimeSpan < cmd.start_time && cmd.start_time <= currTimeSpan)
		{
			_ui_manager.InvokeEnemyTactics(true, cmd.command);
		}
		
		if(prevTimeSpan < cmd.end_time && cmd.end_time <= currTimeSpan)
		{
			_ui_manager.InvokeEnemyTactics(false, cmd.command);
		}
	}

	private void Update_MatchExec_EnemyHCOSkill()
	{
	}
	
	private void InvokeEnemeyHCOSkill(LdbGame.HeadCoachCommand cmd)
	{
	}

	private void Update_MatchExec_Goal()
	{
	}

	/// <summary>
	/// Acts only when a flare object exists and the weather production id is one of the two listed
	/// values; a weather_mode option of 1 keeps it off when asked to turn on.
	/// </summary>
	private void SetFlare(bool b)
	{
		int _weather_info_production_id = _ldbGame.WeatherInfomation.production_id;
		if (_flare != null && (_weather_info_production_id == 6 || _weather_info_production_id == 7))
		{
			if (b && _flare.activeSelf == false)
			{
				LdbOption ldbOption = LDBManager.Instance.GetTable<LdbOption>();
				if (ldbOption.weather_mode == 1)
					_flare.SetActive(false);
				else
					_flare.SetActive(true);
			}
			else if (!b && _flare.activeSelf == true)
				_flare.SetActive(false);
		}
	}

	/// <summary>
	/// Polls both sides for a defense-gauge change and starts the matching coroutine; changed holds
	/// the answer for the last side polled, which the caller uses to end its step loop.
	/// </summary>
	private bool Update_MatchExec_DefenseGauge()
	{
		bool changed = false;
		for (int side = 0; side < 2; ++side)
		{
			int skill_id = -1;
			float value = 0;
			int message_type = 0;
			float subValue = 0;
			float subValueTime = 1.0f;
			float subValueDelay = 1.0f;
			int type = 0;
			bool enableStockGuts = false;
			
			changed = NativeMatchPlugin.Plugin_GetDefenseChangeValue(side, ref skill_id, ref value, ref message_type, ref subValue, ref subValueTime, ref subValueDelay, ref type, ref enableStockGuts);
			if (changed)
			{
				// A non-negative change while the opposite side is in defense break plays the
				// break effect only when _isHikari is set; any other change updates the gauge
				// value.
				if (value >= 0 && _isDefenseBreak[(side == 0) ? 1 : 0])
				{
					if (_isHikari)
					{
						StartCoroutine(_effectDefenseBreak(side, skill_id, message_type, value, subValueTime, subValueDelay, subValue));
					}
				}
				else
				{
					StartCoroutine(_changeDefenseValue(side, skill_id, message_type, value, subValueTime, subValueDelay, subValue, enableStockGuts));
				}
			}
		}

		// For the attacking side, the break effect is shown while the defender is broken and no
		// HCO animation is playing.
		if (offense_side == 0)
		{
			bool f = _isDefenseBreak[(int)LANTEBEX.TEAM_SIDE.AWAY];
			_ui_manager.SetDefenseBreakEffect(f && !_pauseHCOAnim);
			if (f)
			{
				// _isHikari turns on once the attacker is in the opposite area during a break and
				// stays on until the break ends.
				if (isOppositeArea((int)LANTEBEX.TEAM_SIDE.HOME) == true)
					_isHikari = true;
			}
			else
				_isHikari = false;
		}
		else if (offense_side == 1)
		{
			bool f = _isDefenseBreak[(int)LANTEBEX.TEAM_SIDE.HOME];
			_ui_manager.SetDefenseBreakEffect(f && !_pauseHCOAnim);
			if (f)
			{
				if (isOppositeArea((int)LANTEBEX.TEAM_SIDE.AWAY) == true)
					_isHikari = true;
			}
			else
				_isHikari = false;
		}
		return changed;
	}

	/// <summary>
	/// Runs stage-specific tutorial prompts; stages with no case or an empty case do nothing.
	/// </summary>
	private void Update_MatchExec_Tutorial()
	{
		if(tutorial_stage < 0 || !Singleton<TutorialManager>.Instance) { return; }

		switch(tutorial_stage)
		{
		case 0:
			//-- シュートボタン表示 --
			if(!is_shoot)
			{
				// Stage 0 shows each button prompt at most once: shoot when home is in the penalty
				// area, press when away attacks past z -5 in the first half or z 5 in the second.
				if(isPenaltyArea((int)TEAM_SIDE.HOME))
				{
					is_shoot = true;
					StartCoroutine(TutorialShootButton());
				}
			}

			//-- プレスボタン表示 --
			if(!is_press)
			{
				MATCH_PHASE phase = (MATCH_PHASE)NativeMatchPlugin.GetPhase();
				if(
				(phase == MATCH_PHASE.FIRST_HALF && _ball.GetPosition().z < -5 )
				||
				(phase == MATCH_PHASE.SECOND_HALF && _ball.GetPosition().z > 5)
				)
				{
					if(NativeMatchPlugin.Plugin_GetOffenseSide() == 1)
					{
						is_press = true;
						StartCoroutine(TutorialPressButton());
					}
				}
			}
			break;
		case 1:
			// When num_defense_dec reaches 3 the gauge prompt starts and the counter moves to 4,
			// so it fires once.
			if(num_defense_dec == 3)
			{
				StartCoroutine(TutorialStage1_DefenseGauge());
				num_defense_dec++;
			}
			// Flags go from 1 to 2 as their coroutines start, so each break prompt plays once.
			if(tutorial_defense_break_away == 1)
			{
				StartCoroutine(TutorialStage1_DefenseBreakAway());
				tutorial_defense_break_away = 2;
			}
			if(tutorial_defense_break_home == 1)
			{
				StartCoroutine(TutorialStage1_DefenseBreakHome());
				tutorial_defense_break_home = 2;
			}
			break;
		case 2:
			if(num_defense_dec == 3)
			{
				StartCoroutine(TutorialStage2_DefenseGauge());
				num_defense_dec++;
			}
			break;
		case 3:
			break;
		case 4:
			// Stage 4 counts possessions won by home, from offense_side changing from 1 to 0.
			if(offense_side == 0 && prev_offense_side == 1)
			{
				num_ball_get++;
			}
			break;
		case 5:
			if(tutorial_skill == 1)
			{
				StartCoroutine(TutorialStage5_Skill());
				tutorial_skill = 2;
			}
			break;
		case 6:
			break;
		case 7:
			break;
		}
	}

	#region 31日

	/// <summary>
	/// Free-kick foul: panel, whistle and foul voice, then Restart after 1.5 seconds.
	/// </summary>
	private IEnumerator Update_Foul_FK_wait()
	{
		_ui_panel.StartFoul();

		if(SoundManager.Instance)
		{
			SoundManager.Instance.PlaySE( SoundManager.SeId.Whistle01 );
			SoundManager.Instance.PlaySE( SoundManager.SeId.VoiceFoul );

			MatchSound.SetFoul();
		}

		yield return new WaitForSeconds(1.5f);

		Restart();
	}

	private IEnumerator Update_Foul_PK_wait()
	{
		_ui_panel.StartFoul();

		if(SoundManager.Instance)
		{
			SoundManager.Instance.PlaySE( SoundManager.SeId.Whistle01 );
			SoundManager.Instance.PlaySE( SoundManager.SeId.VoiceFoul );

			MatchSound.SetFoul();
		}

		yield return new WaitForSeconds(1.5f);

		// The penalty path is the same as the free kick but turns on the shoot prompt before
		// restarting.
		_shootSprite.On();
		Restart();
	}

	#endregion


#region UI処理
	#region 選手情報
	/// <summary>
	/// Scans match events from newest to oldest and builds the scorer panel from the first home
	/// SCORE event found.
	/// </summary>
	private void FinishGoal()
	{
		int eventNum = NativeMatchPlugin.Plugin_GetMatchEventNum();
		for(int i = eventNum - 1; i >= 0; --i)
		{
			MatchEvent eventRecord = NativeMatchPlugin.Plugin_GetMatchEvent(i);

			if(eventRecord.team_side != TEAM_SIDE.HOME) { continue; }
			if(eventRecord.eventID != MATCH_EVENT_ID.SCORE) { continue; }
			int player_index = -1;
			int passer_index = 0;
			int paster_index = -1;
			int paster2_index = 0;
			NativeMatchPlugin.Plugin_GetOutOfPlayPlayer(ref player_index, ref passer_index, ref paster_index, ref paster2_index);

			//LDB更新データがライブなのとMatchInfoを更新することで、妙な実装が増えるのであくまでもLDBから RidX -> enum -> RidXの実装にしています。
			LdbGame.GamePlayer own_player;
			// Indices under 11 are starting players; higher ones index the bench after subtracting
			// 11. Example: scorer 13 selects my_bench_players[2].
			if (eventRecord.scorer < 11)
				own_player = _ldbGame.my_players[eventRecord.scorer];
			else
				own_player = _ldbGame.my_bench_players[eventRecord.scorer - 11];

			string scorerName = String.Empty;
			int scorerMstId = -1;
			int scorerPosition = -1;

			int scorerBonusPoint = 0;
			
			if (own_player.player_id >= 0)
			{
				PlayerMasterAsset pmdScorer = PlayerMasterManager.Instance.Get(own_player.player_id);
				scorerName = pmdScorer.name_s;
				scorerPosition = pmdScorer.position;
				scorerMstId = pmdScorer.player_id;
			}
			string assisterName = String.Empty;
			int assisterPosition = -1;
			int assisterMstId = -1;
			PlayerMasterAsset pmdAssister;
			// A negative assist index means no assist, leaving the name empty and the ids at -1.
			if (eventRecord.assist >= 0)
			{
				if (eventRecord.assist < 11)
					own_player = _ldbGame.my_players[eventRecord.assist];
				else
					own_player = _ldbGame.my_bench_players[eventRecord.assist - 11];

				if (own_player.player_id >= 0)
				{
					pmdAssister = PlayerMasterManager.Instance.Get(own_player.player_id);

					assisterName = pmdAssister.name_s;
					assisterPosition = pmdAssister.position;
					assisterMstId = pmdAssister.player_id;
				}
			}

			int assisterBonusPoint = 0;
			
			// Bonus points are computed only in competition mode and only for players listed as
			// bonus players; others get 0.
			if(_ldbCompetition.IsBonusPlayer(scorerMstId) && _ldbGame.game_mode == LdbGame.GameMode.COMPETITION)
			{
				scorerBonusPoint   = CalcGoalBonusPoint(eventRecord.scorer);
			}
			if(_ldbCompetition.IsBonusPlayer(assisterMstId) && _ldbGame.game_mode == LdbGame.GameMode.COMPETITION)
			{
				assisterBonusPoint = CalcAssistBonusPoint(eventRecord.assist);
			}
			_ui_manager.ShowPlayer(eventRecord.team_side, scorerName, scorerPosition, player_index, scorerBonusPoint, assisterName, assisterPosition, passer_index, assisterBonusPoint);
			break;//有効なゴールが見つかった最初の証言だけ取ればok
		}
	}
	
	/// <summary>
	/// The special bonus for this player's id, level, parameter bonus and plus points is scaled by
	/// the competition's goal constant and rounded up. Example: 12.3 becomes 13.
	/// </summary>
	private int CalcGoalBonusPoint(int playerIndex)
	{
		LdbCompetition.CONSTANT_DATA constant_data = _ldbCompetition.constant_data;

		int mstId				= GetPlayerMstId(playerIndex);
		int level				= GetPlayerLevel(playerIndex);
		int paramBonus			= GetPlayerParamBonus(playerIndex);
		int plusPoint			= GetPlayerPlusPoint(playerIndex);
		int goalBonus = Mathf.CeilToInt(GetSpecialBonus(mstId, level, paramBonus, plusPoint) * constant_data.sp_player_goal);
		
		return goalBonus;
	}
	
	//アシストしたのが特別選手だったらポイント付与
	private int CalcAssistBonusPoint(int playerIndex)
	{
		LdbCompetition.CONSTANT_DATA constant_data = _ldbCompetition.constant_data;
		
		int mstId				= GetPlayerMstId(playerIndex);
		int level				= GetPlayerLevel(playerIndex);
		int paramBonus			= GetPlayerParamBonus(playerIndex);
		int plusPoint			= GetPlayerPlusPoint(playerIndex);
		// Same calculation as the goal bonus, scaled by the assist constant instead.
		int assistBonus = Mathf.CeilToInt(GetSpecialBonus(mstId, level, paramBonus, plusPoint) * constant_data.sp_player_asist);

		return assistBonus;
	}
	#endregion

#endregion
}
