/*
 * Emblem palette that also unloads LoadABEmblem's asset bundle whenever the color is set.
 */
using UnityEngine;

public class EmblemColorPalette : ColorPalette
{
    public override int SelectColor
    {
        set
        {
            base.SelectColor = value;
            LoadABEmblem.Instance.UnloadAssetBundle();
        }
    }
}
