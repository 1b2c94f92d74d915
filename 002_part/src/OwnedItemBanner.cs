/*
 * Builds one row of an owned-item list from a LdbPresent.Present. Init fills the name and
 * description labels and shrinks them sideways to fit. It picks which action button to show from
 * the present type and adds a BonusIcon child under iconParent. The callback given to Init is
 * stored, and TouchGetButton later calls it with the same present, so Init must run first. Calling
 * Init with no callback makes the row display-only by hiding buttonsRoot.
 */
using UnityEngine;
using System;

//*******************************************
//OwnedItemBanner.cs
//保有しているアイテムの表示用
//*******************************************
public class OwnedItemBanner : MonoBehaviour
{
	//ボタンタッチが押されたときの通知用
	public delegate void TouchPresentGetButton( LdbPresent.Present present );

	/// <summary>
	/// Null when Init got no callback, and TouchGetButton then does nothing.
	/// </summary>
	[HideInInspector] public TouchPresentGetButton 	touchPresentGetButton;
	public UILabel			itemNameLabel		= null;
	public UILabel			limitDateLabel		= null;
	public UILabel			descriptionLabel	= null;
	public GameObject		iconParent			= null;

	public GameObject		buttonsRoot			= null;

	public float 			playerIconZ			= 0.0f;

	/// <summary>
	/// Init activates at most one of these five buttons, chosen by present type. Each one is
	/// optional and is skipped when unassigned.
	/// </summary>
	public GameObject 		goButtonUse				= null;
	public GameObject 		goButtonGotoMedalShop	= null;
	public GameObject 		goButtonGotoStudyAbroad	= null;
	public GameObject 		goButtonGotoGacha		= null;
	public GameObject 		goButtonOpen			= null;

	/// <summary>
	/// Stored by Init so TouchGetButton can pass the same present back. It holds the default value
	/// until Init runs.
	/// </summary>
	private LdbPresent.Present 						present	= default(LdbPresent.Present);
	private ui_popup_waiting		pp_waiting = null;

	//---------------------------------------------------
	// 破棄時
	void OnDestroy()
	{
		// Closes the waiting popup if one is still held when the banner is destroyed.
		if( null != pp_waiting ) {
			pp_waiting.Close();
			pp_waiting = null;
		}
	}

	//---------------------------------------------------
	// 初期化(贈答品)
	public void Init( LdbPresent.Present _present, TouchPresentGetButton _delegate = null )
	{
		this.present = _present;

		this.touchPresentGetButton = _delegate;
		// With no callback the whole button area is hidden, and no type-specific button is
		// activated.
		if( null == touchPresentGetButton ){
			buttonsRoot.gameObject.SetActive( false );
		} else {
			switch(present.type){
			case LdbPresent.PresentType.RecoverBottle:
			case LdbPresent.PresentType.PlayerMaxTicket:
			case LdbPresent.PresentType.FriendMaxTicket:
			case LdbPresent.PresentType.BpRecoveryBottle:
			case LdbPresent.PresentType.CpRecoveryBottle:
			case LdbPresent.PresentType.LoungeMaxTicket:
				if( null != goButtonUse ){
					goButtonUse.SetActive( true );
				}
				break;
			case LdbPresent.PresentType.Medal:
			case LdbPresent.PresentType.RareMedal:
			case LdbPresent.PresentType.BadgeBronze:
			case LdbPresent.PresentType.BadgeSilver:
			case LdbPresent.PresentType.BadgeGold:
				if( null != goButtonGotoMedalShop ){
					goButtonGotoMedalShop.SetActive( true );
				}
				break;
			case LdbPresent.PresentType.StudyAbroadTicket:
			case LdbPresent.PresentType.SpecialStudyAbroadTicket:
				if( null != goButtonGotoStudyAbroad ){
					goButtonGotoStudyAbroad.SetActive( true );
				}
				break;
			case LdbPresent.PresentType.GachaTicket:
				if( null != goButtonGotoGacha ){
					goButtonGotoGacha.SetActive( true );
				}
				break;
			// Continue tickets get no action button, even when a callback is given.
			case LdbPresent.PresentType.ContinueTicket:
				break;
			case LdbPresent.PresentType.TreasureBoxGold:
			case LdbPresent.PresentType.TreasureBoxSilver:
			{
				if( null != goButtonOpen ) {
					goButtonOpen.SetActive( true );
				}
				//イベント期間を取得
				LdbMyPage	TableMyPage = LDBManager.Instance.GetTable<LdbMyPage>();
				// The label shows the treasure box event end time, not data from the present, in
				// red NGUI colour markup as month/day hh:mm. For example, May 3 at 09:05 prints as
				// 5/3 09:05 followed by the suffix.
				DateTime	EventLimitTime = TableMyPage.GetTreasureBoxEventDate( false );
				if( null != limitDateLabel ) {
					limitDateLabel.text = string.Format("[FF0000]{0:D}/{1:D} {2:00}:{3:00}まで[-]", EventLimitTime.Month, EventLimitTime.Day, EventLimitTime.Hour, EventLimitTime.Minute );
				}
				break;
			}
			}
		}
		// The GameObject is renamed to the present id, so id 1234 gives the name 1234.
		this.name = present.present_id.ToString();
		itemNameLabel.text		= present.name;
		//420.0fまで収まるように縮小
		Vector3 lscale = itemNameLabel.transform.localScale;
		// Only the x scale shrinks, and only when the drawn width is over 420. For example, a
		// label whose scale.x times relativeSize.x is 600 gets scale 0.7, which makes its width
		// exactly 420. Narrower labels keep their scale.
		if( 420.0f < itemNameLabel.transform.localScale.x * itemNameLabel.relativeSize.x ){
			float	scale = 420.0f / (lscale.x * itemNameLabel.relativeSize.x);
			lscale.x *= scale;
			itemNameLabel.transform.localScale = lscale;
		}

		descriptionLabel.text	= present.explanation;
		//290.0fまで収まるように縮小
		lscale = descriptionLabel.transform.localScale;
		// Same fitting rule as the name label, with a 290 limit for the description.
		if( 290.0f < descriptionLabel.transform.localScale.x * descriptionLabel.relativeSize.x ){
			float	scale = 290.0f / (lscale.x * descriptionLabel.relativeSize.x);
			lscale.x *= scale;
			descriptionLabel.transform.localScale = lscale;
		}

		// Both values stay -1 until a case sets them. Types that neither switch lists reach
		// BonusData with icon_param still -1.
		int	icon_type		= -1;
		int	icon_param		= -1;

		// Types with their own icon category pass present.param straight through. All other types
		// share icon_type 2 and get a fixed icon_param for each type from the inner switch.
		switch( present.type )
		{
		case LdbPresent.PresentType.Money:
			icon_type	= 3;
			icon_param	= present.param;
			break;
		case LdbPresent.PresentType.FriendPoint:
			icon_type	= 4;
			icon_param	= present.param;
			break;
		case LdbPresent.PresentType.Card:
			icon_type	= 1;
			icon_param	= present.param;
			break;
		case LdbPresent.PresentType.TacticalSkill:
			icon_type	= 5;
			icon_param	= present.param;
			break;
		case LdbPresent.PresentType.TacticalSkillSlot:
			icon_type	= 6;
			icon_param	= present.param;
			break;
		case LdbPresent.PresentType.Exp:
			icon_type	= 7;
			icon_param	= present.param;
			break;
		case LdbPresent.PresentType.Uniform:
			icon_type	= 8;
			icon_param	= present.param;
			break;
		case LdbPresent.PresentType.Emblem:
			icon_type	= 9;
			icon_param	= present.param;
			break;
		case LdbPresent.PresentType.GbPass:
			icon_type	= 10;
			icon_param	= present.param;
			break;
		default:
			{
				icon_type	= 2;
				switch( present.type )
				{
				case LdbPresent.PresentType.RecoverBottle:
					icon_param	= 2;
					break;
				case LdbPresent.PresentType.ContinueTicket:
					icon_param	= 3;
					break;
				case LdbPresent.PresentType.PlayerMaxTicket:
					icon_param	= 4;
					break;
				case LdbPresent.PresentType.LoungeMaxTicket:
					icon_param	= 22;
					break;
				case LdbPresent.PresentType.FriendMaxTicket:
					icon_param	= 5;
					break;
				case LdbPresent.PresentType.GachaTicket:
					// Gacha tickets are the only type in this inner switch whose icon_param comes
					// from the present.
					icon_param	= present.param;
					break;
				case LdbPresent.PresentType.GoldenBall:
					icon_param	= 1;
					break;
				case LdbPresent.PresentType.BpRecoveryBottle:
					icon_param	= 8;
					break;
				case LdbPresent.PresentType.CpRecoveryBottle:
					icon_param	= 9;
					break;
				case LdbPresent.PresentType.Medal:
					icon_param	= 10;
					break;
				case LdbPresent.PresentType.RareMedal:
					icon_param	= 18;
					break;
				case LdbPresent.PresentType.StudyAbroadTicket:
					icon_param	= 16;
					break;
				case LdbPresent.PresentType.SpecialStudyAbroadTicket:
					icon_param	= 21;
					break;
				case LdbPresent.PresentType.TreasureBoxGold:
					icon_param	= 23;
					break;
				case LdbPresent.PresentType.TreasureBoxSilver:
					icon_param	= 24;
					break;
				case LdbPresent.PresentType.TreasureBoxKey:
					icon_param	= 25;
					break;
				case LdbPresent.PresentType.BadgeBronze:
					icon_param	= 26;
					break;
				case LdbPresent.PresentType.BadgeSilver:
					icon_param	= 27;
					break;
				case LdbPresent.PresentType.BadgeGold:
					icon_param	= 28;
					break;
				}
			}
			break;
		}

		//アイコン表示
		LdbUser.BonusData bonus = new LdbUser.BonusData( icon_type, icon_param, present.name, present.num );
		BonusIcon.OnTouchBonusIcon onTouchBonusIcon_ = null;
		// The BonusIcon prefab is loaded from Resources on every Init and added under iconParent.
		// It is given the bonus data and a null touch handler.
		GameObject go = NGUITools.AddChild( iconParent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject );
		go.GetComponent<BonusIcon>().Init( bonus, PlayerIconManager.E_ICON_TYPE.I_NP, onTouchBonusIcon_ );
	}

	//---------------------------------------------------
	// 使用(受け取る)ボタンを押した時
	void	TouchGetButton()
	{
		// Forwards the present stored by Init. Without a callback the touch is ignored.
		if( null != touchPresentGetButton ){
			touchPresentGetButton( present );
		}
	}
}
