/*
 * Moves players in bulk between places, using the NwCmdLoungeMove enums, which are sent as their
 * int values. MakeData then passes the reply to LdbMyPlayer.UpdateLoungeBulkMove.
 */
using UnityEngine;

public class NwCmdLoungeBulkMove : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLoungeBulkMove()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public	void	ExecCmd(NwCmdLoungeMove.MOVE_FROM move_from, NwCmdLoungeMove.MOVE_TO move_to)
	{
		Init();
		
		SetIntParam("move_from", (int)move_from);
		SetIntParam("move_to", (int)move_to);

		Exec();
	}
	
	protected	override	int		MakeData( LitJson.JsonData data )
	{
		LdbMyPlayer	ldb	= LDBManager.Instance.GetTable<LdbMyPlayer>();
		ldb.UpdateLoungeBulkMove(data["data"]);
		
		return 0;
	}
}
