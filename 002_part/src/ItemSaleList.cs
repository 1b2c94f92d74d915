/*
 * Shows one sellable present as a row with name, description and bonus icon, and reports a click
 * on it. Init maps the present type to the category and type index that BonusData expects and
 * builds the icon from a prefab loaded from Resources. OnClickButton disables the button and sound
 * of every row under the same parent, then passes the present to the callback.
 */
using UnityEngine;
using static LdbPresent;

public class ItemSaleList : MonoBehaviour
{
    public UILabel itemNameLabel;
    public UILabel descriptionLabel;
    public GameObject iconParent;

    private Present present;
    private System.Action<Present> callbackOnClick;

    // Use this for initialization
    public void Init(Present _present, System.Action<Present> callback = null)
    {
        this.present = _present;
        // A null callback makes the row inert: OnClickButton then neither disables siblings nor
        // reports.
        this.callbackOnClick = callback;

		itemNameLabel.text = present.name;
		descriptionLabel.text = present.explanation;

		// アイテムアイコンの表示設定
		int category = -1;
		int type_index = -1;
		// Types with a category of their own pass param as the index, e.g. Money becomes category
		// 3 with index param. Item becomes category 1 with param; every other type falls into
		// category 2 with a fixed index per type, except GachaTicket, which uses param.
		switch( present.type )
		{
		case PresentType.Money:
			category = 3;
			type_index = present.param;
			break;
		case PresentType.FriendPoint:
			category = 4;
			type_index = present.param;
			break;
		case PresentType.TacticalSkill:
			category = 5;
			type_index = present.param;
			break;
		case PresentType.TacticalSkillSlot:
			category = 6;
			type_index = present.param;
			break;
		case PresentType.Exp:
			category = 7;
			type_index = present.param;
			break;
		case PresentType.Uniform:
			category = 8;
			type_index = present.param;
			break;
		case PresentType.Emblem:
			category = 9;
			type_index = present.param;
			break;
		case PresentType.GbPass:
			category = 10;
			type_index = present.param;
			break;

		default:
			if( present.type == PresentType.Item )
			{
				category = 1;
				type_index = present.param;
			}
			else
			{
				category = 2;
				// A type missing from this list keeps type_index -1.
				switch( present.type )
				{
				case PresentType.RecoverBottle:	type_index = 2;		break;
				case PresentType.ContinueTicket:type_index = 3;		break;
				case PresentType.PlayerMaxTicket:type_index = 4;	break;
				case PresentType.LoungeMaxTicket:type_index = 22;	break;
				case PresentType.FriendMaxTicket:type_index = 5;	break;
				case PresentType.GachaTicket:	type_index = present.param;	break;
				case PresentType.GoldenBall:	type_index = 1;		break;
				case PresentType.BpRecoveryBottle: type_index = 8;	break;
				case PresentType.CpRecoveryBottle: type_index = 9;	break;
				case PresentType.Medal:			type_index = 10;	break;
				case PresentType.RareMedal:		type_index = 18;	break;
				case PresentType.StudyAbroadTicket: type_index = 16;	break;
				case PresentType.SpecialStudyAbroadTicket: type_index = 21;	break;
                case PresentType.TreasureBoxGold: type_index = 23; break;
                case PresentType.TreasureBoxSilver: type_index = 24; break;
                case PresentType.TreasureBoxKey: type_index = 25; break;
                case PresentType.BadgeBronze: type_index = 26; break;
                case PresentType.BadgeSilver: type_index = 27; break;
                case PresentType.BadgeGold: type_index = 28; break;
				}
			}
			break;
		}
			
		// The mapped pair is stored with the present's name and count, which the icon displays.
		LdbUser.BonusData data = new LdbUser.BonusData(category, type_index, present.name, present.num);

        // The prefab is loaded on every Init and the icon is parented under iconParent.
        GameObject obj = NGUITools.AddChild(iconParent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
        obj.GetComponent<BonusIcon>().Init( data, PlayerIconManager.E_ICON_TYPE.I_NP, null, null, true );
    }

    public void OnClickButton()
    {
        if (callbackOnClick != null)
        {
            // disable the buttons of all sibling entries
            foreach (Transform tr in gameObject.transform.parent.gameObject.transform)
            {
                UIButtonMessage ub = tr.gameObject.GetComponent<UIButtonMessage>();
                if (ub != null)
                    ub.enabled = false;

                ButtonSound ss = tr.gameObject.GetComponent<ButtonSound>();
                if (ss != null)
                    ss.enabled = false;
            }
            callbackOnClick(present);
        }
    }
}
