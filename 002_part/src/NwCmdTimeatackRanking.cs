/*
 * Requests a time attack ranking page for an event, starting at start_position and marked with
 * user_ranking_flag. The reply's "data" node goes to LdbEventTimeAtack.ResponseTimeAtackRanking.
 */
using LitJson;

public class NwCmdTimeatackRanking : NwCmdBase 
{
	public NwCmdTimeatackRanking()
	{
	}
	
	public void ExecCmd( int _event_id, int _start_position , int _user_ranking_flag )
	{
		  Init();
          SetIntParam( "event_id" , _event_id ); 
          SetIntParam( "start_position" , _start_position ); 
          SetIntParam( "user_ranking_flag" , _user_ranking_flag ); 
          Exec();
	}

	protected override int MakeData( JsonData data )
    {
        LdbEventTimeAtack ldb = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
        ldb.ResponseTimeAtackRanking( data["data"] ); 
        return 0 ;
    }

}
