/*
 * Sends a parameterless request and passes the response's data object to
 * LdbUser.ResponsePremiummemberUserInfo for storage.
 */
using LitJson;

public class NwCmdPremiummemberUserInfo : NwCmdBase
{
    public NwCmdPremiummemberUserInfo() { }

    public void ExecCmd()
    {
        Init();
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
        table.ResponsePremiummemberUserInfo(data["data"]);
        return 0;
    }
}
