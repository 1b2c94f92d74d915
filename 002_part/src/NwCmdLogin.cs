/*
 * Logs the user in: ExecCmd encrypts the password with NetworkManager.EncryptRJ256_token and sends
 * it as pwd. MakeData reads the session id, the terms version and the user record from the reply.
 * It hands the terms version to the tutorial table and the whole reply to the login bonus table,
 * and returns that table's result. The new session id goes into NetworkManager only after those
 * tables are updated.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ログインのプロトコルを実行する
/// 
/// </summary>
public class NwCmdLogin : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLogin()
	{
	}

	/// <summary>
	/// 実行
	/// ログインAPIを実行する
	/// </summary>
	public	void	ExecCmd( string password )
	{
		Init();

		NetworkManager	nm	= NetworkManager.Instance;		
		string	rj256password	= nm.EncryptRJ256_token( password );
		SetStrParam( "pwd", rj256password );

		Exec();
	}

	protected	override	int		MakeData( LitJson.JsonData data )
	{
		NetworkManager	nm	= NetworkManager.Instance;
		int		ret		= 0;
		
		// 同期するもの
		string	nw_sid	= data["data"]["01"].ToString();		// SID
		int		kiyaku_ver	= (int)data["data"]["02"];
		
		// userデータ保存
		LdbUser ldb = LDBManager.Instance.GetTable<LdbUser>();
		// Field 03 is passed on as a string, not as a JSON node.
		ldb.ResponseLogin(data["data"]["03"].ToString());

		LdbTutorial ldb_tutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		ldb_tutorial.NetworkFirstTutorialMode(kiyaku_ver);
		
		// ログインボーナス応答
		LdbLogin ldb_login = LDBManager.Instance.GetTable<LdbLogin>();
		// MakeData returns whatever ResponseLoginBonus returns, not a fixed 0.
		ret = ldb_login.ResponseLoginBonus(data["data"]);

		// これ以降で利用するため、ネットワーク変数を同期再設定しておく
		nm.sid		= nw_sid;	
		
		return ret;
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
			+ "&"; // フラグ

		// No sid is listed here, and the loop below takes every parameter, pwd included, without
		// the '[' filter the array commands use.
		hkeys = "uid,cver,atime,device,User-Agent";
		
		// sidは通常のパラメータなので、MakepostParamするときは外しておく
		foreach (System.Collections.DictionaryEntry kvp in wwwParam)
		{
			buf = buf + kvp.Key + "=" + NetworkManager.Encode(kvp.Value.ToString()) + "&";
			hkeys += ("," + (string)kvp.Key);
		}
		
		if (buf.Length > 0) buf = buf.Substring(0, buf.Length-1);
		
		return buf;
	}
}
