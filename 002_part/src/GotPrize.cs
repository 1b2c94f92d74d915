/*
 * Shows the league prize that matches the player's current win count. The base class picks the
 * prize row whose condition equals PopupGotPrizeInformation.winNum, so that value must be set
 * before ShowInformation runs. This class then writes the prize name into the sibling ItemName
 * label and builds the icon, giving money icons the live win count.
 */
using UnityEngine;

public class GotPrize : LeaguePrizeIcon
{
	public GotPrize()
	{
	}

	protected override int GetCondition( int day )
	{
		// Static value set in PopupGotPrizeInformation.Start, which sends ShowInformation only
		// after assigning it.
		return PopupGotPrizeInformation.winNum;
	}

	public override void ShowInformation( int day )
	{
		base.ShowInformation (day);

		UILabel prizeName=transform.parent.Find("ItemName").GetComponent<UILabel>();

		if( prizeType == 0 ){
			object nameObj = UI_get_comm_datas.get_player_data( param, UI_get_comm_datas.PLAYER_DATA_INDEX.NAME, true, false );

			if (nameObj != null)
			{
				prizeName.text = (string)nameObj;
			}
		}
		else{
			// Money and friend points show their amount (param) as text; every other item shows
			// its table name.
			if (prizeId == 3 || prizeId == 4){
				prizeName.text = param.ToString();
			}else{
				prizeName.text = itemName;
			}
		}
	}

	protected override void CreateIcon( int winTimes = 1 )
	{
		if (icon != null)
		{
			Destroy (icon);
		}

		icon = NGUITools.AddChild(gameObject, prizePrefab[prizeType]);

		if( prizeType == 0 ){
			icon.GetComponent<PlayerIconA >().player_id_is_master_id = true;
			icon.GetComponent<PlayerIconA >().Init( param, false, false, 0.0f, true, true, false, false, -1, -1, true );
		}
		else{
			if( prizeId == 3 ){
				// Takes the win count from TodaysMatch instead of the winTimes argument.
				icon.GetComponent<ItemIcon>().SetMoneyIcon( TodaysMatch.GetWinNum(), param );
			}else
			if (prizeId == 4){
				icon.SendMessage("SetFriendPoionIcon");
			}else
			if (prizeId == 8){
				icon.GetComponent<ItemIcon>().SetUniformIcon();
			}else
			if (prizeId == 9){
				icon.GetComponent<ItemIcon>().SetEmblemIcon();
			}else{
				icon.SendMessage( "SetIcon", param );
			}
		}
	}
}
