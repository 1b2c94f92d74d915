/*
 * Styles an area's intrusion tag from a stage's notice and battle info. A notice gives a blue tag
 * and a battle gives a red one; with neither, the sprite and label keep their current values.
 */
using UnityEngine;

public class PenetrateEventAreaInfo : MonoBehaviour {

    [SerializeField]
    private UISprite frameSprite;
    [SerializeField]
    private UILabel penetrateLabel;

    public void Init( LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.NOTICE_INFO noticeInfo, LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.BATTLE_INFO battleInfo )
    {
        if( noticeInfo != null )
        {
            frameSprite.spriteName = "WT_area_rannyu_tag_blue";
            penetrateLabel.text = "乱入予告";
        }
        // This is checked after the notice, so when both are given the red battle styling
        // overwrites the blue notice styling.
        if( battleInfo != null )
        {
            frameSprite.spriteName = "WT_area_rannyu_tag_red";
            penetrateLabel.text = "乱入発生中!";
        }
    }
}
