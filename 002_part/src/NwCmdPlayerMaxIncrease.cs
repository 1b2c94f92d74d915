/*
 * Sends an item id, cast from LdbUser.ItemId, and a count, then applies the response's data object
 * twice on LdbUser: first UpdatePlayerMax, then UpdateToPremiumMemberPlayerMax with the key 03.
 */
using LitJson;

public class NwCmdPlayerMaxIncrease : NwCmdBase
{
    public NwCmdPlayerMaxIncrease() { }

    public void ExecCmd(LdbUser.ItemId use_item_id, int use_item_num)
    {
        Init();
        SetIntParam("use_item_id", (int)use_item_id);
        SetIntParam("use_item_num", use_item_num);
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
        table.UpdatePlayerMax(data["data"]);

        LdbUser prTeamTable = LDBManager.Instance.GetTable<LdbUser>();
        prTeamTable.UpdateToPremiumMemberPlayerMax(data["data"], "03");

        return 0;
    }
}
