/*
 * Reports a retired match with its mode, two game ids, the opponent and both scores. The mode is
 * kept in a field so that the reply can be routed by it.
 */
using LitJson;

/// <summary>
/// 試合のリタイア
/// </summary>
public class NwCmdGameRetire : NwCmdBase
{
	// リーグ (LdbGame._setResultRetireLeague が 4 で送る) とアリーナは応答を各テーブルに渡す
	const int GAME_MODE_LEAGUE2 = 4;

	/// <summary>
	/// Set before sending because MakeData branches on it. For modes other than 4 and arena, the
	/// reply is not passed to any table.
	/// </summary>
	int game_mode;

	public NwCmdGameRetire()
	{
	}

	public void ExecCmd(int _game_mode, int game_id_1, int game_id_2, int aite_user_id, int score_1, int score_2)
	{
		game_mode = _game_mode;
		Init();
		SetIntParam("game_mode", game_mode);
		SetIntParam("game_id_1", game_id_1);
		SetIntParam("game_id_2", game_id_2);
		SetIntParam("aite_user_id", aite_user_id);
		SetIntParam("score_1", score_1);
		SetIntParam("score_2", score_2);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		if (game_mode == GAME_MODE_LEAGUE2)
		{
			LdbLeague2 league2 = LDBManager.Instance.GetTable<LdbLeague2>();
			league2.ResponseRetire(data["data"]);
		}
		else if (game_mode == (int)LdbGame.GameMode.ARENA)
		{
			LdbArena arena = LDBManager.Instance.GetTable<LdbArena>();
			arena.ResponseRetire(data["data"]);
		}
		return 0;
	}
}
