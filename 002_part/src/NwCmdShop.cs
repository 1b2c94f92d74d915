/*
 * Fetches the shop list with type 3 on Amazon devices or Amazon installs and type 2 otherwise,
 * then passes the reply's "data" member to LdbShop.UpdateInfo.
 */
using LitJson;

public class NwCmdShop : NwCmdBase
{
	public NwCmdShop() {}

	public void ExecCmd()
	{
		Init();
		
		int type = 1;
		if( AmazonIAPBinding.isAmazonDevice() || AmazonIAPBinding.isInstalledFromAmazon() ) {
			type = 3;
		}else{
			type = 2;
		}
		
		SetIntParam("type", type);
		
		Exec();
	}

	protected override int MakeData(JsonData data)
	{
		LdbShop _table = LDBManager.Instance.GetTable<LdbShop>();
		_table.UpdateInfo(data["data"]);

		return 0;
	}
}
