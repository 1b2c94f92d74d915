/*
 * Holds the inspector references for a raid boss break popup's close button and content parts, and
 * clicking close simply closes the popup.
 */
using UnityEngine;

public class EventRaidBossBreakPopupBase : SeqPopup
{
    public Transform tr_close_button;
    public Transform tr_contents_root;
    public Transform tr_title;
    public Transform tr_comment;
    public Transform tr_break_count;
    public Transform tr_gacha_point;
    public Transform tr_breaker;
    public Transform tr_breakers;

    void OnClickClose()
    {
        Close();
    }
}
