/*
 * Starts a cup match and keeps the response for a later opponent setup. ExecCmd sends the TP to
 * spend, the rental player and its owner, the area and stage ids as game ids, and that rental
 * player's friendship point from the rental list. It also sends the random code, whether the
 * rental player sits in the current deck, and a fixed regulation flag of 1. MakeData stores the
 * response in _data and passes its data node to the user table and to the game table's opponent
 * emblems. SetupOpponent reads the stored node, so it must follow MakeData.
 */
using LitJson;
using System;

/// <summary>
/// カップ戦開始
/// </summary>

public class NwCmdCupStart : NwCmdBase
{	
	JsonData _data;
	
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdCupStart()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
        Init();

        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        SetIntParam("tp", table.use_tp);

        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        //貸出パーティなら
        SetLongParam("rental_player_mng_id", user.Rental_player_mng_id);
        SetIntParam("rental_user_id", user.Rental_user_id);
        SetIntParam("game_id_1", table.area_id);
        SetIntParam("game_id_2", table.stage_id);

        //この貸出プレイヤーの信頼度を取得する
        LdbRentalList list_table = LDBManager.Instance.GetTable<LdbRentalList>();
        int friendship_point;
		LdbRentalList.RentalPlayer rental_player = list_table.SearchByMngId(user.Rental_player_mng_id);
        friendship_point = rental_player.friendship_point;
        SetIntParam("friendship_point", friendship_point);

        //ランダム
        SetStrParam("rand", table.nw_random_code);

        //レンタル出力
        LdbDeck deck_table = LDBManager.Instance.GetTable<LdbDeck>();
        int rental_in_deck = 0;
        long out_deck_my_player = 0;
        // A mng id of -1 leaves both values at 0. When the current deck's rental slot holds the
        // user's rental player, rental_in_deck becomes 1 and the own player moved out of the deck
        // for it is sent.
        if (user.Rental_player_mng_id != -1)
        {
            LdbDeck.Deck deck = deck_table.GetCurDeck();
            if (deck.deck_in_rental_player_mng_id == user.Rental_player_mng_id)
            {
                rental_in_deck = 1;
                out_deck_my_player = deck_table.GetCurDeck().deck_out_my_player_mng_id;
            }
        }
        SetIntParam("rental_in_deck", rental_in_deck);
        SetLongParam("out_deck_my_player", out_deck_my_player);
		
		// ウォークスルーチュートリアル（パーフェクトチュートリアル）
		Int32 is_perfect_tuto_page = 1;		
		SetIntParam("leguration_check_flag", is_perfect_tuto_page);
		
        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
		_data = data;
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        user.GameStart(data["data"]);
        LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
        table.SetOpponentEmblems(data["data"]);
        return 0;
    }
	
	
	/// <summary>
	/// Loads opponent players and team info in cup mode from the stored response node.
	/// </summary>
	void _setup_opponent(JsonData json_data)
	{
		LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
		table.SetupOpponentPlayers(json_data, LdbGame.GameMode.CUP);
        table.SetupOpponentTeamInfo_WT_CUP(json_data, LdbGame.GameMode.CUP);

		
	}
	public void SetupOpponent()
	{
		_setup_opponent(_data["data"]);
	}
}
