/*
 * Fetches a player's profile for one event and match number and stores it through
 * LdbProfile.ResponsePlayerProfileFriendEvent with the four values that were sent.
 */
using LitJson;

public class NwCmdPlayerProfileFriendEvent : NwCmdBase
{
    /// <summary>
    /// All four are copied in ExecCmd for use in MakeData; before the first ExecCmd the ids are -1
    /// and event_id and match_number are 0.
    /// </summary>
    private int target_user_id = -1;
    private long target_player_mng_id = -1;
    private int event_id;
    private int match_number;
    public NwCmdPlayerProfileFriendEvent() { }

    public void ExecCmd(int _event_id, int _match_number, int _tgt_user_id, long _tgt_player_mng_id)
    {
        event_id = _event_id;
        match_number = _match_number;
        target_user_id = _tgt_user_id;
        target_player_mng_id = _tgt_player_mng_id;

        Init();

        SetIntParam("event_id", event_id);
        SetIntParam("match_number", match_number);
        SetIntParam("user_id", target_user_id);
        SetLongParam("player_mng_id", target_player_mng_id);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbProfile table = LDBManager.Instance.GetTable<LdbProfile>();
        table.ResponsePlayerProfileFriendEvent(data["data"], event_id, match_number, target_user_id, target_player_mng_id);

        return 0;
    }
}
