/*
 * Requests raid status for one target type and hands the reply's "data" member to the LdbEventRaid
 * table.
 */
using LitJson;

public class NwCmdRaidStatus : NwCmdBase
{
	public NwCmdRaidStatus()
	{
	}

	public void ExecCmd(int target_type)
	{
		Init();
		SetIntParam("target_type", target_type);
		Exec();
	}
	protected override int MakeData(JsonData data)
	{
		LdbEventRaid _table = LDBManager.Instance.GetTable<LdbEventRaid>();
		_table.ResponseRaidStatus(data["data"]);

		return 0;
	}
}
