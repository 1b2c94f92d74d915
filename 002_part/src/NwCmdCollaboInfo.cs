/*
 * Requests the collaboration info with no parameters and hands the reply's "data" node to the
 * LdbCollaboration table.
 */
using LitJson;

/// <summary>
/// コラボ情報取得
/// </summary>
public class NwCmdCollaboInfo : NwCmdBase
{
	public NwCmdCollaboInfo()
	{
	}

	public void ExecCmd()
	{
		Init();
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbCollaboration ldb = LDBManager.Instance.GetTable<LdbCollaboration>();
		ldb.ResponseCollaboInfo(data["data"]);
		return 0;
	}
}
