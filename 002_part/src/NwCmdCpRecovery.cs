/*
 * Sends a CP recovery request with the item type, the number to use and the match type as ints,
 * then passes the reply's "data" node to LdbUser to apply.
 */
using LitJson;

/// <summary>
/// CP回復
/// </summary>
public class NwCmdCpRecovery : NwCmdBase
{
	/// <summary>
	/// CP を使う試合の種類
	/// </summary>
	public enum MATCH_TYPE
	{
		REPRESENT,
		COMPETITION,
		ARENA,
	}

	public NwCmdCpRecovery()
	{
	}

	public void ExecCmd(LdbUser.ItemId mode, int use_num, MATCH_TYPE match_type)
	{
		Init();
		// 使用するアイテムとその数
		SetIntParam("use_item_type", (int)mode);
		SetIntParam("use_item_num", use_num);
		// Sent as the enum's ordinal: REPRESENT 0, COMPETITION 1, ARENA 2.
		SetIntParam("match_type", (int)match_type);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.ResponseRecoveryCp(data["data"]);
		return 0;
	}
}
