/*
 * Builds the rental player list with friends first and leads to the pre-game confirm sequence from
 * a banner tap or the Next button. A banner tap keeps the rental choice already stored in LdbUser,
 * while Next clears it to -1. On the first game it sends ShowTutorial, which a tutorial component
 * on the same object can use to lock the back button through EnableBackButton.
 */
using UnityEngine;

public class RentalPlayerSelect : SeqShowingBanners {
	private GameObject playerDetailPopup;
	private void Awake()
	{
		back_sequence = "back";
		SoundManager.Instance.PlayBGM(SoundManager.BgmId.PreGame);
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
	}

	/// <summary>
	/// The result is every friend in source order followed by every non-friend in source order. For
	/// [F1, N1, F2, N2], F1 is added, then at N1 the inner loop adds F2 and then N1, and afterwards
	/// only N2 is added. IsFriend also writes friend_status and sets friendship_point to 10 for
	/// friends.
	/// </summary>
	protected override void CreateBannerInformation() {
		LdbRentalList.RentalPlayer[] rentalPlayerInformation = LDBManager.Instance.GetTable<LdbRentalList>().Rental_players;
		bool isEnemy = false;
		for(int i = 0; i < rentalPlayerInformation.Length; ++i) {
			if(!isEnemy) {
				if(this.IsFriend(rentalPlayerInformation[i])) {
					rentalPlayerInformation[i].friend_status = LdbFriend.FriendStatus.Friend;
					rentalPlayerInformation[i].friendship_point = 10;
					bannerInformationArray.Add(rentalPlayerInformation[i]);
				} else {
					isEnemy = true;
					for(int j = i; j < rentalPlayerInformation.Length; ++j) {
						if(this.IsFriend(rentalPlayerInformation[j])) {
							bannerInformationArray.Add(rentalPlayerInformation[j]);
						}
					}
					bannerInformationArray.Add(rentalPlayerInformation[i]);
				}
			} else {
				if(!this.IsFriend(rentalPlayerInformation[i])) {
					bannerInformationArray.Add(rentalPlayerInformation[i]);
				}
			}
		}
	}

	/// <summary>
	/// An entry already marked Friend returns at once; otherwise the friend-table entry with the
	/// same user_id supplies the status. With no match the entry stays unchanged and the result is
	/// false.
	/// </summary>
	private bool IsFriend(LdbRentalList.RentalPlayer playerInfo) {
		if(playerInfo.friend_status == LdbFriend.FriendStatus.Friend) {
			return true;
		}
		int target_user_id = playerInfo.user_id;
		LdbFriend.Friend[] friendInfo = LDBManager.Instance.GetTable<LdbFriend>().friend;
		foreach(LdbFriend.Friend friend in friendInfo) {
			if(friend.user_id == target_user_id) {
				playerInfo.friend_status = friend.status;
				if(friend.status == LdbFriend.FriendStatus.Friend) {
					playerInfo.friendship_point = 10;
				}
				return friend.status == LdbFriend.FriendStatus.Friend;
			}
		}
		return false;
	}

	protected override void ShiftPanel() {
		// For example, a clip area of 600 with banner height 100 and interval 20 starts at 240.
		scrollPanel.SendMessage("SetInitialPosition", (clipAreaHeight - ((float)(this.bannerHeight + this.bannerInterval))) / 2);
	}

	protected override void PostGenerateBanner() {
		if (!TutorialManager.HasPlayedTutorialEverAt (LdbTutorial.GuideMode.FirstGame)) {
			SendMessage ("ShowTutorial", this);
		}
	}

	private void TouchBanner() {
		SendMessage ("DestroyFrame");

		SoundManager.Instance.PlaySE (SoundManager.SeId.Ok);
		seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
		ChangeSequence("ui_pre_game_confirm");
	}

	private void TouchNextButton() {
		// Ignored while a sequence change is running, so a double tap cannot start a second
		// change.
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
		// Unity reports a destroyed popup as null, so a new popup opens only after the previous
		// one has closed.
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
