/*
 * Sends one slot_unlock_id to unlock a tactical skill slot, then passes the reply's "data" node to
 * LdbTacticalSkill.ResponseUnLockSlot.
 */
using LitJson;

public class NwCmdTacticalSkillUnLockSlot : NwCmdBase 
{
    public NwCmdTacticalSkillUnLockSlot()
	{
	}
	
    public void ExecCmd( int slot_unlock_id )
	{
		  Init();
          SetIntParam( "slot_unlock_id" , slot_unlock_id ); 
          Exec();
	}

	
	protected override int MakeData( JsonData data )
    {
        LdbTacticalSkill ldb = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        ldb.ResponseUnLockSlot( data["data"] ); 
        return 0 ;
    }
	
}
