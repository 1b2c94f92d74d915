/*
 * Registers a new user and stores the returned login. ExecCmd sends only the invite type. MakeData
 * decrypts the key under "02", uses it to decrypt the user id and nickname, creates the local
 * database, inserts the login and sets the network manager's user id and token. A result of 1000
 * sets is_debug_entry. MakeHashSource builds its hash source from the terminal id instead of a
 * user id and appends every parameter with its value passed through EncodeUtf8.
 */
using System.Collections;
using LitJson;

/// <summary>
/// エントリー
/// </summary>
public class NwCmdEntry : NwCmdBase
{
	public bool is_debug_entry;
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdEntry():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="invite_type">招待の有無</param>
    public void ExecCmd(int invite_type)
    {
        Init();
        SetIntParam("invite_type", invite_type);
        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        NetworkManager nw = NetworkManager.Instance;

        // This decrypted key is the key for the next two fields and the token kept afterwards, so
        // it has to be decrypted first.
        string encKey = nw.DecryptRJ256_fixed((string)data["data"]["02"]);
        string uidStr = nw.DecryptRJ256_iv(encKey, (string)data["data"]["00"]);
        string nickname = nw.DecryptRJ256_iv(encKey, (string)data["data"]["01"]);

        LDBManager.Instance.createDatabase();
        // int.Parse throws if the decrypted id is not a plain integer.
        int uid = int.Parse(uidStr);
        LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();

        login.Insert(uid, nickname, encKey);
        nw.user_id = uid;
        nw.token = encKey;

		if ((int)data["result"] == 1000)
		{
			is_debug_entry = true;
		}
        return 0;
    }

    public override string MakeHashSource(int uid, string cver, string atime, string device, string user_agent, string sid)
    {
		string tkey=NetworkManager.Instance.terminal_id;
		string hashsource =
		"tkey=" + NetworkManager.Encode(tkey) + "&" +
		"atime=" + NetworkManager.Encode(atime) + "&" +
		"device=" + NetworkManager.Encode(device) + "&" +
		"User-Agent=" + NetworkManager.Encode(user_agent) + "&";
        hkeys = "tkey,atime,device,User-Agent";
        //リストの処理
        foreach (System.Collections.DictionaryEntry param in wwwParam)
        {
            hashsource += param.Key + "=" + EncodeUtf8(param.Value.ToString()) + "&";
			hkeys+=","+param.Key.ToString();
        }

        if (hashsource.Length > 0)
        {
            hashsource = hashsource.Substring(0, hashsource.Length - 1);
        }

        return hashsource;
    }
}
