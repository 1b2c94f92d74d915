/*
 * Fills this UILabel at start. It is hidden for Friend, Require or Reject. Otherwise it prompts
 * the player to apply when the status is No, and to approve for any other status.
 */
using UnityEngine;
public class FriendshipPointAccountingComment : MonoBehaviour
{
	private UILabel label;
	
	private void Awake()
	{
		label = GetComponent< UILabel >();
	}
	
	private void Start()
	{
		LdbFriend.FriendStatus status = FriendshipPointAccounting.GetStatus();
		
		if ( LdbFriend.FriendStatus.Friend == status
		  || LdbFriend.FriendStatus.Require == status
		  || LdbFriend.FriendStatus.Reject == status )
		{
			label.enabled = false;
			return;
		}

		string buttonName = ( LdbFriend.FriendStatus.No == status ) ? "申請" : "承認";
		label.text = "フレンドになると良いことがいっぱいです。\nフレンド" + buttonName + "しましょう!";
	}
}
