/*
 * Moves players between the team, lounge and staff room. ExecCmd sends the management ids as an
 * array with the destination and a bulk flag, and MakeData passes the reply to
 * LdbMyPlayer.UpdateLoungeMove. MakeHashSource lists the header fields, then the plain parameters,
 * then all move_player_mng_id entries, and tracks the names in hkeys.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class NwCmdLoungeMove : NwCmdBase
{
	/// <summary>
	/// These numbers are what the server receives; MOVE_FROM and MOVE_TO share the same values, so
	/// TEAM sends 1 from either enum.
	/// </summary>
	public enum MOVE_FROM
	{
		TEAM = 1,	// チーム
		LOUNGE = 7,	// ロビー
		STAFF_ROOM = 8,	// スタッフルーム
	}
	public enum MOVE_TO
	{
		TEAM = 1,	// チーム
		LOUNGE = 7,	// ロビー
		STAFF_ROOM = 8,	// スタッフルーム
	}
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLoungeMove()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public	void	ExecCmd(long[] player_mng_id, MOVE_TO move_to, bool is_bulk = false)
	{
		Init();
		
		SetArrayParam("move_player_mng_id", player_mng_id, true);
		SetIntParam("move_to", (int)move_to);
		// The bool is sent as an int: true gives 1 and false gives 0.
		SetIntParam("is_bulk", is_bulk==true? 1: 0);
		
		Exec();
	}
	
	protected	override	int		MakeData( LitJson.JsonData data )
	{
		LdbMyPlayer	ldb	= LDBManager.Instance.GetTable<LdbMyPlayer>();
		ldb.UpdateLoungeMove(data["data"]);
		
		return 0;
	}

	/// <summary>
	/// Hashのsourceを独自の並びにする時にオーバーライドする
	/// 通常は呼ぶなよ
	/// </summary>
	/// <returns>成形後の文字列</returns>
	/// <param name="uid">ユーザID</param>
	/// <param name="cver">クライアントのバージョン情報</param>
	/// <param name="atime">アプリの時刻</param>
	/// <param name="device">詳細な端末情報</param>
	/// <param name="user_agent">User-Agent</param>
	/// <param name="sid">SID</param>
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
			// Array entries carry '[' in their key and are added after the plain ones.
			if ( work.Contains("[") == true ) continue;
			
			buf = buf + kvp.Key + "=" + NetworkManager.Encode(kvp.Value.ToString()) + "&";
			hkeys += ("," + (string)kvp.Key);
		}

		hkeys += ",move_player_mng_id";
		foreach (System.Collections.DictionaryEntry kvp in wwwParam)
		{
			string	work	= kvp.Key.ToString();
			if ( work.Contains("move_player_mng_id") == true ) {
				buf = buf + NetworkManager.Encode(work) + "=" + kvp.Value.ToString() + "&";
			}
		}
		
		// Removes the last '&', so 'a=1&' becomes 'a=1'.
		if (buf.Length > 0) buf = buf.Substring(0, buf.Length-1);
		
		return buf;
	}
}
