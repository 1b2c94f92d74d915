/*
 * Starts a represent match by sending the joined event, its adversary and cp cost, the rental
 * player and its friendship points, and the random code. MakeData keeps the response and updates
 * the user table. SetupOpponent later reads result code "14" from the kept response. On 0 it sets
 * up opponent players and team info; otherwise it records the code as game_error_code.
 */
using UnityEngine;

public class NwCmdRepresentStart : NwCmdBase
{

	private LitJson.JsonData _data;
	public NwCmdRepresentStart()
	{
	}

	public void ExecCmd()
	{
		Init();

		LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();
		SetIntParam("event_id",		  represent.JoinedEventId);
		SetIntParam("aite_user_id",   represent.represent_datas[represent.JoinedEventId].cur_adversary);
		SetIntParam("cp",             represent.represent_datas[represent.JoinedEventId].use_cp);

		//レンタル選手の情報セット
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		SetLongParam("rental_player_mng_id", user.Rental_player_mng_id);
		SetIntParam("rental_user_id", user.Rental_user_id);

		LdbRentalList rentallist = LDBManager.Instance.GetTable<LdbRentalList>();
		int point = rentallist.SearchByMngId(user.Rental_player_mng_id).friendship_point;
		SetIntParam("friendship_point", point);

		{
			LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
			SetStrParam("rand", game.nw_random_code);
			Exec();
		}
	}

	protected override int MakeData(LitJson.JsonData data)
	{
		// Stored for SetupOpponent. Calling SetupOpponent before this throws on _data["data"],
		// because _data is still null.
		_data = data;

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.GameStart(data["data"]);

		return 0;
	}

	private void _setup_opponent(LitJson.JsonData json_data)
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();

		int retValue = (int)json_data["14"];

		if (retValue == 0)
		{
			//正常レスポンス

			//プレイヤーキャラのセットアップ
			game.SetupOpponentPlayers_Represent(json_data, LdbGame.GameMode.REPRESENT);

			//エンブレムと必殺技のセットアップ
			game.SetupOpponentTeamInfo_Represent(json_data);

		}
		else
		{
			//エラーレスポンス
			game.game_error_code = retValue;
		}
	}

	public void SetupOpponent()
	{
		_setup_opponent(_data["data"]);
	}
}
