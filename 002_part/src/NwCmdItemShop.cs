/*
 * Requests the item shop list with no parameters and stores the reply's data node through
 * LdbItemShop.ResponseItemShop.
 */
using UnityEngine;
using LitJson;


public class NwCmdItemShop : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdItemShop()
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
		LdbItemShop ldb = LDBManager.Instance.GetTable<LdbItemShop>();
		ldb.ResponseItemShop(data["data"]);

		return 0;
	}

}
