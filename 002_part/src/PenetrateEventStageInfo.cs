/*
 * Shows a blinking intrusion tag on a stage. Init applies notice or battle styling, end time and
 * texts only when the user's now lies strictly inside that term; a battle in term overrides a
 * notice. Each frame, Update fades the three labels by |sin| and alternates between a countdown to
 * endTime and the event name. If neither term applies, endTime and the texts keep their defaults.
 */
using UnityEngine;
using System;

public class PenetrateEventStageInfo : MonoBehaviour {

    [SerializeField]
    private UISprite frameSprite;
    [SerializeField]
    private UILabel penetrateLabel;
    [SerializeField]
    private UILabel timerLabel;
    [SerializeField]
    private UILabel eventNameLabel;

    /// <summary>
    /// This chooses countdown or name view and flips each time the frame counter wraps.
    /// </summary>
    private bool timerView = false;

    private string timerFormat;
    private string penetrateFormat;
    private string temeName;
    private DateTime endTime;

    private LdbUser myUser;

    public void Init( LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.NOTICE_INFO noticeInfo = null ,LdbPenetrateEvent.EVENT_INFO.AREA_INFO.STAGE_INFO.BATTLE_INFO battleInfo = null )
    {
        myUser = LDBManager.Instance.GetTable<LdbUser>();

        if ( noticeInfo != null 
          && noticeInfo.term.start < myUser.GetNow()
          && noticeInfo.term.end > myUser.GetNow() )
        {
            endTime = noticeInfo.term.end;
            penetrateFormat = "乱入予告";
            timerFormat = "あと {0}:{1:00}:{2:00}";
            temeName = noticeInfo.event_name;
            frameSprite.spriteName = "WT_stage_rannyu_tag_blue";
            frameSprite.type = UISprite.Type.Sliced;
        }

        if ( battleInfo != null
          && battleInfo.term.start < myUser.GetNow()
          && battleInfo.term.end > myUser.GetNow() )
        {
            endTime = battleInfo.term.end;
            penetrateFormat = "乱入発生中!";
            timerFormat = "残り {0}:{1:00}:{2:00}";
            temeName = battleInfo.event_name;
            frameSprite.spriteName = "WT_stage_rannyu_tag_red";
            frameSprite.type = UISprite.Type.Sliced;
        }
    }

    /// <summary>
    /// This is a frame counter used as degrees. It starts at 60, resets to 0 after passing 180, and
    /// flips the view at each reset, so every 181 frames alpha fades from 0 up to 1 and back.
    /// </summary>
    private int sin = 60;
    private void Update()
    {
        sin++;
        if ( sin > 180f ) { sin = 0; timerView = !timerView; }
        float a = Mathf.Abs( (float)System.Math.Sin( sin * System.Math.PI / 180 ) );
        penetrateLabel.color = new Color( 1f, 1f, 0f, a );
        eventNameLabel.color = new Color( 1f, 1f, 0f, a );
        timerLabel.color = new Color( 1f, 1f, 0f, a );

        // The countdown is measured against the user table's current time each frame.
        TimeSpan term = endTime - myUser.GetNow();
        if ( timerView )
        {
            penetrateLabel.gameObject.SetActive( true );
            timerLabel.gameObject.SetActive( true );
            eventNameLabel.gameObject.SetActive( false );

            penetrateLabel.text = penetrateFormat;
            // Days are folded into hours and clamped to 0..999, so 1 day 3:05:09 shows 27:05:09.
            // Minutes and seconds are floored at 0, so a passed end time shows 0:00:00.
            int hour = term.Hours + term.Days * 24;
            hour = Math.Min( hour, 999 );
            hour = Math.Max( hour, 0 );
            int minuit = Math.Max( term.Minutes, 0 );
            int second = Math.Max( term.Seconds, 0 );
            timerLabel.text = string.Format( timerFormat, hour, minuit, second );
        }
        else
        {
            penetrateLabel.gameObject.SetActive( false );
            timerLabel.gameObject.SetActive( false );
            eventNameLabel.gameObject.SetActive( true );

            eventNameLabel.text = temeName;
        }

    }
}
