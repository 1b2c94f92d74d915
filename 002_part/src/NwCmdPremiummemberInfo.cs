/*
 * Sends a parameterless request and passes the response's data object to
 * LdbUser.ResponsePremiummemberInfo.
 */
using LitJson;

public class NwCmdPremiummemberInfo : NwCmdBase
{
    public NwCmdPremiummemberInfo() { }

    public void ExecCmd()
    {
        Init();
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
        table.ResponsePremiummemberInfo(data["data"]);

        return 0;
    }
}
