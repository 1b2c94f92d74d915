/*
 * Sells a number of one item. A send time is stamped once per instance and goes out as unique_id,
 * so a repeated ExecCmd on the same object carries the same id.
 */
using LitJson;

/// <summary>
/// アイテム売却
/// </summary>
public class NwCmdItemSellSell : NwCmdBase
{
	string first_send_time = string.Empty;

	public NwCmdItemSellSell()
	{
	}

	/// <summary>
	/// Calling this directly replaces the stamp, so the next send gets a new unique_id.
	/// </summary>
	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

	public void ExecCmd(int item_id, int item_num)
	{
		Init();
		if (string.IsNullOrEmpty(first_send_time))
		{
			SetFirstSendTime();
		}
		SetStrParam("unique_id", first_send_time);
		SetIntParam("item_id", item_id);
		SetIntParam("item_num", item_num);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbItemShop ldb = LDBManager.Instance.GetTable<LdbItemShop>();
		ldb.ResponseItemSell(data["data"]);
		return 0;
	}
}
