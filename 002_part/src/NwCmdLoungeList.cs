/*
 * Requests the lounge list with no parameters and passes the reply's data node to
 * LdbMyPlayer.UpdateLoungeInfo.
 */
using UnityEngine;

public class NwCmdLoungeList : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLoungeList()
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
		LdbMyPlayer	ldb	= LDBManager.Instance.GetTable<LdbMyPlayer>();
		ldb.UpdateLoungeInfo(data["data"]);
		
		return 0;
	}
}
