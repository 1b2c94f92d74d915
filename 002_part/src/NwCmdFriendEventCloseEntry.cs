using LitJson;

/// <summary>
/// フレンドイベント エントリー終了
/// </summary>
public class NwCmdFriendEventCloseEntry : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventCloseEntry()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
		// No parameters are sent.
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
        // The friend event table is updated after the close.
        table.ResponseCloseEntry(data["data"]);

        return 0;
    }
}
