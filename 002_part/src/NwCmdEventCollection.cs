using LitJson;

/// <summary>
/// コレクションイベント開催情報取得
/// </summary>
public class NwCmdEventCollection : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdEventCollection():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="event_id">イベントID</param>
    public void ExecCmd(int event_id)
    {
        Init();
        // The event id comes from the caller and is not looked up in the event table.
        SetIntParam("event_id", event_id);
        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbEventCollection table = LDBManager.Instance.GetTable<LdbEventCollection>();
        // The response is stored in the collection event table.
        table.ResponseEventCollection(data["data"]);

        return 0;
    }
}
