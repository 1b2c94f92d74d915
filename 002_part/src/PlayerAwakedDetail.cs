/*
 * Shows one player's detail panel, or a head coach's, and can place several panels side by side,
 * each offset by its 0-based number. Init resolves the skill ids and levels from PARAM, falling
 * back to stored player data, and works out which skills count as inherited. It then hands
 * everything to InitMain. InitMain keeps slots 1 to 3 in fields, builds the skill panel list, sets
 * up each assigned sub-controller, adds a rarity effect and picks the window height from the skill
 * count. DeleteFigure frees the model, effect, camera and render texture that Init created, and
 * OnClickHcoSkillOrTcDetail reads the stored slot fields to open detail popups.
 */
using UnityEngine;

public class PlayerAwakedDetail : MonoBehaviour
{
	public const float TOUCH_SECONDS_TO_OPEN = 0.5f;

	public GameObject go_label_confirm_this_player;

	/// <summary>
	/// Each GameObject is paired with the controller on it; InitMain calls a controller only when
	/// its reference is non-null, so any controller may be left unassigned.
	/// </summary>
	public GameObject go_buttons;
	public UI_PDP_ButtonsController buttons;

	public GameObject go_mngnum_name;
	public UI_PDP_MngNumTeamNameController mngnum_name;

	public GameObject go_parameters;
	public UI_PDP_ParameterManager parameters;

	public GameObject go_player_figure;
	public UI_PDP_PlayerFigureManager player_figure;

	public GameObject go_rarity;
	public UI_PDP_RealityController rarity_ctrl;

	public GameObject go_skills;
	public UI_PDP_SkillManager skills;

	public GameObject go_status;
	public UI_PDP_StatusManager status;


	public Transform tr_top_parts;
	public Transform tr_bottom_parts;
	public Transform tr_base_sprite;
	/// <summary>
	/// Short layout, used when the skill list has two entries or fewer: the top and bottom parts
	/// move to these y positions and the base sprite's y scale is set to 828.
	/// </summary>
	private const float top_parts_y_pos_at_short_window = -44;
	private const float bottom_parts_y_pos_at_short_window = 40;
	private const float base_sprite_y_size_at_short_window = 828;
	
	/// <summary>
	/// Layout for exactly three skill entries; with four or more, InitMain leaves all three
	/// transforms as they are.
	/// </summary>
	private const float top_parts_y_pos_at_second_skill_window = 0;
	private const float bottom_parts_y_pos_at_second_skill_window = 0;
	private const float base_sprite_y_size_at_second_skill_window = 925;
	
	
	public GameObject[] go_disps;

    /// <summary>
    /// Input to Init. A skill id of 0 or less in slots 1, 2 or 4 makes Init look the id up in
    /// stored player data; slot 3 has no such lookup. For a head coach, team_color replaces the
    /// skills, one entry per team color slot in order.
    /// </summary>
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
	};
	public PlayerDetailResult player_detail_result;
	
	
	public delegate void PlayerDetailResult( UI_PDP_ButtonsController.RESULT _result, long _player_manage_id );
	
	/// <summary>
	/// Set by InitMain when the master's position is 0 and passed to the parameter and figure
	/// controllers; it stays false when master_id is negative.
	/// </summary>
	private bool is_gk;

	public PlayerIconBase target_player_icon;
	public GameObject[] skillIcons;

	/// <summary>
	/// Shared by all instances and raised by one in each Awake, so IsOpen reports how many panels
	/// have woken so far.
	/// </summary>
	static private int is_open;

	public static int IsOpen
	{
		get { return is_open; }
	}

	private void Awake()
	{
		++is_open;
	}
	
	private void Update()
	{
	}

	/// <summary>
	/// Copies of skill slots 1 to 3 written by InitMain, so the click handler can match a clicked
	/// id back to its level and inherited flag; -1 means an empty slot. Slot 4 is not kept.
	/// </summary>
	private int skill_id_1 = -1;
	private int skill_lv_1 = -1;
	private bool skill_1_is_inherited = false;
	private int skill_id_2 = -1;
	private int skill_lv_2 = -1;
	private bool skill_2_is_inherited = false;
	private int skill_id_3 = -1;
	private int skill_lv_3 = -1;
	private bool skill_3_is_inherited = false;

	// 必要な情報の設定を行う
	public void Init(PARAM player_param, int _number, GameObject _result_receiver = null, string _result_receiver_func = "", bool _is_use_origin_uniform_for_model = false)
	{
		// Init must run first, because it sets number: the 1-based _number becomes 0-based, e.g. 2
		// gives 1. That value offsets the panel, the effect camera and the effect.
		number = _number - 1;

		// The texture size is truncated from effectTex's local scale, e.g. a scale of 512.7 by 300
		// gives a 512 x 300 texture with no depth buffer. The cloned camera clears to transparent
		// before drawing into it, so only the rendered effect shows on effectTex.
		Vector3 tex_size = effectTex.transform.localScale;
		RenderTexture render_texture = new RenderTexture((int)tex_size.x, (int)tex_size.y, 0, RenderTextureFormat.ARGB32);
		render_texture.Create();
		effectTex.GetComponent<UITexture>().mainTexture = render_texture;

		// Each panel gets its own camera at x = number * 100, e.g. number 1 sits at 100, which is
		// the same x at which SetEffect spawns this panel's effect.
		effectCamera = Instantiate(effectCameraPrefab) as GameObject;
		effectCamera.transform.localPosition = new Vector3(number * EFFECT_OFFSET_X, 0f, 0f);
		Camera effect_cam = effectCamera.GetComponent<Camera>();
		effect_cam.clearFlags = CameraClearFlags.SolidColor;
		effect_cam.backgroundColor = Color.clear;
		effect_cam.targetTexture = render_texture;

		InitFirst(1L, _result_receiver, _result_receiver_func);

		// These locals shadow the fields of the same names, and -1 marks an empty slot; the fields
		// are written only later, by InitMain.
		int skill_id_k = -1;
		int skill_id_1 = -1;
		int skill_id_2 = -1;
		int skill_id_3 = -1;
		int skill_id_4 = -1;
		int skill_lv_1 = -1;
		int skill_lv_2 = -1;
		int skill_lv_3 = -1;
		int skill_lv_4 = -1;
		bool skill_1_is_inherited = false;
		bool skill_2_is_inherited = false;
		bool skill_3_is_inherited = false;
		bool skill_4_is_inherited = false;

		// Normal player path. The keyman skill comes from stored data and the levels come straight
		// from PARAM. Slots 1, 2 and 4 take the PARAM id when it is positive and otherwise look it
		// up, while slot 3 stays -1 unless PARAM supplies a positive id.
		if(!hco_select_TeamPanel.IsHeadCoach(player_param.master_id))
		{
			skill_id_k = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_KEYMAN, true));
			skill_lv_1 = player_param.skill_lv_1;
			skill_lv_2 = player_param.skill_lv_2;
			skill_lv_3 = player_param.skill_lv_3;
			skill_lv_4 = player_param.skill_lv_4;

			if(0 < player_param.skill_id_1)
				skill_id_1 = player_param.skill_id_1;
			else
				skill_id_1 = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01, true));

			if(0 < player_param.skill_id_2)
				skill_id_2 = player_param.skill_id_2;
			else
				skill_id_2 = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_02, true));

			if(0 < player_param.skill_id_3)
				skill_id_3 = player_param.skill_id_3;

			if(0 < player_param.skill_id_4)
				skill_id_4 = player_param.skill_id_4;
			else
				skill_id_4 = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_04, true));

			// ExMisanga and arena skill coach masters skip this step, so all their flags stay
			// false. Otherwise, slot 1 is inherited when the master has no slot 1 skill of its
			// own, and slot 2 when the shown id differs from the master's, e.g. master id 10 with
			// shown id 12. Slots 3 and 4 count as inherited whenever present.
			if(!ModelManager.IsExMisanga(player_param.master_id) && !ModelManager.IsArenaSkillCoach(player_param.master_id))
			{
				PlayerMasterAsset master = PlayerMasterManager.Instance.Get(player_param.master_id);
				if(null != master)
				{
					if(0 < skill_id_1)
						skill_1_is_inherited = (0 >= master.skill_1_id);
					if(0 < skill_id_2)
						skill_2_is_inherited = (skill_id_2 != master.skill_2_id);
					if(0 < skill_id_3)
						skill_3_is_inherited = true;
					if(0 < skill_id_4)
						skill_4_is_inherited = true;
				}
			}
		}
		else
		{
			// Head coach path. The keyman slot holds the coach skill and slots 1 to 3 hold team
			// color skills, while slot 4 stays -1. Slot i uses team_color[i] when the array is
			// long enough and that entry's id is positive; otherwise both the id and the level
			// come from stored data.
			skill_id_k = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.COACH_SKILL, true));

			if(null != player_param.team_color && 0 < player_param.team_color.Length && 0 < player_param.team_color[0].id)
			{
				skill_id_1 = player_param.team_color[0].id;
				skill_lv_1 = player_param.team_color[0].level;
			}
			else
			{
				skill_id_1 = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01, true));
				skill_lv_1 = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV, true));
			}

			if(null != player_param.team_color && 1 < player_param.team_color.Length && 0 < player_param.team_color[1].id)
			{
				skill_id_2 = player_param.team_color[1].id;
				skill_lv_2 = player_param.team_color[1].level;
			}
			else
			{
				skill_id_2 = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02, true));
				skill_lv_2 = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV, true));
			}

			if(null != player_param.team_color && 2 < player_param.team_color.Length && 0 < player_param.team_color[2].id)
			{
				skill_id_3 = player_param.team_color[2].id;
				skill_lv_3 = player_param.team_color[2].level;
			}
			else
			{
				skill_id_3 = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03, true));
				skill_lv_3 = System.Convert.ToInt32(UI_get_comm_datas.get_my_player_data(player_param.master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV, true));
			}

			// Here slot 1 is inherited when the master has no team_color_1_id, and slots 2 and 3
			// when they differ from the master's team color ids. No ExMisanga or arena check
			// applies on this path.
			PlayerMasterAsset master = PlayerMasterManager.Instance.Get(player_param.master_id);
			if(null != master)
			{
				if(0 < skill_id_1)
					skill_1_is_inherited = (0 >= master.team_color_1_id);
				if(0 < skill_id_2)
					skill_2_is_inherited = (skill_id_2 != master.team_color_2_id);
				if(0 < skill_id_3)
					skill_3_is_inherited = (skill_id_3 != master.team_color_3_id);
			}
		}

		// The keyman level is fixed at 1 and every deletable flag is false, so no panel from Init
		// offers deletion; the favorite mode is always UNLOCKED.
		InitMain(player_param.master_id, player_param.level, skill_id_k, 1,
			skill_id_1, skill_lv_1, false, skill_1_is_inherited,
			skill_id_2, skill_lv_2, false, skill_2_is_inherited,
			skill_id_3, skill_lv_3, false, skill_3_is_inherited,
			skill_id_4, skill_lv_4, false, skill_4_is_inherited,
			player_param.param_current, player_param.param_bonus, player_param.param_study_bonus, UI_PDP_FavoriteController.MODE.UNLOCKED);
	}

	/// <summary>
	/// Panels are spaced 700 units apart on x, e.g. number 2 gives x = 1400. DebugLabel shows the
	/// 1-based number and is dereferenced, so it must be assigned.
	/// </summary>
	private void InitFirst(long _player_id, GameObject _result_receiver = null, string _result_receiver_func = "")
	{
		Vector3 pos = transform.localPosition;
		pos.x = number * 700f;
		transform.localPosition = pos;

		DebugLabel.text = (number + 1).ToString();
	}

	/// <summary>
	/// Takes fully resolved skills and writes slots 1 to 3 to fields. Every list entry and
	/// controller call below is built from these arguments plus master data.
	/// </summary>
	private void InitMain(
		int master_id,
		int level,		// プレイヤーのレベル
		int skill_id_k,
		int skill_lv_k,
		int skill_id_1,
		int skill_lv_1,
		bool skill_1_is_deletable,
		bool skill_1_is_inherited,
		int skill_id_2,
		int skill_lv_2,
		bool skill_2_is_deletable,
		bool skill_2_is_inherited,
		int skill_id_3,
		int skill_lv_3,
		bool skill_3_is_deletable,
		bool skill_3_is_inherited,
		int skill_id_4,
		int skill_lv_4,
		bool skill_4_is_deletable,
		bool skill_4_is_inherited,
		LdbGame.PlayerParams param_current,
		LdbGame.PlayerParams param_bonus,
		LdbStudyAbroad.StudiedParam[] param_study_bonus,
		UI_PDP_FavoriteController.MODE is_locked)
	{
		this.skill_id_1 = skill_id_1;
		this.skill_lv_1 = skill_lv_1;
		this.skill_1_is_inherited = skill_1_is_inherited;
		this.skill_id_2 = skill_id_2;
		this.skill_lv_2 = skill_lv_2;
		this.skill_2_is_inherited = skill_2_is_inherited;
		this.skill_id_3 = skill_id_3;
		this.skill_lv_3 = skill_lv_3;
		this.skill_3_is_inherited = skill_3_is_inherited;

		// スキル情報
		System.Collections.ArrayList skill_list = new System.Collections.ArrayList();

		// Normal players show levels out of the table's skill_level_max; head coach and team color
		// skills use a fixed maximum of 7.
		LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
		int current_skill_lv_number = -1;

		if(!hco_select_TeamPanel.IsHeadCoach(master_id))
		{
			current_skill_lv_number = table.skill_level_max;

			// The order of Add sets the display order: keyman, slot 4, then slots 1, 2 and 3. Here
			// any id of 0 or more is shown, unlike the head coach branch, which needs ids above 0.
			// icon_type is passed minus one, e.g. icon_type 3 becomes index 2.
			if (0 <= skill_id_k)
			{
				SkillMaster.Data skill = UI_skill_datas.get_skill_data(skill_id_k);
				skill_list.Add(new UI_PDP_SkillManager.s_skill_parameter(skill.name, skill.description, skill_lv_k, current_skill_lv_number, UI_PDP_SkillPanelController.KIND.KEYMAN, skill.icon_type - 1, false, false, false, false, null, -1));
			}

			if (0 <= skill_id_4)
			{
				SkillMaster.Data skill = UI_skill_datas.get_skill_data(skill_id_4);
				skill_list.Add(new UI_PDP_SkillManager.s_skill_parameter(skill.name, skill.description, skill_lv_4, current_skill_lv_number, UI_PDP_SkillPanelController.KIND.SKILL_04, skill.icon_type - 1, skill_4_is_deletable, skill_4_is_inherited, false, false, null, -1));
			}

			if (0 <= skill_id_1)
			{
				SkillMaster.Data skill = UI_skill_datas.get_skill_data(skill_id_1);
				skill_list.Add(new UI_PDP_SkillManager.s_skill_parameter(skill.name, skill.description, skill_lv_1, current_skill_lv_number, UI_PDP_SkillPanelController.KIND.SKILL_01, skill.icon_type - 1, skill_1_is_deletable, skill_1_is_inherited, false, false, null, -1));
			}

			if (0 <= skill_id_2)
			{
				SkillMaster.Data skill = UI_skill_datas.get_skill_data(skill_id_2);
				skill_list.Add(new UI_PDP_SkillManager.s_skill_parameter(skill.name, skill.description, skill_lv_2, current_skill_lv_number, UI_PDP_SkillPanelController.KIND.SKILL_02, skill.icon_type - 1, skill_2_is_deletable, skill_2_is_inherited, false, false, null, -1));
			}

			if (0 <= skill_id_3)
			{
				SkillMaster.Data skill = UI_skill_datas.get_skill_data(skill_id_3);
				skill_list.Add(new UI_PDP_SkillManager.s_skill_parameter(skill.name, skill.description, skill_lv_3, current_skill_lv_number, UI_PDP_SkillPanelController.KIND.SKILL_03, skill.icon_type - 1, skill_3_is_deletable, skill_3_is_inherited, false, false, null, -1));
			}
		}
		else
		{
			// Head coach entries carry OnClickHcoSkillOrTcDetail and their own id as the callback
			// pair. The coach skill has no level, shown as -1 for both level values. Team color
			// slots are tagged TEAM_INHERITANCE or TEAM_SKILL by their inherited flag, and the
			// click handler relies on that kind.
			current_skill_lv_number = 7;
			string skill_name = string.Empty;
			string skill_effect = string.Empty;
			int icon_id = -1;

			if (0 < skill_id_k)
			{
				skill_name = UI_headcoach_skill_datas.get_skill_data(skill_id_k, UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME) as string;
				skill_effect = UI_headcoach_skill_datas.get_skill_data(skill_id_k, UI_headcoach_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
				icon_id = (int)UI_headcoach_skill_datas.get_skill_data(skill_id_k, UI_headcoach_skill_datas.SKILL_DATA_INDEX.ICON_ID);
				skill_list.Add(new UI_PDP_SkillManager.s_skill_parameter(skill_name, skill_effect, -1, -1, UI_PDP_SkillPanelController.KIND.COACH_SKILL, icon_id, false, false, true, false, OnClickHcoSkillOrTcDetail, skill_id_k));
			}

			if (0 < skill_id_1)
			{
				skill_name = UI_teamcolor_skill_datas.get_skill_data(skill_id_1, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string;
				skill_effect = UI_teamcolor_skill_datas.get_skill_data(skill_id_1, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
				icon_id = (int)UI_teamcolor_skill_datas.get_skill_data(skill_id_1, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_ID);
				skill_list.Add(new UI_PDP_SkillManager.s_skill_parameter(skill_name, skill_effect, skill_lv_1, current_skill_lv_number, skill_1_is_inherited ? UI_PDP_SkillPanelController.KIND.TEAM_INHERITANCE : UI_PDP_SkillPanelController.KIND.TEAM_SKILL, icon_id, skill_1_is_deletable, skill_1_is_inherited, true, false, OnClickHcoSkillOrTcDetail, skill_id_1));
			}

			if (0 < skill_id_2)
			{
				skill_name = UI_teamcolor_skill_datas.get_skill_data(skill_id_2, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string;
				skill_effect = UI_teamcolor_skill_datas.get_skill_data(skill_id_2, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
				icon_id = (int)UI_teamcolor_skill_datas.get_skill_data(skill_id_2, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_ID);
				skill_list.Add(new UI_PDP_SkillManager.s_skill_parameter(skill_name, skill_effect, skill_lv_2, current_skill_lv_number, skill_2_is_inherited ? UI_PDP_SkillPanelController.KIND.TEAM_INHERITANCE : UI_PDP_SkillPanelController.KIND.TEAM_SKILL, icon_id, skill_2_is_deletable, skill_2_is_inherited, true, false, OnClickHcoSkillOrTcDetail, skill_id_2));
			}

			if (0 < skill_id_3)
			{
				skill_name = UI_teamcolor_skill_datas.get_skill_data(skill_id_3, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string;
				skill_effect = UI_teamcolor_skill_datas.get_skill_data(skill_id_3, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
				icon_id = (int)UI_teamcolor_skill_datas.get_skill_data(skill_id_3, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_ID);
				skill_list.Add(new UI_PDP_SkillManager.s_skill_parameter(skill_name, skill_effect, skill_lv_3, current_skill_lv_number, skill_3_is_inherited ? UI_PDP_SkillPanelController.KIND.TEAM_INHERITANCE : UI_PDP_SkillPanelController.KIND.TEAM_SKILL, icon_id, skill_3_is_deletable, skill_3_is_inherited, true, false, OnClickHcoSkillOrTcDetail, skill_id_3));
			}
		}

		// These defaults apply when master_id is negative, and special_area holds 11 entries. A
		// non-negative master_id must resolve to a master asset, because its fields are read
		// without a null check.
		string tmp_team = "No Name";

		int rarity_id = 1;
		int cost = 1;
		int country_id = 1;
		int[] special_area = new int[11];

		if(0 <= master_id)
		{
			PlayerMasterAsset master = PlayerMasterManager.Instance.Get(master_id);
			tmp_team = master.former_position_team_name;

			rarity_id = UI_PDP_Utils.GetPlayerRarity(master_id);
			cost = master.formation_cost;
			country_id = master.nationality;
			is_gk = (0 == master.position);
			special_area = UI_get_comm_datas.GetPlayerSpecialityArea(master_id, true);
		}

		// The parameter controller receives two newly constructed PlayerParams alongside the
		// current and bonus values.
		LdbGame.PlayerParams param_invalid;
		param_invalid = new LdbGame.PlayerParams();
		LdbGame.PlayerParams param_current_invalid;
		param_current_invalid = new LdbGame.PlayerParams();
		if(null != mngnum_name)
			mngnum_name.Init(master_id, tmp_team, country_id);

		if(null != parameters)
			parameters.Init(param_current, param_bonus, param_invalid, param_current_invalid, false, false, false, is_gk);

		// The returned model is kept in go_figure so DeleteFigure can hand it back to
		// ModelManager.
		if(null != player_figure)
			go_figure = player_figure.Init(master_id, country_id, true, is_gk, false);

		if(null != rarity_ctrl)
			rarity_ctrl.Init(rarity_id, UI_PDP_RealityController.E_SIZE.L);

		if(null != status)
			status.Init(level, special_area, master_id, cost, param_current.costup, param_bonus.costup, param_bonus.offense);

		// ToArray keeps insertion order, so the panels appear in the order the entries were added
		// above.
		if(null != skills)
			skills.Init((UI_PDP_SkillManager.s_skill_parameter[])skill_list.ToArray(typeof(UI_PDP_SkillManager.s_skill_parameter)), base.gameObject, false);

		// エフェクトを付ける
		SetEffect(master_id);

		// The window height follows the entry count. Two or fewer gives the short layout with
		// isExistSkill2 false, exactly three gives the second skill layout, and four or more
		// leaves the transforms untouched with isExistSkill2 true. E.g. a keyman plus slots 1 and
		// 2 makes 3 entries.
		bool isSkillOver3 = (4 <= skill_list.Count);

		if(!isSkillOver3)
		{
			if(2 >= skill_list.Count)
			{
				Vector3 pos;
				if(null != tr_top_parts)
				{
					pos = tr_top_parts.localPosition;
					pos.y = top_parts_y_pos_at_short_window;
					tr_top_parts.localPosition = pos;
				}

				if(null != tr_bottom_parts)
				{
					pos = tr_bottom_parts.localPosition;
					pos.y = bottom_parts_y_pos_at_short_window;
					tr_bottom_parts.localPosition = pos;
				}

				if(null != tr_base_sprite)
				{
					pos = tr_base_sprite.localScale;
					pos.y = base_sprite_y_size_at_short_window;
					tr_base_sprite.localScale = pos;
				}

				isExistSkill2 = false;
			}
			else
			{
				Vector3 pos;
				if(null != tr_top_parts)
				{
					pos = tr_top_parts.localPosition;
					pos.y = top_parts_y_pos_at_second_skill_window;
					tr_top_parts.localPosition = pos;
				}

				if(null != tr_bottom_parts)
				{
					pos = tr_bottom_parts.localPosition;
					pos.y = bottom_parts_y_pos_at_second_skill_window;
					tr_bottom_parts.localPosition = pos;
				}

				if(null != tr_base_sprite)
				{
					pos = tr_base_sprite.localScale;
					pos.y = base_sprite_y_size_at_second_skill_window;
					tr_base_sprite.localScale = pos;
				}

				isExistSkill2 = true;
			}
		}
		else
		{
			isExistSkill2 = true;
		}
	}

	/// <summary>
	/// The effect camera and twinkle effect belong to this instance and are created by Init and
	/// SetEffect; DeleteFigure destroys both.
	/// </summary>
	public GameObject effectCameraPrefab;
	public GameObject effectTex;
	private GameObject effectCamera;
	private GameObject twinkleEffect;
	private const float EFFECT_OFFSET_X = 100f;

	public GameObject eff_No24;
	public GameObject eff_No25;
	public GameObject eff_No26;
	public GameObject eff_No27;

	/// <summary>
	/// The 0-based slot from Init; it scales the panel offset (700 units), the camera offset and
	/// the effect offset (100 units each).
	/// </summary>
	private int number = 0;
	private GameObject go_figure;


	public UILabel		DebugLabel;
	/// <summary>
	/// Written by InitMain from the skill count; it is false only for the short layout.
	/// </summary>
	public bool			isExistSkill2 = false;


    /// <summary>
    /// Looks up the stored player by management id. Slots 1 and 2 count as inherited when their
    /// skill_type is 3, slot 3 always counts, and any other kind gives false. The player must exist
    /// for slots 1 and 2, since it is dereferenced.
    /// </summary>
    public static bool IsMyPlayerSkillInherited(long _player_mng_id, UI_PDP_SkillPanelController.KIND _skill_kind)
    {
        bool skill_1_is_inherited = false;

        LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer myplayer = table.GetPlayerByMngId(_player_mng_id);
        if (UI_PDP_SkillPanelController.KIND.SKILL_01 == _skill_kind)
        {
            skill_1_is_inherited = (myplayer.skill_type_1 == 3);
        }
        else if (UI_PDP_SkillPanelController.KIND.SKILL_02 == _skill_kind)
        {
            skill_1_is_inherited = (myplayer.skill_type_2 == 3);
        }
        else if (UI_PDP_SkillPanelController.KIND.SKILL_03 == _skill_kind)
        {
            // スキル3も継承スキルだから
            skill_1_is_inherited = true;
        }

        return skill_1_is_inherited;
    }


    /// <summary>
    /// Uses the same lookup and is true when slot 1 or slot 2 has skill_type 2; every other kind
    /// gives false.
    /// </summary>
    public static bool IsMyPlayerSkill2(long _player_mng_id, UI_PDP_SkillPanelController.KIND _skill_kind)
    {
        bool is_skill2 = false;

        LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
        LdbMyPlayer.MyPlayer myplayer = table.GetPlayerByMngId(_player_mng_id);
        if (UI_PDP_SkillPanelController.KIND.SKILL_01 == _skill_kind)
        {
            is_skill2 = (myplayer.skill_type_1 == 2);
        }
        else if (UI_PDP_SkillPanelController.KIND.SKILL_02 == _skill_kind)
        {
            is_skill2 = (myplayer.skill_type_2 == 2);
        }

        return is_skill2;
    }


    /// <summary>
    /// Returns false unless the current sequence object carries a DeletablePlayerSkill component.
    /// Otherwise a slot is deletable when it is inherited or of type 2, and slot 3 always is.
    /// </summary>
    private bool IsMyPlayerSkillDeletable(long _player_mng_id, UI_PDP_SkillPanelController.KIND _skill_kind)
    {
        if (null == SequenceManager.Instance.CurGameObject.GetComponent<DeletablePlayerSkill>())
            return false;

        bool skill_1_is_deletable = IsMyPlayerSkillInherited(_player_mng_id, _skill_kind);

        if (!skill_1_is_deletable)
            skill_1_is_deletable = IsMyPlayerSkill2(_player_mng_id, _skill_kind);

        if (UI_PDP_SkillPanelController.KIND.SKILL_03 == _skill_kind)
            skill_1_is_deletable = true;

        return skill_1_is_deletable;
    }

	/// <summary>
	/// Replaces any earlier effect. A master with no asset data gets no effect. For rarity, 1 gets
	/// no effect, 2 to 4 map to eff_No24 to eff_No26, and any other value, e.g. 0 or 5, falls to
	/// eff_No27. The effect spawns at x = number * 100 and z = 6.
	/// </summary>
	private void SetEffect(int master_id)
	{
		if(twinkleEffect != null)
		{
			Destroy(twinkleEffect);
		}

		if(0 <= master_id)
		{
			GameObject effectPrefab = null;
			PlayerMasterAsset data = PlayerMasterManager.Instance.Get(master_id);

			if(data != null)
			{
				int rarity = UI_PDP_Utils.GetPlayerRarity(master_id);
				switch(rarity)
				{
					case 1:
					break;

					case 2:
						effectPrefab = eff_No24;
					break;

					case 3:
						effectPrefab = eff_No25;
					break;

					case 4:
						effectPrefab = eff_No26;
					break;

					default:
						effectPrefab = eff_No27;
					break;
				}
			}

			if(effectPrefab != null)
			{
				twinkleEffect = Instantiate(effectPrefab) as GameObject;
				twinkleEffect.transform.localPosition = new Vector3(number * EFFECT_OFFSET_X, 0f, 6f);
			}
		}
	}

	/// <summary>
	/// Tears down what Init created. The render texture is detached from the camera before it is
	/// released and destroyed, so the camera never targets a freed texture; the camera itself is
	/// destroyed last.
	/// </summary>
	public void DeleteFigure()
	{
		if(null != go_figure)
		{
			ModelManager.Instance.DeleteModel(go_figure);
		}

		Destroy(twinkleEffect);
		if(null != effectCamera)
		{
			Camera effect_cam = effectCamera.GetComponent<Camera>();
			RenderTexture render_texture = (null != effect_cam) ? effect_cam.targetTexture : null;
			if(null != render_texture)
			{
				effect_cam.targetTexture = null;
				render_texture.Release();
				Destroy(render_texture);
			}
		}
		Destroy(effectCamera);
	}

	/// <summary>
	/// Needs a SeqPopup ancestor, since its z position is read. Each popup opens from that parent
	/// and sits 10 units lower on z than it.
	/// </summary>
	private void OnClickHcoSkillOrTcDetail(UI_PDP_SkillPanelController.KIND _kind, int _id)
	{
		SeqPopup parentSeq = NGUITools.FindInParents<SeqPopup>(this.gameObject);

		if(UI_PDP_SkillPanelController.KIND.COACH_SKILL == _kind)
		{
			GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_headcoach_skill", new Vector3(0, 0, parentSeq.transform.localPosition.z - 10), parentSeq);
			if(null != go)
			{
				ui_popup_headcoach_skill popup = go.GetComponent<ui_popup_headcoach_skill>();
				if(null != popup)
				{
					popup.Init(_id);
				}
			}
		}
		else if((UI_PDP_SkillPanelController.KIND.TEAM_SKILL == _kind) || (UI_PDP_SkillPanelController.KIND.TEAM_INHERITANCE == _kind))
		{
			GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_team_color_detail", new Vector3(0, 0, parentSeq.transform.localPosition.z - 10), parentSeq);
			if(null != go)
			{
				ui_popup_team_color_detail popup = go.GetComponent<ui_popup_team_color_detail>();
				if(null != popup)
				{
					// Finds the stored slot whose id matches the clicked one, and the first match
					// wins if ids repeat. A positive match builds a TeamColor with type 3 when
					// inherited and 0 otherwise; with no match, the popup gets only the raw id.
					int viewSkillId = -1;
					int viewSkillLevel = 0;
					bool isInherit = false;
					if(_id == skill_id_1)
					{
						viewSkillId = skill_id_1;
						viewSkillLevel = skill_lv_1;
						isInherit = skill_1_is_inherited;
					}
					else if(_id == skill_id_2)
					{
						viewSkillId = skill_id_2;
						viewSkillLevel = skill_lv_2;
						isInherit = skill_2_is_inherited;
					}
					else if(_id == skill_id_3)
					{
						viewSkillId = skill_id_3;
						viewSkillLevel = skill_lv_3;
						isInherit = skill_3_is_inherited;
					}

					if(0 < viewSkillId)
					{
						LdbMyPlayer.TeamColor teamColor;
						teamColor = new LdbMyPlayer.TeamColor();
						teamColor.id = viewSkillId;
						teamColor.level = viewSkillLevel;
						teamColor.type = isInherit ? 3 : 0;
						popup.Init(teamColor, false, false, null);
					}
					else
					{
						popup.Init(_id);
					}
				}
			}
		}
	}
}
