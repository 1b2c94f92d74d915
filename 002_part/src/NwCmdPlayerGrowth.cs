/*
 * Sends a parameterless request and passes the response's data object to
 * LdbMyPlayer.ResponsePlayerGrowth.
 */
using LitJson;

public class NwCmdPlayerGrowth : NwCmdBase
{
    public NwCmdPlayerGrowth() { }
    public void ExecCmd()
    {
        Init();
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();
        table.ResponsePlayerGrowth(data["data"]);

        return 0;
    }
}
