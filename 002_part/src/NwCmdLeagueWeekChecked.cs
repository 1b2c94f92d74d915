using UnityEngine;
 
public class NwCmdLeagueWeekChecked : NwCmdBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdLeagueWeekChecked()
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
		
	/// <summary>
	/// Only the request matters; the reply is ignored.
	/// </summary>
	protected	override	int		MakeData( LitJson.JsonData data )
	{		
		return 0;
	}
}
