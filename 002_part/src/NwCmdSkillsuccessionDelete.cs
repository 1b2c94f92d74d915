/*
 * Sends a skill-succession delete request for a player id and a skill set id, adds
 * LdbGame.nw_random_code as rand, and passes the reply's "data" member to
 * LdbMyPlayer.SkillDeleteUpdate.
 */
using LitJson;

public class NwCmdSkillsuccessionDelete : NwCmdBase
{
	public NwCmdSkillsuccessionDelete() {}

	public void ExecCmd(long player_mng_id, int skill_set_id)
	{
		Init();
		SetLongParam("skill_succession_delete_player_mng_id", player_mng_id);
		SetIntParam("skill_set_id", skill_set_id);
		
		LdbGame _game = LDBManager.Instance.GetTable<LdbGame>();
		SetStrParam("rand", _game.nw_random_code);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbMyPlayer _table = LDBManager.Instance.GetTable<LdbMyPlayer>();
		_table.SkillDeleteUpdate(data["data"]);

		return 0;
	}
}
