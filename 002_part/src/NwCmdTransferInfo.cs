/*
 * Fetches the transfer id and stores the reply's "00" value as text in LdbUser.Transfer_id.
 */
using LitJson;

/// <summary>
/// 引継ぎID取得
/// </summary>
public class NwCmdTransferInfo : NwCmdBase
{
	public NwCmdTransferInfo()
	{
	}

	public void ExecCmd()
	{
		Init();
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.Transfer_id = data["data"]["00"].ToString();
		return 0;
	}
}
