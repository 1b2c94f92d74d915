/*
 * Shows one row of a friend-event match history. Init stores the match and opponent records. It
 * sets a win, lose or draw icon and the score sprites, then adds the opponent's club name, keyman
 * icon and emblem. The button handlers and the icon collider later pass the stored records to the
 * callbacks given to Init.
 */
using System;
using UnityEngine;

public class FriendEventHistoryBanner : MonoBehaviour
{
	public Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER> OnClickDetail;

	public Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH, LANTEBEX.TEAM_SIDE> OnClickMatchDetail;

	private Action<int, long, int> on_tap_keyman_icon;

	public UISprite background;

	public UILabel playerNameLabel;

	public GameObject emblem;

	public GameObject playerIconPrefab;

	public GameObject playerIconParent;

	public GameObject banIcon;

	[SerializeField]
	private GameObject rankingEmblem;

	[SerializeField]
	private UISprite myPoint;

	[SerializeField]
	private UISprite opponentPoint;

	[SerializeField]
	private UISprite resultIcon;

	public const float BANNER_HEIGHT = 176f;

	private LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH adversary;

	private LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER oppPlayer;

	private int phaseId;

	private const string pointSpriteFormat = "common_num_grada-rd_{0}";

	private bool isHome;

	public void Init(LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH adv, LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER opponentPlayer, bool isHome, Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER> onClickDetail = null, Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH, LANTEBEX.TEAM_SIDE> onClickMatchDetail = null, Action<int, long, int> _on_tap_keyman_icon = null)
	{
		adversary = adv;
		oppPlayer = opponentPlayer;
		OnClickDetail = onClickDetail;
		OnClickMatchDetail = onClickMatchDetail;
		on_tap_keyman_icon = _on_tap_keyman_icon;
		this.isHome = isHome;
		// The result is decided only by comparing the two scores; equal scores give the draw icon.
		if (adv.my_score > adv.op_score)
		{
			resultIcon.spriteName = "icon_event_friend_result_win";
		}
		else if (adv.my_score < adv.op_score)
		{
			resultIcon.spriteName = "icon_event_friend_result_lose";
		}
		else
		{
			resultIcon.spriteName = "icon_event_friend_result_draw";
		}
		resultIcon.MakePixelPerfect();
		// Each score picks a sprite by its whole value. For example, a score of 3 gives
		// "common_num_grada-rd_3".
		myPoint.spriteName = string.Format("common_num_grada-rd_{0}", adv.my_score);
		opponentPoint.spriteName = string.Format("common_num_grada-rd_{0}", adv.op_score);
		myPoint.MakePixelPerfect();
		opponentPoint.MakePixelPerfect();
		playerNameLabel.text = opponentPlayer.club_name;
		GameObject gameObject = NGUITools.AddChild(playerIconParent, playerIconPrefab);
		// The icon is built from the opponent's keyman master id, and the collider messages
		// TouchPlayerIcon on this banner.
		gameObject.GetComponent<PlayerIconBase>().Init(opponentPlayer.keyman_mst_id, false, false, 0f, true, false, false);
		PLayerIconColliderSimple pLayerIconColliderSimple = gameObject.AddComponent<PLayerIconColliderSimple>();
		pLayerIconColliderSimple.Init(opponentPlayer.keyman_mst_id, base.gameObject, true, "TouchPlayerIcon", true);
		LoadABEmblem.Instance.CreateEmblem(emblem, opponentPlayer.emblem);
	}

	private void TouchDetailButton()
	{
		// Sent by the detail button; it requires onClickDetail to have been given to Init.
		OnClickDetail(oppPlayer);
	}

	private void TouchMatchDetailButton()
	{
		// A home banner reports the HOME side and an away banner the AWAY side.
		OnClickMatchDetail(adversary, (!isHome) ? LANTEBEX.TEAM_SIDE.AWAY : LANTEBEX.TEAM_SIDE.HOME);
	}

	private void TouchPlayerIcon()
	{
		if (!SequenceManager.Instance.IsChanging() && on_tap_keyman_icon != null)
		{
			// Ignored while a scene sequence is changing. Only away banners pass the match index;
			// home banners pass 0.
			on_tap_keyman_icon(oppPlayer.user_id, oppPlayer.keyman_mng_id, (!isHome) ? adversary.match_index : 0);
		}
	}

	public void SizeToFit()
	{
		Vector3 localScale = background.transform.localScale;
		// The background height becomes the bounds of all child widgets plus 20 units of padding.
		localScale.y = NGUIMath.CalculateRelativeWidgetBounds(base.transform).size.y + 20f;
		background.transform.localScale = localScale;
	}
}
