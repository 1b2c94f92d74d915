/*
 * Builds a scrolling information popup for one gacha entry. Init finds the requested detail record
 * and its neighbours in the gacha's detail_informations, copies player and probability data into
 * local arrays, starts banner downloads, sets up the previous/next buttons, and then starts the
 * CreateDetail coroutine. CreateDetail waits for the banners, stacks each section from top to
 * bottom by tracking a running offset in b_height, and finally sizes the scroll collider to the
 * total content. Touching a player or bonus opens a detail popup above this one. The previous/next
 * buttons only set a flag and close; OnDisable then reads that flag and opens a fresh copy of this
 * popup for the neighbouring panel or step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_gacha_information : SeqPopup
{
	/// <summary>
	/// These values act as index offsets in GetDetailInfo: the found entry's index plus -1, 0 or 1
	/// selects the previous, same or next detail record.
	/// </summary>
	private enum GET_INFO_POS
	{
		PREV = -1,
		THIS,
		NEXT
	}

	/// <summary>
	/// Display copy of one player's master data, filled either from the selected detail record in
	/// Init or from panel reward items in CreateDetail.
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

		/// <summary>
		/// Init wraps the season name in 《》, while the panel-item path in CreateDetail copies it
		/// unwrapped; both paths store an empty string when the master value is "-1".
		/// </summary>
		public string season_name;
	}

	public struct ProbabilityTable
	{
		public int rarity;

		public double probability;
	}

	/// <summary>
	/// show_type chooses the section: 2 gives a full Player_Data_Table, 1 gives a compact row under
	/// the other-players title, and any other value is not drawn.
	/// </summary>
	public struct GachaDetail
	{
		public PlayerParams p_param;

		public int show_type;

		public int new_flag;
	}

	public delegate void OnTouchButton();

	/// <summary>
	/// Invoked by TouchButton after Close when the back button is used; it may be left null.
	/// </summary>
	public OnTouchButton onTouchButton;

	public GameObject Player_Data_Root;

	public GameObject Other_Player_Data_Root;

	public GameObject Last_word_Root;

	public GameObject Supplement_comment_Root;

	public GameObject headerBanner_Root;

	public GameObject footerBanner_Root;

	public GameObject ScrollPanelOffset;

	public GameObject Probability_Root;

	public UILabel attention;

	public UILabel not_other_player_label;

	public GameObject go_prob_button;

	public GameObject go_next_panel_button;

	public GameObject go_prev_panel_button;

	[SerializeField]
	private UILabel label_next_panel_button;

	[SerializeField]
	private UILabel label_prev_panel_button;

	private Player_Data_Table pdt;

	private Other_Player_Data_Table opd;

	private Probability_Table prob;

	private PlayerMasterAsset pma;

	/// <summary>
	/// Running vertical offset for CreateDetail's layout. It starts at 0 and becomes more negative
	/// as each section is placed at y = 307 + b_height. Example: a header banner with scale y 150
	/// is placed at 307, then b_height becomes -170, so the next section sits at 137.
	/// </summary>
	private float b_height;

	private GachaDetail[] playerData;

	private ProbabilityTable[] gacha_probability;

	private const int top_pos = 307;

	private int header_banner;

	private int footer_banner;

	private string last_word;

	private string sup_comment;

	private bool probability_show_flag;

	private GameObject go_headerBanner_sprite;

	private GameObject go_footerBanner_sprite;

	private GameObject go_panel;

	/// <summary>
	/// Non-null only when Init saw a panel gacha (table_id != -1); it switches OnDisable and
	/// CreateDetail into panel mode.
	/// </summary>
	private LdbGacha.Gacha.PANEL_GACHA panelGachaInfo;

	/// <summary>
	/// Set by the next/previous click handlers just before Close, so OnDisable knows to reopen the
	/// popup on a neighbour.
	/// </summary>
	private bool sigNext;

	private bool sigPrev;

	private LdbGacha.Gacha gacha_data;

	/// <summary>
	/// Selected detail record and its neighbours in gacha_data.detail_informations; null when the
	/// id is absent or the neighbour index falls outside the array.
	/// </summary>
	private LdbGacha.GachaDetailInformation? info_detail = null;

	private LdbGacha.GachaDetailInformation? info_detail_prev = null;

	private LdbGacha.GachaDetailInformation? info_detail_next = null;

	private void Awake()
	{
	}

	/// <summary>
	/// Runs when this popup is torn down. If a next/previous click caused the close, it opens a new
	/// ui_popup_gacha_information under the same parent_sb at z -15.
	/// </summary>
	private void OnDisable()
	{
		if (sigNext || sigPrev)
		{
			if (panelGachaInfo != null)
			{
				// Panel mode: neighbours are separate gachas that share panel_group_id, found by a
				// panel_index one higher or one lower than this one.
				List<LdbGacha.Gacha> list = new List<LdbGacha.Gacha>(LDBManager.Instance.GetTable<LdbGacha>().GachaList);
				List<LdbGacha.Gacha> nextGachaList = list.FindAll((LdbGacha.Gacha x) => x.panel_gacha_info.panel_group_id == panelGachaInfo.panel_group_id);
				LdbGacha.Gacha nextGacha = default(LdbGacha.Gacha);
				if (sigNext)
				{
					nextGacha = nextGachaList.Find((LdbGacha.Gacha x) => x.panel_gacha_info.panel_index == panelGachaInfo.panel_index + 1);
				}
				else if (sigPrev)
				{
					nextGacha = nextGachaList.Find((LdbGacha.Gacha x) => x.panel_gacha_info.panel_index == panelGachaInfo.panel_index - 1);
				}
				GameObject gameObject = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_gacha_information", new Vector3(0f, 0f, -15f), parent_sb);
				ui_popup_gacha_information component = gameObject.GetComponent<ui_popup_gacha_information>();
				if (null != component)
				{
					component.Init(nextGacha, nextGacha.gacha_id);
				}
			}
			else
			{
				// Step mode: the neighbour lives in the same gacha_data, so only its gacha_id is
				// needed; -1 means there is no neighbour and nothing is opened.
				int num = -1;
				if (sigNext)
				{
					LdbGacha.GachaDetailInformation? gachaDetailInformation = info_detail_next;
					if (gachaDetailInformation.HasValue)
					{
						LdbGacha.GachaDetailInformation value = info_detail_next.Value;
						num = value.gacha_id;
					}
				}
				else if (sigPrev)
				{
					LdbGacha.GachaDetailInformation? gachaDetailInformation2 = info_detail_prev;
					if (gachaDetailInformation2.HasValue)
					{
						num = info_detail_prev.Value.gacha_id;
					}
				}
				if (num != -1)
				{
					GameObject gameObject2 = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_gacha_information", new Vector3(0f, 0f, -15f), parent_sb);
					ui_popup_gacha_information component2 = gameObject2.GetComponent<ui_popup_gacha_information>();
					if (null != component2)
					{
						component2.Init(gacha_data, num);
					}
				}
			}
		}
	}

	/// <summary>
	/// Finds the first entry whose gacha_id equals info_gacha_id and returns the entry offset from
	/// it by pre_or_next. It returns null when the list is null or empty, the id is absent, or the
	/// offset leaves the array. Example: with ids [10, 11, 12] and id 10, PREV gives null, THIS
	/// gives 10 and NEXT gives 11.
	/// </summary>
	private LdbGacha.GachaDetailInformation? GetDetailInfo(LdbGacha.Gacha _gacha_data, int info_gacha_id, GET_INFO_POS pre_or_next)
	{
		LdbGacha.GachaDetailInformation? result = null;
		if (_gacha_data.detail_informations != null && 0 < _gacha_data.detail_informations.Length)
		{
			for (int i = 0; i < _gacha_data.detail_informations.Length; i++)
			{
				if (_gacha_data.detail_informations[i].gacha_id != info_gacha_id)
				{
					continue;
				}
				if (0 <= i + (int)pre_or_next && _gacha_data.detail_informations.Length > i + (int)pre_or_next)
				{
					result = _gacha_data.detail_informations[i + (int)pre_or_next];
				}
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Called right after the popup is opened. It stores the data and starts CreateDetail, which
	/// reads every field set here.
	/// </summary>
	public void Init(LdbGacha.Gacha _gacha_data, int info_gacha_id)
	{
		gacha_data = _gacha_data;
		info_detail = GetDetailInfo(gacha_data, info_gacha_id, GET_INFO_POS.THIS);
		// An unknown id returns before anything else is set, so no layout coroutine starts.
		if (!info_detail.HasValue)
		{
			return;
		}
		info_detail_prev = GetDetailInfo(gacha_data, info_gacha_id, GET_INFO_POS.PREV);
		info_detail_next = GetDetailInfo(gacha_data, info_gacha_id, GET_INFO_POS.NEXT);
		LdbSkillMaster table = LDBManager.Instance.GetTable<LdbSkillMaster>();
		// Each player_detail entry becomes one GachaDetail, read from the player master; skill
		// names come from LdbSkillMaster using the master's skill ids.
		playerData = new GachaDetail[info_detail.Value.player_detail.Length];
		for (int i = 0; i < info_detail.Value.player_detail.Length; i++)
		{
			playerData[i].p_param.player_id = info_detail.Value.player_detail[i].player_detail_mst_id;
			pma = PlayerMasterManager.Instance.Get(info_detail.Value.player_detail[i].player_detail_mst_id);
			playerData[i].p_param.player_name_l = pma.name_l;
			playerData[i].p_param.team_name = pma.former_position_team_name;
			playerData[i].p_param.rarity = UI_PDP_Utils.GetPlayerRarity(info_detail.Value.player_detail[i].player_detail_mst_id);
			playerData[i].p_param.national_id = pma.nationality;
			playerData[i].p_param.m_offense = pma.p2_offense;
			playerData[i].p_param.m_defence = pma.p2_defence;
			playerData[i].p_param.key_skill_name = table.GetSkill(pma.keyman_skill_id).name;
			playerData[i].p_param.skill1_id = pma.skill_1_id;
			playerData[i].p_param.skill2_id = pma.skill_2_id;
			playerData[i].p_param.skill1_name = table.GetSkill(pma.skill_1_id).name;
			playerData[i].p_param.skill2_name = table.GetSkill(pma.skill_2_id).name;
			playerData[i].p_param.after_awake_id = pma.after_awake_id;
			playerData[i].show_type = info_detail.Value.player_detail[i].player_detail_show_type;
			playerData[i].new_flag = info_detail.Value.player_detail[i].player_detail_new_flag;
			// Season names are shown inside 《》 unless they are empty or "-1".
			if (pma.season_name != string.Empty && pma.season_name != "-1")
			{
				playerData[i].p_param.season_name = "《" + pma.season_name + "》";
			}
			else
			{
				playerData[i].p_param.season_name = string.Empty;
			}
		}
		header_banner = info_detail.Value.gacha_information_banner_id_header;
		footer_banner = info_detail.Value.gacha_information_banner_id_footer;
		// Both banner ids are queued together as given; CreateDetail polls BannerManager.isLoading
		// before drawing them.
		int[] array = new int[2] { header_banner, footer_banner };
		BannerManager.Instance.StartDownload(array);
		last_word = string.Empty;
		// For the current step of a step-up gacha that has a reset date, a notice is placed before
		// the detail's closing words. It holds the reset time of day, formatted H:mm:ss and
		// wrapped in red colour markup.
		if (gacha_data.stepup_current && gacha_data.stepup_reset_date != string.Empty)
		{
			string text = System.DateTime.Parse(gacha_data.stepup_reset_date).ToString("H:mm:ss");
			last_word = "※このガチャは期間中毎日[FF0000]" + text + "[-]に現在のステップがリセットされます。\n\n";
		}
		last_word += info_detail.Value.gacha_information_last_words;
		sup_comment = info_detail.Value.gacha_information_header_comment;
		// on_back_button is inherited; pointing it at TouchButton lets the back button close the
		// popup and fire onTouchButton.
		on_back_button = TouchButton;
		// Probability rows are copied as given; their count decides the height reserved for them
		// in CreateDetail.
		gacha_probability = new ProbabilityTable[info_detail.Value.probability.Length];
		for (int j = 0; j < gacha_probability.Length; j++)
		{
			gacha_probability[j].rarity = info_detail.Value.probability[j].gacha_probability_rarity;
			gacha_probability[j].probability = info_detail.Value.probability[j].gacha_probability;
		}
		probability_show_flag = info_detail.Value.gacha_probability_show_flag;
		go_prob_button.SetActive(false);
		// A table_id other than -1 marks a panel gacha, and the buttons move between panels.
		// Otherwise they move between the steps found by GetDetailInfo.
		if (gacha_data.panel_gacha_info.table_id != -1)
		{
			panelGachaInfo = gacha_data.panel_gacha_info;
			if (panelGachaInfo.total_panel_count != 1)
			{
				label_next_panel_button.text = "次のパネル";
				label_prev_panel_button.text = "前のパネル";
				// Panel indices start at 1 here. With total_panel_count 3, index 1 shows only
				// next, index 2 shows both, and index 3 shows only previous. A single-panel gacha
				// gets neither button.
				if (panelGachaInfo.panel_index == 1)
				{
					go_next_panel_button.SetActive(true);
				}
				else
				{
					go_prev_panel_button.SetActive(true);
					if (panelGachaInfo.panel_index < panelGachaInfo.total_panel_count)
					{
						go_next_panel_button.SetActive(true);
					}
				}
			}
		}
		else
		{
			LdbGacha.GachaDetailInformation? gachaDetailInformation = info_detail_prev;
			if (gachaDetailInformation.HasValue)
			{
				label_prev_panel_button.text = "前のステップ";
				go_prev_panel_button.SetActive(true);
			}
			LdbGacha.GachaDetailInformation? gachaDetailInformation2 = info_detail_next;
			if (gachaDetailInformation2.HasValue)
			{
				label_next_panel_button.text = "次のステップ";
				go_next_panel_button.SetActive(true);
			}
		}
		// The layout runs in the coroutine on later frames, once the banner downloads have
		// finished.
		StartCoroutine("CreateDetail");
	}

	/// <summary>
	/// Lays out sections in a fixed order: header banner, supplement comment, panel status, full
	/// player tables, other-player rows, probability grid with its note, footer banner, and closing
	/// words. Each section is placed at y = 307 + b_height, then b_height drops by that section's
	/// height plus a gap, so the order here is the on-screen order.
	/// </summary>
	private IEnumerator CreateDetail()
	{
		while (BannerManager.Instance.isLoading())
		{
			yield return null;
		}
		// Banner sprites go at this offset inside their roots with a top-left pivot, so the root's
		// position marks the banner's top edge.
		Vector3 pos = new Vector3(20f, 0f, -1f);
		if (header_banner != -1)
		{
			GameObject go_banner = BannerManager.Instance.CreateBannerSprite(header_banner, headerBanner_Root, pos, Vector3.zero);
			if (null != go_banner)
			{
				UISprite component = go_banner.GetComponent<UISprite>();
				if (null != component)
				{
					component.pivot = UIWidget.Pivot.TopLeft;
				}
				go_banner.transform.localPosition = pos;
			}
			// If the banner failed to be created, go_banner is null here and no height is taken. The
			// height used is the sprite's localScale.y, not its widget bounds.
			float num = (null != go_banner) ? go_banner.transform.localScale.y : 0f;
			Vector3 localPosition = new Vector3(0f, 307f + b_height, 0f);
			headerBanner_Root.transform.localPosition = localPosition;
			b_height -= num + 20f;
		}
		if (sup_comment != string.Empty)
		{
			// lineWidth is set before the text so that the bounds measured next include wrapping
			// at 600.
			UILabel componentInChildren = Supplement_comment_Root.GetComponentInChildren<UILabel>();
			componentInChildren.lineWidth = 600;
			componentInChildren.text = sup_comment;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(Supplement_comment_Root.transform);
			Vector3 localPosition2 = new Vector3(0f, 307f + b_height, 0f);
			Supplement_comment_Root.transform.localPosition = localPosition2;
			b_height -= bounds.size.y + 20f;
		}
		if (panelGachaInfo != null)
		{
			// Panel mode adds an achievement block showing the panel's items and probabilities;
			// touching a bonus icon calls onTouchBonusIcon.
			GameObject packet = NGUITools.AddChild(Player_Data_Root, Resources.Load("Prefabs/UI_Parts/Gacha/Gacha_Panel_Info") as GameObject);
			packet.GetComponent<Gacha_Panel_Info>().Init(panelGachaInfo.items, panelGachaInfo.probabilities, onTouchBonusIcon);
			Bounds bounds2 = NGUIMath.CalculateRelativeWidgetBounds(packet.transform);
			Vector3 localPosition3 = new Vector3(0f, 307f + b_height, 0f);
			packet.transform.localPosition = localPosition3;
			b_height -= bounds2.size.y + 10f;
			// Turns the panel index into a letter by adding 64: index 1 gives 'A', index 2 gives
			// 'B'.
			string text = ((char)(panelGachaInfo.panel_index + 64)).ToString();
			packet.transform.Find("Title").GetComponent<UILabel>().text = "パネル" + text + "達成状況";
			List<LdbGacha.Gacha.PANEL_GACHA.ITEM> list = new List<LdbGacha.Gacha.PANEL_GACHA.ITEM>(panelGachaInfo.items);
			// Items of type 1 are players. Each becomes an extra GachaDetail appended after the
			// detail record's players, so the loops below draw it according to its own show_type.
			List<LdbGacha.Gacha.PANEL_GACHA.ITEM> list2 = list.FindAll((LdbGacha.Gacha.PANEL_GACHA.ITEM x) => x.type == 1);
			List<GachaDetail> list3 = new List<GachaDetail>();
			foreach (LdbGacha.Gacha.PANEL_GACHA.ITEM item in list2)
			{
				GachaDetail p = default(GachaDetail);
				PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(item.param);
				p.p_param = default(PlayerParams);
				p.p_param.player_id = playerMasterAsset.player_id;
				p.p_param.player_name_l = playerMasterAsset.name_l;
				p.p_param.team_name = playerMasterAsset.former_position_team_name;
				p.p_param.national_id = playerMasterAsset.nationality;
				p.p_param.m_offense = playerMasterAsset.p2_offense;
				p.p_param.m_defence = playerMasterAsset.p2_defence;
				// Head coach entries keep null skill names; only other players get key skill and
				// normal skill names.
				if (!hco_select_TeamPanel.IsHeadCoachOrCoachForHeadCoach(item.param))
				{
					p.p_param.key_skill_name = UI_skill_datas.get_skill_data(playerMasterAsset.keyman_skill_id).name;
					p.p_param.skill1_name = UI_skill_datas.get_skill_data(playerMasterAsset.skill_1_id).name;
					p.p_param.skill2_name = UI_skill_datas.get_skill_data(playerMasterAsset.skill_2_id).name;
				}
				p.p_param.after_awake_id = playerMasterAsset.after_awake_id;
				p.p_param.rarity = playerMasterAsset.rarity;
				p.p_param.season_name = ((!(playerMasterAsset.season_name == "-1")) ? playerMasterAsset.season_name : string.Empty);
				p.show_type = item.player_detail_show_type;
				p.new_flag = item.player_detail_new_flag;
				list3.Add(p);
			}
			List<GachaDetail> list4 = new List<GachaDetail>(playerData);
			list4.AddRange(list3);
			playerData = list4.ToArray();
		}
		// Entries with show_type 2 get the full table, stacked with 10 units of spacing.
		for (int i = 0; i < playerData.Length; i++)
		{
			if (playerData[i].show_type != 2)
			{
				continue;
			}
			GameObject gameObject = NGUITools.AddChild(Player_Data_Root, Resources.Load("Prefabs/UI_Parts/Gacha/Player_Data_Table2") as GameObject);
			if (null != gameObject)
			{
				pdt = gameObject.GetComponent<Player_Data_Table>();
				if (null != pdt)
				{
					PlayerMasterAsset playerMasterAsset2 = PlayerMasterManager.Instance.Get(playerData[i].p_param.player_id);
					// Masters at position 6 are drawn from other fields: cost_up fills both stat
					// slots, the skill_coach name and two team-colour names fill the skill slots,
					// and the first flag is true instead of false.
					if (playerMasterAsset2.position == 6)
					{
						pdt.Init(playerData[i].p_param.player_id, playerData[i].p_param.player_name_l, playerData[i].p_param.team_name, playerData[i].p_param.national_id, playerMasterAsset2.cost_up, playerMasterAsset2.cost_up, UI_headcoach_skill_datas.get_skill_data(playerMasterAsset2.skill_coach, UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME) as string, UI_teamcolor_skill_datas.get_skill_data(playerMasterAsset2.team_color_1_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string, UI_teamcolor_skill_datas.get_skill_data(playerMasterAsset2.team_color_2_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string, playerData[i].p_param.after_awake_id, playerData[i].p_param.rarity, playerData[i].p_param.season_name, playerData[i].new_flag, true, true, Open_Max_Level_Player_Detail, Awake_Open_Max_Level_Player_Detail);
					}
					else
					{
						pdt.Init(playerData[i].p_param.player_id, playerData[i].p_param.player_name_l, playerData[i].p_param.team_name, playerData[i].p_param.national_id, playerData[i].p_param.m_offense, playerData[i].p_param.m_defence, playerData[i].p_param.key_skill_name, playerData[i].p_param.skill1_name, playerData[i].p_param.skill2_name, playerData[i].p_param.after_awake_id, playerData[i].p_param.rarity, playerData[i].p_param.season_name, playerData[i].new_flag, false, true, Open_Max_Level_Player_Detail, Awake_Open_Max_Level_Player_Detail);
					}
				}
				Bounds bounds3 = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform);
				Vector3 localPosition4 = new Vector3(0f, 307f + b_height, 0f);
				gameObject.transform.localPosition = localPosition4;
				b_height -= bounds3.size.y + 10f;
			}
		}
		// The other-players title is shown only when at least one entry has show_type 1; each such
		// entry then gets a compact row, 5 units apart.
		bool is_other_player = false;
		for (int j = 0; j < playerData.Length; j++)
		{
			if (playerData[j].show_type == 1)
			{
				is_other_player = true;
				break;
			}
		}
		if (is_other_player)
		{
			GameObject gameObject2 = Other_Player_Data_Root.transform.Find("Title").gameObject;
			gameObject2.SetActive(true);
			Bounds bounds4 = NGUIMath.CalculateRelativeWidgetBounds(gameObject2.transform);
			Vector3 localPosition5 = new Vector3(0f, 307f + b_height, -1f);
			gameObject2.transform.localPosition = localPosition5;
			b_height -= bounds4.size.y + 30f;
			for (int k = 0; k < playerData.Length; k++)
			{
				if (playerData[k].show_type != 1)
				{
					continue;
				}
				GameObject gameObject3 = NGUITools.AddChild(Other_Player_Data_Root, Resources.Load("Prefabs/UI_Parts/Gacha/Other_Player_Data_Table") as GameObject);
				if (null != gameObject3)
				{
					opd = gameObject3.GetComponent<Other_Player_Data_Table>();
					if (null != opd)
					{
						opd.Init(playerData[k].p_param.player_id, playerData[k].p_param.player_name_l, playerData[k].p_param.rarity);
					}
					Bounds bounds5 = NGUIMath.CalculateRelativeWidgetBounds(gameObject3.transform);
					Vector3 localPosition6 = new Vector3(0f, 307f + b_height, 0f);
					gameObject3.transform.localPosition = localPosition6;
					b_height -= bounds5.size.y + 5f;
				}
			}
		}
		if (probability_show_flag)
		{
			// The last probability row passes false as the final argument; every earlier row
			// passes true.
			for (int l = 0; l < gacha_probability.Length; l++)
			{
				GameObject gameObject4 = NGUITools.AddChild(Probability_Root, Resources.Load("Prefabs/UI_Parts/Gacha/Probability_Table") as GameObject);
				if (null != gameObject4)
				{
					prob = gameObject4.GetComponent<Probability_Table>();
					if (null != prob)
					{
						if (l == gacha_probability.Length - 1)
						{
							prob.Init(gacha_probability[l].probability, gacha_probability[l].rarity, false, false);
						}
						else
						{
							prob.Init(gacha_probability[l].probability, gacha_probability[l].rarity, false, true);
						}
					}
				}
			}
			Probability_Root.GetComponent<UIGrid>().Reposition();
			int num2 = 0;
			// Height is reserved for the grid as rows of three: ceil(count / 3) rows at 38 units
			// each, plus 10. Example: 7 entries give 3 rows, so b_height drops by 124. The grid
			// itself sits 20 units below the current offset.
			num2 = ((gacha_probability.Length % 3 != 0) ? (gacha_probability.Length / 3 + 1) : (gacha_probability.Length / 3));
			Vector3 localPosition7 = new Vector3(0f, 307f + b_height - 20f, 0f);
			Probability_Root.transform.localPosition = localPosition7;
			b_height -= (float)(38 * num2 + 10);
			// The rounding note is indented 30 units and wrapped at 580 before it is measured.
			attention.lineWidth = 580;
			attention.text = "※小数点第4位以下を四捨五入で計算しているため、合算しても100%にならない場合がございます。";
			Bounds bounds6 = NGUIMath.CalculateRelativeWidgetBounds(attention.transform);
			Vector3 localPosition8 = new Vector3(30f, 307f + b_height, 0f);
			attention.transform.localPosition = localPosition8;
			b_height -= bounds6.size.y + 40f;
		}
		if (footer_banner != -1)
		{
			// The footer banner gets the same sprite, pivot and scale-based height handling as the
			// header banner.
			GameObject go_banner2 = BannerManager.Instance.CreateBannerSprite(footer_banner, footerBanner_Root, pos, Vector3.zero);
			if (null != go_banner2)
			{
				UISprite component2 = go_banner2.GetComponent<UISprite>();
				if (null != component2)
				{
					component2.pivot = UIWidget.Pivot.TopLeft;
				}
				go_banner2.transform.localPosition = pos;
			}
			float num3 = (null != go_banner2) ? go_banner2.transform.localScale.y : 0f;
			Vector3 localPosition9 = new Vector3(0f, 307f + b_height, 0f);
			footerBanner_Root.transform.localPosition = localPosition9;
			b_height -= num3 + 20f;
		}
		if (last_word != string.Empty)
		{
			UILabel componentInChildren2 = Last_word_Root.GetComponentInChildren<UILabel>();
			componentInChildren2.lineWidth = 600;
			componentInChildren2.text = last_word;
			Bounds bounds7 = NGUIMath.CalculateRelativeWidgetBounds(Last_word_Root.transform);
			Vector3 localPosition10 = new Vector3(0f, 307f + b_height, 0f);
			Last_word_Root.transform.localPosition = localPosition10;
			// No gap is added after the closing words because they are the last section.
			b_height -= bounds7.size.y;
		}
		// The scroll collider is 640 wide and spans the whole popup's measured height, with its
		// top edge at y 310. Example: content 1000 units high gives a center y of -190, covering
		// 310 down to -690.
		Bounds b_all = NGUIMath.CalculateRelativeWidgetBounds(base.gameObject.transform);
		BoxCollider offset_collider = ScrollPanelOffset.GetComponent<BoxCollider>();
		offset_collider.size = new Vector3(640f, b_all.size.y, 1f);
		offset_collider.center = new Vector3(320f, 310f - b_all.size.y / 2f, 0f);
	}

	/// <summary>
	/// Callback passed to each Player_Data_Table, and ignored while closing. Misanga players open
	/// the skill4 popup at z -30 unless they are Ex Misanga, in which case nothing opens; every
	/// other player opens the awake detail popup.
	/// </summary>
	public void Awake_Open_Max_Level_Player_Detail(int player_mst_id)
	{
		if (!IsClosing)
		{
			PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(player_mst_id);
			if (ModelManager.IsMisanga(playerMasterAsset))
			{
				if (!ModelManager.IsExMisanga(playerMasterAsset))
				{
					GameObject gameObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail", new Vector3(0f, 0f, -30f), this);
					seq_skill4_detail_popup component = gameObject.GetComponent<seq_skill4_detail_popup>();
					component.Init(player_mst_id, -30f, true);
				}
				return;
			}
			GameObject gameObject2 = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_awake_player_detail", new Vector3(0f, 0f, -30f), this);
			seq_player_awake_detail_popup component2 = gameObject2.GetComponent<seq_player_awake_detail_popup>();
			component2.Init(player_mst_id);
		}
	}

	/// <summary>
	/// Uses the same Misanga branching as the awake handler, but at z -45. Other players get the
	/// standard detail popup five units in front of this one, built from max-level base stats,
	/// skill ids of -1, an empty study bonus and team-colour list, and maximum cost-up.
	/// </summary>
	public void Open_Max_Level_Player_Detail(int player_mst_id)
	{
		if (!IsClosing)
		{
			PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(player_mst_id);
			if (ModelManager.IsMisanga(playerMasterAsset))
			{
				if (!ModelManager.IsExMisanga(playerMasterAsset))
				{
					GameObject gameObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail", new Vector3(0f, 0f, -45f), this);
					seq_skill4_detail_popup component = gameObject.GetComponent<seq_skill4_detail_popup>();
					component.Init(player_mst_id, -45f, true);
				}
				return;
			}
			GameObject gameObject2 = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0f, 0f, base.gameObject.transform.localPosition.z - 5f), this);
			seq_player_detail_popup.PARAM paramdata = default(seq_player_detail_popup.PARAM);
			paramdata.master_id = player_mst_id;
			pma = PlayerMasterManager.Instance.Get(player_mst_id);
			paramdata.level = pma.level_max;
			paramdata.skill_lv_1 = 1;
			paramdata.skill_lv_2 = 1;
			paramdata.param_current.shoot = pma.p2_shoot;
			paramdata.param_current.dribble = pma.p2_dribble;
			paramdata.param_current.pass = pma.p2_pass;
			paramdata.param_current.tackle = pma.p2_tackle;
			paramdata.param_current.passcut = pma.p2_passcut;
			paramdata.param_current.saving = pma.p2_saving;
			paramdata.param_current.highball = pma.p2_highball;
			paramdata.param_current.pksave = pma.p2_pksave;
			paramdata.param_current.feed = pma.p2_feed;
			paramdata.param_current.response = pma.p2_response;
			paramdata.param_current.speed = pma.p2_speed;
			paramdata.param_current.power = pma.p2_power;
			paramdata.param_current.stamina = pma.p2_stamina;
			paramdata.param_current.offense = pma.p2_offense;
			paramdata.param_current.defence = pma.p2_defence;
			paramdata.param_study_bonus = new LdbStudyAbroad.StudiedParam[0];
			paramdata.skill_id_1 = -1;
			paramdata.skill_id_2 = -1;
			paramdata.skill_id_3 = -1;
			paramdata.skill_lv_3 = -1;
			paramdata.skill_id_4 = -1;
			paramdata.skill_lv_4 = 1;
			paramdata.skill_coach = -1;
			paramdata.team_color = new LdbMyPlayer.TeamColor[0];
			paramdata.param_current.costup = pma.cost_up_max;
			paramdata.param_bonus.costup = 0;
			gameObject2.GetComponent<seq_player_detail_popup>().Init(paramdata, UI_PDP_ButtonsController.MODE.ONE_BUTTON, base.gameObject.transform.localPosition.z - 30f, null, string.Empty, false, -1, -1, -1, -1, true);
		}
	}

	/// <summary>
	/// Bonus icons of type 1 are players and reuse the max-level detail view. Other types open the
	/// item popup 30 units in front, and its message is overwritten with name×count.
	/// </summary>
	private void onTouchBonusIcon(LdbUser.BonusData bonusData)
	{
		if (!IsClosing)
		{
			if (bonusData.type == 1)
			{
				Open_Max_Level_Player_Detail(bonusData.param);
				return;
			}
			GameObject gameObject = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_item_detail", new Vector3(0f, 0f, base.gameObject.transform.localPosition.z - 30f), this);
			gameObject.GetComponent<ui_popup_item_detail>().Init(bonusData.type, bonusData.param, bonusData.name, bonusData.num, false);
			gameObject.GetComponent<ui_popup_item_detail>().messageLabel.text = bonusData.name + "×" + bonusData.num;
		}
	}

	/// <summary>
	/// Returns the index of the last entry whose player_id matches; with no match it returns 0.
	/// </summary>
	public int PlayerData_Num(int player_mst_id)
	{
		int result = 0;
		for (int i = 0; i < playerData.Length; i++)
		{
			if (player_mst_id == playerData[i].p_param.player_id)
			{
				result = i;
			}
		}
		return result;
	}

	/// <summary>
	/// Back-button handler set in Init. It closes first, then runs the optional callback, and does
	/// nothing if the popup is already closing.
	/// </summary>
	private void TouchButton()
	{
		if (!IsClosing)
		{
			Close();
			onTouchButton?.Invoke();
		}
	}

	/// <summary>
	/// Sets the flag before Close so that OnDisable reopens this popup on the next panel or step.
	/// </summary>
	private void OnClickNextPanel()
	{
		sigNext = true;
		Close();
	}

	/// <summary>
	/// Mirror of OnClickNextPanel: the flag makes OnDisable open the previous panel or step.
	/// </summary>
	private void OnClickPrevPanel()
	{
		sigPrev = true;
		Close();
	}
}
