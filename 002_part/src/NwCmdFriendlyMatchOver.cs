/*
 * Sends the result of a friendly match against another user and applies the reply. ExecCmd sends
 * the opponent's user id, both scores from LdbGame, a random code from LdbGame.MakeRandomCode and
 * four goal arrays. MakeData passes the reply's "data" object to LdbUser.GameOverForFriendlyMatch
 * and reads the mission clear flag from "01". MakeHashSource puts scalar parameters first and the
 * goal arrays after, and records the same order in hkeys.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using LitJson;

/// <summary>
/// フレンド対戦終了送信
/// </summary>
public class NwCmdFriendlyMatchOver : NwCmdBase
{

	/// <summary>
	/// Replaces -1 in goal_assists, so a -1 in the array passed on only means there were no goals.
	/// </summary>
	public const int NO_ASSIST = 99;

	//************************************
	// コンストラクタ
	//************************************

	public NwCmdFriendlyMatchOver (): base()
	{

	}

    public void ExecCmd( int _target_user_id, int[] goal_clocks, int[] goal_teams, int[] goal_scorers, int[] goal_assists )
    {
		// 初期化
		Init();

		SetIntParam( "aite_user_id",  _target_user_id);
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
        // Scores are read from LdbGame at call time, so they must be final before ExecCmd runs.
        SetIntParam( "score_1",       game.my_score   );
		SetIntParam( "score_2",       game.op_score   );

        SetStrParam("rand", game.MakeRandomCode());

		// An empty goal array is replaced by [-1], so a goalless match passes -1 for each of the
		// four arrays.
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
		
		// This runs before the empty check and edits the caller's array in place: {4, -1, 2}
		// becomes {4, 99, 2}.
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
        user.GameOverForFriendlyMatch(data["data"]);

        //　ミッションフラグ更新
        LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
        mission.SetMissionClearFlag((int)data["data"]["01"]);
        
        return 0;
    }
    
    /// <summary>
    /// Builds the hash source from six fixed values, then each scalar key from wwwParam, then array
    /// entries grouped as goal_clocks, goal_teams, goal_scorers and goal_assists. hkeys names each
    /// group once.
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
        hkeys += ",goal_clocks,goal_teams,goal_scorers,goal_assists";
        
        // Array entries get an encoded key and a raw value, which is the reverse of the scalar
        // pass above.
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
        
        // Drops the trailing "&" left by the last pair. The uid pair means the string is never
        // empty.
        if (0 < retv.Length)
        {
            retv = retv.Substring(0, retv.Length - 1);
        }
        
        return retv;
    }

}
