/*
 * Sends a study-abroad over request for one slot_id with LdbGame.nw_random_code as rand, and
 * passes the reply's "data" member to LdbStudyAbroad.UpdateStudyAbroadOver.
 */
using LitJson;

public class NwCmdStudyAbroadOver : NwCmdBase
{
	public NwCmdStudyAbroadOver() {}
	
	public void ExecCmd(int slot_id)
	{
		Init();
		SetIntParam("slot_id", slot_id);
		
		LdbGame _game = LDBManager.Instance.GetTable<LdbGame>();
		SetStrParam("rand", _game.nw_random_code);
		Exec();
	}
	
	protected override int MakeData(JsonData data)
	{
		LdbStudyAbroad _table = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		_table.UpdateStudyAbroadOver(data["data"]);
		return 0;
	}
}
