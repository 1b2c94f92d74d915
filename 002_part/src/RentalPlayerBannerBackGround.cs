/*
 * Sets this object's UISprite to a grey banner while the friend status is WaitResponse, and to a
 * white banner otherwise.
 */
using UnityEngine;

public class RentalPlayerBannerBackGround : MonoBehaviour {
	/// <summary>
	/// バナー背景設定
	/// </summary>
	/// <param name="status"> ステータス</param>
	private void SetSprite(LdbFriend.FriendStatus status){
		UISprite sprite = base.GetComponent<UISprite> ();
		sprite.spriteName = (status == LdbFriend.FriendStatus.WaitResponse)? "common_banner_base_gr" : "common_banner_base_wt" ;
	}
}
