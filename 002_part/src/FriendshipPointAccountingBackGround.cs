/*
 * At start, lowers this object's local y scale by 190 when the status is Friend, Require or
 * Reject, the cases in which no friend button is created.
 */
using UnityEngine;
public class FriendshipPointAccountingBackGround : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
		if ( FriendshipPointAccounting.GetStatus() == LdbFriend.FriendStatus.Friend
		 || FriendshipPointAccounting.GetStatus() == LdbFriend.FriendStatus.Require
		 || FriendshipPointAccounting.GetStatus() == LdbFriend.FriendStatus.Reject )
		{
			transform.localScale = new Vector3(
				transform.localScale.x,
				transform.localScale.y - 190,
				transform.localScale.z 
			);
		}
	}
}
