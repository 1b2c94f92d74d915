/*
 * Requests an opponent's team profile for one friend-event match. The event, match and user ids
 * are kept in fields because the reply handler passes them to LdbProfile along with the data.
 */
using LitJson;

/// <summary>
/// フレンドイベントの対戦相手チームプロフィール
/// </summary>
public class NwCmdTeamProfileFriendEvent : NwCmdBase
{
	/// <summary>
	/// Stays -1 until ExecCmd runs.
	/// </summary>
	private int target_user_id = -1;
	private int event_id;
	private int match_number;

	public NwCmdTeamProfileFriendEvent()
	{
	}

	public void ExecCmd(int _event_id, int _match_number, int _tgt_user_id)
	{
		event_id = _event_id;
		match_number = _match_number;
		target_user_id = _tgt_user_id;

		Init();
		SetIntParam("event_id", event_id);
		SetIntParam("match_number", match_number);
		SetIntParam("user_id", target_user_id);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbProfile table = LDBManager.Instance.GetTable<LdbProfile>();
		table.ResponseTeamProfileFriendEvent(data["data"], event_id, match_number, target_user_id);
		return 0;
	}
}
