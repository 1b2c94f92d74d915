/*
 * Fills a panel for one skill whose level goes from beforeLevel to afterLevel, with a single name,
 * description, icon and pair of background tints. InitTeamColor reads team color data from
 * UI_teamcolor_skill_datas and colors the background and before-level text by type. Init uses the
 * LdbSkillMaster table and UI_skill_datas icons, and recolors only for type 3. Both shrink long
 * labels to fixed widths and show the after level as MAX once it reaches skill_level_max from
 * LdbMyPlayer.
 */
using UnityEngine;

public class SkillInfo : MonoBehaviour
{
	public UISprite skillTextSprite;
	public UISprite skillIcon;
	public UILabel skillNameLabel;
	public UILabel skillDescriptionLabel;
	public UILabel beforeLevelLabel;
	public UILabel afterLevelLabel;
	public UISprite skillBackground1;
	public UISprite skillBackground2;

	readonly Color SHUTOKU_SKILL_COLOR = new Color(0.513f, 0.349f, 1.0f, 1.0f);

	string team_color_name_sprite = "PL_profile_skill_text_teamcolor";
	Color[] title_text_color = { new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Color( 1.0f, 1.0f, 1.0f, 1.0f ) };
	Color[] base_color_l = { new Color( 1.0f, 1.0f, 0.0f, 1.0f ), new Color( 1.0f, 0.0f, 1.0f, 1.0f ) };
	Color[] base_color_r = { new Color( 1.0f, 1.0f, 0.0f, 0.5019608f ), new Color( 1.0f, 0.0f, 1.0f, 0.5019608f ) };

	/// <summary>
	/// Color tags that InitTeamColor puts in front of the before-level text: the base tag for most
	/// types, and the inheritance tag for type 3.
	/// </summary>
	string levelup_color_base = "[FFFF00]";
	string levelup_color_inheritance = "[8359FF]";

	public enum SkillNumber
	{
		None = 0,
		Number_01,
		Number_02,
		Number_03,
		Number_04
	};

	/// <summary>
	/// Type 3 picks index 1 of the color arrays and the inheritance tag; any other type picks index
	/// 0 and the base tag.
	/// </summary>
	public void InitTeamColor( int type, int id, int beforeLevel, int afterLevel, SkillNumber number = SkillNumber.None ) {
		string before_color = levelup_color_base;
		if ( type == 3 ) {
			beforeLevelLabel.color = title_text_color[1];
			skillBackground1.color = base_color_l[1];
			skillBackground2.color = base_color_r[1];
			before_color = levelup_color_inheritance;
		} else {
			beforeLevelLabel.color = title_text_color[0];
			skillBackground1.color = base_color_l[0];
			skillBackground2.color = base_color_r[0];
		}
		// Only Number_01 to Number_03 set the team color sprite; Number_04 and None keep the
		// existing one.
		if( number == SkillNumber.Number_01 ) {
			skillTextSprite.spriteName = team_color_name_sprite;
		} else if( number == SkillNumber.Number_02 ) {
			skillTextSprite.spriteName = team_color_name_sprite;
		} else if( number == SkillNumber.Number_03 ) {
			skillTextSprite.spriteName = team_color_name_sprite;
		}
		skillTextSprite.MakePixelPerfect();

		skillNameLabel.text = UI_teamcolor_skill_datas.get_skill_data( id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
		skillDescriptionLabel.text = UI_teamcolor_skill_datas.get_skill_data( id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;


		// 長い名前は縮小する
		Vector3 label_scale = skillNameLabel.transform.localScale;
		// The limits here are 220 for the name and 574 for the description. Width is scale x times
		// relativeSize x, so a 300-wide name gives p ≈ 0.73, and only the x scale shrinks.
		if ( 220 < label_scale.x * skillNameLabel.relativeSize.x ) {
			float p = 220 / ( label_scale.x * skillNameLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			skillNameLabel.transform.localScale = label_scale;
		}

		// 長い説明文は縮小する
		label_scale = skillDescriptionLabel.transform.localScale;
		if( 574 < label_scale.x * skillDescriptionLabel.relativeSize.x ) {
			float p = 574 / ( label_scale.x * skillDescriptionLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			skillDescriptionLabel.transform.localScale = label_scale;
		}



		// A null icon name hides the icon; nothing in this class enables it again.
		string sprite_name = UI_teamcolor_skill_datas.get_skill_data( id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_SPRITE_NAME ) as string;
		if( sprite_name != null ) {
			skillIcon.spriteName = sprite_name;
			skillIcon.MakePixelPerfect();
		} else {
			skillIcon.enabled = false;
		}

		LdbMyPlayer my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// The before level is never compared with the cap or replaced by MAX; only the after level
		// is. With a maximum of 10 and a non-3 type, levels 9 and 10 print "[FFFF00]Lv.9" and
		// "MAX".
		beforeLevelLabel.text = before_color + "Lv." + beforeLevel;
		// The after label gets only the number or MAX, without the "Lv." prefix or a color tag.
		afterLevelLabel.text = afterLevel < my_player.skill_level_max ? afterLevel.ToString() : "MAX";
	}

	public void Init(
		int skillType,
		int skillId,
		int beforeLevel,
		int afterLevel,
		SkillNumber number = SkillNumber.None
		) {
		// Only type 3 recolors; every other type keeps the colors already on the widgets.
		if( skillType == 3 ) {
			beforeLevelLabel.color = SHUTOKU_SKILL_COLOR;
			skillBackground1.color = SHUTOKU_SKILL_COLOR;
			skillBackground2.color = new Color( SHUTOKU_SKILL_COLOR.r, SHUTOKU_SKILL_COLOR.g, SHUTOKU_SKILL_COLOR.b, 0.5f );
		}
		if( number == SkillNumber.Number_01 ) {
			skillTextSprite.spriteName = "PL_profile_skill_text_skill01";
		} else if( number == SkillNumber.Number_02 ) {
			skillTextSprite.spriteName = "PL_profile_skill_text_skill02";
		} else if( number == SkillNumber.Number_03 ) {
			skillTextSprite.spriteName = "PL_profile_skill_text_skill03";
		} else if( number == SkillNumber.Number_04 ) {
			skillTextSprite.spriteName = "PL_profile_skill_text_skillex";
		}
		skillTextSprite.MakePixelPerfect();

		LdbSkillMaster skillTable = LDBManager.Instance.GetTable<LdbSkillMaster>();
		SkillMaster.Data skillData = skillTable.GetSkill(skillId);

		skillNameLabel.text = skillData.name;
		skillDescriptionLabel.text = skillData.description;

		// 長い名前は縮小する
		Vector3 label_scale = skillNameLabel.transform.localScale;
		if ( 220 < label_scale.x * skillNameLabel.relativeSize.x ) {
			float p = 220 / ( label_scale.x * skillNameLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			skillNameLabel.transform.localScale = label_scale;
		}

		// 長い説明文は縮小する
		label_scale = skillDescriptionLabel.transform.localScale;
		if( 574 < label_scale.x * skillDescriptionLabel.relativeSize.x ) {
			float p = 574 / ( label_scale.x * skillDescriptionLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			skillDescriptionLabel.transform.localScale = label_scale;
		}



		// Direct cast: an entry that is not a string throws instead of becoming null.
		string sprite_name = (string)UI_skill_datas.get_skill_data(skillId, UI_skill_datas.SKILL_DATA_INDEX.ICON_SPRITE_NAME);
		if( sprite_name != null ) {
			skillIcon.spriteName = sprite_name;
			skillIcon.MakePixelPerfect();
		} else {
			skillIcon.enabled = false;
		}

		LdbMyPlayer my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// No color tag here, unlike InitTeamColor.
		beforeLevelLabel.text = "Lv." + beforeLevel;
		afterLevelLabel.text = afterLevel < my_player.skill_level_max ? afterLevel.ToString() : "MAX";
	}
}
