/*
 * Fills one banner in a list of friend-event matches from an event history record, then passes its
 * taps back to the owner through callbacks. Init must run first. It stores the record, sets the
 * labels, spawns the organizer icon and sets isHold. The click handlers later read the record's
 * event id and that flag.
 */
using UnityEngine;
using System;

public class MatchListBanner : MonoBehaviour
{
	public const float BANNER_HEIGHT = 176f;

	public System.Action<int> OnClickDetail;
	public System.Action<int, bool> OnClickBanner;
	private System.Action<int, int, long, int> on_tap_keyman_icon=null;

	public UISprite background;
	public UILabel eventNameLabel;
	public UILabel hostPlayerLabel;
	public UILabel endTimeLabel;
	public GameObject emblem;
	public GameObject playerIconPrefab;
	public GameObject playerIconParent;
	public GameObject banIcon;
	[SerializeField]
	private GameObject grayMask;

	LdbFriendEvent.EVENT_HISTORY adversary;
	int phaseId;		// 0～3

	const string hostFormat = "主催:{0}";
	const string endTimeDayFormat = "イベント終了:{0}日前に終了";
	const string endTimeHourFormat = "イベント終了:{0}時間前に終了";
	const string endTimeMinutesFormat = "イベント終了:{0}分前に終了";

	bool isHold = false;

	public void Init(LdbFriendEvent.EVENT_HISTORY adv, System.Action<int> onClickDetail = null, System.Action<int,bool> onClickBanner = null, System.Action<int, int, long, int> _on_tap_keyman_icon=null)
	{
		adversary = adv;

		OnClickBanner = onClickBanner;
		OnClickDetail = onClickDetail;

		LdbLogin ldbLogin = LDBManager.Instance.GetTable<LdbLogin>();

		// The background changes only when the logged-in user is the event's organizer.
		if( ldbLogin.User_id == adv.organizer.user_id )
		{
			// 背景色をブラックに
			background.spriteName = "common_banner_base_gr";
		}

		on_tap_keyman_icon = _on_tap_keyman_icon;

		eventNameLabel.text = adv.event_name;
		hostPlayerLabel.text = string.Format(hostFormat, adv.organizer.club_name);
		GameObject player_icon_obj = NGUITools.AddChild(playerIconParent, playerIconPrefab);
		player_icon_obj.GetComponent<PlayerIconBase>().Init(adv.organizer.keyman_mst_id, false, false, 0f, true, false, false, false, -1, -1, true);
		PLayerIconColliderSimple playerColliderSimple = player_icon_obj.AddComponent<PLayerIconColliderSimple>();
		// The collider is given this object and a method name, so a tap on the icon reaches
		// TouchPlayerIcon below by that name. Renaming the method breaks the tap.
		playerColliderSimple.Init( adv.organizer.keyman_mst_id, this.gameObject, true, "TouchPlayerIcon", true );

		DateTime currentTime = LDBManager.Instance.GetTable<LdbUser>().GetNow();

		// A match that has not yet ended sets isHold, which OnClickBanner passes on, and shows the
		// gray mask.
		if( currentTime < adv.match_end_date )
		{
			isHold = true;
			grayMask.SetActive( true );
			endTimeLabel.text = "開催中";
		}
		else
		{
			TimeSpan span = currentTime - adv.match_end_date;
			// Only the largest nonzero unit is shown. A match that ended 26 hours ago gives Days
			// 1. One that ended 90 minutes ago gives Hours 1. One that ended 45 minutes ago shows
			// 45 in the minutes format.
			if( span.Days > 0 )
				endTimeLabel.text = string.Format( endTimeDayFormat, span.Days );
			else if( span.Hours > 0 )
				endTimeLabel.text = string.Format( endTimeHourFormat, span.Hours );
			else
				endTimeLabel.text = string.Format( endTimeMinutesFormat, span.Minutes );
		}

		LoadABEmblem.Instance.CreateEmblem(emblem, adv.organizer.emblem);
	}

	void OnClickDetailButton() 
	{
		if( null != OnClickDetail )
		{
			OnClickDetail(adversary.event_id);
		}
	}

	void OnClickBannerButton() 
	{
		if( null != OnClickBanner )
		{
			OnClickBanner(adversary.event_id, isHold);
		}
	}

	void TouchPlayerIcon()
	{
		// Taps that arrive while the sequence manager is changing are dropped.
		if(SequenceManager.Instance.IsChanging())
		{
			return;
		}
		if( null!=this.on_tap_keyman_icon )
		{
			this.on_tap_keyman_icon( adversary.event_id, adversary.organizer.user_id, adversary.organizer.keyman_mng_id, 0 );
		}
	}

	public void SizeToFit()
	{
		Vector3 scale = background.transform.localScale;
		// The background height becomes the height of the bounds of every widget under this
		// banner, plus 20 units of margin.
		scale.y = NGUIMath.CalculateRelativeWidgetBounds(this.transform).size.y + 20f ; 
		background.transform.localScale = scale;
	}
}
