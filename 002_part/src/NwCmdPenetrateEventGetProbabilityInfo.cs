/*
 * Asks for the info of one event_id and branch_number and passes the response's data object to
 * LdbPenetrateEvent.ResponceGetProbabilityInfo; no request values are kept for the response.
 */
using LitJson;

public class NwCmdPenetrateEventGetProbabilityInfo : NwCmdBase
{
    public NwCmdPenetrateEventGetProbabilityInfo() { }

    public void ExecCmd(int event_id, int branch_number)
    {
        Init();
        SetIntParam("event_id", event_id);
        SetIntParam("branch_number", branch_number);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbPenetrateEvent table = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        table.ResponceGetProbabilityInfo(data["data"]);

        return 0;
    }
}
