/*
 * Sends the arena battle result to the server. ExecCmd calls Init, adds the received cards, the
 * opponent id, both scores, money, exp, the battle stats and a newly made random code, then calls
 * Exec. MakeHashSource builds the signed string in this order: the fixed client fields, then the
 * scalar parameters, then the get_stock_number entries, and it records the same key order in
 * hkeys. MakeData passes the response's data object to LdbUser, sets the mission clear flag from
 * that object's "10" entry, and clears the stored random code.
 */
using UnityEngine;
using System.Collections;
using LitJson;

// アリーナ結果通知
public class NwCmdArenaMatchOver : NwCmdBase
{
	// アクセス番号
	string random_code = string.Empty;
	/// <summary>
	/// Holds the random code made by the last ExecCmd call; it can be read until MakeData resets it
	/// to empty.
	/// </summary>
	public string RandomCode
	{
		get {return this.random_code;}
	}
	
	//----------------------------------------------------
	// public function 
	//----------------------------------------------------
	// execute
	public void ExecCmd(int[] get_stock_number, int money, int exp, float defence_change_value, int combo_max, int defence_break_max
	                    , int score_1, int score_2, bool opponent_param_illegal )
	{
		// Initialize common params
		Init();
		
		// execute command
		
		//敵から１枚もカードを受け取らずバトルを終了したか
		if(get_stock_number.Length == 0)
		{
			// An empty array is replaced by a single -1, so get_stock_number entries are still
			// sent and hashed when no card was received.
			get_stock_number = new int[]{-1};
		}
		SetArrayParam("get_stock_number", get_stock_number, true);

		// get arena's instance
		LdbArena ldb_arena= LDBManager.Instance.GetTable<LdbArena>();
		// The opponent id is read from LdbArena.NextMatch, so that match must already be loaded
		// before this call.
		SetIntParam("aite_user_id", ldb_arena.NextMatch.opponent.user_id);		
		// get game's instance
		LdbGame ldb = LDBManager.Instance.GetTable<LdbGame>();
		
		// サーバ送信データ
		SetIntParam("score_1",score_1);	// JSで確認
		SetIntParam("score_2",score_2);	// JSで確認
		SetIntParam("money",money);
		SetIntParam("exp",exp);
		SetFloatParam("defence_change_value",defence_change_value);
		SetIntParam("combo_max",combo_max);
		SetIntParam("defence_break_max",defence_break_max);
		SetIntParam("opponent_param_illegal", (opponent_param_illegal) ? 1 : 0);
		
		// create random code
		random_code = ldb.MakeRandomCode();
		SetStrParam("rand", random_code);
		
		// execute
		Exec();
	}

	
	//----------------------------------------------------
	// implimentation of virtual function 
	//----------------------------------------------------
	// extract specifical data
	protected override int MakeData(JsonData data)
	{
		// 初期化
		this.random_code = string.Empty;

		// save data of user's parameter
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
		ldb_user.GameOver(data["data"]);	

		// mission flag
		LdbMission ldb_mission = LDBManager.Instance.GetTable<LdbMission>();
		ldb_mission.SetMissionClearFlag( (int)data["data"]["10"] );

		return 0;
	}
	
	// 件数何件でもＯＫにする
	public override string MakeHashSource(int uid, string cver, string atime
	                                       , string device, string user_agent, string sid)
	{
		string source = "uid=" + NetworkManager.Encode(uid.ToString()) + "&"
			+ "cver=" + NetworkManager.Encode(cver) + "&"
				+ "atime=" + NetworkManager.Encode(atime) + "&"
				+ "device=" + NetworkManager.Encode(device) + "&"
				+ "User-Agent=" + NetworkManager.Encode(user_agent) + "&"
				+ "sid=" + NetworkManager.Encode(sid) + "&";
		
		// hkeys has to name the keys in the same order that their pairs are appended to source.
		hkeys = "uid,cver,atime,device,User-Agent,sid";
		
		foreach (DictionaryEntry kvp in this.wwwParam)
		{
			// 配列系は管理しないので対象外
			string kvp_key = kvp.Key.ToString();
			// Keys containing "[" are skipped here, and the get_stock_number loop below appends
			// those entries instead.
			if(kvp_key.Contains("["))	continue;
			
			source += kvp.Key
				+ "=" + NetworkManager.Encode(kvp.Value.ToString()) + "&";
			
			// set data("$key1,$key2,$key3,・・・") GETで使う
			hkeys += "," + kvp.Key;
		}
		
		// get_stock_number appears in hkeys only once, however many entries the array produced.
		hkeys += ",get_stock_number";
		
		foreach(DictionaryEntry kvp in this.wwwParam)
		{
			string kvp_key = kvp.Key.ToString();
			if(kvp_key.Contains("get_stock_number"))
			{
				// Only the key is encoded here; the value is appended as its raw string.
				source += NetworkManager.Encode( kvp_key )
					+ "=" + kvp.Value.ToString() + "&";
			}
		}
		
		// 念のため最後の文字が"&"の場合は切る
		if (source.Length > 0) {
			// source always begins with "uid=" and every append ends in "&", so this always
			// removes exactly one trailing "&".
			source = source.Substring (0, source.Length - 1);
		}
		
		return source;
	}

}
