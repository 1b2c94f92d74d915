using LitJson;

/// <summary>
/// 引継ぎ: 引継ぎ先のユーザーIDとコードを送り、そのユーザーのログイン情報に入れ替える
/// </summary>
public class NwCmdTransfer : NwCmdBase
{
	/// <summary>
	/// 引継ぎ後のユーザーID (失敗は -1)
	/// </summary>
	public int new_user_id = -1;

	public NwCmdTransfer()
	{
	}

	public void ExecCmd(int _new_user_id, string trans_code)
	{
		// Cleared first, so new_user_id only changes from -1 once MakeData runs.
		new_user_id = -1;
		Init();
		SetIntParam("new_user_id", _new_user_id);
		SetStrParam("trans_code", trans_code);
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		// NwCmdEntry と同じ並び: "02" 鍵 (負の値は引継ぎ不可の理由), "00" ユーザーID, "01" パスワード
		string encKeySrc = data["data"]["02"].ToString();
		int refusal;
		// A "02" that parses as a negative int is a refusal: "-2" sets new_user_id to -2 and
		// changes nothing else. "0" or encrypted text falls through to decryption.
		if (int.TryParse(encKeySrc, out refusal) && refusal < 0)
		{
			new_user_id = refusal;
			return 0;
		}
		NetworkManager nm = NetworkManager.Instance;
		// The decrypted key unlocks the id and the password, and it also becomes the new token in
		// LdbLogin and on NetworkManager.
		string encKey = nm.DecryptRJ256_fixed(encKeySrc);
		int uid = int.Parse(nm.DecryptRJ256_iv(encKey, data["data"]["00"].ToString()));
		string password = nm.DecryptRJ256_iv(encKey, data["data"]["01"].ToString());

		LdbLogin login = LDBManager.Instance.GetTable<LdbLogin>();
		login.UpdateToken(encKey);
		login.Transfer(uid, password);
		nm.user_id = uid;
		nm.token = encKey;
		new_user_id = uid;
		return 0;
	}
}
