/*
 * Registers the given player_mng_id for the arena and passes the reply's data to LdbArena.
 * unique_id is fixed at the first send time, so every later ExecCmd reuses it.
 */
using LitJson;

/// <summary>
/// アリーナ参加登録
/// </summary>
public class NwCmdArenaEntry : NwCmdBase
{
	string first_send_time = string.Empty;

	public NwCmdArenaEntry()
	{
	}

	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

	public void ExecCmd(long player_mng_id)
	{
		Init();
		if (string.IsNullOrEmpty(first_send_time))
		{
			SetFirstSendTime();
		}
		SetStrParam("unique_id", first_send_time);
		SetLongParam("player_mng_id", player_mng_id);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbArena ldb_arena = LDBManager.Instance.GetTable<LdbArena>();
		ldb_arena.ResponseEntry(data["data"]);
		return 0;
	}
}
