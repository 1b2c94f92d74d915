/*
 * Fetches one player's profile by user_id and player_mng_id and stores it through
 * LdbProfile.ResponsePlayerProfile.
 */
using LitJson;

public class NwCmdPlayerProfile : NwCmdBase
{
    /// <summary>
    /// Both stay -1 until ExecCmd; MakeData passes them along so the response is filed under the
    /// ids that were requested.
    /// </summary>
    private int target_user_id = -1;
    private long target_player_mng_id = -1;

    public NwCmdPlayerProfile() { }

    public void ExecCmd(int tgt_user_id, long tgt_player_mng_id)
    {
        target_user_id = tgt_user_id;
        target_player_mng_id = tgt_player_mng_id;

        Init();
        SetIntParam("user_id", target_user_id);
        SetLongParam("player_mng_id", target_player_mng_id);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbProfile table = LDBManager.Instance.GetTable<LdbProfile>();
        table.ResponsePlayerProfile(data["data"], target_user_id, target_player_mng_id);

        return 0;
    }
}
