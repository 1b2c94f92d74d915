/*
 * Sends find_user_id and raidboss_id and passes the response's data object to
 * LdbEventRaid.ResponseRaidAttacker; no request values are kept.
 */
using LitJson;

public class NwCmdRaidAttacker : NwCmdBase
{
    public NwCmdRaidAttacker() { }

    public void ExecCmd(int find_user_id, int raidboss_id)
    {
        Init();
        SetIntParam("find_user_id", find_user_id);
        SetIntParam("raidboss_id", raidboss_id);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbEventRaid table = LDBManager.Instance.GetTable<LdbEventRaid>();
        table.ResponseRaidAttacker(data["data"]);

        return 0;
    }
}
