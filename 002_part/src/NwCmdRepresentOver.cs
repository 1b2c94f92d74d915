/*
 * Reports the end of a represent match. ExecCmd sends the stock numbers, rewards and match stats,
 * plus the joined event, its current adversary and both scores from the game table. MakeData
 * passes the response to the user and represent tables and uses its "07" key for the mission flag.
 * MakeHashSource builds the string the request is signed from: each plain parameter first, then
 * the get_stock_number array entries.
 */
using UnityEngine;
using System.Collections;

public class NwCmdRepresentOver : NwCmdBase
{
	public NwCmdRepresentOver()
	{
	}

	public void	ExecCmd(
			int[] get_stock_number,
			int money,
			int exp,
			float defence_change_value,
			int combo_max,
			int defence_break_max)
	{
		Init();

		// An empty array is replaced by {-1}, so SetArrayParam always gets at least one element.
		if(get_stock_number.Length == 0)
		{
			get_stock_number = new int[]{-1};
		}
		SetArrayParam("get_stock_number", get_stock_number, true);

		LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();
		SetIntParam("event_id",		  represent.JoinedEventId);
		
		// JoinedEventId must already index an entry in represent_datas, or this lookup fails.
		SetIntParam("aite_user_id",   represent.represent_datas[represent.JoinedEventId].cur_adversary);

		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		SetIntParam("score_1",		game.my_score);
		SetIntParam("score_2",		game.op_score);
		SetIntParam("money",          money);
		SetIntParam("exp",            exp);
		SetFloatParam("defence_change_value",			  defence_change_value);
		SetIntParam("combo_max",            combo_max);
		SetIntParam("defence_break_max",            defence_break_max);

		SetStrParam("rand",			game.nw_random_code);
		Exec();
	}

	protected override int MakeData(LitJson.JsonData data)
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.GameOver(data["data"]);

		LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();
		represent.ResponseRepresentOver(data["data"]);
		
		LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
		mission.SetMissionClearFlag((int)data["data"]["07"]);
		return 0;
	}

	public override string MakeHashSource(int uid, string cver, string atime, string device, string user_agent, string sid)
	{
		// The fixed header pairs come first. Each value goes through NetworkManager.Encode and
		// each pair ends in '&'.
		string hash_src = "uid=" + NetworkManager.Encode(uid.ToString()) + "&cver=" + NetworkManager.Encode(cver) + "&atime=" + NetworkManager.Encode(atime) + "&device=" + NetworkManager.Encode(device) + "&User-Agent=" + NetworkManager.Encode(user_agent) + "&sid=" + NetworkManager.Encode(sid) + "&";
		hkeys = "uid,cver,atime,device,User-Agent,sid";
		//----------
		//存在するパラメータから要素1の配列のパラメータを除外した文字列を作る
		foreach(System.Collections.DictionaryEntry i in wwwParam) 
		{
			string key = i.Key.ToString();
			// Keys containing '[' are left out here. Only keys containing get_stock_number are
			// added back in the loop below, with the key encoded and the value appended unencoded.
			if(key.Contains("[")) continue;
			hash_src += i.Key + "=" + NetworkManager.Encode(i.Value.ToString()) + "&";
			hkeys += "," + i.Key;
		}
		//----------
		//１要素配列のパラメータkeyがある場合はあるkeyの配列にそれ以上要素は無いものとする
		hkeys += ","+"get_stock_number";
		//配列のパラメータを文字列にする
		foreach(System.Collections.DictionaryEntry i in wwwParam)
		{
			string key = i.Key.ToString();
			//複数要素の配列の場合の処理
			if(key.Contains("get_stock_number"))
			{
				hash_src += NetworkManager.Encode(key) + "=" + i.Value.ToString() + "&";
			}
		}
		//----------
		if (hash_src.Length > 0)
		{
			hash_src = hash_src.Substring(0, hash_src.Length - 1); //最後の&を消去する。
		}
		return hash_src;
	}
}
