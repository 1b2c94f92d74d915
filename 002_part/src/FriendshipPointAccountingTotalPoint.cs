/*
 * At start, writes the user's displayed friend points into this UILabel as "(points/9999999)".
 */
using UnityEngine;
public class FriendshipPointAccountingTotalPoint : MonoBehaviour
{
	private void Start()
	{
		Initialize();
	}
	
	private void Initialize()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		
		UILabel label = GetComponent< UILabel >();
		label.text = "("+ user.GetDispFriendPoint() +"/"+ 9999999 +")";
	}
}
