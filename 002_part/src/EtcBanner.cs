/*
 * Fills one banner of the other-menu list by setting its label text and icon sprite, then resizing
 * the sprite to its pixel size.
 */
using UnityEngine;

//---------------------------------------------------------
// その他メニューのバナー
//---------------------------------------------------------
public class EtcBanner : MonoBehaviour
{
    public UILabel textLabel;
    public UISprite iconSprite;

    public void Init(string text, string iconName)
    {
        textLabel.text = text;
        iconSprite.spriteName = iconName;
        iconSprite.MakePixelPerfect();
    }
}
