/*
 * Sends the result of a friend event match and applies the reply. ExecCmd reads the entered event
 * from LdbFriendEvent and stops with game_error_code -1 if there is none; otherwise it fills the
 * request parameters and calls Exec. MakeData hands the reply's "data" object to the user, mission
 * and friend event tables. MakeHashSource rebuilds the parameters as a query string with scalar
 * parameters first and the five arrays after, and writes the matching key order into hkeys.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using LitJson;

/// <summary>
/// フレンド対戦終了送信
/// </summary>
public class NwCmdFriendEventOver : NwCmdBase
{

	/// <summary>
	/// Value written in place of -1 in goal_assists, so a -1 in the assist array passed on only
	/// ever means the array was empty.
	/// </summary>
	public const int NO_ASSIST = 99;

	/// <summary>
	/// 通信初回時間
	/// 再通信時は初回の値を使い回す
	/// </summary>
	private string first_send_time = string.Empty;


	//************************************
	// コンストラクタ
	//************************************

	public NwCmdFriendEventOver (): base()
	{

	}

	//************************************
	// 通信データをセットする
	//************************************
	
	public void SetFirstSendTime()
	{
		// The Unix time string becomes the request's unique_id. It is set only while
		// first_send_time is empty, and nothing in this class empties it again, so every later
		// ExecCmd on the same instance reuses the first value.
		first_send_time = NetworkManager.GetUnixTime().ToString();
	}
	
	public string GetFirstSendTime()
	{
		return first_send_time;
	}
	
	//-----------------------
	// 試合終了送信
	//-----------------------
	
	public void ExecCmd( int money, int exp, int[] get_stock_number,
	                     float defence_change_value, int combo_max, int defence_break_max,
	                     int my_score, int op_score, int[] goal_clocks, int[] goal_teams, 
	                     int[] goal_scorers, int[] goal_assists)
	{
		LdbGame game                 = LDBManager.Instance.GetTable<LdbGame>();
		LdbFriendEvent friend_event  = LDBManager.Instance.GetTable<LdbFriendEvent>();
		int m_event_id = 0;

		//イベントに入っているか確認
		if( null == friend_event.entried_event ||
			0 >= friend_event.entried_event.event_id )
		{
			// With no entered event, or an event_id of 0 or less, the command is marked Finished
			// and game_error_code is set to -1, without calling Init or Exec; callers must check
			// the error code.
			status           = NwCmdStatus.Finished;
			game.game_error_code = -1;
			return;
		}
		m_event_id = friend_event.entried_event.event_id;


		// 初期化
		Init();

		if( string.IsNullOrEmpty( first_send_time ) )
		{
			SetFirstSendTime();
		}

		SetStrParam( "unique_id", first_send_time );
		
		// An empty array is replaced by the single value -1 before it is passed on. For example, a
		// match with no stock picked up passes [-1] as get_stock_numbers, and the goal arrays
		// below follow the same rule.
		if( 0 == get_stock_number.Length)
		{
			get_stock_number = new int[] { -1 };
		}
		SetArrayParam( "get_stock_numbers", get_stock_number, true );
		
		SetIntParam( "score_1",      my_score );
		SetIntParam( "score_2",      op_score );
		SetIntParam( "money",        money );
		SetIntParam( "exp",          exp );
		SetFloatParam( "defence_change_value", defence_change_value );
		SetIntParam( "combo_max",         combo_max );
		SetIntParam( "defence_break_max", defence_break_max );
		SetIntParam( "event_id",  	 m_event_id );
		
		if( 0 == goal_clocks.Length)
		{
			goal_clocks = new int[] { -1 };
		}
		SetArrayParam( "goal_clocks", goal_clocks, true );
		
		if( 0 == goal_teams.Length)
		{
			goal_teams = new int[] { -1 };
		}
		SetArrayParam( "goal_teams", goal_teams, true );
		
		if( 0 == goal_scorers.Length)
		{
			goal_scorers = new int[] { -1 };
		}
		SetArrayParam( "goal_scorers", goal_scorers, true );
		
		// This runs before the empty check and writes into the caller's array, because arrays are
		// passed by reference: {7, -1} becomes {7, 99}.
		for( int i=0; i<goal_assists.Length; i++ )
		{
			if( -1 == goal_assists[i] )
			{
				goal_assists[i] = NO_ASSIST;
			}
		}
		if( 0 == goal_assists.Length)
		{
			goal_assists = new int[] { -1 };
		}
		SetArrayParam( "goal_assists", goal_assists, true );
		
		// 実行
		Exec();
	}

	//************************************
	// データ処理
	//************************************

    protected override int MakeData(LitJson.JsonData data)
    {
        // ユーザー情報
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        user.GameOver(data["data"]);

        // ミッション情報を更新
        LdbMission mission_info = LDBManager.Instance.GetTable<LdbMission>();
        mission_info.SetMissionClearFlag((int)data["data"]["07"]);
        
        //フレンドイベント
        LdbFriendEvent friend_event = LDBManager.Instance.GetTable<LdbFriendEvent>();
        friend_event.ResponseMatchOver(data["data"]);
        
        return 0;
    }
    
    /// <summary>
    /// Builds the hash source from the six fixed values, then each scalar parameter in wwwParam's
    /// enumeration order, then the array entries grouped by name. hkeys is rebuilt alongside it and
    /// names each group once, in the same order.
    /// </summary>
    public override string MakeHashSource( int uid, string cver, string atime, string device, string user_agent, string sid )
    {
        StringBuilder src = new StringBuilder();
        src.Append( "uid="        + NetworkManager.Encode(uid.ToString()) );
        src.Append( "&cver="      + NetworkManager.Encode(cver) );
        src.Append( "&atime="     + NetworkManager.Encode(atime) );
        src.Append( "&device="    + NetworkManager.Encode(device) );
        src.Append( "&User-Agent="+ NetworkManager.Encode(user_agent) );
        src.Append( "&sid="       + NetworkManager.Encode(sid) );
        src.Append( "&" );
        
        // ここで決めた順に hashキーを作る時もこの順にパラメータを入れる
        hkeys  = "uid,cver,atime,device,User-Agent,sid";
        
        // Keys containing "[" are skipped here and picked up by the name-matched passes below;
        // only keys from this pass are added to hkeys one by one.
        foreach( System.Collections.DictionaryEntry de in wwwParam )
        {
            string key = de.Key.ToString();
            if( !key.Contains( "[" ) )
            {
                src.Append( key + "=" + NetworkManager.Encode(de.Value.ToString()) + "&" );
                hkeys += "," + key;
            }
        }
        
        // ここで決めた順に hashキーを作る時もこの順にパラメータを入れる
        hkeys += ",get_stock_numbers,goal_clocks,goal_teams,goal_scorers,goal_assists";
        
        // The array passes encode the key and append the value as is, which is the reverse of the
        // scalar pass. Changing either side changes the hash source.
        foreach( System.Collections.DictionaryEntry de in wwwParam )
        {
            string key = de.Key.ToString();
            if( key.Contains( "get_stock_numbers" ) )
            {
                src.Append( NetworkManager.Encode(key) + "=" + de.Value.ToString() + "&" );
            }
        }
        
        foreach( System.Collections.DictionaryEntry de in wwwParam )
        {
            string key = de.Key.ToString();
            if( key.Contains( "goal_clocks" ) )
            {
                src.Append( NetworkManager.Encode(key) + "=" + de.Value.ToString() + "&" );
            }
        }
        
        foreach( System.Collections.DictionaryEntry de in wwwParam )
        {
            string key = de.Key.ToString();
            if( key.Contains( "goal_teams" ) )
            {
                src.Append( NetworkManager.Encode(key) + "=" + de.Value.ToString() + "&" );
            }
        }
        
        foreach( System.Collections.DictionaryEntry de in wwwParam )
        {
            string key = de.Key.ToString();
            if( key.Contains( "goal_scorers" ) )
            {
                src.Append( NetworkManager.Encode(key) + "=" + de.Value.ToString() + "&" );
            }
        }
        
        foreach( System.Collections.DictionaryEntry de in wwwParam )
        {
            string key = de.Key.ToString();
            if( key.Contains( "goal_assists" ) )
            {
                src.Append( NetworkManager.Encode(key) + "=" + de.Value.ToString() + "&" );
            }
        }
        
        string retv = src.ToString();
        
        // Every pair ends with "&", so the last character is cut. The string always starts with
        // the uid pair, so this check always passes.
        if (0 < retv.Length)
        {
            retv = retv.Substring(0, retv.Length - 1);
        }
        
        return retv;
    }

}
