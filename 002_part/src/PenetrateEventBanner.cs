/*
 * Fills an event banner with its start, end and publish-end times and hides the ranking button
 * when the event has no ranking. It also hides the holding marker when the user's current time
 * falls outside the event term. Init stores the event and an optional callback for the two click
 * handlers. The ranking click selects this event and switches to the ranking sequence. The detail
 * click passes the event to the callback.
 */
using UnityEngine;
using System;

public class PenetrateEventBanner : MonoBehaviour {

    [SerializeField]
    private GameObject rankingButton;
    [SerializeField]
    private GameObject holdingEvent;

    [SerializeField]
    private UILabel eventStartTime;
    [SerializeField]
    private UILabel eventEndTime;
    [SerializeField]
    private UILabel terminationTime;

    /// <summary>
    /// The arguments are month, day, the weekday character, then zero-padded hour and minute. A
    /// string argument ignores the ddd format and prints as-is, so a Tuesday start at 9:05 reads
    /// like 3月5日(火)09:05.
    /// </summary>
    private const string startTimeFormat = "{0}月{1}日({2:ddd}){3:00}:{4:00}";
    private const string endTimeFormat = "~{0}月{1}日({2:ddd}){3:00}:{4:00}";
    private const string terminationTimeFormat = "掲載終了   {0}月{1}日({2:ddd}){3:00}:{4:00}";

    private LdbPenetrateEvent.EVENT_DETAIL_INFO eventInfo;
    private Action<LdbPenetrateEvent.EVENT_DETAIL_INFO> onClickEventDetail;

    /// <summary>
    /// This is indexed by (int)DayOfWeek, which runs from Sunday = 0 to Saturday = 6, so the order
    /// must stay Sunday-first.
    /// </summary>
    private string[] dayOfWeek = { "日", "月", "火", "水", "木", "金", "土" };

    public void Init( LdbPenetrateEvent.EVENT_DETAIL_INFO eventInfo, Action<LdbPenetrateEvent.EVENT_DETAIL_INFO> onClickEventDetail = null )
    {
        // This only hides the button; nothing here shows it again if Init is called with a
        // different event.
        if( !eventInfo.exist_ranking )
        {
            rankingButton.SetActive( false );
        }

        DateTime start = eventInfo.event_term.start;
        DateTime end = eventInfo.event_term.end;
        DateTime term = eventInfo.publish_end_date;
        eventStartTime.text = string.Format( startTimeFormat, start.Month, start.Day, dayOfWeek[(int)start.DayOfWeek], start.Hour, start.Minute );
        eventEndTime.text = string.Format( endTimeFormat, end.Month, end.Day, dayOfWeek[(int)end.DayOfWeek], end.Hour, end.Minute );
        terminationTime.text = string.Format( terminationTimeFormat, term.Month, term.Day, dayOfWeek[(int)term.DayOfWeek], term.Hour, term.Minute );

        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        // The term check uses the user table's notion of now rather than the device clock.
        if( !eventInfo.event_term.InTerm( user.GetNow() ) )
        {
            holdingEvent.SetActive( false );
        }

        this.eventInfo = eventInfo;
        this.onClickEventDetail = onClickEventDetail;
    }

    private void OnClickRanking()
    {
        LdbPenetrateEvent events = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        // The ranking screen takes the selected event id and its mode from shared state, so both
        // must be set before the sequence change.
        events.SelectedEventId = eventInfo.event_id;
        ui_event_ranking.mode = ui_event_ranking.Mode.Penetrate;
        
        SequenceManager.Instance.ChangeSequence( "ui_event_ranking", false, true );
    }

    private void OnClickEventDetail()
    {
        // The callback defaults to null, and eventInfo is null until Init runs, so clicks before
        // then or without a callback do nothing.
        if( onClickEventDetail != null && eventInfo != null )
        { 
            onClickEventDetail( eventInfo );
        }
    }
}
