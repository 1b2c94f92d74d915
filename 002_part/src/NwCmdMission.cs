/*
 * Requests missions with no parameters and stores the reply's data node through
 * LdbMission.ResponseMission.
 */
using UnityEngine;

public class NwCmdMission : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdMission()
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
		LdbMission	ldb	= LDBManager.Instance.GetTable<LdbMission>();
		ldb.ResponseMission(data["data"]);

		return 0;
	}
}
