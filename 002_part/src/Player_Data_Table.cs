/*
 * Fills one player entry card from the values passed to Init. Init writes the name, team and stat
 * labels and switches between a player layout and a coach layout (is_hco). It keeps or removes the
 * second-skill row, which shifts the icon or shrinks the background. It then builds a fresh icon,
 * handles the new badge and shows the awakening button. Taps come back through OnTapPlayerIcon and
 * OnShowAwakeButton, which forward to the callbacks stored by Init. Positions and scales are
 * changed relative to their current values, so Init expects the prefab's untouched layout.
 */
using UnityEngine;

public class Player_Data_Table : MonoBehaviour
{
    public UILabel Offense_label;
    public UILabel defence_label;
    public UILabel team_label;
    public UILabel nation_label;
    public UILabel Icon_label;
    public UILabel Keyman_Skill_label;
    public UILabel Skill_label;
    public UILabel Skill_2_label;
    public UILabel name_label;
    public UILabel Player_Season_label;
    public PlayerIconA playerIcon;
    public GameObject PlayerIconRoot;
    public GameObject newflag_Root;
    public GameObject Skill_02_Root;
    public GameObject BaseSprite;
    public GameObject BaseLightSprite;
    public PLayerIconColliderSimple p_icon_cp;
    public PLayerIconColliderSimple awake_button_pics;
    public GameObject awake_button;
    public UISprite sp_rarity;

    /// <summary>
    /// Master id of the next awakened form. Any value above 0 means the player can awaken, and
    /// OnShowAwakeButton hands this id to its callback.
    /// </summary>
    private int awake_id;
    /// <summary>
    /// Flag id given to flag_man, overwritten with -2 for the two coach kinds checked in Init.
    /// </summary>
    private int nationalId;
	public int player_mst_id;
	public Vector3 base_pos;

	private GameObject go;
	public GameObject go_two_awake;
	public UISprite two_awake_rarity_1_spr;
	public UISprite two_awake_rarity_2_spr;
	public GameObject go_one_awake;
	public UISprite one_awake_rarity_spr;
	public Gacha_National_Flag flag_man;
	public GameObject go_offence;
	public GameObject go_defence;
	public GameObject go_cost_up;
	public UILabel costup_label;
	public GameObject go_keyman_skill;
	public GameObject go_skill_01;
	public GameObject go_skill_02;
	public GameObject go_coach_skill;
	public UILabel coach_skill_label;
	public GameObject go_team_color_01;
	public UILabel team_color_01_label;
	public GameObject go_team_color_02;
	public UILabel team_color_02_label;

	/// <summary>
	/// Both callbacks are stored by Init; while null, the matching tap does nothing.
	/// </summary>
	private System.Action<int> on_tap_player_icon		= null;
	private System.Action<int> on_tap_awake_player_button	= null;

    /// <summary>
    /// Widths that LabelScaleAdjust squeezes skill texts and the name into.
    /// </summary>
    private float skill_text_area_width = 292.0f;
    private float name_text_area_width = 390.0f;


    private void Awake()
    {

    }



    /// <summary>
    /// In the coach layout the parameters are reused. m_offense becomes the cost-up value,
    /// key_skill_name the coach skill, and skill1_name and skill2_name the two team colours. With
    /// check_awake_rarity false the awake button ignores rarity, and new_flag 0 removes the new
    /// badge.
    /// </summary>
    public void Init(int player_id, string player_name, string team_name, int national_id, int m_offense, int m_defence, 
		string key_skill_name, string skill1_name, string skill2_name, int after_awake_id, int rarity, string season_name, int new_flag,
		bool is_hco = false, bool check_awake_rarity = true, System.Action<int> _on_tap_player_icon = null, System.Action<int> _on_tap_awake_player_button = null)
    {
		on_tap_player_icon = _on_tap_player_icon;
		on_tap_awake_player_button = _on_tap_awake_player_button;
		player_mst_id = player_id;

        awake_id = after_awake_id;
        // For example, id 1234 names the object "1234_Player_Data_Table".
        this.gameObject.name = player_id + "_Player_Data_Table";
        name_label.text = "" + player_name;
        LabelScaleAdjust(name_label, player_name, name_text_area_width);
        team_label.text = "" + team_name;

		Offense_label.text = "" + m_offense;
		defence_label.text = "" + m_defence;

        // Empty skill names are skipped, so those labels keep whatever text the prefab had.
        if (key_skill_name != string.Empty)
        {
		    LabelScaleAdjust(Keyman_Skill_label, key_skill_name, skill_text_area_width);
        }
        if (skill1_name != string.Empty)
        {
		    LabelScaleAdjust(Skill_label, skill1_name, skill_text_area_width);
        }

		// Removes this object's own UIPanel; the icon prefab loaded further down is likewise the
		// NoPanel variant.
		GameObject.Destroy(GetComponent<UIPanel>());

		// Every group reference is null-checked, so a prefab that lacks some groups still works.
		// The coach branch shows cost-up, coach skill and team colours and hides offense, defence
		// and the skill rows.
		if (is_hco)
		{
			if (go_cost_up != null)
			{
				go_cost_up.SetActive(true);
				costup_label.text = "" + m_offense;
			}
			if (go_coach_skill != null)
			{
				go_coach_skill.SetActive(true);
				LabelScaleAdjust(coach_skill_label, key_skill_name, skill_text_area_width);
			}
			if (go_team_color_01 != null)
			{
				go_team_color_01.SetActive(true);
				LabelScaleAdjust(team_color_01_label, skill1_name, skill_text_area_width);
			}
			if (go_team_color_02 != null)
			{
				go_team_color_02.SetActive(true);
			}

			if (go_offence != null)
			{
				go_offence.SetActive(false);
			}
			if (go_defence != null)
			{
				go_defence.SetActive(false);
			}
			if (go_keyman_skill != null)
			{
				go_keyman_skill.SetActive(false);
			}
			if (go_skill_01 != null)
			{
				go_skill_01.SetActive(false);
			}
			if (go_skill_02 != null)
			{
				go_skill_02.SetActive(false);
			}
		}
		else
		{
			// The player layout is the exact inverse: stats and skill rows are shown, and the
			// coach-only groups are hidden.
			if (go_offence != null)
			{
				go_offence.SetActive(true);
			}
			if (go_defence != null)
			{
				go_defence.SetActive(true);
			}
			if (go_cost_up != null)
			{
				go_cost_up.SetActive(false);
			}
			if (go_keyman_skill != null)
			{
				go_keyman_skill.SetActive(true);
			}
			if (go_skill_01 != null)
			{
				go_skill_01.SetActive(true);
			}
			if (go_skill_02 != null)
			{
				go_skill_02.SetActive(true);
			}
			if (go_coach_skill != null)
			{
				go_coach_skill.SetActive(false);
			}
			if (go_team_color_01 != null)
			{
				go_team_color_01.SetActive(false);
			}
			if (go_team_color_02 != null)
			{
				go_team_color_02.SetActive(false);
			}
		}

        // データから所属シーズンの名前をここで放り込む
        Player_Season_label.text = season_name;

        // データから国籍IDをここで放り込む
        nationalId = national_id;

        // Both coach kinds replace the nationality with -2 before the flag is built at size 64.
        if (PlayerMasterManager.Instance.IsSkillInheritanceCoach(player_mst_id)
			|| PlayerMasterManager.Instance.IsSkillLevelUpCoach(player_mst_id))
		{
            nationalId = -2;
		}

        flag_man.Init(nationalId, 64);

        // With a second skill, its label is filled and the icon root moves down 20 units. Without
        // one, the row is destroyed and both background sprites lose 30 from their y scale; for
        // example, y 150 becomes 120. base_pos holds that scale delta.
        if (!is_hco)
        {
            if (skill2_name != string.Empty)
            {
                print("###Skill_2 is exisiting");
                LabelScaleAdjust(Skill_2_label, skill2_name, skill_text_area_width);

                Vector3 pos;
                pos = new Vector3(PlayerIconRoot.transform.localPosition.x, PlayerIconRoot.transform.localPosition.y - 20f, PlayerIconRoot.transform.localPosition.z);
                PlayerIconRoot.transform.localPosition = pos;
            }
            else
            {
                // デフォルトの大きさに戻す
                GameObject.Destroy(Skill_02_Root);
                base_pos = new Vector3(0, 30.0f, 0);
                BaseSprite.transform.localScale -= base_pos;
                BaseLightSprite.transform.localScale -= base_pos;
            }
        }

		else
		{
			// The coach layout follows the same rule for the second team colour, and here a null
			// name also counts as missing.
			if (skill2_name == string.Empty || skill2_name == null)
			{
                GameObject.Destroy(go_team_color_02);
                base_pos = new Vector3(0, 30.0f, 0);
                BaseSprite.transform.localScale -= base_pos;
                BaseLightSprite.transform.localScale -= base_pos;
			}
			else
			{
				LabelScaleAdjust(team_color_02_label, skill2_name, skill_text_area_width);

                Vector3 pos;
                pos = new Vector3(PlayerIconRoot.transform.localPosition.x, PlayerIconRoot.transform.localPosition.y - 20f, PlayerIconRoot.transform.localPosition.z);
                PlayerIconRoot.transform.localPosition = pos;
			}
		}

        // Any earlier icon is destroyed first, so calling Init again replaces the icon instead of
        // stacking a second one under the root.
        if (null != PlayerIconRoot)
        {
            if (null != playerIcon)
            {
                GameObject.Destroy(playerIcon.gameObject);
                playerIcon = null;
            }
            go = NGUITools.AddChild(PlayerIconRoot, Resources.Load("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeA_NoPanel") as GameObject);

            if (null != go)
            {
                playerIcon = go.GetComponent<PlayerIconA>();
                if (null != playerIcon)
                {
                    bool is_reverse = true;
                    int use_icon_master_id = player_id;
                    PlayerMasterAsset player_master_asset = PlayerMasterManager.Instance.Get(player_mst_id);
                    // The icon uses the player's own master id and the level_max from the master
                    // data.
                    playerIcon.Init(use_icon_master_id, false, false, -1, is_reverse, false, false, false, player_master_asset.level_max, -1, true);
                    Vector3 label_pos = new Vector3(0, 0, -5);
                    playerIcon.label_name.transform.localPosition = label_pos;
                    // The root's collider is given this gameObject and the handler name
                    // "OnTapPlayerIcon", which is how taps reach the private method below.
                    p_icon_cp = PlayerIconRoot.GetComponent<PLayerIconColliderSimple>();
                    p_icon_cp.Init(player_id, gameObject, true, "OnTapPlayerIcon");
                }
            }
        }

		// Only the UISprite component found under newflag_Root is destroyed; the root object
		// itself stays.
		if (new_flag == 0)
		{
			UISprite newflag = newflag_Root.GetComponentInChildren<UISprite>();
			GameObject.Destroy(newflag);
		}

        // The button appears only when an awakened form exists and, unless the check is turned
        // off, rarity is 5 or more. For example, rarity 4 with the check on shows nothing. When
        // the awakened form can awaken again, both steps' rarity sprites are shown; otherwise only
        // one.
        if (awake_id > 0)
        {
			if (!check_awake_rarity || rarity >= 5)
			{

    		    awake_button.SetActive(true);

                PlayerMasterAsset awake_res = PlayerMasterManager.Instance.Get(awake_id);
                if (awake_res.after_awake_id > 0)
                {
                    go_two_awake.SetActive(true);
                    int rarity_1 = UI_PDP_Utils.GetPlayerRarity(awake_id);
                    int rarity_2 = UI_PDP_Utils.GetPlayerRarity(awake_res.after_awake_id);
                    two_awake_rarity_1_spr.spriteName = UI_PDP_RealityController.GetSpriteName(rarity_1, UI_PDP_RealityController.E_SIZE.S);
                    two_awake_rarity_2_spr.spriteName = UI_PDP_RealityController.GetSpriteName(rarity_2, UI_PDP_RealityController.E_SIZE.S);
                }
                else
                {
                    go_one_awake.SetActive(true);
                    int rarity_1 = UI_PDP_Utils.GetPlayerRarity(awake_id);
                    one_awake_rarity_spr.spriteName = UI_PDP_RealityController.GetSpriteName(rarity_1, UI_PDP_RealityController.E_SIZE.S);
                }
			}
        }
    }

    /// <summary>
    /// Receives the id set by p_icon_cp.Init and forwards it unchanged.
    /// </summary>
    private void OnTapPlayerIcon(int player_master_id)
	{
		if (on_tap_player_icon != null)
		{
			on_tap_player_icon(player_master_id);
		}
    }

    /// <summary>
    /// Passes awake_id, the next form, rather than player_mst_id.
    /// </summary>
    private void OnShowAwakeButton()
    {
        if (on_tap_awake_player_button != null)
        {
            on_tap_awake_player_button(awake_id);
        }
    }

    /// <summary>
    /// The drawn width is relativeSize.x times the x scale. When that is wider than the area, only
    /// the x scale shrinks by area/width. For example, area 292, relativeSize 20 and scale 20 give
    /// width 400, so the scale becomes 20*0.73=14.6. Labels are never enlarged, and an empty text
    /// just clears the label.
    /// </summary>
    public void LabelScaleAdjust(UILabel _uilabel, string _label_text, float _text_area_size)
    {
        if (_label_text != string.Empty)
        {
            _uilabel.text = _label_text;
            float skill_area = _text_area_size;
            Vector3 label_base_size = _uilabel.transform.localScale;
            if (skill_area < _uilabel.relativeSize.x * label_base_size.x)
            {
                float percent = skill_area / (_uilabel.relativeSize.x * label_base_size.x);
                label_base_size.x = label_base_size.x * percent;
                _uilabel.transform.localScale = label_base_size;
            }
        }
        else
        {
            _uilabel.text = string.Empty;
        }


    }
}
