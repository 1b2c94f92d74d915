/*
 * Requests represent history for one user id and hands the reply's "data" member to
 * LdbRepresent.ResponseRepresentHistory.
 */
using LitJson;

public class NwCmdRepresentHistory : NwCmdBase
{
	public NwCmdRepresentHistory() {}

	public void ExecCmd(int user_id)
	{
		Init();
		SetIntParam("user_id", user_id);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbRepresent _table = LDBManager.Instance.GetTable<LdbRepresent>();
		_table.ResponseRepresentHistory(data["data"]);

		return 0;
	}
}
