/*
 * On Awake, asks TutorialAtlasManager to fill the named atlas texture, then sets the popup sprite
 * and snaps it to pixel size.
 */
using UnityEngine;

/*
* アリーナチュートリアル用ポップアップです。
* 既存使われていたOneButtonPopupの画像をアリーナチュートリアル用の画像に変更したものです。
*/
public class ui_popup_tutorial_arena_home : OneButtonPopup
{
    // UISprite
    public UISprite	spr_img;
    public string atlasName;
    public string spriteName;

	void Awake () {
        Singleton<TutorialAtlasManager>.Instance.SetTexture(atlasName);
        spr_img.spriteName = spriteName;
        spr_img.MakePixelPerfect();
    }
}
