/// <summary>
/// Popup for one friend: Init keeps the friend, adds a bannerPrefab instance under bannerParent at
/// bannerPos, fills it from the friend's fields and puts the team name into the message label.
/// </summary>
public class ui_popup_friend_kaijo : YesNoButtonPopup
{
	public UnityEngine.GameObject bannerPrefab;
	public UnityEngine.GameObject bannerParent;
	public UnityEngine.Vector3 bannerPos;
	public UILabel message;

	LdbFriend.Friend friend;

	#region function

	/// <summary>
	/// Call once per popup, because each call adds another banner and uses the label's current text
	/// as the format string, so after the first call the placeholder is already filled.
	/// </summary>
	public void Init(LdbFriend.Friend _friend)
	{
		friend = _friend;
		// ロゴ
		UnityEngine.GameObject obj = NGUITools.AddChild(bannerParent, bannerPrefab);
		obj.transform.localPosition = bannerPos;
		obj.GetComponent<UserBanner>().Init(
			friend.team_name, friend.emblem, friend.keyman_player_id, friend.level, friend.league_class, friend.user_id, friend.isBan, friend.star_num);

		// メッセージ
		message.text = string.Format(message.text, friend.team_name);
	}
	#endregion

	#region callback

	#endregion
}
