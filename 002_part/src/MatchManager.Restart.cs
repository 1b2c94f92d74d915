/*
 * Restarts a match and applies or removes a head-coach weather skill. The restart coroutine raises
 * the restart pause flag and resets the plugin, scenes, players, camera and sound. It then reseeds
 * offense, combo and defense state for both sides, clears the pause and returns to play. Each
 * weather handler resolves the skill's target side and players, toggles the weather correction,
 * recomputes maximum defense and refreshes that side's gauge.
 */
#define MATCHMANAGER_LOG

using System.Collections;

using System.Collections.Generic;





using UnityEngine;






using LANTEBEX;












/// <summary>

/// 試合マネージャー

/// </summary>

public partial class MatchManager : MonoBehaviour

{
	delegate void Act();

	enum State
	{
		Initialize,// 初期化中
		Inplay,// 試合中
		Outofplay,// 中断中
	}

	/// <summary>
	/// There is no wait before yield break, so the whole reset finishes in the coroutine's first
	/// step.
	/// </summary>
	IEnumerator _restart()
	{
		_pauseRestart = true;
		_pauseSkill = 0;
		_pauseDefense = false;
		_pauseRetire = false;
		_pauseHCOAnim = false;

		NativeMatchPlugin.Restart();
		_shootSprite.Restart();		// キックシーン
		_pressSprite.Restart();		// プレスシーン
		Restart_Update();

		gameObject.GetComponent<MatchManagerPlayer>().__Update( my_players, op_players );		// 選手

		_camera.Restart();			// カメラ
		MatchSound.RestartCK();

		// 攻撃サイドを格納
		offense_side = NativeMatchPlugin.Plugin_GetOffenseSide();
		// The previous side is set equal to the current one, so no offense change is seen right
		// after a restart.
		prev_offense_side = offense_side;
		NativeMatchPlugin.Plugin_ClearComboCount( 0 );
		NativeMatchPlugin.Plugin_ClearComboCount( 1 );

		// 監督スキル
		_defenseValue.Initialize();
		ChangeDefenseGauge( 0 );
		ChangeDefenseGauge( 1 );

		_pauseRestart = false;
		_state = State.Inplay;
		yield break;
	}

	void OnEnableHCOWeather( int team )
	{
		int side = (int)_headCoach.GetSkillTargetTeam( team );
		List<int> added_regular_indiceses = _headCoach.GetSkillTargetPlayerIndiceds( team );
		// The weather correction gets a copy of the list, not the head coach's own list.
		List<int> indiceses_tmp = new List<int>( added_regular_indiceses );

		EnableWeatherCorrect( side, indiceses_tmp );

		// ディフェンス　天候による補正を無効化し、MAXディフェンス最新値を保存
		CalcDefenseMaxValueWithoutWeatherEffect( (USER_SIDE)side, team, true );

		// ディフェンスゲージも更新
		ChangeDefenseGauge( side );
	}

	void OnDisableHCOWeather( int team )
	{
		int side = (int)_headCoach.GetSkillTargetTeam( team );
		List<int> added_regular_indiceses = _headCoach.GetSkillTargetPlayerIndiceds( team );
		List<int> indiceses_tmp = new List<int>( added_regular_indiceses );

		DisableWeatherCorrect( side, indiceses_tmp );
		// ディフェンス　天候による補正を無効化し、MAXディフェンス最新値を保存
		CalcDefenseMaxValueWithoutWeatherEffect( (USER_SIDE)side, team, false );

		// ディフェンスゲージも更新
		ChangeDefenseGauge( side );

	}
}
