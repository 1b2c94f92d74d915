/*
 * Holds the match manager's constants, the scene objects wired in from the prefab, and the running
 * state of a match. Most per-player data is kept in arrays indexed first by team side (0 or 1) and
 * then by player slot (0 to PLAYER_NUM − 1). NewIsikiCorrect fills the one jagged array while the
 * fields are being initialized. DefenseGaugeManager passes gauge calls on to the gauge of each
 * side and skips any side whose gauge is not assigned.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LANTEBEX;

/// <summary>
/// 試合マネージャー：フィールド定義
/// </summary>
public partial class MatchManager : MonoBehaviour
{
	#region 定数

	/// <summary>
	/// Sets the second dimension of every [2, PLAYER_NUM] array below, so changing it resizes all
	/// of them.
	/// </summary>
	public const int PLAYER_NUM = 11;						// 1チームの出場選手数

	// ステータス補正レベル（1%刻み、DEFAULT が等倍）
	private const int PARAM_CORRECT_LEVEL_MIN = 0;
	/// <summary>
	/// With 1% steps, the range 0 to 200 covers 0% to 200% of a status; a level of 150 means one
	/// and a half times the base value.
	/// </summary>
	private const int PARAM_CORRECT_LEVEL_MAX = 200;
	private const int PARAM_CORRECT_LEVEL_DEFAULT = 100;

	/// <summary>
	/// Also sets the length of each inner array of isikiCorrect.
	/// </summary>
	private const int ISIKI_CORRECT_NUM = 12;				// 意識補正の数（PluginPlayer_SetPersonalParamCorrect の引数）

	#endregion

	#region プレハブで設定するオブジェクト

	public InGameUIManager _ui_manager;
	public MatchUIPanel _ui_panel;
	public MatchSkillPanel _skillPanel;
	public MatchBall _ball;
	public MatchCamera _camera;
	public Camera _ui_camera;
	public DefenseValue _defenseValue;
	public ShootSprite _shootSprite;
	public PressSprite _pressSprite;
	public HeadCoachButtonUIController _hcoBtnController;
	public HeadCoachButtonUIController _hcoEnemyController;
	public GameObject _flare;
	public GameObject _tapToStart;
	public GameObject[] prefab_SkillEffect;					// SkillMaster.Type ごとのスキル演出
	/// <summary>
	/// Because the field is serialized, values set in the inspector replace this initializer when
	/// Unity deserializes the prefab.
	/// </summary>
	[SerializeField]
	private DefenseGaugeManager _defenseGaugeManager = new DefenseGaugeManager();

	// チュートリアル（ステージ3）用ボタン
	public GameObject tutorial_stage3_button_panel;
	public GameObject tutorial_stage3_button_fast;
	public GameObject tutorial_stage3_button_slow;
	public GameObject tutorial_stage3_button_rside;
	public GameObject tutorial_stage3_button_lside;

	#endregion

	#region 試合データ

	private LdbGame _ldbGame;
	private LdbCompetition _ldbCompetition;
	private LdbGame.GamePlayer[] my_players;
	private LdbGame.GamePlayer[] op_players;
	private HeadCoach _headCoach = new HeadCoach();
	private List<LdbGame.StockPlayer> _stockPlayer = new List<LdbGame.StockPlayer>();

	private State _state = State.Initialize;
	/// <summary>
	/// Holds one score for each of the two side indices.
	/// </summary>
	private int[] _score = new int[2];
	private int _retryCount = 0;

	// 一時停止（_initialize が終わるまでは試合を進めない）
	private bool _pauseRestart = true;
	/// <summary>
	/// Each pause cause has its own flag, so clearing one does not resume a match that another
	/// still holds paused.
	/// </summary>
	private bool _pauseDefense = false;
	private bool _pauseTutorial = false;
	private bool _pauseRetire = false;
	private bool _pauseHCOAnim = false;
	private float _pauseSkill = 0.0f;						// スキル演出の残り時間

	// ボールタッチ
	private SCENE_EVENT_TYPE ballTouch_type = SCENE_EVENT_TYPE.NONE;
	private int ballTouch_actorType = 0;
	private TEAM_SIDE ballTouch_side = TEAM_SIDE.NONE;
	/// <summary>
	/// Player index -1 and TEAM_SIDE.NONE are the starting values before any ball touch has been
	/// recorded.
	/// </summary>
	private int ballTouch_ridx = -1;
	private TEAM_SIDE ballTouch_lastSide = TEAM_SIDE.NONE;
	private int ballTouch_lastRidx = -1;
	private goalSkill goal_skill;
	private int _playerSkillState = 0;

	/// <summary>
	/// Starts at -1, which is not a side index, so the first offense side never matches the
	/// starting value.
	/// </summary>
	private int offense_side = -1;
	private int prev_offense_side = -1;

	// 時計
	private TimeSpan prevTimeSpan = TimeSpan.Zero;
	private TimeSpan currTimeSpan = TimeSpan.Zero;
	private int first_harf_clock_m = 0;
	private int first_harf_clock_s = 0;

	// ボールの軌跡
	private IEnumerator reset_trailrenderer;
	private bool is_reset_trail = false;

	#endregion

	#region ディフェンス

	private bool[] _isDefenseBreak = new bool[2];
	private float[] _defenseValueFinal = new float[2];
	private float[] _defenseChangeValueMax = new float[2];
	private int[] _comboMax = new int[2];
	private int[] _defenseBreakMax = new int[2];
	private bool _isHikari = false;
	private bool _npcDfCorrection = false;
	private float[,] _stamenOffense = new float[2, PLAYER_NUM];
	private float[,] _stamenDefense = new float[2, PLAYER_NUM];
	private float[] _benchOffense = new float[2];
	private float[] _benchDefense = new float[2];

	#endregion

	#region 補正

	private float[] halftimeRecoveryHpRate = new float[2];
	private float[] halftimeRecoveryDefenseGauge = new float[2];
	private float[] halftimeRecoveryHpRateCorrect = { 1.0f, 1.0f };
	private float[] halftimeRecoveryDefenseGaugeCorrect = { 1.0f, 1.0f };

	private float[,] foulRateCorrect = new float[2, PLAYER_NUM];
	private float[,] offenseCorrectMul = new float[2, PLAYER_NUM];
	private float[,] defenseCorrectMul = new float[2, PLAYER_NUM];
	private float[,] offenseCorrectAdd = new float[2, PLAYER_NUM];
	private float[,] defenseCorrectAdd = new float[2, PLAYER_NUM];
	private float[,] offenseRetryCorrect = new float[2, PLAYER_NUM];
	private float[,] defenseRetryCorrect = new float[2, PLAYER_NUM];
	/// <summary>
	/// A field initializer cannot run nested loops inline, so it calls a static builder; this gives
	/// every side and slot its own array.
	/// </summary>
	private int[,][] isikiCorrect = NewIsikiCorrect();

	// 特性スキルの回避
	private bool[,] avoidCondition = new bool[2, PLAYER_NUM];
	private bool[,] avoidStatus = new bool[2, PLAYER_NUM];
	private float[,] avoidStamina = new float[2, PLAYER_NUM];

	// 天候
	private int[,] weatherResistanceId = new int[2, PLAYER_NUM];
	/// <summary>
	/// The third dimension has one slot for each value of SKILL_TYPE, counted from the enum when
	/// the object is built.
	/// </summary>
	private int[,,] weatherCorrectSkill = new int[2, PLAYER_NUM, Enum.GetValues(typeof(SKILL_TYPE)).Length];
	private float[,] weatherCorrectStanina = new float[2, PLAYER_NUM];
	private int[,] weatherCorrectCondition = new int[2, PLAYER_NUM];
	/// <summary>
	/// Likewise, there is one slot for each value of SKILL_PLAYER_STATUS.
	/// </summary>
	private int[,,] weatherCorrectParameter = new int[2, PLAYER_NUM, Enum.GetValues(typeof(SKILL_PLAYER_STATUS)).Length];
	private float[,] weatherCorrectOffenseMul = new float[2, PLAYER_NUM];
	private float[,] weatherCorrectDefenseMul = new float[2, PLAYER_NUM];
	private float[,] weatherCorrectOffenseBase = new float[2, PLAYER_NUM];
	private float[,] weatherCorrectDefenseBase = new float[2, PLAYER_NUM];
	private bool[] _hcoWeatherDisabled = new bool[2];		// 監督スキルで天候補正を無効化中

	// 天候耐性Lv（特性スキルの rate が添字）: 0 耐性なし、1 半減、2 無効
	private WeatherResistance[] weatherResistanceTable = {
		new WeatherResistance(1.0f, 0),
		new WeatherResistance(0.5f, 1),
		new WeatherResistance(0.0f, 2),
	};

	#endregion

	#region チュートリアル

	private int tutorial_stage = -1;
	private bool hasFinishedTutorial = false;
	private bool is_shoot = false;
	private bool is_press = false;
	private int num_ball_get = 0;
	private int num_defense_dec = 0;
	private int tutorial_defense_break_home = 0;
	private int tutorial_defense_break_away = 0;
	private int tutorial_skill = 0;
	private bool tutorialShootButtonClicked = false;
	private bool tutorialPressButtonClicked = false;

	#endregion

	#region 監督スキル

	private int coolTimeMax = 0;
	private int timeBef = 0;
	private int startTime = 0;
	private bool hasHCOButtonCharged = true;

	private int coolTimeMaxEnemyHCOS = 0;
	private int startTimeEnemyHCOS = -1;
	private int timeBefEnemy = -1;
	private bool hasHCOSEnemy = false;
	private bool hasHCOEnemyCharge = true;

	#endregion

	/// <summary>
	/// Builds a 2 × PLAYER_NUM grid in which each cell is a new, zero-filled
	/// int[ISIKI_CORRECT_NUM]. With the current constants that makes 22 arrays of 12 ints each. The
	/// method must be static because it runs from a field initializer, before the instance exists.
	/// </summary>
	private static int[,][] NewIsikiCorrect()
	{
		int[,][] isiki = new int[2, PLAYER_NUM][];
		for (int s = 0; s < 2; ++s)
		{
			for (int i = 0; i < PLAYER_NUM; ++i)
			{
				isiki[s, i] = new int[ISIKI_CORRECT_NUM];
			}
		}
		return isiki;
	}

	/// <summary>
	/// 両チームのディフェンスゲージ（DefenseGaugeNew を _side の順に持つ）
	/// </summary>
	[Serializable]
	private class DefenseGaugeManager
	{
		/// <summary>
		/// Both entries are null until assigned, normally through the serialized
		/// _defenseGaugeManager.
		/// </summary>
		public DefenseGaugeNew[] gauges = new DefenseGaugeNew[2];

		/// <summary>
		/// Each wrapper quietly does nothing when the side's gauge is null. A side outside 0 or 1
		/// still throws an IndexOutOfRangeException.
		/// </summary>
		public void SetMax(int side, float max)			{ if (gauges[side] != null) gauges[side].SetMax(max); }
		public void SetValue(int side, float value)		{ if (gauges[side] != null) gauges[side].SetValue(value); }
		public void ResetValue(int side, float value)	{ if (gauges[side] != null) gauges[side].ResetValue(value); }
		public void AddValue(int side, float value)		{ if (gauges[side] != null) gauges[side].AddValue(value); }
		public void SetGuts(int side)					{ if (gauges[side] != null) gauges[side].SetGuts(); }
		public void ClearGuts(int side)					{ if (gauges[side] != null) gauges[side].ClearGuts(); }
	}
}
