/*
 * Tutorial popup that, on Awake, loads the second how-to atlas and shows one fixed image at its
 * native size.
 */
using UnityEngine;

public class ui_popup_tutorial_what_is_ranking : OneButtonPopup
{
	public UISprite spr_img;

	private void Awake()
	{
		Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_Tutorial_howto_2");
		this.spr_img.spriteName = "popup_league_img_02";
		this.spr_img.MakePixelPerfect();
	}
}
