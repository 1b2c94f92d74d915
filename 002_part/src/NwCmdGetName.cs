/*
 * Asks the server about one user: ExecCmd keeps the id, resets the command with Init, sends the id
 * as user_id and runs Exec. MakeHashSource later reads the kept id, so it must run after ExecCmd.
 */
using UnityEngine;

public class NwCmdGetName : NwCmdBase
{
	private	int		target_user_id		=	-1;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdGetName()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public	void	ExecCmd(int _user_id)
	{
		target_user_id	=	_user_id;
		Init();

		SetIntParam("user_id", target_user_id);

		Exec();
	}
		
	protected	override	int		MakeData( LitJson.JsonData data )
	{
		string nw_score_name	= data["data"]["00"].ToString();
		
		return 0;
	}
	
	public	override	string	MakeHashSource(int uid, string cver, string atime, string device, string user_agent, string sid)
	{
		// user_id goes in as a raw integer and only the string values pass through Encode; the
		// string ends with a fixed dmy=0 pair and has no sid.
		string buf  = "user_id=" + target_user_id
			+ "&cver=" + NetworkManager.Encode(cver)
			+ "&atime=" + NetworkManager.Encode(atime)
			+ "&device=" + NetworkManager.Encode(device)
			+ "&User-Agent=" + NetworkManager.Encode(user_agent)
			+ "&dmy=0";
		
		hkeys = "user_id,cver,atime,device,User-Agent,dmy";
		
		return buf;
	}

}
