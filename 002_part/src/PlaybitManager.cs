/*
 * Takes a trade id ("tid") from the query of the launch URL under a custom scheme and sends it to
 * a server through NwCmdPlaybitSendTradeId. The send runs as a coroutine that polls the command
 * until it finishes and then passes the result object to a one-shot listener. ResponseSendTradeId
 * writes the server's code into that same object and clears the tid. Because of this, a send must
 * already have created the object before that response is handled.
 */
using System;
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Playbit管理クラス
/// </summary>
public class PlaybitManager : MonoBehaviour
{
	#region SubClass

	/// <summary>
	/// last_error starts at -1 and becomes 4 when there is no user id, 1 when the response cannot
	/// be read, or else the response's "00" value.
	/// </summary>
	public class RESULT_SEND_TRADE_ID
	{
		public int last_error;
		public string reward_name;
		public int reward_set_num;
	};

	#endregion

	private static PlaybitManager instance;

	// カスタムスキーム名
	public static string SCHEME_NAME = "sakatsuku.playbit";

	// 貰ったTID
	private string	tid	= string.Empty;

	// 上記TIDの結果
	private RESULT_SEND_TRADE_ID result_send_trade_id;

	// 保存されている前回貰ったTID
	public const string SAVED_TRADE_ID_KEY = "playbit_save_trade_id_key";

	// TIDを送った時の結果リスナー
	public Action<RESULT_SEND_TRADE_ID> onSendTradeIdFinish;

	/**
	 */
	public static PlaybitManager Instance
	{
		get { return instance; }
	}

	/**
	 */
	public string Tid
	{
		get { return tid; }
	}

	/**
	 * TIDをリセットする
	 **/
	public void ResetTid()
	{
		tid = string.Empty;
	}


	/**
	 */
	public RESULT_SEND_TRADE_ID ResultSendTradeId
	{
		get { return result_send_trade_id; }
	}
	
	/**
	 **/
	public void ResetResult()
	{
		result_send_trade_id = null;
	}

	void Awake()
	{
		// The last instance to wake becomes the one returned by Instance.
		instance = this;
	}

	/// <summary>
	/// カスタムスキームのqueryをくっつける
	/// </summary>
    /// <param name="query"></param>
	void SetupCustomSchemeQuery(string query)
	{
		// Splits on '&' and then on '='. For example, "tid=abc&x=1" sets tid to "abc". If tid
		// appears twice, the last value wins.
		string[] lines = query.Split("&"[0]);
		foreach (string line in lines)
		{
			string[] words = line.Split("="[0]);
			if (words[0] == "tid")
			{
				tid = words[1];
			}
		}
	}
		
	/// <summary>
	/// カスタムスキームに来たかどうか
	/// </summary>
    /// <param name="delete_flag"></param>
	public void CheckCustomScheme(bool delete_flag = true)
	{
		//check custom url scheme
		string url = CustomUrlSchemeAndroid.GetLaunchedUrlScheme(SCHEME_NAME,false);		
		// The first call passes false so it only looks at the scheme. The URL and query are read
		// with delete_flag only after the scheme matches.
		if (url == SCHEME_NAME) {			
			CustomUrlSchemeAndroid.GetLaunchedUrlScheme(SCHEME_NAME,delete_flag);
			//get query params
			string query = CustomUrlSchemeAndroid.GetLaunchedUrlQuery(SCHEME_NAME,delete_flag);
			if (!string.IsNullOrEmpty(query)) {
				SetupCustomSchemeQuery (query);
			}
		}
	}
	
	/// <summary>
	/// TIDを配布サーバーに送る
	/// </summary>
	public void SendTradeId()
	{
		NetworkManager.Instance.GetCmd<NwCmdPlaybitSendTradeId> ( ).SetFirstSendTime ( );
		StartCoroutine ( _send_trade_id ( tid ) );
	}
	
	/// <summary>
	/// TIDを配布サーバーに送る
	/// </summary>
	public void SendTradeId(string _tid)
	{
		NetworkManager.Instance.GetCmd<NwCmdPlaybitSendTradeId> ( ).SetFirstSendTime ( );
		StartCoroutine ( _send_trade_id ( _tid ) );
	}
	
	private IEnumerator _send_trade_id(string _tid)
	{
		// A new result replaces the one from any earlier send.
		result_send_trade_id = new RESULT_SEND_TRADE_ID();
		result_send_trade_id.last_error	= -1;

		LdbLogin ll	= LDBManager.Instance.GetTable<LdbLogin>();
		int user_id	= ll.User_id;
		
		// A user id of 0 or below means there is no login, so the code sets error 4 and makes no
		// network call.
		if (0 >= user_id)
		{
			//ユーザIDが無い場合は送れない
			result_send_trade_id.last_error = 4;
		}
		else
		{
			NetworkManager nm = NetworkManager.Instance;
			NwCmdPlaybitSendTradeId nc = nm.GetCmd<NwCmdPlaybitSendTradeId>();
			nc.SetFirstSendTime();
			nc.ExecCmd(_tid);
			
			// 応答を待つ 
			while (false == nc.IsFinished())
			{
				// Waits one frame per loop until the command reports that it has finished.
				yield return null;
			}
		}

		// The listener runs once and is then cleared, so it must be set again before each send.
		if (onSendTradeIdFinish != null)
		{
			onSendTradeIdFinish(result_send_trade_id);
			onSendTradeIdFinish = null;
		}
	}
	
	public void ResponseSendTradeId(JsonData j)
	{
		// The tid is cleared even when the response is not an object.
		tid	= string.Empty;	//TID受け渡し終了
		
		if (false == j.IsObject)
		{
			return;
		}
		// A missing "00" key or a value that is not an integer makes the cast throw, and that is
		// stored as error 1.
		try
		{
			//結果処理
			result_send_trade_id.last_error = (int)j["00"];
		}
		catch(Exception )
		{
			result_send_trade_id.last_error = 1;
		}
	}	
}
