/*
 * Shows one entrant of a friend event as a banner with club, level, emblem, keyman icon, role tag
 * and offense and defense totals. The public Init unpacks a member record, treating the ORGANIZER
 * role as host, and passes a ban flag of false and a star count of 0 to the private Init. The
 * private Init stores ids and callbacks and builds the display. The logged-in user's own banner
 * gets a different background and shows a deck button in place of the detail button. Tap handlers
 * do nothing during a sequence change and call the stored callbacks with the stored ids.
 */
using UnityEngine;

public class FriendEventEntryUserBanner : MonoBehaviour
{
	[SerializeField]
	private UISprite background;
	[SerializeField]
	private UILabel teamNameLabel;
	[SerializeField]
	private UILabel levelLabel;
	[SerializeField]
	private GameObject offense;
	[SerializeField]
	private UILabel offenseLabel;
	[SerializeField]
	private GameObject defense;
	[SerializeField]
	private UILabel defenseLabel;
	[SerializeField]
	private GameObject emblem;
	[SerializeField]
	private GameObject playerIconPrefab;
	[SerializeField]
	private GameObject playerIconParent;
	[SerializeField]
	private GameObject grayout;
	[SerializeField]
	private GameObject line;
	[SerializeField]
	private GameObject banIcon;
	[SerializeField]
	private GameObject starIcon;
	[SerializeField]
	private GameObject detailButton;
	[SerializeField]
	private GameObject deckButton;

	private int event_id;
	private int userId;
	private long keyman_mng_id;


	[SerializeField]
	private UISprite roleBase;
	[SerializeField]
	private UILabel roleLabel;
	private Role role;
	/// <summary>
	/// This array and roleStr are both indexed by (int)role, so each must keep one entry per Role
	/// member in enum order. Example: a host gets index 0, the first colour and "主催者".
	/// </summary>
	private Color[] roleBaseColors = {
		new Color(1f, 0f, 0f),
		new Color(0.09019608f, 0.5686275f, 1f),
	};
	private string[] roleStr = {
		"主催者",
		"参加者",
	};
	private enum Role : int
	{
		Host = 0,
		Guest,
	}

	private System.Action<int, int, long, int> on_tap_keyman_icon;
	private System.Action<int> on_tap_detail_button;
	private System.Action on_tap_deck_button;

	/// <summary>
	/// Kept by the public Init; the private Init reads only the values passed to it.
	/// </summary>
	LdbFriendEvent.MEMBER member_info;

	public void Init(int _event_id, LdbFriendEvent.MEMBER _member_info, System.Action<int, int, long, int> _on_tap_keyman_icon, System.Action<int> _on_tap_detail_button, System.Action _on_tap_deck_button)
	{
		member_info = _member_info;

		Init(_event_id, member_info.user_id, member_info.role == LdbFriendEvent.MEMBER.ROLE.ORGANIZER, member_info.club_name, member_info.club_level, member_info.emblem,
			 member_info.keyman_mst_id, member_info.keyman_mng_id, member_info.total_offense, member_info.total_defence, false, 0, _on_tap_keyman_icon, _on_tap_detail_button, _on_tap_deck_button);
	}

	private void Init(int _event_id, int _userId, bool isHost, string clubName, int level, int emblemId, int keymanPlayerMstId, long keymanPlayerMngId, 
					  int _offence, int _defense, bool isBan, 
					  int starCount, System.Action<int, int, long, int> onTapKeymanIcon, System.Action<int> onTapDetailButton, System.Action onTapDeckButton)
	{
		on_tap_keyman_icon		= onTapKeymanIcon;
		on_tap_detail_button	= onTapDetailButton;
		on_tap_deck_button		= onTapDeckButton;
		event_id				= _event_id;
		userId					= _userId;
		keyman_mng_id			= keymanPlayerMngId;
		//--------------------------------------
		// 表示切り替え

		LdbLogin	login			= LDBManager.Instance.GetTable<LdbLogin>();
		// Exactly one of the two buttons is left active: the deck button for the user's own entry,
		// and the detail button for everyone else.
		if(login.User_id == userId) {
			this.background.spriteName	= "common_banner_base_gr";
			this.detailButton.SetActive(false);
			this.deckButton.SetActive(true);
		}
		else {
			this.detailButton.SetActive(true);
			this.deckButton.SetActive(false);
		}

		this.line.SetActive(false);
		role	= isHost ? Role.Host : Role.Guest;
		teamNameLabel.text	= clubName;
		// Starts at 320 and loses 45 when a ban or star icon takes room on the left, and the name
		// is then pushed 45 to the right. Example: a shown star leaves a width of 275. The ban
		// icon takes priority over stars when both apply.
		int label_width	= 320;

		// 最優先
		if(isBan)
		{
			banIcon.SetActive(true);
			teamNameLabel.gameObject.transform.localPosition	+= new Vector3(45, 0, 0);
			label_width	-= 45;
		}
		else if(0 < starCount)
		{
			string starSpriteName	= UI_get_comm_datas.GetStarIconSprName(starCount, true);
			// If the star count has no sprite name, no star is shown and the name keeps its full
			// width.
			if(!string.IsNullOrEmpty(starSpriteName)) {
				UISprite	starSprite	= this.starIcon.GetComponent<UISprite>();
				starSprite.spriteName	= starSpriteName;
				starSprite.MakePixelPerfect();
				this.starIcon.SetActive(true);
				teamNameLabel.gameObject.transform.localPosition	+= new Vector3(45, 0, 0);
				label_width	-= 45;
			}
		}
		UI_PDP_Utils.SetUILabelWidth(teamNameLabel, label_width);



		levelLabel.text = "Lv." + level;

		LoadABEmblem.Instance.CreateEmblem(this.emblem, emblemId);
		GameObject itemIcon = NGUITools.AddChild(playerIconParent, playerIconPrefab);
		itemIcon.GetComponent<PlayerIconBase>().Init(keymanPlayerMstId, false, false, 0, true, false, false, false, -1, -1, true);
		PLayerIconColliderSimple iconCol = itemIcon.AddComponent<PLayerIconColliderSimple>();
		iconCol.Init(keymanPlayerMstId, gameObject, true, "TouchPlayerIcon", true);
		itemIcon.AddComponent<UIDragPanelContents>();

		this.roleBase.color		= this.roleBaseColors[(int)role];
		this.roleLabel.text		= this.roleStr[(int)role];

		this.offense.SetActive(true);
		this.offenseLabel.text	= _offence.ToString();
		this.defense.SetActive(true);
		this.defenseLabel.text	= _defense.ToString();


		this.grayout.SetActive(false);
	}

	/////////////////////// タップ・選択中 ///////////////////////

	private void OnClick()
	{
	}

	private void TouchDeckButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		if(this.on_tap_deck_button != null) {
			this.on_tap_deck_button();
		}
	}

	private void TouchDetailButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;
		if(this.on_tap_detail_button != null) {
			this.on_tap_detail_button(this.userId);
		}
	}

	private void TouchPlayerIcon(long playerMasterId)
	{
		if(SequenceManager.Instance.IsChanging()) return;
		if(this.on_tap_keyman_icon != null) {
			// The playerMasterId argument is not used; the callback gets the event id, this
			// entrant's user id, its keyman management id and 0.
			this.on_tap_keyman_icon(this.event_id, this.userId, this.keyman_mng_id, 0);
		}
	}
}
