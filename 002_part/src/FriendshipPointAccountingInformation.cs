/*
 * Fills the rental player's info card once at start. The player is read through the shared static
 * helper, then background, name, icon, level, team name, friendship points, position, skill, ban
 * and star icons, and team name width are set in sequence. SetSkill measures the Level label that
 * SetLevel filled, and SetTeamNamePosition runs after SetTeamName. Tapping the icon opens a player
 * detail popup built from the same record. GetFriendshipPoint is static and scales the player's
 * points by the list's percentage.
 */
using UnityEngine;
public class FriendshipPointAccountingInformation : MonoBehaviour
{
	private LdbRentalList.RentalPlayer rentalPlayerInformation;
	
	private void Start()
	{
		Initialize();
	}
	
	private void Initialize()
	{
		// Must come first, since every setter below reads this field.
		rentalPlayerInformation = FriendshipPointAccounting.GetRentalPlayerOwnerInformation();
		SetBackGround();
		SetPlayerName();
		SetPlayerIcon();
		SetLevel();
		SetTeamName();
		SetFP();
		SetPosition();
		SetSkill();
		SetBanIcon();
		SetStarIcon();
		SetTeamNamePosition();
	}
	
	private void SetBackGround()
	{
		GameObject backGround = transform.Find("BackGround").Find("Base").gameObject;
		LdbFriend.FriendStatus status = FriendshipPointAccounting.GetStatus();
		// The Base child receives the friend status and chooses its own sprite through SetSprite.
		backGround.SendMessage( "SetSprite", status );
	}
	
	private void SetPlayerName()
	{
		string playerName = rentalPlayerInformation.name;
		UILabel playerNameLabel = transform.Find("Name").GetComponent< UILabel >();
		// The bracketed hex prefix is an NGUI inline colour tag applied to the name text.
		playerNameLabel.text = "[001580]" + playerName;
	}
	
	private void SetPlayerIcon()
	{
		int iconId = rentalPlayerInformation.player_id;
		Transform socket = transform.Find("Player");
		// If the Player child is missing, no icon or tap collider is created, and TouchPlayerIcon
		// can never fire.
		if( socket != null )
		{
			GameObject icon = NGUITools.AddChild(
				socket.gameObject,
				Resources.Load( "Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeA_NoPanel" ) as GameObject
			);
			icon.GetComponent<PlayerIconBase>().Init( iconId, false, false, 0f, true, false, false, false, -1, -1, true );

			//押下処理用
			PLayerIconColliderSimple collider = icon.AddComponent<PLayerIconColliderSimple>();
			// Routes icon taps to TouchPlayerIcon on this GameObject.
			collider.Init( iconId, gameObject, true, "TouchPlayerIcon" , true );
		}
	}

	private void SetLevel()
	{
		int level =rentalPlayerInformation.level;
		UILabel levelLabel = transform.Find( "Detail" ).Find( "Level" ).GetComponent< UILabel >();
		levelLabel.text = "[001580]" + "Lv. " + level;
	}
	
	private void SetSkill()
	{
		//スキルを設定しない場合
		if ( -1 == rentalPlayerInformation.keyman_skill_id ) return;
		
		UILabel skillLabel = transform.Find( "Detail" ).Find( "Skill" ).GetComponent< UILabel >();
		LdbSkillMaster skillMaster = LDBManager.Instance.GetTable< LdbSkillMaster >();
		string skillName = skillMaster.GetSkill( rentalPlayerInformation.keyman_skill_id ).name;
		skillLabel.text = "[001580]" + skillName;
		
		UILabel levelLabel = transform.Find( "Detail" ).Find( "Level" ).GetComponent< UILabel >();
		// The width is the gap from the right edge of the level label to the skill label's x. For
		// example, a skill x of 200, level x of 100, scale x of 20 and relativeSize x of 3 give
		// 200 - (100 + 60) = 40.
		UI_PDP_Utils.SetUILabelWidth( skillLabel, skillLabel.transform.localPosition.x - ( levelLabel.transform.localPosition.x + ( levelLabel.transform.localScale.x * levelLabel.relativeSize.x ) ) );
	}
	
	private void SetTeamName()
	{
		GameObject teamName = transform.Find( "Detail" ).Find( "TeamName" ).gameObject;
		// Uses the rental record's own friend_status, whereas SetBackGround and SetPosition use
		// GetStatus from the friend list.
		teamName.SendMessage( "SetIsFriend", ( rentalPlayerInformation.friend_status == LdbFriend.FriendStatus.Friend ) );
		teamName.SendMessage( "SetTeamName",  rentalPlayerInformation.team_name );
	}

	private void SetFP()
	{
		int point = GetFriendshipPoint();
		UILabel pointLabel = transform.Find( "Detail" ).Find( "FP" ).GetComponent< UILabel >();
		// Points are tagged red when the record says Friend and blue otherwise.
		string colorChanger = ( rentalPlayerInformation.friend_status == LdbFriend.FriendStatus.Friend ) ? "[ff0000]" : "[0055ff]";
		pointLabel.text = colorChanger + "FP " + point.ToString();
	}
	
	private void SetPosition()
	{
		// Uses the same three statuses as the sibling components, so the card moves down by 95
		// along with the main panel.
		if ( FriendshipPointAccounting.GetStatus() == LdbFriend.FriendStatus.Friend
		 || FriendshipPointAccounting.GetStatus() == LdbFriend.FriendStatus.Require
		 || FriendshipPointAccounting.GetStatus() == LdbFriend.FriendStatus.Reject )
		{
			transform.localPosition = new Vector3(
				transform.localPosition.x,
				transform.localPosition.y - FriendshipPointAccounting.SHIFT_AMOUNT,
				transform.localPosition.z
			);
		}
	}

	private void SetBanIcon()
	{
	}
	
	private void SetStarIcon()
	{
		//スターアイコンを表示しない
		if ( 0 >= rentalPlayerInformation.star_num ) return;

		UILabel name = transform.Find( "Name" ).GetComponent< UILabel >();
		GameObject star = transform.Find( "StarIcon" ).gameObject;
		int num = rentalPlayerInformation.star_num;
		string starIcon = UI_get_comm_datas.GetStarIconSprName(num, true);
		if(!string.IsNullOrEmpty(starIcon))
		{
			UISprite starSprite = star.GetComponent< UISprite >();
			starSprite.spriteName = starIcon;
			starSprite.MakePixelPerfect();
			star.SetActive( true );
			// The name is moved 45 units right only when a star sprite name was found, to make
			// room for the star.
			name.gameObject.transform.localPosition += new Vector3(45, 0, 0);
		}
	}
	
	public static int GetFriendshipPoint()
	{
		float perfect = 1.0f;
		int percentage = LDBManager.Instance.GetTable<LdbRentalList>().friend_point_times;
		
		if ( 100 != percentage )
		{
			// A percentage of 100 keeps the factor at exactly 1. Any other value becomes
			// percentage/100; for example, 150 gives 1.5 and 0 gives 0.
			perfect = ( percentage / 100f );
		}
		
		// The int cast truncates toward zero; for example, 7 points at 150 percent gives 10.5,
		// which becomes 10.
		return (int)( FriendshipPointAccounting.GetRentalPlayerOwnerInformation().friendship_point * perfect );
	}

	//アイコンを押した場合の処理
	private void TouchPlayerIcon(int player_id)
	{
		if (SequenceManager.Instance.IsChanging()) return;

		// The popup is hosted by the nearest SeqBase ancestor; without one, the tap does nothing.
		SeqBase seqbase = NGUITools.FindInParents<SeqBase>( this.gameObject );
		if(seqbase != null)
		{
			seq_player_detail_popup.PARAM param = new seq_player_detail_popup.PARAM();
			param.master_id = rentalPlayerInformation.player_id;
			param.level = rentalPlayerInformation.level;
			param.param_current = rentalPlayerInformation.current;
			param.param_bonus = rentalPlayerInformation.bonus;
			param.skill_id_1 = rentalPlayerInformation.skill_id_1;
			param.skill_lv_1 = rentalPlayerInformation.skill_level_1;
			param.skill_id_2 = rentalPlayerInformation.skill_id_2;
			param.skill_lv_2 = rentalPlayerInformation.skill_level_2;
			param.skill_id_3 = rentalPlayerInformation.skill_id_3;
			param.skill_lv_3 = rentalPlayerInformation.skill_level_3;
			param.skill_id_4 = rentalPlayerInformation.skill_id_4;
			param.skill_lv_4 = rentalPlayerInformation.skill_level_4;
			param.param_study_bonus = rentalPlayerInformation.studied_param;
			// The coach skill is set to -1, team colours are set to an empty array, and both
			// costup values are zeroed because the rental record does not supply them.
			param.skill_coach = -1;
			param.team_color = new LdbMyPlayer.TeamColor[]{};
			param.param_current.costup = 0;
			param.param_bonus.costup = 0;
	
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase
				(
					"ui_popup_player_detail",
					new Vector3(0.0f, 0.0f, -10.0f),
					seqbase
				);
			
			popup.GetComponent<seq_player_detail_popup>().Init(
				param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -10.0f, null, string.Empty, false, -1, -1, -1, -1, false);
		}
	}

	private void SetTeamNamePosition()
	{
		UILabel teamName = transform.Find( "Detail" ).Find( "TeamName" ).Find( "Label" ).GetComponent< UILabel >();
		bool isFriend = rentalPlayerInformation.friend_status == LdbFriend.FriendStatus.Friend;
		Transform iconPosition = transform.Find( "Detail" ).Find( "TeamName" ).Find( "FriendIcon" );
		// A friend's icon is shown, so the label ends at the icon's left edge; otherwise it
		// extends to the right edge. For example, icon x 150, scale 30 and label x 20 give 115 or
		// 145.
		if ( isFriend )
		{
			UI_PDP_Utils.SetUILabelWidth( teamName, iconPosition.localPosition.x - ( iconPosition.localScale.x / 2 ) - teamName.transform.localPosition.x );
		}
		else
		{
			UI_PDP_Utils.SetUILabelWidth( teamName, iconPosition.localPosition.x + ( iconPosition.localScale.x / 2 ) - teamName.transform.localPosition.x );
		}
	}
}
