/*
 * Sends a request with no parameters and passes the reply's data node to
 * LdbInformation.UpdateApplStart.
 */
using UnityEngine;

public class NwCmdInformation : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdInformation()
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
		LdbInformation	ldb	= LDBManager.Instance.GetTable<LdbInformation>();
		ldb.UpdateApplStart(data["data"]);
		
		return 0;
	}
}
