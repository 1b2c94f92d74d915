/*
 * Sends a parameterless request and passes the response's data object to LdbLogin's
 * ResponsePremiummemberInfo, not LdbUser's.
 */
using LitJson;

public class NwCmdPremiummemberLoginbonusInfo : NwCmdBase
{
    public NwCmdPremiummemberLoginbonusInfo() { }

    public void ExecCmd()
    {
        Init();
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbLogin table = LDBManager.Instance.GetTable<LdbLogin>();
        table.ResponsePremiummemberInfo(data["data"]);

        return 0;
    }
}
