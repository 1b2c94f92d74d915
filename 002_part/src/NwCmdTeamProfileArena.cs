/*
 * Requests a user's arena team profile for one match number. The reply goes to
 * LdbProfile.ResponseTeamProfileArena along with both request values.
 */
using UnityEngine;
using LitJson;

public class NwCmdTeamProfileArena : NwCmdBase 
{
  private int target_user_id = -1;
  private int match_number = -1;
  
	public NwCmdTeamProfileArena()
	{
	}
  public void ExecCmd( int _tgt_user_id , int _match_number )
  {
    // Both values are stored before sending, because MakeData runs later and needs them to file
    // the reply. They stay -1 until this runs.
    target_user_id = _tgt_user_id;
    match_number = _match_number;
    Init();
    SetIntParam("user_id", target_user_id );
    SetIntParam("match_number", match_number );
    Exec();
  }
	protected override int MakeData( JsonData data )
  {
		LdbProfile ldb = LDBManager.Instance.GetTable<LdbProfile>();
    ldb.ResponseTeamProfileArena( data[ "data" ] , target_user_id , match_number );
    return 0 ;
  }
}
