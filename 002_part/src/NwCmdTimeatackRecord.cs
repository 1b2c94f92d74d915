/*
 * Requests the time attack record for one event and stores the reply's "data" node through
 * LdbEventTimeAtack.ResponseTimeAtackRecord.
 */
using LitJson;

public class NwCmdTimeatackRecord : NwCmdBase 
{
	public NwCmdTimeatackRecord()
	{
	}
	
	public void ExecCmd( int _event_id )
	{
		  Init();
          // An event id of -1 means the current TimeAttack event, whose id is looked up through
          // LdbEvent.SearchEvent. Any other value is sent as given.
          if (_event_id == -1)
          {
        	  LdbEvent LdbEvent = LDBManager.Instance.GetTable<LdbEvent>();
              LdbEvent.EventInfo eventInfo = LdbEvent.SearchEvent(LdbEvent.Event_Type.TimeAttack);
              SetIntParam("event_id", eventInfo.event_id);
          }
          else
          {
              SetIntParam("event_id", _event_id);
          }

          Exec();
	}
	
	protected override int MakeData( JsonData data )
    {
        LdbEventTimeAtack ldb = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
        ldb.ResponseTimeAtackRecord( data["data"]); 
        return 0 ;
    }
}
