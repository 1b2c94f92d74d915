/*
 * Starts a league match. It sends the rental player's management id and owner from LdbUser, the
 * opponent from LdbGame, and that rental player's friendship point from LdbRentalList. MakeData
 * ignores the reply.
 */
using UnityEngine;
using LitJson;

public class NwCmdLeagueStart : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLeagueStart()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public	void	ExecCmd()
	{
		Init();

		LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();
		LdbUser	ldb = LDBManager.Instance.GetTable<LdbUser>();
		SetLongParam("rental_player_mng_id", ldb.Rental_player_mng_id);
		SetIntParam("rental_user_id", ldb.Rental_user_id);
		SetIntParam("aite_user_id", ldb_game.op_team_info.user_id);
		LdbRentalList ldb_rental = LDBManager.Instance.GetTable<LdbRentalList>();
		// Reads the friendship point of the rental list entry whose management id matches the one
		// sent above.
		int	friendship_point = ldb_rental.SearchByMngId(ldb.Rental_player_mng_id).friendship_point;
		SetIntParam("friendship_point", friendship_point);
		
		Exec();
	}
		
	protected	override	int		MakeData( LitJson.JsonData data )
	{
		return 0;
	}
}
