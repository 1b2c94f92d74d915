/*
 * Fetches time attack event details. ExecCmd sends the id of the time-attack-type event from the
 * local event table, and MakeData passes the response's data node to the time attack table.
 */
using LitJson;

/// <summary>
/// タイムアタック開催情報取得
/// </summary>
public class NwCmdEventTimeatack : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdEventTimeatack():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
        Init();
		
		LdbEvent table = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo eventInfo = table.SearchEvent(LdbEvent.Event_Type.TimeAttack);
		SetIntParam("event_id", eventInfo.event_id);

        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbEventTimeAtack table = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
        table.ResponseTimeAtackEventInfo(data["data"]);

        return 0;
    }
}
