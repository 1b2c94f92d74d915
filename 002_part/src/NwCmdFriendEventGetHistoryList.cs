using LitJson;

/// <summary>
/// フレンドイベント 履歴（戦歴）一覧取得
/// </summary>
public class NwCmdFriendEventGetHistoryList : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventGetHistoryList()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
		// No parameters are needed.
		Init();
		
		Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbFriendEvent table = LDBManager.Instance.GetTable<LdbFriendEvent>();
        // The list of past histories is stored.
        table.ResponseGetHistoryList(data["data"]);

        return 0;
    }
}
