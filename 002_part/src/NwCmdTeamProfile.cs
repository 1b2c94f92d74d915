/*
 * Requests another user's team profile by user_id. The reply's "data" node goes to
 * LdbProfile.ResponseTeamProfile together with the id that was asked for.
 */
using UnityEngine;
using LitJson;

public class NwCmdTeamProfile : NwCmdBase 
{
  private int target_user_id = -1;
  
	public NwCmdTeamProfile()
	{
	}
  public void ExecCmd( int tgt_user_id )
  {
    // The id is kept because MakeData runs later and passes it on with the reply. It stays -1
    // until ExecCmd is called.
    target_user_id = tgt_user_id;
    Init();
    SetIntParam("user_id", tgt_user_id);
    Exec();
  }
	protected override int MakeData( JsonData data )
  {
		LdbProfile ldb = LDBManager.Instance.GetTable<LdbProfile>();
    ldb.ResponseTeamProfile( data[ "data" ] , target_user_id );
    return 0 ;
  }
}
