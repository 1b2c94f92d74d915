/*
 * Sends an awake request for one base player, together with the coach_player_mng_id array, the
 * money, the awake id and the level. MakeData updates LdbMyPlayer from the response's data object,
 * sets the mission clear flag from that object's "01" entry, and passes the key "02" to LdbUser
 * for the premium player maximum. MakeHashSource uses the same layout as the arena result command:
 * the fixed client fields including sid, then the scalar parameters, then the coach_player_mng_id
 * entries.
 */
using UnityEngine;
using System.Collections;
using LitJson;

//     アウェイク実行
public class NwCmdAwakeUpdate : NwCmdBase
{
	//----------------------------------------------------
	// Constructor
	//----------------------------------------------------
	public NwCmdAwakeUpdate()
	{
	}
	
	//----------------------------------------------------
	// public function 
	//----------------------------------------------------
	// execute
	public void ExecCmd(long awake_base_player_mng_id
	                    ,long[] coach_player_mng_id
	                    ,int money
	                    ,int awake_mst_id
	                    ,int awake_level
	)
	{
		// Initialize common params
		Init();
		
		SetLongParam("awake_base_player_mng_id", awake_base_player_mng_id);
		// The array's entries are hashed separately, in the second loop of MakeHashSource.
		SetArrayParam("coach_player_mng_id", coach_player_mng_id, true);
		SetIntParam("money", money);

		SetIntParam("awake_mst_id", awake_mst_id);
		SetIntParam("awake_level", awake_level);

		// execute
		Exec();
	}
	
	
	//----------------------------------------------------
	// implimentation of virtual function 
	//----------------------------------------------------
	// extract specifical data
	protected override int MakeData(JsonData data)
	{
		// save data of user's parameter
		// get user_awake's instance
		LdbMyPlayer ldb_user_awake = LDBManager.Instance.GetTable<LdbMyPlayer>();
		ldb_user_awake.KakuseiUpdate(data["data"]);
		
		// mission flag
		LdbMission ldb_mission = LDBManager.Instance.GetTable<LdbMission>();
		// The "01" entry is cast to int, so the response must hold a number there.
		ldb_mission.SetMissionClearFlag( (int)data["data"]["01"] );
		
		// premium upgrade Player max
		LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
		// Only the key "02" is passed here; LdbUser reads that entry from the data object itself.
		ldb_user.UpdateToPremiumMemberPlayerMax(data["data"], "02");
		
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
		
		hkeys = "uid,cver,atime,device,User-Agent,sid";

		foreach (DictionaryEntry kvp in this.wwwParam)
		{
			// 配列系は管理しないので対象外
			string kvp_key = kvp.Key.ToString();
			// Keys containing "[" are skipped here and are added by the coach_player_mng_id loop
			// below.
			if(kvp_key.Contains("["))	continue;
			
			source += kvp.Key
				+ "=" + NetworkManager.Encode(kvp.Value.ToString()) + "&";
			
			// set data("$key1,$key2,$key3,・・・") GETで使う
			hkeys += "," + kvp.Key;
		}

		// coach_player_mng_id appears in hkeys only once, however many entries the array sent.
		hkeys += ",coach_player_mng_id";
		foreach(DictionaryEntry kvp in this.wwwParam)
		{
			string kvp_key = kvp.Key.ToString();
			if(kvp_key.Contains("coach_player_mng_id"))
			{
				// The key is encoded, but the value is appended raw.
				source += NetworkManager.Encode(kvp_key) + "=" + kvp.Value.ToString() + "&";
			}
		}

		// 念のため最後の文字が"&"の場合は切る
		if (source.Length > 0) {
			// source starts with "uid=" and every append ends in "&", so this always cuts exactly
			// one trailing "&".
			source = source.Substring (0, source.Length - 1);
		}
		return source;
	}

}
