/*
 * Exchanges one shop item: it sends the item id and discount rate, and then passes the reply to
 * LdbItemShop.ResponseItemShopExchange.
 */
using UnityEngine;

using LitJson;

public class NwCmdItemShopExchange : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdItemShopExchange()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public	void	ExecCmd( int item_id, float _discount_rate )
	{
		Init();

		SetIntParam("item_id", item_id);
		// The float is truncated toward zero, so 15.9 is sent as 15.
		SetIntParam("discount_rate", (int)_discount_rate);
		
		Exec();
	}
		
	protected	override	int		MakeData( JsonData data )
	{
        LdbItemShop ldb = LDBManager.Instance.GetTable<LdbItemShop>();
		ldb.ResponseItemShopExchange(data["data"]);
		return 0;
	}
}
