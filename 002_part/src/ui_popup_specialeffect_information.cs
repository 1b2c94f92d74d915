/*
 * Shows the special-effect popup for the current league. Init reads ranking_special_players from
 * the league table and keeps entries with nonzero disp_flag whose time window contains GetNow.
 * Nationality, club, attribute and rarity entries become text lines, and player-id entries become
 * GachaDetail rows from the player master record. CreateDetail stacks the text label and one
 * player table per row downward from y 307 and sizes the scroll collider. The back button runs
 * TouchButton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_specialeffect_information : SeqPopup
{
	/// <summary>
	/// Display values for one player table row, filled from the player master record and skill
	/// table.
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
	/// Init always sets show_type 2, which is the only type CreateDetail renders.
	/// </summary>
	public struct GachaDetail
	{
		public PlayerParams p_param;

		public int show_type;

		public int new_flag;
	}

	public delegate void OnTouchButton();

	public ui_popup_specialeffect_information.OnTouchButton onTouchButton;
	public GameObject Player_Data_Root;
	public GameObject Supplement_comment_Root;
	public GameObject ScrollPanelOffset;

	public UILabel not_other_player_label;

	private Player_Data_Table pdt;

	private PlayerMasterAsset pma;

	/// <summary>
	/// Running offset of the stack; the next block goes at y 307 + b_height.
	/// </summary>
	private float b_height;

	private List<ui_popup_specialeffect_information.GachaDetail> playerData;

	private const int top_pos = 307;

	private string sup_comment;

	/// <summary>
	/// Unlike the bonus popup, no comment or mode is passed in, and no header or attention text is
	/// set.
	/// </summary>
	public void Init()
	{
		LdbLeague2 table = LDBManager.Instance.GetTable<LdbLeague2>();
		// Starting empty means the text label is placed only when at least one text bonus applies.
		this.sup_comment = string.Empty;
		LdbSkillMaster table2 = LDBManager.Instance.GetTable<LdbSkillMaster>();
		this.playerData = new List<ui_popup_specialeffect_information.GachaDetail>();
		LdbLeague2.RankingSpecialPlayer[] array = table.ranking_special_players;
		for (int i = 0; i < array.Length; i++)
		{
			LdbLeague2.RankingSpecialPlayer rankingSpecialPlayer = array[i];
			if (rankingSpecialPlayer.disp_flag != 0)
			{
				DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();
				// The window is inclusive; entries outside it or with disp_flag 0 add nothing, and
				// a setting_id that does not parse skips the entry.
				if (rankingSpecialPlayer.ranking_start_time <= now && now <= rankingSpecialPlayer.ranking_end_time)
				{
					int id;
					switch (rankingSpecialPlayer.group_id)
					{
					case LdbLeague2.SpecialEffectGroupId.Nationality:
						if (int.TryParse(rankingSpecialPlayer.setting_id, out id))
						{
							// The parsed id indexes the nationality name table; each line ends
							// with a blank line.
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
						// 0, 1 and 2 map to POW, SPE and TCH; other ids append the line with an
						// empty label.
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
							text += string.Format("★{0}選手：特効ボーナス{1}％ＵＰ！\n\n", id.ToString(), rankingSpecialPlayer.bonus_value);
							this.sup_comment = text;
						}
						break;
					case LdbLeague2.SpecialEffectGroupId.PlayerId:
						if (int.TryParse(rankingSpecialPlayer.setting_id, out id))
						{
							ui_popup_specialeffect_information.GachaDetail item = default(ui_popup_specialeffect_information.GachaDetail);
							item.p_param.player_id = id;
							// pma is scratch state overwritten for each player entry.
							this.pma = PlayerMasterManager.Instance.Get(id);
							item.p_param.player_name_l = this.pma.name_l;
							item.p_param.team_name = this.pma.former_position_team_name;
							item.p_param.rarity = UI_PDP_Utils.GetPlayerRarity(id);
							item.p_param.national_id = this.pma.nationality;
							item.p_param.m_offense = this.pma.p2_offense;
							item.p_param.m_defence = this.pma.p2_defence;
							item.p_param.key_skill_name = table2.GetSkill(this.pma.keyman_skill_id).name;
							item.p_param.skill1_id = this.pma.skill_1_id;
							item.p_param.skill2_id = this.pma.skill_2_id;
							item.p_param.skill1_name = table2.GetSkill(this.pma.skill_1_id).name;
							item.p_param.skill2_name = table2.GetSkill(this.pma.skill_2_id).name;
							// The awakened id is always passed here, with no awake_disp_flag check
							// as in the bonus popup.
							item.p_param.after_awake_id = this.pma.after_awake_id;
							item.show_type = 2;
							item.new_flag = 0;
							// An empty season name or "-1" leaves season_name empty; otherwise it
							// is wrapped in 《》.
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
		// Layout runs last because it reads the finished sup_comment and playerData.
		this.on_back_button = new SeqPopup.OnBackButton(this.TouchButton);
		this.CreateDetail();
	}

	/// <summary>
	/// Each block is measured after its content is set and placed at y 307 + b_height. For a
	/// 90-high label then a 200-high table, the label sits at 307 and the table at 217, leaving
	/// b_height at -300.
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
				GameObject gameObject = NGUITools.AddChild(this.Player_Data_Root, Resources.Load("Prefabs/UI_Parts/Gacha/Player_Data_Table2") as GameObject);
				if (null != gameObject)
				{
					this.pdt = gameObject.GetComponent<Player_Data_Table>();
					if (null != this.pdt)
					{
						PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(this.playerData[i].p_param.player_id);
						if (playerMasterAsset.position == 6)
						{
							// Position 6 players show cost_up and coach and team color skill
							// names; both branches pass true for the second flag and no tap
							// callbacks.
							this.pdt.Init(this.playerData[i].p_param.player_id, this.playerData[i].p_param.player_name_l, this.playerData[i].p_param.team_name, this.playerData[i].p_param.national_id, playerMasterAsset.cost_up, playerMasterAsset.cost_up, UI_headcoach_skill_datas.get_skill_data(playerMasterAsset.skill_coach, UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME) as string, UI_teamcolor_skill_datas.get_skill_data(playerMasterAsset.team_color_1_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string, UI_teamcolor_skill_datas.get_skill_data(playerMasterAsset.team_color_2_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string, this.playerData[i].p_param.after_awake_id, this.playerData[i].p_param.rarity, this.playerData[i].p_param.season_name, this.playerData[i].new_flag, true, true, null, null);
						}
						else
						{
							this.pdt.Init(this.playerData[i].p_param.player_id, this.playerData[i].p_param.player_name_l, this.playerData[i].p_param.team_name, this.playerData[i].p_param.national_id, this.playerData[i].p_param.m_offense, this.playerData[i].p_param.m_defence, this.playerData[i].p_param.key_skill_name, this.playerData[i].p_param.skill1_name, this.playerData[i].p_param.skill2_name, this.playerData[i].p_param.after_awake_id, this.playerData[i].p_param.rarity, this.playerData[i].p_param.season_name, this.playerData[i].new_flag, false, true, null, null);
						}
					}
					// Measured after Init so the height covers the filled table; the 10 extra
					// units leave a gap.
					Bounds bounds2 = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform);
					gameObject.transform.localPosition = new Vector3(0f, 307f + this.b_height, 0f);
					this.b_height -= bounds2.size.y + 10f;
				}
			}
		}
		// The collider is 640 wide, centred at x 320, with its top at y 310; a 600-high popup puts
		// its centre at y 10.
		Bounds bounds3 = NGUIMath.CalculateRelativeWidgetBounds(base.gameObject.transform);
		BoxCollider component = this.ScrollPanelOffset.GetComponent<BoxCollider>();
		component.size = new Vector3(640f, bounds3.size.y, 1f);
		component.center = new Vector3(320f, 310f - bounds3.size.y / 2f, 0f);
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
}
