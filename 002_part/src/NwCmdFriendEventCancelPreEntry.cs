using LitJson;

/// <summary>
/// フレンドイベント 先行エントリキャンセル
/// </summary>
public class NwCmdFriendEventCancelPreEntry : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventCancelPreEntry()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
		// No parameters are sent; the server works out who is asking.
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
        // The friend event table is updated after the cancel.
        table.ResponseCancelPreEntry(data["data"]);

        return 0;
    }
}
