/*
 * Fetches the rental player list for the level read from LdbUser at send time, and passes the
 * reply's "data" member to LdbRentalList.UpdateInfo.
 */
using LitJson;

public class NwCmdRentalPlayerList : NwCmdBase
{
	private JsonData data;
	public NwCmdRentalPlayerList() {}

	public void ExecCmd()
	{
		Init();

		LdbUser _user = LDBManager.Instance.GetTable<LdbUser>();
		int _level = _user.Level;

		SetIntParam("level", _level);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbRentalList _table = LDBManager.Instance.GetTable<LdbRentalList>();
		_table.UpdateInfo(data["data"]);

		return 0;
	}
}
