/*
 * Requests represent ranking for an event id and a user id, then hands the reply's "data" member
 * to LdbRepresent.ResponseRepresentRank.
 */
using LitJson;

public class NwCmdRepresentRank : NwCmdBase
{
	public NwCmdRepresentRank() {}

	public void ExecCmd(int event_id, int user_id)
	{
		Init();
		SetIntParam("event_id", event_id);
		SetIntParam("user_id", user_id);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbRepresent _table = LDBManager.Instance.GetTable<LdbRepresent>();
		_table.ResponseRepresentRank(data["data"]);

		return 0;
	}
}
