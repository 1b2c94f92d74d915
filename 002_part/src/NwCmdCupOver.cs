/*
 * Reports the end of a cup match to the server and builds its own hash source. ExecCmd fills in
 * the match results, a fixed friendship point of 100 and the random code, then sends the request.
 * MakeData passes the response's data node to the user table and its "07" value to the mission
 * table as the clear flag. MakeHashSource builds the string that is hashed for the request, and
 * hkeys lists its key names in the same order.
 */
using System.Collections;
using LitJson;

/// <summary>
/// カップ戦終了
/// </summary>
public class NwCmdCupOver : NwCmdTourOver
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdCupOver()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd(
        int[] get_stock_number, 
        int game_id_1, 
        int game_id_2, 
        int money,
        int exp,
        int event_item_id,
        int event_item_num,
        int score_1,
        int score_2,
		float defence_change_value,
		int combo_max,
		int defence_break_max,
		int clear_time,
		int goal_count
	)
    {
        Init();

        // An empty stock list is replaced by a single -1, so the array parameter always goes out
        // with at least one element.
        if (get_stock_number.Length == 0)
        {
            get_stock_number = new int[1] { -1 };
        }
        SetArrayParam("get_stock_number", get_stock_number, true);

		SetIntParam("game_id_1", game_id_1);
        SetIntParam("game_id_2", game_id_2);
        SetIntParam("friendship_point", 100);
		SetIntParam("money", money);
		SetIntParam("exp", exp);
		SetIntParam("score_1", score_1);
		SetIntParam("score_2", score_2);
		// The event item pair is sent only for a non-negative item id, so a negative id leaves
		// both keys out of the request.
		if (event_item_id >= 0)
		{
			SetIntParam("event_item_id", event_item_id);
			SetIntParam("event_item_num", event_item_num);
		}
		
		SetFloatParam("defence_change_value", defence_change_value);
		SetIntParam("combo_max", combo_max);
		SetIntParam("defence_break_max", defence_break_max);

		//試合スキップの際は、サーバから返却されたデフォルト値を使用する
		bool is_valid_clear_time = false;

		if (is_valid_clear_time)
		{
			if (0 >= clear_time)
			{
				clear_time = 90 * 60;
			}
			if (0 >= goal_count)
			{
				goal_count = LDBManager.Instance.GetTable<LdbGame>().my_team_info.score;	//自分の総得点
			}
			
		}
		SetIntParam("clear_time", clear_time);
		SetIntParam("goal_count", goal_count);		
	
        LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
        SetStrParam("rand", game.nw_random_code);

		Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        user.GameOver(data["data"]);
        LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
        mission.SetMissionClearFlag((int)data["data"]["07"]);

        return 0;
    }
    
    public override string MakeHashSource(int uid, string cver, string atime, string device, string user_agent, string sid)
    {
        // The fixed fields come first in a set order, each value passed through
        // NetworkManager.Encode and followed by '&'.
        string hashsource =
            "uid=" + NetworkManager.Encode(uid.ToString()) + "&" +
            "cver=" + NetworkManager.Encode(cver) + "&" +
            "atime=" + NetworkManager.Encode(atime) + "&" +
            "device=" + NetworkManager.Encode(device) + "&" +
            "User-Agent=" + NetworkManager.Encode(user_agent) + "&" +
            "sid=" + NetworkManager.Encode(sid) + "&";
        hkeys = "uid,cver,atime,device,User-Agent,sid";
        //リストの処理
        foreach (System.Collections.DictionaryEntry param in wwwParam)
        {
            string tmp_key = param.Key.ToString();
            // Keys containing '[' are left out of this pass. Only those that also contain
            // get_stock_number are added back by the second loop, after all the plain parameters.
            if (tmp_key.Contains("["))
            {
                continue;
            }
            hashsource += param.Key + "=" + NetworkManager.Encode(param.Value.ToString()) + "&";
            hkeys += "," + param.Key;
        }
        // Only the array's base name goes into hkeys. Each of its entries is appended below, with
        // the key encoded and the value left as it is.
        hkeys += ",get_stock_number";
        //リストの処理
        foreach (System.Collections.DictionaryEntry param in wwwParam)
        {
            string key_array = param.Key.ToString();
            if (key_array.Contains("get_stock_number"))
            {
                hashsource += NetworkManager.Encode(key_array) + "=" + param.Value.ToString() + "&";
            }
        }
        // Drops the trailing '&'; the fixed prefix means the string is never empty at this point.
        if (hashsource.Length > 0)
        {
            hashsource = hashsource.Substring(0, hashsource.Length - 1);
        }
        return hashsource;
    }
}
