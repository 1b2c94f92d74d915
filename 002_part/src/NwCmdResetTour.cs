/*
 * Sends a tour reset request tagged with a unique_id and passes the reply's "data" member to
 * LdbMyPage.UpdateResetTour.
 */
using LitJson;

public class NwCmdResetTour : NwCmdBase
{
	private string first_send_time = string.Empty;

	public NwCmdResetTour() {}

	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

	public void ExecCmd(int reset_target)
	{
		Init();
		// The time is stamped only on the first call, so repeated ExecCmd calls on one instance
		// reuse the same unique_id.
		if( string.IsNullOrEmpty(first_send_time) == true ) {
			SetFirstSendTime();
		}
		SetIntParam("reset_target", reset_target);
		SetStrParam("unique_id", first_send_time);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbMyPage _table = LDBManager.Instance.GetTable<LdbMyPage>();
		_table.UpdateResetTour(data["data"]);

		return 0;
	}

}
