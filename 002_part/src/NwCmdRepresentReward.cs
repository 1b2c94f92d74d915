/*
 * Requests represent rewards for one event group id and hands the reply's "data" member to
 * LdbRepresent.ResponseRepresentReward.
 */
using LitJson;

public class NwCmdRepresentReward : NwCmdBase
{
	public NwCmdRepresentReward() {}

	public void ExecCmd(int event_group_id)
	{
		Init();
		SetIntParam("event_group_id", event_group_id);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbRepresent _table = LDBManager.Instance.GetTable<LdbRepresent>();
		_table.ResponseRepresentReward(data["data"]);

		return 0;
	}
}
