/*
 * Fills one banner from a RentalPlayer record and, when tapped, stores that player as the rental
 * choice in LdbUser before notifying targetObject. Initialize calls the setters in the order the
 * layout needs. SetLevel runs before SetKeymanSkill, which reads the level label's size.
 * SetStarIcon runs before SetTeamNamePosition, which sizes the team label from its shifted
 * position.
 */
using UnityEngine;

public class RentalPlayerSelectBanner : Banner {
	private LdbRentalList.RentalPlayer rentalPlayerInformation;
	protected override void Initialize(object information) {
		rentalPlayerInformation = (LdbRentalList.RentalPlayer)information;
		SetPlayerName();
		SetPlayerId();
		SetLevel();
		SetRentalTeam();
		SetFriendShipPoint();
		SetKeymanSkill();
		SetBanIcon();
		SetStarIcon();
		SetTeamNamePosition();
	}

	private void SetPlayerName() {
		UILabel name = transform.Find("Name").GetComponent<UILabel>();
		name.text = rentalPlayerInformation.name;
	}

	private void SetPlayerId() {
		PlayerIconSettings playerIconSettings = transform.Find("Player").Find("PlayerIconSettings").GetComponent<PlayerIconSettings>();
		RentalPlayerIcon playerButton = transform.Find("Player").Find("Collider").GetComponent<RentalPlayerIcon>();
		playerIconSettings.player_id = rentalPlayerInformation.player_id;
		playerIconSettings.is_master_id = true;
		// Clicks on the icon go to RentalPlayerIcon's OnClickPlayerIcon; the icon shows the master
		// player_id while the button keeps player_mng_id.
		playerIconSettings.message_receiver = playerButton.gameObject;
		playerIconSettings.click_message_receiver_func_name = "OnClickPlayerIcon";
		playerIconSettings.collider_z = -3f;
		playerButton.playerId = rentalPlayerInformation.player_mng_id;
	}

	private void SetKeymanSkill() {
		// -1 means the player has no keyman skill, so the skill label keeps its prefab text.
		if (rentalPlayerInformation.keyman_skill_id == -1) {
			return;
		}
		UILabel keymanSkill = transform.Find("Information").Find("Skill").GetComponent<UILabel>();
		LdbSkillMaster skillMaster = LDBManager.Instance.GetTable<LdbSkillMaster>();
		string keymanSkillName = skillMaster.GetSkill(rentalPlayerInformation.keyman_skill_id).name;
		keymanSkill.text = keymanSkillName;
		UILabel level = transform.Find ("Information").Find ("Level").GetComponent<UILabel> ();
		// The width is the skill label's x minus the level label's right edge, which is the level
		// label's x plus its scale times its relativeSize.
		UI_PDP_Utils.SetUILabelWidth (keymanSkill, (keymanSkill.transform.localPosition.x - (level.transform.localPosition.x + level.transform.localScale.x * level.relativeSize.x)));
	}

	private void SetLevel() {
		UILabel level = transform.Find("Information").Find("Level").GetComponent<UILabel>();
		level.text = "Lv. " + rentalPlayerInformation.level;
	}

	private void SetRentalTeam() {
		GameObject friend = transform.Find("Information").Find("TeamName").gameObject;
		bool isFriend = (rentalPlayerInformation.friend_status == LdbFriend.FriendStatus.Friend);
		string teamName = rentalPlayerInformation.team_name;
		friend.GetComponent<RentalTeamName>().SetInformation(isFriend,teamName);
	}

	private void SetFriendShipPoint() {
		UILabel friendShipLabel = transform.Find("Information").Find("FP").GetComponent<UILabel>();

		int times = LDBManager.Instance.GetTable<LdbRentalList>().friend_point_times;
		int friendPoint = rentalPlayerInformation.friendship_point;
		float rate;
		// friend_point_times is a percentage: 10 points at 150 give 15, and the int cast
		// truncates, so 10 points at 125 give 12.
		if (times != 100) {
			rate = (float)times / 100;
			friendPoint = (int)(friendPoint * rate);
		}

		string friendShipPoint = "FP " + friendPoint.ToString();
		friendShipLabel.text = friendShipPoint;
		// Friends get a red label and everyone else a blue one.
		if(rentalPlayerInformation.friend_status == LdbFriend.FriendStatus.Friend) {
			friendShipLabel.color = Color.red;
		} else {
			friendShipLabel.color = new Color(0.0f,0.33333334f,1.0f);
		}

	}

	private void SetBanIcon() {
	}

	private void SetStarIcon() {
		// A zero or negative star count shows no icon.
		if (rentalPlayerInformation.star_num <= 0) {
			return;
		}
		UILabel teamNameLabel = transform.Find("Information").Find("TeamName").Find("Label").GetComponent<UILabel>();
		GameObject starIconGO = transform.Find("Information").Find("StarIcon").gameObject;

		string spriteName = UI_get_comm_datas.GetStarIconSprName(rentalPlayerInformation.star_num, true);
		if(!string.IsNullOrEmpty(spriteName)) {
			UISprite starIcon = starIconGO.GetComponent<UISprite>();
			starIcon.spriteName = spriteName;
			starIcon.MakePixelPerfect();
			starIconGO.SetActive(true);
			// Moves the team name 45 to the right to make room for the now visible star.
			teamNameLabel.gameObject.transform.localPosition += new Vector3(45f,0f,0f);
		}
	}

	protected override void TouchBanner() {
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}

		// These three values stay set as the rental choice; TouchNextButton on the select screens
		// resets them to -1.
		LDBManager.Instance.GetTable<LdbUser>().Rental_user_id = rentalPlayerInformation.user_id;
		LDBManager.Instance.GetTable<LdbUser>().Rental_player_mng_id = rentalPlayerInformation.player_mng_id;
		LDBManager.Instance.GetTable<LdbUser>().Rental_player_mst_id = rentalPlayerInformation.player_id;
		targetObject.SendMessage ("TouchBanner");
	}

	private void SetTeamNamePosition() {
		UILabel teamNameLabel = gameObject.transform.Find("Information").Find("TeamName").Find("Label").GetComponent<UILabel>();
		bool isFriend = (rentalPlayerInformation.friend_status == LdbFriend.FriendStatus.Friend);
		if(isFriend) {
			Transform friendIconTr = gameObject.transform.Find("Information").Find("TeamName").Find("FriendIcon");

			// A friend's label stops at the friend icon's left edge. Others, whose icon
			// RentalTeamName hides, may extend to its right edge. With the icon at x 200 and 30
			// wide and the label at 50, the widths are 135 and 165.
			UI_PDP_Utils.SetUILabelWidth(teamNameLabel, (friendIconTr.localPosition.x - friendIconTr.localScale.x / 2) - teamNameLabel.transform.localPosition.x);
		}
		else {
			Transform friendIconTr = gameObject.transform.Find("Information").Find("TeamName").Find("FriendIcon");
			UI_PDP_Utils.SetUILabelWidth(teamNameLabel, (friendIconTr.localPosition.x + friendIconTr.localScale.x / 2) - teamNameLabel.transform.localPosition.x);
		}
	}
}
