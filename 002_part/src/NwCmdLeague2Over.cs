/*
 * Reports the end of a League2 match. ExecCmd sends the opponent, the stock numbers, scores,
 * rewards and play stats, plus the random code kept in LdbGame. MakeData passes the reply to
 * LdbUser.GameOver and then sets the mission clear flag. MakeHashSource builds the hash string
 * from fixed header fields, then each plain parameter, then the array entries, and records the
 * matching names in hkeys.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Linq;


public class NwCmdLeague2Over : NwCmdGameOverBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLeague2Over()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public void ExecCmd(int aite_user_id, int[] get_stock_number,
	                      int score_1, int score_2, int money, int exp, float defence_change_value, int combo_max, int defence_break_max)
	{
		Init();

		SetIntParam("aite_user_id", aite_user_id);
		// An empty array is replaced by {-1}, so get_stock_number, which hkeys always names, still
		// has a value.
		if(get_stock_number.Length == 0){
			get_stock_number = new int[1]{-1};
		}
		SetArrayParam("get_stock_number", get_stock_number, true);
		SetIntParam("score_1", score_1);
		SetIntParam("score_2", score_2);
		SetIntParam("money", money);
		SetIntParam("exp", exp);
		SetFloatParam("defence_change_value", defence_change_value);
		SetIntParam("combo_max", combo_max);
		SetIntParam("defence_break_max", defence_break_max);
		LdbGame	lgame = LDBManager.Instance.GetTable<LdbGame>();
		SetStrParam("rand", lgame.nw_random_code);
		Exec();
	}

	protected	override	int		MakeData( JsonData data )
	{			
		LdbUser	ldb = LDBManager.Instance.GetTable<LdbUser>();
		ldb.GameOver(data["data"]);
		
		// ★スカウトミッション
		LdbMission	ldb_mission	= LDBManager.Instance.GetTable<LdbMission>();
		ldb_mission.SetMissionClearFlag((int)data["data"]["16"]);
		
		return 0;
	}
	
	public	override	string	MakeHashSource(int uid, string cver, string atime, string device, string user_agent, string sid)
	{
		string buf  = "uid=" + NetworkManager.Encode(uid.ToString())
			+ "&cver=" + NetworkManager.Encode(cver)
			+ "&atime=" + NetworkManager.Encode(atime)
			+ "&device=" + NetworkManager.Encode(device)
			+ "&User-Agent=" + NetworkManager.Encode(user_agent)
			+ "&sid=" + NetworkManager.Encode(sid)
			+ "&"; // フラグ

		hkeys = "uid,cver,atime,device,User-Agent,sid";

		// sidは通常のパラメータなので、MakepostParamするときは外しておく
		foreach (System.Collections.DictionaryEntry kvp in wwwParam)
		{
			string	work	= kvp.Key.ToString();
			// Keys holding '[' are array entries; they are skipped here and added by the next
			// loop.
			if ( work.Contains("[") == true ) continue;
			
			buf = buf + kvp.Key + "=" + NetworkManager.Encode(kvp.Value.ToString()) + "&";
			hkeys += ("," + (string)kvp.Key);
		}

		hkeys += ",get_stock_number";
		foreach (System.Collections.DictionaryEntry kvp in wwwParam)
		{
			string	work	= kvp.Key.ToString();
			if ( work.Contains("get_stock_number") == true ) {
				// Unlike the loop above, the key goes through Encode and the value is added as it
				// is.
				buf = buf + NetworkManager.Encode(work) + "=" + kvp.Value.ToString() + "&";
			}
		}
		
		// Drops the trailing '&', so 'a=1&' becomes 'a=1'.
		if (buf.Length > 0) buf = buf.Substring(0, buf.Length-1);
		
		return buf;
	}
}
