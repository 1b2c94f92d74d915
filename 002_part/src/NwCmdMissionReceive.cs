/*
 * Claims the mission given by mission_id and passes the reply's data node to
 * LdbMission.ResponseMissionReceive.
 */
using UnityEngine;

public class NwCmdMissionReceive : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdMissionReceive()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public	void	ExecCmd(int mission_id)
	{
		Init();

		SetIntParam("mission_id", mission_id);

		Exec();
	}

	protected	override	int		MakeData( LitJson.JsonData data )
	{
		LdbMission	ldb	= LDBManager.Instance.GetTable<LdbMission>();
		ldb.ResponseMissionReceive(data["data"]);

		return 0;
	}
}
