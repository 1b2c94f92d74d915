/*
 * Sends a target_type integer and passes the response's data object to
 * LdbEventRaid.ResponseRaidFriend for storage.
 */
using LitJson;

public class NwCmdRaidFriend : NwCmdBase
{
    public NwCmdRaidFriend() { }

    public void ExecCmd(int target_type)
    {
        Init();
        SetIntParam("target_type", target_type);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbEventRaid table = LDBManager.Instance.GetTable<LdbEventRaid>();
        table.ResponseRaidFriend(data["data"]);

        return 0;
    }
}
