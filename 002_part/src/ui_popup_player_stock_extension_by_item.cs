/*
 * A confirmation popup for raising player capacity with one capacity-increase ticket. Awake shows
 * the ticket and capacity counts before and after, and the Yes handler registers OnUpdateFinished
 * as the finish callback, sends the request and shows the connecting popup.
 */
using UnityEngine;

public class ui_popup_player_stock_extension_by_item : UserDataUpdatePopup
{
	public UILabel contents;
	public UILabel prevTicketLabel;
	public UILabel nextTicketLabel;
	public UILabel prevPlayerMaxLabel;
	public UILabel nextPlayerMaxLabel;
	public UILabel maxPlayerLabel ;
	
	void Awake(){
		var userData = LDBManager.Instance.GetTable<LdbUser>();
		// With no tickets, none of the labels are filled.
		if (userData.Player_max_increase_ticket > 0) {
			int increase = 5;
			int max_player = userData.Player_max + increase;
			// The increase is clamped so the new max never exceeds Player_max_cap. For example,
			// with a max of 97 and a cap of 100, the increase becomes 3.
			if( max_player > userData.Player_max_cap ){
				max_player = userData.Player_max_cap;
				increase = max_player - userData.Player_max;
			}
			
			contents.text = string.Format (contents.text, increase);
			prevTicketLabel.text = userData.Player_max_increase_ticket.ToString();
			nextTicketLabel.text = (userData.Player_max_increase_ticket - 1).ToString();
			prevPlayerMaxLabel.text = userData.Player_max.ToString();
			nextPlayerMaxLabel.text = max_player.ToString();
			maxPlayerLabel.text = "(最大:"+userData.Player_max_cap+")";
		}
	}
	
	void TouchYesButton(){
		var userData = LDBManager.Instance.GetTable<LdbUser>();
		// The callback is assigned before PlayerMaxIncrease is called, so it is in place when the
		// request finishes.
		userData.onPlayerMaxIncreaseFinish = OnUpdateFinished;
		userData.PlayerMaxIncrease( LdbUser.ItemId.PLAYER_MAX_TICKET,1 );
		ShowConnectingPopup();
	}
}
