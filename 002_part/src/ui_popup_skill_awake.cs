/*
 * Lists skills changed by awakening, comparing a player's before and after data. Coaches use the
 * team-color title and get a row for each filled team-color slot whose id changed. Other players
 * use the normal title and get a row for each of skill slots 1 to 4 whose id changed. Rows are
 * built from skillAwakeInfoPrefab under the resize parent and queued in order, and then the close
 * button is queued and the popup sized.
 */
using UnityEngine;

public class ui_popup_skill_awake : OneButtonPopup
{
	public GameObject skillAwakeInfoPrefab;
	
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
			// entries; slots whose previous id is 0 or less are skipped, so an empty slot that
			// gains a color shows no row.
			for (int i = 0; i < after.team_color.Length; i++)
			{
				if (before_team_color[i].id <= 0) { continue; }

				if (before_team_color[i].id != after.team_color[i].id)
				{
					GameObject go = (GameObject)NGUITools.AddChild(resize.parent.gameObject, skillAwakeInfoPrefab);
					go.GetComponent<SkillAwakeInfo>()
					  .InitTeamColor(before_team_color[i].type, before_team_color[i].id, (int)LdbSkillUp.SkillType.PLAYER, after.team_color[i].type, after.team_color[i].id, after.team_color[i].level, SkillAwakeInfo.SkillNumber.Number_01);
					resize.contents.Add(go.transform);
				}
			}
		}
		else
		{
			title.SetActive(true);
			titleTeamColor.SetActive(false);
			resize.contents.Add(title.transform);

			// A slot is listed only when its skill id differs, so a change in level alone adds no
			// row here.
			if (before.skill_id_1 != after.skill_id_1)
			{
				GameObject go = (GameObject)NGUITools.AddChild(resize.parent.gameObject, skillAwakeInfoPrefab);
				go.GetComponent<SkillAwakeInfo>()
				  .Init(before.skill_type_1, before.skill_id_1, (int)LdbSkillUp.SkillType.PLAYER, after.skill_type_1, after.skill_id_1, after.skill_level_1, SkillAwakeInfo.SkillNumber.Number_01);
				resize.contents.Add(go.transform);
			}

			if (before.skill_id_2 != after.skill_id_2)
			{
				GameObject go = (GameObject)NGUITools.AddChild(resize.parent.gameObject, skillAwakeInfoPrefab);
				go.GetComponent<SkillAwakeInfo>()
				  .Init(before.skill_type_2, before.skill_id_2, (int)LdbSkillUp.SkillType.PLAYER, after.skill_type_2, after.skill_id_2, after.skill_level_2, SkillAwakeInfo.SkillNumber.Number_02);
				resize.contents.Add(go.transform);
			}

			if (before.skill_id_3 != after.skill_id_3)
			{
				GameObject go = (GameObject)NGUITools.AddChild(resize.parent.gameObject, skillAwakeInfoPrefab);
				go.GetComponent<SkillAwakeInfo>()
				  .Init(before.skill_type_3, before.skill_id_3, (int)LdbSkillUp.SkillType.PLAYER, after.skill_type_3, after.skill_id_3, after.skill_level_3, SkillAwakeInfo.SkillNumber.Number_03);
				resize.contents.Add(go.transform);
			}

			if (before.skill_id_4 != after.skill_id_4)
			{
				GameObject go = (GameObject)NGUITools.AddChild(resize.parent.gameObject, skillAwakeInfoPrefab);
				go.GetComponent<SkillAwakeInfo>()
				  .Init(before.skill_type_4, before.skill_id_4, (int)LdbSkillUp.SkillType.PLAYER, after.skill_type_4, after.skill_id_4, after.skill_level_4, SkillAwakeInfo.SkillNumber.Number_04);
				resize.contents.Add(go.transform);
			}
		}

		resize.contents.Add(closeButton.transform);
		resize.SizeToFit();
	}
}
