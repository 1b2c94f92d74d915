/*
 * Shows the competition bonus popup. Init keeps each RankingSpecialPlayer whose disp_flag is
 * nonzero and whose time window contains GetNow. Nationality, club, attribute and rarity entries
 * become text lines in sup_comment, and player-id entries become GachaDetail rows built from the
 * player master record. CreateDetail stacks the text label, the player tables and the optional
 * attention label downward from y 307, then sizes the scroll collider to fit. The back button runs
 * TouchButton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_bonus_player_information : SeqPopup
{
	public enum Mode
	{
		Competition
	}

	/// <summary>
	/// Display values for one player table row, copied from the player master record and skill
	/// table in Init.
	/// </summary>
	public struct PlayerParams
	{
		public int player_id;

		public string player_name_l;

		public string team_name;

		public int rarity;

		public int national_id;

		public int m_offense;

		public int m_defence;

		public string key_skill_name;

		public string skill1_name;

		public string skill2_name;

		public int skill1_id;

		public int skill2_id;

		public int after_awake_id;

		public string season_name;
	}

	/// <summary>
	/// Init always sets show_type to 2, the only value CreateDetail draws, and new_flag to 0.
	/// </summary>
	public struct GachaDetail
	{
		public PlayerParams p_param;

		public int show_type;

		public int new_flag;
	}

	public delegate void OnTouchButton();

	public UISprite headerTextSprite;
	public UISprite headerLineL;
	public UISprite headerLineC;
	public UISprite headerLineR;
	public ui_popup_bonus_player_information.OnTouchButton onTouchButton;
	public GameObject Player_Data_Root;
	public GameObject Supplement_comment_Root;
	public GameObject ScrollPanelOffset;
	public GameObject Attention_comment_Root;

	public UILabel not_other_player_label;

	private Player_Data_Table pdt;

	private PlayerMasterAsset pma;

	/// <summary>
	/// Running vertical offset of the stack: each block goes at y 307 + b_height, then b_height
	/// drops by that block's height.
	/// </summary>
	private float b_height;

	private List<ui_popup_bonus_player_information.GachaDetail> playerData;

	private const int top_pos = 307;

	private string sup_comment;

	private string attention_comment;

	private ui_popup_bonus_player_information.Mode mode;

	/// <summary>
	/// Builds sup_comment and playerData from _players, registers the back handler and then lays
	/// out the popup; _players must not be null.
	/// </summary>
	public void Init(ui_popup_bonus_player_information.Mode _mode, LdbLeague2.RankingSpecialPlayer[] _players, string _comment = "", string _attention_comment = "")
	{
		this.mode = _mode;
		// The appended newline means sup_comment is never empty, so CreateDetail always places the
		// supplement label, even when _comment is empty and no text bonus applies.
		this.sup_comment = _comment + "\n";
		this.attention_comment = _attention_comment;
		if (this.mode == ui_popup_bonus_player_information.Mode.Competition)
		{
			this.ChangeHeaderText("popup_titletext_ptbonussensyuichiran", 25f);
		}
		LdbSkillMaster table = LDBManager.Instance.GetTable<LdbSkillMaster>();
		this.playerData = new List<ui_popup_bonus_player_information.GachaDetail>();
		LdbLeague2.RankingSpecialPlayer[] array = _players;
		for (int i = 0; i < array.Length; i++)
		{
			LdbLeague2.RankingSpecialPlayer rankingSpecialPlayer = array[i];
			if (rankingSpecialPlayer.disp_flag != 0)
			{
				// The window is inclusive at both ends; entries outside it, or with disp_flag 0,
				// add nothing.
				DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
				if (rankingSpecialPlayer.ranking_start_time <= now && now <= rankingSpecialPlayer.ranking_end_time)
				{
					int id;
					switch (rankingSpecialPlayer.group_id)
					{
					case LdbLeague2.SpecialEffectGroupId.Nationality:
						// A setting_id that does not parse as an integer skips the entry with no
						// text.
						if (int.TryParse(rankingSpecialPlayer.setting_id, out id))
						{
							// The parsed id indexes the nationality name table; each bonus line is
							// followed by a blank line.
							this.sup_comment += $"{LdbNationality.country_name[id].name}国籍：特効ボーナス{rankingSpecialPlayer.bonus_value}％ＵＰ！\n\n";
						}
						break;
					case LdbLeague2.SpecialEffectGroupId.Club:
						this.sup_comment += $"{rankingSpecialPlayer.setting_id}：特効ボーナス{rankingSpecialPlayer.bonus_value}％ＵＰ！\n\n";
						break;
					case LdbLeague2.SpecialEffectGroupId.Attribute:
					{
						if (!int.TryParse(rankingSpecialPlayer.setting_id, out id))
						{
							break;
						}
						string attributeName;
						// Ids 0, 1 and 2 map to POW, SPE and TCH; any other id still appends a
						// line, with an empty label before the attribute suffix.
						switch (id)
						{
						case 0:
							attributeName = "POW";
							break;
						case 1:
							attributeName = "SPE";
							break;
						case 2:
							attributeName = "TCH";
							break;
						default:
							attributeName = string.Empty;
							break;
						}
						string attributeLabel = attributeName;
						this.sup_comment += $"{attributeLabel}属性：特効ボーナス{rankingSpecialPlayer.bonus_value}％ＵＰ！\n\n";
						break;
					}
					case LdbLeague2.SpecialEffectGroupId.Rarity:
						if (int.TryParse(rankingSpecialPlayer.setting_id, out id))
						{
							string text = this.sup_comment;
							// For example, setting_id "5" with bonus_value 10 appends
							// ★5選手：特効ボーナス10％ＵＰ！ followed by a blank line.
							text += string.Format("★{0}選手：特効ボーナス{1}％ＵＰ！\n\n", id.ToString(), rankingSpecialPlayer.bonus_value);
							this.sup_comment = text;
						}
						break;
					case LdbLeague2.SpecialEffectGroupId.PlayerId:
						if (int.TryParse(rankingSpecialPlayer.setting_id, out id))
						{
							ui_popup_bonus_player_information.GachaDetail item = default(ui_popup_bonus_player_information.GachaDetail);
							item.p_param.player_id = id;
							// pma is a shared scratch field, overwritten for each player entry
							// here and again by Open_Max_Level_Player_Detail.
							this.pma = PlayerMasterManager.Instance.Get(id);
							item.p_param.player_name_l = this.pma.name_l;
							item.p_param.team_name = this.pma.former_position_team_name;
							item.p_param.rarity = UI_PDP_Utils.GetPlayerRarity(id);
							item.p_param.national_id = this.pma.nationality;
							item.p_param.m_offense = this.pma.p2_offense;
							item.p_param.m_defence = this.pma.p2_defence;
							item.p_param.key_skill_name = table.GetSkill(this.pma.keyman_skill_id).name;
							item.p_param.skill1_id = this.pma.skill_1_id;
							item.p_param.skill2_id = this.pma.skill_2_id;
							item.p_param.skill1_name = table.GetSkill(this.pma.skill_1_id).name;
							item.p_param.skill2_name = table.GetSkill(this.pma.skill_2_id).name;
							// -1 is stored unless awake_disp_flag is exactly 1, in which case the
							// master's awakened id goes to the player table.
							item.p_param.after_awake_id = ((rankingSpecialPlayer.awake_disp_flag != 1) ? -1 : this.pma.after_awake_id);
							item.show_type = 2;
							item.new_flag = 0;
							// Season names are wrapped in 《》; an empty name or "-1" leaves
							// season_name empty.
							if (this.pma.season_name != string.Empty && this.pma.season_name != "-1")
							{
								item.p_param.season_name = "《" + this.pma.season_name + "》";
							}
							else
							{
								item.p_param.season_name = string.Empty;
							}
							this.playerData.Add(item);
						}
						break;
					}
				}
			}
		}
		// CreateDetail comes last because it reads the finished sup_comment and playerData.
		this.on_back_button = new SeqPopup.OnBackButton(this.TouchButton);
		this.CreateDetail();
	}

	/// <summary>
	/// Lays out blocks top to bottom, each measured after its content is set. From b_height 0, a
	/// 120-high label sits at y 307 and leaves -120; a 200-high table then sits at y 187 and leaves
	/// -330, because each table also reserves a 10-unit gap.
	/// </summary>
	private void CreateDetail()
	{
		if (this.sup_comment != string.Empty)
		{
			UILabel componentInChildren = this.Supplement_comment_Root.GetComponentInChildren<UILabel>();
			componentInChildren.lineWidth = 600;
			componentInChildren.text = this.sup_comment;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.Supplement_comment_Root.transform);
			this.Supplement_comment_Root.transform.localPosition = new Vector3(0f, 307f + this.b_height, 0f);
			this.b_height -= bounds.size.y;
		}
		for (int i = 0; i < this.playerData.Count; i++)
		{
			if (this.playerData[i].show_type == 2)
			{
				// The prefab is loaded for each row and added under Player_Data_Root. A null
				// object skips the row. A missing Player_Data_Table skips only the setup, and the
				// row is still positioned.
				GameObject gameObject = NGUITools.AddChild(this.Player_Data_Root, Resources.Load("Prefabs/UI_Parts/Gacha/Player_Data_Table2") as GameObject);
				if (null != gameObject)
				{
					this.pdt = gameObject.GetComponent<Player_Data_Table>();
					if (null != this.pdt)
					{
						PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(this.playerData[i].p_param.player_id);
						// Position 6 players show cost_up in both stat slots and head coach and
						// team color skill names in place of the key and regular skills. Both
						// branches wire the two detail openers as tap callbacks.
						if (playerMasterAsset.position == 6)
						{
							this.pdt.Init(this.playerData[i].p_param.player_id, this.playerData[i].p_param.player_name_l, this.playerData[i].p_param.team_name, this.playerData[i].p_param.national_id, playerMasterAsset.cost_up, playerMasterAsset.cost_up, UI_headcoach_skill_datas.get_skill_data(playerMasterAsset.skill_coach, UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME) as string, UI_teamcolor_skill_datas.get_skill_data(playerMasterAsset.team_color_1_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string, UI_teamcolor_skill_datas.get_skill_data(playerMasterAsset.team_color_2_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string, this.playerData[i].p_param.after_awake_id, this.playerData[i].p_param.rarity, this.playerData[i].p_param.season_name, this.playerData[i].new_flag, true, false, new Action<int>(this.Open_Max_Level_Player_Detail), new Action<int>(this.Awake_Open_Max_Level_Player_Detail));
						}
						else
						{
							this.pdt.Init(this.playerData[i].p_param.player_id, this.playerData[i].p_param.player_name_l, this.playerData[i].p_param.team_name, this.playerData[i].p_param.national_id, this.playerData[i].p_param.m_offense, this.playerData[i].p_param.m_defence, this.playerData[i].p_param.key_skill_name, this.playerData[i].p_param.skill1_name, this.playerData[i].p_param.skill2_name, this.playerData[i].p_param.after_awake_id, this.playerData[i].p_param.rarity, this.playerData[i].p_param.season_name, this.playerData[i].new_flag, false, false, new Action<int>(this.Open_Max_Level_Player_Detail), new Action<int>(this.Awake_Open_Max_Level_Player_Detail));
						}
					}
					Bounds bounds2 = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform);
					gameObject.transform.localPosition = new Vector3(0f, 307f + this.b_height, 0f);
					this.b_height -= bounds2.size.y + 10f;
				}
			}
		}
		// The attention label is placed only when text was supplied, below the last player table.
		if (!string.IsNullOrEmpty(this.attention_comment))
		{
			UILabel componentInChildren2 = this.Attention_comment_Root.GetComponentInChildren<UILabel>();
			componentInChildren2.lineWidth = 600;
			componentInChildren2.text = this.attention_comment;
			Bounds bounds3 = NGUIMath.CalculateRelativeWidgetBounds(this.Attention_comment_Root.transform);
			this.Attention_comment_Root.transform.localPosition = new Vector3(0f, 307f + this.b_height, 0f);
			this.b_height -= bounds3.size.y;
		}
		// The collider spans the popup's whole bounds: 640 wide, centred at x 320, top edge at y
		// 310. For a height of 800 the centre is y 310 - 400 = -90, covering 310 down to -490.
		Bounds bounds4 = NGUIMath.CalculateRelativeWidgetBounds(base.gameObject.transform);
		BoxCollider component = this.ScrollPanelOffset.GetComponent<BoxCollider>();
		component.size = new Vector3(640f, bounds4.size.y, 1f);
		component.center = new Vector3(320f, 310f - bounds4.size.y / 2f, 0f);
	}

	/// <summary>
	/// Does nothing while IsClosing is true; otherwise it closes the popup before calling
	/// onTouchButton.
	/// </summary>
	private void TouchButton()
	{
		if (this.IsClosing)
		{
			return;
		}
		this.Close();
		if (this.onTouchButton != null)
		{
			this.onTouchButton();
		}
	}

	/// <summary>
	/// Opens the awakened player detail popup from this popup at z -30 and passes it the master id;
	/// ignored while closing.
	/// </summary>
	public void Awake_Open_Max_Level_Player_Detail(int player_mst_id)
	{
		if (this.IsClosing)
		{
			return;
		}
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_awake_player_detail", new Vector3(0f, 0f, -30f), this);
		seq_player_awake_detail_popup component = gameObject.GetComponent<seq_player_awake_detail_popup>();
		component.Init(player_mst_id);
	}

	/// <summary>
	/// Opens the player detail popup 5 units in front of this one. It fills the popup from the
	/// master record at level_max, with skill levels 1 and 1, empty study bonus and team color
	/// arrays, -1 for skill ids and the coach skill, and cost_up_max as cost.
	/// </summary>
	public void Open_Max_Level_Player_Detail(int player_mst_id)
	{
		if (this.IsClosing)
		{
			return;
		}
		GameObject gameObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0f, 0f, this.gameObject.transform.localPosition.z - 5f), this);
		seq_player_detail_popup.PARAM param = default(seq_player_detail_popup.PARAM);
		param.master_id = player_mst_id;
		this.pma = PlayerMasterManager.Instance.Get(player_mst_id);
		param.level = this.pma.level_max;
		param.skill_lv_1 = 1;
		param.skill_lv_2 = 1;
		param.param_current.shoot = this.pma.p2_shoot;
		param.param_current.dribble = this.pma.p2_dribble;
		param.param_current.pass = this.pma.p2_pass;
		param.param_current.tackle = this.pma.p2_tackle;
		param.param_current.passcut = this.pma.p2_passcut;
		param.param_current.saving = this.pma.p2_saving;
		param.param_current.highball = this.pma.p2_highball;
		param.param_current.pksave = this.pma.p2_pksave;
		param.param_current.feed = this.pma.p2_feed;
		param.param_current.response = this.pma.p2_response;
		param.param_current.speed = this.pma.p2_speed;
		param.param_current.power = this.pma.p2_power;
		param.param_current.stamina = this.pma.p2_stamina;
		param.param_current.offense = this.pma.p2_offense;
		param.param_current.defence = this.pma.p2_defence;
		param.param_study_bonus = new LdbStudyAbroad.StudiedParam[0];
		param.skill_id_1 = -1;
		param.skill_id_2 = -1;
		param.skill_id_3 = -1;
		param.skill_lv_3 = -1;
		param.skill_id_4 = -1;
		param.skill_lv_4 = -1;
		param.skill_coach = -1;
		param.team_color = new LdbMyPlayer.TeamColor[0];
		param.param_current.costup = this.pma.cost_up_max;
		param.param_bonus.costup = 0;
		gameObject.GetComponent<seq_player_detail_popup>().Init(param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, this.gameObject.transform.localPosition.z - 10f, null, string.Empty, false, -1, -1, -1, -1, true);
	}

	/// <summary>
	/// Returns the index of the last row with this player id, or 0 when none matches; for rows with
	/// ids 10, 20, 10, asking for 10 gives 2 and asking for 99 gives 0.
	/// </summary>
	public int PlayerData_Num(int player_mst_id)
	{
		int result = 0;
		for (int i = 0; i < this.playerData.Count; i++)
		{
			if (player_mst_id == this.playerData[i].p_param.player_id)
			{
				result = i;
			}
		}
		return result;
	}

	/// <summary>
	/// Sets the header sprite at pixel size, places the centre line space units right of the text's
	/// x, and stretches the side lines from 1 unit either side out to half the screen width. With
	/// SCREEN_WIDTH 640, text x 100 and space 25: the centre is at x 125, the left line at x 126
	/// with scale 446, and the right line at x 124 with scale 196.
	/// </summary>
	private void ChangeHeaderText(string spriteName, float space = 25f)
	{
		this.headerTextSprite.spriteName = spriteName;
		this.headerTextSprite.MakePixelPerfect();
		float num = (float)UiConfig.SCREEN_WIDTH * 0.5f;
		this.headerTextSprite.pivot = UIWidget.Pivot.Right;
		this.headerLineC.transform.localPosition = new Vector3(this.headerTextSprite.transform.localPosition.x + space, this.headerLineC.transform.localPosition.y, this.headerLineC.transform.localPosition.z);
		this.headerLineC.pivot = UIWidget.Pivot.Left;
		this.headerLineL.transform.localPosition = new Vector3(this.headerLineC.transform.localPosition.x + 1f, this.headerLineL.transform.localPosition.y, this.headerLineL.transform.localPosition.z);
		this.headerLineL.transform.localScale = new Vector3(num + this.headerLineL.transform.localPosition.x, this.headerLineL.transform.localScale.y, this.headerLineL.transform.localScale.z);
		this.headerLineC.pivot = UIWidget.Pivot.Right;
		this.headerLineR.transform.localPosition = new Vector3(this.headerLineC.transform.localPosition.x - 1f, this.headerLineR.transform.localPosition.y, this.headerLineR.transform.localPosition.z);
		this.headerLineR.transform.localScale = new Vector3(num - this.headerLineR.transform.localPosition.x, this.headerLineR.transform.localScale.y, this.headerLineR.transform.localScale.z);
		this.headerLineC.pivot = UIWidget.Pivot.Center;
		this.headerTextSprite.pivot = UIWidget.Pivot.Left;
	}
}
