/*
 * Requests one of three team lists by type and routes the response's data to the matching
 * LdbMyPlayer update method.
 */
using LitJson;

public class NwCmdMyTeamList : NwCmdBase
{
    public enum TYPE
    {
        TEAM = 1,
        LOUNGE = 7,
        STAFF_ROOM = 8,
    }

    /// <summary>
    /// Kept from ExecCmd so that MakeData, which runs on the response, knows which update to call;
    /// a value outside the enum updates nothing.
    /// </summary>
    private TYPE get_type;

    public NwCmdMyTeamList() { }

    public void ExecCmd(TYPE _get_type)
    {
        get_type = _get_type;

        Init();
        SetIntParam("type", (int)get_type);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbMyPlayer table = LDBManager.Instance.GetTable<LdbMyPlayer>();

        switch (get_type)
        {
            case TYPE.TEAM: table.UpdateInfo(data["data"]); break;
            case TYPE.LOUNGE: table.UpdateLoungeInfo(data["data"]); break;
            case TYPE.STAFF_ROOM: table.UpdateStaffroomInfo(data["data"]); break;
        }

        return 0;
    }
}
