/*
 * Requests the medal shop list with no parameters and passes the reply's data node to
 * LdbMedalShop.ResponseMedalShop.
 */
using UnityEngine;
using LitJson;


public class NwCmdMedalShop : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdMedalShop()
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
		LdbMedalShop ldb = LDBManager.Instance.GetTable<LdbMedalShop>();
		ldb.ResponseMedalShop(data["data"]);
		return 0;
	}

}
