/*
 * Fills a user row from separate values instead of a friend record: team name, optional star,
 * emblem, a player icon under "Body", and level and league text. Touching the player icon uses the
 * same request, connecting popup and detail popup chain as the friend banner. Here the chain is
 * hosted by the enclosing SeqPopup, and each new popup opens at that popup's z minus 5.
 */
using UnityEngine;

public class UserBanner : MonoBehaviour
{
	public UILabel teamNameLabel;
	public GameObject emblem;
	public GameObject playerIconPrefab;
	public PlayerIconBase playerIcon;
	public UILabel levelLeagueLabel;

	public GameObject banIcon;
	public GameObject starIcon;

	/// <summary>
	/// Stored by Init. The detail request uses this user id, not the touched player id.
	/// </summary>
	private int userId;

	private GameObject connectingPopup = null;
	private long tempPlayerId = 0;

	public void Init(string teamName, int emblemId, int keymanPlayerId, int level, int league, int _userId, bool _isBan, int _star_count)
	{
		userId = _userId;
		//チーム名
		this.teamNameLabel.text = teamName;

		if (0 < _star_count) {
			string iconSprName = UI_get_comm_datas.GetStarIconSprName (_star_count, true);
			if (!string.IsNullOrEmpty (iconSprName)) {
				UISprite sprite = this.starIcon.GetComponent<UISprite> ();
				sprite.spriteName = iconSprName;
				sprite.MakePixelPerfect ();
				this.starIcon.SetActive (true);
				// Shifts the name 60 units right, added to its current position.
				this.teamNameLabel.gameObject.transform.localPosition += new Vector3 (60, 0, 0);
			}
		}

		//エンブレム
		(LoadABEmblem.Instance).CreateEmblem(this.emblem, emblemId);

		//プレイヤーアイコン
		Transform bodyTransform = this.transform.Find("Body");
		if (bodyTransform != null)
		{
			GameObject playerIconObject = NGUITools.AddChild(bodyTransform.gameObject, this.playerIconPrefab);
			playerIconObject.transform.localPosition = new Vector3(-118.0f, 0, -1);
			this.playerIcon = playerIconObject.GetComponent<PlayerIconBase>();
			// Unlike friend rows, no drag component is added to the icon.
			playerIcon.Init(keymanPlayerId, false, false, -1, true, false, false, false, -1, -1, true);

			PLayerIconColliderSimple playerIconCollider = playerIconObject.AddComponent<PLayerIconColliderSimple>();
			playerIconCollider.Init(keymanPlayerId, this.gameObject, true, "TouchPlayerIcon");
		}
		
		//Lv, リーグ
		LdbLeague2 ldbLeague = LDBManager.Instance.GetTable<LdbLeague2>();
		// League is capped at top_league, e.g. 9 with top 5 shows 5.
		this.levelLeagueLabel.text = "Lv." + level + "　リーグ：" + Mathf.Min(league, ldbLeague.top_league);
	}

	private void TouchPlayerIcon(long playerMasterId)
	{
		SeqPopup parentPopup = NGUITools.FindInParents<SeqPopup>(gameObject);
		// Ignored when there is no enclosing popup or it is already closing.
		if (parentPopup != null && !parentPopup.IsClosing)
		{
			this.tempPlayerId = playerMasterId;
			LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();
			// Assigning replaces any earlier requester's callback on the shared table.
			ldbFriend.onGetFriendDetailFinish = this.OnGetFriendDetailFinish;
			ldbFriend.GetFriendDetail(this.userId);

			// Opens in front of the parent popup, e.g. parent z -20 gives -25.
			this.connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", new Vector3(0, 0, parentPopup.transform.localPosition.z - 5), parentPopup);
		}
	}
	
	/**
	 * プレイヤー詳細取得完了
	 */ 
	private void OnGetFriendDetailFinish()
	{
		if (this.connectingPopup != null)
		{
			// onFinish is set before Close, so the detail popup waits for this popup to finish
			// closing.
			this.connectingPopup.GetComponent<ui_popup_connecting>().onFinish = this.OnFinishConnectingPopup;
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
	}

	private void OnFinishConnectingPopup()
	{
		// Looked up again here; if the popup is gone by now, nothing opens.
		SeqPopup parentPopup = NGUITools.FindInParents<SeqPopup>(this.gameObject);
		if (parentPopup != null)
		{
			LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();
			// Only the first player with the matching id opens a popup.
			foreach(var player in ldbFriend.friend_detail.players){
				if(player.player_id == this.tempPlayerId){
					GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0, 0, parentPopup.transform.localPosition.z - 5), parentPopup);
					// The detail popup gets the same z offset as its position.
					popup.GetComponent<seq_player_detail_popup>().Init(
					                                                   player.player_mng_id, 
					                                                   UI_PDP_ButtonsController.MODE.ONE_BUTTON, 
					                                                   seq_player_detail_popup.E_PLAYER_CATEGORY.FRIEND,
					                                                   parentPopup.transform.localPosition.z - 5
					                                                   );
					break;
				}
			}
		}
	}
}
