/*
 * Requests a manager profile for one user, keeping the id so MakeData can tell LdbFriend which
 * user the reply belongs to.
 */
using UnityEngine;

using LitJson;

public class NwCmdManagerProfile : NwCmdBase
{
	private	int		target_user_id	= -1;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdManagerProfile()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public	void	ExecCmd(int user_id)
	{
		target_user_id	= user_id;
		Init();

		SetIntParam("user_id", user_id);

		Exec();
	}
		
	protected	override	int		MakeData( JsonData data )
	{
		LdbFriend ldb = LDBManager.Instance.GetTable<LdbFriend>();
		// target_user_id is the value the last ExecCmd stored.
		ldb.ResponseManagerProfile(data["data"], target_user_id);
		
		return 0;
	}
}
