/*
 * Refreshes the token: decrypts the reply's encrypted token with the fixed key and stores it both
 * in LdbLogin and on NetworkManager.
 */
using LitJson;

/// <summary>
/// トークン更新 (既存ユーザーの起動時)
/// </summary>
public class NwCmdToken : NwCmdBase
{
	public NwCmdToken()
	{
	}

	public void ExecCmd()
	{
		Init();
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		NetworkManager nm = NetworkManager.Instance;
		// "00" は設定の鍵で暗号化されたトークン
		string token = nm.DecryptRJ256_fixed(data["data"]["00"].ToString());

		LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();
		login.UpdateToken(token);
		nm.token = token;
		return 0;
	}
}
