/*
 * Reports the end of a league match. ExecCmd sends the opponent, three parallel arrays about the
 * players gained, the scores, a fixed friendship point and the rewards. For the hash string,
 * MakeHashSource starts with the fixed header fields and adds each plain parameter. It then adds
 * every get_player_id entry, every get_player_level entry and every get_player_value entry, and
 * hkeys names them in that same order.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Linq;


public class NwCmdLeagueOver : NwCmdGameOverBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLeagueOver()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public void ExecCmd(int aite_user_id, int[] get_player_id, int[] get_player_level, int[] get_player_value,
	                      int score_1, int score_2, int money, int exp)
	{
		Init();

		SetIntParam("aite_user_id", aite_user_id);
		// Only get_player_id's length is checked; when it is empty, all three arrays become {-1},
		// which gives one entry each.
		if(get_player_id.Length == 0){
			get_player_id = new int[1]{-1};
			get_player_level = new int[1]{-1};
			get_player_value = new int[1]{-1};
		}
		SetArrayParam("get_player_id", get_player_id, true);
		SetArrayParam("get_player_level", get_player_level, true);
		SetArrayParam("get_player_value", get_player_value, true);
		SetIntParam("score_1", score_1);
		SetIntParam("score_2", score_2);
		// friendship_point is not a parameter; every call sends 100.
		SetIntParam("friendship_point", 100);
		SetIntParam("money", money);
		SetIntParam("exp", exp);
		Exec();
	}

	// パラメータが配列のときはここでみっくす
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
			// Keys holding '[' are array entries and are added by the three loops below.
			if ( work.Contains("[") == true ) continue;
			
			buf = buf + kvp.Key + "=" + NetworkManager.Encode(kvp.Value.ToString()) + "&";			
			hkeys += ("," + (string)kvp.Key);
		}

		// Each array name is added once, however many entries the array holds.
		hkeys += ",get_player_id,get_player_level,get_player_value";
		foreach (System.Collections.DictionaryEntry kvp in wwwParam)
		{
			string	work	= kvp.Key.ToString();
			if ( work.Contains("get_player_id") == true ) {
				buf = buf + NetworkManager.Encode(work) + "=" + kvp.Value.ToString() + "&";
			}
		}
		foreach (System.Collections.DictionaryEntry kvp in wwwParam)
		{
			string	work	= kvp.Key.ToString();
			if ( work.Contains("get_player_level") == true ) {
				buf = buf + NetworkManager.Encode(work) + "=" + kvp.Value.ToString() + "&";
			}
		}
		foreach (System.Collections.DictionaryEntry kvp in wwwParam)
		{
			string	work	= kvp.Key.ToString();
			if ( work.Contains("get_player_value") == true ) {
				buf = buf + NetworkManager.Encode(work) + "=" + kvp.Value.ToString() + "&";
			}
		}
		if (buf.Length > 0) buf = buf.Substring(0, buf.Length-1);
		
		return buf;
	}
}
