/*
 * On Start, sets the UILabel on this object to the current friendship point count followed by a
 * fixed gain message.
 */
using UnityEngine;

public class FriendshipPointGet : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Initialize ();
	}

	//初期化
	private void Initialize () {
		int friendship_point = FriendshipPointAccountingInformation.GetFriendshipPoint ();
		UILabel friendship_point_get = base.GetComponent<UILabel>();
		friendship_point_get.text = friendship_point.ToString () + "友情ポイントゲット!";
	}
}
