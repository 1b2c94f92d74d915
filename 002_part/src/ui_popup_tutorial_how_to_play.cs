/*
 * Tutorial how-to popup that shows one image per Type, all taken from one shared atlas. For the
 * first two beginner pages it hides the close button and shows a next button. SetTitle places an
 * arrow on each side of the title text and then shows the title group.
 */
using System;
using UnityEngine;

public class ui_popup_tutorial_how_to_play : OneButtonPopup
{
	public enum Type
	{
		WorldTour,
		Mission,
		Beginner_1,
		Beginner_2,
		Beginner_3,
		Cup,
		Represent,
		StudyAbroad,
		HardWorldTour
	}

	public UISprite spr_image;

	public GameObject buttons;

	public UILabel titleLabel;

	public Transform titleArrowL;

	public Transform titleArrowR;

	/// <summary>
	/// Indexed by the numeric value of Type, so entries must stay in enum order; there are nine
	/// entries for the nine values.
	/// </summary>
	private readonly string[] IMAGE_NAME_TABLE = new string[]
	{
		"sktks_new_ui_tutorial_wt",
		"sktks_new_ui_tutorial_mission",
		"sktks_new_ui_tutorial_gaiyou-1",
		"sktks_new_ui_tutorial_gaiyou-2",
		"sktks_new_ui_tutorial_gaiyou-3",
		"sktks_new_ui_tutorial_cp",
		"sktks_new_ui_tutorial_event",
		"sktks_new_ui_tutorial_study-abroad",
		"sktks_new_ui_tutorial_Tt"
	};

	public void Init(ui_popup_tutorial_how_to_play.Type type)
	{
		Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_Tutorial_howto_1");
		this.spr_image.spriteName = this.IMAGE_NAME_TABLE[(int)type];
		this.spr_image.MakePixelPerfect();
		// Beginner_3 is not in this test, so it keeps the default buttons.
		if (type == ui_popup_tutorial_how_to_play.Type.Beginner_1 || type == ui_popup_tutorial_how_to_play.Type.Beginner_2)
		{
			Transform transform = this.buttons.transform.Find("GottitButton");
			Transform transform2 = this.buttons.transform.Find("NextButton");
			// If either child button is missing, neither one is changed.
			if (transform != null && transform2 != null)
			{
				transform.gameObject.SetActive(false);
				transform2.gameObject.SetActive(true);
			}
		}
	}

	public void SetTitle(string title)
	{
		this.titleLabel.text = title;
		// The Left pivot makes localPosition.x the text's left edge, so the left arrow sits 30
		// units left of it. The Right pivot then gives the right edge for the right arrow. The
		// label is left with the Right pivot.
		this.titleLabel.pivot = UIWidget.Pivot.Left;
		float x = this.titleLabel.transform.localPosition.x - 30f;
		this.titleArrowL.localPosition = new Vector3(x, this.titleArrowL.localPosition.y, this.titleArrowL.localPosition.z);
		this.titleLabel.pivot = UIWidget.Pivot.Right;
		float x2 = this.titleLabel.transform.localPosition.x + 30f;
		this.titleArrowR.localPosition = new Vector3(x2, this.titleArrowR.localPosition.y, this.titleArrowR.localPosition.z);
		this.titleLabel.transform.parent.gameObject.SetActive(true);
	}
}
