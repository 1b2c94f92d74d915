using LitJson;

/// <summary>
/// フレンドイベント 履歴（戦歴）取得
/// </summary>
public class NwCmdFriendEventGetHistory : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdFriendEventGetHistory()
        : base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd(int event_id)
    {
		Init();
		
		// Returns the history for a single event.
		SetIntParam("event_id", event_id);
		
		Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbFriendEvent table = LDBManager.Instance.GetTable<LdbFriendEvent>();
        // The history is stored.
        table.ResponseGetHistory(data["data"]);

        return 0;
    }
}
