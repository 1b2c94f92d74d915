/*
 * Requests item sell info with no parameters and hands the reply's data node to
 * LdbItemShop.ResponseItemSellInfo.
 */
using UnityEngine;
using LitJson;


public class NwCmdItemSellInfo : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdItemSellInfo()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public	void	ExecCmd()
	{
		Init();

		Exec();
	}

	protected	override	int		MakeData( JsonData data )
	{
		var	ldb	= LDBManager.Instance.GetTable<LdbItemShop>();
		ldb.ResponseItemSellInfo(data["data"]);		
		
		return 0;
	}
}
