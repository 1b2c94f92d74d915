/*
 * Starts a league match. It sends the chosen rental player and its owner, the opponent's user id
 * from LdbGame, that rental's friendship points and the random code. The reply starts the game in
 * LdbUser and is kept for SetupOpponent.
 */
using LitJson;

/// <summary>
/// リーグ試合開始
/// </summary>
public class NwCmdLeague2Start : NwCmdBase
{
	JsonData _data;

	public NwCmdLeague2Start()
	{
	}

	public void ExecCmd()
	{
		Init();

		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		SetLongParam("rental_player_mng_id", user.Rental_player_mng_id);
		SetIntParam("rental_user_id", user.Rental_user_id);
		SetIntParam("aite_user_id", game.op_team_info.user_id);
		LdbRentalList rental = LDBManager.Instance.GetTable<LdbRentalList>();
		// Looks up the rental by the same management id sent above, so the points belong to that
		// player.
		SetIntParam("friendship_point", rental.SearchByMngId(user.Rental_player_mng_id).friendship_point);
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
	/// Reads the reply saved by MakeData, so it only works after a successful response.
	/// </summary>
	public void SetupOpponent()
	{
		LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
		table.SetupOpponentPlayers_League2(_data["data"]);
		table.SetupOpponentTeamInfo_League2(_data["data"]);
	}
}
