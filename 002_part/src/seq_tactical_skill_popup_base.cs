/*
 * Builds the scrollable list of unlocked tactical skills that subclasses use to pick a skill for a
 * slot. init_main clears the old banners and waits a frame. It then reads the unlocked skills and
 * the four saved sort settings from the LdbTacticalSkill table, reorders the list if any setting
 * is active, creates one banner per skill and marks the one sitting in the selected slot.
 * Subclasses react through the BannerInit, OnClickBanner and OnFinishToBack hooks. The sort button
 * opens a settings popup, and SortPanel reruns init_main to rebuild everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class seq_tactical_skill_popup_base : SeqPopup
{
	[SerializeField] public UILabel label_guide   = null;
	[SerializeField] public Transform tr_guide_arrow_L  = null;
	[SerializeField] public Transform tr_guide_arrow_R  = null;
	[SerializeField] public UIGrid panel_root   = null;
	[SerializeField] public GameObject scroll_panel = null;
	[SerializeField] public SwitchableButton release_button = null;

	protected int src_skill_id = -1;
	protected int target_skill_id = -1;
	protected int target_skill_panel_index = -1;
	protected GameObject bge = null;
	protected string receiver_fuc_name = string.Empty;
	/// <summary>
	/// Unlocked skills in display order, filled by init_main and read by GetUnLockedSkillInfo, so
	/// it stays null until init_main has run.
	/// </summary>
	protected LdbTacticalSkill.UnLockedSkill[] skill_list = null;
	/// <summary>
	/// Controllers of the banners created by init_main, in the same order as skill_list; it is
	/// cleared on each rebuild.
	/// </summary>
	protected List<UI_TS_SkillSelectPanelController> skill_panels;
	protected GameObject connectingPopup = null;
	protected int selected_slot_number = -1;         ///< 元がアドバンススキルの場合はアドバンス、ノーマルならノーマルと区切ったスロット
	protected int selected_slot_number_origin = -1;  ///< 元がアドバンススキルでもノーマルでも、全体のスロット
	protected int selected_skill_index = -1;
	protected bool is_selecting = false;

	protected const int SKILL_DESC_AREA_WIDTH = 400;

	protected List<GameObject> goSkills = new List<GameObject>();
	/// <summary>
	/// Decides whether init_main matches a banner's selection against the ex slot index or the
	/// normal slot index.
	/// </summary>
	protected bool is_ex_slots = false;
	[SerializeField] public UILabel skillCount;


	/// <summary>
	/// Saved sort settings, applied by init_main in the order get, level, kind, weather; only 1 and
	/// 2 trigger a sort, and any other value, including 0, leaves that key unused.
	/// </summary>
	private int getSort;
	private int levelSort;
	private int kindSort;
	private int weatherSort;

	/// <summary>
	/// Maps a skill's IconId to its rank for the kind sort; each id maps to itself except 5 and 6,
	/// which swap places. When a sort is active, an IconId outside 1 to 26 makes the lookup in
	/// init_main throw KeyNotFoundException.
	/// </summary>
	private Dictionary<int , int> kindDictionary = new Dictionary<int, int>()
	{
		{1,1},
		{2,2},
		{3,3},
		{4,4},
		{5,6},
		{6,5},
		{7,7},
		{8,8},
		{9,9},
		{10,10},
		{11,11},
		{12,12},
		{13,13},
		{14,14},
		{15,15},
		{16,16},
		{17,17},
		{18,18},
		{19,19},
		{20,20},
		{21,21},
		{22,22},
		{23,23},
		{24,24},
		{25,25},
		{26,26},
	};
	/// <summary>
	/// Maps the WeatherId of a skill's first effect to its rank for the weather sort: 1 ranks
	/// first, then 5, 6, 2 and 7 onward, with -1 last at 10. When a sort is active, an id not
	/// listed here makes init_main throw KeyNotFoundException.
	/// </summary>
	private Dictionary<int , int> weathrDictionary = new Dictionary<int, int>()
	{
		{1,1},
		{5,2},
		{6,3},
		{2,4},
		{7,5},
		{8,6},
		{9,7},
		{10,8},
		{11,9},
		{-1,10},
	};

	public GameObject button_settingChange;
	public GameObject button_selecting;
	public UILabel categoryLabel;
	/// <summary>
	/// True when the four sort settings sum to a nonzero value; it decides which of the two buttons
	/// is shown and whether any sort runs.
	/// </summary>
	public bool isSetedFilter;

	void Awake()
	{
		// The hardware back button routes to OnFinishToBack, which subclasses override.
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		this.on_back_button = OnFinishToBack;
	}

	IEnumerator init_main()
	{	/* 動的生成物の破棄 */
		// goSkills is replaced rather than cleared while skill_panels is reused; both are refilled
		// below.
		goSkills = new List<GameObject>();
		if (skill_panels == null)
		{
			skill_panels = new List<UI_TS_SkillSelectPanelController>();
		}
		else
		{
			skill_panels.Clear();
		}
		foreach (Transform child in panel_root.transform)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}

		// Destroy only takes effect at the end of the frame, so waiting one frame keeps the old
		// banners out of the grid before the new ones are added.
		yield return null;

		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		skill_list = lts.unlocked_skills.ToArray();
		/// スキルの総数を表示
		if (skillCount != null)
		{
			// The custom format keeps the literal text and fills the 0 digit placeholder, so 12
			// skills show as スキル数 12.
			skillCount.text = skill_list.Length.ToString("スキル数 0");
		}


		// Each run reloads the four settings from the table before sorting.
		getSort = lts.GetTacticalSkillSelectionSettings(LdbTacticalSkill.E_FILTER_KIND.GET);
		levelSort = lts.GetTacticalSkillSelectionSettings(LdbTacticalSkill.E_FILTER_KIND.LEVEL);
		kindSort = lts.GetTacticalSkillSelectionSettings(LdbTacticalSkill.E_FILTER_KIND.KIND);
		weatherSort = lts.GetTacticalSkillSelectionSettings(LdbTacticalSkill.E_FILTER_KIND.WEATHER);

		this.isSetedFilter = (this.getSort + this.levelSort + this.kindSort + this.weatherSort) == 0 ? false : true;

		if (!this.isSetedFilter)
		{
			this.button_settingChange.SetActive(true);
			this.button_selecting.SetActive(false);
			this.categoryLabel.text = "[FFFFFF]なし";
		}
		else
		{
			this.button_settingChange.SetActive(false);
			this.button_selecting.SetActive(true);

			// Each sort key bundles the skill with its id, level, mapped kind rank, the mapped
			// weather rank of its first effect and its get date, so the sorts below compare ranks
			// rather than raw ids.
			List<sortlistClass> sortList = new List<sortlistClass>();
			int i;
			for (i = 0; i < skill_list.Length; i++)
			{
				sortList.Add(new sortlistClass(skill_list[i], skill_list[i].skill_id, skill_list[i].level, kindDictionary[lts.GetSkillInfo(skill_list[i].skill_id).IconId], weathrDictionary[lts.GetSkillInfo(skill_list[i].skill_id).effects[0].WeatherId], skill_list[i].get_date));
			}
			sortlistClass[] sort = sortList.ToArray();

			// The sorts run one after another over the whole array, and every comparer breaks ties
			// by ascending skill id, so the final order comes entirely from the last active key;
			// categoryLabel likewise ends up naming that key. For example, getSort 1 together with
			// kindSort 2 yields a list ordered by descending kind rank.
			if (this.getSort == 1)
			{
				// Setting 1 puts the newest get date first and setting 2 the oldest. The
				// difference is truncated to whole seconds, so dates less than a second apart tie
				// and fall back to skill id.
				Array.Sort(sort, (a, b) => { var sa = b.getDate - a.getDate; int sr = (int)sa.TotalSeconds; return sr == 0 ? a.skillID - b.skillID : sr; });
				this.categoryLabel.text = "[FFFF00]入手順";
			}
			else if (this.getSort == 2)
			{
				Array.Sort(sort, (a, b) => { var sa = a.getDate - b.getDate; int sr = (int)sa.TotalSeconds; return sr == 0 ? a.skillID - b.skillID : sr; });
				this.categoryLabel.text = "[FFFF00]入手順";
			}

			if (this.levelSort == 1)
			{
				// Setting 1 orders by descending level, setting 2 by ascending level.
				Array.Sort(sort, (a, b) => { int sr = (b.skillLevel - a.skillLevel); return sr == 0 ? a.skillID - b.skillID : sr; });
				this.categoryLabel.text = "[FFFF00]レベル順";
			}
			else if (this.levelSort == 2)
			{
				Array.Sort(sort, (a, b) => { int sr = (a.skillLevel - b.skillLevel); return sr == 0 ? a.skillID - b.skillID : sr; });
				this.categoryLabel.text = "[FFFF00]レベル順";
			}

			if (this.kindSort == 1)
			{
				// Setting 1 orders by ascending kind rank from kindDictionary, setting 2 by
				// descending rank.
				Array.Sort(sort, (a, b) => { int sr = a.iconID - b.iconID; return sr == 0 ? a.skillID - b.skillID : sr; });
				this.categoryLabel.text = "[FFFF00]種別順";
			}
			else if (this.kindSort == 2)
			{
				Array.Sort(sort, (a, b) => { int sr = b.iconID - a.iconID; return sr == 0 ? a.skillID - b.skillID : sr; });
				this.categoryLabel.text = "[FFFF00]種別順";
			}

			if (this.weatherSort == 1)
			{
				// Setting 1 orders by ascending weather rank from weathrDictionary, setting 2 by
				// descending rank.
				Array.Sort(sort, (a, b) => { int sr = a.weatherID - b.weatherID; return sr == 0 ? a.skillID - b.skillID : sr; });
				this.categoryLabel.text = "[FFFF00]天候順";
			}
			else if (this.weatherSort == 2)
			{
				Array.Sort(sort, (a, b) => { int sr = b.weatherID - a.weatherID; return sr == 0 ? a.skillID - b.skillID : sr; });
				this.categoryLabel.text = "[FFFF00]天候順";
			}

			for (i = 0; i < skill_list.Length; i++)
			{
				// Writes the sorted order back into skill_list so the banner loop, the banner
				// indices and GetUnLockedSkillInfo all use it.
				skill_list[i] = sort[i].skillList;
			}
		}



		/* 　情報の取得と製作物の配置 */
		if (null != panel_root)
		{
			selected_skill_index = -1;
			for (int i = 0; i < skill_list.Length; i++)
			{
				/* 表示に必要な情報の取得 */
				TacticalSkillData.Data skill_info = lts.GetSkillInfo(skill_list[i].skill_id);
				string name = skill_info.Name;
				string desc = skill_info.Description;
				int icon_id = skill_info.IconId;
				int level = skill_list[i].level;
				// A skill can sit in a normal slot, an ex slot, both or neither; each lookup
				// returns the first matching slot or -1.
				int slot_index      = GetSlotIndex(skill_list[i].skill_id, false);
				int ex_slot_index   = GetSlotIndex(skill_list[i].skill_id, true);
				int normal_slot_index = (!is_ex_slots) ? slot_index : ex_slot_index;
				bool is_using = (0 <= slot_index) || (0 <= ex_slot_index);
				// selected_slot_number_origin is 1-based while the slot index is 0-based, so
				// origin 3 matches slot index 2. With the default -1 nothing is selected, because
				// -2 never equals a slot index.
				bool is_selected = (selected_slot_number_origin - 1) == normal_slot_index;
				if (is_selected)
				{
					selected_skill_index = i;
				}

				/* バナーの生成 */
				GameObject skill_bnr = NGUITools.AddChild(
					panel_root.gameObject,
					Resources.Load("Prefabs/UI_Parts/ManagerProfile/UI_TS_SkillSelectPanel") as GameObject
				);

				if (null != skill_bnr)
				{
					// Prefixes the skill id padded to five digits, so id 42 gives a name starting
					// 00042_.
					skill_bnr.name = skill_list[i].skill_id.ToString("d5") + "_" + skill_bnr.name;
					UI_TS_SkillSelectPanelController skill_panel_cnt = skill_bnr.GetComponent<UI_TS_SkillSelectPanelController>();
					if (null != skill_panel_cnt)
					{
						// Each banner gets its index in the sorted skill_list, plus this object
						// and the handler name OnClickBanner, which ties a click to the subclass
						// override.
						skill_panel_cnt.Init(i, name, desc, level, icon_id,
											 is_selected, is_using, base.gameObject, "OnClickBanner");
						BannerInit(skill_panel_cnt, i, is_using);
						skill_panels.Add(skill_panel_cnt);
					}
					goSkills.Add(skill_bnr);
				}
			}
			// Asks the grid to lay out the new banners.
			panel_root.repositionNow = true;
			// Release is only enabled when some banner is in the selected slot.
			release_button.isEnabled = (selected_skill_index != -1);
		}

		yield return null;

		// Resets the list to its top by zeroing the panel's y position and the clip range centre.
		// It then adds a collider sized to the panel's widgets so the area can be dragged.
		if (null != scroll_panel)
		{	/* スクロールリストの初期化 */
			Vector3 pos = scroll_panel.transform.localPosition;
			pos.y = 0.0f;
			scroll_panel.transform.localPosition = pos;
			UIPanel panel = scroll_panel.GetComponent<UIPanel>();
			if (null != panel)
			{
				Vector4 pcr = panel.clipRange;
				pcr.x = pcr.y = 0.0f;
				panel.clipRange = pcr;
			}
			BoxCollider coll = NGUITools.AddWidgetCollider(this.scroll_panel);
			Vector3 ct = coll.center;
			ct.z = 0.0f;
			coll.center = ct;
		}
	}

	/// <summary>
	/// Hook called once per created banner with its list index and whether the skill is in any
	/// slot; it is empty here.
	/// </summary>
	protected virtual void BannerInit(UI_TS_SkillSelectPanelController skill_panel, int index, bool is_using)
	{
	}

	protected void OnClickClose()
	{
		this.OnFinishToBack();
	}

	/// <summary>
	/// Hook for leaving the popup, reached from the close button and the hardware back button.
	/// </summary>
	protected virtual void OnFinishToBack()
	{
	}

	/// <summary>
	/// Hook for a banner click; _index is the banner's position in skill_list after sorting.
	/// </summary>
	protected virtual void OnClickBanner(int _index)
	{
	}

	/// <summary>
	/// Searches either the normal slots or the ex slots in order. It returns the index of the first
	/// slot whose status is 1 and whose skill id matches, or -1 if none does. The parameter shadows
	/// the is_ex_slots field, so only the argument decides which slots are searched.
	/// </summary>
	protected int GetSlotIndex(int _skill_id, bool is_ex_slots)
	{
		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		int slot_count = (!is_ex_slots) ? lts.slots.Count : lts.ex_slots.Count;
		for (int i = 0; i < slot_count; i++)
		{
			int p_state = 0;
			if (is_ex_slots)
			{
				LdbTacticalSkill.Slot slot = lts.ex_slots[i];
				p_state = slot.status;
			}
			else
			{
				p_state = lts.slots[i].status;
			}
			int skill_id = 0;
			if (is_ex_slots)
			{
				LdbTacticalSkill.Slot ex_slot = lts.ex_slots[i];
				skill_id = ex_slot.skill_id;
			}
			else
			{
				skill_id = lts.slots[i].skill_id;
			}
			if (p_state == 1 && skill_id == _skill_id)
			{	/* 使用中のスロットにセットされているスキル */
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the skill_list entry with the given id, or a fresh entry whose skill_id is -1 when
	/// none matches, so callers should check skill_id. skill_list must already be filled by
	/// init_main.
	/// </summary>
	protected LdbTacticalSkill.UnLockedSkill GetUnLockedSkillInfo(int _skill_id)
	{	/* スキル情報の取得 */
		LdbTacticalSkill.UnLockedSkill skill_info = new LdbTacticalSkill.UnLockedSkill();
		skill_info.skill_id = -1;
		for (int i = 0; i < skill_list.Length; i++)
		{	/* 解禁済みスキルから */
			if (skill_list[i].skill_id == _skill_id)
			{	/* 情報が欲しいスキルを見つける */
				skill_info = skill_list[i];
				break;
			}
		}
		return skill_info;
	}

	protected void SetTitle(string guide_text)
	{
		if (null != label_guide)
		{
			if (!string.IsNullOrEmpty(guide_text))
			{
				label_guide.text = guide_text;
				label_guide.pivot = UIWidget.Pivot.Left;
				// Changing the pivot keeps the label in place and moves its transform instead, so
				// x read after the Left pivot is the label's left edge; the left arrow goes 20
				// units outside it.
				float visibled_width = label_guide.transform.localPosition.x - 20.0f;
				if (null != tr_guide_arrow_L)
					tr_guide_arrow_L.localPosition = new Vector3(visibled_width, tr_guide_arrow_L.localPosition.y, tr_guide_arrow_L.localPosition.z);
				// The same is done with the Right pivot for the right edge, then the pivot goes
				// back to Center.
				label_guide.pivot = UIWidget.Pivot.Right;
				float right_width = label_guide.transform.localPosition.x + 20.0f;
				if (null != tr_guide_arrow_R)
					tr_guide_arrow_R.localPosition = new Vector3(right_width, tr_guide_arrow_R.localPosition.y, tr_guide_arrow_R.localPosition.z);
				label_guide.pivot = UIWidget.Pivot.Center;
			}
			else
			{
				// A null or empty text hides the title and both arrows.
				label_guide.gameObject.SetActive(false);
				if (null != tr_guide_arrow_L)
					tr_guide_arrow_L.gameObject.SetActive(false);
				if (null != tr_guide_arrow_R)
					tr_guide_arrow_R.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Ignored while a sequence change is running or a selection is pending. Otherwise it opens the
	/// sort settings popup in front of this one and hands it this object and the current four
	/// settings.
	/// </summary>
	private void OnClickSortButton()
	{
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		if (is_selecting)
		{
			return;
		}

		GameObject ht_help_popup = SequenceManager.Instance.OpenPopupFromPopup(
			"ui_popup_skill_sort_settings",
			new Vector3(0f, 0f, -30f),
			this
		);
		if (null != ht_help_popup)
		{
			seq_sort_tectical_skill_popup htHelpController = ht_help_popup.GetComponent<seq_sort_tectical_skill_popup>();
			if (null != htHelpController)
			{
				htHelpController.Init(base.gameObject, this.getSort, this.levelSort, this.kindSort, this.weatherSort);
			}
		}
	}

	/// <summary>
	/// Stores new sort settings and rebuilds the whole list by restarting init_main.
	/// </summary>
	public void SortPanel(int get, int level, int kind, int weather)
	{
		this.getSort = get;
		this.levelSort = level;
		this.kindSort = kind;
		this.weatherSort = weather;

		StartCoroutine(this.init_main());
	}

	/// <summary>
	/// Pairs an unlocked skill with the keys the sorts compare, so the array can be sorted on these
	/// and the skills copied back afterwards.
	/// </summary>
	public class sortlistClass
	{
		public sortlistClass(LdbTacticalSkill.UnLockedSkill _skill, int _skillID, int _skilllevel, int _iconID,int _weatherID, DateTime _getDate)
		{
			this.skillList = _skill;
			this.skillID = _skillID;
			this.skillLevel = _skilllevel;
			this.iconID = _iconID;
			this.weatherID = _weatherID;
			this.getDate = _getDate;
		}
		public LdbTacticalSkill.UnLockedSkill skillList { set; get; }
		public int skillID { set; get; }
		public int skillLevel { set; get; }
		public int iconID { set; get; }
		public int weatherID { set; get; }
		public DateTime getDate { set; get; }
	}

}
