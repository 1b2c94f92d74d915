/*
 * Before the one-button popup closes, sends StartMission1 to the clipped view panel under
 * WindowPanel.
 */
using UnityEngine;

public class MyPageTutorialPopupForBeginner : OneButtonPopup
{
    protected override void TouchButton()
    {
        GameObject gameObject = GameObject.Find("WindowPanel").transform.Find("UIPanel (Clipped View)").gameObject;
        gameObject.SendMessage("StartMission1");
        base.TouchButton();
    }
}
