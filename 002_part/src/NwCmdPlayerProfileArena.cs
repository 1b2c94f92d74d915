/*
 * Fetches a player's profile for one arena match number and stores it through
 * LdbProfile.ResponsePlayerProfileArena together with the ids that were sent.
 */
using LitJson;

public class NwCmdPlayerProfileArena : NwCmdBase
{
    /// <summary>
    /// Held from ExecCmd because MakeData runs later on the response and must pass the same three
    /// values; each is -1 until the first ExecCmd.
    /// </summary>
    private int target_user_id = -1;
    private long target_player_mng_id = -1;
    private int match_number = -1;
    public NwCmdPlayerProfileArena() { }

    public void ExecCmd(int _tgt_user_id, long _tgt_player_mng_id, int _match_number)
    {
        target_user_id = _tgt_user_id;
        target_player_mng_id = _tgt_player_mng_id;
        match_number = _match_number;

        Init();
        SetIntParam("user_id", target_user_id);
        SetLongParam("player_mng_id", target_player_mng_id);
        SetIntParam("match_number", match_number);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbProfile table = LDBManager.Instance.GetTable<LdbProfile>();
        table.ResponsePlayerProfileArena(data["data"], target_user_id, target_player_mng_id, match_number);

        return 0;
    }
}
