/*
 * Fetches crown match event details. ExecCmd sends the id of the crown-match-type event from the
 * local event table, and MakeData passes the response's data node to the crown match table.
 */
using LitJson;

/// <summary>
/// クラウンマッチ開催情報取得
/// </summary>
public class NwCmdEventCrownMatch : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdEventCrownMatch():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
        Init();
		
		LdbEvent table = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo eventInfo = table.SearchEvent(LdbEvent.Event_Type.CrownMatch);
		SetIntParam("event_id", eventInfo.event_id);

        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbCrownMatch table = LDBManager.Instance.GetTable<LdbCrownMatch>();
        table.ResponseEventInfo(data["data"]);

        return 0;
    }
}
