/*
 * Refreshes competition information: ExecCmd sends the id of the competition-type event, and
 * MakeData passes the response's data node to the competition table.
 */
using LitJson;

/// <summary>
/// カップ戦情報更新
/// </summary>
public class NwCmdCompetitionUpdateInfo : NwCmdBase
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public NwCmdCompetitionUpdateInfo():base()
    {
    }

    /// <summary>
    /// コマンド実行
    /// </summary>
    public void ExecCmd()
    {
		Init();
		
		// The id comes from the locally held event table, so it reflects whatever that table holds
		// when ExecCmd runs.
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
        table.ResponseCompetitionUpdateInfo(data["data"]);

        return 0;
    }
}
