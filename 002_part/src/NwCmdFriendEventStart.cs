/*
 * Starts a friend event match. ExecCmd checks for an entered event, works out whether a rental
 * player is in the current deck, and sends the unique_id, rental and event values. MakeData keeps
 * the whole reply in _data and updates the user through GameStart. SetupOpponent reads opponent
 * data from that stored reply, so it must be called only after MakeData has run.
 */
using UnityEngine;

using LitJson;

/// <summary>
/// フレンド対戦試合開始送信
/// </summary>
public class NwCmdFriendEventStart : NwCmdBase
{

	/// <summary>
	/// 通信初回時間
	/// 再通信時は初回の値を使い回す
	/// </summary>
	private string first_send_time = string.Empty;
	/// <summary>
	/// Holds the last reply for SetupOpponent. While it is still null, SetupOpponent throws a
	/// NullReferenceException.
	/// </summary>
	private JsonData _data = null;

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdFriendEventStart (): base()
	{

	}

	//************************************
	// 通信データをセットする
	//************************************
	
	public void SetFirstSendTime()
	{
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}
	
	public string GetFirstSendTime()
	{
		return first_send_time;
	}
	
	//-----------------------
	// 試合開始送信
	//-----------------------
	
	public void ExecCmd()
	{
		// Both values stay -1 unless the rental check below matches, so -1 is sent when no rental
		// player is used.
		int rental_player_mst_id = -1;
		long out_player_mng_id   = -1;
		int m_event_id = 0;

		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		LdbFriendEvent friend_event = LDBManager.Instance.GetTable<LdbFriendEvent>();

		if( null == friend_event.entried_event ||
		    0 >= friend_event.entried_event.event_id )
		{
			status           = NwCmdStatus.Finished;
			game.game_error_code = -1;
			return;
		}
		
		m_event_id = friend_event.entried_event.event_id;

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
		
		if( -1 != user.Rental_player_mng_id )
		{
			LdbDeck.Deck cur_deck = deck.GetCurDeck(); 
			// The rental counts only if the current deck holds the same rental management id the
			// user has. The out player id then comes from the current deck's
			// deck_out_my_player_mng_id.
			if(cur_deck.deck_in_rental_player_mng_id == user.Rental_player_mng_id)
			{
				rental_player_mst_id = user.Rental_player_mst_id;
				out_player_mng_id  = deck.GetCurDeck().deck_out_my_player_mng_id;
			}			
		}


		// 初期化
		Init();
		
		if( string.IsNullOrEmpty( first_send_time ) )
		{
			SetFirstSendTime();
		}

		SetStrParam( "unique_id", first_send_time );
		SetIntParam( "rental_player_mst_id", rental_player_mst_id );
		SetLongParam( "out_player_mng_id", out_player_mng_id );
		SetIntParam( "event_id",  	 m_event_id );
		Exec();
	}

	//************************************
	// データ処理
	//************************************

	protected override int MakeData(LitJson.JsonData data)
	{
		_data = data;
		
		// ユーザー情報
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.GameStart( data["data"] );
		return 0;
	}
	
	private void _setup_opponent( LitJson.JsonData json_data )
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		
		// Key "00" carries the error code. A value of 0 loads opponent players and team info into
		// LdbGame; any other value is copied into game_error_code instead.
		int game_error_code = (int)json_data["00"];
		
		// エラーじゃなかったら

		if( game_error_code == 0 )
		{
			// 対戦相手選手情報
			game.SetupOpponentPlayers_FriendEvent( json_data );
			// 対戦相手チーム情報、コールエリアデッキ情報
			game.SetupOpponentTeamInfo_FriendEvent( json_data );	
		}
		// エラーだったら
		else
		{
			game.game_error_code = game_error_code;
		}
	}
	// 対戦相手情報を更新
	public void SetupOpponent()
	{
		_setup_opponent( _data["data"] );
	}
}
