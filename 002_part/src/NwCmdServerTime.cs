/*
 * Requests the server time and gives the same reply "data" member to LdbUser first, then to
 * AssetBundleManager.
 */
using LitJson;

public class NwCmdServerTime : NwCmdBase
{
	public NwCmdServerTime() {}

	public void ExecCmd()
	{
		Init();
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbUser _table = LDBManager.Instance.GetTable<LdbUser>();
		_table.ResponseServerTime(data["data"]);
		AssetBundleManager.Instance.ResponseServerTime(data["data"]);

		return 0;
	}
}
