/*
 * Tutorial popup that, on Awake, loads the second how-to atlas and shows two fixed images, each
 * resized to its native size.
 */
using UnityEngine;

public class ui_popup_tutorial_what_is_league : OneButtonPopup
{
	public UISprite spr_img1;

	public UISprite spr_img2;

	private void Awake()
	{
		Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_Tutorial_howto_2");
		this.spr_img1.spriteName = "popup_league_img_01a";
		this.spr_img1.MakePixelPerfect();
		this.spr_img2.spriteName = "sktks_new_ui_tutorial_lg";
		this.spr_img2.MakePixelPerfect();
	}
}
