/*
 * Requests study-abroad info with no parameters and hands the reply's "data" member to
 * LdbStudyAbroad.GetInfoData.
 */
using LitJson;

public class NwCmdStudyAbroadInfo : NwCmdBase
{
	public NwCmdStudyAbroadInfo() {}
	
	public void ExecCmd()
	{
		Init();
		Exec();
	}
	
	protected override int MakeData(JsonData data)
	{		
		LdbStudyAbroad _table = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		_table.GetInfoData (data["data"]);
		
		return 0;
	}
}
