/*
 * Sends a request with no parameters; MakeData ignores the reply and returns 0.
 */
using UnityEngine;

public class NwCmdKiyaku : NwCmdBase
{
	public	NwCmdKiyaku()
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
		return 0;
	}
}
