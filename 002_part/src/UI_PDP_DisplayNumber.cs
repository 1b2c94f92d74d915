/*
 * Offers the inherited SetNumber to callers under the name SetNum.
 */
using UnityEngine;

public class UI_PDP_DisplayNumber : DisplayNumber {
    public void SetNum(int num)
    {
        SetNumber(num);
    }
}
