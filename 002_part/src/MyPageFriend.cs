/*
 * Badge count for the friend icon: the number of friend entries whose status is WaitResponse, e.g.
 * two pending out of five gives 2.
 */
using UnityEngine;

/// <summary>
/// マイページのフレンドアイコンの挙動を制御するスクリプト
/// </summary>
public class MyPageFriend : MyPageShortcutIcon {

	/// <summary>
	/// バッジに表示する数がおかしくないか確認するために実装
	/// </summary>
	protected override int GetNumber() {
		LdbFriend.Friend[] friends = LDBManager.Instance.GetTable<LdbFriend>().friend;
		int friendNumber = 0;
		for (int i = 0; i < friends.Length; i++) {
			if (friends[i].status == LdbFriend.FriendStatus.WaitResponse) {
				friendNumber++;
			}
		}
		return friendNumber;
	}
}
