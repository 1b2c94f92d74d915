/*
 * Shows the sum of get_friend_point over all rental history records on the "Number" child, then
 * moves the "P" label right by digitInterval for each digit past the first. For example, 1234
 * passes the loop three times (123, 12, 1) for a 105-unit shift, while any value of 9 or less,
 * including 0, moves nothing.
 */
using UnityEngine;

// アイコンの表示に関するスクリプト.
public class PlayerRentalBonusFriendshipPoint : MonoBehaviour
{
    // 2桁目以降は表示をズラす用
    public const float digitInterval = 35f;

	// Use this for initialization
	void Start () {

		// フレンドポイントを取得.
		int value = GetFriendshipPoint();

		// DOM.
		GameObject number = transform.Find ("Number").gameObject;

		// フレンドポイントをセットする.
		number.SendMessage("SetNumber", value);

		// ポイントの文字を取得.
		GameObject point = transform.Find ("P").gameObject;
		
		// 桁数が2桁以上なら 「P」 文字の座標をズラす.
		while (value > 9)
		{
			// 桁数を下げる.
			value /= 10 ;

			// 座標をずらす.
			point.transform.localPosition += new Vector3(digitInterval, 0, 0);
		}
	}


	// フレンドポイントの値を計算して返却する.
	private int GetFriendshipPoint()
	{
		// レンタル履歴を取得.
		LdbRentalList.RentalHistory[] rentalHistories = LDBManager.Instance.GetTable<LdbRentalList>().Rental_history;
		
		// フレンドポイントを初期化.
		int friendshipPoint = 0;
		
		for(int i = 0; i < rentalHistories.Length; i++)
		{
            // フレンドポイントは加算される.
            friendshipPoint += rentalHistories[i].get_friend_point;
		}
		return friendshipPoint;
	}
}
