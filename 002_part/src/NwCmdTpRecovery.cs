/*
 * Recovers TP by spending the given item type and count, then lets LdbUser apply the reply's
 * "data" node.
 */
using LitJson;

/// <summary>
/// TP回復
/// </summary>
public class NwCmdTpRecovery : NwCmdBase
{
	public NwCmdTpRecovery()
	{
	}

	public void ExecCmd(LdbUser.ItemId mode, int use_num)
	{
		Init();
		// 使用するアイテムとその数
		SetIntParam("use_item_type", (int)mode);
		SetIntParam("use_item_num", use_num);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.ResponseRecoveryTp(data["data"]);
		return 0;
	}
}
