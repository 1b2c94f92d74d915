/*
 * Holds download-invite data: an invite count, start and end times, and a reward list.
 * ResponseInviteInfo fills these from a JSON object whose keys "00" to "03" carry the count, the
 * times and an index-keyed reward map. StartGetInviteInfo runs a coroutine that issues the
 * NwCmdInviteInfo network command, waits frame by frame until it reports finished, and then calls
 * onGetInfoFinish if one is set.
 */
using UnityEngine;
using System.Collections;
using LitJson;

//=============================================
// ダウンロード招待
//=============================================

/// <summary>
/// Ldb invite.
/// </summary>
public class LdbInvite : LDBTableBase
{
	public delegate void OnGetInfoFinish();
	/// <summary>
	/// Unlike the shop callbacks, this one is never cleared after use, so it fires again on every
	/// later fetch until it is replaced.
	/// </summary>
	public OnGetInfoFinish		onGetInfoFinish;
	
	public struct Reward
	{
		public string					name;
		public LdbPresent.PresentType	type;
		public int						param;
		public int						num;
		public int						banner_id;
		public string					description;
		public int						people_num;
		public bool						is_ninme_ikou;
	};

	int			invite_num;
	public int	Invite_num { get{ return invite_num; } }
	Reward[]	rewards;

	string	start_time;
	string	end_time;
	public Reward[]	Rewards
	{ get{ return rewards; } }
	public string Start_time
	{ get{ return start_time; } }
	public string End_time
	{ get{ return end_time; } }

	public LdbInvite ()
	{
	}

	public void ResponseInviteInfo	(JsonData	j)
	{
		invite_num	=	(int)j	["00"];
		start_time	=	j	["01"].ToString();
		end_time	=	j	["02"].ToString();

		// The reward array is sized from the count of "03", and entries are read at "00", "01" and
		// so on. For example, a count of 2 reads "00" and "01".
		int		reward_count	=	j ["03"].Count;
		rewards				=	new Reward[reward_count];
		for(int i=0;i<reward_count;i++)
		{
			string	idx		=	string.Format("{0:D2}",i);
			rewards[i].name			=	j ["03"][idx]["00"].ToString();
			rewards[i].type			=	(LdbPresent.PresentType)(int)j	["03"][idx]["01"];
			rewards[i].param		=	(int)j	["03"][idx]["02"];
			rewards[i].num			=	(int)j	["03"][idx]["03"];
			rewards[i].description	=	j ["03"][idx]["04"].ToString();
			rewards[i].banner_id	=	(int)j	["03"][idx]["05"];
			rewards[i].people_num	=	(int)j	["03"][idx]["06"];
			if(rewards[i].type == LdbPresent.PresentType.GbPass) {
				// GbPass rewards always report a quantity of 1, whatever "03" held.
				rewards[i].num = 1;
			}
			// Set when people_num is 3 or more. For example, 2 gives false and 3 gives true.
			rewards[i].is_ninme_ikou = rewards[i].people_num >= 3;
		}
	}
	
	
	/// <summary>
	/// 招待状況を取得する. 取得完了は onGetInfoFinish に登録する
	/// </summary>
	public void	StartGetInviteInfo()
	{
		StartCoroutine (_start_get_invite_info());
	}
	
	/// <summary>
	/// 招待データ取得処理(コルーチン)
	/// </summary>
	/// <returns>The get invite info.</returns>
	IEnumerator _start_get_invite_info()
	{
		NetworkManager		nm			=	NetworkManager.Instance;
		NwCmdInviteInfo		nc			=	nm.GetCmd <NwCmdInviteInfo>();
		nc.ExecCmd();
		// Polls once per frame. There is no error or timeout check, so the callback fires only
		// after the command reports finished.
		while(nc.IsFinished() == false) {
			yield return null;
		}
		if(onGetInfoFinish != null) {
			onGetInfoFinish();
		}
		yield return null;
	}
}
