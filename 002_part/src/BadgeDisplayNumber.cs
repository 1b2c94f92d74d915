/*
 * Lets Badge re-run DisplayNumber setup by clearing is_init before Init.
 */
using UnityEngine;

public class BadgeDisplayNumber : DisplayNumber
{
    private void ReInit()
    {
        is_init = false;
        Init();
    }
}
