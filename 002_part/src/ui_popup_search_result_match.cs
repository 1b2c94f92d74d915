/// <summary>
/// Popup for a search result, built the same way as the friend popup: Init adds a banner filled
/// from the SearchUsers entry and puts its team name into the message label, but keeps no reference
/// to the entry.
/// </summary>
public class ui_popup_search_result_match : YesNoButtonPopup
{
	public UnityEngine.GameObject bannerPrefab;
	public UnityEngine.GameObject bannerParent;
	public UnityEngine.Vector3 bannerPos;
	public UILabel message;

	#region function

	public void Init(LdbFriend.SearchUsers su)
	{
		// ロゴ
		UnityEngine.GameObject obj = NGUITools.AddChild(bannerParent, bannerPrefab);
		obj.transform.localPosition = bannerPos;
		obj.GetComponent<UserBanner>().Init(
			su.team_name, su.emblem, su.keyman_player_id, su.level, su.league_class, su.user_id, su.isBan, su.star_num);
		
		// メッセージ
		message.text = string.Format(message.text, su.team_name);
	}
	#endregion

	#region callback

	#endregion
}
