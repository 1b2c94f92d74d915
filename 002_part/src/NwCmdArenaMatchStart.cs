using LitJson;

/// <summary>
/// アリーナ試合開始
/// </summary>
public class NwCmdArenaMatchStart : NwCmdBase
{
	/// <summary>
	/// Raw response, kept until SetupOpponent is called.
	/// </summary>
	JsonData _data;

	public NwCmdArenaMatchStart()
	{
	}

	public void ExecCmd()
	{
		Init();

		// 次の対戦相手はアリーナのテーブルから
		LdbArena ldb_arena = LDBManager.Instance.GetTable<LdbArena>();
		SetIntParam("aite_user_id", ldb_arena.NextMatch.opponent.user_id);

		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		SetStrParam("rand", game.nw_random_code);

		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		_data = data;
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.GameStart(data["data"]);
		return 0;
	}

	/// <summary>
	/// Call this only after MakeData has stored a response. A result code other than 0 in "00"
	/// is only stored as the game error code.
	/// </summary>
	public void SetupOpponent()
	{
		JsonData json_data = _data["data"];
		LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
		int ret = (int)json_data["00"];
		if (ret == 0)
		{
			table.SetupOpponentPlayers_Arena(json_data);
			table.SetupOpponentTeamInfo_Arena(json_data);
		}
		else
		{
			table.game_error_code = ret;
		}
	}
}
