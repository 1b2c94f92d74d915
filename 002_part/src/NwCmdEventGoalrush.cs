/*
 * Fetches goal rush event details. ExecCmd sends the id of the goal-rush-type event from the local
 * event table, and MakeData passes the response's data node to the goal rush table.
 */
using LitJson;

/// <summary>
/// ゴールラッシュ開催情報取得
/// </summary>
public class NwCmdEventGoalrush : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdEventGoalrush():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
        Init();
		
		LdbEvent table = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo eventInfo = table.SearchEvent(LdbEvent.Event_Type.GoalRush);
		SetIntParam("event_id", eventInfo.event_id);

        Exec();
    }

    /// <summary>
    /// データ書き出し
    /// </summary>
    /// <param name="data">戻り値データ</param>
    protected override int MakeData(JsonData data)
    {
        LdbEventGoalRush table = LDBManager.Instance.GetTable<LdbEventGoalRush>();
        table.ResponseGoalRushEventInfo(data["data"]);

        return 0;
    }
}
