/*
 * Supplies the banner list and the banner contents for a head coach, taking all data from
 * hco_select_TeamPanel for target_mng_id. SetShowSkillBanner loads the coach skill ids and the
 * team color ids, levels and types into fields, then returns the banner kinds to show.
 * SetSkillData fills one banner per kind from those fields, so it needs SetShowSkillBanner to have
 * run first for the same target.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillPanelBannerHcoSelect : SkillPanelBanner {
	/// <summary>
	/// Maximum level passed to every team color banner; the coach banner passes -1 instead.
	/// </summary>
	public const int TEAM_COL_LV_MAX = 7;

	/// <summary>
	/// Filled by SetShowSkillBanner and read by SetSkillData; stays null until a fill with a
	/// positive target_mng_id.
	/// </summary>
	List<int> skill_ids;
	List<int> team_color_ids;
	List<int> team_color_levels;
	List<int> team_color_types;

	/// <summary>
	/// Only values above 0 load any data; the default of -1 yields an empty banner list.
	/// </summary>
	public long target_mng_id = -1;

	// 表示するスキルの種類を指定する
	protected override SkillPanelBanner.SkillKind[] SetShowSkillBanner() {
		SkillPanelBanner.SkillKind[] ShowSkillName;
		List<SkillPanelBanner.SkillKind> show_skill = new List<SkillPanelBanner.SkillKind>();
		// The coach banner comes first, then one team color banner per id, up to three; ids past
		// the third get no banner. For example, one coach skill and two team colors give COACH,
		// TEAMCOLOR1, TEAMCOLOR2.
		if( 0 < target_mng_id ) {
			skill_ids = hco_select_TeamPanel.GetHcoSkillIds( target_mng_id );
			if( 1 <= skill_ids.Count ) {
				show_skill.Add( SkillPanelBanner.SkillKind.COACH );
			}

			team_color_ids = hco_select_TeamPanel.GetHcoTeamColorIds( target_mng_id );
			team_color_levels = hco_select_TeamPanel.GetHcoTeamColorLevels( target_mng_id );
			team_color_types = hco_select_TeamPanel.GetHcoTeamColorTypes( target_mng_id );

			if ( 1 <= team_color_ids.Count ) {
				show_skill.Add( SkillPanelBanner.SkillKind.TEAMCOLOR1 );
			}
			if( 2 <= team_color_ids.Count ) {
				show_skill.Add( SkillPanelBanner.SkillKind.TEAMCOLOR2 );
			}
			if( 3 <= team_color_ids.Count ) {
				show_skill.Add( SkillPanelBanner.SkillKind.TEAMCOLOR3 );
			}
		}

		ShowSkillName = new SkillPanelBanner.SkillKind[ show_skill.Count ];
		for( int i = 0; i < ShowSkillName.Length; i++ ) {
			ShowSkillName[ i ] = show_skill[ i ];
		}

		return ( ShowSkillName );
	}

	public override void SetSkillData( GameObject go, SkillPanelBanner.SkillKind _kind ) {
		SkillPanelBanner_ShowController skill_banner = go.transform.GetComponentInChildren<SkillPanelBanner_ShowController>();

		int banner_index = -1;
		switch( _kind ) {
		// -2 marks the coach banner and 0 to 2 index the team color lists; any other kind leaves
		// -1, and the banner is not filled.
		case SkillPanelBanner.SkillKind.COACH:		go.name = "HcoSkill";	banner_index = -2; break;
		case SkillPanelBanner.SkillKind.TEAMCOLOR1:	go.name = "TeamColor1";	banner_index =  0; break;
		case SkillPanelBanner.SkillKind.TEAMCOLOR2:	go.name = "TeamColor2";	banner_index =  1; break;
		case SkillPanelBanner.SkillKind.TEAMCOLOR3:	go.name = "TeamColor3";	banner_index =  2; break;
		}

		if( 0 <= banner_index ) {
			SkillPanelBanner_ShowController.KIND show_kind = SkillPanelBanner_ShowController.KIND.TEAMCOLOR;
			string name = UI_teamcolor_skill_datas.get_skill_data( team_color_ids[ banner_index ], UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
			string info = UI_teamcolor_skill_datas.get_skill_data( team_color_ids[ banner_index ], UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;
			// The icon id is unboxed with a cast, so the entry must hold an int.
			int sprite_id = (int)UI_teamcolor_skill_datas.get_skill_data( team_color_ids[ banner_index ], UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_ID );
			int level = team_color_levels[ banner_index ];
			int max_level = TEAM_COL_LV_MAX;
			// Type 3 marks the skill as hall of fame and switches to the inheritance banner style.
			bool hall_of_fame = ( 3 == team_color_types[ banner_index ] );
			if( hall_of_fame ) {
				show_kind = SkillPanelBanner_ShowController.KIND.TEAMCOLOR_INHERITANCE;
			}
			skill_banner.Init( show_kind, name, info, sprite_id, level, max_level, hall_of_fame, null );

		} else if ( banner_index == -2 ) {
			SkillPanelBanner_ShowController.KIND show_kind = SkillPanelBanner_ShowController.KIND.COACH;
			// Only the first coach skill id is shown, even when more were loaded.
			string name = UI_headcoach_skill_datas.get_skill_data( skill_ids[ 0 ], UI_headcoach_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
			string info = UI_headcoach_skill_datas.get_skill_data( skill_ids[ 0 ], UI_headcoach_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;
			int sprite_id = (int)UI_headcoach_skill_datas.get_skill_data( skill_ids[ 0 ], UI_headcoach_skill_datas.SKILL_DATA_INDEX.ICON_ID );
			int level = -1;
			int max_level = -1;
			bool hall_of_fame = false;
			skill_banner.Init( show_kind, name, info, sprite_id, level, max_level, hall_of_fame, null );
		}
	}
}
