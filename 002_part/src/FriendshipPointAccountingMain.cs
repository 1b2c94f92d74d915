/*
 * Moves this object down by FriendshipPointAccounting.SHIFT_AMOUNT at start when the status is
 * Friend, Require or Reject, matching the info card's shift.
 */
using UnityEngine;
public class FriendshipPointAccountingMain : MonoBehaviour
{
	private void Start()
	{
		if ( FriendshipPointAccounting.GetStatus() == LdbFriend.FriendStatus.Friend
		 || FriendshipPointAccounting.GetStatus() == LdbFriend.FriendStatus.Require
		 || FriendshipPointAccounting.GetStatus() == LdbFriend.FriendStatus.Reject )
		{
		transform.localPosition = new Vector3(
				transform.localPosition.x,
				transform.localPosition.y - FriendshipPointAccounting.SHIFT_AMOUNT,
				transform.localPosition.z
		);
		}
	}
}
