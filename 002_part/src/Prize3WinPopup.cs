/*
 * Shows the third-tier prize and writes the sibling ItemName label: the player's name for player
 * prizes, the amount for money and friend points, and otherwise the table name.
 */
using UnityEngine;

public class Prize3WinPopup : Prize3Win
{
	public Prize3WinPopup()
	{
	}

	public override void ShowInformation( int day )
	{
		base.ShowInformation(day);

		UILabel prizeName=transform.parent.Find("ItemName").GetComponent<UILabel>();
		
		if( prizeType == 0 ){
			object nameObj = UI_get_comm_datas.get_player_data( param, UI_get_comm_datas.PLAYER_DATA_INDEX.NAME, true, false );
			
			if (nameObj != null)
			{
				prizeName.text = (string)nameObj;
			}
		}
		else{
			if (prizeId == 3 || prizeId == 4){
				prizeName.text = param.ToString();
			}else{
				prizeName.text = itemName;
			}
		}
	}
}
