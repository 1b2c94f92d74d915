using System.Collections;
using System.Collections.Specialized;
using LitJson;

/// <summary>
/// Base of every server command: holds the request parameters in the order they are set, the
/// signed key list, and the state that callers poll (finished, error). NetworkManager sends it.
/// </summary>
public class NwCmdBase
{
	// リクエストパラメータ(設定順)
	protected OrderedDictionary wwwParam = new OrderedDictionary();
	// 署名対象のキー一覧 (MakeHashSource で作る)
	protected string hkeys = string.Empty;

	// 通信状態
	protected NwCmdStatus status = NwCmdStatus.None;
	bool is_error = false;
	bool is_network_error = false;
	// 最後に成功した時刻 (0 は未実行)
	long last_success_time = 0;

	public NwCmdBase()
	{
	}

	/// <summary>
	/// Command name, the last path segment of the URL it is posted to.
	/// </summary>
	public string Name
	{
		get { string n = GetType().Name; return n.StartsWith("NwCmd") ? n.Substring(5) : n; }
	}

	public string HKeys
	{
		get { return hkeys; }
	}

	public IDictionary Params
	{
		get { return wwwParam; }
	}

	protected void Init()
	{
		wwwParam.Clear();
		hkeys = string.Empty;
		status = NwCmdStatus.None;
		is_error = false;
		is_network_error = false;
	}

	protected void SetIntParam(string key, int value)
	{
		wwwParam[key] = value.ToString();
	}

	protected void SetLongParam(string key, long value)
	{
		wwwParam[key] = value.ToString();
	}

	protected void SetFloatParam(string key, float value)
	{
		wwwParam[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	protected void SetStrParam(string key, string value)
	{
		wwwParam[key] = value ?? string.Empty;
	}

	/// <summary>
	/// with_index: one parameter per element, "key[0]", "key[1]", ...; otherwise a single
	/// parameter holding the elements joined by ",".
	/// </summary>
	protected void SetArrayParam<T>(string key, T[] values, bool with_index = true)
	{
		if (with_index) {
			for (int i = 0; i < values.Length; i++) {
				wwwParam[key + "[" + i + "]"] = values[i].ToString();
			}
		} else {
			wwwParam[key] = string.Join(",", values);
		}
	}

	protected static string EncodeUtf8(string value)
	{
		return System.Uri.EscapeDataString(value);
	}

	/// <summary>
	/// 送信する (NetworkManager のコルーチンで送る)
	/// </summary>
	protected void Exec()
	{
		status = NwCmdStatus.Connecting;
		NetworkManager.Instance.Send(this);
	}

	/// <summary>
	/// Hash の source を作る。既定は固定ヘッダ、sid、パラメータの順
	/// </summary>
	public virtual string MakeHashSource(int uid, string cver, string atime, string device, string user_agent, string sid)
	{
		string buf = "uid=" + NetworkManager.Encode(uid.ToString())
			+ "&cver=" + NetworkManager.Encode(cver)
			+ "&atime=" + NetworkManager.Encode(atime)
			+ "&device=" + NetworkManager.Encode(device)
			+ "&User-Agent=" + NetworkManager.Encode(user_agent)
			+ "&sid=" + NetworkManager.Encode(sid);
		hkeys = "uid,cver,atime,device,User-Agent,sid";
		foreach (DictionaryEntry kvp in wwwParam) {
			buf += "&" + kvp.Key + "=" + NetworkManager.Encode(kvp.Value.ToString());
			hkeys += "," + kvp.Key;
		}
		return buf;
	}

	/// <summary>
	/// レスポンスの書き出し (コマンドごとに上書き)
	/// </summary>
	protected virtual int MakeData(JsonData data)
	{
		return 0;
	}

	/// <summary>
	/// Called by NetworkManager with a successful answer.
	/// </summary>
	public int Receive(JsonData data)
	{
		int ret = MakeData(data);
		last_success_time = NetworkManager.GetUnixTime();
		status = NwCmdStatus.Finished;
		return ret;
	}

	/// <summary>
	/// Called by NetworkManager with a failed request; the command stays unfinished unless
	/// finish is set.
	/// </summary>
	public void SetError(bool network, bool finish)
	{
		is_error = true;
		is_network_error = network;
		status = finish ? NwCmdStatus.Finished : NwCmdStatus.Error;
	}

	public bool IsFinished()
	{
		return status == NwCmdStatus.Finished;
	}

	public bool IsError()
	{
		return is_error;
	}

	public bool IsNetworkError()
	{
		return is_network_error;
	}

	/// <summary>
	/// 最後の成功から指定分以上たったか (未実行なら true)
	/// </summary>
	public bool IsPastMinutes(int minutes)
	{
		return last_success_time == 0 || NetworkManager.GetUnixTime() - last_success_time >= minutes * 60L;
	}
}
