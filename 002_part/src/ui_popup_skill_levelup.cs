/*
 * Lists skills whose level rose, comparing a player's before and after data. Coaches use the
 * team-color title and get a row for each filled team-color slot whose level went up. Other
 * players use the normal title and get a row for each of skill slots 1 to 4 whose level rose. Each
 * row is built from skillInfoPrefab with the old and new levels and queued in order, and the close
 * button is queued last.
 */
using UnityEngine;

public class ui_popup_skill_levelup : OneButtonPopup
{
	public GameObject skillInfoPrefab;
	
	public GameObject title;
	public GameObject titleTeamColor;
	public GameObject closeButton;

	protected override void Start()
	{
		base.Start();

		//タッチガードなし
		go_collision_mask.SetActive(false);
	}

	public void Init(LdbMyPlayer.MyPlayer before, LdbMyPlayer.MyPlayer after, LdbMyPlayer.TeamColor[] before_team_color)
	{
		ResizePopup resize = GetComponent<ResizePopup>();

		PlayerMasterAsset asset = PlayerMasterManager.Instance.Get(before.player_id);
		if (asset.position == PlayerPosition.COACH)
		{
			title.SetActive(false);
			titleTeamColor.SetActive(true);
			resize.contents.Add(titleTeamColor.transform);

			// The loop runs over after.team_color, so before_team_color needs at least as many
			// entries; slots with a previous id of 0 or less are skipped.
			for (int i = 0; i < after.team_color.Length; i++)
			{
				if (before_team_color[i].id <= 0) { continue; }

				if (before_team_color[i].level < after.team_color[i].level)
				{
					GameObject go = (GameObject)NGUITools.AddChild(resize.parent.gameObject, skillInfoPrefab);
					go.GetComponent<SkillInfo>()
					  .InitTeamColor(before_team_color[i].type, before_team_color[i].id, before_team_color[i].level, 
					                 after.team_color[i].level, SkillInfo.SkillNumber.Number_01);
					resize.contents.Add(go.transform);
				}
			}
		}
		else
		{
			title.SetActive(true);
			titleTeamColor.SetActive(false);
			resize.contents.Add(title.transform);

			// Only a rise counts: equal or lower levels add no row. Going from level 3 to 5 adds
			// one row showing 3 and 5.
			if (before.skill_level_1 < after.skill_level_1)
			{
				GameObject go = (GameObject)NGUITools.AddChild(resize.parent.gameObject, skillInfoPrefab);
				go.GetComponent<SkillInfo>()
				  .Init(before.skill_type_1, before.skill_id_1, before.skill_level_1, after.skill_level_1, SkillInfo.SkillNumber.Number_01);
				resize.contents.Add(go.transform);
			}

			if (before.skill_level_2 < after.skill_level_2)
			{
				GameObject go = (GameObject)NGUITools.AddChild(resize.parent.gameObject, skillInfoPrefab);
				go.GetComponent<SkillInfo>()
				  .Init(before.skill_type_2, before.skill_id_2, before.skill_level_2, after.skill_level_2, SkillInfo.SkillNumber.Number_02);
				resize.contents.Add(go.transform);
			}

			if (before.skill_level_3 < after.skill_level_3)
			{
				GameObject go = (GameObject)NGUITools.AddChild(resize.parent.gameObject, skillInfoPrefab);
				go.GetComponent<SkillInfo>()
				  .Init((int)LdbSkillUp.SkillType.COACH, before.skill_id_3, before.skill_level_3, after.skill_level_3, SkillInfo.SkillNumber.Number_03);
				resize.contents.Add(go.transform);
			}

			if (before.skill_level_4 < after.skill_level_4)
			{
				GameObject go = (GameObject)NGUITools.AddChild(resize.parent.gameObject, skillInfoPrefab);
				go.GetComponent<SkillInfo>()
				  .Init(before.skill_type_4, before.skill_id_4, before.skill_level_4, after.skill_level_4, SkillInfo.SkillNumber.Number_04);
				resize.contents.Add(go.transform);
			}
		}

		resize.contents.Add(closeButton.transform);
		resize.SizeToFit();
	}
}
