/*
 * Receives presents of one kind, sent as type 1 or 2, and passes the data object to
 * LdbPresent.ResponseGetPresent with the keys 00, empty, 02 and 03, then sets LdbMission's clear
 * flag from the integer under key 01.
 */
using LitJson;

public class NwCmdPresentPlayerReceive : NwCmdBase
{
    public enum RECEIVE_TYPE
    {
        PLAYER_TO_TEAM = 1,
        COACH_TO_STAFFROOM = 2
    }
    public NwCmdPresentPlayerReceive() { }

    public void ExecCmd(RECEIVE_TYPE receive_type)
    {
        Init();
        SetIntParam("type", (int)receive_type);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbPresent table = LDBManager.Instance.GetTable<LdbPresent>();
        table.ResponseGetPresent(data["data"], "00", string.Empty, "02", "03");

        LdbMission mTable = LDBManager.Instance.GetTable<LdbMission>();
        mTable.SetMissionClearFlag((int)data["data"]["01"]);
        return 0;
    }
}
