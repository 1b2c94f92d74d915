/*
 * Sends one present_id and passes the response's data object to
 * LdbPresent.ResponseGachaPlayerInfo; MakeData uses no request values.
 */
using LitJson;

public class NwCmdPresentGachaPlayerInfo : NwCmdBase
{
    public NwCmdPresentGachaPlayerInfo() { }

    public void ExecCmd(int present_id)
    {
        Init();
        SetIntParam("present_id", present_id);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbPresent table = LDBManager.Instance.GetTable<LdbPresent>();
        table.ResponseGachaPlayerInfo(data["data"]);

        return 0;
    }
}
