/*
 * Sends a skill id and an EX slot index, then hands the reply's "data" node to
 * LdbTacticalSkill.ResponseSetSkillToExSlot to update the local skill table.
 */
using LitJson;

public class NwCmdTacticalSkillSetSkillToExSlot : NwCmdBase 
{
	public NwCmdTacticalSkillSetSkillToExSlot()
	{
	}
	
	public void ExecCmd( int skill_id , int slot_index  )
	{
		  Init();
          SetIntParam( "skill_id" , skill_id ); 
          SetIntParam( "slot_index" , slot_index ); 
          Exec();
	}

	
	protected override int MakeData( JsonData data )
    {
        LdbTacticalSkill ldb = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        ldb.ResponseSetSkillToExSlot( data["data"] ); 
        return 0 ;
    }
	
}
