/*
 * Sends each command on its own coroutine. _send builds a form body from the common fields and the
 * command's parameters, signs the hash source the command builds with HMAC-SHA256, posts it and
 * waits for the reply. A missing or broken reply, an error result or an exception in the command's
 * Receive goes to Failed, which marks the command as errored and moves to maintenance,
 * service-termination or reboot handling. GetCmd caches commands, one per type. The Rijndael
 * helpers use 256-bit blocks, encrypting with token as the key or decrypting with a configured or
 * given key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using UnityEngine;

/// <summary>
/// Sends the NwCmd* commands to the game server (one coroutine per request), signs them, parses
/// the JSON answer and hands it to the command, or runs the error handling on an error answer.
/// An answer is {"result":0,"data":{...}}; an error answer has another result, and may name a
/// NetworkError in "error" and carry the text to show in "message".
/// </summary>
public class NetworkManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and null until then, so callers must run after this component has awakened.
	/// </summary>
	private static NetworkManager instance = null;
	public static NetworkManager Instance { get { return instance; } }

	// 通信用の共通値
	public int user_id = -1;
	public string sid = string.Empty;
	public string token = string.Empty;
	public string terminal_id = string.Empty;
	public string noah_id = string.Empty;

	public bool ready_flag = false;
	public bool is_service_termination = false;
	public string maintenance_text = string.Empty;
	public string reboot_text = string.Empty;

	bool is_change_host = false;
	/// <summary>
	/// Holds one instance per command type; ClearNetworkCommands empties it, so later GetCmd calls
	/// create new instances.
	/// </summary>
	Dictionary<Type, NwCmdBase> commands = new Dictionary<Type, NwCmdBase>();

	void Awake()
	{
		instance = this;
		// Sent as tkey in every request body.
		terminal_id = SystemInfo.deviceUniqueIdentifier;
	}

	void Start()
	{
		ready_flag = true;
	}

	/// <summary>
	/// コマンドの取得 (型ごとに一つ)
	/// </summary>
	public T GetCmd<T>() where T : NwCmdBase, new()
	{
		NwCmdBase cmd;
		// Creates the command on first request and returns the same instance after that, so its
		// state persists between sends.
		if (!commands.TryGetValue(typeof(T), out cmd)) {
			cmd = new T();
			commands[typeof(T)] = cmd;
		}
		return (T)cmd;
	}

	/// <summary>
	/// 通信中のコマンドを破棄する
	/// </summary>
	public void ClearNetworkCommands()
	{
		// Stopping the coroutines drops any reply still pending, so neither Receive nor Failed
		// runs on the cleared commands.
		StopAllCoroutines();
		commands.Clear();
		is_change_host = false;
	}

	public void ChangeHost()
	{
		is_change_host = true;
	}

	public bool IsChangeHost()
	{
		return is_change_host;
	}

	public static string Encode(string value)
	{
		return System.Net.WebUtility.UrlEncode(value);
	}

	public static long GetUnixTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public void Send(NwCmdBase cmd)
	{
		StartCoroutine(_send(cmd));
	}

	IEnumerator _send(NwCmdBase cmd)
	{
		string cver = NwConfig.client_ver_string;
		string atime = GetUnixTime().ToString();
		string device = SystemInfo.deviceModel;
		string user_agent = "client/" + cver;
		// Built before the body because MakeHashSource fills HKeys, which is appended at the end
		// of the body.
		string source = cmd.MakeHashSource(user_id, cver, atime, device, user_agent, sid);

		StringBuilder body = new StringBuilder();
		body.Append("uid=" + user_id + "&cver=" + Encode(cver) + "&atime=" + atime + "&device=" + Encode(device)
			+ "&sid=" + Encode(sid) + "&tkey=" + Encode(terminal_id) + "&dmy=0");
		// Parameters follow in the order they were set, the same order MakeHashSource signed them
		// in.
		foreach (DictionaryEntry kvp in cmd.Params) {
			body.Append("&" + Encode(kvp.Key.ToString()) + "=" + Encode(kvp.Value.ToString()));
		}
		body.Append("&hkeys=" + Encode(cmd.HKeys) + "&hash=" + Hash(source));

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Content-Type"] = "application/x-www-form-urlencoded";
		headers["User-Agent"] = user_agent;
		UnityEngine.Debug.Log("NetworkManager: send " + cmd.Name);
		WWW www = new WWW(NwConfig.scheme + "://" + NwConfig.host + cmd.Name, Encoding.UTF8.GetBytes(body.ToString()), headers);
		// Polls once per frame until the request completes.
		while (!www.isDone) {
			yield return null;
		}

		JsonData json = null;
		try {
			json = JsonMapper.ToObject(www.text);
		} catch (Exception) {
			json = null;
		}
		// A reply that isn't a JSON object with a result counts as ParseError if the transfer
		// succeeded and as NoConnect if it reported an error; only this path marks the failure as
		// a network error.
		if (json == null || !json.IsObject || !((IDictionary)json).Contains("result")) {
			Failed(cmd, www.error == null ? NetworkError.ParseError : NetworkError.NoConnect, true, www.error);
			yield break;
		}

		int result = (int)json["result"];
		// 1000 はデバッグ登録の成功
		if (result != 0 && result != 1000) {
			NetworkError error;
			// An absent or unknown error name falls back to ServerError, which takes the reboot
			// branch in Failed.
			if (!((IDictionary)json).Contains("error") || !Enum.TryParse(json["error"].ToString(), out error)) {
				error = NetworkError.ServerError;
			}
			string message = ((IDictionary)json).Contains("message") ? json["message"].ToString() : string.Empty;
			Failed(cmd, error, false, message);
			yield break;
		}

		// An exception while the command writes out the data becomes ParseError, so the command
		// ends in Error instead of staying Connecting.
		try {
			cmd.Receive(json);
		} catch (Exception e) {
			Debug.LogWarning(e.ToString());
			Failed(cmd, NetworkError.ParseError, false, e.Message);
		}
	}

	/// <summary>
	/// エラー処理: メンテナンス画面、サービス終了、それ以外は再起動画面へ
	/// </summary>
	void Failed(NwCmdBase cmd, NetworkError error, bool network, string message)
	{
		Debug.LogWarning("NetworkManager: " + cmd.Name + " " + error + " " + message);
		SequenceManager sm = SequenceManager.Instance;
		// Every branch calls SetError, but only the two termination commands are marked finished,
		// so their callers continue while the others stay in error.
		switch (error) {
		case NetworkError.Maintenance:
			cmd.SetError(network, false);
			maintenance_text = message;
			if (sm != null) sm.GotoMaintenance();
			break;
		case NetworkError.ServiceTermination:
			is_service_termination = true;
			// 終了の確認と終了情報は起動処理がそのまま進み、終了画面へ分岐する
			if (cmd is NwCmdServiceterminationCheck || cmd is NwCmdServiceterminationInfo) {
				cmd.SetError(network, true);
				break;
			}
			// それ以外は終了情報を取得して終了画面へ
			cmd.SetError(network, false);
			// The termination info is fetched first, and the termination screen is entered from
			// its callback.
			if (sm != null) LDBManager.Instance.GetTable<LdbLogin>().GetServiceTerminationInfo(() => sm.ChangeSequence("ui_title_service_termination", true, false));
			break;
		default:
			cmd.SetError(network, false);
			reboot_text = message;
			if (sm != null) sm.GotoReBoot();
			break;
		}
	}

	static string Hash(string source)
	{
		// The signature is the lowercase hex of HMAC-SHA256 over the source, keyed with the
		// configured hash key.
		using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(NwConfig.hash_key))) {
			return Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(source))).ToLowerInvariant();
		}
	}

	//---------------------------------------------------------
	// Rijndael (256bit block, CBC)
	//---------------------------------------------------------
	/// <summary>
	/// token を鍵に暗号化する。先頭 32 byte が iv の base64
	/// </summary>
	public string EncryptRJ256_token(string text)
	{
		// A fresh 32-byte IV matches the 256-bit block; it is written before the ciphertext so
		// DecryptRJ256_iv can split it off.
		byte[] iv = RandomNumberGenerator.GetBytes(32);
		byte[] enc = RJ256(true, Key(token), iv, Encoding.UTF8.GetBytes(text));
		byte[] all = new byte[iv.Length + enc.Length];
		iv.CopyTo(all, 0);
		enc.CopyTo(all, iv.Length);
		return Convert.ToBase64String(all);
	}

	/// <summary>
	/// 設定の鍵と iv で復号する
	/// </summary>
	public string DecryptRJ256_fixed(string text)
	{
		return Encoding.UTF8.GetString(RJ256(false, Key(NwConfig.rj256_key), Key(NwConfig.rj256_iv), Convert.FromBase64String(text)));
	}

	/// <summary>
	/// 指定の鍵で復号する。先頭 32 byte が iv
	/// </summary>
	public string DecryptRJ256_iv(string key, string text)
	{
		byte[] all = Convert.FromBase64String(text);
		byte[] iv = new byte[32];
		// The first 32 bytes are the IV and the rest the ciphertext, the layout EncryptRJ256_token
		// writes; input shorter than 32 bytes throws here.
		Array.Copy(all, iv, 32);
		byte[] enc = new byte[all.Length - 32];
		Array.Copy(all, 32, enc, 0, enc.Length);
		return Encoding.UTF8.GetString(RJ256(false, Key(key), iv, enc));
	}

	// 32 byte に合わせる (足りない分は 0)
	static byte[] Key(string value)
	{
		byte[] key = new byte[32];
		byte[] src = Encoding.UTF8.GetBytes(value ?? string.Empty);
		// Longer values are cut at 32 bytes; a 5-byte value is followed by 27 zero bytes.
		Array.Copy(src, key, Math.Min(src.Length, 32));
		return key;
	}

	static byte[] RJ256(bool encrypt, byte[] key, byte[] iv, byte[] data)
	{
		// PKCS7 padding fills the last 32-byte block, and DoFinal processes the whole buffer in
		// one call.
		PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(256)), new Pkcs7Padding());
		cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(key), iv));
		return cipher.DoFinal(data);
	}
}
