/*
 * A player detail popup that turns a player id or a ready-made PARAM into a single PARAM. It hands
 * that PARAM to Show, which fills each panel only if it is assigned. For ids, MakeParam reads
 * every field through one lookup chosen by category: the user's tables (management id, or master
 * id for OTHER) or the rental-player data. A button press reaches Finish, which closes the popup
 * once, then reports to the delegate and the optional receiver. The closed receiver is told from
 * OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using IDX = UI_get_comm_datas.PLAYER_DATA_INDEX;

/// <summary>
/// 選手詳細ポップアップ. 選手ID(カテゴリで管理IDかマスターIDかが決まる)か PARAM の値で各パーツを埋め、
/// ボタンの結果を player_detail_result と受け取り先のメソッドに知らせて閉じる.
/// 画面として扱われる (SeqBase) が、開閉は同じオブジェクトの SeqPopup が受け持つ
/// </summary>
public class seq_player_detail_popup : SeqBase
{
	public enum E_PLAYER_CATEGORY
	{
		MY,						// 自分の選手 (管理ID)
		MYSTAFF,				// 自分の控え室の選手 (管理ID)
		KAKUSEI_DISP,			// 覚醒画面から (管理ID)
		FRIEND,					// フレンドの選手 (管理ID)
		RENTAL,					// 助っ人 (管理ID)
		RIVAL,					// 対戦相手 (管理ID)
		LEAGUE,					// リーグの相手 (管理ID)
		LEAGUE_RANKING_USER,	// ランキングのユーザー (管理ID)
		OTHER,					// 報酬などの選手 (マスターID)
	}

	public struct PARAM
	{
		public int master_id;
		public int level;
		public int skill_lv_1;
		public int skill_lv_2;
		public int skill_lv_3;
		public LdbGame.PlayerParams param_current;
		public LdbGame.PlayerParams param_bonus;
		public int skill_id_1;
		public int skill_id_2;
		public int skill_id_3;
		public int skill_lv_4;
		public int skill_id_4;
		public LdbStudyAbroad.StudiedParam[] param_study_bonus;
		public int skill_coach;
		public LdbMyPlayer.TeamColor[] team_color;
	}

	public delegate void PlayerDetailResult(UI_PDP_ButtonsController.RESULT _result, long _player_manage_id);

	public PlayerDetailResult	player_detail_result;
	public System.Action		on_delete_team_color;
	public PlayerIconBase		target_player_icon;
	public long					player_mng_id_work = -1;	// 結果で知らせる管理ID (Init のIDがマスターIDのとき用)

	public UI_PDP_ButtonsController			buttons;
	public UI_PDP_MngNumTeamNameController	mngnum_name;
	public UI_PDP_ParameterManager			parameters;
	public UI_PDP_PlayerFigureManager		player_figure;
	public UI_PDP_RealityController			rarity_ctrl;
	public UI_PDP_SkillManager				skills;
	public UI_PDP_StatusManager				status;
	public GameObject						go_favorite;		// ロックボタン (UI_PDP_FavoriteController)

	/// <summary>
	/// Raised in Awake and lowered in OnDestroy, so it counts live instances across all popups.
	/// </summary>
	private static int is_open = 0;
	/// <summary>
	/// 開いている選手詳細の数
	/// </summary>
	public static int IsOpen { get { return is_open; } }

	/// <summary>
	/// A management id or a master id, depending on which Init ran last. It stays -1 until then.
	/// </summary>
	private long		player_id = -1;
	private GameObject	result_receiver;
	private string		result_func;
	private GameObject	closed_receiver;
	private string		closed_func;
	/// <summary>
	/// Set by Close and never reset.
	/// </summary>
	private bool		is_closing = false;

	void Awake()
	{
		++is_open;
		// The back button behaves like the close button and reports CLOSE.
		on_back_button = OnClickClose;
	}

	void OnDestroy()
	{
		--is_open;
		// Sent on every destruction, whether or not a button was pressed.
		if (null != closed_receiver && !string.IsNullOrEmpty(closed_func)) {
			closed_receiver.SendMessage(closed_func, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// 閉じる (SeqPopup があればその閉じる演出で)
	/// </summary>
	public void Close()
	{
		// Set first, so button presses during the close animation are ignored.
		is_closing = true;
		SeqPopup popup = GetComponent<SeqPopup>();
		if (null != popup) {
			popup.Close();
		} else {
			// Without a SeqPopup, the object is destroyed at the end of the frame with no
			// animation.
			Destroy(gameObject);
		}
	}

	public void SetClosedMessageReceiver(GameObject _go, string _func)
	{
		closed_receiver = _go;
		closed_func = _func;
	}

	public void ShowFavoriteLock(bool _show)
	{
		if (null != go_favorite) {
			go_favorite.SetActive(_show);
		}
	}

	/// <summary>
	/// _player_id の選手を出す. _is_hide_info で名前などを隠す. _own_num / _disp_mode / _option は表示の補助 (-1 で無し)
	/// </summary>
	public void Init(long _player_id, UI_PDP_ButtonsController.MODE _mode, E_PLAYER_CATEGORY _category, float _z = -10f, GameObject _result_receiver = null, string _result_func = "", bool _is_hide_info = false, int _own_num = -1, int _disp_mode = -1, int _option = -1)
	{
		player_id = _player_id;
		Show(MakeParam(_player_id, _category), _mode, _z, _result_receiver, _result_func, _is_hide_info, false);
		// Only MY and MYSTAFF get the lock button. KAKUSEI_DISP reads the user's data but shows no
		// lock.
		bool is_own = (E_PLAYER_CATEGORY.MY == _category || E_PLAYER_CATEGORY.MYSTAFF == _category);
		ShowFavoriteLock(is_own);
		if (is_own && null != go_favorite) {
			// true.Equals treats null or any non-bool value as unlocked.
			bool is_locked = true.Equals(UI_get_comm_datas.get_my_player_data(_player_id, IDX.FAVORITE_LOCKED));
			go_favorite.GetComponent<UI_PDP_FavoriteController>().Init(gameObject, "OnChangeFavoriteLock", is_locked ? UI_PDP_FavoriteController.MODE.LOCKED : UI_PDP_FavoriteController.MODE.UNLOCKED);
		}
	}

	/// <summary>
	/// ロックボタンで切り替えた (表示は UI_PDP_FavoriteController が変える)
	/// </summary>
	void OnChangeFavoriteLock(UI_PDP_FavoriteController.MODE _mode)
	{
		// player_id is a management id here, because the lock is shown only through the id Init
		// for own players.
		LDBManager.Instance.GetTable<LdbMyPlayer>().SetLockFlag(player_id, UI_PDP_FavoriteController.MODE.LOCKED == _mode);
	}

	/// <summary>
	/// _is_on_popup: ポップアップの上から開く (z は呼び出し側が計算済み)
	/// </summary>
	public void Init(long _player_id, UI_PDP_ButtonsController.MODE _mode, E_PLAYER_CATEGORY _category, bool _is_on_popup, float _z, GameObject _result_receiver = null, string _result_func = "", bool _is_hide_info = false, int _own_num = -1, int _disp_mode = -1, int _option = -1)
	{
		Init(_player_id, _mode, _category, _z, _result_receiver, _result_func, _is_hide_info, _own_num, _disp_mode, _option);
	}

	public void Init(LdbMyPlayer.MyPlayer _player, UI_PDP_ButtonsController.MODE _mode, float _z = -10f, GameObject _result_receiver = null)
	{
		// Treated as category MY, with no result function and default display options.
		Init(_player.player_mng_id, _mode, E_PLAYER_CATEGORY.MY, _z, _result_receiver);
	}

	/// <summary>
	/// 試合の選手 (試合中の能力値で出す)
	/// </summary>
	public void Init(LdbGame.GamePlayer _player, UI_PDP_ButtonsController.MODE _mode, float _z = -10f)
	{
		// Only level, skills and the two stat sets are copied. The coach skill, study bonus and
		// team colours keep their default values.
		PARAM p = new PARAM();
		p.master_id = _player.player_id;
		p.level = _player.level;
		p.skill_id_1 = _player.skill_id_1;	p.skill_lv_1 = _player.skill_level_1;
		p.skill_id_2 = _player.skill_id_2;	p.skill_lv_2 = _player.skill_level_2;
		p.skill_id_3 = _player.skill_id_3;	p.skill_lv_3 = _player.skill_level_3;
		p.skill_id_4 = _player.skill_id_4;	p.skill_lv_4 = _player.skill_level_4;
		p.param_current = _player.current;
		p.param_bonus = _player.bonus;
		// Kept so the result reports the management id, even though player_id becomes the master
		// id.
		player_mng_id_work = _player.player_mng_id;
		Init(p, _mode, _z);
	}

	public void Init(PARAM _param, UI_PDP_ButtonsController.MODE _mode, float _z = -10f, GameObject _result_receiver = null, string _result_func = "", bool _is_hide_info = false, int _own_num = -1, int _disp_mode = -1, int _option1 = -1, int _option2 = -1, bool _is_use_origin_uniform_for_model = false)
	{
		player_id = _param.master_id;
		Show(_param, _mode, _z, _result_receiver, _result_func, _is_hide_info, _is_use_origin_uniform_for_model);
		// The lock is always hidden for PARAM-based display, including game players.
		ShowFavoriteLock(false);
	}

	/// <summary>
	/// 選手データから PARAM を作る. 自分の選手は管理ID、OTHER はマスターID、ほかは他ユーザーの選手
	/// </summary>
	private static PARAM MakeParam(long _id, E_PLAYER_CATEGORY _category)
	{
		// KAKUSEI_DISP counts as the user's own data. FRIEND, RENTAL, RIVAL, LEAGUE and
		// LEAGUE_RANKING_USER all read the rental data.
		bool is_my = (E_PLAYER_CATEGORY.MY == _category || E_PLAYER_CATEGORY.MYSTAFF == _category || E_PLAYER_CATEGORY.KAKUSEI_DISP == _category);
		bool is_master = (E_PLAYER_CATEGORY.OTHER == _category);
		System.Func<IDX, int> d = (idx) => {
			object v = (is_my || is_master) ? UI_get_comm_datas.get_my_player_data(_id, idx, is_master) : UI_get_comm_datas.get_rental_player_data(_id, idx);
			// A missing value becomes -1. An absent skill id then hits AddSkill's 0-or-below skip,
			// and an absent master id hits Show's early return.
			return (null == v) ? -1 : System.Convert.ToInt32(v);
		};
		PARAM p = new PARAM();
		// For OTHER, the id itself is the master id and needs no lookup.
		p.master_id = is_master ? (int)_id : d(IDX.MASTER_ID);
		p.level = d(IDX.LEVEL);
		p.skill_id_1 = d(IDX.SKILL_01);	p.skill_lv_1 = d(IDX.SKILL_01_LV);
		p.skill_id_2 = d(IDX.SKILL_02);	p.skill_lv_2 = d(IDX.SKILL_02_LV);
		p.skill_id_3 = d(IDX.SKILL_03);	p.skill_lv_3 = d(IDX.SKILL_03_LV);
		p.skill_id_4 = d(IDX.SKILL_04);	p.skill_lv_4 = d(IDX.SKILL_04_LV);
		p.skill_coach = d(IDX.COACH_SKILL);
		p.param_current = MakeParams(d, false);
		p.param_bonus = MakeParams(d, true);
		return p;
	}

	/// <summary>
	/// Builds one stat set. _bonus chooses the *_BONUS index for each of the 16 fields, and values
	/// missing from d arrive as -1.
	/// </summary>
	private static LdbGame.PlayerParams MakeParams(System.Func<IDX, int> d, bool _bonus)
	{
		LdbGame.PlayerParams pp = new LdbGame.PlayerParams();
		pp.shoot	= d(_bonus ? IDX.SHOOT_BONUS : IDX.SHOOT);
		pp.dribble	= d(_bonus ? IDX.DRIBBLE_BONUS : IDX.DRIBBLE);
		pp.pass		= d(_bonus ? IDX.PASS_BONUS : IDX.PASS);
		pp.tackle	= d(_bonus ? IDX.TACKLE_BONUS : IDX.TACKLE);
		pp.passcut	= d(_bonus ? IDX.PASSCUT_BONUS : IDX.PASSCUT);
		pp.saving	= d(_bonus ? IDX.SAVING_BONUS : IDX.SAVING);
		pp.highball	= d(_bonus ? IDX.HIGH_BALL_BONUS : IDX.HIGH_BALL);
		pp.pksave	= d(_bonus ? IDX.PK_SAVE_BONUS : IDX.PK_SAVE);
		pp.feed		= d(_bonus ? IDX.FEED_BONUS : IDX.FEED);
		pp.response	= d(_bonus ? IDX.RESPONSE_BONUS : IDX.RESPONSE);
		pp.stamina	= d(_bonus ? IDX.STAMINA_BONUS : IDX.STAMINA);
		pp.power	= d(_bonus ? IDX.POWER_BONUS : IDX.POWER);
		pp.speed	= d(_bonus ? IDX.SPEED_BONUS : IDX.SPEED);
		pp.offense	= d(_bonus ? IDX.OFFENCE_BONUS : IDX.OFFENCE);
		pp.defence	= d(_bonus ? IDX.DEFENCE_BONUS : IDX.DEFENCE);
		pp.costup	= d(_bonus ? IDX.COST_UP_BONUS : IDX.COST_UP);
		return pp;
	}

	private void Show(PARAM _p, UI_PDP_ButtonsController.MODE _mode, float _z, GameObject _result_receiver, string _result_func, bool _is_hide_info, bool _is_use_origin_uniform_for_model)
	{
		// Receivers and buttons are set before the master check, so buttons still report when the
		// player has no master data.
		result_receiver = _result_receiver;
		result_func = _result_func;

		Vector3 pos = transform.localPosition;
		pos.z = _z;
		transform.localPosition = pos;

		if (null != buttons) {
			buttons.Init(_mode);
		}

		// A negative master id, or one the master table lacks, leaves every panel except the
		// buttons unfilled.
		PlayerMasterAsset master = (0 <= _p.master_id) ? PlayerMasterManager.Instance.Get(_p.master_id) : null;
		if (null == master) {
			return;
		}
		// Position 0 is the goalkeeper, which is passed to the stat and figure panels as is_gk.
		bool is_gk = (0 == master.position);
		if (null != mngnum_name) {
			mngnum_name.Init(_p.master_id, master.former_position_team_name, master.nationality);
			// _is_hide_info hides only the number and name panel. The figure, stats and skills
			// still show.
			mngnum_name.gameObject.SetActive(!_is_hide_info);
		}
		if (null != parameters) {
			parameters.Init(_p.param_current, _p.param_bonus, new LdbGame.PlayerParams(), new LdbGame.PlayerParams(), false, false, false, is_gk);
		}
		if (null != player_figure) {
			player_figure.Init(_p.master_id, master.nationality, true, is_gk, _is_use_origin_uniform_for_model);
		}
		if (null != rarity_ctrl) {
			rarity_ctrl.Init(UI_PDP_Utils.GetPlayerRarity(_p.master_id), UI_PDP_RealityController.E_SIZE.L);
		}
		if (null != status) {
			status.Init(_p.level, UI_get_comm_datas.GetPlayerSpecialityArea(_p.master_id, true), _p.master_id, master.formation_cost, _p.param_current.costup, _p.param_bonus.costup, _p.param_bonus.offense);
		}
		if (null != skills) {
			List<UI_PDP_SkillManager.s_skill_parameter> list = new List<UI_PDP_SkillManager.s_skill_parameter>();
			// The keyman skill is read from the master data by master id (third argument true) at
			// a fixed level of 1. Panels go in this order: keyman, skill 4, then skills 1 to 3.
			AddSkill(list, System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(_p.master_id, IDX.SKILL_KEYMAN, true)), 1, UI_PDP_SkillPanelController.KIND.KEYMAN);
			AddSkill(list, _p.skill_id_4, _p.skill_lv_4, UI_PDP_SkillPanelController.KIND.SKILL_04);
			AddSkill(list, _p.skill_id_1, _p.skill_lv_1, UI_PDP_SkillPanelController.KIND.SKILL_01);
			AddSkill(list, _p.skill_id_2, _p.skill_lv_2, UI_PDP_SkillPanelController.KIND.SKILL_02);
			AddSkill(list, _p.skill_id_3, _p.skill_lv_3, UI_PDP_SkillPanelController.KIND.SKILL_03);
			skills.Init(list.ToArray(), gameObject, false);
		}
	}

	private static void AddSkill(List<UI_PDP_SkillManager.s_skill_parameter> _list, int _id, int _lv, UI_PDP_SkillPanelController.KIND _kind)
	{
		// Ids of 0 or below, including the -1 used for missing data, add no panel.
		if (0 >= _id) {
			return;
		}
		SkillMaster.Data skill = UI_skill_datas.get_skill_data(_id);
		int lv_max = LDBManager.Instance.GetTable<LdbMyPlayer>().skill_level_max;
		// Every skill is shown against the same shared level cap. The icon index passed is
		// icon_type minus 1.
		_list.Add(new UI_PDP_SkillManager.s_skill_parameter(skill.name, skill.description, _lv, lv_max, _kind, skill.icon_type - 1, false, false, false, false, null, -1));
	}

	// ボタン (UI_PDP_ButtonsController が関数名で呼ぶ)
	void OnClickClose()				{ Finish(UI_PDP_ButtonsController.RESULT.CLOSE); }
	void OnClickReplace()			{ Finish(UI_PDP_ButtonsController.RESULT.REPLACE); }
	void OnClickYes()				{ Finish(UI_PDP_ButtonsController.RESULT.YES); }
	void OnClickNo()				{ Finish(UI_PDP_ButtonsController.RESULT.NO); }
	void OnClickGrowth()			{ Finish(UI_PDP_ButtonsController.RESULT.GROWTH); }
	void OnClickBaseSet()			{ Finish(UI_PDP_ButtonsController.RESULT.BASE_SET); }
	void OnClickBaseChange()		{ Finish(UI_PDP_ButtonsController.RESULT.BASE_CHANGE); }
	void OnClickBenchOut()			{ Finish(UI_PDP_ButtonsController.RESULT.BENCH_OUT); }
	void OnClickSkillSyuutoku()		{ Finish(UI_PDP_ButtonsController.RESULT.SYUUTOKU); }
	void OnClickKakusei()			{ Finish(UI_PDP_ButtonsController.RESULT.KAKUSEI); }
	void OnClickReAbroad()			{ Finish(UI_PDP_ButtonsController.RESULT.RE_ABROAD); }
	void OnClickTouroku()			{ Finish(UI_PDP_ButtonsController.RESULT.TOUROKU); }
	/// <summary>
	/// TourokuB and TourokuC report the same TOUROKU result as OnClickTouroku.
	/// </summary>
	void OnClickTourokuB()			{ Finish(UI_PDP_ButtonsController.RESULT.TOUROKU); }
	void OnClickTourokuC()			{ Finish(UI_PDP_ButtonsController.RESULT.TOUROKU); }
	void OnClickHcoSelect()			{ Finish(UI_PDP_ButtonsController.RESULT.HCO_SENTAKU); }
	void OnClickRegistCancel()		{ Finish(UI_PDP_ButtonsController.RESULT.REGIST_CANCEL); }

	private void Finish(UI_PDP_ButtonsController.RESULT _result)
	{
		// Only the first button counts, because is_closing stays set once Close has run.
		if (is_closing) {
			return;
		}
		// Close runs before the callbacks, so every callback sees the popup already closing.
		Close();
		if (null != player_detail_result) {
			// player_mng_id_work is used when positive. Otherwise the id from Init is sent, which
			// is a master id for OTHER and PARAM displays.
			player_detail_result(_result, (0 < player_mng_id_work) ? player_mng_id_work : player_id);
		}
		if (null != result_receiver && !string.IsNullOrEmpty(result_func)) {
			// The receiver gets only the result, not the player id.
			result_receiver.SendMessage(result_func, _result, SendMessageOptions.DontRequireReceiver);
		}
	}
}
