/*
 * Declares two commands. NwCmdGbDiscountInfo sends a request with no parameters and stores the
 * reply's data node in LdbGbDiscount through ResponseGbDiscountInfo.
 */
using UnityEngine;

public class NwCmdGbCashbackInfo : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdGbCashbackInfo()
	{
	}
}

public class NwCmdGbDiscountInfo : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdGbDiscountInfo()
	{
	}

	/// <summary>
	/// 実行
	/// イベントの割引情報をDBに保存
	/// </summary>
	public void ExecCmd()
	{
		Init();

		Exec();
	}

	protected	override	int		MakeData( LitJson.JsonData data )
	{
		LdbGbDiscount ldb = LDBManager.Instance.GetTable<LdbGbDiscount>();
		ldb.ResponseGbDiscountInfo(data["data"]);
		
		return 0;
	}
}
