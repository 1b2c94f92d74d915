/*
 * Fetches competition event details. ExecCmd sends the id of the competition-type event from the
 * local event table, and MakeData passes the response's data node to the competition table.
 */
using LitJson;

/// <summary>
/// カップ戦開催情報取得
/// </summary>
public class NwCmdEventCompetition : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdEventCompetition():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
        Init();
		
		LdbEvent table = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo eventInfo = table.SearchEvent(LdbEvent.Event_Type.Competition);
		SetIntParam("event_id", eventInfo.event_id);
        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
        table.ResponseEventCompetition(data["data"]);
        return 0;
    }
}
