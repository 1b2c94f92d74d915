/*
 * Claims a login bonus with no parameters and stores the reply's data node through
 * LdbLogin.ResponseLoginBonusSingle.
 */
using UnityEngine;

public class NwCmdLoginBonusGet : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLoginBonusGet()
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

	protected	override	int		MakeData( LitJson.JsonData data )
	{
		LdbLogin	ldb	= LDBManager.Instance.GetTable<LdbLogin>();
		ldb.ResponseLoginBonusSingle(data["data"]);

		return 0;
	}
}
