/*
 * Sends a delete request for one player's study-abroad entry with LdbGame.nw_random_code as rand,
 * then passes the reply's "data" member to LdbMyPlayer.StudyResultDeleteUpdate.
 */
using LitJson;

public class NwCmdStudyAbroadDataDelete : NwCmdBase
{
	public NwCmdStudyAbroadDataDelete() {}
	
	public void ExecCmd(long plyId, int saId)
	{
		Init();

		SetLongParam("player_mng_id", plyId);
		SetIntParam("studyabroad_id", saId);

		LdbGame _game = LDBManager.Instance.GetTable<LdbGame>();
		SetStrParam("rand", _game.nw_random_code);

		Exec();
	}
	
	protected override int MakeData(JsonData data)
	{		
		LdbMyPlayer _table = LDBManager.Instance.GetTable<LdbMyPlayer>();
		_table.StudyResultDeleteUpdate(data["data"]);
		
		return 0;
	}
}
