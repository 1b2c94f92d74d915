/*
 * Sends a request with no parameters and hands the response's data object to
 * LdbPenetrateEvent.ResponceGetEventDetailInfo.
 */
using LitJson;

public class NwCmdPenetrateEventGetEventDetailInfo : NwCmdBase
{
    public NwCmdPenetrateEventGetEventDetailInfo() { }

    public void ExecCmd()
    {
        Init();
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbPenetrateEvent table = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        table.ResponceGetEventDetailInfo(data["data"]);

        return 0;
    }
}
