/*
 * Digit display for player icons built on PlayerIconDisplayNumberBase: SetNum puts every digit
 * sprite at depth 6 before drawing the number, and the getters report the drawn width, per-digit
 * width and sprites.
 */
using UnityEngine;

public class PlayerIconDisplayNumber2 : PlayerIconDisplayNumberBase
{
    /// <summary>
    /// スプライト番号設定.
    /// </summary>
    /// <param name="num"></param>
    public void SetNum(int num)
    {
        SetSpriteDepth(6);
        SetNumber(num);
    }

    public float GetRightPosition()
    {
        return total_width + transform.localPosition.x;
    }

    public float GetOneWidth()
    {
        return total_width / keta_count;
    }

    public UISprite[] GetNumSprites()
    {
        return spr_num;
    }
}
