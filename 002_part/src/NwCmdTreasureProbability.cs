/*
 * Requests the drop probabilities for one treasure box type and passes the reply's "data" node to
 * LdbUser.ResponseGetTreasureProbabilityt.
 */
using LitJson;

public class NwCmdTreasureProbability : NwCmdBase 
{
	public NwCmdTreasureProbability()
	{
	}
	
	public void ExecCmd( int event_id , int box_type  )
	{
		  Init();
          // The server-side names differ from the arguments: event_id is sent as treasure_ev_id
          // and box_type as treasure_type.
          SetIntParam( "treasure_ev_id" , event_id ); 
          SetIntParam( "treasure_type" , box_type ); 
          
          Exec();
	}

	
	protected override int MakeData( JsonData data )
    {
        LdbUser ldb = LDBManager.Instance.GetTable<LdbUser>();
		ldb.ResponseGetTreasureProbabilityt( data["data"] );
        return 0 ;
    }
	
}
