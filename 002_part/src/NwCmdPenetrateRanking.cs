/*
 * Requests ranking entries for event_id from start_position, with user_ranking_flag passed through
 * as an int, and stores the response's data object through LdbPenetrateEvent.ResponseRanking;
 * MakeData uses no request values.
 */
using LitJson;

public class NwCmdPenetrateRanking : NwCmdBase
{
    public NwCmdPenetrateRanking() { }

    public void ExecCmd(int _event_id, int _start_position, int _user_ranking_flag)
    {
        Init();

        SetIntParam("event_id", _event_id);
        SetIntParam("start_position", _start_position);
        SetIntParam("user_ranking_flag", _user_ranking_flag);

        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbPenetrateEvent table = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        table.ResponseRanking(data["data"]);

        return 0;
    }
}
