using LitJson;

/// <summary>
/// 代表イベント情報取得
/// </summary>
public class NwCmdEventRepresent : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdEventRepresent():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    /// <param name="event_id">イベントID</param>
    public void ExecCmd(int event_id)
    {
        Init();
        // The caller provides the event id.
        SetIntParam("event_id", event_id);
        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbRepresent table = LDBManager.Instance.GetTable<LdbRepresent>();
        table.ResponseEventRepresent(data["data"]);
        LdbMission mission = LDBManager.Instance.GetTable<LdbMission>();
        // For this response, the mission clear flag is under key "25".
        mission.SetMissionClearFlag((int)data["data"]["25"]);

        return 0;
    }
}
