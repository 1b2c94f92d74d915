/*
 * Shows a popup with a player's first skill: Awake finds the child skill panel, marks the popup
 * open and plays the confirm sound, Init sets its depth and fills the panel, and OnDestroy clears
 * the open flag after base cleanup.
 */
using System;
using UnityEngine;

public class seq_skill4_detail_popup : SeqPopup
{
	private UI_PDP_SkillPanelController ctrlSkillPanel;

	private void Awake()
	{
		ctrlSkillPanel = GetComponentInChildren<UI_PDP_SkillPanelController>();
		is_opened = true;
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		is_opened = false;
	}

	/// <summary>
	/// Only the local Z changes, and _is_master_id is passed to both player-data lookups.
	/// </summary>
	public void Init(long master_id, float _pos_z = -10f, bool _is_master_id = true)
	{
		Vector3 localPosition = base.transform.localPosition;
		localPosition.z = _pos_z;
		base.transform.localPosition = localPosition;
		int num = Convert.ToInt32(UI_get_comm_datas.get_my_player_data(master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01, _is_master_id));
		// An ID of zero or less leaves the panel unfilled; the level cap is fixed at 7 and
		// icon_type is made zero-based, so icon_type 3 gives icon_id 2.
		if (num > 0)
		{
			int level = Convert.ToInt32(UI_get_comm_datas.get_my_player_data(master_id, UI_get_comm_datas.PLAYER_DATA_INDEX.SKILL_01_LV, _is_master_id));
			SkillMaster.Data skill_data = UI_skill_datas.get_skill_data(num);
			UI_PDP_SkillManager.s_skill_parameter s_skill_parameter = new UI_PDP_SkillManager.s_skill_parameter(skill_data.name, skill_data.description, level, 7, UI_PDP_SkillPanelController.KIND.SKILL_01, skill_data.icon_type - 1, false, false, false, false, null, -1);
			ctrlSkillPanel.Init(s_skill_parameter.panel_kind, s_skill_parameter.name, s_skill_parameter.text, s_skill_parameter.level, s_skill_parameter.level_max, s_skill_parameter.icon_id, s_skill_parameter.is_deletable, s_skill_parameter.is_inherited, null, false, null);
		}
	}

	private void OnClickClose()
	{
		Close();
	}
}
