/*
 * Fills one friend-list row from an LdbFriend.Friend record and forwards touches on the row back
 * to whoever set its public delegates. Init must run first: it stores the record, shows the button
 * group that matches the friend status, builds the emblem and a player icon under the "Body"
 * child, and writes the level, league and last-login text. Each touch handler passes the stored
 * record to its delegate. Touching the player icon requests the friend's detail behind a
 * connecting popup. When the detail arrives and that popup has closed, a player detail popup opens
 * for the touched player.
 */
using UnityEngine;

public class FriendListBanner : MonoBehaviour
{
	/// <summary>
	/// Each callback receives the record stored by Init. All start as null and are called only when
	/// set.
	/// </summary>
	public delegate void OnTouchFriendBannerObject(LdbFriend.Friend friend);
	public OnTouchFriendBannerObject onTouchFriendBanner = null;
	public OnTouchFriendBannerObject onTouchFriendKaijoButton = null;
	public OnTouchFriendBannerObject onTouchCancelButton = null;
	public OnTouchFriendBannerObject onTouchAcceptationButton = null;
	public OnTouchFriendBannerObject onTouchRejectionButton = null;
	public OnTouchFriendBannerObject onTouchDetailButton = null;

	public GameObject friendIcon;
	public UILabel teamNameLabel;
	public GameObject friendKaijoButton;
	public GameObject cancelButton;
	public GameObject acceptationRejectionButton;
	public GameObject emblem;
	public GameObject playerIconPrefab;
	public PlayerIconBase playerIcon;
	public UILabel levelLeagueLabel;
	public UILabel lastPlayTimeLabel;

	public GameObject banIcon;
	public GameObject starIcon;

	/// <summary>
	/// Set by Init. The touch handlers read it, so they rely on Init having run.
	/// </summary>
	private LdbFriend.Friend friend;

	/// <summary>
	/// Format string with one placeholder, which gets the elapsed count joined to one of the three
	/// unit suffixes below.
	/// </summary>
	public string	TEXT_FORMAT_LASTPLAY ;
	public string	TEXT_BEFORE_DAY ;
	public string	TEXT_BEFORE_HOUR ;
	public string	TEXT_BEFORE_MINUTE ;

	/// <summary>
	/// Holds the popup from TouchPlayerIcon until OnGetFriendDetailFinish. It is null when no
	/// detail request is waiting.
	/// </summary>
	private GameObject connectingPopup = null;
	/// <summary>
	/// Id of the touched icon's player, kept until the detail arrives so the matching player can be
	/// picked from it.
	/// </summary>
	private long tempPlayerId = 0;

	public void Init(LdbFriend.Friend _friend)
	{
		this.friend = _friend;
		//友達以外はコンポーネント取る
		if (this.friend.status != LdbFriend.FriendStatus.Friend)
		{
			// Rows for pending requests get their child color-on-touch component disabled.
			this.GetComponent<UIButtonColorInChildren>().enabled = false;
		}
		//名前に実際の相手ユーザーIDを入れる
		this.gameObject.name = this.friend.user_id.ToString();

		//アイコン
		if (this.friend.status != LdbFriend.FriendStatus.Friend)
		{
			this.friendIcon.SetActive(false);
		}

		//スターアイコン
		if (0 < this.friend.star_num) {
			string iconSprName = UI_get_comm_datas.GetStarIconSprName (this.friend.star_num, true);
			if (!string.IsNullOrEmpty (iconSprName)) {
				UISprite sprite = this.starIcon.GetComponent<UISprite> ();
				sprite.spriteName = iconSprName;
				sprite.MakePixelPerfect ();
				this.starIcon.SetActive (true);
				// Moves the team name 45 units right to make room for the star. The offset is
				// added to the current position rather than set.
				this.teamNameLabel.gameObject.transform.localPosition += new Vector3 (45, 0, 0);
			}
		}

		//チーム名
		this.teamNameLabel.text = this.friend.team_name;

		//ボタン関係
		switch (this.friend.status)
		{
			// Friend shows the Kaijo button, Require shows cancel, and WaitResponse shows the
			// accept/reject group. Any other status leaves all three as the prefab had them.
			case LdbFriend.FriendStatus.Friend:
				this.friendKaijoButton.SetActive(true);
				this.cancelButton.SetActive(false);
				this.acceptationRejectionButton.SetActive(false);
				break;
			case LdbFriend.FriendStatus.Require:
				this.friendKaijoButton.SetActive(false);
				this.cancelButton.SetActive(true);
				this.acceptationRejectionButton.SetActive(false);
				break;
			case LdbFriend.FriendStatus.WaitResponse:
				this.friendKaijoButton.SetActive(false);
				this.cancelButton.SetActive(false);
				this.acceptationRejectionButton.SetActive(true);
				break;
		}

		//エンブレム
		(LoadABEmblem.Instance).CreateEmblem(this.emblem, this.friend.emblem);

		//プレイヤーアイコン
		Transform bodyTransform = this.transform.Find("Body");
		// With no "Body" child, no player icon is built and playerIcon keeps its inspector value.
		if (bodyTransform != null)
		{
			GameObject playerIconObject = NGUITools.AddChild(bodyTransform.gameObject, this.playerIconPrefab);
			playerIconObject.transform.localPosition = new Vector3(-118.0f, 0, -1);
			this.playerIcon = playerIconObject.GetComponent<PlayerIconBase>();
			playerIcon.Init(this.friend.keyman_player_id, false, false, -1, true, false, false, false, -1, -1, true);

			PLayerIconColliderSimple playerIconCollider = playerIconObject.AddComponent<PLayerIconColliderSimple>();
			// Passes this object and the name of TouchPlayerIcon below, which takes the touched
			// player's id.
			playerIconCollider.Init(this.friend.keyman_player_id, this.gameObject, true, "TouchPlayerIcon");

			// In NGUI this lets a drag that starts on the icon scroll the surrounding panel.
			playerIconObject.AddComponent<UIDragPanelContents>();
		}

		//Lv, リーグ
		LdbLeague2 ldbLeague = LDBManager.Instance.GetTable<LdbLeague2>();
		// League is capped at the table's top_league, e.g. league_class 7 with top_league 5 shows
		// 5.
		this.levelLeagueLabel.text = "Lv." + this.friend.level + "　リーグ：" + Mathf.Min(this.friend.league_class, ldbLeague.top_league);

		//最終ログイン時間
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		// lastlogin must be a string DateTime.Parse accepts; otherwise it throws and this label is
		// not set.
		System.DateTime lastlogin = System.DateTime.Parse(this.friend.lastlogin);
		var intervalTime = ldbUser.GetNow() - lastlogin;
		// Uses the largest non-zero unit. 3 days 5 hours shows days, 0 days 2 hours shows hours,
		// and under an hour shows minutes, including 0.
		if(0 < intervalTime.Days)
		{
			// Days are capped at 999, e.g. 1200 days shows 999.
			this.lastPlayTimeLabel.text = string.Format(TEXT_FORMAT_LASTPLAY, ((999 >= intervalTime.Days)?(intervalTime.Days):(999)) + TEXT_BEFORE_DAY) ;
		}
		else if(0 < intervalTime.Hours)
		{
			this.lastPlayTimeLabel.text = string.Format(TEXT_FORMAT_LASTPLAY, intervalTime.Hours + TEXT_BEFORE_HOUR) ;
		}
		else
		{
			this.lastPlayTimeLabel.text = string.Format(TEXT_FORMAT_LASTPLAY, intervalTime.Minutes + TEXT_BEFORE_MINUTE) ;
		}
	}

	/// <summary>
	/// NGUI sends OnClick to the touched object, here the whole row.
	/// </summary>
	private void OnClick()
	{
		if (onTouchFriendBanner != null)
		{
			onTouchFriendBanner(friend);
		}
	}

	/// <summary>
	/// These handlers each forward the stored record to their own delegate when it is set.
	/// </summary>
	private void TouchFriendKaijoButton()
	{
		if (onTouchFriendKaijoButton != null)
		{
			onTouchFriendKaijoButton(friend);
		}
	}

	private void TouchCancelButton()
	{
		if (onTouchCancelButton != null)
		{
			onTouchCancelButton(friend);
		}
	}

	private void TouchAcceptationButton()
	{
		if (onTouchAcceptationButton != null)
		{
			onTouchAcceptationButton(friend);
		}
	}

	private void TouchRejectionButton()
	{
		if (onTouchRejectionButton != null)
		{
			onTouchRejectionButton(friend);
		}
	}

	private void TouchDetailButton()
	{
		if (onTouchDetailButton != null)
		{
			onTouchDetailButton(friend);
		}
	}
	
	private void TouchPlayerIcon(long playerMasterId)
	{
		// Ignored while a sequence change is in progress.
		if(SequenceManager.Instance.IsChanging()){
			return;
		}
		
		// Runs only under a SeqBase, which also hosts the popups.
		SeqBase parentSeq = NGUITools.FindInParents<SeqBase>(gameObject);
		if (parentSeq != null)
		{
			this.tempPlayerId = playerMasterId;
			LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();
			// This assigns rather than adds to the shared table's callback, so the latest
			// requester receives it.
			ldbFriend.onGetFriendDetailFinish = this.OnGetFriendDetailFinish;
			// The request is made by the row's user id; the touched player id is matched in the
			// result later.
			ldbFriend.GetFriendDetail(friend.user_id);
			
			// Kept so the finish callback can close this popup.
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), parentSeq);
		}
	}

	/**
	 * プレイヤー詳細取得完了
	 */ 
	private void OnGetFriendDetailFinish()
	{
		if (this.connectingPopup != null)
		{
			// onFinish is set before Close, so the detail popup opens only after the connecting
			// popup has finished closing.
			this.connectingPopup.GetComponent<ui_popup_connecting>().onFinish = this.OnFinishConnectingPopup;
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			// Clearing it means a later finish call without a new request does nothing.
			this.connectingPopup = null;
		}
	}

	private void OnFinishConnectingPopup()
	{
		SeqBase parentSeq = NGUITools.FindInParents<SeqBase>(gameObject);
		if (parentSeq != null)
		{
			LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();
			// Only the first player whose id matches opens a popup. If none matches, nothing
			// opens.
			foreach(var player in ldbFriend.friend_detail.players){
				if(player.player_id == this.tempPlayerId){
					GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, -10), parentSeq);
					// The last argument matches the popup's z of -10.
					popup.GetComponent<seq_player_detail_popup>().Init(
					                                                   player.player_mng_id, 
					                                                   UI_PDP_ButtonsController.MODE.ONE_BUTTON, 
					                                                   seq_player_detail_popup.E_PLAYER_CATEGORY.FRIEND,
					                                                   -10f
					                                                   );
					break;
				}
			}
		}
	}
}
