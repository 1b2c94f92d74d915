/*
 * Starts a friendly match against one user and sends the random code from LdbGame. The reply
 * starts the game in LdbUser and is kept so that SetupOpponent can fill in the opponent later.
 */
using LitJson;

/// <summary>
/// フレンドとの親善試合開始
/// </summary>
public class NwCmdFriendlyMatchStart : NwCmdBase
{
	JsonData _data;

	public NwCmdFriendlyMatchStart()
	{
	}

	public void ExecCmd(int aite_user_id)
	{
		Init();
		SetIntParam("aite_user_id", aite_user_id);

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
	/// Reads the reply that MakeData stored, so it needs a successful response first.
	/// </summary>
	public void SetupOpponent()
	{
		LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
		table.SetupOpponentPlayers_FriendlyMatch(_data["data"]);
		table.SetupOpponentTeamInfo_FriendlyMatch(_data["data"]);
	}
}
