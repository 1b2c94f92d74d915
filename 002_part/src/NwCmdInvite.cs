/*
 * Sends the campaign id, the inviting user's id and the reward flag from AtomManager. MakeData
 * writes the campaign and team names back to AtomManager, keeps the code from field 02, and passes
 * the data to LdbReward.
 */
using UnityEngine;

public class NwCmdInvite : NwCmdBase
{
	/// <summary>
	/// Set from field 02 of the reply; it stays 0 until MakeData runs.
	/// </summary>
	public	int		error_code	=	0;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public	NwCmdInvite()
	{
	}

	/// <summary>
	/// 実行
	/// </summary>
	public	void	ExecCmd(int rew)
	{
		Init();

		AtomManager atom_manager	= AtomManager.Instance;
		
		// CID
		string atom_cid	= atom_manager.atom_cid;
		SetStrParam( "cid", atom_cid );
		SetIntParam( "user_id", atom_manager.invite_user_id );	//　紹介者user_id
		SetIntParam( "reward_flag", rew );	//　報酬を受け取ってもらうか（0:受け取ってもらわない 1:受け取ってもらう）

		Exec();
	}
		
	protected	override	int		MakeData( LitJson.JsonData data )
	{
		// キャンペーン応答
		AtomManager atom_manager	= AtomManager.Instance;
		atom_manager.nw_campaign_name	= data["data"]["00"].ToString();
		atom_manager.nw_invite_team_name	= data["data"]["01"].ToString();
		error_code	= (int)data["data"]["02"];
		
		LdbReward ldb = LDBManager.Instance.GetTable<LdbReward>();
		ldb.ResponseInvite(data["data"]);

		return 0;
	}
}
