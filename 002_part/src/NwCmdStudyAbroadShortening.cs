/*
 * Sends a slot_id and gb_count, then sets the user's golden ball value from the reply's "01" entry
 * via LdbUser.SetGoldenBall.
 */
using LitJson;

public class NwCmdStudyAbroadShortening : NwCmdBase
{
	public NwCmdStudyAbroadShortening() {}
	
	public void ExecCmd(int id, int gbCount)
	{
		Init();
		SetIntParam("slot_id", id);
		SetIntParam("gb_count", gbCount);
		Exec();
	}
	
	protected override int MakeData(JsonData data)
	{
		int _gb = 0; // 消費黄金の塊
		_gb = (int)data["data"]["01"];

		//更新
		LdbUser _user = LDBManager.Instance.GetTable<LdbUser>();
		_user.SetGoldenBall (_gb);
		return 0;
	}
}
