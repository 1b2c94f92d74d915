/*
 * Tutorial popup that, on Awake, loads the atlas named by atlasName through TutorialAtlasManager
 * and shows the sprite named by spriteName at its native size.
 */
using UnityEngine;

public class ui_popup_tutorial_friend_event : OneButtonPopup
{
	public UISprite spr_img;
	public string atlasName;
	public string spriteName;

	private void Awake()
	{
		Singleton<TutorialAtlasManager>.Instance.SetTexture(this.atlasName);
		this.spr_img.spriteName = this.spriteName;
		this.spr_img.MakePixelPerfect();
	}
}
