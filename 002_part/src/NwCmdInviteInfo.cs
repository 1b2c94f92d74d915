/*
 * Sends a request with no parameters, and then gives the same reply data node to both LdbInvite
 * and LdbReward, in that order.
 */
using UnityEngine;

public class NwCmdInviteInfo : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdInviteInfo()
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
		LdbInvite	ldb	= LDBManager.Instance.GetTable<LdbInvite>();
		ldb.ResponseInviteInfo(data["data"]);

		LdbReward	rew	= LDBManager.Instance.GetTable<LdbReward>();
		rew.ResponseInviteInfo(data["data"]);

		return 0;
	}
}
