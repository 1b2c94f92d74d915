/*
 * Drives one player card icon built from UI sprites and labels. Init resolves the card's master
 * data and paints the frame, inner window, rarity overlay, position plate, skill label, stats and
 * face, and UpdateInformation refreshes the values that change. Update then animates the icon from
 * a clock that every instance shares through the static change_time: every 1.5 s it flips the
 * name/number slot, the rotating info slot, the lock icon, the marks and the special bonus, and it
 * steps a rarity glint. Each switchable part is hidden in one of two ways, chosen by
 * use_set_active_on_update: SetActive, or staying active while parked hide_offset units to the
 * right of the position CollectInfo recorded in Awake. Data comes from UI_get_comm_datas, the
 * master tables and ModelManager, through queries keyed by a master id derived from player_id.
 */
using UnityEngine;
using System.Reflection;
using System;

/// <summary>
/// プレイヤーアイコン.
/// </summary>
public class PlayerIconBase : MonoBehaviour
{
	//----------Local Static Private Member Variables--------
	#region Local Static Private Member Variables
	public static Color[] col_skill_effect = new Color[3] { new Color(0f, 0f, 0f, 1f), new Color(68f/255f, 204f/255f, 0f, 1f), new Color(0f, 85f/255f, 1f, 1f) };
	
	public static Color[] WarningColor = new Color[2]{ 
		new Color(240f/255f,206f/255f,0f,1f),
		new Color(255f/255f,0f/255f,0f,1f)
	};

	// 選手タイプ.
	public static string[] spname_win_frame = new string[3] {
		"PL_icon_plate_common_frame_POW"	// パワー.
		, "PL_icon_plate_common_frame_SPD"	// スピード.
		, "PL_icon_plate_common_frame_TEC"	// テクニック.
	};

	// サポートアイテム(類義語).
	public static string spname_win_frame_type_X = "PL_icon_plate_common_frame_supporter";

	// スポンサー選手.
	public static string spname_win_frame_sponser = "PL_icon_plate_common_frame_sp";

	// 御三家.
	public static string spname_win_frame_misanga = "PL_icon_plate_common_frame_EQ";

	// 選手タイプ.
	public static string[] spname_win_inner = new string[3] {
		"PL_icon_plate_common_inner_POW"	// パワー.
		, "PL_icon_plate_common_inner_SPD"	// スピード.
		, "PL_icon_plate_common_inner_TEC"	// テクニック.
	};

	// サポートアイテム(類義語).
	public static string spname_win_inner_type_X = "PL_icon_plate_common_inner_supporter";

	// スポンサー選手.
	public static string spname_win_inner_sponser = "PL_icon_plate_common_inner_sp";
	
	// コーチ選手.
	public static string spname_win_inner_coach = "PL_icon_plate_common_inner_co";
	
	// 監督代行用のコーチ選手.
	public static string spname_win_inner_coach_for_hco = "PL_icon_plate_common_inner_co";

	// スキルコーチ.
	public static string spname_win_inner_skill_coach = "PL_icon_plate_common_inner_skill_coach";

	// 限界突破コーチ.
	public static string spname_win_inner_limit_break_coach = "PL_icon_plate_common_inner_lb";

	// 御三家.
	public static string spname_win_inner_misanga = "PL_icon_plate_common_inner_POW";

	// 選手タイプ x レアリティ [rarity][type].
	public static string[,] spname_win_in_reality = new string[ 10, 3 ] {
		{ "","","" }	// ★1.
		, { "PL_icon_pat_rare_2_POW","PL_icon_pat_rare_2_SPD","PL_icon_pat_rare_2_TEC" }	// ★2.
		, { "PL_icon_pat_rare_3_POW","PL_icon_pat_rare_3_SPD","PL_icon_pat_rare_3_TEC" }	// ★3.
		, { "PL_icon_pat_rare_4_POW","PL_icon_pat_rare_4_SPD","PL_icon_pat_rare_4_TEC" }	// ★4.
		, { "PL_icon_pat_rare_5_POW","PL_icon_pat_rare_5_SPD","PL_icon_pat_rare_5_TEC" }	// ★5.
		, { "PL_icon_pat_rare_6_pow","PL_icon_pat_rare_6_spe","PL_icon_pat_rare_6_tch" }	// ★6.
		, { "PL_icon_pat_rare_7_pow","PL_icon_pat_rare_7_spe","PL_icon_pat_rare_7_tch" }	// ★7.
		, { "PL_icon_pat_rare_8_pow","PL_icon_pat_rare_8_spe","PL_icon_pat_rare_8_tch" }	// ★8.
		, { "PL_icon_pat_rare_9_pow","PL_icon_pat_rare_9_spe","PL_icon_pat_rare_9_tch" }	// ★9.
		, { "PL_icon_pat_rare_10_pow","PL_icon_pat_rare_10_spe","PL_icon_pat_rare_10_tch" }	// ★10.
	};

	// コーチ用 [rarity].
	public static string[] spname_win_in_reality_coach = new string[ 10 ] {
		"","","PL_icon_pat_rare_3_co","PL_icon_pat_rare_4_co","PL_icon_pat_rare_5_co"	// ★5.
		, "PL_icon_pat_rare_6_co"	// ★6.
		, "PL_icon_pat_rare_7_co"	// ★7.
		, "PL_icon_pat_rare_8_co"	// ★8.
		, "PL_icon_pat_rare_9_co"	// ★9.
		, "PL_icon_pat_rare_10_co"	// ★10.
	};

	// スキルコーチ用.
	public static string[] spname_win_in_reality_skill_coach = new string[ 10 ] {
		"","PL_icon_pat_rare_2_skill_coach","PL_icon_pat_rare_3_skill_coach","PL_icon_pat_rare_4_skill_coach","PL_icon_pat_rare_5_skill_coach"	// ★5.
		, "PL_icon_pat_rare_6_skill_coach"	// ★6.
		, "PL_icon_pat_rare_7_skill_coach"	// ★7.
		, "PL_icon_pat_rare_8_skill_coach"	// ★8.
		, "PL_icon_pat_rare_9_skill_coach"	// ★9.
		, "PL_icon_pat_rare_10_skill_coach"	// ★10.
	};

	// スポンサー用.
	public static string[] spname_win_in_reality_sponser = new string[ 10 ] {
		"","","PL_icon_pat_rare_3_sp","PL_icon_pat_rare_4_sp","PL_icon_pat_rare_5_sp"	// ★5.
		, "PL_icon_pat_rare_6_sp"	// ★6.
		, "PL_icon_pat_rare_7_sp"	// ★7.
		, "PL_icon_pat_rare_8_sp"	// ★8.
		, "PL_icon_pat_rare_9_sp"	// ★9.
		, "PL_icon_pat_rare_10_sp"	// ★10.
	};

	// 監督代行用.
	public static string[] spname_win_in_reality_coach_for_hco = new string[ 10 ] {
		"","","PL_icon_pat_rare_3_co","PL_icon_pat_rare_4_co","PL_icon_pat_rare_5_co"	// ★5.
		, "PL_icon_pat_rare_6_co"	// ★6.
		, "PL_icon_pat_rare_7_co"	// ★7.
		, "PL_icon_pat_rare_8_co"	// ★8.
		, "PL_icon_pat_rare_9_co"	// ★9.
		, "PL_icon_pat_rare_10_co"	// ★10.
	};

	// 限界突破コーチ用.
	public static string[] spname_win_in_reality_limit_break_coach = new string[ 10 ] {
		"","","PL_icon_pat_rare_3_lb","PL_icon_pat_rare_4_lb","PL_icon_pat_rare_5_lb"	// ★5.
		, "PL_icon_pat_rare_5_lb"	// ★6.
		, "PL_icon_pat_rare_5_lb"	// ★7.
		, "PL_icon_pat_rare_5_lb"	// ★8.
		, "PL_icon_pat_rare_5_lb"	// ★9.
		, "PL_icon_pat_rare_5_lb"	// ★10.
	};

	// 御三家用.
	public static string[] spname_win_in_reality_misanga = new string[ 10 ] {
		"","","PL_icon_pat_rare_3_eq","PL_icon_pat_rare_4_eq","PL_icon_pat_rare_5_eq"	// ★5.
		, "PL_icon_pat_rare_6_eq"	// ★6.
		, "PL_icon_pat_rare_7_eq"	// ★7.
		, "PL_icon_pat_rare_8_eq"	// ★8.
		, "PL_icon_pat_rare_9_eq"	// ★9.
		, "PL_icon_pat_rare_10_eq"	// ★10.
	};
	
	/// <summary>
	/// Panel depth groups. MAX is 4 and sizes the scalers array, one slot per group, and Init
	/// rescales each slot.
	/// </summary>
	protected enum E_PANEL_LAYER
	{
		BACK,
		MIDDLE,
		FORWARD,
		TOP,
		MAX
	};

	/// 誰と誰のボーナスカード.
	public enum E_BONUS
	{
		/// <summary>
		/// NONE is -1, so the zero-or-more bound check in SetBonusPlate skips it and leaves the
		/// sprite untouched.
		/// </summary>
		NONE = -1,
		COMP,		///コンプボーナス.
		CLEAR,		///クリアボーナス.
		/// <summary>
		/// ISSUE shares CLEAR's value 1, so both pick the second entry of sp_bonus_name. MAX
		/// follows ISSUE and is therefore 2, the length of that array.
		/// </summary>
		ISSUE = CLEAR,
		MAX,
	}

	/// スキル対象選手区分(使用しない).
	public enum E_SKILL_EFFECT_TYPE
	{
		NOT_USE,	///適用無し.
		KEYMAN,		///キーマン.
		FRIEND,		///仲良し.
	}

	/// <summary>
	/// Member order matters. Convert.ToInt32 of a value indexes spname_win_frame, spname_win_inner
	/// and the column of spname_win_in_reality, so POWER 0, SPEED 1 and TECHNIQUE 2 must match
	/// their POW, SPD, TEC order.
	/// </summary>
	protected enum E_PLAYER_TYPE
	{
		POWER,
		SPEED,
		TECHNIQUE
	};

	/// <summary>
	/// Values 0 to 8 index spname_posmark_base directly in SetPlayerPosition, so a new member needs
	/// a sprite name at the same index in that nine-entry array.
	/// </summary>
	public enum E_PLAYER_POSITION
	{
		FW,
		MF,
		DF,
		GK,
		CO,
		SP,
		HCO,
		SCO,
		EQ,
	};

	// 切り替える表示情報.
	public enum E_SWITCH_DISP_INFO_TYPE
	{
		/// <summary>
		/// SwitchDispInfo has cases for OFFENCE, DEFENCE, LEVEL, SKILL, NATIONALITY, STUDIED_COUNT,
		/// ORIGINAL_TEAM, COST, BONUS, BONUS_EX and SKILL_NAME. A slot set to DEFAULT, RARITY or
		/// GET_ORDER leaves its phase showing just the name or number and the position plate.
		/// </summary>
		DEFAULT,
		OFFENCE,
		DEFENCE,
		RARITY,
		COST,
		BONUS,
		BONUS_EX,	// 監督ボーナス.
		LEVEL,
		SKILL,
		GET_ORDER,
		NATIONALITY,
		ORIGINAL_TEAM,
		STUDIED_COUNT,
		SKILL_NAME,
	};

	
	/// <summary>
	/// ボーナス切り替え抗体登録.
	/// </summary>
	private delegate bool DispObject();
	#endregion // Local Static Private Member Variables
	
	//----------Member Variables-----------------------------
	#region Member Variabled
	/// <summary>
	/// 切り替え表示の選択肢数.
	/// </summary>
	public int select_genre_num;

	private const float default_size_x = 70f;
	private const float default_size_y = 70f;

	/// <summary>
	/// Phase shift for the offence/defence cycle, added to the clock before dividing by
	/// def_off_interval. At its default 0 the first flip comes just after 0.75 s, where the
	/// quotient passes 0.5 and Convert.ToInt32 starts rounding up.
	/// </summary>
	private float def_off_timer_offset;
	/// <summary>
	/// Current half of the two-phase cycle, 0 or 1. Phase 0 is the one that may show the number in
	/// place of the name, and the warnings.
	/// </summary>
	private int def_off_mode;
	/// <summary>
	/// Index into a rotation of select_genre_num + 1 phases, or 2 phases when select_genre_num is
	/// 0. Phase 0 is the warning phase, and phase k shows switch_disp_info2[k - 1].
	/// </summary>
	private int switch_disp_mode;
	/// <summary>
	/// Enables the timed SwitchDispInfo calls from Update. Init sets it from its argument and
	/// forces it off for TypeX cards.
	/// </summary>
	public bool is_use_def_off;
	/// <summary>
	/// Last computed blink phase of the favourite lock icon: 0 hidden, 1 shown.
	/// </summary>
	private int fav_lock_icon_mode;
	/// <summary>
	/// Turns on lock-icon blinking in Update. SetFavoriteLock(bool) sets it, and false also hides
	/// the icon at once.
	/// </summary>
	protected bool is_use_fav_lock_icon;
	/// <summary>
	/// Phase shift for the special-bonus blink, added to the clock the same way as
	/// def_off_timer_offset.
	/// </summary>
	private float special_effect_timer_offset;

	// 窓.
	public GameObject go_window_frame;
	public UISprite sp_window_frame;
	public GameObject go_window_inner;
	public UISprite sp_window_inner;
	public GameObject go_window_inner_rarity;
	public UISprite sp_window_inner_rarity;

	// 顔.
	public GameObject go_face;
	public UISprite sp_face;
	/// <summary>
	/// Atlas component owned by this icon, built around the loaded face texture. delegate_icon_face
	/// destroys the previous one before adding a new one, so repeated loads do not stack
	/// components.
	/// </summary>
	private UIAtlas at_face;
	/// <summary>
	/// Shared atlas that supplies the face sprite of Misanga cards, which skip the texture load.
	/// </summary>
	public UIAtlas at_player_icon;

	// 名前.
	public GameObject go_name;
	public UILabel label_name;

	// 背番号.
	public GameObject go_seson;
	public UILabel label_seson;
	/// <summary>
	/// Set through ShowSeson. When it is false, or go_seson is missing, DispNameWithSeson keeps the
	/// name up in both phases.
	/// </summary>
	private bool is_show_seson;

	// ポジション.
	public GameObject go_posmark_base;
	public UISprite sp_posmark_base;

	// スキル.
	public GameObject go_skill_icon;
	public UISprite sp_skill_icon;
	public UILabel label_skill;

	// キーマン / 仲良し / プラン.
	public GameObject go_keyman_mark;
	public GameObject go_friend_mark;
	/// <summary>
	/// While true, Update flips the keyman mark on the kf_mark cycle. The friend, bench keyman and
	/// plan flags below do the same for their marks with the same timing, so marks enabled together
	/// blink in step.
	/// </summary>
	protected bool is_blink_keyman_mark;
	protected bool is_blink_friend_mark;
	public GameObject go_bench_keyman_mark;
	protected bool is_blink_bench_keyman_mark;
	public GameObject go_plan_mark;
	protected bool is_blink_plan_mark;

	// レベル.
	public GameObject go_level;
	public UILabel label_level;
	public GameObject go_level_offset;
	public GameObject go_level_max_offset;
	/// <summary>
	/// num_level and num_level2 are alternative number widgets. SetPlayerLevel uses the first one
	/// that is assigned, together with the matching _max widget for the level-cap display.
	/// </summary>
	public PlayerIconDisplayNumber num_level;
	public PlayerIconDisplayNumber2 num_level2;
	public PlayerIconDisplayNumber num_level_max;
	public PlayerIconDisplayNumber2 num_level2_max;

	// レアリティ.
	public GameObject go_reality;
	public UISprite sp_reality;

	// スタミナ.
	public GameObject go_stamina_gauge;

	// オフェンス.
	public GameObject go_offence;
	public UILabel label_offence;
	public GameObject go_offence_offset;
	public PlayerIconDisplayNumber num_offence;
	public PlayerIconDisplayNumber2 num_offence2;

	// ディフェンス.
	public GameObject go_defence;
	public UILabel label_defence;
	public GameObject go_defence_offset;
	public PlayerIconDisplayNumber num_defence;
	public PlayerIconDisplayNumber2 num_defence2;

	// ボーナス.
	public GameObject go_bonus;
	public UILabel label_bonus;
	public GameObject go_bonus_offset;
	public PlayerIconDisplayNumber num_bonus;
	public PlayerIconDisplayNumber2 num_bonus2;
	/// <summary>
	/// Shown in place of the bonus number once the limit break count reaches LIMIT_BRAKE_COUNT_MAX.
	/// </summary>
	public GameObject go_limit_brake_max;

	// 所属国.
	public GameObject go_nationality;
	public UILabel label_nationality;

	// 所属チーム.
	public GameObject go_team;
	public UILabel label_team;

	// 留学数.
	public GameObject go_studied;
	public UILabel label_studied;

	// コスト.
	public GameObject go_cost;
	public GameObject go_cost_offset;
	public PlayerIconDisplayNumber2 num_cost;

	// 特別ボーナス.
	public GameObject go_special_effect;
	public GameObject go_special_effect_offset;
	public PlayerIconDisplayNumber2 num_special_effect;
	public GameObject go_special_effect_frame;

	// スキル名.
	public GameObject go_skill_name;
	public UILabel label_skill_name;

	// お気に入りロック.
	public GameObject go_fav_lock_icon;

	// コンプボーナス.
	public GameObject go_comp_bonus;
	public UISprite sp_comp_bonus;

	// マスク.
	public GameObject go_mask_sprite;
	public GameObject go_studying_sprite;

	// 警告.
	public GameObject go_warning;
	public UILabel label_warning;
	public UILabel label_curwarning;
	/// <summary>
	/// Warning request stored by ShowWarning. go_warning is turned on only later, by
	/// SwitchDispInfo, in the phase that allows it.
	/// </summary>
	private bool is_use_warning;
	public GameObject go_warning2;
	public UILabel label_warning2;
	private bool is_use_warning2;

	// 覚醒.
	public UISprite sp_kakusei_ok;
	/// <summary>
	/// While true, Update pulses sp_kakusei_ok's alpha; while false, Update holds the alpha at 0.
	/// </summary>
	private bool is_use_kakusei_ok;

	// バッジ.
	public GameObject go_badge;
	public PlayerIconBadge badge;

	// 選手情報.
	public long player_id;
	public int player_id_int;
	/// <summary>
	/// When true, player_id is itself a master id and no GetMasterId lookup is made. Data queries
	/// pass this flag on to UI_get_comm_datas.
	/// </summary>
	public bool player_id_is_master_id;
	/// <summary>
	/// Master id used for master data, rarity and face lookups. Init takes it straight from
	/// player_id or resolves it with GetMasterId.
	/// </summary>
	public int master_id;
	/// <summary>
	/// Master record loaded by Init. Many getters fall back to placeholder values while it is null,
	/// and DispPositionObj then hides the position plate.
	/// </summary>
	private PlayerMasterAsset player_master_asset;
	/// <summary>
	/// Selects the face material shader in delegate_icon_face.
	/// </summary>
	private bool is_use_render_texture;
	/// <summary>
	/// Reported by IsFaceTextureLoaded. It is set when the face sprite is ready, or when no load is
	/// needed.
	/// </summary>
	private bool is_face_texture_loaded;
	/// <summary>
	/// When true, SetPlayerLevel shows the text label instead of the level number.
	/// </summary>
	private bool is_awakable;
	private bool is_bench_member;

	// 表示位置 / 非表示位置.
	private Vector3 name_show_pos;
	/// <summary>
	/// Each pair holds the local position captured in CollectInfo and the same point moved
	/// hide_offset along x. With use_set_active_on_update false, a part is hidden by moving it to
	/// the second point while it stays active.
	/// </summary>
	private Vector3 name_hide_pos;
	private Vector3 level_show_pos;
	private Vector3 level_hide_pos;
	private Vector3 offence_show_pos;
	private Vector3 offence_hide_pos;
	private Vector3 defence_show_pos;
	private Vector3 defence_hide_pos;
	private Vector3 bonus_show_pos;
	private Vector3 bonus_hide_pos;
	private Vector3 lock_show_pos;
	private Vector3 lock_hide_pos;
	private Vector3 kf_mark_show_pos;
	private Vector3 kf_mark_hide_pos;
	private Vector3 nation_show_pos;
	private Vector3 nation_hide_pos;
	private Vector3 team_show_pos;
	private Vector3 team_hide_pos;
	private Vector3 studied_show_pos;
	private Vector3 studied_hide_pos;
	private Vector3 cost_show_pos;
	private Vector3 cost_hide_pos;
	private Vector3 skill_name_show_pos;
	private Vector3 skill_name_hide_pos;
	private Vector3 seson_show_pos;
	private Vector3 seson_hide_pos;
	private Vector3 skill_hide_pos;
	private Vector3 plan_mark_show_pos;
	private Vector3 plan_mark_hide_pos;
	private Vector3 special_effect_show_pos;
	private Vector3 special_effect_hide_pos;
	/// <summary>
	/// Distance along x, in local units, used to park a part out of the way. For example, a name at
	/// (0, -30, 0) is hidden at (10000, -30, 0).
	/// </summary>
	private const float hide_offset = 10000f;

	// 輝き.
	public UISprite sp_reflection;
	/// <summary>
	/// Transform of the rarity glint. Update sets its position, rotation and scale for each frame
	/// of the sequence, and zero scale between sequences.
	/// </summary>
	public Transform tr_reflection;
	/// <summary>
	/// Length in seconds of one glint frame. The frame index is the shared clock divided by this
	/// value.
	/// </summary>
	private const float reflection_interval = 0.05f;
	private const float reflection_interval_6_10 = 0.075f;
	/// <summary>
	/// Frame index within one glint cycle. Values below ref_sp_name.Length select a glint sprite;
	/// higher values are the wait, with the glint scaled to zero.
	/// </summary>
	private int reflection_mode;

	// 名前 / ラベルの最大幅.
	private const float NAME_WIDTH = 80f;
	/// <summary>
	/// Maximum scaled width of the skill label. NAME_WIDTH (80) plays the same part for label_name
	/// and label_seson.
	/// </summary>
	private const float LABEL_WIDTH = 70f;

	/// <summary>
	/// アイコン種別.
	/// </summary>
	protected PlayerIconManager.E_ICON_TYPE icon_type = PlayerIconManager.E_ICON_TYPE.NONE;
	
	/// <summary>
	/// 切り替える表示情報.
	/// </summary>
	public E_SWITCH_DISP_INFO_TYPE[] switch_disp_info2 = new E_SWITCH_DISP_INFO_TYPE[2] { E_SWITCH_DISP_INFO_TYPE.DEFAULT, E_SWITCH_DISP_INFO_TYPE.DEFAULT };

	/// <summary>
	/// 自動的にSetActive切り替えするかどうか.
	/// </summary>
	public bool use_set_active_on_update = true;

	/// <summary>
	/// 選手名表示するか.
	/// </summary>
	protected bool is_disp_name = true;

	/// <summary>
	/// レアリティ.
	/// </summary>
	public int player_reality = 1;

	/// <summary>
	/// レアリティ別の輝きの待ち時間.
	/// </summary>
	private float[] reflection_wait = new float[ 10 ] { 2.5f, 2.5f, 2f, 1.25f, 0.625f, 0.625f, 0.625f, 0.625f, 0.625f, 0.625f };

	// レアリティ2以上の輝きの表示スプライト (スキルアイコンの表示別なのでリストにまとめてない).
	/// <summary>
	/// 輝き画像の種類.
	/// </summary>
	private string[] ref_sp_name = new string[ 7 ] {
		"PL_icon_EF_reflection_01",
		"PL_icon_EF_reflection_02",
		"PL_icon_EF_reflection_02",
		"PL_icon_EF_reflection_03",
		"PL_icon_EF_reflection_02",
		"PL_icon_EF_reflection_02",
		"PL_icon_EF_reflection_01"
	};

	/// <summary>
	/// 初期表示.
	/// </summary>
	private Vector3[] ref_sp_pos = new Vector3[ 7 ] {
		new Vector3(-35,35,0),
		new Vector3(-35,35,0),
		new Vector3(-35,35,0),
		new Vector3(-35,35,0),
		new Vector3(35,-35,0),
		new Vector3(35,-35,0),
		new Vector3(35,-35,0)
	};

	/// <summary>
	/// 初期サイズ.
	/// </summary>
	private Vector3[] ref_sp_siz = new Vector3[ 7 ] {
		new Vector3(20,20,1),
		new Vector3(30,30,1),
		new Vector3(60,60,1),
		new Vector3(70,70,1),
		new Vector3(60,60,1),
		new Vector3(30,30,1),
		new Vector3(20,20,1)
	};
	
	/// <summary>
	/// 初期回転.
	/// </summary>
	private Vector3[] ref_sp_rot = new Vector3[ 7 ] {
		new Vector3(0,0,0),
		new Vector3(0,0,0),
		new Vector3(0,0,0),
		new Vector3(0,0,0),
		new Vector3(0,0,180),
		new Vector3(0,0,180),
		new Vector3(0,0,180)
	};

	/// <summary>
	/// 初期表示 (アビリティテンプレート).
	/// </summary>
	private Vector3[] ref_sp_pos_AE = new Vector3[ 7 ] {
		new Vector3(-45,45,0),
		new Vector3(-45,45,0),
		new Vector3(-45,45,0),
		new Vector3(-45,45,0),
		new Vector3(45,-45,0),
		new Vector3(45,-45,0),
		new Vector3(45,-45,0)
	};
	
	/// <summary>
	/// 初期サイズ (アビリティテンプレート).
	/// </summary>
	private Vector3[] ref_sp_siz_AE = new Vector3[ 7 ] {
		new Vector3(20,20,1),
		new Vector3(30,30,1),
		new Vector3(70,70,1),
		new Vector3(90,90,1),
		new Vector3(70,70,1),
		new Vector3(30,30,1),
		new Vector3(20,20,1)
	};
	
	/// <summary>
	/// 初期回転 (アビリティテンプレート).
	/// </summary>
	private Vector3[] ref_sp_rot_AE = new Vector3[ 7 ] {
		new Vector3(0,0,0),
		new Vector3(0,0,0),
		new Vector3(0,0,0),
		new Vector3(0,0,0),
		new Vector3(0,0,180),
		new Vector3(0,0,180),
		new Vector3(0,0,180)
	};

	/// <summary>
	/// レアリティ2から演出を開始する.
	/// </summary>
	protected bool USE_RARITY_EFFECT = true;
	
	/// <summary>
	/// Base scale that Init multiplies by scale_offset for every scaler. At the defaults each
	/// scaler gets 1 × 1.1 = 1.1 on x and y.
	/// </summary>
	protected float scale = 1f;
	// レアリティも考慮した表示サイズ間隔.
	public float scale_offset = 1.1f;
	
	/// <summary>
	/// Awake replaces these with the labels' scene scales. SetPlayerName, SetPlayerSeson and
	/// SetPlayerSkillIcon reset to them before shrinking, so repeated calls do not compound an
	/// earlier shrink.
	/// </summary>
	private Vector3 default_name_scale = new Vector3( 16f, 16f, 1f );
	private Vector3 default_skill_scale = new Vector3( 16f, 16f, 1f );
	/// <summary>
	/// Indexed by E_PANEL_LAYER. Init skips null slots when it applies the scale.
	/// </summary>
	public GameObject[] scalers = new GameObject[ (int)E_PANEL_LAYER.MAX ];

	/// <summary>後ろパーツのルート.</summary>
	public Transform back_parts_root;
	/// <summary>中パーツのルート.</summary>
	public Transform middle_parts_root;
	/// <summary>前パーツのルート.</summary>
	public Transform forward_parts_root;
	/// <summary>上パーツのルート.</summary>
	public Transform top_parts_root;
	
	/// <summary>
	/// Shared by all icons. Update measures time_tmp from this value, so icons created at different
	/// moments still switch in step. ResetGametime moves it.
	/// </summary>
	private static float change_time = 0f;		// 切り替え準備時間.
	/// <summary>
	/// ResetGametime sets change_time this far in the past, so time_tmp starts at 0.4 s right after
	/// a reset.
	/// </summary>
	private static float delay_time = 0.4f;		// 切り替える前に表示を固定する時間.
	/// <summary>
	/// Clock value from the previous Update. Each cycle compares its phase at that time with its
	/// phase now and acts only on a change, so objects are toggled once per transition rather than
	/// every frame.
	/// </summary>
	private float game_time_old = 0f;			// 前回チェック時のゲーム時間.
	/// <summary>
	/// Interval for the name/number flip and the info rotation. With 1.5 s and Convert.ToInt32
	/// rounding, the phase flips at 0.75 s, 2.25 s, 3.75 s and so on.
	/// </summary>
	private float def_off_interval = 1.5f;		// オフェンス表示/ディフェンス表示.
	private float fav_lock_icon_interval = 1.5f;		// お気に入りロック表示の切り替え間隔.
	/// <summary>
	/// The offsets of 0.375 s and 1.125 s shift the lock-icon and mark cycles a quarter and three
	/// quarters of an interval away from the info rotation.
	/// </summary>
	private float fav_lock_icon_timer_offset = 0.375f;	// お気に入りロック表示の時間オフセット.
	private float kf_mark_interval = 1.5f;			// マーク表示の切り替え間隔.
	private float kf_mark_timer_offset = 1.125f;		// マーク表示の時間オフセット.
	private float special_effect_interval = 1.5f;		// 特別ボーナス表示の切り替え間隔.
	/// <summary>
	/// Full gauge width. CollectInfo overwrites it with go_stamina_gauge's x scale, and
	/// SetPlayerStaminaGauge multiplies it by stamina / stamina_max.
	/// </summary>
	private float stamina_gauge_sp_width = 40f;	// スタミナゲージの最大サイズ.

	#endregion // Member Variables

	//----------Functions------------------------------------
	#region Member Functions
	/// <summary>
	/// サブクラスのメソッドを名前で呼び出す.
	/// </summary>
	/// <param name='method_name'>
	/// メソッド名.
	/// </param>
	/// <param name='args'>
	/// 引数.
	/// </param>
	public object CallSubClassMethod( string method_name, object[] args )
	{
		// GetType() gives the runtime type, so a public method declared by a subclass is found by
		// name. When no method matches, or the method returns void, the result is null.
		object result = null;
		// GetMethod with only a name searches public methods and throws AmbiguousMatchException if
		// the name is overloaded. Exceptions thrown by the called method arrive wrapped in
		// TargetInvocationException.
		MethodInfo method = GetType().GetMethod( method_name );
		if( null != method ) {
			result = method.Invoke( this, args );
		}
		return result;
	}

	/// <summary>
	/// UnityEngine.MonoBehaviourのAwake関数
	/// </summary>
	protected virtual void Awake()
	{
		// CollectInfo must run before the label scales are read and before any Set* call, because
		// it records the show positions that hidden parts are later restored to.
		CollectInfo();

		if(label_name != null)
		{
			// Keeps the scene scale as the starting point for shrinking long names. SetPlayerSeson
			// reuses it for the number label.
			default_name_scale = label_name.transform.localScale;
		}
		if(label_skill != null)
		{
			default_skill_scale = label_skill.transform.localScale;
		}
	}

	/// <summary>
	/// 表示情報をまとめて取得.
	/// </summary>
	private void CollectInfo()
	{
		// 表示側の座標を格納.
		if( null != go_name ) {
			// Positions must be captured while the parts still sit at their designed spots,
			// because SettingDispInfo, called at the end, may move them to their hide positions.
			name_show_pos = go_name.transform.localPosition;
			name_hide_pos = new Vector3( name_show_pos.x + hide_offset, name_show_pos.y, name_show_pos.z );
		}
		if( null != go_offence ) {
			offence_show_pos = go_offence.transform.localPosition;
			offence_hide_pos = new Vector3( offence_show_pos.x + hide_offset, offence_show_pos.y, offence_show_pos.z );
		}
		if( null != go_defence ) {
			defence_show_pos = go_defence.transform.localPosition;
			defence_hide_pos = new Vector3( defence_show_pos.x + hide_offset, defence_show_pos.y, defence_show_pos.z );
		}
		if( null != go_bonus ) {
			bonus_show_pos = go_bonus.transform.localPosition;
			bonus_hide_pos = new Vector3( bonus_show_pos.x + hide_offset, bonus_show_pos.y, bonus_show_pos.z );
		}
		if( null != go_fav_lock_icon ) {
			lock_show_pos = go_fav_lock_icon.transform.localPosition;
			lock_hide_pos = new Vector3( lock_show_pos.x + hide_offset, lock_show_pos.y, lock_show_pos.z );
		}
		if( null != go_level) {
			level_show_pos = go_level.transform.localPosition;
			level_hide_pos = new Vector3( level_show_pos.x + hide_offset, level_show_pos.y, level_show_pos.z );
		}
		if( null != go_keyman_mark ) {
			kf_mark_show_pos = go_keyman_mark.transform.localPosition;
			kf_mark_hide_pos = new Vector3( kf_mark_show_pos.x + hide_offset, kf_mark_show_pos.y, kf_mark_show_pos.z );
		}
		if( null != go_nationality ) {
			nation_show_pos = go_nationality.transform.localPosition;
			nation_hide_pos = new Vector3( nation_show_pos.x + hide_offset, nation_show_pos.y, nation_show_pos.z );
		}
		if( null != go_team ) {
			team_show_pos = go_team.transform.localPosition;
			team_hide_pos = new Vector3( team_show_pos.x + hide_offset, team_show_pos.y, team_show_pos.z );
		}
		if( null != go_studied ) {
			studied_show_pos = go_studied.transform.localPosition;
			studied_hide_pos = new Vector3( studied_show_pos.x + hide_offset, studied_show_pos.y, studied_show_pos.z );
		}
		if( null != go_cost ) {
			cost_show_pos = go_cost.transform.localPosition;
			cost_hide_pos = new Vector3( cost_show_pos.x + hide_offset, cost_show_pos.y, cost_show_pos.z );
		}
		if( null != go_skill_name ) {
			skill_name_show_pos = go_skill_name.transform.localPosition;
			skill_name_hide_pos = new Vector3( skill_name_show_pos.x + hide_offset, skill_name_show_pos.y, skill_name_show_pos.z );
		}
		if( null != go_seson ) {
			seson_show_pos = go_seson.transform.localPosition;
			seson_hide_pos = new Vector3( seson_show_pos.x + hide_offset, seson_show_pos.y, seson_show_pos.z );
		}
		if( null != label_skill ) {
			skill_hide_pos = new Vector3( seson_show_pos.x + hide_offset, seson_show_pos.y, seson_show_pos.z );
		}
		if( null != go_plan_mark ) {
			plan_mark_show_pos = go_plan_mark.transform.localPosition;
			plan_mark_hide_pos = new Vector3( plan_mark_show_pos.x + hide_offset, plan_mark_show_pos.y, plan_mark_show_pos.z );
		}
		if( null != go_special_effect ) {
			special_effect_show_pos = go_special_effect.transform.localPosition;
			special_effect_hide_pos = new Vector3( special_effect_show_pos.x + hide_offset, special_effect_show_pos.y, special_effect_show_pos.z );
		}

		// 選手顔は大きさを固定とする.
		if( null != go_face ) {
			// Copies y into x so the face keeps a square scale whatever the prefab had.
			Vector3 scale = go_face.transform.localScale;
			scale.x = scale.y;
			go_face.transform.localScale = scale;
			// Adds a UISprite when the face object has none, so later code can rely on sp_face
			// being set.
			sp_face = go_face.GetComponent<UISprite>();
			if(sp_face == null) {
				sp_face = go_face.AddComponent<UISprite>();
			}
		}

		// スタミナバーの幅(最大サイズ).
		if( null != go_stamina_gauge ) {
			// Captures the designed full width of the gauge before any stamina scaling.
			stamina_gauge_sp_width = go_stamina_gauge.transform.localScale.x;
		}

		// Puts every switchable part into its initial hidden state for the current
		// use_set_active_on_update mode.
		SettingDispInfo();

		// Clears any warning request, so a reused icon does not show a stale warning.
		is_use_warning = false;
	}

	/// <summary>
	/// UnityEngine.MonoBehaviourのOnDestroy関数
	/// </summary>
	private void OnDestroy()
	{
		
	}

	/// <summary>
	/// 表示切り替えに必要なオブジェクト.
	/// </summary>
	public void SettingDispInfo() {
		// In SetActive mode, parts start inactive and the Disp* helpers turn them on. The else
		// branch keeps parts active at their hide positions, so only their positions change later.
		if( use_set_active_on_update ) {
			// 必要なものだけ初期化.
			if( null != go_offence ){ go_offence.SetActive( false ); };
			if( null != go_defence ){ go_defence.SetActive( false ); };
			if( null != go_bonus ){ go_bonus.SetActive( false ); };
			if( null != go_fav_lock_icon ){ go_fav_lock_icon.SetActive( false ); };
			if( null != go_mask_sprite ){ go_mask_sprite.SetActive( false ); };//※個別で制御する
			if( null != go_studying_sprite ){ go_studying_sprite.SetActive( false ); };//※個別で制御する
			if( null != go_warning ){ go_warning.SetActive( false ); };
			if( null != go_keyman_mark ){ go_keyman_mark.SetActive( false ); };
			if( null != go_friend_mark ){ go_friend_mark.SetActive( false ); };
			if( null != go_bench_keyman_mark ){ go_bench_keyman_mark.SetActive( false ); };
			if( null != go_plan_mark ){ go_plan_mark.SetActive( false ); };
			
			// The number and the skill label start hidden in both modes. Their own Disp* calls
			// turn them on.
			if( null != go_seson ){ go_seson.SetActive( false ); };
			if( null != label_skill ){ label_skill.gameObject.SetActive( false ); };

			if( null != go_special_effect ){ go_special_effect.SetActive( false ); };
			if( null != go_special_effect_frame ){ go_special_effect_frame.SetActive( false ); };
		}
		else {
			// 必要なものだけ初期化.
			if( null != go_name ){
				go_name.SetActive( true );
				go_name.transform.localPosition = name_hide_pos;
			};
			if( null != go_level ){
				go_level.SetActive( true );
				go_level.transform.localPosition = level_hide_pos;
			};
			// Offenceは数値表示.
			if( null != go_offence ){
				go_offence.SetActive( true );
				go_offence.transform.localPosition = offence_hide_pos;
			};
			// Defenceは数値表示.
			if( null != go_defence ){
				go_defence.SetActive( true );
				go_defence.transform.localPosition = defence_hide_pos;
			};
			// Bonusは数値表示.
			if( null != go_bonus ){
				go_bonus.SetActive( true );
				go_bonus.transform.localPosition = bonus_hide_pos;
			};
			// お気に入りロック.
			if( null != go_fav_lock_icon ){
				go_fav_lock_icon.SetActive( true );
				go_fav_lock_icon.transform.localPosition = lock_hide_pos;
			};
			if( null != go_nationality ){
				go_nationality.SetActive( true );
				go_nationality.transform.localPosition = nation_hide_pos;
			};
			if( null != go_team ){
				go_team.SetActive( true );
				go_team.transform.localPosition = team_hide_pos;
			};
			if( null != go_studied ){
				go_studied.SetActive( true );
				go_studied.transform.localPosition = studied_hide_pos;
			};
			if( null != go_cost ){
				go_cost.SetActive( true );
				go_cost.transform.localPosition = cost_hide_pos;
			};
			if( null != go_special_effect ){
				go_special_effect.SetActive( false );
				go_special_effect.transform.localPosition = special_effect_hide_pos;
			};
			if( null != go_special_effect_frame ){
				go_special_effect_frame.SetActive( false );
			};
			if( null != go_skill_name ){
				go_skill_name.SetActive( true );
				go_skill_name.transform.localPosition = skill_name_hide_pos;
			};
			if( null != go_keyman_mark ){
				go_keyman_mark.SetActive( true );
				go_keyman_mark.transform.localPosition = kf_mark_hide_pos;
			};
			if( null != go_friend_mark ){
				go_friend_mark.SetActive( true );
				go_friend_mark.transform.localPosition = kf_mark_hide_pos;
			};
			if( null != go_bench_keyman_mark ){
				go_bench_keyman_mark.SetActive( true );
				go_bench_keyman_mark.transform.localPosition = kf_mark_hide_pos;
			};
			if( null != go_plan_mark ){
				go_plan_mark.SetActive( true );
				go_plan_mark.transform.localPosition = plan_mark_hide_pos;
			};
			if( null != go_seson) {
				go_seson.SetActive( false );
				go_seson.transform.localPosition = seson_hide_pos;
			};
			if( null != label_skill ) {
				label_skill.gameObject.SetActive( false );
				label_skill.gameObject.transform.localPosition = skill_hide_pos;
			};
			if( null != go_mask_sprite ){ go_mask_sprite.SetActive( false ); };
			if( null != go_studying_sprite ){ go_studying_sprite.SetActive( false ); };
			if( null != go_warning ){ go_warning.SetActive( false ); };
		}
	}

	/// <summary>
	/// ゲーム開始時に切り替え時間をリセットする.
	/// </summary>
	public static void ResetGametime()
	{
		// Moving change_time restarts every icon's cycles together, from a time_tmp equal to
		// delay_time (0.4 s).
		change_time = Time.time - delay_time;
	}

	/// <summary>
	/// UnityEngine.MonoBehaviourのStart関数
	/// </summary>
	protected virtual void Start()
	{
		// Seeds the previous-time value so the first Update has something to compare against.
		game_time_old = Time.time;
	}

	/// <summary>
	/// UnityEngine.MonoBehaviourのUpdate関数
	/// </summary>
	protected virtual void Update()
	{
		// Elapsed time on the shared clock. Every cycle below derives its phase from this value.
		float time_tmp = Time.time - change_time;

		// レアリティ2以上の遅いやつ発動.
		if( ( USE_RARITY_EFFECT )&&
		    ( null != sp_reflection ) &&
		    ( null != tr_reflection ) &&
		    ( 1 < player_reality ) && ( 10 > player_reality ) ) {
			
			// Convert.ToInt32 rounds to the nearest integer, with halves going to the even one, so
			// frame boundaries fall at odd multiples of half an interval.
			reflection_mode = Convert.ToInt32( time_tmp / reflection_interval );
			int mode_old = Convert.ToInt32( game_time_old / reflection_interval );

			// Cycle length in frames: the rarity's wait divided by the frame time, plus the seven
			// glint frames. For player_reality 4, 0.625 / 0.05 + 7 = 19.5, cast down to 19, so a
			// 0.35 s glint is followed by 0.6 s with nothing shown.
			int mode_max = (int)( reflection_wait[ player_reality ] / reflection_interval + ref_sp_name.Length );
			reflection_mode %= mode_max;
			mode_old %= mode_max;
			
			// Acting only on a change of frame limits the transform writes to one per frame step.
			if( reflection_mode != mode_old ) {
				if( reflection_mode < ref_sp_name.Length ) {
					sp_reflection.spriteName = ref_sp_name[ reflection_mode ];
					// The NONE and E icon types use the _AE tables, which start 45 units from the
					// centre instead of 35 and reach 90 units instead of 70 at the largest frame.
					if( ( icon_type == PlayerIconManager.E_ICON_TYPE.NONE )||
					    ( icon_type == PlayerIconManager.E_ICON_TYPE.E ) ) {
						tr_reflection.localPosition = ref_sp_pos_AE[ reflection_mode ];
						tr_reflection.localEulerAngles = ref_sp_rot_AE[ reflection_mode ];
						tr_reflection.localScale = ref_sp_siz_AE[ reflection_mode ];
					}
					else {
						tr_reflection.localPosition = ref_sp_pos[ reflection_mode ];
						tr_reflection.localEulerAngles = ref_sp_rot[ reflection_mode ];
						tr_reflection.localScale = ref_sp_siz[ reflection_mode ];
					}
				}
				else {
					// Zero scale hides the glint during the wait without deactivating its object.
					tr_reflection.localScale = Vector3.zero;
				}
			}
		}
		
		// オフェンス表示とディフェンス表示の切り替え時間チェック.
		def_off_mode = Convert.ToInt32( ( time_tmp + def_off_timer_offset ) / def_off_interval );
		// Same computation for the previous Update's time, so the two phases can be compared for a
		// flip.
		int mode_old_def = Convert.ToInt32( ( game_time_old + def_off_timer_offset) / def_off_interval );
		def_off_mode %= 2;
		
		switch_disp_mode = Convert.ToInt32( ( time_tmp + def_off_timer_offset ) / def_off_interval );
		// The rotation has select_genre_num + 1 phases, or 2 when select_genre_num is 0. For
		// example, with 2 and a time_tmp of 4.0, 4.0 / 1.5 ≈ 2.67 rounds to 3, and 3 % 3 gives
		// phase 0, the warning phase.
		switch_disp_mode %= ( select_genre_num != 0 ) ? ( select_genre_num + 1 ) : ( 2 ) ;
		
		mode_old_def %= 2;
		
		// def_off_mode flips at every step of the rounded quotient, because consecutive integers
		// differ in parity. SwitchDispInfo therefore also runs at every step of the longer
		// switch_disp_mode rotation.
		if( ( is_use_def_off )&&( def_off_mode != mode_old_def ) ) {
			SwitchDispInfo();
		}
		
		// お気に入りロックの表示切り替え.
		if( ( is_use_fav_lock_icon )&&
		    ( null != go_fav_lock_icon ) ) {
			// Phase 1 shows the lock icon and phase 0 hides it, toggling every 1.5 s, a quarter
			// interval ahead of the info rotation.
			fav_lock_icon_mode = Convert.ToInt32( ( time_tmp + fav_lock_icon_timer_offset ) / fav_lock_icon_interval );
			int mode_old_lock = Convert.ToInt32( ( game_time_old + fav_lock_icon_timer_offset) / fav_lock_icon_interval );

			fav_lock_icon_mode %= 2;
			mode_old_lock %= 2;
			
			if( fav_lock_icon_mode != mode_old_lock ) {
				switch( fav_lock_icon_mode ) {
				case 0:
					DispFavoriteLockIconObj( false );
					break;
				case 1:
					DispFavoriteLockIconObj( true );
					break;
				}
			}
		}
		
		// キーマン表示切り替え.
		if( is_blink_keyman_mark ) {
			// All four mark blinks share kf_mark_interval and kf_mark_timer_offset, so marks
			// enabled together blink in unison.
			int kf_mark_mode = Convert.ToInt32( ( time_tmp + kf_mark_timer_offset ) / kf_mark_interval );
			int mode_old_kf = Convert.ToInt32( ( game_time_old + kf_mark_timer_offset) / kf_mark_interval );
			
			kf_mark_mode %= 2;
			mode_old_kf %= 2;
			
			if( kf_mark_mode != mode_old_kf ) {
				switch( kf_mark_mode ) {
				case 0:
					DispKeyManMarkObj( false );
					break;
				case 1:
					DispKeyManMarkObj( true );
					break;
				}
			}
		}
		
		// 仲良し表示切り替え.
		if( is_blink_friend_mark ) {
			int kf_mark_mode = Convert.ToInt32( ( time_tmp + kf_mark_timer_offset ) / kf_mark_interval );
			int mode_old_kf = Convert.ToInt32( ( game_time_old + kf_mark_timer_offset) / kf_mark_interval );
			
			kf_mark_mode %= 2;
			mode_old_kf %= 2;
			
			if( kf_mark_mode != mode_old_kf ) {
				switch( kf_mark_mode ) {
				case 0:
					DispFriendMarkObj( false );
					break;
				case 1:
					DispFriendMarkObj( true );
					break;
				}
			}
		}

		// ベンチキーマン表示の表示切り替え.
		if( is_blink_bench_keyman_mark ) {
			int kf_mark_mode = Convert.ToInt32( ( time_tmp + kf_mark_timer_offset ) / kf_mark_interval );
			int mode_old_kf = Convert.ToInt32( ( game_time_old + kf_mark_timer_offset) / kf_mark_interval );
			
			kf_mark_mode %= 2;
			mode_old_kf %= 2;
			
			if( kf_mark_mode != mode_old_kf ) {
				switch( kf_mark_mode ) {
				case 0:
					DispBenchKeyManMarkObj( false );
					break;
				case 1:
					DispBenchKeyManMarkObj( true );
					break;
				}
			}
		}
		
		// プラン表示の表示切り替え.
		if( is_blink_plan_mark ) {
			int kf_mark_mode = Convert.ToInt32( ( time_tmp + kf_mark_timer_offset ) / kf_mark_interval );
			int mode_old_kf = Convert.ToInt32( ( game_time_old + kf_mark_timer_offset) / kf_mark_interval );

			kf_mark_mode %= 2;
			mode_old_kf %= 2;
			
			if( kf_mark_mode != mode_old_kf ) {
				switch( kf_mark_mode ) {
				case 0:
					DispPlanMarkObj( false );
					break;
				case 1:
					DispPlanMarkObj( true );
					break;
				}
			}
		}
		
		// 特別ボーナスプラス表示切り替え.
		int sp_effect_mode = Convert.ToInt32( ( time_tmp + special_effect_timer_offset ) / special_effect_interval );
		// The special-bonus blink has no enabling flag: it toggles go_special_effect every
		// interval, while ShowSpecialEffect decides whether its offset and frame children are
		// visible.
		int mode_old_sp_effect = Convert.ToInt32( ( game_time_old + special_effect_timer_offset) / special_effect_interval );
		sp_effect_mode %= 2;
		mode_old_sp_effect %= 2;
		
		if( sp_effect_mode != mode_old_sp_effect ) {
			switch( sp_effect_mode ) {
			case 0:
				DispSpecialEffectObj( false );
				break;
			case 1:
				DispSpecialEffectObj( true );
				break;
			}
		}

		// 覚醒完了画像.
		if( is_use_kakusei_ok ) {
			if( null != sp_kakusei_ok ) {
				Color color = sp_kakusei_ok.color;
				// Fraction of the current second. Alpha runs from 1 down to 0.5 over the first
				// half and back up to 1 over the second half; for example, 0.2 gives 0.8 and 0.7
				// gives 0.7.
				float time = ( Time.time )%1;
				if(time < 0.5f)
				{
					color.a = 0.5f - time + 0.5f;
				}
				else if(time < 1f)
				{
					color.a = time - 0.5f + 0.5f;
				}
				// The clamp keeps the pulse from dropping below half opacity.
				if( 0.5f >= color.a ) {
					color.a = 0.5f;
				}
				sp_kakusei_ok.color = color;
			}
		}
		else {
			if( null != sp_kakusei_ok ) {
				Color color = sp_kakusei_ok.color;
				color.a = 0f;
				sp_kakusei_ok.color = color;
			}
		}

		// Stores this frame's time for the next comparison.
		game_time_old = time_tmp;
	}

	/// <summary>
	/// 表示を切り替える.
	/// </summary>
	private void SwitchDispInfo() {
		
		// 一旦全て非表示.
		DispLevelObj( false );
		// Everything is switched off first, so at most one rotating item is visible afterwards.
		// The calls below turn back on only what the current phase asks for.
		DispOffenceObj( false );
		DispDefenceObj( false );
		DispBonusObj( false, false );
		DispSkillIconObj( false );
		// The position plate is restored on every switch. DispPositionObj still hides it when no
		// master asset is loaded.
		DispPositionObj( true );
		DispNationalityObj( false );
		DispTeamObj( false );
		DispStudiedObj( false );
		DispCostObj( false );
		DispSkillNameObj( false );
		DispWarning( false );
		DispWarning2( false );
		
		// 選択肢1を表示中でも画像が動くようにするために強制的に表示を更新するようにした.
		if( def_off_mode == 0 ) {
			// The second warning appears only in phase 0 of the two-phase cycle, whatever
			// select_genre_num is.
			DispWarning2( is_use_warning2 );
		}
		// Phase 0 may swap the name for the number label; phase 1 shows the name.
		DispNameWithSeson( def_off_mode );
		
		// 選択肢1.
		if( select_genre_num == 0 ) {
			// With no extra genres the cycle is simple: phase 0 shows the first warning if one was
			// requested, and phase 1 hides it.
			switch( def_off_mode ) {
			case 0:
				DispWarning( is_use_warning );
				break;
			case 1:
				DispWarning( false );
				break;
			}
		}
		// 選択肢2.
		else {
			// Phase 0 of the longer rotation is kept for the warning. Phases 1 up to
			// select_genre_num read switch_disp_info2, so select_genre_num must not exceed that
			// array's length of 2.
			if( 0 == switch_disp_mode ) {
				DispWarning( is_use_warning );
			}
			else {
				switch( switch_disp_info2[ switch_disp_mode-1 ] ) {
				case E_SWITCH_DISP_INFO_TYPE.OFFENCE:
					DispOffenceObj( true );
					break;
					
				case E_SWITCH_DISP_INFO_TYPE.DEFENCE:
					DispDefenceObj( true );
					break;
					
				case E_SWITCH_DISP_INFO_TYPE.LEVEL:
					DispLevelObj( true );
					break;
					
				case E_SWITCH_DISP_INFO_TYPE.SKILL:
					DispSkillIconObj( true );
					break;
					
				case E_SWITCH_DISP_INFO_TYPE.NATIONALITY:
					// Nationality is suppressed for sponsor, coach, head-coach-role coach and
					// Misanga cards, which leaves that phase with the name only. Original team
					// below uses the same test.
					if( ( !IsSponser() )&&( !IsCoach() )&&( !IsCoachForHeadCoach() && !IsMisanga() ) ) {
						DispNationalityObj( true );
					}
					break;
					
				case E_SWITCH_DISP_INFO_TYPE.STUDIED_COUNT:
					// The studied count also skips head coach cards.
					if( ( !IsSponser() )&&( !IsCoach() )&&( !IsHeadCoach() )&&( !IsCoachForHeadCoach() && !IsMisanga() ) ) {
						DispStudiedObj( true );
					}
					break;
					
				case E_SWITCH_DISP_INFO_TYPE.ORIGINAL_TEAM:
					if( ( !IsSponser() )&&( !IsCoach() )&&( !IsCoachForHeadCoach() && !IsMisanga() ) ) {
						DispTeamObj( true );
					}
					break;
					
				case E_SWITCH_DISP_INFO_TYPE.COST:
					DispCostObj( true );
					break;
					
				// BONUS_EX shares the limit-break display. With _disp_zero false, it stays hidden
				// when the count is 0.
				case E_SWITCH_DISP_INFO_TYPE.BONUS:
				case E_SWITCH_DISP_INFO_TYPE.BONUS_EX:
					DispBonusObj( true, false );
					break;
					
				case E_SWITCH_DISP_INFO_TYPE.SKILL_NAME:
					DispSkillNameObj( true );
					break;
				}
			}
		}
	}

	/// <summary>
	/// 警告文字表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private void DispWarning( bool _disp )
	{
		// Unlike most Disp helpers, both warning helpers use SetActive whichever hide mode is set.
		if( go_warning != null ) {
			go_warning.SetActive( _disp );
		}
	}
	
	/// <summary>
	/// 警告文字表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private void DispWarning2( bool _disp )
	{
		if( go_warning2 != null ) {
			go_warning2.SetActive( _disp );
		}
	}

	/// <summary>
	/// 覚醒完了表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private void DispKakusei( bool _disp )
	{
		// Sets alpha fully on or off. Update writes sp_kakusei_ok's alpha every frame, so this
		// value lasts only until the next Update.
		if( null != sp_kakusei_ok ) {
			Color color = sp_kakusei_ok.color;
			if( _disp ) {
				color.a = 1f;
			}
			else {
				color.a = 0f;
			}
			sp_kakusei_ok.color = color;
		}
	}

	/// <summary>
	/// 名前表示非表示.
	/// </summary>
	private bool DispNameObjEx()
	{
		// 他を非表示.
		DispLevelObj( false );
		// The Ex variants hide every other rotating value and then show their own, giving an
		// exclusive display.
		DispOffenceObj( false );
		DispDefenceObj( false );
		DispBonusObj( false );
		DispNationalityObj( false );
		DispTeamObj( false );
		DispStudiedObj( false );
		DispCostObj( false );
		DispSkillNameObj( false );

		return DispNameObj( true );
	}

	/// <summary>
	/// 名前と背番号を交互に表示.
	/// </summary>
	/// <param name='_tgl'>
	/// トグル.
	/// </param>
	private bool DispNameWithSeson( int _tgl )
	{
		// Without the number feature, or without its object, the name stays up in both phases.
		if( ( !is_show_seson )||( null == go_seson ) ) {
			DispSesonObj( false );
			DispNameObj( true );
			return false;
		}

		switch( _tgl ) {
		case 0:
			// The number shows only when the master data supplied one. An empty value or "-1"
			// keeps the name.
			if( ( player_seson != string.Empty )&&( player_seson != "-1" ) ) {
				DispSesonObj( true );
				DispNameObj( false );
			}
			else {
				DispSesonObj( false );
				DispNameObj( true );
			}
			break;
		case 1:
			DispSesonObj( false );
			DispNameObj( true );
			break;
		}
		return false;
	}

	/// <summary>
	/// 背番号表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispSesonObj( bool _disp )
	{
		if( null != go_seson ) {
			// An empty value or "-1" forces the number off even when it is asked to show, so a
			// blank number label is not displayed.
			if( ( player_seson != string.Empty)&&( player_seson != "-1" ) ) {
				go_seson.SetActive( _disp );
			}
			else {
				go_seson.SetActive( false );
			}
		}
		return false;
	}

	/// <summary>
	/// 名前表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispNameObj( bool _disp )
	{
		if( null != go_name ) {
			// is_disp_name false takes priority in both modes: the name is deactivated rather than
			// moved.
			if( is_disp_name ) {
				if( use_set_active_on_update ) {
					if( _disp ) {
						go_name.SetActive( true );
					}
					else {
						go_name.SetActive( false );
					}
				}
				else {
					// In position mode the object stays active and moves between the captured
					// point and its hide point.
					go_name.transform.localPosition = ( _disp ) ? ( name_show_pos ) : ( name_hide_pos ) ;
				}
			}
			else {
				go_name.SetActive( false );
			}
		}
		return false;
	}

	/// <summary>
	/// 名前オブジェクトが存在しているかどうか.
	/// </summary>
	/// <returns>
	/// true : 存在 / false : 存在しない
	/// </returns>
	private bool IsNameObj()
	{
		return ( null != go_name );
	}

	/// <summary>
	/// レベル表示非表示.
	/// </summary>
	private bool DispLevelObjEx()
	{
		// 他を非表示.
		DispNameObj( false );
		DispOffenceObj( false );
		DispDefenceObj( false );
		DispBonusObj( false );
		DispNationalityObj( false );
		DispTeamObj( false );
		DispStudiedObj( false );
		DispCostObj( false );
		DispSkillNameObj( false );

		return DispLevelObj( true );
	}

	/// <summary>
	/// レベル表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispLevelObj( bool _disp )
	{
		if( null != go_level ) {
			// Same two-mode pattern as the name, without the is_disp_name override.
			if( use_set_active_on_update ) {
				if( _disp ) {
					go_level.SetActive( true );
				}
				else {
					go_level.SetActive( false );
				}
			}
			else {
				go_level.transform.localPosition = ( _disp ) ? ( level_show_pos ) : ( level_hide_pos ) ;
			}
		}
		return false;
	}

	/// <summary>
	/// レベルオブジェクトが存在しているかどうか.
	/// </summary>
	/// <returns>
	/// true : 存在 / false : 存在しない
	/// </returns>
	private bool IsLevelObj()
	{
		return ( null != go_level );
	}

	/// <summary>
	/// オフェンス表示非表示.
	/// </summary>
	private bool DispOffenceObjEx()
	{
		// 他を非表示.
		DispNameObj( false );
		DispLevelObj( false );
		DispDefenceObj( false );
		DispBonusObj( false );
		DispNationalityObj( false );
		DispTeamObj( false );
		DispStudiedObj( false );
		DispCostObj( false );
		DispSkillNameObj( false );

		return DispOffenceObj( true );
	}
	
	/// <summary>
	/// オフェンス表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispOffenceObj( bool _disp )
	{
		if( null != go_offence ) {
			if( use_set_active_on_update ) {
				if( _disp ) {
					go_offence.SetActive( true );
				}
				else {
					go_offence.SetActive( false );
				}
			}
			else {
				go_offence.transform.localPosition = ( _disp ) ? ( offence_show_pos ) : ( offence_hide_pos ) ;
			}
		}
		return false;
	}

	/// <summary>
	/// オフェンスオブジェクトが存在しているかどうか.
	/// </summary>
	/// <returns>
	/// true : 存在 / false : 存在しない
	/// </returns>
	private bool IsOffenceObj()
	{
		return ( null != go_offence );
	}

	/// <summary>
	/// ディフェンス表示非表示.
	/// </summary>
	private bool DispDefenceObjEx()
	{
		// 他を非表示.
		DispNameObj( false );
		DispLevelObj( false );
		DispOffenceObj( false );
		DispBonusObj( false );
		DispNationalityObj( false );
		DispTeamObj( false );
		DispStudiedObj( false );
		DispCostObj( false );
		DispSkillNameObj( false );

		return DispDefenceObj( true );
	}
	
	/// <summary>
	/// ディフェンス表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispDefenceObj( bool _disp )
	{
		if( null != go_defence ) {
			if( use_set_active_on_update ) {
				if( _disp ) {
					go_defence.SetActive( true );
				}
				else {
					go_defence.SetActive( false );
				}
			}
			else {
				go_defence.transform.localPosition = ( _disp ) ? ( defence_show_pos ) : ( defence_hide_pos ) ;
			}
		}
		return false;
	}

	/// <summary>
	/// ディフェンスオブジェクトが存在しているかどうか.
	/// </summary>
	/// <returns>
	/// true : 存在 / false : 存在しない
	/// </returns>
	private bool IsDefenceObj()
	{
		return ( null != go_defence );
	}

	/// <summary>
	/// ボーナス表示非表示.
	/// </summary>
	private bool DispBonusObjEx()
	{
		// DispBonusObj returns true when it suppressed the bonus because the count is zero. In
		// that case the other values are left untouched.
		bool without_out_side = DispBonusObj( true );
		if( !without_out_side ) { // 別の場所で使用するので表示するタイミングで非表示にしないように変更.
			// 他を非表示.
			DispNameObj( false );
			DispLevelObj( false );
			DispOffenceObj( false );
			DispDefenceObj( false );
			DispNationalityObj( false );
			DispTeamObj( false );
			DispStudiedObj( false );
			DispCostObj( false );
			DispSkillNameObj( false );
		}

		return without_out_side;
	}

	/// <summary>
	/// ボーナス表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	/// <param name='_disp_zero'>
	/// ボーナスが0でも表示する / しない
	/// true : 0でも表示する / false : 0は非表示
	/// </param>
	private bool DispBonusObj( bool _disp, bool _disp_zero = false )
	{
		// ボーナス0は表示するかどうか.
		bool without_out_side = false;
		bool is_disp = _disp;
		// Zero-suppression applies only to show requests; a hide request passes straight through.
		if( ( _disp )&&
		    ( !_disp_zero ) ) {
			// The bonus shows only for a positive limit-break count. For example, a count of 0
			// sets is_disp to false and makes the return value true.
			is_disp = ( 0 < GetLimitBrakeCount( player_id ) ) ? ( true ) : ( false ) ;
			without_out_side = !is_disp;
		}
		if( null != go_bonus ) {
			if( use_set_active_on_update ) {
				if( is_disp ) {
					go_bonus.SetActive( true );
				}
				else {
					go_bonus.SetActive( false );
				}
			}
			else {
				go_bonus.transform.localPosition = ( is_disp ) ? ( bonus_show_pos ) : ( bonus_hide_pos ) ;
			}
		}
		return without_out_side;
	}

	/// <summary>
	/// ボーナスオブジェクトが存在しているかどうか.
	/// </summary>
	/// <returns>
	/// true : 存在 / false : 存在しない
	/// </returns>
	private bool IsBonusObj()
	{
		return ( null != go_bonus );
	}

	/// <summary>
	/// ポジション表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispPositionObj( bool _disp )
	{
		if( null != go_posmark_base ) {
			// Without master data the plate stays hidden, whatever _disp asks for.
			go_posmark_base.SetActive( ( null == player_master_asset ) ? ( false ) : ( _disp ) );
		}
		return false;
	}

	/// <summary>
	/// スキルアイコン表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispSkillIconObj( bool _disp )
	{
		if( null != label_skill ) {
			label_skill.gameObject.SetActive( _disp );
		}
		return false;
	}

	/// <summary>
	/// 所属国表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispNationalityObj( bool _disp )
	{
		// Nationality, studied count, team and skill name toggle SetActive in both modes. Name,
		// level, offence, defence, bonus and cost instead move when in position mode.
		if( null != go_nationality ) {
			go_nationality.SetActive( _disp );
		}
		return false;
	}

	/// <summary>
	/// 留学回数表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispStudiedObj( bool _disp )
	{
		if( null != go_studied ) {
			go_studied.SetActive( _disp );
		}
		return false;
	}

	/// <summary>
	/// 所属チーム表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispTeamObj( bool _disp )
	{
		if( null != go_team ) {
			go_team.SetActive( _disp );
		}
		return false;
	}

	/// <summary>
	/// コスト表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispCostObj( bool _disp )
	{
		if( null != go_cost ) {
			if( use_set_active_on_update ) {
				if( _disp ) {
					go_cost.SetActive( true );
				}
				else {
					go_cost.SetActive( false );
				}
			}
			else {
				go_cost.transform.localPosition = ( _disp ) ? ( cost_show_pos ) : ( cost_hide_pos ) ;
			}
		}
		return false;
	}

	/// <summary>
	/// スキル名表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private bool DispSkillNameObj( bool _disp )
	{
		if( null != go_skill_name ) {
			go_skill_name.SetActive( _disp );
		}
		return false;
	}

	/// <summary>
	/// お気に入り鍵オブジェクト表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private void DispFavoriteLockIconObj( bool _disp )
	{
		if( null != go_fav_lock_icon ) {
			if(use_set_active_on_update ) {
				if( _disp ) {
					go_fav_lock_icon.SetActive( true );
				}
				else {
					go_fav_lock_icon.SetActive( false );
				}
			}
			else {
				// In position mode, showing also reactivates the icon, because
				// SetFavoriteLock(false) may have deactivated it. Hiding only moves it.
				if( _disp ) {
					go_fav_lock_icon.SetActive( true );
					go_fav_lock_icon.transform.localPosition = lock_show_pos;
				}
				else {
					go_fav_lock_icon.transform.localPosition = lock_hide_pos;
				}
			}
		}
	}

	/// <summary>
	/// レアリティの演出背景表示非表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private void DispBgRarityObj( bool _disp )
	{
		if( null != go_window_inner_rarity ) {
			if( IsTypeX() ) {	// サポートカード.
				go_window_inner_rarity.SetActive( false );
			}
		}
	}

	/// <summary>
	/// キーマンマーク.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private void DispKeyManMarkObj( bool _disp )
	{
		if( null != go_keyman_mark ) {
			if( use_set_active_on_update ) {
				if( _disp ) {
					go_keyman_mark.SetActive( true );
				}
				else {
					go_keyman_mark.SetActive( false );
				}
			}
			else {
				go_keyman_mark.transform.localPosition = ( _disp ) ? ( kf_mark_show_pos ) : ( kf_mark_hide_pos ) ;
			}
		}
	}

	/// <summary>
	/// 仲良しマーク.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private void DispFriendMarkObj( bool _disp )
	{
		if( null != go_friend_mark ) {
			if( use_set_active_on_update ) {
				if( _disp ) {
					go_friend_mark.SetActive( true );
				}
				else {
					go_friend_mark.SetActive( false );
				}
			}
			else {
				go_friend_mark.transform.localPosition = ( _disp ) ? ( kf_mark_show_pos ) : ( kf_mark_hide_pos ) ;
			}
		}
	}

	/// <summary>
	/// ベンチキーマン表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private void DispBenchKeyManMarkObj( bool _disp )
	{
		if( null != go_bench_keyman_mark ) {
			if( use_set_active_on_update ) {
				if( _disp ) {
					go_bench_keyman_mark.SetActive( true );
				}
				else {
					go_bench_keyman_mark.SetActive( false );
				}
			}
			else {
				go_bench_keyman_mark.transform.localPosition = ( _disp ) ? ( kf_mark_show_pos ) : ( kf_mark_hide_pos ) ;
			}
		}
	}

	/// <summary>
	/// プラン表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private void DispPlanMarkObj( bool _disp )
	{
		if( null != go_plan_mark ) {
			if( use_set_active_on_update ) {
				if( _disp ) {
					go_plan_mark.SetActive( true );
				}
				else {
					go_plan_mark.SetActive( false );
				}
			}
			else {
				go_plan_mark.transform.localPosition = ( _disp ) ? ( plan_mark_show_pos ) : ( plan_mark_hide_pos ) ;
			}
		}
	}

	/// <summary>
	/// ボーナスプラス分表示.
	/// </summary>
	/// <param name='_disp'>
	/// true：表示 / false：非表示
	/// </param>
	private void DispSpecialEffectObj( bool _disp )
	{
		if( null != go_special_effect ) {
			if( use_set_active_on_update ) {
				go_special_effect.SetActive( _disp );
			}
			else {
				go_special_effect.transform.localPosition = ( _disp ) ? ( special_effect_show_pos ) : ( special_effect_hide_pos ) ;
			}
		}
	}
	
	/// <summary>
	/// 性能設定.
	/// </summary>
	/// <param name='_player_id'>
	/// 選手ID.
	/// </param>
	public virtual void Init( 
	                         long _player_id
	                         , bool _is_use_ofence_defence
	                         , bool _is_use_favorite_lock_icon = false
	                         , float _pos_z = 0
	                         , bool _is_master_id = false
	                         , bool _is_my_team = true
	                         , bool _is_use_marks = false
	                         , bool _is_use_render_texture = false
	                         , int _level = -1
	                         , int _param_bonus_value = -1
	                         , bool _show_special_bonus_rate = true
	                         )
	{
		// 顔テクスチャのロードが終わったかどうか.
		is_face_texture_loaded = false;

		// 選手ID保存.
		player_id = _player_id;
		// The same id is kept as a long and as an int, with player_id_is_master_id recording how
		// it is interpreted.
		player_id_int = (int)_player_id;
		player_id_is_master_id = _is_master_id;
		
		// マスターIDを取得.
		master_id = (int)player_id;
		// Otherwise GetMasterId resolves the master id, and a negative result skips the asset
		// fetch below.
		if( !player_id_is_master_id ) {
			master_id = UI_get_comm_datas.GetMasterId( player_id );
		}

		// 選手のマスターデータを取得.
		if( 0 <= master_id ) {
			player_master_asset = PlayerMasterManager.Instance.Get( master_id );
		}

		// アセットが取得できない場合は非表示のまま返す.
		if( null == player_master_asset ) {
			// With no asset the icon stays mostly blank: the special bonus, position plate and
			// rarity icon are hidden, and the method returns before any Set* call.
			ShowSpecialEffect( false );
			if( null != go_posmark_base ) {
				go_posmark_base.SetActive( false );
			}
			if( null != go_reality ) {
				go_reality.SetActive( false );
			}
			is_face_texture_loaded = true;	// ロード必要ないからロードしたことにする.
			return;
		}

		// 背番号を取得.
		player_seson = player_master_asset.season_name;
		
		// Stored before any face load, because delegate_icon_face reads it when the texture
		// arrives.
		is_use_render_texture = _is_use_render_texture;
		
		// ローカルスケールの変更.
		for( int i=0; i<scalers.Length; ++i ) {
			if( null != scalers[ i ] ) {
				Vector3 scaler = scalers[i].transform.localScale;
				// Only x and y are set, so each layer keeps its z scale.
				scaler.x = scale * scale_offset;
				scaler.y = scale * scale_offset;
				scalers[i].transform.localScale = scaler;
			}
		}
		
		is_use_def_off = _is_use_ofence_defence;
		is_use_fav_lock_icon = _is_use_favorite_lock_icon;
		// サポートカード.
		if( IsTypeX() ) {
			// TypeX cards show neither the rotating values nor the lock icon, whatever the
			// arguments say.
			is_use_def_off = false;
			is_use_fav_lock_icon = false;
		}
		
		// 深度調整.
		Vector3 pos = transform.localPosition;
		// Only z changes, which sets this icon's depth relative to its siblings.
		pos.z = _pos_z;
		transform.localPosition = pos;
		
		// 選手の属性
		SetPlayerType( player_id );
		
		// 選手のポジション
		SetPlayerPosition( player_id );
		
		// スキル
		SetPlayerSkillIcon( player_id );
		
		// オフェンス/ディフェンスの値
		SetPlayerOffenceDefence( player_id );
		
		// レアリティ.
		SetBasePlayerReality( player_id );
		
		// 背番号.
		SetPlayerSeson( player_seson );

		// 特別ボーナス
		if( _show_special_bonus_rate ) {
			// An explicit _level and _param_bonus_value let a caller show the bonus for values
			// other than the stored ones. -1 means read them from player data.
			SetSpecialEffect( player_id, _level, _param_bonus_value );
		}
		else {
			ShowSpecialEffect( false );
		}

		if( is_use_def_off ) {
			// Runs SwitchDispInfo once straight away, so the correct phase is visible before
			// Update's first flip.
			StartOffenceDefence();
		}
		
		// 選手画像をセット.
		if( null != sp_face ) {
			// Misanga cards use a fixed sprite from at_player_icon instead of a loaded face, so no
			// load is queued and the face is marked ready.
			if(IsMisanga()) {
				// Expects the face to sit three levels below the node being scaled. The parent is
				// nudged down 2 units and the great-grandparent is shrunk to 0.85.
				sp_face.transform.parent.localPosition = new Vector3(0, -2);
				
				sp_face.atlas = at_player_icon;
				
				sp_face.spriteName = "PL_icon_img_eg_misanga_01";
				// IsExMisanga picks the second sprite for one specific master id.
				if(IsExMisanga())
				{
					sp_face.spriteName = "PL_icon_img_eg_misanga_02";
				}
				
				sp_face.transform.parent.parent.parent.localScale = new Vector3(0.85f, 0.85f);
				
				sp_face.depth = -1;
				is_face_texture_loaded = true;
				return;
			}
			// Resets the scale that an earlier Misanga Init on the same icon may have left.
			sp_face.transform.parent.parent.parent.localScale = new Vector3(1f, 1f);
			
			// Ids of 0 or below have no face to load and are treated as loaded. Otherwise the
			// texture is delivered through the delegate_icon_face callback.
			if(0 < player_id) {
				if( 0 <= master_id ) {
					LoadABIconFace.Instance.GetIconFaceTexture(master_id, delegate_icon_face, -1);
				}
			}
			else {
				is_face_texture_loaded = true;
			}
		}
	}

	/// <summary>
	/// 顔画像をAtlasに登録する.
	/// </summary>
	/// <param name='icon_id'>
	/// Icon_id.
	/// </param>
	/// <param name='tex2d'>
	/// Tex2d.
	/// </param>
	/// <param name='key'>
	/// Key.
	/// </param>
	private void delegate_icon_face( int icon_id, Texture2D tex2d, int key ) {
		// A null texture leaves the current face and is_face_texture_loaded unchanged.
		if((null != sp_face)&&
		   (null != tex2d)) {
			// Destroying the old atlas first keeps a single face atlas per icon.
			if(null != at_face) {
				UnityEngine.Object.Destroy(at_face);
				at_face = null;
			}
			
			at_face = gameObject.AddComponent<UIAtlas>();
			// The shader is chosen by is_use_render_texture, which Init stored before requesting
			// the texture.
			if(!is_use_render_texture) {
				at_face.spriteMaterial = new Material( Shader.Find("Unlit/Transparent Colored"));
			}
			else {
				at_face.spriteMaterial = new Material( Shader.Find("Unlit/Transparent"));
			}
			at_face.spriteMaterial.mainTexture = tex2d;
			
			// One sprite covers the whole texture, with equal outer and inner rects and no
			// padding, so the face is drawn as a single unsliced image.
			UIAtlas.Sprite atlasFaceSprite = new UIAtlas.Sprite();
			string spname = "atspr";
			atlasFaceSprite.name = spname;
			atlasFaceSprite.outer = new Rect( 0, 0, tex2d.width, tex2d.height );
			atlasFaceSprite.inner = new Rect( 0, 0, tex2d.width, tex2d.height );
			atlasFaceSprite.paddingLeft = 0f;
			atlasFaceSprite.paddingRight = 0f;
			atlasFaceSprite.paddingTop = 0f;
			atlasFaceSprite.paddingBottom = 0f;
			at_face.spriteList.Add( atlasFaceSprite );
			
			sp_face.atlas = at_face;
			sp_face.spriteName = spname;

			// Set last, so IsFaceTextureLoaded turns true only after the atlas and sprite are
			// assigned.
			is_face_texture_loaded = true;
		}
	}

	public bool IsFaceTextureLoaded() {
		return is_face_texture_loaded;
	}

	/// <summary>
	/// 表示する情報を更新する
	/// </summary>
	public virtual void UpdateInformation()
	{
		// スタミナ.
		SetPlayerStaminaGauge( player_id );
		
		// レベル.
		SetPlayerLevel( player_id );
		
		// オフェンスディフェンス.
		SetPlayerOffenceDefence( player_id );
		
		// 所属国.
		SetPlayerNationality( player_id );
		
		// 留学数.
		SetPlayerStudied( player_id );
		
		// 所属チーム.
		SetPlayerTeam( player_id );
		
		// コスト.
		SetPlayerCost( player_id );

		// 特別ボーナスプラス分
		SetSpecialEffect( player_id );
		
		// Stamina, level, stats, nationality, studied count, team, cost, special bonus and skill
		// name are refreshed here. Type, position, rarity and face are not touched.
		SetPlayerSkillName( player_id );
	}

	/// <summary>
	/// ボーナスパネル切り替え.
	/// </summary>
	/// <param name='_kind'>
	/// 切り替える種類.
	/// </param>
	public virtual void SetBonusPlate( E_BONUS _kind )
	{
		int kind = (int)_kind;
		// Rejects NONE (-1) and any value at or above MAX, and needs sp_comp_bonus to be assigned.
		if( ( 0 <= kind )&&
		    ( sp_bonus_name.Length > kind )&&
		    ( null != sp_comp_bonus ) ) {
			sp_comp_bonus.spriteName = sp_bonus_name[ kind ];
		}
	}

	/// <summary>
	/// Virtual with an empty body, so calling it on this class has no effect.
	/// </summary>
	public virtual void SetMark( bool _show )
	{
	}

	/// <summary>
	/// Indexed by E_BONUS: COMP is 0, and CLEAR and ISSUE are both 1.
	/// </summary>
	private string[] sp_bonus_name = new string[ (int)E_BONUS.MAX ] {
		"PL_icon_bar_compB"
		, "PL_icon_bar_clearB"
	};

	#region SetPlayerTypeEx
	/// <summary>
	/// 選手タイプ表示.
	/// </summary>
	/// <param name='_player_id'>
	/// 対象選手ID.
	/// </param>
	protected void SetPlayerType( long _player_id )
	{
		// Type is taken from the loaded asset; without an asset it defaults to POWER.
		E_PLAYER_TYPE type = GetPlayerType( _player_id );

		// 窓背景.
		if( null != sp_window_inner ) {
			// Reset to white so the sprite shows untinted.
			sp_window_inner.color = Color.white;
			
			// サポート.
			if( IsTypeX() ) {
				// Inner window priority: TypeX, limit break coach, skill coaches, sponsor, coach,
				// head-coach-role coach, Misanga, then the type sprite. The first match wins, so a
				// card that passes several tests gets the earliest one.
				sp_window_inner.spriteName = spname_win_inner_type_X;
			}
			else if( IsLimitBreakCoach() ) {
				// 限界突破コーチ.
				sp_window_inner.spriteName = spname_win_inner_limit_break_coach;
			}
			else if(( IsSkillAddCoach() )||
			        ( IsSkillLevelUpCoach() ) ) {
				// スキルコーチ.
				sp_window_inner.spriteName = spname_win_inner_skill_coach;
			}
			// スポンサー選手.
			else if( IsSponser() ) {
				sp_window_inner.spriteName = spname_win_inner_sponser;
			}
			// コーチ選手.
			else if( IsCoach() ) {
				sp_window_inner.spriteName = spname_win_inner_coach;
			}
			// 監督代行用のコーチ選手.
			else if( IsCoachForHeadCoach() ) {
				sp_window_inner.spriteName = spname_win_inner_coach_for_hco;
			}
			// 御三家選手.
			else if( IsMisanga() ) {
				sp_window_inner.spriteName = spname_win_inner_misanga;
			}
			// 通常の選手.
			else {
				sp_window_inner.spriteName = spname_win_inner[ System.Convert.ToInt32( type ) ];
			}
		}
		
		// 窓
		if( null != sp_window_frame ) {
			sp_window_frame.color = Color.white;
			
			// The frame has fewer special cases: TypeX, sponsor and Misanga. Coaches of every kind
			// fall through to the type frame.
			if( IsTypeX() ) {
				sp_window_frame.spriteName = spname_win_frame_type_X;
			}
			// スポンサー選手.
			else if( IsSponser() ) {
				sp_window_frame.spriteName = spname_win_frame_sponser;
			}
			// 御三家選手.
			else if( IsMisanga() ) {
				sp_window_frame.spriteName = spname_win_frame_misanga;
			}
			else {
				sp_window_frame.spriteName = spname_win_frame[ System.Convert.ToInt32( type ) ];
			}
		}
	}
	#endregion

	#region SetPlayerNameEx
	/// <summary>
	/// 選手名表示.
	/// </summary>
	/// <param name='_player_id'>
	/// 対象選手.
	/// </param>
	protected void SetPlayerName( long _player_id )
	{
		if( null != label_name ) {
			// Falls back to "-------" when no asset is loaded.
			label_name.text = GetPlayerName( _player_id );
			label_name.transform.localScale = default_name_scale;
			
			Vector3 scale_tmp = label_name.transform.localScale;
				
			// Shrinks only x, so the rendered width fits NAME_WIDTH and the height is kept. For
			// example, scale 16 and relativeSize.x 6 give 96, so x becomes 16 × 80 / 96 ≈ 13.3.
			if( NAME_WIDTH < scale_tmp.x * label_name.relativeSize.x ) {
				float rate_scale = NAME_WIDTH / ( scale_tmp.x * label_name.relativeSize.x );
				scale_tmp.x = scale_tmp.x * rate_scale;
				label_name.transform.localScale = scale_tmp;
			}
			
			// Setting the name turns name display back on, even after ShowPlayerName(false).
			is_disp_name = true;
		}
	}

	/// <summary>
	/// 名前を表示するかどうか.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	public void ShowPlayerName( bool _show )
	{
		// The flag is set first so DispNameObj sees the new value. false deactivates the name in
		// either mode.
		is_disp_name = _show;
		DispNameObj( _show );
	}
	#endregion
	
	#region SetPlayerPositionEx
	/// <summary>
	/// 選手ポジション表示.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	protected void SetPlayerPosition( long _player_id )
	{
		// ポジション取得.
		E_PLAYER_POSITION position = GetPlayerPosition( _player_id );
		
		// サポート.
		if( IsTypeX() ) {
			// TypeX cards hide the position plate; other cards get a white plate with the sprite
			// for their position.
			if( null != go_posmark_base ) {
				go_posmark_base.SetActive( false );
			}
		}
		else {
			// ポジションマークベース.
			if( null != sp_posmark_base ) {
				sp_posmark_base.color = Color.white;
				sp_posmark_base.spriteName = spname_posmark_base[ System.Convert.ToInt32( position ) ];
			}
		}
	}

	/// <summary>
	/// ポジション.
	/// </summary>
	private string[] spname_posmark_base = new string[ 9 ] {
		"PL_icon_posi_plate_FW"
		, "PL_icon_posi_plate_MF"
		, "PL_icon_posi_plate_DF"
		, "PL_icon_posi_plate_GK"
		, "PL_icon_posi_plate_CO"
		, "PL_icon_posi_plate_SP"
		, "PL_icon_posi_plate_HCO"
		, "PL_icon_posi_plate_SCO"
		, "PL_icon_posi_plate_EQ"
	};
	#endregion
	
	#region SetPlayerSkillIcon
	
	/// <summary>
	/// 選手スキルアイコン表示.
	/// </summary>
	/// <param name='player_mng_id'>
	/// 対象プレイヤー.
	/// </param>
	protected void SetPlayerSkillIcon( long player_mng_id )
	{
		if( null != label_skill ) {
			// -1 from GetMyPlayerSkillId means the card was not found or has no skill, and leaves
			// the label empty.
			int skill = GetMyPlayerSkillId( player_mng_id );
			if( 0 <= skill ) {
				// The category value indexes LdbSkillMaster.CategoryName directly.
				label_skill.text = LdbSkillMaster.CategoryName[ skill ];
				label_skill.transform.localScale = default_skill_scale;

				Vector3 scale_tmp = label_skill.transform.localScale;

				// Same width fit as the name, against LABEL_WIDTH (70).
				if( LABEL_WIDTH < scale_tmp.x * label_skill.relativeSize.x ) {
					float rate_scale = LABEL_WIDTH / ( scale_tmp.x * label_skill.relativeSize.x );
					scale_tmp.x = scale_tmp.x * rate_scale;
					label_skill.transform.localScale = scale_tmp;
				}
			}
			else {
				label_skill.text = string.Empty;
			}
		}
	}
	#endregion
	
	#region SetPlayerOffenceDefence
	/// <summary>
	/// オフェンスディフェンス値表示.
	/// </summary>
	/// <param name='_player_id'>
	/// 対象選手.
	/// </param>
	protected void SetPlayerOffenceDefence( long _player_id )
	{

		// オフェンス.
		int offence = GetPlayerOffence( _player_id );
		if( null != num_offence ) {
			// Negative stats are drawn as 0 on the number widgets, while the plain label shows
			// "-".
			offence = ( 0 <= offence ) ? ( offence ) : ( 0 ) ;
			num_offence.SetNum( offence );
			
			// Centres the number by shifting half a glyph width for each step KetaCount is below
			// 5. For example, width 10 and a KetaCount of 3 give 10 × 2 / 2 = 10.
			float offset = num_offence.GetOneWidth()*System.Convert.ToSingle( 5-num_offence.KetaCount ) / 2f;
			if( null != go_offence_offset ) {
				Vector3 pos = go_offence_offset.transform.localPosition;
				pos.x = offset;
				go_offence_offset.transform.localPosition = pos;
			}
		}
		else if( null != num_offence2 ) {
			offence = ( 0 <= offence ) ? ( offence ) : ( 0 ) ;
			num_offence2.SetNum( offence );
			
			float offset = num_offence2.GetOneWidth()*System.Convert.ToSingle( 5-num_offence2.KetaCount ) / 2f;
			if( null != go_offence_offset ) {
				Vector3 pos = go_offence_offset.transform.localPosition;
				pos.x = offset;
				go_offence_offset.transform.localPosition = pos;
			}
		}

		else if( null != label_offence ){
			label_offence.text = ( 0 <= offence ) ? ( offence.ToString("D") ) : ( "-" ) ;
		}


		// ディフェンス.
		int defence = GetPlayerDefence( _player_id );
		if( null != num_defence ) {
			defence = ( 0 <= defence ) ? ( defence ) : ( 0 ) ;
			num_defence.SetNum( defence );
			
			float offset = num_defence.GetOneWidth()*System.Convert.ToSingle( 5-num_defence.KetaCount ) / 2f;
			if( null != go_defence_offset ) {
				Vector3 pos = go_defence_offset.transform.localPosition;
				pos.x = offset;
				go_defence_offset.transform.localPosition = pos;
			}
		}
		else if( null != num_defence2 ) {
			defence = ( 0 <= defence ) ? ( defence ) : ( 0 ) ;
			num_defence2.SetNum( defence );
			
			float offset = num_defence2.GetOneWidth()*System.Convert.ToSingle( 5-num_defence2.KetaCount ) / 2f;
			if( null != go_defence_offset ) {
				Vector3 pos = go_defence_offset.transform.localPosition;
				pos.x = offset;
				go_defence_offset.transform.localPosition = pos;
			}
		}
		else if( null != label_defence ){
			label_defence.text = ( 0 <= defence ) ? ( defence.ToString("D") ) : ( "-" ) ;
		}

		// 限界2&3選手向け表示.
		if( null != num_bonus ) {
			// The bonus widget shows the limit break count, not PARAM_BONUS.
			int limit_brake_count = GetLimitBrakeCount( _player_id );
			limit_brake_count = ( 0 <= limit_brake_count ) ? ( limit_brake_count ) : ( 0 ) ;
			// At LIMIT_BRAKE_COUNT_MAX (4) or more, the number is set to 999 and hidden, and
			// go_limit_brake_max takes its place.
			if( LIMIT_BRAKE_COUNT_MAX <= limit_brake_count ) {
				// 最大なので移動はなし＆MAXの値を表示する.
				num_bonus.SetNum( 999 );
				num_bonus.gameObject.SetActive( false );
				if( null != go_limit_brake_max ) {
					go_limit_brake_max.SetActive( true );
				}

				// The bonus offset centres against a width of 4 rather than 5.
				float offset = num_bonus.GetOneWidth()*System.Convert.ToSingle( 4-num_bonus.KetaCount ) / 2f;
				if( null != go_bonus_offset ) {
					Vector3 pos = go_bonus_offset.transform.localPosition;
					pos.x = offset;
					go_bonus_offset.transform.localPosition = pos;
				}
			}
			else {
				// ボーナス数値をまだ上限ではない.
				num_bonus.gameObject.SetActive( true );
				if( null != go_limit_brake_max ) {
					go_limit_brake_max.SetActive( false );
				}
				num_bonus.SetNum( limit_brake_count );
				
				float offset = num_bonus.GetOneWidth()*System.Convert.ToSingle( 4-num_bonus.KetaCount ) / 2f;
				if( null != go_bonus_offset ) {
					Vector3 pos = go_bonus_offset.transform.localPosition;
					pos.x = offset;
					go_bonus_offset.transform.localPosition = pos;
				}
			}
		}
		else if( null != num_bonus2 ) {
			int limit_brake_count = GetLimitBrakeCount( _player_id );
			limit_brake_count = ( 0 <= limit_brake_count ) ? ( limit_brake_count ) : ( 0 ) ;
			if( LIMIT_BRAKE_COUNT_MAX <= limit_brake_count ) {
				// 最大なので移動はなし＆MAXの値を表示する.
				num_bonus2.SetNum( 999 );
				num_bonus2.gameObject.SetActive( false );
				if( null != go_limit_brake_max ) {
					go_limit_brake_max.SetActive( true );
				}

				float offset = num_bonus2.GetOneWidth()*System.Convert.ToSingle( 4-num_bonus2.KetaCount ) / 2f;
				if( null != go_bonus_offset ) {
					Vector3 pos = go_bonus_offset.transform.localPosition;
					pos.x = offset;
					go_bonus_offset.transform.localPosition = pos;
				}
			}
			else {
				// ボーナス数値をまだ上限ではない.
				num_bonus2.gameObject.SetActive( true );
				if( null != go_limit_brake_max ) {
					go_limit_brake_max.SetActive( false );
				}
				num_bonus2.SetNum( limit_brake_count );
				
				float offset = num_bonus2.GetOneWidth()*System.Convert.ToSingle( 4-num_bonus2.KetaCount ) / 2f;
				if( null != go_bonus_offset ) {
					Vector3 pos = go_bonus_offset.transform.localPosition;
					pos.x = offset;
					go_bonus_offset.transform.localPosition = pos;
				}
			}
		}
		else if( null != label_bonus ) {
			// ボーナス.
			int bonus = GetLimitBrakeCount( _player_id );
			// The label form shows "+n" for a positive count (3 gives "+3") and nothing for 0 or
			// below.
			label_bonus.text = ( 0 < bonus ) ? ( "+" + bonus.ToString("D") ) : ( string.Empty ) ;
		}
	}

	/// <summary>
	/// 制限突破した回数.
	/// </summary>
	private const int LIMIT_BRAKE_COUNT_MAX = 4;
	#endregion
	
	#region SetPlayerLevel
	/// <summary>
	/// レベル表示.
	/// </summary>
	/// <param name='_player_id'>
	/// 対象選手.
	/// </param>
	protected void SetPlayerLevel( long _player_id )
	{
		if( null != num_level ) {
			// An awakable card needs label_level to show the text. Without label_level, the number
			// path below runs instead.
			if( ( is_awakable )&&
				( null != label_level ) ) {
				// 覚醒
				if( null != go_level_offset ) {
					go_level_offset.SetActive( false );
				}
				// go_level_offset is turned off so that only the fixed text remains.
				label_level.text = "覚醒";
			}
			else {
				if( null != label_level ) {
					// Hides the text label so the number can show.
					label_level.gameObject.SetActive( false );
				}
				int level = GetPlayerLevel( _player_id );
				// GetPlayerLevel returns 0 when no data exists and at least 1 otherwise, so the
				// clamp only guards against negatives.
				level = ( 0 <= level ) ? ( level ) : ( 0 ) ;
				// At exactly level_max the separate max widget is used, and ChangeLevelColor swaps
				// which offset object is visible. The swap runs only when the max offset object
				// exists.
				if( IsLevelMax( level ) ) {
					num_level_max.SetNum( level );
					// Centred against a width of 4, the same way as the stats.
					float offset = num_level_max.GetOneWidth()*System.Convert.ToSingle( 4-num_level_max.KetaCount ) / 2f;
					if( null != go_level_max_offset ) {
						Vector3 pos = go_level_max_offset.transform.localPosition;
						pos.x = offset;
						go_level_max_offset.transform.localPosition = pos;
						ChangeLevelColor( true );
					}
				}
				else {
					num_level.SetNum( level );
					
					float offset = num_level.GetOneWidth()*System.Convert.ToSingle( 4-num_level.KetaCount ) / 2f;
					if( null != go_level_offset ) {
						Vector3 pos = go_level_offset.transform.localPosition;
						pos.x = offset;
						go_level_offset.transform.localPosition = pos;
						ChangeLevelColor( false );
					}
				}
			}
		}
		else if( null != num_level2 ) {
			if( ( is_awakable )&&
				( null != label_level ) ) {
				// 覚醒
				if( null != go_level_offset ) {
					go_level_offset.SetActive( false );
				}
				label_level.text = "覚醒";
			}
			else {
				if( null != label_level ) {
					label_level.gameObject.SetActive( false );
				}
				int level = GetPlayerLevel( _player_id );
				level = ( 0 <= level ) ? ( level ) : ( 0 ) ;
				if( IsLevelMax( level ) ) {
					num_level2_max.SetNum( level );
					float offset = num_level2_max.GetOneWidth()*System.Convert.ToSingle( 4-num_level2_max.KetaCount ) / 2f;
					if( null != go_level_max_offset ) {
						Vector3 pos = go_level_max_offset.transform.localPosition;
						pos.x = offset;
						go_level_max_offset.transform.localPosition = pos;
						ChangeLevelColor( true );
					}
				}
				else {
					num_level2.SetNum( level );
					
					float offset = num_level2.GetOneWidth()*System.Convert.ToSingle( 4-num_level2.KetaCount ) / 2f;
					if( null != go_level_offset ) {
						Vector3 pos = go_level_offset.transform.localPosition;
						pos.x = offset;
						go_level_offset.transform.localPosition = pos;
						ChangeLevelColor( false );
					}
				}
			}
		}
		else if( null != label_level ){
			// レベル.
			if( is_awakable ) {
				label_level.text = "覚醒";
			}
			else {
				// The label form shows "Lv." followed by the level, for example "Lv.12".
				label_level.text = "Lv." + GetPlayerLevel( _player_id ).ToString("D");
			}
		}
	}
	#endregion
	
	#region SetPlayerSeson
	/// <summary>
	/// 背番号表示.
	/// </summary>
	private void SetPlayerSeson( string _seson )
	{
		// An empty value or "-1" leaves label_seson as it was, and DispSesonObj then keeps it
		// hidden.
		if( _seson == "-1" ) {
			return;
		}
		if( ( _seson == string.Empty ) ) {
			return;
		}

		if( ( null != go_seson )&&( null != label_seson ) ) {
			label_seson.text = _seson;
			// Uses the name's default scale and the NAME_WIDTH limit, because this label
			// alternates with the name.
			label_seson.transform.localScale = default_name_scale;
			
			Vector3 scale_tmp = label_seson.transform.localScale;
			
			if( NAME_WIDTH < scale_tmp.x * label_seson.relativeSize.x ) {
				float rate_scale = NAME_WIDTH / ( scale_tmp.x * label_seson.relativeSize.x );
				scale_tmp.x = scale_tmp.x * rate_scale;
				label_seson.transform.localScale = scale_tmp;
			}
		}
	}

	/// <summary>
	/// 背番号.
	/// </summary>
	private string player_seson = string.Empty;

	/// <summary>
	/// 名前が背番号に変わるかどうか.
	/// </summary>
	/// <param name='_show'>
	/// true : 変わる / false : 変わらない.
	/// </param>
	public void ShowSeson( bool _show )
	{
		// Takes effect at the next SwitchDispInfo; nothing is redrawn here.
		is_show_seson = _show;
	}
	#endregion

	#region SetSpecialEffect
	/// <summary>
	/// 特別ボーナス設定.
	/// </summary>
	/// <param name='_player_id'>
	/// 対象選手.
	/// </param>
	/// <param name='_level'>
	/// レベル (-1 : 選手データから取得).
	/// </param>
	/// <param name='_param_bonus_value'>
	/// パラメータボーナス値 (-1 : 選手データから取得).
	/// </param>
	protected void SetSpecialEffect( long _player_id, int _level = -1, int _param_bonus_value = -1 )
	{
		// The competition table is keyed by master id, so a non-master id is resolved first.
		int bonus_master_id = GetPlayerMasterId( _player_id );
		int bonus_total = -1;

		LdbCompetition ldb_competition = LDBManager.Instance.GetTable<LdbCompetition>();
		// The special bonus applies only to players that LdbCompetition lists with a positive base
		// value.
		bool is_bonus_player = ldb_competition.IsBonusPlayer( bonus_master_id );
		if( is_bonus_player ) {
			int base_bonus = ldb_competition.GetBonusPlayerBonusValue( bonus_master_id );
			if( 0 < base_bonus ) {
				// -1 means read the stored level. Any other value, including 0, is used as given.
				int level = ( _level != -1 ) ? ( _level ) : ( GetPlayerLevel( _player_id ) );
				int level_bonus = ldb_competition.GetBonusPlayerLevelBonusValue( bonus_master_id, level );
				// The limit-break part is looked up from the offence bonus, or from the supplied
				// value.
				int param_bonus = ( _param_bonus_value != -1 ) ? ( _param_bonus_value ) : ( GetPlayerOffenceBonus( _player_id ) );
				int limit_break_bonus = ldb_competition.GetBonusPlayerLimitBreakBonusValue( bonus_master_id, param_bonus );
				// Sum of three parts. For example, a base of 10, a level bonus of 5 and a
				// limit-break bonus of 3 show 18.
				bonus_total = base_bonus + level_bonus + limit_break_bonus;
			}
			else {
				// A zero or negative base disqualifies the player even when listed.
				is_bonus_player = false;
			}
		}

		// A negative total also hides the display.
		if( ( is_bonus_player )&&( 0 <= bonus_total ) ) {
			ShowSpecialEffect( true );
			// The number is set only when its widget exists; visibility still follows
			// ShowSpecialEffect.
			if( null != num_special_effect ) {
				num_special_effect.SetNum( bonus_total );
			}
		}
		else {
			ShowSpecialEffect( false );
		}
	}
	#endregion

	/// <summary>
	/// レベル表示非表示.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	public void ShowLevel( bool _show )
	{
		if( null != go_level ) {
			go_level.SetActive( false );	// 隠す.
		}
	}

	/// <summary>
	/// コスト表示非表示.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	public void ShowCost( bool _show )
	{
		if( null != go_cost ) {
			go_cost.SetActive( false );	// 隠す.
		}
	}

	/// <summary>
	/// 所属国表示非表示.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	public void ShowNationarity( bool _show )
	{
		if( null != go_nationality ) {
			go_nationality.SetActive( false );	// 隠す.
		}
	}

	/// <summary>
	/// 所属チーム表示非表示.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	public void ShowTeam( bool _show )
	{
		if( null != go_team ) {
			go_team.SetActive( false );	// 隠す.
		}
	}

	/// <summary>
	/// 留学表示非表示.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	public void ShowStudied( bool _show )
	{
		if( null != go_studied ) {
			go_studied.SetActive( false );	// 隠す.
		}
	}

	/// <summary>
	/// スキル名表示非表示.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	public void ShowSkillName( bool _show )
	{
		if( null != go_skill_name ) {
			go_skill_name.SetActive( false );	// 隠す.
		}
	}
	
	/// <summary>
	/// 覚醒できる選手.
	/// </summary>
	/// <param name='_is_awakable'>
	/// true : 覚醒できる / false : できない
	/// </param>
	public void SetAwakable( bool _is_awakable )
	{
		is_awakable = _is_awakable;
		// Only the true case writes the text. Passing false leaves the label text in place until
		// SetPlayerLevel runs.
		if( ( null != label_level )&&
		    ( is_awakable ) ) {
			label_level.text = "覚醒";
		}
	}

	/// <summary>
	/// ベンチメンバーかどうか.
	/// </summary>
	/// <param name='_is_bench_member'>
	/// true : ベンチメンバー / false : それ以外
	/// </param>
	public void SetBenchMember( bool _is_bench_member )
	{
		is_bench_member = _is_bench_member;
	}

	/// <summary>
	/// バッジ表示.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	/// <param name='_num'>
	/// 表示する数.
	/// </param>
	public void SetBadge( bool _show, int _num )
	{
		if( ( null != go_badge )&&( null != badge ) ) {
			go_badge.SetActive( _show );
			// The number is updated only when showing, so a hidden badge keeps its last value.
			if( _show ) {
				badge.SetNumber( _num );
			}
		}
	}

	/// <summary>
	/// プランマークの表示切り替え.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	protected void ShowPlanMark( bool _show )
	{
		if( null != go_plan_mark ) {
			// Direct show/hide that follows the same two modes as the blink helpers. The three
			// Show*Mark methods below work the same way.
			if( use_set_active_on_update ) {
				go_plan_mark.SetActive( _show );
			}
			else {
				go_plan_mark.transform.localPosition = ( _show ) ? ( plan_mark_show_pos ) : ( plan_mark_hide_pos ) ;
			}
		}
	}

	/// <summary>
	/// キーマン(ベンチ)マークの表示切り替え.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	protected void ShowBenchKeymanMark( bool _show )
	{
		if( null != go_bench_keyman_mark ) {
			if( use_set_active_on_update ) {
				go_bench_keyman_mark.SetActive( _show );
			}
			else {
				go_bench_keyman_mark.transform.localPosition = ( _show ) ? ( kf_mark_show_pos ) : ( kf_mark_hide_pos ) ;
			}
		}
	}

	/// <summary>
	/// キーマンマークの表示切り替え.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	protected void ShowKeymanMark( bool _show )
	{
		if( null != go_keyman_mark ) {
			if( use_set_active_on_update ) {
				go_keyman_mark.SetActive( _show );
			}
			else {
				go_keyman_mark.transform.localPosition = ( _show ) ? ( kf_mark_show_pos ) : ( kf_mark_hide_pos ) ;
			}
		}
	}

	/// <summary>
	/// 仲良しマークの表示切り替え.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	protected void ShowFriendMark( bool _show )
	{
		if( null != go_friend_mark ) {
			if( use_set_active_on_update ) {
				go_friend_mark.SetActive( _show );
			}
			else {
				go_friend_mark.transform.localPosition = ( _show ) ? ( kf_mark_show_pos ) : ( kf_mark_hide_pos ) ;
			}
		}
	}
	
	/// <summary>
	/// 特別ボーナス表示.
	/// </summary>
	/// <param name='_show'>
	/// true : 表示 / false : 非表示
	/// </param>
	protected void ShowSpecialEffect( bool _show )
	{
		if( null != go_special_effect_offset ) {
			// Turns the number offset and the frame on or off. The blinking parent
			// go_special_effect is handled by Update.
			go_special_effect_offset.SetActive( _show );
		}
		if( null != go_special_effect_frame ) {
			go_special_effect_frame.SetActive( _show );
		}
	}

	/// <summary>
	/// レアリティ.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected void SetPlayerReality( long _player_id )
	{
		// Stores rarity minus one, so rarity 3 gives a player_reality of 2 and a missing rarity of
		// 0 gives -1.
		player_reality = GetPlayerRarity( _player_id ) - 1;

		// サポートカードレアリティ非表示.
		if( IsTypeX() ) {
			// 遅いエフェクト非表示.
			if( null != tr_reflection ) {
				// TypeX cards drop the glint, the rarity icon and the inner rarity background,
				// then return early.
				tr_reflection.gameObject.SetActive( false );
			}
			
			// レアリティ表示オフ.
			if( null != sp_reality ) {
				sp_reality.gameObject.SetActive( false );
			}
			
			// ウィンドウ背景装飾オフ.
			DispBgRarityObj( false );
			return;
		}
		else {
			if( USE_RARITY_EFFECT ) {
				// The glint object is active from player_reality 2 (rarity 3) upward, matching the
				// lower bound of Update's range check.
				if( ( 1 < player_reality )&&
				    ( null != tr_reflection ) ) {
					tr_reflection.gameObject.SetActive( true );
				}
				else if( null != tr_reflection ) {
					tr_reflection.gameObject.SetActive( false );
				}
			}
			else if( null != tr_reflection ) {
				tr_reflection.gameObject.SetActive( false );
			}
		}

		if( 0 > player_reality ) {
			// 表示しない.
		}
		else if( null != sp_reality ) {
			// Converts back to the 1-based rarity for the sprite lookup, then resizes the sprite
			// to its native pixels.
			sp_reality.spriteName = UI_PDP_RealityController.GetSpriteName( ( player_reality + 1 ), UI_PDP_RealityController.E_SIZE.S );
			sp_reality.MakePixelPerfect();
		}

		// ウィンドウ背景装飾オン.
		DispBgRarityObj( true );

	}


	/// <summary>
	/// Chooses the inner rarity background from the card kind and rarity. It also stores
	/// player_reality, which Update's glint reads.
	/// </summary>
	protected void SetBasePlayerReality( long _player_id ) {
		// Same rarity-minus-one as SetPlayerReality, so both setters leave the same value.
		player_reality = GetPlayerRarity( _player_id ) - 1;

		E_PLAYER_TYPE type = GetPlayerType( _player_id );

		// 遅いエフェクトは使用しない.
		if( ( 1 >= player_reality ) || ( IsTypeX() ) ) {
			// ウィンドウ背景装飾オフ.
			if( null != go_window_inner_rarity ) {
				// Rarity 2 or lower, and TypeX cards, get no background overlay, so table entries
				// at indexes 0 and 1 are never read here.
				go_window_inner_rarity.SetActive( false );
			}
		}
		else if(( null != sp_window_inner_rarity ) && ( player_reality >= 0 ) ) {
			// Every kind's table is indexed by player_reality, which therefore must be below 10,
			// meaning a rarity of at most 10.
			bool is_show_rarity = true;

			if( IsLimitBreakCoach() ) {		// 限界突破コーチ.
				// Kind tests run in order: limit break coach, skill coaches, coach, sponsor,
				// head-coach-role coach, Misanga, then regular players.
				sp_window_inner_rarity.spriteName = spname_win_in_reality_limit_break_coach[ player_reality ];
			}
			else if( ( IsSkillAddCoach() )||
			         ( IsSkillLevelUpCoach() ) ) {		// スキルコーチ.
				sp_window_inner_rarity.spriteName = spname_win_in_reality_skill_coach[ player_reality ];
			}
			else if( IsCoach() ) {			// コーチ.
				sp_window_inner_rarity.spriteName = spname_win_in_reality_coach[ player_reality ];
			}
			else if( IsSponser() ) {		// スポンサー.
				sp_window_inner_rarity.spriteName = spname_win_in_reality_sponser[ player_reality ];
			}
			else if( IsCoachForHeadCoach() ) {	// 監督役コーチ.
				sp_window_inner_rarity.spriteName = spname_win_in_reality_coach_for_hco[ player_reality ];
			}
			else if( IsMisanga() ) {
				// A blank Misanga entry hides the overlay instead of assigning an empty sprite
				// name.
				if(spname_win_in_reality_misanga[ player_reality ] == string.Empty) {
					is_show_rarity = false;
				}
				else {
					sp_window_inner_rarity.spriteName = spname_win_in_reality_misanga[ player_reality ];
				}
			}
			else {							// 選手.
				// Regular players index the 10×3 table by rarity row and type column. For example,
				// rarity 4 with SPEED gives row 3, column 1, "PL_icon_pat_rare_4_SPD".
				sp_window_inner_rarity.spriteName = spname_win_in_reality[ player_reality, System.Convert.ToInt32( type ) ];
			}

			if( null != go_window_inner_rarity ) {
				go_window_inner_rarity.SetActive( is_show_rarity );
			}

		}
		else if( null != go_window_inner_rarity ) {
			// ウィンドウ背景装飾オフ.
			go_window_inner_rarity.SetActive( false );
		}
	}

	/// <summary>
	/// 窓背景プレイヤー情報.
	/// </summary>
	private void ChangeRarity()
	{
		// Runs both rarity setters: first the icon and glint pass, then the background pass.
		SetPlayerReality( player_id );
		SetBasePlayerReality( player_id );
	}

	#region SetPlayerStaminaGaugeEx
	/// <summary>
	/// スタミナ表示.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected void SetPlayerStaminaGauge( long _player_id )
	{
		int stamina = GetPlayerStamina( _player_id );
		int stamina_max = GetPlayerStaminaMax( _player_id );

		if( null != go_stamina_gauge ) {
			Vector3 scale = go_stamina_gauge.transform.localScale;
			// Width scales linearly with the stamina ratio; for example, 40 × 30 / 60 = 20.
			scale.x = stamina_gauge_sp_width * ( (float)stamina / (float)stamina_max );
			go_stamina_gauge.transform.localScale = scale;
		}
	}
	#endregion

	/// <summary>
	/// お気に入りロックかどうか.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	public void SetFavoriteLock( long _player_id )
	{
		// Looks up the stored lock state for the given id and applies it.
		SetFavoriteLock( GetPlayerFavoriteLocked( _player_id ) );
	}
	
	/// <summary>
	/// お気に入りロックかどうか.
	/// </summary>
	public void SetFavoriteLock()
	{
		// Ids of 0 or below are skipped, which leaves the lock state as it was.
		if( 0 < player_id ) {
			SetFavoriteLock( GetPlayerFavoriteLocked( player_id ) );
		}
	}
	
	/// <summary>
	/// お気に入りロックかどうか.
	/// </summary>
	/// <param name='_is_locked'>
	/// true : お気に入りロック / false : 未ロック
	/// </param>
	public void SetFavoriteLock( bool _is_locked )
	{
		// true lets Update blink the lock icon; false stops the blinking and deactivates the icon
		// now.
		is_use_fav_lock_icon = _is_locked;
		if( ( !_is_locked )&&( null != go_fav_lock_icon ) ) {
			go_fav_lock_icon.SetActive( false );
		}
	}

	#region SetPlayerNationality
	/// <summary>
	/// 所属国表示.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected void SetPlayerNationality( long _player_id )
	{
		if( ( null != go_nationality )&&( null != label_nationality ) ) {
			// The label text is the iso field of the country entry that the asset's nationality
			// indexes.
			label_nationality.text = GetPlayerNationality( _player_id );
		}
	}
	#endregion

	#region SetPlayerStudiedEx
	/// <summary>
	/// 留学数.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected void SetPlayerStudied( long _player_id )
	{
		if( ( null != go_studied )&&( null != label_studied ) ) {
			int studied = GetPlayerStudied( _player_id );
			// Appends the suffix "回", so 2 gives "2回".
			label_studied.text = studied + "回";
		}
	}
	#endregion

	#region SetPlayerTeamEx
	/// <summary>
	/// 元所属チーム.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected void SetPlayerTeam( long _player_id )
	{
		if( ( null != go_team )&&( null != label_team ) ) {
			string team = GetPlayerTeam( _player_id );
			// Keeps at most five characters, cutting longer team names.
			label_team.text = ( team.Length <= 5 ) ? ( team ) : ( team.Substring( 0,5 ) );
		}
	}
	#endregion

	#region SetPlayerCost
	/// <summary>
	/// コスト.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	protected void SetPlayerCost( long _player_id )
	{
		if( null != num_cost ) {
			int cost = GetPlayerCost( _player_id );
			// Clamped at 0 before display. GetPlayerCost already lifts stored values below 1 to 1.
			cost = ( 0 <= cost ) ? ( cost ) : ( 0 ) ;
			num_cost.SetNum( cost );
			
			// Centred against a width of 3.
			float offset = num_cost.GetOneWidth()*System.Convert.ToSingle( 3-num_cost.KetaCount ) / 2f;
			if( null != go_cost_offset ) {
				Vector3 pos = go_cost_offset.transform.localPosition;
				pos.x = offset;
				go_cost_offset.transform.localPosition = pos;
			}
		}
	}
	#endregion
	
	#region SetPlayerSkillName
	/// <summary>
	/// スキル名表示
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected void SetPlayerSkillName( long _player_id )
	{
		if( ( null != go_skill_name )&&( null != label_skill_name ) ) {
			string skill = GetPlayerSkill01Name( _player_id );
			// Keeps at most eight characters.
			label_skill_name.text = ( skill.Length <= 8 ) ? ( skill ) : ( skill.Substring( 0,8 ) );
		}
	}
	#endregion

	#region ShowMaskSprite
	/// <summary>
	/// マスク用スプライトの表示を行います.
	/// </summary>
	/// <param name='_show'>
	/// _show.
	/// </param>
	public void ShowMaskSprite( bool _show )
	{
		if( null != go_mask_sprite ) {
			go_mask_sprite.SetActive( _show );
		}
	}

	/// <summary>
	/// マスク用スプライトの表示を行います.
	/// </summary>
	/// <param name='_show'>
	/// _show.
	/// </param>
	public void ShowStudyingMaskSprite( bool _show )
	{
		if( null != go_studying_sprite ) {
			go_studying_sprite.SetActive( _show );
		}
	}

	/// <summary>
	/// 自動的に留学中マスク表示.
	/// </summary>
	/// <param name='_use'>
	/// true：使用する / false : 使用しない
	/// </param>
	public void UseStudyingMaskSprite( bool _use )
	{
		if( _use ) {
			// Only non-master ids above 0 are checked. With _use true and any other id, the mask
			// is left as it is.
			if( ( null != go_studying_sprite )&&
			    ( !player_id_is_master_id )&&
			    ( 0 < player_id ) ) {
				LdbStudyAbroad ldb_study_abroad = LDBManager.Instance.GetTable<LdbStudyAbroad>();
				// IsStudyingPlayer's answer sets the mask's active state directly.
				bool is_study_abroad = ldb_study_abroad.IsStudyingPlayer( player_id );
				
				if( is_study_abroad ) {
					go_studying_sprite.SetActive( true );
				}
				else {
					go_studying_sprite.SetActive( false );
				}
			}
		}
		else {
			if( null != go_studying_sprite ) {
				go_studying_sprite.SetActive( false );
			}
		}
	}

	/// <summary>
	/// 警告文字列を表示させる.
	/// </summary>
	/// <param name='_show'>
	/// true：表示 / false：非表示
	/// </param>
	/// <param name='_text'>
	/// 警告テキスト.
	/// </param>
	public void ShowWarning( bool _show, string _text )
	{
		if( go_warning != null ) {
			// go_warning is switched off right away, and SwitchDispInfo turns it on later in the
			// warning phase when _show is true. The text goes to both labels, so whichever label
			// ChangeWarningColor shows reads the same.
			go_warning.SetActive( false );
			if( label_warning != null ) {
				label_warning.text = _text;
			}
			if( label_curwarning != null ) {
				label_curwarning.text = _text;
			}
		}
		is_use_warning = _show;
	}

	/// <summary>
	/// Exposes the pending warning request, not whether go_warning is active right now.
	/// </summary>
	public bool IsUseWarning {
		get {
			return is_use_warning;
		}
	}

	public void ChangeWarningColor( bool change )
	{
		// Chooses which of the two warning labels is visible. change true prefers label_curwarning
		// and falls back to label_warning when it is missing.
		if( (go_warning != null)&&(label_warning != null) ){
			if(change)
			{
				if(label_curwarning != null)
				{
					label_curwarning.gameObject.SetActive(true);
					label_warning.gameObject.SetActive(false);
				}
				else
				{
					label_warning.gameObject.SetActive(true);
				}
			} 
			else 
			{
				label_warning.gameObject.SetActive(true);
				if(label_curwarning != null)
				{
					label_curwarning.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// 警告文字列を表示させる.
	/// </summary>
	/// <param name='_show'>
	/// true：表示 / false：非表示
	/// </param>
	/// <param name='_text'>
	/// 警告テキスト.
	/// </param>
	public void ShowWarning2( bool _show, string _text )
	{
		// Same deferred pattern as ShowWarning: go_warning2 reappears in phase 0 of
		// SwitchDispInfo.
		if( go_warning2 != null ) {
			go_warning2.SetActive( false );
			if( label_warning2 != null ) {
				label_warning2.text = _text;
			}
		}
		is_use_warning2 = _show;
	}

	/// <summary>
	/// デッキに編成されているかどうか.
	/// </summary>
	/// <param name='_show'>
	/// _show.
	/// </param>
	public void ShowDeck( bool _show )
	{
		// Clears any earlier warning first, so a card that is no longer in a deck loses its
		// marker.
		ShowWarning( false, string.Empty );
		if( ( _show )&&
		    ( !player_id_is_master_id)&&
		    ( 0 < player_id ) ) {
			LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
			// Deck membership is checked before bench membership. Both lead to the same text, and
			// the current-deck check chooses which label is used.
			if( ldbDeck.CheckDeckMember( player_id ) ) {	// デッキ所属.
				if( ldbDeck.CheckCurDeckMember( player_id ) ) { // 所属中のデッキ.
					ChangeWarningColor( true );
				}
				else {
					ChangeWarningColor( false );
				}
				ShowWarning( true, "デッキ" );
			} else if( ldbDeck.CheckDeckBench( player_id ) ) { // デッキ控え所属.
				if( ldbDeck.CheckCurDeckMember( player_id ) ) { // 所属中のデッキ.
					ChangeWarningColor( true );
				}
				else {
					ChangeWarningColor( false );
				}
				ShowWarning( true, "デッキ" );
			}
		}
	}

	/// <summary>
	/// 覚醒OKを表示させる.
	/// </summary>
	/// <param name='_show'>
	/// true：表示 / false：非表示
	/// </param>
	public void ShowKakuseiOk( bool _show )
	{
		if( null != sp_kakusei_ok ) {
			sp_kakusei_ok.gameObject.SetActive( _show );
		}
		// The flag drives Update's pulse; the active state gives the immediate show or hide.
		is_use_kakusei_ok = _show;
	}
	#endregion
	#endregion	// Member Functions

	#region Player Information Function
	
	/// <summary>
	/// 選手属性取得
	/// </summary>
	/// <param name='_player_id'>
	/// 選手ID.
	/// </param>
	/// <returns>
	/// 選手属性.
	/// </returns>
	protected E_PLAYER_TYPE GetPlayerType( long _player_id )
	{
		E_PLAYER_TYPE type = E_PLAYER_TYPE.POWER;
		if( null != player_master_asset ) {
			// attribute 0, 1 and 2 map to POWER, SPEED and TECHNIQUE; any other value keeps POWER.
			switch( player_master_asset.attribute )
			{
				case 0:		// パワー.
					type = E_PLAYER_TYPE.POWER;
					break;
				case 1:		// スピード.
					type = E_PLAYER_TYPE.SPEED;
					break;
				case 2:		// テクニック.
					type = E_PLAYER_TYPE.TECHNIQUE;
					break;
			}
		}
		
		return type;
	}

	/// <summary>
	/// 選手名取得
	/// </summary>
	/// <param name='_player_id'>
	/// 選手ID.
	/// </param>
	/// <returns>
	/// 選手名.
	/// </returns>
	protected string GetPlayerName( long _player_id )
	{
		string name = "-------";
		if( null != player_master_asset ) {
			name = player_master_asset.name_s;
		}
		return name;
	}
	
	/// <summary>
	/// ポジション取得.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	/// <returns>
	/// ポジション.
	/// </returns>
	protected E_PLAYER_POSITION GetPlayerPosition( long _player_id )
	{
		E_PLAYER_POSITION position = E_PLAYER_POSITION.FW;
		if( null != player_master_asset ) {
			// Casts the stored number to the shared position enum. Values with no case keep FW.
			switch( (UI_get_comm_datas.E_PLAYER_POSITION)player_master_asset.position )
			{
			case UI_get_comm_datas.E_PLAYER_POSITION.FW:
				position = E_PLAYER_POSITION.FW;
				break;
			case UI_get_comm_datas.E_PLAYER_POSITION.MF:
				position = E_PLAYER_POSITION.MF;
				break;
			case UI_get_comm_datas.E_PLAYER_POSITION.DF:
				position = E_PLAYER_POSITION.DF;
				break;
			case UI_get_comm_datas.E_PLAYER_POSITION.GK:
				position = E_PLAYER_POSITION.GK;
				break;
			case UI_get_comm_datas.E_PLAYER_POSITION.CO:
				// A CO card whose master id is a sponsor gets the SP plate.
				if( ModelManager.IsSponsor( master_id ) ) {
					position = E_PLAYER_POSITION.SP;
				}
				else {
					position = E_PLAYER_POSITION.CO;
				}
				break;
			case UI_get_comm_datas.E_PLAYER_POSITION.SP:
				position = E_PLAYER_POSITION.SP;
				break;
			case UI_get_comm_datas.E_PLAYER_POSITION.HCO:
				position = E_PLAYER_POSITION.HCO;
				break;
			case UI_get_comm_datas.E_PLAYER_POSITION.SCO:
				position = E_PLAYER_POSITION.SCO;
				break;
			case UI_get_comm_datas.E_PLAYER_POSITION.EQ:
				position = E_PLAYER_POSITION.EQ;
				break;
			}
		}
		return position;
	}

	/// <summary>
	/// オフェンス値取得.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	/// <returns>
	/// オフェンス値.
	/// </returns>
	protected int GetPlayerOffence( long _player_id )
	{
		int offence = 0;
		// Missing data reads as 0; any other value goes through Convert.ToInt32.
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.OFFENCE_TOTAL, player_id_is_master_id );
		if( null != val ) {
			offence = System.Convert.ToInt32( val );
		}
		return offence;
	}

	/// <summary>
	/// オフェンスボーナス値取得.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	/// <returns>
	/// オフェンスボーナス値.
	/// </returns>
	protected int GetPlayerOffenceBonus( long _player_id )
	{
		int offence = 0;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.OFFENCE_BONUS, player_id_is_master_id );
		if( null != val ) {
			offence = System.Convert.ToInt32( val );
		}
		return offence;
	}

	/// <summary>
	/// ディフェンス値取得.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	/// <returns>
	/// ディフェンス値.
	/// </returns>
	protected int GetPlayerDefence( long _player_id )
	{
		int defence = 0;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.DEFENCE_TOTAL, player_id_is_master_id );
		if( null != val ) {
			defence = System.Convert.ToInt32( val );
		}
		return defence;
	}

	/// <summary>
	/// ボーナス値取得.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	/// <returns>
	/// ボーナス値.
	/// </returns>
	protected int GetPlayerBonus( long _player_id )
	{
		int bonus = 0;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.PARAM_BONUS, player_id_is_master_id );
		if( null != val ) {
			bonus = System.Convert.ToInt32( val );
		}
		return bonus;
	}

	/// <summary>
	/// おくりもの制限解放した回数.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected int GetLimitBrakeCount( long _player_id )
	{
		// Missing data counts as 0, which hides the bonus in DispBonusObj.
		int limit_brake_count = 0;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.LIMIT_BRAKE_COUNT, player_id_is_master_id );
		if( null != val ) {
			limit_brake_count = System.Convert.ToInt32( val );
		}
		return limit_brake_count;
	}

	/// <summary>
	/// レベル取得
	/// </summary>
	/// <param name='_player_id'>
	/// 選手ID.
	/// </param>
	/// <returns>
	/// レベル.
	/// </returns>
	protected int GetPlayerLevel( long _player_id )
	{
		int level = 0;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.LEVEL, player_id_is_master_id );
		if( null != val ) {
			level = System.Convert.ToInt32( val );
			// Stored levels of 0 or below are shown as 1; only missing data returns 0.
			level = ( 0 < level ) ? ( level ) : ( 1 ); 
		}
		return level;
	}
	
	/// <summary>
	/// レアリティ取得.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	protected int GetPlayerRarity( long _player_id )
	{
		int rare = 0;

		// 新しく出来た良い方法.
		if( 0 < master_id ) {
			// A master_id above 0 uses UI_PDP_Utils. Otherwise the asset's rarity field is used,
			// or 0 when there is no asset.
			rare = UI_PDP_Utils.GetPlayerRarity( master_id );
		}
		// 古い方法（とりあえず残しておく）.
		else if( null != player_master_asset ) {
			rare = player_master_asset.rarity;
		}
		return rare;
	}

	/// <summary>
	/// スタミナ値取得.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected int GetPlayerStamina( long _player_id )
	{
		int stamina = 0;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.STAMINA, player_id_is_master_id );
		if( null != val ) {
			stamina = System.Convert.ToInt32( val );
		}
		return stamina;
	}

	/// <summary>
	/// スタミナ最大値取得.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected int GetPlayerStaminaMax( long _player_id )
	{
		int stamina_max = 0;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.STAMINA_MAX, player_id_is_master_id );
		if( null != val ) {
			stamina_max = System.Convert.ToInt32( val );
		}
		return stamina_max;
	}

	/// <summary>
	/// お気に入りロック状態.
	/// </summary>
	/// <param name='_player_id'>
	/// _player_id.
	/// </param>
	/// <returns>
	/// true : ロック / false : ロックされていない
	/// </returns>
	protected bool GetPlayerFavoriteLocked( long _player_id )
	{
		bool is_locked = false;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.FAVORITE_LOCKED, player_id_is_master_id );
		if( null != val ) {
			// The stored object is unboxed directly as bool, so the data must hold a bool and not
			// a number.
			is_locked = (bool)val;
		}
		return is_locked;
	}

	/// <summary>
	/// 所属国取得.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected string GetPlayerNationality( long _player_id )
	{
		string nationality = "------";
		if( null != player_master_asset ) {
			// The asset's nationality value is used as an index into LdbNationality.country_name.
			nationality = LdbNationality.country_name[ player_master_asset.nationality ].iso;
		}
		return nationality;
	}

	/// <summary>
	/// 留学回数取得.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected int GetPlayerStudied( long _player_id )
	{
		int studied = 0;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.STUDIED_COUNT, player_id_is_master_id );
		if( null != val ) {
			studied = System.Convert.ToInt32( val );
		}
		return studied;
	}

	/// <summary>
	/// 所属チーム取得.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected string GetPlayerTeam( long _player_id )
	{
		string team = "------";
		if( null != player_master_asset ) {
			team = player_master_asset.former_position_team_name;
		}
		return team;
	}

	/// <summary>
	/// コスト取得.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected int GetPlayerCost( long _player_id )
	{
		int cost = 0;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.COST, player_id_is_master_id );
		if( null != val ) {
			cost = System.Convert.ToInt32( val );
			// Stored costs of 0 or below show as 1; missing data gives 0.
			cost = ( 0 < cost ) ? ( cost ) : ( 1 );
		}
		return cost;
	}

	/// <summary>
	/// スキル名取得.
	/// </summary>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected string GetPlayerSkill01Name( long _player_id )
	{
		string skill_name = string.Empty;
		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01, player_id_is_master_id );
		if( null != val ) {
			int skill_id = System.Convert.ToInt32( val );
			// Skill ids of 0 or below, or missing data, give an empty name.
			if( 0 < skill_id ) {
				LdbSkillMaster ldb_skill_master = LDBManager.Instance.GetTable<LdbSkillMaster>();
				SkillMaster.Data skill = ldb_skill_master.GetSkill( skill_id );
				skill_name = skill.name;
			}
		}
		return skill_name;
	}

	/// <summary>
	/// マスターIDを取得.
	/// </summary>
	/// <returns>
	/// The player identifier.
	/// </returns>
	/// <param name='_player_id'>
	/// Player identifier.
	/// </param>
	protected int GetPlayerMasterId( long _player_id )
	{
		int master_id = 0;
		// A master id is returned as it is. Otherwise MASTER_ID is read, with 0 when it is
		// missing.
		if( player_id_is_master_id ) {
			return (int)_player_id;
		}

		object val = UI_get_comm_datas.get_player_data( _player_id, UI_get_comm_datas.PLAYER_DATA_INDEX.MASTER_ID, player_id_is_master_id );
		if( null != val ) {
			master_id = System.Convert.ToInt32( val );
		}
		return master_id;
	}

	/// <summary>
	/// 監督スキル名を取得.
	/// </summary>
	/// <returns>
	/// スキルカテゴリ.
	/// </returns>
	/// <param name='player_mng_id'>
	/// Player_mng_id.
	/// </param>
	protected int GetMyPlayerSkillId( long player_mng_id )
	{
		int out_category = -1;

		LdbSkillMaster ldb_skill_master = LDBManager.Instance.GetTable<LdbSkillMaster>();
		LdbMyPlayer ldb_my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// Looks the id up in the main list, then the lounge, then the staffroom, and stops at the
		// first record whose player_mng_id matches. A miss is detected by comparing that field
		// with the id asked for.
		LdbMyPlayer.MyPlayer my_player = ldb_my_player.GetPlayerByMngId( player_mng_id );

		if( my_player.player_mng_id != player_mng_id ) {
			my_player = ldb_my_player.GetLoungePlayerByMngId( player_mng_id );
			if( my_player.player_mng_id != player_mng_id ) {
				my_player = ldb_my_player.GetStaffroomPlayerByMngId( player_mng_id );
			}
		}

		if( my_player.player_mng_id == player_mng_id ) {
			int skill_id = my_player.skill_id_1;
			// A skill id of 0 or above is mapped to its category; a negative id keeps -1.
			if( 0 <= skill_id ) {
				out_category = (int)( ldb_skill_master.GetSkillCategory( skill_id ) );
			}
		}
		return out_category;
	}
	#endregion	// Player Information Function

	#region OffenceDefence Functions
	/// <summary>
	/// オフェンス/ディフェンス表示停止.
	/// </summary>
	public void StopOffenceDefence()
	{
	}
	
	/// <summary>
	/// オフェンス/ディフェンス表示開始.
	/// </summary>
	public void StartOffenceDefence()	// def_off_interval 秒で切り替える.
	{
		// TypeX cards get a fixed name-only display with no rotation.
		if( IsTypeX() ) {
			DispNameObj( true );
			DispLevelObj( false );
			DispOffenceObj( false );
			DispDefenceObj( false );
			DispBonusObj( false );
			DispNationalityObj( false );
			DispTeamObj( false );
			DispStudiedObj( false );
			DispSkillNameObj( false );
		}
		else {
			// Computes the current phases the same way as Update and draws them straight away.
			float time_tmp = Time.time;
			def_off_mode = Convert.ToInt32( ( time_tmp + def_off_timer_offset ) / def_off_interval );
			def_off_mode %= 2;
			
			switch_disp_mode = Convert.ToInt32( ( time_tmp + def_off_timer_offset ) / def_off_interval );
			switch_disp_mode %= ( select_genre_num != 0 ) ? ( select_genre_num + 1 ) : ( 2 ) ;
			
			SwitchDispInfo();
		}
	}
	#endregion OffenceDefence Functions
	
	#region IsTypeXEx
	/// <summary>
	/// サポートカードであるかどうか.
	/// </summary>
	/// <returns>
	/// true : サポートカード / false : プレイヤーカード.
	/// </returns>
	public bool IsTypeX()
	{
		// Uses this icon's own id and master flag.
		return IsTypeX( player_id, player_id_is_master_id );
	}

	/// <summary>
	/// サポートカードであるかどうか.
	/// </summary>
	/// <returns>
	/// true : サポートカード / false : プレイヤーカード.
	/// </returns>
	public static bool IsTypeX( long _player_id, bool _is_master_id ) {
		bool is_keep = false;

		int player_id_master = (int)_player_id;
		if( !_is_master_id ) {
			// A non-master id is resolved before LdbEventCollection is asked whether the master id
			// is a supporter.
			player_id_master = UI_get_comm_datas.GetMasterId( _player_id );
		}
		// 選手のマスターIDからイベントコレクションのマスターデータを判別する方式に変更.
		LdbEventCollection ldb_event_collection = LDBManager.Instance.GetTable<LdbEventCollection>();
		is_keep = ldb_event_collection.IsSupporterPlayer( player_id_master );
		return is_keep;
	}
	#endregion

	#region IsCoachEx
	/// <summary>
	/// コーチであるかどうか.
	/// </summary>
	/// <returns>
	/// true : コーチ.
	/// false : コーチでない.
	/// </returns>
	private bool IsCoach()
	{
		// Each kind test resolves the master id again on every call. Most then ask ModelManager;
		// IsSkillLevelUpCoach asks PlayerMasterManager instead.
		int player_id_master = (int)player_id;
		if( !player_id_is_master_id ) {
			player_id_master = UI_get_comm_datas.GetMasterId( player_id );
		}
		return ModelManager.IsCoach( player_id_master );
	}

	/// <summary>
	/// スキルUPコーチかどうか.
	/// </summary>
	/// <returns>
	/// true : スキルUPコーチ.
	/// false : スキルUPコーチでない.
	/// </returns>
	private bool IsSkillAddCoach()
	{
		int player_id_master = (int)player_id;
		if( !player_id_is_master_id ) {
			player_id_master = UI_get_comm_datas.GetMasterId( player_id );
		}
		return ModelManager.IsSkillAddCoach( player_id_master );
	}

	/// <summary>
	/// スキルLvUPコーチかどうか.
	/// </summary>
	/// <returns>
	/// true : スキルLvUPコーチ.
	/// false : スキルLvUPコーチでない.
	/// </returns>
	private bool IsSkillLevelUpCoach()
	{
		int player_id_master = (int)player_id;
		if( !player_id_is_master_id ) {
			player_id_master = UI_get_comm_datas.GetMasterId( player_id );
		}
		return PlayerMasterManager.Instance.IsSkillLevelUpCoach( player_id_master );
	}

	/// <summary>
	/// スポンサーであるかどうか.
	/// </summary>
	/// <returns>
	/// true : スポンサー.
	/// false : スポンサーでない.
	/// </returns>
	private bool IsSponser()
	{
		int player_id_master = (int)player_id;
		if( !player_id_is_master_id ) {
			player_id_master = UI_get_comm_datas.GetMasterId( player_id );
		}
		return ModelManager.IsSponsor( player_id_master );
	}

	/// <summary>
	/// 監督カードかどうか.
	/// </summary>
	/// <returns>
	/// true : 監督カード.
	/// false : 監督カードでない.
	/// </returns>
	private bool IsHeadCoach()
	{
		int player_id_master = (int)player_id;
		if( !player_id_is_master_id ) {
			player_id_master = UI_get_comm_datas.GetMasterId( player_id );
		}
		return ModelManager.IsHeadCoach( player_id_master );
	}

	/// <summary>
	/// コーチ(監督役仕様)かどうか.
	/// </summary>
	/// <returns>
	/// true : コーチ(監督役仕様).
	/// false : コーチ(監督役仕様)でない.
	/// </returns>
	private bool IsCoachForHeadCoach()
	{
		int player_id_master = (int)player_id;
		if( !player_id_is_master_id ) {
			player_id_master = UI_get_comm_datas.GetMasterId( player_id );
		}
		return ModelManager.IsCoachForHeadCoach( player_id_master );
	}

	/// <summary>
	/// 限界突破コーチであるかどうか.
	/// </summary>
	/// <returns>
	/// true : 限界突破コーチ.
	/// false : 限界突破コーチではない.
	/// </returns>
	private bool IsLimitBreakCoach()
	{
		int player_id_master = (int)player_id;
		if( !player_id_is_master_id ) {
			player_id_master = UI_get_comm_datas.GetMasterId( player_id );
		}
		return ModelManager.IsLimitBreakCoach( player_id_master );
	}
	#endregion

	private bool IsLevelMax( int _level )
	{
		int level = _level;
		// Without player_master_asset the level is never treated as max.
		if( null == player_master_asset ) {
			return false;
		}
		// Only an exact match counts; a level above level_max does not.
		int max_level = player_master_asset.level_max;

		if( level == max_level ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// 御三家であるかどうか.
	/// </summary>
	/// <returns>
	/// true : 御三家.
	/// false : 御三家でない.
	/// </returns>
	private bool IsMisanga()
	{
		// Decided from the loaded asset rather than from the id, so the answer depends on Init
		// having loaded it.
		return ModelManager.IsMisanga( player_master_asset );
	}

	private bool IsExMisanga() {
		if(!IsMisanga()) {
			return false;
		}

		// Among Misanga cards, true only for master id 201000.
		return ( master_id == 201000 );
	}

	/// <summary>
	/// Shows exactly one of the normal and max level number groups, when both objects exist.
	/// </summary>
	private void ChangeLevelColor( bool _is_max )
	{
		if( _is_max ) {
			if( null != go_level_offset ) {
				go_level_offset.SetActive( false );
			}
			if( null != go_level_max_offset ) {
				go_level_max_offset.SetActive( true );
			}
		}
		else {
			if( null != go_level_offset ) {
				go_level_offset.SetActive( true );
			}
			if( null != go_level_max_offset ) {
				go_level_max_offset.SetActive( false );
			}
		}
	}

	/// <summary>
	/// 後ろ前のずれを調整.
	/// </summary>
	/// <param name='_priority_step'></param>
	public void SetPriority( float _priority_step )
	{
		// Layers step toward negative z in E_PANEL_LAYER order, keeping x and y. For example, a
		// step of 0.5 gives back 0, middle -0.5, forward -1 and top -1.5.
		float pos_z = 0;
		if( null != back_parts_root ) {
			back_parts_root.localPosition = new Vector3( back_parts_root.localPosition.x, back_parts_root.localPosition.y, pos_z );
		}
		pos_z -= _priority_step;
		if( null != middle_parts_root ) {
			middle_parts_root.localPosition = new Vector3( middle_parts_root.localPosition.x, middle_parts_root.localPosition.y, pos_z );
		}
		pos_z -= _priority_step;
		if( null != forward_parts_root ) {
			forward_parts_root.localPosition = new Vector3( forward_parts_root.localPosition.x, forward_parts_root.localPosition.y, pos_z );
		}
		pos_z -= _priority_step;
		if( null != top_parts_root ) {
			top_parts_root.localPosition = new Vector3( top_parts_root.localPosition.x, top_parts_root.localPosition.y, pos_z );
		}
	}
}
