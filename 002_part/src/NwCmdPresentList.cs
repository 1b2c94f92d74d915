/*
 * Sends a parameterless request and refreshes LdbPresent from the response's data object through
 * UpdateInfo.
 */
using LitJson;

public class NwCmdPresentList : NwCmdBase
{
    public NwCmdPresentList() { }

    public void ExecCmd()
    {
        Init();
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbPresent table = LDBManager.Instance.GetTable<LdbPresent>();
        table.UpdateInfo(data["data"]);
        
        return 0;
    }
}
