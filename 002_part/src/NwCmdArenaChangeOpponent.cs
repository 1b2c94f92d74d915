/*
 * Requests a new arena opponent and passes the reply's data to LdbArena. The first send time is
 * kept as unique_id, so repeating ExecCmd sends an identical value.
 */
using LitJson;

/// <summary>
/// アリーナ対戦相手の変更
/// </summary>
public class NwCmdArenaChangeOpponent : NwCmdBase
{
	string first_send_time = string.Empty;

	public NwCmdArenaChangeOpponent()
	{
	}

	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

	public void ExecCmd()
	{
		Init();
		if (string.IsNullOrEmpty(first_send_time))
		{
			SetFirstSendTime();
		}
		SetStrParam("unique_id", first_send_time);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbArena ldb_arena = LDBManager.Instance.GetTable<LdbArena>();
		ldb_arena.ResponseChangeOpponent(data["data"]);
		return 0;
	}
}
