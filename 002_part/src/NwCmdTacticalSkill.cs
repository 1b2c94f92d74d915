/*
 * Requests tactical skill data with no parameters and hands the reply's "data" member to
 * LdbTacticalSkill.ResponseTacticalSkill.
 */
using LitJson;

public class NwCmdTacticalSkill : NwCmdBase
{
	public NwCmdTacticalSkill() {}

	public void ExecCmd() 
	{
		Init();
		Exec();
	}
	
	protected override int MakeData(JsonData data)
	{
		LdbTacticalSkill _table = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		_table.ResponseTacticalSkill(data["data"]);
		
		return 0;
	}	
}
