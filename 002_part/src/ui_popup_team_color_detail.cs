/*
 * Shows a popup describing one team colour: its skill panel, its formation requirement, its
 * per-position conditions and a formation field diagram, and on first viewing it queues a
 * four-step tutorial. Init is the entry point and does most of the work. It loads the team colour
 * data, compares its formation with the current deck's, fills each panel with SetTeamColorPanel
 * and passes area states to UI_TCC_Formation. team_color_formation is set in Init and read later
 * by the FormationSettings coroutine, which starts the UpdateAlpha blink when the formation does
 * not match.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_team_color_detail : SeqPopup {
	public delegate void OnTouchButton();
	/// <summary>
	/// Called by TouchButton only after Close has been requested.
	/// </summary>
	public OnTouchButton	onTouchButton;
	/// <summary>
	/// Each non-null entry gets a fresh SkillPanelN child on every Init call, which
	/// SetTeamColorPanel then configures.
	/// </summary>
	public GameObject[]		team_color_panels;
	public GameObject		team_color_panel_prefab;	// チームカラーパネルプレハブ
	public GameObject		go_formation_root;
	public GameObject		go_formation_information;
	public GameObject		go_formation_field;

	/// <summary>
	/// Slot i is shown and initialised with data.conditions[i] while i is below the condition
	/// count; remaining slots are hidden.
	/// </summary>
	public GameObject[] go_formation_conditions;
	public GameObject	go_check_mark_ng;
	public GameObject	go_check_mark_ok;

	public enum Category{
		TEAM_COLOR,
		FLASH_LEARING_0,
		FLASH_LEARING_1,
		MAX,
	}
	/// <summary>
	/// Negative means the team colour has no formation requirement; Init must set it before
	/// FormationSettings runs, since the coroutine reads it one frame later.
	/// </summary>
	private int	team_color_formation = -1;

	private const int default_team_color_level = -1;
	private const int default_team_color_type = 1;

	private const int tutorial_text_1 = 683;
	private const int tutorial_text_2 = 684;
	private const int tutorial_text_3 = 685;
	private const int tutorial_text_4 = 686;

	private const float secretary_pos_y = -300.0f;

	// Use this for initialization
	private void	Awake()
	{
	}
	// Update is called once per frame
	private void	Update ()
	{

	}

	protected override void	Start()
	{
		base.Start();

		// Handlers run in registration order, one per click, so the four messages appear 1st to
		// 4th and FinalizeTutorial closes the sequence.
		if(TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.TeamColorDetail) == false) {
			TutorialManager.AddMethodOnClick(Tutorial1st);
			TutorialManager.AddMethodOnClick(Tutorial2nd);
			TutorialManager.AddMethodOnClick(Tutorial3rd);
			TutorialManager.AddMethodOnClick(Tutorial4th);
			TutorialManager.AddMethodOnClick(TutorialManager.FinalizeTutorial);
			TutorialManager.WaitForTutorial();
		}
    }

	/// <summary>
	/// Convenience overload: level -1 and type 1, with no activity check, no delete button and no
	/// message receiver.
	/// </summary>
	public void	Init(int id)
	{
		LdbMyPlayer.TeamColor tc = new LdbMyPlayer.TeamColor();
		tc.id = id;
		tc.level = default_team_color_level;
		tc.type = default_team_color_type;
		Init(tc, false, false, null);
	}

	public void	Init(LdbMyPlayer.TeamColor tc, bool check_active = false, bool use_delete = false, GameObject message_receiver = null)
	{
		// Ids of zero or below, or ids with no data, return before any UI is touched.
		if(tc.id <= 0)
		{
			return;
		}
		TeamColorData.Data data = LoadTeamColor.Instance.GetTeamColorInfo(tc.id);
		if(data == null)
		{
			return;
		}

		team_color_formation = data.formation;

		LdbDeck deck_table = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck current_deck = deck_table.GetCurDeck();
		bool is_formation_condition = true;
		// フォーメーション指定の場合
		if(team_color_formation >= 0 && current_deck.formation != team_color_formation && team_color_formation != 33)
		{
			is_formation_condition = false;
		}

		// チームカラーパネルコントローラの表示
		if(team_color_panels != null)
		{
			foreach(GameObject item in team_color_panels)
			{
				if(item != null)
				{
					// SetTeamColorPanel finds the controller with GetComponentInChildren, so this
					// child must be added first.
					NGUITools.AddChild(item, Resources.Load("Prefabs/UI_Parts/PlayerDetailPopup/SkillPanelN") as GameObject);
					SetTeamColorPanel(item, tc, is_formation_condition, check_active, use_delete, message_receiver);
				}
			}
		}

		// フォーメーション条件の設定
		if(go_formation_conditions != null)
		{
			for(int i = 0; i < go_formation_conditions.Length; i++)
			{
				if(go_formation_conditions[i] != null)
				{
					if(i < data.conditions.Length)
					{
						go_formation_conditions[i].SetActive(true);
						UI_TCC_Information formation_info = go_formation_conditions[i].GetComponent<UI_TCC_Information>();
						formation_info.Init(data.conditions[i]);
					}
					else
					{
						go_formation_conditions[i].SetActive(false);
					}
				}
			}
		}

		// 達成度の参考に表示
		if(go_check_mark_ng != null)
		{
			// Both marks are cleared first so that at most one is shown afterwards, and only when
			// check_active is set.
			go_check_mark_ng.SetActive(false);
		}
		if(go_check_mark_ok != null)
		{
			go_check_mark_ok.SetActive(false);
		}

		bool is_all_player_formation				= false;
		// Stays empty when there is no formation requirement, so the field diagram gets no
		// position data.
		UI_formation_datas.s_position_data[] poss	= new UI_formation_datas.s_position_data[]{};

		// フォーメーション情報の表示
		if(team_color_formation < 0)
		{
			// 表示なし
			if(go_formation_information != null) {
				go_formation_information.SetActive(false);
			}
		}else{
			if(go_formation_information != null)
			{
				// 全員共通の条件
				if(team_color_formation != 33)
				{
					// コルーチンでもう1フレーム送らないとフォーメーション名の設定が反映されないので
					StartCoroutine("FormationSettings", is_formation_condition);

					if(is_formation_condition)
					{
						if(go_check_mark_ok != null)
						{
							if(check_active)
							{
								go_check_mark_ok.SetActive(true);
							}
						}
					}else{
						if(go_check_mark_ng != null)
						{
							if(check_active)
							{
								go_check_mark_ng.SetActive(true);
							}
						}
					}
				}else{
					// 表示なし
					if(go_formation_information != null) {
						go_formation_information.SetActive(false);
					}
					// Formation 33 hides the name display and is passed on to the field diagram as
					// the all-player case.
					is_all_player_formation = true;
				}
			}

			object tmp = UI_formation_datas.get_formation_data(team_color_formation, UI_formation_datas.FORMATION_DATA_INDEX.ALL);
			// If no formation data exists, Init returns here, so the area conditions and
			// go_formation_root are never initialised.
			if(tmp == null) return;
			UI_formation_datas.s_formation_data formation_data = (UI_formation_datas.s_formation_data)tmp;
			poss = new UI_formation_datas.s_position_data[] {formation_data.position_01, formation_data.position_02, formation_data.position_03, formation_data.position_04, formation_data.position_05, formation_data.position_06, formation_data.position_07, formation_data.position_08, formation_data.position_09, formation_data.position_10, formation_data.position_11};
		}

		{
			// One entry per field position index 0 to 10, matching the eleven positions gathered
			// in poss.
			UI_TCC_Formation.AreaCondition[]	areas_condition	= new UI_TCC_Formation.AreaCondition[11]; 

			// 条件ポジションにチームカラーが装着されている？
			for(int i = 0; i < areas_condition.Length; i++)
			{
				// Positions outside the conditions get NONE; the rest get MATCH_FREE when no check
				// is asked for, or success or fail from the current equipment.
				if(UI_TCC_Information.CheckPositionCondition(i, tc.id))
				{
					if(check_active)
					{
						if(UI_TCC_Information.IsTeamColorConditionWithoutFormation(i, tc.id))
						{
							areas_condition[i] = UI_TCC_Formation.AreaCondition.MATCH_SUCCESS;
						}else{
							areas_condition[i] = UI_TCC_Formation.AreaCondition.MATCH_FAIL;
						}
					}else{
						areas_condition[i] = UI_TCC_Formation.AreaCondition.MATCH_FREE;
					}
				}else{
					// チームカラー装着条件対象外？
					areas_condition[i] = UI_TCC_Formation.AreaCondition.NONE;
				}
			}

			if(go_formation_root != null)
			{
				UI_TCC_Formation tic = go_formation_root.GetComponentInChildren<UI_TCC_Formation>();
				tic.Init(team_color_formation, poss, areas_condition, is_all_player_formation);
			}
		}
	}

	IEnumerator	FormationSettings(bool is_formation_condition)
	{
		yield return null;
		if(go_formation_information != null)
		{
			FormationNameController	fnc = go_formation_information.GetComponent<FormationNameController>();
			fnc.SetFormationName(team_color_formation);

			if(!is_formation_condition)
			{
				// UpdateAlpha only changes alpha while the colour equals exactly this value, so
				// restoring any other colour stops the blink taking effect.
				fnc.label_formation_name.color = new Color(255, 0, 0);
				// iTween calls UpdateAlpha with a value moving between 0.3 and 1 over 0.4 seconds,
				// looping back and forth indefinitely.
				iTween.ValueTo(this.gameObject,
					iTween.Hash(new object[]{"from", 0.3, "to", 1, "time", 0.4, "delay", 0, "onupdate", "UpdateAlpha", "looptype", iTween.LoopType.pingPong}));
			}
		}
	}

	/// <summary>
	/// Receives each iTween value and writes it into the formation name label's alpha, leaving the
	/// rest of the colour unchanged.
	/// </summary>
	void	UpdateAlpha(float value)
	{
		FormationNameController	fnc	= go_formation_information.GetComponent<FormationNameController>();
		if(fnc == null) return;

		UILabel label = fnc.label_formation_name;
		if(label == null) return;

		var color = label.color;
		if(color.r == 255 && color.g == 0 && color.b == 0)
		{
			color.a = value;
			label.color = color;
		}
	}


	private void	TouchButton()
	{
		// Guards against a second touch during closing, which would call Close again and fire
		// onTouchButton twice.
		if(IsClosing == true)
		{
			return;
		}

		Close();

		if(onTouchButton != null)
		{
			onTouchButton();
		}
	}

	public void	SetTeamColorPanel(GameObject go_panel, LdbMyPlayer.TeamColor team_color, bool is_formation_condition, bool check_active, bool use_delete, GameObject message_receiver)
	{
		if(go_panel != null) {
			LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
			UI_PDP_SkillPanelController.KIND kind = UI_PDP_SkillPanelController.KIND.TEAM_SKILL;

			// Type 3 uses the inheritance panel kind; every other type uses the team skill kind.
			if(team_color.type == 3) {
				// スキル継承用カテゴリ
				kind = UI_PDP_SkillPanelController.KIND.TEAM_INHERITANCE;
			}

			string skill_name = UI_teamcolor_skill_datas.get_skill_data(team_color.id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string;
			string skill_effect = UI_teamcolor_skill_datas.get_skill_data(team_color.id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
			int skill_icon_id = (int)UI_teamcolor_skill_datas.get_skill_data(team_color.id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_ID);

			int skill_lv = team_color.level;
			int skill_lv_max = lmp.teamcolor_level_max;

			// When check_active is false, active stays true and the panel is never masked.
			bool active = true;	// 装着条件を満たしているか

			if(check_active)
			{
				if(is_formation_condition)
				{
					// フォーメーション条件は満たしている、残りの条件を満たせているか
					TeamColorData.Data data = LoadTeamColor.Instance.GetTeamColorInfo(team_color.id);
					bool all_condition = true;
					// Stops at the first condition that the current equipment does not meet; a
					// team colour with no conditions counts as meeting them all.
					for(int i = 0; i < data.conditions.Length; i++)
					{
						if(!UI_TCC_Information.IsTeamColorConditionWithoutFormation(data.conditions[i].position, team_color.id))
						{
							all_condition = false;
							break;
						}
					}

					// フォーメーション条件も満たし、残りの条件も満たしていたら有効
					if(!is_formation_condition || !all_condition)
					{
						active = false;
					}
				}else{
					// フォーメーション条件そのものが満たせていない場合は無効
					active = false;
				}
			}

			UI_PDP_SkillPanelController cpl = go_panel.GetComponentInChildren<UI_PDP_SkillPanelController>();
			if(cpl != null) {
				cpl.Init(kind, skill_name, skill_effect, skill_lv, skill_lv_max, skill_icon_id, use_delete, false, message_receiver, false, null);

				// 効果対象か
				cpl.SetMask(!active);
			}
		}
	}

	/// <summary>
	/// Tutorial1st to Tutorial4th differ only in the message id they show.
	/// </summary>
	private void	Tutorial1st()
	{
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(tutorial_text_1);
		TutorialConfig(TutorialManager.ShowTheSmallSecretarySayingThat(str));
	}

	private void	Tutorial2nd()
	{
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(tutorial_text_2);
		TutorialConfig(TutorialManager.ShowTheSmallSecretarySayingThat(str));
	}

	private void	Tutorial3rd()
	{
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(tutorial_text_3);
		TutorialConfig(TutorialManager.ShowTheSmallSecretarySayingThat(str));
	}

	private void	Tutorial4th()
	{
		string str = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(tutorial_text_4);
		TutorialConfig(TutorialManager.ShowTheSmallSecretarySayingThat(str));
	}

	/// <summary>
	/// Moves the secretary to a fixed local y of -300 and enables the grayout sprite only when
	/// is_grayout is true; all four tutorial steps pass the default, so the grayout is turned off.
	/// </summary>
	private void	TutorialConfig(GameObject go_secretary, bool is_grayout = false)
	{
		// ウィンドウが出る都合上、吹き出しが隠れるので無理やりポジションを下げる
		var position = go_secretary.transform.localPosition;
		position.y = secretary_pos_y;
		go_secretary.transform.localPosition = position;

		// 暗幕
		UISprite ui = TutorialManager.grayout.GetComponent<UISprite>();
		if(ui != null) {
    		ui.enabled = is_grayout;
		}
	}


}
