/*
 * Builds the raid start request between Init and Exec: stamina cost, rental player, boss, boss
 * finder, friendship points and random code. MakeData keeps the response and passes it to the raid
 * and game tables. SetupOpponent later reads the kept response to set up opponent players and team
 * info, so it needs MakeData to have run first.
 */
using UnityEngine;

public class NwCmdRaidStart : NwCmdBase
{
	
	private LitJson.JsonData _data;
	public NwCmdRaidStart()
	{
	}

	public void ExecCmd()
	{
		Init();

		LdbEventRaid raid = LDBManager.Instance.GetTable<LdbEventRaid>();
		SetIntParam("bp", raid.use_bp);

		//レンタル選手の情報セット
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		SetLongParam("rental_player_mng_id", user.Rental_player_mng_id);
		SetIntParam("rental_user_id", user.Rental_user_id);

		//対戦相手の情報
		SetIntParam("raidboss_id", raid.GetRaidBossId());

		// Status is looked up for the same boss id sent above, so finder_id belongs to
		// raidboss_id.
		LdbEventRaid.RaidStatus status = raid.GetRaidStatus(raid.GetRaidBossId());

		SetIntParam("find_user_id", status.finder_id);

		LdbRentalList rentallist = LDBManager.Instance.GetTable<LdbRentalList>();
		// Friendship points come from the rental list entry whose mng id matches the rental player
		// id sent above.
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
		// Kept for SetupOpponent, which reads _data["data"]; until this runs _data is null.
		_data = data;
		LdbEventRaid raid = LDBManager.Instance.GetTable<LdbEventRaid>();
		raid.GameStart(data["data"]);

		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		game.SetOpponentEmblems(data["data"]);

		return 0;
	}

	private void _setup_opponent(LitJson.JsonData json_data)
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		//プレイヤーキャラのセットアップ
		game.SetupOpponentPlayers(json_data, LdbGame.GameMode.WORLD_TOUR);

		//エンブレムと必殺技のセットアップ
		game.SetupOpponentTeamInfo_WT_CUP(json_data, LdbGame.GameMode.RAID);
	}

	public void SetupOpponent()
	{
		_setup_opponent(_data["data"]);
	}

}
