/*
 * Sends a trade id with a unique_id stamped on the first ExecCmd of this instance, so resending
 * through the same object reuses it. PlaybitManager handles the reply.
 */
using LitJson;

/// <summary>
/// TID (引き換えID) の送信
/// </summary>
public class NwCmdPlaybitSendTradeId : NwCmdBase
{
	string first_send_time = string.Empty;

	public NwCmdPlaybitSendTradeId()
	{
	}

	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

	public void ExecCmd(string tid)
	{
		Init();
		if (string.IsNullOrEmpty(first_send_time))
		{
			SetFirstSendTime();
		}
		SetStrParam("unique_id", first_send_time);
		SetStrParam("tid", tid);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		PlaybitManager.Instance.ResponseSendTradeId(data["data"]);
		return 0;
	}
}
