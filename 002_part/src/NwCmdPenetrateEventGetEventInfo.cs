/*
 * Sends a parameterless request and passes the response's data object to
 * LdbPenetrateEvent.ResponceGetEventInfo for storage.
 */
using LitJson;

public class NwCmdPenetrateEventGetEventInfo : NwCmdBase
{
    public NwCmdPenetrateEventGetEventInfo() { }

    public void ExecCmd()
    {
        Init();
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbPenetrateEvent table = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        table.ResponceGetEventInfo(data["data"]);

        return 0;
    }
}
