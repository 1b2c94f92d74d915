using LitJson;

/// <summary>
/// 端末情報リセット（デバッグ用）
/// </summary>
public class NwCmdDebugResetTerminal : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdDebugResetTerminal()
		: base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
        // Debug command that resets the terminal record on the server for the logged-in user.
        Init();
		
		LdbLogin table = LDBManager.Instance.GetTable<LdbLogin>();
		// This sends the uid stored in the login table.
		SetIntParam("uid", table.User_id);

        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        return 0;
    }
}
