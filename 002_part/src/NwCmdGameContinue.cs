/*
 * Asks to continue a game by spending the given item, sent as its int id, and hands the reply to
 * LdbGame.
 */
using LitJson;

/// <summary>
/// ゲームコンティニュー
/// </summary>
public class NwCmdGameContinue : NwCmdBase
{
	public NwCmdGameContinue()
	{
	}

	public void ExecCmd(LdbUser.ItemId item_id)
	{
		Init();
		// 消費するアイテム
		SetIntParam("item_id", (int)item_id);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		game.ResponseGameContinue(data["data"]);
		return 0;
	}
}
