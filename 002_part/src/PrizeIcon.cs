/*
 * Builds a prize icon from either a present type or a numeric type id. The enum overload maps
 * present types to numeric ids and hands them to the int overload, which stores them. CreateIcon
 * then replaces any previous child icon with a player or item prefab loaded from Resources and
 * configures it by id.
 */
using UnityEngine;

public class PrizeIcon : MonoBehaviour
{
	private const int INVALID = -1;
	private const int PLAYER = 0;
	private const int ITEM = 1;

	private int type;
	private int param;
	private int id;
	private string name;
	private int num;

	protected GameObject icon;

	public void ShowInformation( LdbPresent.PresentType type, int param, string name = "", int num = INVALID )
	{
		// Present types not listed in the switch keep INVALID (-1), which the int overload treats
		// as a player icon because -1 is at most ITEM.
		int itemType = INVALID;
		int itemParam = param;
		
		switch ( type )
		{
		case LdbPresent.PresentType.Player:  
			// 1 equals ITEM, so the int overload turns it into the player icon type.
			itemType = 1;  
			break;
			
		case LdbPresent.PresentType.RecoverBottle:
		case LdbPresent.PresentType.ContinueTicket:
		case LdbPresent.PresentType.PlayerMaxTicket:
		case LdbPresent.PresentType.LoungeMaxTicket:
		case LdbPresent.PresentType.FriendMaxTicket:
		case LdbPresent.PresentType.GachaTicket:
		case LdbPresent.PresentType.GoldenBall:
		case LdbPresent.PresentType.BpRecoveryBottle:
		case LdbPresent.PresentType.CpRecoveryBottle:
		case LdbPresent.PresentType.Medal:
		case LdbPresent.PresentType.StudyAbroadTicket:
		case LdbPresent.PresentType.TreasureBoxSilver:
		case LdbPresent.PresentType.TreasureBoxGold:
		case LdbPresent.PresentType.TreasureBoxKey:
			itemType = 2;  // 報酬アイテムテーブルに登録してもらったので、ItemTypeにする
			break;
		case LdbPresent.PresentType.FriendPoint:	
			itemType = 4;	
			break;
		case LdbPresent.PresentType.Money:	
			itemType = 3;	
			break;
		case LdbPresent.PresentType.Uniform: itemType = 8; break;
		case LdbPresent.PresentType.Emblem:	itemType = 9; break;
		}
		
		// param passes through unchanged; only the type is translated.
		this.ShowInformation(itemType, itemParam, name, num);
	}

	public void ShowInformation( int type, int param, string name = "", int num = INVALID )
	{
		// Ids up to 1 select the player prefab and anything higher selects the item prefab; e.g. 3
		// gives type 1 with id 3, which becomes a money icon.
		this.type = type <= ITEM ? 0 : 1;
		id = type;
		this.param = param;
		this.name = name;
		this.num = num;

		CreateIcon();
	}

	private void CreateIcon()
	{
		if (icon != null)
			Destroy(icon);
		
		if( type == 0 ){
			GameObject prefab = (GameObject)Resources.Load( "Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeA_NoPanel" );
			icon = NGUITools.AddChild(gameObject, prefab);
			icon.GetComponent<PlayerIconA >().Init( param, false, false, 0.0f, true, true, false, false, -1, -1, true );
		}
		else{
			GameObject prefab = (GameObject)Resources.Load( "Prefabs/UI_Parts/PrizeIcon/ItemIcon" );
			icon = NGUITools.AddChild(gameObject, prefab);

			//３：マネー
			if( id == 3 ){
				// Money icons built here use a win count of 1.
				icon.GetComponent<ItemIcon>().SetMoneyIcon(1, param);
			}else
			//４：友情ポイント
			if (id == 4){
				icon.SendMessage("SetFriendPoionIcon");
			}else
			//８：ユニフォーム
			if (id == 8){
				icon.GetComponent<ItemIcon>().SetUniformIcon();
			}else
			//９：エンブレム
			if (id == 9){
				icon.GetComponent<ItemIcon>().SetEmblemIcon();
			}else{
				icon.SendMessage("SetIcon", param);
				// Only generic items get a count, and only when a num other than INVALID was
				// given.
				if (num != INVALID)
					icon.SendMessage("SetNumber", num);
			}
		}
	}

	/// <summary>
	/// Adds a GetStamp child at local z -1 relative to this object.
	/// </summary>
	private void ShowGetStamp()
	{
		GameObject prefab = (GameObject)Resources.Load("Prefabs/UI_Parts/TodaysMatch/GetStamp");
		GameObject stamp = NGUITools.AddChild(gameObject, prefab);

		stamp.transform.localPosition = new Vector3 (0, 0, -1);
	}
}
