/*
 * Shows one joinable friend event as a banner and passes taps on to callbacks supplied by the
 * owner. The data-driven Init works out rule, key-number and organizer flags from the event record
 * and the login table, then hands everything to the wide Init. The wide Init stores ids and
 * callbacks, fills the labels, builds the emblem and keyman icon, and starts a countdown that runs
 * once per second. The countdown reads the LdbUser table cached in Awake and the entry end time
 * stored by Init. Tap handlers do nothing during a sequence change and pass stored ids to the
 * callbacks rather than the tap arguments.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendEventEntriableEventBanner : MonoBehaviour
{
	public UISprite background;
	public UILabel eventNameLabel;
	public UILabel upperLabel;
	public UILabel middleLabel;
	public UILabel lowerLabel;
	public GameObject emblem;
	public GameObject playerIconPrefab;
	public GameObject playerIconParent;
	public GameObject banIcon;
	public GameObject starIcon;
	[SerializeField]
	private GameObject EntriableIcon;
	[SerializeField]
	private GameObject HasKeyNumberIcon;

	private LdbUser ldb_user;

	private int event_id;
	/// <summary>
	/// Receives the event id, the organizer's user id, the organizer's keyman management id and a
	/// fixed 0.
	/// </summary>
	private System.Action<int, int, long, int> on_tap_keyman_icon;
	private System.Action<int> on_tap_detail_button;
	private System.Action<int> on_selected;
	private int organizer_user_id;
	private long organizer_keyman_mng_id;
	private System.DateTime finish_entry_time;
	private LdbFriendEvent.ENTRIABLE_EVENT_INFO event_info;


	void Awake()
	{
		ldb_user = LDBManager.Instance.GetTable<LdbUser>();
	}

	void OnDestroy()
	{
		StopCoroutine("CountDown");
	}

	public void Init(LdbFriendEvent.ENTRIABLE_EVENT_INFO _info, System.Action<int, int, long, int> _on_tap_keyman_icon, System.Action<int> _on_tap_detail_button, System.Action<int> _on_selected)
	{
		LdbFriendEvent le = LDBManager.Instance.GetTable<LdbFriendEvent>();



		event_info = _info;

		int entried_player_cnt = event_info.entried_user_count;

		// ルールを満たしているか
		bool is_rule_ok = (0 == le.CheckCurrentDeckRegulation(event_info.rule));

		// キーナンバー指定があるか
		bool has_key_number = !string.IsNullOrEmpty(event_info.rule.rule_key_number) && event_info.is_organizer_friend;


		// 主催者であるか
		LdbLogin	login			= LDBManager.Instance.GetTable<LdbLogin>();
		// True when the logged-in user organized the event; the wide Init then swaps in a
		// different background sprite.
		bool		is_join_user	= (login.User_id == event_info.organizer.user_id);

		// is_rule_ok is true only when CheckCurrentDeckRegulation returns 0 for the event rule.
		// has_key_number needs both a non-empty key number and an organizer who is a friend. The
		// ban flag and star count are passed as false and 0.
		Init(event_info.event_id, event_info.organizer.user_id, event_info.event_name, event_info.organizer.emblem, event_info.organizer.keyman_mng_id, event_info.organizer.keyman_mst_id,
			 event_info.organizer.club_name, event_info.entry_end_date, entried_player_cnt, event_info.rule.rule_user_max, is_rule_ok, has_key_number, false, 0, is_join_user,
			 _on_tap_keyman_icon, _on_tap_detail_button, _on_selected);
	}

	public void Init(int eventId, int organizerUserId, string eventName, int emblemId, long keymanPlayerMngId, int keymanPlayerMstId,
					 string club_name, System.DateTime entry_end_date, int entry_player_count, int entry_player_count_max, bool is_rule_ok, bool has_key_number, 
					 bool isBan, int starCount, bool isTargetUser, System.Action<int, int, long, int> onTapKeymanIcon, System.Action<int> _on_tap_detail_button, System.Action<int> _on_selected)
	{
		//--------------------------------------
		// 表示切り替え

		if(isTargetUser) {
			this.background.spriteName	= "common_banner_base_gr";
		}

		event_id	= eventId;

		//--------------------------------------
		// 情報受け取り

		this.on_tap_keyman_icon		= onTapKeymanIcon;
		this.on_tap_detail_button	= _on_tap_detail_button;
		this.on_selected			= _on_selected;
		this.organizer_user_id		= organizerUserId;
		this.organizer_keyman_mng_id	= keymanPlayerMngId;
		this.finish_entry_time		= entry_end_date;

		//--------------------------------------
		// 表示

		this.eventNameLabel.text	= eventName;
		float width	= 310;
		UI_PDP_Utils.SetUILabelWidth(this.eventNameLabel, width);


		this.upperLabel.text		= string.Format("主催：{0}", club_name);
		// Called once right away so the label is filled before the first one-second tick; it needs
		// finish_entry_time set above and ldb_user from Awake.
		SetEntryRemainTime();
		this.lowerLabel.text		= string.Format("参加人数                {0}/{1}", entry_player_count, entry_player_count_max);

		LoadABEmblem.Instance.CreateEmblem(this.emblem, emblemId);
		GameObject keyman_icon_go	= NGUITools.AddChild(this.playerIconParent, this.playerIconPrefab);
		// The collider is handed this banner and the name of the TouchPlayerIcon handler.
		// UIDragPanelContents lets a drag that starts on the icon still scroll the enclosing
		// panel.
		keyman_icon_go.GetComponent<PlayerIconBase>().Init(keymanPlayerMstId, false, false, 0.0f, true, false, false, false, -1, -1, true);
		PLayerIconColliderSimple	keyman_icon_col	= keyman_icon_go.AddComponent<PLayerIconColliderSimple>();
		keyman_icon_col.Init(keymanPlayerMstId, this.gameObject, true, "TouchPlayerIcon", true);
		keyman_icon_go.AddComponent<UIDragPanelContents>();

		if(is_rule_ok) {
			this.EntriableIcon.SetActive(true);
		}
		else {
			this.EntriableIcon.SetActive(false);
		}

		if(has_key_number) {
			this.HasKeyNumberIcon.SetActive(true);
		}
		else {
			this.HasKeyNumberIcon.SetActive(false);
		}

		// Started by name so that OnDestroy can stop it with StopCoroutine on the same name; a
		// coroutine started from a string can be stopped only that way.
		StartCoroutine("CountDown");
	}

	private IEnumerator CountDown()
	{
		// Runs until stopped or until the object is destroyed, refreshing the label about once per
		// second.
		while(true) {
			yield return new WaitForSeconds(1.0f);
			SetEntryRemainTime();
		}
	}

	// 残り時間の更新
	private void SetEntryRemainTime()
	{
		// A negative remainder is clamped to zero, so after the deadline the label reads 0:00:00.
		System.TimeSpan remainTime	= this.finish_entry_time - this.ldb_user.GetNow();
		if(remainTime < System.TimeSpan.Zero) {
			remainTime	= System.TimeSpan.Zero;
		}

		// Hours are the truncated total, not the hour component, and are capped at 99; minutes and
		// seconds keep two digits. Example: 100h 5m 3s shows 99:05:03, and 2h 7m 9s shows 2:07:09.
		int hour_truncate_unit	= (int)remainTime.TotalHours;
		this.middleLabel.text	= string.Format("エントリー締切まで {0}:{1}:{2}",
											 (hour_truncate_unit <= 99) ? hour_truncate_unit.ToString() : "99",
											 remainTime.Minutes.ToString("D2"),
											 remainTime.Seconds.ToString("D2") );
	}

	/////////// タップ ///////////
	private void OnClick()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		if(this.on_selected != null) {
			this.on_selected(this.event_id);
		}
	}

	private void TouchDetailButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		if(this.on_tap_detail_button != null) {
			this.on_tap_detail_button(this.organizer_user_id);
		}
	}

	/// <summary>
	/// playerMasterId is not used; the callback gets the banner's stored ids and a 0.
	/// </summary>
	private void TouchPlayerIcon(long playerMasterId)
	{
		if(SequenceManager.Instance.IsChanging()) return;
		if(this.on_tap_keyman_icon != null) {
			this.on_tap_keyman_icon(this.event_id, this.organizer_user_id, this.organizer_keyman_mng_id, 0);
		}
	}
	
	//////////// その他 ////////////
	public void SizeToFit()
	{
		Vector3 scale	= this.background.transform.localScale;
		// The background's y scale becomes the height of all widgets under this banner plus 20.
		scale.y			= NGUIMath.CalculateRelativeWidgetBounds(transform).size.y + 20;
		this.background.transform.localScale	= scale;
	}

}
