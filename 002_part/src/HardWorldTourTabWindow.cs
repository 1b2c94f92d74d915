/*
 * Reports this MyPageWindow as released exactly when the tutorial table's HWTRelease guide flag is
 * set.
 */
using UnityEngine;

public class HardWorldTourTabWindow : MyPageWindow
{
    void Start()
    {
    }

    protected override bool IsReleased()
    {
        LdbTutorial tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
        return tutorial.GetGuideFlag(LdbTutorial.GuideMode.HWTRelease);
    }
}
