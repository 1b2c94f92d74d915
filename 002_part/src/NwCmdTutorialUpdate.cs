/*
 * Reports tutorial progress read from LdbTutorial. MakeData returns 0 without reading the reply,
 * so nothing local changes on success.
 */
using UnityEngine;
using LitJson;

public class NwCmdTutorialUpdate : NwCmdBase 
{
	public NwCmdTutorialUpdate()
	{
	}
	public void ExecCmd( )
  {
    Init();
    LdbTutorial ldb = LDBManager.Instance.GetTable<LdbTutorial>();
    SetIntParam( "first_tutorial_mode", (int)ldb.GetFirstTutorialMode() );
    // The value sent is last_update_guide_flag cast to int plus one, for example a flag value of 2
    // goes out as 3.
    SetIntParam( "guide_mode", (int)ldb.last_update_guide_flag +1);
    SetIntParam("team_type" , ldb.nw_selected_player );
    Exec();
  }
  
	protected override int MakeData( JsonData data )
  {
    return 0 ;
  }
}
