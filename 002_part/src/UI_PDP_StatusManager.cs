/*
 * Fills the player status header of a profile panel from master data. Awake finds the child labels
 * and sprites by path once. Init, given a master id, reads the name, position, title, max level,
 * attribute and season from PlayerMasterManager and writes them into those widgets. The position
 * picks rows in four parallel 8-entry tables, and sponsors and coaches are moved to rows 5 to 7
 * first. Each Init replaces the player icon with a new prefab instance, and the cost and bonus
 * labels appear only when their values are positive.
 */
using UnityEngine;

public class UI_PDP_StatusManager : MonoBehaviour
{
	/// <summary>
	/// The values follow the order of type_sp_name: POW, SPE, TCH.
	/// </summary>
	protected enum E_PLAYER_TYPE
	{
		POWER = 0,
		SPEED = 1,
		TECHNIQUE = 2,
	}

	private GameObject go_icon;
	private PlayerIconA icon;

	private GameObject go_name;
	private UILabel label_name;

	public UISprite sp_position;
	public UISprite sp_position_base;

	private GameObject go_area;
	private UI_PDP_AreaManager ctrl_area;

	private GameObject go_title;
	private UILabel label_title;

	private GameObject go_level_root;
	private GameObject go_level;
	private UILabel label_level;

	private GameObject go_type;
	private UISprite sp_type;

	private GameObject go_season;
	private UILabel label_season;

    private UILabel label_cost;
    private UILabel label_cost_up_cur;
    private UILabel label_cost_up_bns;

    private UILabel label_special_player_bonus;

    /// <summary>
    /// Indexed by the master attribute, which must be 0, 1 or 2.
    /// </summary>
    private string[] type_sp_name = new string[]{
														"text_POW",
														"text_SPE",
														"text_TCH"
													  };

	/// <summary>
	/// The four position tables share one index: the master position, or 5, 6 or 7 as set in Init
	/// for sponsor, head coach and coach for head coach. Any index above 7 is out of range.
	/// </summary>
	private string[] position_sp_name = new string[]{
														"PL_profile_icon_posi_tex_GK",
														"PL_profile_icon_posi_tex_DF",
														"PL_profile_icon_posi_tex_MF",
														"PL_profile_icon_posi_tex_FW",
                                                        "PL_profile_icon_posi_tex_CO",
                                                        "PL_profile_icon_posi_tex_SP",
                                                        "PL_profile_icon_posi_tex_HCO",
                                                        "PL_profile_icon_posi_tex_SCO"
													  };

	/// <summary>
	/// Width and height in this table are written into the position sprite's localScale, so each
	/// label image is drawn at its own pixel size.
	/// </summary>
	private Vector2[] position_sp_size = new Vector2[]{
														new Vector2(42.0f, 22.0f),
														new Vector2(40.0f, 22.0f),
														new Vector2(45.0f, 22.0f),
														new Vector2(48.0f, 22.0f),
                                                        new Vector2(41.0f, 22.0f),
                                                        new Vector2(37.0f, 22.0f),
                                                        new Vector2(57.0f, 22.0f),
                                                        new Vector2(57.0f, 22.0f)
                                                      };

	private string[] position_base_sp_name = new string[]{
														"PL_profile_icon_posi_plate_common",
														"PL_profile_icon_posi_plate_common",
														"PL_profile_icon_posi_plate_common",
														"PL_profile_icon_posi_plate_common",
                                                        "PL_profile_icon_posi_plate_corch",
                                                        "PL_profile_icon_posi_plate_corch",
                                                        "PL_profile_icon_posi_plate_common",
                                                        "PL_profile_icon_posi_plate_corch"
													  };

	/// <summary>
	/// Only the RGB of these colors is applied; the base sprite keeps its current alpha.
	/// </summary>
	private Color[] col_posmark_base = new Color[]{
													new Color(	 1.0f,  77.0f / 255.0f, 196.0f / 255.0f, 255.0f / 255.0f),
													new Color(26.0f / 255.0f, 156.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),
													new Color(	 1.0f, 128.0f / 255.0f,   0.0f / 255.0f, 255.0f / 255.0f),
													new Color(77.0f / 255.0f, 230.0f / 255.0f,   0.0f / 255.0f, 255.0f / 255.0f),
                                                    new Color(	 1.0f,    1.0f,    1.0f, 255.0f / 255.0f),
                                                    new Color(	 1.0f,    1.0f,    1.0f, 255.0f / 255.0f),
                                                    new Color(	 1.0f,    1.0f,    1.0f, 255.0f / 255.0f),
                                                    new Color(	 1.0f,    1.0f,    1.0f, 255.0f / 255.0f)
													};

	// Use this for initialization
	void Awake()
	{
		Transform t = null;

		// Paths are relative to this object. A missing path leaves the field null, and Init then
		// skips that widget.
		t = transform.Find("PlayerName/Label_Name");
		if(null != t)
		{
			go_name = t.gameObject;
		}
		if(null != go_name)
		{
			label_name = go_name.GetComponent<UILabel>();
		}

		t = transform.Find("Area");
		if(null != t)
		{
			go_area = t.gameObject;
		}
		if(null != go_area)
		{
			ctrl_area = go_area.GetComponent<UI_PDP_AreaManager>();
		}

		t = transform.Find("Title/Label_Name");
		if(null != t)
		{
			go_title = t.gameObject;
		}
		if(null != go_title)
		{
			label_title = go_title.GetComponent<UILabel>();
		}

		t = transform.Find("Level");
		if(null != t)
		{
			go_level_root = t.gameObject;
		}
		if(null != go_level_root)
		{
			t = go_level_root.transform.Find("Label_Text");
			if(null != t)
			{
				go_level = t.gameObject;
			}
			if(null != go_level)
			{
				label_level = go_level.GetComponent<UILabel>();
			}
		}

		t = transform.Find("Attribute/Sprite_Attribute");
		if(null != t)
		{
			go_type = t.gameObject;
		}
		if(null != go_type)
		{
			sp_type = go_type.GetComponent<UISprite>();
		}

		t = transform.Find("Season/Label_Season");
		if(null != t)
		{
			go_season = t.gameObject;
		}
		if(null != go_season)
		{
			label_season = go_season.GetComponent<UILabel>();
		}

        t = transform.Find("Cost/Label_Text");
        if (null != t)
        {
            label_cost = t.gameObject.GetComponent<UILabel>();
        }

        t = transform.Find("CostUp/Current");
        if (null != t)
        {
            label_cost_up_cur =  t.gameObject.GetComponent<UILabel>();
        }

        t = transform.Find("CostUp/Bonus");
        if (null != t)
        {
            label_cost_up_bns = t.gameObject.GetComponent<UILabel>();
        }

        t = transform.Find("SpecialPlayerBonus/Value");
        if (null != t)
        {
            label_special_player_bonus = t.gameObject.GetComponent<UILabel>();
        }
	}

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	/// <summary>
	/// A negative master_id returns at once and leaves every widget as it was. A level of 0 or
	/// below is treated as 1 before the icon and the text use it. When the Area child exists, area
	/// must hold at least 11 values.
	/// </summary>
	public void Init(int level, int[] area, int master_id, int _cost, int _costup_cur, int _costup_bns, int _bonus_param_value)
	{
		if(0 > master_id)
		{
			return;
		}

		PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(master_id);
		string pname = pma.name_l;
		int ppos = pma.position;
		string ptitle = pma.title;
		int plevel_max = pma.level_max;
		int ptype = pma.attribute;
		string pseason = pma.season_name;

		// レベル
		level = (0 < level) ? level : 1;

		//スポンサーと監督は専用の表示
		if(ModelManager.IsSponsor(master_id))
		{
			// The checks run in this order, so an id that passes the sponsor test gets 5 even if a
			// later test would also match.
			ppos = 5;
		}
		else
		if(ModelManager.IsHeadCoach(master_id))
		{
			ppos = 6;
		}
		else
		if(ModelManager.IsCoachForHeadCoach(master_id))
		{
			ppos = 7;
		}

		// アイコン
		if(null != go_icon)
		{
			// Destroying the previous icon first keeps repeated Init calls from stacking icons
			// under PlayerIcon.
			NGUITools.Destroy(go_icon);
			go_icon = null;
		}

		GameObject go_icon_root = null;
		Transform t = transform.Find("PlayerIcon");
		if(null != t)
		{
			go_icon_root = t.gameObject;
		}
		if(null != go_icon_root)
		{
			// The prefab is loaded from Resources and added as a new child on every Init. The
			// clamped level and _bonus_param_value are passed into the icon.
			go_icon = NGUITools.AddChild(go_icon_root, Resources.Load("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeA_NoPanel") as GameObject);
			if(null != go_icon)
			{
				icon = go_icon.GetComponent<PlayerIconA>();
				if(null != icon)
				{
					icon.Init(master_id, false, false, 0.0f, true, true, false, false, level, _bonus_param_value, true);
				}
			}
		}

		// 名前
		if(null != label_name)
		{
			label_name.text = pname;
			Vector3 tmp_scale = label_name.gameObject.transform.localScale;
			// Shrinks only the x scale so the name fits in 338 units, using the same rule as the
			// season label below.
			if(338 < tmp_scale.x * label_name.relativeSize.x)
			{
				float tmp_rate = 338 / (tmp_scale.x * label_name.relativeSize.x);
				tmp_scale.x *= tmp_rate;
				label_name.gameObject.transform.localScale = tmp_scale;
			}
		}

		// ポジション
		if(null != sp_position)
		{
			sp_position.spriteName = position_sp_name[ppos];
			Vector3 tmp_scale = sp_position.gameObject.transform.localScale;
			// Scale is set directly because the table holds the pixel dimensions for each sprite.
			tmp_scale.x = position_sp_size[ppos].x;
			tmp_scale.y = position_sp_size[ppos].y;
			sp_position.gameObject.transform.localScale = tmp_scale;
		}
		if(null != sp_position_base)
		{
			Color tmp_col	= new Color();
			tmp_col			= sp_position_base.color;
			// Copying only RGB onto the current color keeps whatever alpha the sprite already has.
			tmp_col.r		= col_posmark_base[ppos].r;
			tmp_col.g		= col_posmark_base[ppos].g;
			tmp_col.b		= col_posmark_base[ppos].b;
			sp_position_base.color				= tmp_col;

			sp_position_base.spriteName			= position_base_sp_name[ppos];
		}

		// エリア
		if(null != ctrl_area)
		{
			// Passes the first eleven entries in order; a shorter array throws
			// IndexOutOfRangeException.
			ctrl_area.Init(area[0], area[1], area[2], area[3], area[4], area[5], area[6], area[7], area[8], area[9], area[10]);
		}

		// タイトル
		if(null != label_title)
		{
			label_title.text = ptitle;
		}

		// レベル
		if(null != label_level)
		{
			string txtLevel = "Lv.";

            // At or above max, level 30 of 30 gives Lv.[FF0000]30/30 MAX, with the number and the
            // MAX in red. Level 12 of 30 gives Lv.12/30.
            if (level >= plevel_max)
                txtLevel += "[FF0000]";

            txtLevel += level.ToString("D");
            txtLevel += "/" + plevel_max.ToString("D");

            if (level >= plevel_max)
                txtLevel += " MAX";

			label_level.text = txtLevel;
		}

		// シーズン
		if(null != label_season)
		{
			// Cleared first, so a panel reused for a player with no season shows nothing. An empty
			// name or "-1" both mean no season.
			label_season.text = string.Empty;

            if ((pseason != string.Empty) && (pseason != "-1"))
			{
				label_season.text = "《" + pseason + "》";

				Vector3 tmp_scale = label_season.gameObject.transform.localScale;
				if(238 < tmp_scale.x * label_season.relativeSize.x)
				{
					// Same fit rule with a 238-unit limit: a width of 476 at scale 1 gives a rate
					// of 0.5.
					float tmp_rate			= 238 / (tmp_scale.x * label_season.relativeSize.x);
					tmp_scale.x *= tmp_rate;
					label_season.gameObject.transform.localScale = tmp_scale;
				}
			}
		}

		// 属性
		if(null != go_type)
		{
			go_type.SetActive(true);
		}
		if(null != sp_type)
		{
			sp_type.spriteName = type_sp_name[ptype];
		}

        //cost
        if (null != label_cost)
        {
            // Each cost label is shown only for a value above zero; zero or a negative value hides
            // it.
            if (0 < _cost)
            {
                label_cost.cachedGameObject.SetActive(true);
                label_cost.text = "コスト:" + _cost.ToString("D");
            }
            else
            {
                label_cost.cachedGameObject.SetActive(false);
            }
        }

        if (null != label_cost_up_cur)
        {
            if (0 < _costup_cur)
            {
                label_cost_up_cur.cachedGameObject.SetActive(true);
                label_cost_up_cur.text = "[FFFF00]チームコストアップ+" + _costup_cur.ToString("D");
            }
            else
            {
                label_cost_up_cur.cachedGameObject.SetActive(false);
            }
        }

        if (null != label_cost_up_bns)
        {
            if (0 < _costup_bns)
            {
                label_cost_up_bns.cachedGameObject.SetActive(true);
                label_cost_up_bns.text = "[FF0000]+" + _costup_bns.ToString("D");
            }
            else
            {
                label_cost_up_bns.cachedGameObject.SetActive(false);
            }
        }

        //special bonus
        if (null != label_special_player_bonus)
        {
            // Shown only for bonus players with a positive base value. The text is the base value
            // followed by the sum of the level and limit-break bonuses, so 10, 3 and 2 are shown
            // as 10 and 5.
            LdbCompetition competition_table = LDBManager.Instance.GetTable<LdbCompetition>();
            bool is_bonusplayer = competition_table.IsBonusPlayer(master_id);
            int bonus_value =  competition_table.GetBonusPlayerBonusValue(master_id);
            if (is_bonusplayer && 0 < bonus_value)
            {
                int level_bonus = competition_table.GetBonusPlayerLevelBonusValue(master_id, level);
                // Uses the same _bonus_param_value that was passed to the icon above.
                int limitbreak_bonus = competition_table.GetBonusPlayerLimitBreakBonusValue(master_id, _bonus_param_value);
                label_special_player_bonus.text = string.Format("[FFFF00]ボーナス値(%)：{0}＋{1}[-]", bonus_value.ToString(), (level_bonus + limitbreak_bonus).ToString());
                // Limits the label to a width of 270 through UI_PDP_Utils before showing it.
                UI_PDP_Utils.SetUILabelWidth(label_special_player_bonus, 270f);
                label_special_player_bonus.gameObject.SetActive(true);
            }
            else
            {
                label_special_player_bonus.gameObject.SetActive(false);
            }
        }
	}
}
