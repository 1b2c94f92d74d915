/*
 * Builds and animates a screen showing each side's head-coach skill and team-colour skills as
 * SkillPanelN prefabs. Init reads the LdbGame table, fills one list of panels per side (coach
 * skill first, then every team-colour slot that passes SkillManager.IsTeamColorCondition), and
 * stacks the panels 88 units apart. On the rival side, Init also works out whether each
 * team-colour skill counts as inherited. Each panel's x is then set to a starting value so that
 * StartAppear can slide it in. Only the home tweens call back into OnFinishedSkillInfo, and
 * tween_count_a counts them. FixAppear stops everything and sends each panel to its end x.
 */
using System.Collections.Generic;
using UnityEngine;

public class sub_seq_PG_team_color : sub_seq_PG_base
{
	public GameObject go_my_skill_root;

	public GameObject go_rival_skill_root;

	public UISprite sp_mask;

	/// <summary>
	/// Panels in creation order for each side. A panel's list index equals the counter value at the
	/// moment it was added.
	/// </summary>
	private List<GameObject> gos_my_skills = new List<GameObject>();

	private List<GameObject> gos_rival_skills = new List<GameObject>();

	private const int MAX_SKILL_COUNT = 4;

	private const float SKILL_POS_Y_INTERVAL = 88f;

	private void Awake()
	{
	}

	protected override void Start()
	{
		base.Start();
		this.gos_my_skills.Clear();
		this.gos_rival_skills.Clear();
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Returns false without touching either list when the game table is missing. Otherwise it
	/// rebuilds both lists and returns true when either side produced at least one panel.
	/// </summary>
	public bool Init(GameObject _msg_receiver)
	{
		this.message_receiver = _msg_receiver;
		LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();
		if (ldb_game == null)
		{
			return false;
		}
		this.gos_my_skills.Clear();
		int my_count = 0;
		// The home side is built only when its root exists and the coach has a positive
		// player_mng_id.
		if (null != this.go_my_skill_root && ldb_game.my_coach_player.player_mng_id > 0L)
		{
			// The coach skill panel is added first, at index 0, when skill_coach is positive.
			if (ldb_game.my_coach_player.skill_coach > 0)
			{
				this.gos_my_skills.Add(NGUITools.AddChild(this.go_my_skill_root, Resources.Load("Prefabs/UI_Parts/PlayerDetailPopup/SkillPanelN") as GameObject));
				UI_PDP_SkillPanelController.KIND coach_kind = UI_PDP_SkillPanelController.KIND.COACH_SKILL;
				string coach_name = UI_headcoach_skill_datas.get_skill_data(ldb_game.my_coach_player.skill_coach, UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME) as string;
				string coach_effect = UI_headcoach_skill_datas.get_skill_data(ldb_game.my_coach_player.skill_coach, UI_headcoach_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
				int coach_iconID = (int)UI_headcoach_skill_datas.get_skill_data(ldb_game.my_coach_player.skill_coach, UI_headcoach_skill_datas.SKILL_DATA_INDEX.ICON_ID);
				int current_skill_level = 0;
				// The coach panel is given level 0 out of a maximum of 7.
				int max_skill_level = 7;
				// 0.ToString("d2") yields "00", so the coach panel is prefixed "00_" and the
				// team-colour panels number from "01_" or "02_".
				this.gos_my_skills[my_count].name = 0.ToString("d2") + "_" + this.gos_my_skills[my_count].name;
				// The local position is read and written back unchanged, so the coach panel keeps
				// the prefab's position rather than an 88-unit step.
				Vector3 localPosition = this.gos_my_skills[my_count].transform.localPosition;
				this.gos_my_skills[my_count].transform.localPosition = localPosition;
				UI_PDP_SkillPanelController component = this.gos_my_skills[my_count].GetComponent<UI_PDP_SkillPanelController>();
				if (null != component)
				{
					component.Init(coach_kind, coach_name, coach_effect, current_skill_level, max_skill_level, coach_iconID, false, false, null, false, null);
					component.SetMask(false);
				}
				my_count++;
			}
			// Each team-colour slot is tested by its index. A slot that fails the condition adds
			// no panel and does not advance my_count.
			for (int i = 0; i < ldb_game.my_coach_player.team_color.Length; i++)
			{
				if (SkillManager.IsTeamColorCondition(i, -1))
				{
					this.gos_my_skills.Add(NGUITools.AddChild(this.go_my_skill_root, Resources.Load("Prefabs/UI_Parts/PlayerDetailPopup/SkillPanelN") as GameObject));
					UI_PDP_SkillPanelController.KIND color_kind = UI_PDP_SkillPanelController.KIND.TEAM_SKILL;
					// On the home side, the inheritance kind depends only on type 3.
					if (ldb_game.my_coach_player.team_color[i].type == 3)
					{
						color_kind = UI_PDP_SkillPanelController.KIND.TEAM_INHERITANCE;
					}
					string color_name = UI_teamcolor_skill_datas.get_skill_data(ldb_game.my_coach_player.team_color[i].id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string;
					string color_effect = UI_teamcolor_skill_datas.get_skill_data(ldb_game.my_coach_player.team_color[i].id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
					int color_iconID = (int)UI_teamcolor_skill_datas.get_skill_data(ldb_game.my_coach_player.team_color[i].id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_ID);
					int level = ldb_game.my_coach_player.team_color[i].level;
					int color_max_skill_level = 7;
					// The numbering follows the panel count, not the slot index. With a coach
					// panel, the first colour panel becomes "02_" at y = -88. Without one, it
					// becomes "01_" at y = 0.
					this.gos_my_skills[my_count].name = (my_count + 1).ToString("d2") + "_" + this.gos_my_skills[my_count].name;
					Vector3 color_position = this.gos_my_skills[my_count].transform.localPosition;
					color_position.y = -88f * (float)my_count;
					this.gos_my_skills[my_count].transform.localPosition = color_position;
					UI_PDP_SkillPanelController color_component = this.gos_my_skills[my_count].GetComponent<UI_PDP_SkillPanelController>();
					if (null != color_component)
					{
						color_component.Init(color_kind, color_name, color_effect, level, color_max_skill_level, color_iconID, false, false, null, false, null);
						color_component.SetMask(false);
					}
					my_count++;
				}
			}
		}
		this.gos_rival_skills.Clear();
		int rival_count = 0;
		// The rival side mirrors the home side, but it tests team-colour slots with the rival
		// formation, players and coach.
		if (null != this.go_rival_skill_root && ldb_game.op_coach_player.player_mng_id > 0L)
		{
			if (ldb_game.op_coach_player.skill_coach > 0)
			{
				this.gos_rival_skills.Add(NGUITools.AddChild(this.go_rival_skill_root, Resources.Load("Prefabs/UI_Parts/PlayerDetailPopup/SkillPanelN") as GameObject));
				UI_PDP_SkillPanelController.KIND rival_coach_kind = UI_PDP_SkillPanelController.KIND.COACH_SKILL;
				string rival_coach_name = UI_headcoach_skill_datas.get_skill_data(ldb_game.op_coach_player.skill_coach, UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME) as string;
				string rival_coach_effect = UI_headcoach_skill_datas.get_skill_data(ldb_game.op_coach_player.skill_coach, UI_headcoach_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
				int rival_coach_iconID = (int)UI_headcoach_skill_datas.get_skill_data(ldb_game.op_coach_player.skill_coach, UI_headcoach_skill_datas.SKILL_DATA_INDEX.ICON_ID);
				int rival_current_skill_level = 0;
				int rival_max_skill_level = 7;
				this.gos_rival_skills[rival_count].name = 0.ToString("d2") + "_" + this.gos_rival_skills[rival_count].name;
				Vector3 rival_coach_position = this.gos_rival_skills[rival_count].transform.localPosition;
				this.gos_rival_skills[rival_count].transform.localPosition = rival_coach_position;
				UI_PDP_SkillPanelController rival_coach_component = this.gos_rival_skills[rival_count].GetComponent<UI_PDP_SkillPanelController>();
				if (null != rival_coach_component)
				{
					rival_coach_component.Init(rival_coach_kind, rival_coach_name, rival_coach_effect, rival_current_skill_level, rival_max_skill_level, rival_coach_iconID, false, false, null, false, null);
					rival_coach_component.SetMask(false);
				}
				rival_count++;
			}
			for (int j = 0; j < ldb_game.op_coach_player.team_color.Length; j++)
			{
				if (SkillManager.IsTeamColorCondition(j, ldb_game.op_team_formation, ldb_game.op_players, ldb_game.op_coach_player))
				{
					this.gos_rival_skills.Add(NGUITools.AddChild(this.go_rival_skill_root, Resources.Load("Prefabs/UI_Parts/PlayerDetailPopup/SkillPanelN") as GameObject));
					// Starts as false and stays false for ExMisanga or ArenaSkillCoach players,
					// when no PlayerMasterAsset is found, or when the slot id is not positive.
					bool is_inherited = false;
					if (!ModelManager.IsExMisanga(ldb_game.op_coach_player.player_id) && !ModelManager.IsArenaSkillCoach(ldb_game.op_coach_player.player_id))
					{
						PlayerMasterAsset playerMasterAsset = PlayerMasterManager.Instance.Get(ldb_game.op_coach_player.player_id);
						if (null != playerMasterAsset)
						{
							// For players that are not head coaches, slot 0 is inherited when its
							// id differs from skill_1_id and slot 1 when it differs from
							// skill_2_id. Slot 2 is treated as inherited here.
							if (!hco_select_TeamPanel.IsHeadCoachOrCoachForHeadCoach(ldb_game.op_coach_player.player_id))
							{
								if (0 < ldb_game.op_coach_player.team_color[j].id)
								{
									switch (j)
									{
									case 0:
										is_inherited = (ldb_game.op_coach_player.team_color[j].id != playerMasterAsset.skill_1_id);
										break;
									case 1:
										is_inherited = (ldb_game.op_coach_player.team_color[j].id != playerMasterAsset.skill_2_id);
										break;
									case 2:
										is_inherited = true;
										break;
									}
								}
							}
							else if (0 < ldb_game.op_coach_player.team_color[j].id)
							{
								// For head coaches, each of the first three slots is compared with
								// the matching team_color id in the master data. Slots beyond
								// index 2 keep false in both branches.
								switch (j)
								{
								case 0:
									is_inherited = (ldb_game.op_coach_player.team_color[j].id != playerMasterAsset.team_color_1_id);
									break;
								case 1:
									is_inherited = (ldb_game.op_coach_player.team_color[j].id != playerMasterAsset.team_color_2_id);
									break;
								case 2:
									is_inherited = (ldb_game.op_coach_player.team_color[j].id != playerMasterAsset.team_color_3_id);
									break;
								}
							}
						}
					}
					UI_PDP_SkillPanelController.KIND rival_color_kind = UI_PDP_SkillPanelController.KIND.TEAM_SKILL;
					// The rival kind becomes TEAM_INHERITANCE either from type 3 or from the
					// master-data comparison above.
					if (ldb_game.op_coach_player.team_color[j].type == 3 || is_inherited)
					{
						rival_color_kind = UI_PDP_SkillPanelController.KIND.TEAM_INHERITANCE;
					}
					string rival_color_name = UI_teamcolor_skill_datas.get_skill_data(ldb_game.op_coach_player.team_color[j].id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME) as string;
					string rival_color_effect = UI_teamcolor_skill_datas.get_skill_data(ldb_game.op_coach_player.team_color[j].id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT) as string;
					int rival_color_iconID = (int)UI_teamcolor_skill_datas.get_skill_data(ldb_game.op_coach_player.team_color[j].id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_ID);
					int rival_level = ldb_game.op_coach_player.team_color[j].level;
					int rival_color_max_skill_level = 7;
					// Uses the same numbering and 88-unit spacing as the home side, counted across
					// coach and colour panels together.
					this.gos_rival_skills[rival_count].name = (rival_count + 1).ToString("d2") + "_" + this.gos_rival_skills[rival_count].name;
					Vector3 rival_color_position = this.gos_rival_skills[rival_count].transform.localPosition;
					rival_color_position.y = -88f * (float)rival_count;
					this.gos_rival_skills[rival_count].transform.localPosition = rival_color_position;
					UI_PDP_SkillPanelController rival_color_component = this.gos_rival_skills[rival_count].GetComponent<UI_PDP_SkillPanelController>();
					if (null != rival_color_component)
					{
						rival_color_component.Init(rival_color_kind, rival_color_name, rival_color_effect, rival_level, rival_color_max_skill_level, rival_color_iconID, false, false, null, false, null);
						rival_color_component.SetMask(false);
					}
					rival_count++;
				}
			}
			// The count includes the coach panel. For example, a coach plus one colour panel gives
			// 2, so the root moves down (4 - 2) * 88 = 176.
			if (rival_count < 4)
			{
				Vector3 root_position = this.go_rival_skill_root.transform.localPosition;
				root_position.y -= (float)(4 - rival_count) * 88f;
				this.go_rival_skill_root.transform.localPosition = root_position;
			}
		}
		// Home panels start at x = -800 and rival panels at x = 160, matching the end values
		// StartAppear and FixAppear tween to.
		for (int k = 0; k < this.gos_my_skills.Count; k++)
		{
			if (null != this.gos_my_skills[k])
			{
				Vector3 my_start_position = this.gos_my_skills[k].transform.localPosition;
				my_start_position.x = -800f;
				this.gos_my_skills[k].transform.localPosition = my_start_position;
			}
		}
		for (int l = 0; l < this.gos_rival_skills.Count; l++)
		{
			if (null != this.gos_rival_skills[l])
			{
				Vector3 rival_start_position = this.gos_rival_skills[l].transform.localPosition;
				rival_start_position.x = 160f;
				this.gos_rival_skills[l].transform.localPosition = rival_start_position;
			}
		}
		// True when any panel was added on either side.
		return 0 < my_count + rival_count;
	}

	/// <summary>
	/// Fades the mask in over 0.01 s and slides each panel to its final x over 0.3 s, staggered 0.1
	/// s by list index.
	/// </summary>
	public override void StartAppear()
	{
		base.StartAppear();
		this.tween_count_a = 0;
		if (null != this.sp_mask)
		{
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from",
				0,
				"to",
				1,
				"time",
				0.01,
				"delay",
				0,
				"onupdate",
				"UpdateMaskAlpha"
			}));
		}
		for (int i = 0; i < this.gos_my_skills.Count; i++)
		{
			if (null != this.gos_my_skills[i])
			{
				// Only these tweens carry an oncomplete, and each one is counted in tween_count_a.
				iTween.MoveTo(this.gos_my_skills[i], iTween.Hash(new object[]
				{
					"x",
					0,
					"islocal",
					true,
					"time",
					0.3,
					"delay",
					i * 0.1,
					"easetype",
					iTween.EaseType.easeInCubic,
					"oncompletetarget",
					base.gameObject,
					"oncomplete",
					"OnFinishedSkillInfo"
				}));
				this.tween_count_a++;
			}
		}
		for (int j = 0; j < this.gos_rival_skills.Count; j++)
		{
			if (null != this.gos_rival_skills[j])
			{
				// The rival slides to x = -640 report nothing, so the appear phase waits only on
				// home panels.
				iTween.MoveTo(this.gos_rival_skills[j], iTween.Hash(new object[]
				{
					"x",
					-640,
					"islocal",
					true,
					"time",
					0.3,
					"delay",
					j * 0.1,
					"easetype",
					iTween.EaseType.easeInCubic
				}));
			}
		}
		// When there are no home panels, no callback will come, so the appear phase is finished
		// here.
		if (this.tween_count_a == 0)
		{
			this.OnFinishAppear();
		}
	}

	/// <summary>
	/// Passes each home tween completion on to the base's OnFinishedAppearTween.
	/// </summary>
	private void OnFinishedSkillInfo()
	{
		this.OnFinishedAppearTween();
	}

	public override void StartContents()
	{
		base.StartContents();
	}

	/// <summary>
	/// Finishes the disappear phase immediately, with no exit tween.
	/// </summary>
	public override void StartDisAppear()
	{
		base.StartDisAppear();
		this.OnFinishDisAppear();
	}

	/// <summary>
	/// Routes to StartDisAppear.
	/// </summary>
	private void OnNext()
	{
		this.StartDisAppear();
	}

	/// <summary>
	/// After stopping the running tweens and setting the mask alpha to 1, it issues zero-time,
	/// zero-delay MoveTo tweens toward the same end x values (0 and -640) instead of writing the
	/// positions itself.
	/// </summary>
	public override void FixAppear()
	{
		iTween.Stop(base.gameObject);
		this.UpdateMaskAlpha(1f);
		for (int i = 0; i < this.gos_my_skills.Count; i++)
		{
			if (null != this.gos_my_skills[i])
			{
				iTween.Stop(this.gos_my_skills[i]);
				iTween.MoveTo(this.gos_my_skills[i], iTween.Hash(new object[]
				{
					"x",
					0,
					"islocal",
					true,
					"time",
					0,
					"delay",
					0,
					"easetype",
					iTween.EaseType.easeInCubic
				}));
			}
		}
		for (int j = 0; j < this.gos_rival_skills.Count; j++)
		{
			if (null != this.gos_rival_skills[j])
			{
				iTween.Stop(this.gos_rival_skills[j]);
				iTween.MoveTo(this.gos_rival_skills[j], iTween.Hash(new object[]
				{
					"x",
					-640,
					"islocal",
					true,
					"time",
					0,
					"delay",
					0,
					"easetype",
					iTween.EaseType.easeInCubic
				}));
			}
		}
		base.FixAppear();
	}

	/// <summary>
	/// Sets only the alpha and leaves the sprite's colour channels unchanged.
	/// </summary>
	private void UpdateMaskAlpha(float _val)
	{
		if (null != this.sp_mask)
		{
			Color color = this.sp_mask.color;
			color.a = _val;
			this.sp_mask.color = color;
		}
	}

	private void UpdateDummy(float _val)
	{
	}
}
