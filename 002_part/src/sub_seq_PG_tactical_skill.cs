/*
 * Builds and animates a screen that lists the tactical skills of both teams, home panels on one
 * side and rival panels on the other. Init reads the LdbGame table and creates one SkillPanel
 * prefab per skill slot, extra skills first and then regular ones. It stacks the panels 72 units
 * apart and sets each panel's x to a starting value, so that StartAppear can slide them to their
 * resting x with staggered tweens. Only the home-side tweens report completion, through
 * OnFinishedSkillInfo, and StartAppear counts them in tween_count_a. FixAppear cancels all tweens
 * and snaps the mask and every panel to its end state. Init has to run before StartAppear or
 * FixAppear, because both walk the arrays it fills.
 */
using UnityEngine;

public class sub_seq_PG_tactical_skill : sub_seq_PG_base
{
	public GameObject go_my_skill_root;
	public GameObject go_rival_skill_root;
	public UISprite sp_mask;

	/// <summary>
	/// One slot per counted skill, in display order. A slot stays null when its source entry has no
	/// skill id, so every loop over these arrays checks for null.
	/// </summary>
	private GameObject[] go_my_skills;
	private GameObject[] go_rival_skills;

	/// <summary>
	/// Both constants are used only to shift the rival root down when the rival side has fewer than
	/// six panels.
	/// </summary>
	private const int MAX_SKILL_COUNT = 6;
	private const float SKILL_POS_Y_INTERVAL = 72f;

	private void Awake()
	{
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Counts each side's skills with an id above zero, creates and positions the panels, then
	/// moves them to their start x. It returns true when either side has at least one counted
	/// skill.
	/// </summary>
	public bool Init(GameObject _msg_receiver)
	{
		this.message_receiver = _msg_receiver;
		int my_count = 0;
		int rival_count = 0;
		LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();
		if (null != ldb_game)
		{
			if (null != this.go_my_skill_root)
			{
				LdbTacticalSkill my_skill_table = LDBManager.Instance.GetTable<LdbTacticalSkill>();
				int my_ex_count = 0;
				// Only entries with a positive skill_id count toward the array size. Entries with
				// an id of 0 or less are left out.
				for (int i = 0; i < ldb_game.my_team_info.tactical_skills.Length; i++)
				{
					if (0 < ldb_game.my_team_info.tactical_skills[i].skill_id)
					{
						my_count++;
					}
				}
				for (int j = 0; j < ldb_game.my_team_info.ex_tactical_skills.Length; j++)
				{
					if (0 < ldb_game.my_team_info.ex_tactical_skills[j].skill_id)
					{
						my_ex_count++;
					}
				}
				my_count += my_ex_count;
				this.go_my_skills = new GameObject[my_count];
				for (int k = 0; k < my_count; k++)
				{
					// Slots map by position: extra skills take the first my_ex_count slots and
					// regular skills follow. For example, with 2 extras, k = 0 and 1 read
					// ex_tactical_skills[0] and [1], and k = 2 reads tactical_skills[0].
					bool is_ex = k < my_ex_count;
					int skill_index = (!is_ex) ? (k - my_ex_count) : k;
					LdbGame.TacticalSkillInfo my_skill_info = (!is_ex) ? ldb_game.my_team_info.tactical_skills[skill_index] : ldb_game.my_team_info.ex_tactical_skills[skill_index];
					// A zero id leaves go_my_skills[k] null. No panel is made, but the slot's
					// vertical spacing is still reserved.
					if (0 < my_skill_info.skill_id)
					{
						TacticalSkillData.Data my_skill_data = my_skill_table.GetSkillInfo(my_skill_info.skill_id);
						string name = my_skill_data.Name;
						string description = my_skill_data.Description;
						int iconId = my_skill_data.IconId;
						int skill_level = my_skill_info.skill_level;
						this.go_my_skills[k] = NGUITools.AddChild(this.go_my_skill_root, Resources.Load("Prefabs/UI_Parts/ManagerProfile/SkillPanel") as GameObject);
						if (null != this.go_my_skills[k])
						{
							// The name gets a two-digit, one-based prefix, so k = 0 gives "01_"
							// followed by the prefab instance name.
							this.go_my_skills[k].name = (k + 1).ToString("d2") + "_" + this.go_my_skills[k].name;
							Vector3 localPosition = this.go_my_skills[k].transform.localPosition;
							// The y position steps down by 72 per slot, so k = 2 sits at -144 in
							// the root's local space.
							localPosition.y = -72f * (float)k;
							this.go_my_skills[k].transform.localPosition = localPosition;
							ManagerSkillPanelController component = this.go_my_skills[k].GetComponent<ManagerSkillPanelController>();
							if (null != component)
							{
								// Passing skill_index + 1 restarts the shown number at 1 for the
								// regular skills after the extras.
								component.Init(skill_index + 1, name, description, skill_level, iconId, -1f, false, false, false, false, false, null, is_ex);
							}
						}
					}
				}
			}
			if (null != this.go_rival_skill_root)
			{
				LdbTacticalSkill rival_skill_table = LDBManager.Instance.GetTable<LdbTacticalSkill>();
				int rival_ex_count = 0;
				for (int l = 0; l < ldb_game.op_team_info.tactical_skills.Length; l++)
				{
					if (0 < ldb_game.op_team_info.tactical_skills[l].skill_id)
					{
						rival_count++;
					}
				}
				for (int m = 0; m < ldb_game.op_team_info.ex_tactical_skills.Length; m++)
				{
					if (0 < ldb_game.op_team_info.ex_tactical_skills[m].skill_id)
					{
						rival_ex_count++;
					}
				}
				rival_count += rival_ex_count;
				this.go_rival_skills = new GameObject[rival_count];
				for (int n = 0; n < rival_count; n++)
				{
					bool rival_is_ex = n < rival_ex_count;
					// Uses the same positional mapping as the home side: extras fill the first
					// rival_ex_count slots and regular skills fill the rest.
					LdbGame.TacticalSkillInfo rival_skill_info = (!rival_is_ex) ? ldb_game.op_team_info.tactical_skills[n - rival_ex_count] : ldb_game.op_team_info.ex_tactical_skills[n];
					if (0 < rival_skill_info.skill_id)
					{
						TacticalSkillData.Data rival_skill_data = rival_skill_table.GetSkillInfo(rival_skill_info.skill_id);
						string rival_name = rival_skill_data.Name;
						string rival_description = rival_skill_data.Description;
						int rival_iconId = rival_skill_data.IconId;
						int rival_skill_level = rival_skill_info.skill_level;
						this.go_rival_skills[n] = NGUITools.AddChild(this.go_rival_skill_root, Resources.Load("Prefabs/UI_Parts/ManagerProfile/SkillPanel") as GameObject);
						if (null != this.go_rival_skills[n])
						{
							this.go_rival_skills[n].name = (n + 1).ToString("d2") + "_" + this.go_rival_skills[n].name;
							Vector3 rival_localPosition = this.go_rival_skills[n].transform.localPosition;
							rival_localPosition.y = -72f * (float)n;
							this.go_rival_skills[n].transform.localPosition = rival_localPosition;
							ManagerSkillPanelController rival_component = this.go_rival_skills[n].GetComponent<ManagerSkillPanelController>();
							if (null != rival_component)
							{
								// The shown number matches skill_index + 1 on the home side, so
								// extra and regular skills each count from 1.
								rival_component.Init((!rival_is_ex) ? (n + 1 - rival_ex_count) : (n + 1), rival_name, rival_description, rival_skill_level, rival_iconId, -1f, false, false, false, false, false, null, rival_is_ex);
							}
						}
					}
				}
				// A short rival list is pushed down so that its bottom lines up with a full list
				// of six. For example, 4 rival skills move the root down by (6 - 4) * 72 = 144.
				if (rival_count < MAX_SKILL_COUNT)
				{
					Vector3 root_position = this.go_rival_skill_root.transform.localPosition;
					root_position.y -= (float)(MAX_SKILL_COUNT - rival_count) * SKILL_POS_Y_INTERVAL;
					this.go_rival_skill_root.transform.localPosition = root_position;
				}
			}
		}
		// Home panels start at x = -800 and rival panels at x = 160. StartAppear then tweens them
		// to 0 and -640.
		for (int i = 0; i < this.go_my_skills.Length; i++)
		{
			if (null != this.go_my_skills[i])
			{
				Vector3 my_start_position = this.go_my_skills[i].transform.localPosition;
				my_start_position.x = -800f;
				this.go_my_skills[i].transform.localPosition = my_start_position;
			}
		}
		for (int j = 0; j < this.go_rival_skills.Length; j++)
		{
			if (null != this.go_rival_skills[j])
			{
				Vector3 rival_start_position = this.go_rival_skills[j].transform.localPosition;
				rival_start_position.x = 160f;
				this.go_rival_skills[j].transform.localPosition = rival_start_position;
			}
		}
		// The total counts skill ids, not panels actually created.
		return 0 < my_count + rival_count;
	}

	/// <summary>
	/// Resets the completion counter, fades the mask in, and staggers the panel slides 0.1 s apart
	/// by slot index.
	/// </summary>
	public override void StartAppear()
	{
		base.StartAppear();
		this.tween_count_a = 0;
		if (null != this.sp_mask)
		{
			// A 0.01 s value tween from 0 to 1 drives UpdateMaskAlpha on each update, so the mask
			// becomes opaque almost at once.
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
		for (int i = 0; i < this.go_my_skills.Length; i++)
		{
			if (null != this.go_my_skills[i])
			{
				// Each home panel slides to local x = 0 over 0.3 s after i * 0.1 s. For example,
				// slot 3 starts 0.3 s in. Null slots still advance i, which leaves a gap in the
				// stagger.
				iTween.MoveTo(this.go_my_skills[i], iTween.Hash(new object[]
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
				// One count per tween that will call OnFinishedSkillInfo back on this object.
				this.tween_count_a++;
			}
		}
		for (int j = 0; j < this.go_rival_skills.Length; j++)
		{
			if (null != this.go_rival_skills[j])
			{
				// Rival tweens have no oncomplete, so they do not affect when the appear phase is
				// reported as finished.
				iTween.MoveTo(this.go_rival_skills[j], iTween.Hash(new object[]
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
		// With no home panels, no callback will arrive, so the appear phase is finished directly.
		if (this.tween_count_a == 0)
		{
			this.OnFinishAppear();
		}
	}

	/// <summary>
	/// Forwards each home tween completion to the base's OnFinishedAppearTween.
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
	/// There is no exit animation: the disappear phase finishes in the same call that starts it.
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
	/// Stops the mask tween, forces the mask alpha to 1, and writes each panel's final x directly
	/// while keeping its y and z.
	/// </summary>
	public override void FixAppear()
	{
		iTween.Stop(base.gameObject);
		this.UpdateMaskAlpha(1f);
		for (int i = 0; i < this.go_my_skills.Length; i++)
		{
			if (null != this.go_my_skills[i])
			{
				iTween.Stop(this.go_my_skills[i]);
				this.go_my_skills[i].transform.localPosition = new Vector3(0f, this.go_my_skills[i].transform.localPosition.y, this.go_my_skills[i].transform.localPosition.z);
			}
		}
		for (int j = 0; j < this.go_rival_skills.Length; j++)
		{
			if (null != this.go_rival_skills[j])
			{
				iTween.Stop(this.go_rival_skills[j]);
				this.go_rival_skills[j].transform.localPosition = new Vector3(-640f, this.go_rival_skills[j].transform.localPosition.y, this.go_rival_skills[j].transform.localPosition.z);
			}
		}
		base.FixAppear();
	}

	/// <summary>
	/// Changes only the alpha channel and keeps the sprite's RGB. Does nothing without a mask.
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
