/*
 * Starts a world-tour match. ExecCmd gathers the area and stage, the TP use, the rental player,
 * the limited-quest choice, friendship points, the random code and whether the rental sits in the
 * deck, with a unique_id fixed on this instance's first send. The reply starts the game, sets the
 * opponent emblems and updates the penetrate event, and it is kept so SetupOpponent can build the
 * opponent.
 */
using LitJson;

/// <summary>
/// ワールドツアー試合開始
/// </summary>
public class NwCmdTourStart : NwCmdBase
{
	JsonData _data;
	string first_send_time = string.Empty;

	public NwCmdTourStart()
	{
	}

	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}

	public void ExecCmd()
	{
		Init();
		if (string.IsNullOrEmpty(first_send_time))
		{
			SetFirstSendTime();
		}
		SetStrParam("unique_id", first_send_time);

		LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
		SetIntParam("tp", table.use_tp);

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		SetLongParam("rental_player_mng_id", user.Rental_player_mng_id);
		SetIntParam("rental_user_id", user.Rental_user_id);
		// The area and stage from LdbGame go out as the two game ids.
		SetIntParam("game_id_1", table.area_id);
		SetIntParam("game_id_2", table.stage_id);

		// 限定クエストの選択 (guessed names: event_id and branch_number as the probability-info command sends them)
		LdbPenetrateEvent penetrate = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
		SetIntParam("event_id", penetrate.SelectedEventId);
		SetIntParam("branch_number", penetrate.SelectedBranchNumber);
		SetIntParam("use_tp", penetrate.SelectedUseTp);
		SetIntParam("use_pass", (int)penetrate.SelectedUsePass);

		LdbRentalList list_table = LDBManager.Instance.GetTable<LdbRentalList>();
		SetIntParam("friendship_point", list_table.SearchByMngId(user.Rental_player_mng_id).friendship_point);

		SetStrParam("rand", table.nw_random_code);

		// 貸出選手がデッキに入っているか
		LdbDeck deck_table = LDBManager.Instance.GetTable<LdbDeck>();
		int rental_in_deck = 0;
		long out_deck_my_player = 0;
		// -1 means no rental, so both values stay 0.
		if (user.Rental_player_mng_id != -1)
		{
			LdbDeck.Deck deck = deck_table.GetCurDeck();
			// Counts only if the current deck holds this very rental. For example, rental 500
			// placed in the deck in place of own player 42 sends 1 and 42.
			if (deck.deck_in_rental_player_mng_id == user.Rental_player_mng_id)
			{
				rental_in_deck = 1;
				out_deck_my_player = deck.deck_out_my_player_mng_id;
			}
		}
		SetIntParam("rental_in_deck", rental_in_deck);
		SetLongParam("out_deck_my_player", out_deck_my_player);

		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		_data = data;
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.GameStart(data["data"]);
		LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
		table.SetOpponentEmblems(data["data"]);
		LdbPenetrateEvent penetrate = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
		penetrate.ResponseTourStart(data["data"]);
		return 0;
	}

	/// <summary>
	/// Uses the reply saved in MakeData, so call it only after a successful start.
	/// </summary>
	public void SetupOpponent()
	{
		LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
		table.SetupOpponentPlayers(_data["data"], LdbGame.GameMode.WORLD_TOUR);
		table.SetupOpponentTeamInfo_WT_CUP(_data["data"], LdbGame.GameMode.WORLD_TOUR);
	}
}
