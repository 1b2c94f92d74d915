/*
 * Sends one skill_unlock_id to unlock a tactical skill, then hands the reply's "data" node to
 * LdbTacticalSkill.ResponseUnLockSkill.
 */
using LitJson;

public class NwCmdTacticalSkillUnLockSkill : NwCmdBase 
{
	public NwCmdTacticalSkillUnLockSkill()
	{
	}
	
	public void ExecCmd( int skill_unlock_id)
	{
		  Init();
          SetIntParam( "skill_unlock_id" , skill_unlock_id ); 
          Exec();
	}

	
	protected override int MakeData( JsonData data )
    {
        LdbTacticalSkill ldb = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        ldb.ResponseUnLockSkill( data["data"] ); 
        return 0 ;
    }
	
}
