using LitJson;

/// <summary>
/// レイドイベント開催情報取得
/// </summary>
public class NwCmdEventRaid : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdEventRaid():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="event_id">イベントID</param>
    public void ExecCmd(int event_id)
    {
        Init();
        // The caller provides the raid event id.
        SetIntParam("event_id", event_id);
        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbEventRaid table = LDBManager.Instance.GetTable<LdbEventRaid>();
        // The response is stored in the raid table.
        table.ResponseEventRaid(data["data"]);

        return 0;
    }
}
