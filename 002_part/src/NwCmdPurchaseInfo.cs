/*
 * Sends a parameterless request and copies the integers under keys 00 and 01 into LdbShop's
 * Goldenball_purchase and Goldenball_free.
 */
using LitJson;

public class NwCmdPurchaseInfo : NwCmdBase
{
    public NwCmdPurchaseInfo() { }

    public void ExecCmd()
    {
        Init();
        Exec();
    }

    protected override int MakeData(JsonData data)
    {
        LdbShop shopTable = LDBManager.Instance.GetTable<LdbShop>();
        shopTable.Goldenball_purchase = (int)data["data"]["00"];
        shopTable.Goldenball_free = (int)data["data"]["01"];

        return 0;
    }
}
