/*
 * Asks for the league status and copies field 00 of the reply into league_status, which stays 0
 * until then.
 */
using UnityEngine;

public class NwCmdLeagueStatus : NwCmdBase
{
	public	int		league_status;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLeagueStatus()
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
		league_status	= (int)data["data"]["00"];
		
		return 0;
	}
}
