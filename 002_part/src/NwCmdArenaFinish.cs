/*
 * Sends finish_mode to end the arena and passes the reply's data to LdbArena. unique_id is set
 * once from the first send time and is then reused by later ExecCmd calls.
 */
using LitJson;

/// <summary>
/// アリーナ終了 (報酬受け取り)
/// </summary>
public class NwCmdArenaFinish : NwCmdBase
{
	string first_send_time = string.Empty;

	public NwCmdArenaFinish()
	{
	}

	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

	public void ExecCmd(int finish_mode)
	{
		Init();
		if (string.IsNullOrEmpty(first_send_time))
		{
			SetFirstSendTime();
		}
		SetStrParam("unique_id", first_send_time);
		SetIntParam("finish_mode", finish_mode);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbArena ldb_arena = LDBManager.Instance.GetTable<LdbArena>();
		ldb_arena.ResponseFinish(data["data"]);
		return 0;
	}
}
