/*
 * Lists the rental players of a friend event match, taken from match_info in LdbFriendEvent. A
 * choice is confirmed with a yes/no popup before the screen moves to the pre-game confirm
 * sequence. Next first clears the rental choice in LdbUser to -1, while Yes leaves it as it is.
 */
using UnityEngine;

public class RentalPlayerSelectFriendEvent : SeqShowingBanners {
	[SerializeField]
	private UILabel errorMessage;
	private GameObject playerDetailPopup;

	private void Awake()
	{
		back_sequence = "back";
		SoundManager.Instance.PlayBGM(SoundManager.BgmId.PreGame);
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
	}

	protected override void CreateBannerInformation() {
		LdbRentalList.RentalPlayer[] rentalPlayerInformation = LDBManager.Instance.GetTable<LdbRentalList>().Rental_players;
		LdbFriendEvent.MATCH_INFO match_info = LDBManager.Instance.GetTable<LdbFriendEvent>().match_info;
		// With no match_info, no banners are added and the error stays hidden; an empty player
		// list shows the error label instead.
		if(match_info != null) {
			LdbFriendEvent.MATCH_INFO.RENTAL_PLAYER[] rentalPlayers = match_info.rental_players.ToArray();
			if(rentalPlayers != null && rentalPlayers.Length > 0) {
				for(int i = 0; i < rentalPlayers.Length; i++) {
					bannerInformationArray.Add(rentalPlayers[i]);
				}
			}
			else {
				errorMessage.gameObject.SetActive(true);
			}
		}
	}

	protected override void ShiftPanel() {
		scrollPanel.SendMessage("SetInitialPosition", (clipAreaHeight - ((float)(this.bannerHeight + this.bannerInterval))) / 2);
	}

	protected override void PostGenerateBanner() {
	}

	private void TouchBanner() {
		SendMessage ("DestroyFrame");

		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
		// The popup gets this GameObject as its target and is resized to fit the confirmation
		// message.
		GameObject popUp = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message_yesno",new Vector3(0,0,-10),this);
		popUp.GetComponent<ui_popup_message_yesno>().SetMessage("この選手をレンタルしますか?");
		popUp.GetComponent<ui_popup_message_yesno>().target = gameObject;
		popUp.GetComponent<ResizePopup>().SizeToFit();
	}

	private void TouchYesButton() {
		// Unlike TouchNextButton, this does not reset the LdbUser rental fields.
		seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
		ChangeSequence("ui_pre_game_confirm");
	}
	private void TouchNextButton() {
		// Ignored during a sequence change, so the screen cannot be left twice.
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		SendMessage ("DestroyFrame");
		LDBManager.Instance.GetTable<LdbUser>().Rental_user_id = -1;
		LDBManager.Instance.GetTable<LdbUser>().Rental_player_mng_id = -1;
		LDBManager.Instance.GetTable<LdbUser>().Rental_player_mst_id = -1;
		seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
		ChangeSequence("ui_pre_game_confirm");
	}

	private void PopupPlayerDetail(long playerId) {
		if (playerDetailPopup != null) {
			return;
		}
		SeqBase seqBase = GetComponent<SeqBase> ();
		playerDetailPopup = SequenceManager.Instance.OpenPopupFromSeqBase ("ui_popup_player_detail", new Vector3 (0, 0, -2), seqBase);

		playerDetailPopup.GetComponent<seq_player_detail_popup> ().Init (playerId, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.RENTAL);
	}

	/// <summary>
	/// Enable / Disable back button.
	/// </summary>
	public void EnableBackButton(bool _enable)
	{
		canReturnByHWButton = _enable;
	}
}
