/*
 * Fetches master data in one request and feeds the same "data" node to three readers: the title
 * and filter masters in LdbMasterDatas, then LdbFriendEvent.
 */
using LitJson;

/// <summary>
/// マスターデータ取得 (称号、絞り込み、フレンドイベント)
/// </summary>
public class NwCmdMasterData : NwCmdBase
{
	public NwCmdMasterData()
	{
	}

	public void ExecCmd()
	{
		Init();
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbMasterDatas master = LDBManager.Instance.GetTable<LdbMasterDatas>();
		master.ResponseMasterForTitleMaster(data["data"]);
		master.ResponseMasterForFilterMaster(data["data"]);

		LdbFriendEvent friend_event = LDBManager.Instance.GetTable<LdbFriendEvent>();
		friend_event.ResponseMasterData(data["data"]);
		return 0;
	}
}
