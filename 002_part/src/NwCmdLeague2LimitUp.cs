/*
 * Sends a request with no parameters and hands the reply's data node to
 * LdbLeague2.ResponseLimitUp.
 */
using UnityEngine;
using LitJson;

public class NwCmdLeague2LimitUp : NwCmdBase
{
	public	NwCmdLeague2LimitUp()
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
	
	protected override int MakeData(JsonData data)
	{
		LdbLeague2 ldb = LDBManager.Instance.GetTable<LdbLeague2>();
		ldb.ResponseLimitUp(data["data"]);
		
		return 0;
	}
}
