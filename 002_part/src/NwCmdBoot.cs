/*
 * Boot request: it sends no parameters of its own after Init. On response it moves the client to
 * the host the server names and hands the payload to the user table. Its hash source omits sid,
 * ends with a fixed dmy=0 pair, and hkeys names the same six keys in the same order.
 */
using LitJson;

public class NwCmdBoot : NwCmdBase {

	public NwCmdBoot() { }

	// 新規外部呼び出し用の実行メソッド
	public void ExecCmd() {
		Init();
		Exec();
	}

	/// <summary>
	/// データ作成　固有レスポンス処理　ハッシュで使用する文字をリターンさせる
	/// </summary>
	protected override int MakeData( JsonData data ) {
		// ホストの変更
		string host = (string)data["data"]["00"];
		// Only a changed host triggers ChangeHost, and NwConfig.host is updated before that call.
		if ( NwConfig.host != host ) {
			NwConfig.host = host;
			NetworkManager.Instance.ChangeHost();
		}

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.ResponseBoot( data["data"] );

		return 0;
	}

	/// <summary>
	/// ハッシュ取得用文字列
	/// </summary>
	public override string MakeHashSource( int uid, string cver, string atime, string device, string user_agent, string sid ) {
		string result = "uid=" + NetworkManager.Encode(uid.ToString()) + "&cver=" + NetworkManager.Encode(cver) + "&atime=" + NetworkManager.Encode(atime) + "&device=" + NetworkManager.Encode(device) + "&User-Agent=" + NetworkManager.Encode(user_agent) + "&dmy=0";
		hkeys = "uid,cver,atime,device,User-Agent,dmy";
		return result;
	}
}
