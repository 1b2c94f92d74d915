/*
 * Requests League2 rankings with no parameters and passes the reply's data node to
 * LdbLeague2.ResponseRanking.
 */
using UnityEngine;
using LitJson;

public class NwCmdLeague2Ranking : NwCmdBase
{
	public	NwCmdLeague2Ranking()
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
	
	protected override int MakeData( JsonData data )
	{
		LdbLeague2 ldb = LDBManager.Instance.GetTable<LdbLeague2>();
		ldb.ResponseRanking(data["data"]);
	
		return 0;
	}
}
