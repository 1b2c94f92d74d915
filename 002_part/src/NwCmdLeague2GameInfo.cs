/*
 * Requests League2 game info with no parameters and passes the reply's data node to
 * LdbLeague2.ResponseLeague2GameInfo.
 */
using UnityEngine;
using LitJson;

public class NwCmdLeague2GameInfo : NwCmdBase
{
	
	public NwCmdLeague2GameInfo()
	{
	}
	
	/// <summary>
	/// 実行
	/// </summary>
	public void ExecCmd()
	{
		Init();
		
		Exec();
	}
	
	protected override int MakeData(JsonData data)
	{
		LdbLeague2 ldb = LDBManager.Instance.GetTable<LdbLeague2>();
		ldb.ResponseLeague2GameInfo(data["data"]);
		
		return 0;
	}
}
