/*
 * Ends a raid battle: it sends the boss id, the finder's user id and the dp, gacha_point, money
 * and exp values together with LdbGame's random code, and hands the response's data object to
 * LdbUser.GameOver.
 */
using LitJson;

public class NwCmdRaidOver : NwCmdGameOverBase
{
    public NwCmdRaidOver() { }

    public void ExecCmd(int raidboss_id, int find_user_id, int dp, int gacha_point, int money, int exp)
    {
        Init();
        SetIntParam("raidboss_id", raidboss_id);
        SetIntParam("find_user_id", find_user_id);
        SetIntParam("dp", dp);
        SetIntParam("gacha_point", gacha_point);
        SetIntParam("money", money);
        SetIntParam("exp", exp);

        // rand is read from LdbGame at send time, so nw_random_code must already be set before
        // ExecCmd.
        LdbGame gameTable = LDBManager.Instance.GetTable<LdbGame>();
        SetStrParam("rand", gameTable.nw_random_code);

        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
        table.GameOver(data["data"]);
        return 0;
    }
}
