/*
 * Sends player_mng_id with player_lock_flg as given; the response is not read, so local lock state
 * is left to the caller.
 */
using LitJson;

public class NwCmdPlayerLock : NwCmdBase
{
    public NwCmdPlayerLock() { }

    public void ExecCmd(long player_mng_id, int flag)
    {
        Init();
        SetLongParam("player_mng_id", player_mng_id);
        SetIntParam("player_lock_flg", flag);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        return 0;
    }
}
