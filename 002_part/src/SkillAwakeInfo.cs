/*
 * Fills a two-column panel that shows a skill before and after a change. Each side has a text
 * sprite, an icon, a name, a description, a level and two background tints. InitTeamColor reads
 * the name, effect and icon from UI_teamcolor_skill_datas and always sets both tints. Init reads
 * the name and description from the LdbSkillMaster table and the icon from UI_skill_datas, and
 * changes colors only for type 3. Both methods then shrink over-wide labels horizontally, hide
 * icons that have no sprite name, and compare levels with skill_level_max from the LdbMyPlayer
 * table.
 */
using UnityEngine;

public class SkillAwakeInfo : MonoBehaviour
{
	public UISprite beforeSkillTextSprite;
	public UISprite beforeSkillIcon;
	public UILabel beforeSkillNameLabel;
	public UILabel beforeSkillDescriptionLabel;
	public UILabel beforeLevelLabel;
	public UISprite beforeSkillBackground1;
	public UISprite beforeSkillBackground2;

	public UISprite afterSkillTextSprite;
	public UISprite afterSkillIcon;
	public UILabel afterSkillNameLabel;
	public UILabel afterSkillDescriptionLabel;
	public UILabel afterLevelLabel;
	public UISprite afterSkillBackground1;
	public UISprite afterSkillBackground2;

	/// <summary>
	/// Tint that Init uses for type 3 skills; background2 gets the same RGB at alpha 0.5.
	/// </summary>
	readonly Color SHUTOKU_SKILL_COLOR = new Color(0.513f, 0.349f, 1.0f, 1.0f);

	/// <summary>
	/// Text sprite name that InitTeamColor assigns for Number_01 to Number_03.
	/// </summary>
	string team_color_name_sprite = "PL_profile_skill_text_teamcolor";
	/// <summary>
	/// Index 1 is used for type 3 and index 0 for every other type; both entries are the same
	/// color, so the level label color does not change with the type.
	/// </summary>
	Color[] title_text_color = { new Color( 1.0f, 1.0f, 1.0f, 1.0f ), new Color( 1.0f, 1.0f, 1.0f, 1.0f ) };
	/// <summary>
	/// Background1 tints for InitTeamColor, indexed the same way as title_text_color.
	/// </summary>
	Color[] base_color_l = { new Color( 1.0f, 1.0f, 0.0f, 1.0f ), new Color( 1.0f, 0.0f, 1.0f, 1.0f ) };
	/// <summary>
	/// Background2 tints: the same RGB as base_color_l, with alpha 0.5019608 (128/255).
	/// </summary>
	Color[] base_color_r = { new Color( 1.0f, 1.0f, 0.0f, 0.5019608f ), new Color( 1.0f, 0.0f, 1.0f, 0.5019608f ) };

	/// <summary>
	/// Selects which header text sprite a call assigns; None leaves the sprites' current names in
	/// place.
	/// </summary>
	public enum SkillNumber
	{
		None = 0,
		Number_01,
		Number_02,
		Number_03,
		Number_04
	};

	/// <summary>
	/// Shows a team color skill before and after the change; the ids key UI_teamcolor_skill_datas,
	/// and type 3 selects the second entry of each color array.
	/// </summary>
	public void InitTeamColor(
		int beforeSkillType,
		int before_id,
		int beforeLevel,
		int afterSkillType,
		int after_id,
		int afterLevel,
		SkillNumber number = SkillNumber.None
	) {
		// Both branches assign every tint, so a repeated call on the same object keeps no colors
		// from an earlier call.
		if ( beforeSkillType == 3 ) {
			beforeLevelLabel.color = title_text_color[1];
			beforeSkillBackground1.color = base_color_l[1];
			beforeSkillBackground2.color = base_color_r[1];
		} else {
			beforeLevelLabel.color = title_text_color[0];
			beforeSkillBackground1.color = base_color_l[0];
			beforeSkillBackground2.color = base_color_r[0];
		}
		if ( afterSkillType == 3 ) {
			afterLevelLabel.color = title_text_color[1];
			afterSkillBackground1.color = base_color_l[1];
			afterSkillBackground2.color = base_color_r[1];
		} else {
			afterLevelLabel.color = title_text_color[0];
			afterSkillBackground1.color = base_color_l[0];
			afterSkillBackground2.color = base_color_r[0];
		}
		// Number_01 to Number_03 all set the same team color sprite; Number_04 and None keep the
		// existing sprite name.
		if(number == SkillNumber.Number_01) {
			beforeSkillTextSprite.spriteName = team_color_name_sprite;
			afterSkillTextSprite.spriteName = team_color_name_sprite;
		} else if(number == SkillNumber.Number_02) {
			beforeSkillTextSprite.spriteName = team_color_name_sprite;
			afterSkillTextSprite.spriteName = team_color_name_sprite;
		} else if(number == SkillNumber.Number_03) {
			beforeSkillTextSprite.spriteName = team_color_name_sprite;
			afterSkillTextSprite.spriteName = team_color_name_sprite;
		}
		// Resizes each sprite to the pixel size of its current sprite, which matters when the name
		// was just changed.
		beforeSkillTextSprite.MakePixelPerfect();
		afterSkillTextSprite.MakePixelPerfect();

		// The lookup returns object; "as string" gives null for a value that is not a string,
		// instead of throwing.
		beforeSkillNameLabel.text = UI_teamcolor_skill_datas.get_skill_data( before_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
		afterSkillNameLabel.text = UI_teamcolor_skill_datas.get_skill_data( after_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
		beforeSkillDescriptionLabel.text = UI_teamcolor_skill_datas.get_skill_data( before_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;
		afterSkillDescriptionLabel.text = UI_teamcolor_skill_datas.get_skill_data( after_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;


		// 長い名前は縮小する
		Vector3 label_scale = beforeSkillNameLabel.transform.localScale;
		// The rendered width is local scale x times relativeSize x. Above 280, only x is reduced
		// so that the width lands on 280. For example, scale 20 and relative width 18 give 360; p
		// = 280 / 360 ≈ 0.78, and the new x scale is about 15.6 while y keeps the text height.
		if ( 280 < label_scale.x * beforeSkillNameLabel.relativeSize.x ) {
			float p = 280 / ( label_scale.x * beforeSkillNameLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			beforeSkillNameLabel.transform.localScale = label_scale;
		}

		// Same 280 limit for the after-side name.
		label_scale = afterSkillNameLabel.transform.localScale;
		if( 280 < label_scale.x * afterSkillNameLabel.relativeSize.x ) {
			float p = 280 / ( label_scale.x * afterSkillNameLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			afterSkillNameLabel.transform.localScale = label_scale;
		}



		// 長い説明文は縮小する
		label_scale = beforeSkillDescriptionLabel.transform.localScale;
		// Descriptions get a wider 520 limit. Nothing here restores a scale reduced by an earlier
		// call, so a later call starts from that smaller x.
		if( 520 < label_scale.x * beforeSkillDescriptionLabel.relativeSize.x ) {
			float p = 520 / ( label_scale.x * beforeSkillDescriptionLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			beforeSkillDescriptionLabel.transform.localScale = label_scale;
		}

		label_scale = afterSkillDescriptionLabel.transform.localScale;
		if( 520 < label_scale.x * afterSkillDescriptionLabel.relativeSize.x ) {
			float p = 520 / ( label_scale.x * afterSkillDescriptionLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			afterSkillDescriptionLabel.transform.localScale = label_scale;
		}



		// A null icon name disables the icon widget, and nothing in this class sets enabled back
		// to true.
		string sprite_name = UI_teamcolor_skill_datas.get_skill_data( before_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_SPRITE_NAME ) as string;
		if( sprite_name != null ) {
			beforeSkillIcon.spriteName = sprite_name;
			beforeSkillIcon.MakePixelPerfect();
		} else {
			beforeSkillIcon.enabled = false;
		}
		sprite_name = UI_teamcolor_skill_datas.get_skill_data( after_id, UI_teamcolor_skill_datas.SKILL_DATA_INDEX.ICON_SPRITE_NAME ) as string;
		if( sprite_name != null ) {
			afterSkillIcon.spriteName = sprite_name;
			afterSkillIcon.MakePixelPerfect();
		} else {
			afterSkillIcon.enabled = false;
		}

		// skill_level_max from the player table decides when a level prints as MAX.
		LdbMyPlayer my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// A level below the maximum prints its number, and a level equal or above prints MAX. With
		// a maximum of 10, level 9 gives "[FF0000]Lv.9" and level 10 gives
		// "[FF0000]Lv.[FF0000]MAX". Here the leading color tag covers the whole text.
		string before_level_str = (beforeLevel < my_player.skill_level_max) ? beforeLevel.ToString() : "[FF0000]MAX";
		beforeLevelLabel.text = "[FF0000]Lv." + before_level_str;
		string after_level_str = (afterLevel < my_player.skill_level_max) ? afterLevel.ToString() : "[FF0000]MAX";
		afterLevelLabel.text = "[FF0000]Lv." + after_level_str;
	}

	/// <summary>
	/// Shows a regular skill before and after the change. The ids key both the LdbSkillMaster table
	/// and UI_skill_datas, and type 3 switches to SHUTOKU_SKILL_COLOR.
	/// </summary>
	public void Init(
		int beforeSkillType,
		int beforeSkillId,
		int beforeLevel,
		int afterSkillType,
		int afterSkillId,
		int afterLevel,
		SkillNumber number = SkillNumber.None
	)
	{
		// Only type 3 changes colors. For other types the labels and backgrounds keep whatever
		// colors they already had, including a type 3 tint left by an earlier call.
		if( beforeSkillType == 3 ) {
			beforeLevelLabel.color = SHUTOKU_SKILL_COLOR;
			beforeSkillBackground1.color = SHUTOKU_SKILL_COLOR;
			beforeSkillBackground2.color = new Color( SHUTOKU_SKILL_COLOR.r, SHUTOKU_SKILL_COLOR.g , SHUTOKU_SKILL_COLOR.b ,0.5f);
		}
		if( afterSkillType == 3 ) {
			afterLevelLabel.color = SHUTOKU_SKILL_COLOR;
			afterSkillBackground1.color = SHUTOKU_SKILL_COLOR;
			afterSkillBackground2.color = new Color( SHUTOKU_SKILL_COLOR.r, SHUTOKU_SKILL_COLOR.g , SHUTOKU_SKILL_COLOR.b, 0.5f );
		}
		// Each of the four numbers maps to its own text sprite, with Number_04 using the ex
		// sprite; None leaves the sprite as it is.
		if(number == SkillNumber.Number_01) {
			beforeSkillTextSprite.spriteName = "PL_profile_skill_text_skill01";
			afterSkillTextSprite.spriteName = "PL_profile_skill_text_skill01";
		} else if(number == SkillNumber.Number_02) {
			beforeSkillTextSprite.spriteName = "PL_profile_skill_text_skill02";
			afterSkillTextSprite.spriteName = "PL_profile_skill_text_skill02";
		} else if(number == SkillNumber.Number_03) {
			beforeSkillTextSprite.spriteName = "PL_profile_skill_text_skill03";
			afterSkillTextSprite.spriteName = "PL_profile_skill_text_skill03";
		} else if(number == SkillNumber.Number_04) {
			beforeSkillTextSprite.spriteName = "PL_profile_skill_text_skillex";
			afterSkillTextSprite.spriteName = "PL_profile_skill_text_skillex";
		}
		beforeSkillTextSprite.MakePixelPerfect();
		afterSkillTextSprite.MakePixelPerfect();

		LdbSkillMaster skillTable = LDBManager.Instance.GetTable<LdbSkillMaster>();
		SkillMaster.Data beforeSkillData = skillTable.GetSkill(beforeSkillId);
		SkillMaster.Data afterSkillData = skillTable.GetSkill(afterSkillId);

		beforeSkillNameLabel.text = beforeSkillData.name;
		afterSkillNameLabel.text = afterSkillData.name;
		beforeSkillDescriptionLabel.text = beforeSkillData.description;
		afterSkillDescriptionLabel.text = afterSkillData.description;

		// 長い名前は縮小する
		Vector3 label_scale = beforeSkillNameLabel.transform.localScale;
		// Same 280-wide name limit and 520-wide description limit as in InitTeamColor, applied the
		// same way to the x scale only.
		if( 280 < label_scale.x * beforeSkillNameLabel.relativeSize.x ) {
			float p = 280 / ( label_scale.x * beforeSkillNameLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			beforeSkillNameLabel.transform.localScale = label_scale;
		}

		label_scale = afterSkillNameLabel.transform.localScale;
		if( 280 < label_scale.x * afterSkillNameLabel.relativeSize.x ) {
			float p = 280 / ( label_scale.x * afterSkillNameLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			afterSkillNameLabel.transform.localScale = label_scale;
		}



		// 長い説明文は縮小する
		label_scale = beforeSkillDescriptionLabel.transform.localScale;
		if( 520 < label_scale.x * beforeSkillDescriptionLabel.relativeSize.x ) {
			float p = 520 / ( label_scale.x * beforeSkillDescriptionLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			beforeSkillDescriptionLabel.transform.localScale = label_scale;
		}

		label_scale = afterSkillDescriptionLabel.transform.localScale;
		if( 520 < label_scale.x * afterSkillDescriptionLabel.relativeSize.x ) {
			float p = 520 / ( label_scale.x * afterSkillDescriptionLabel.relativeSize.x );
			label_scale.x = label_scale.x * p;
			afterSkillDescriptionLabel.transform.localScale = label_scale;
		}



		// A direct cast is used here, so an icon entry that is not a string throws
		// InvalidCastException instead of becoming null as in InitTeamColor.
		string sprite_name = (string)UI_skill_datas.get_skill_data( beforeSkillId, UI_skill_datas.SKILL_DATA_INDEX.ICON_SPRITE_NAME );
		if( sprite_name != null ) {
			beforeSkillIcon.spriteName = sprite_name;
			beforeSkillIcon.MakePixelPerfect();
		} else {
			beforeSkillIcon.enabled = false;
		}
		sprite_name = (string)UI_skill_datas.get_skill_data( afterSkillId, UI_skill_datas.SKILL_DATA_INDEX.ICON_SPRITE_NAME );
		if( sprite_name != null ) {
			afterSkillIcon.spriteName = sprite_name;
			afterSkillIcon.MakePixelPerfect();
		} else {
			afterSkillIcon.enabled = false;
		}

		LdbMyPlayer my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();

		// Unlike InitTeamColor, only the MAX text carries the color tag: with a maximum of 10,
		// level 9 shows "Lv.9" and level 10 shows "Lv.[FF0000]MAX".
		string before_level_str = (beforeLevel < my_player.skill_level_max) ? beforeLevel.ToString() : "[FF0000]MAX";
		beforeLevelLabel.text = "Lv." + before_level_str;
		string after_level_str = (afterLevel < my_player.skill_level_max) ? afterLevel.ToString() : "[FF0000]MAX";
		afterLevelLabel.text = "Lv." + after_level_str;
	}
}
