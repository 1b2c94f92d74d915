/*
 * A confirmation popup for raising player capacity with one golden ball. Awake fills the before
 * and after labels, and the Yes handler sends the increase request with OnUpdateFinished
 * registered as its finish callback, then shows the connecting popup.
 */
using UnityEngine;

public class ui_popup_player_stock_extension_by_GB : UserDataUpdatePopup
{
	public UILabel contents;
	public UILabel prevGBLabel;
	public UILabel nextGBLabel;
	public UILabel prevPlayerMaxLabel;
	public UILabel nextPlayerMaxLabel;
	public UILabel maxPlayerLabel ;
	
	void Awake(){
		var userData = LDBManager.Instance.GetTable<LdbUser>();
		// With no golden balls, the labels keep their prefab text.
		if (userData.Golden_ball > 0) {
			int increase = 5;
			int max_player = userData.Player_max + increase;
			// The increase of 5 is clamped to the cap. For example, with a max of 98 and a cap of
			// 100, the increase is 2 and the new max shown is 100.
			if( max_player > userData.Player_max_cap ){
				max_player = userData.Player_max_cap;
				increase = max_player - userData.Player_max;
			}
			
			// The prefab text of contents is the format template, and {0} receives the increase.
			contents.text = string.Format (contents.text, increase);
			prevGBLabel.text = userData.Golden_ball.ToString();
			nextGBLabel.text = (userData.Golden_ball - 1).ToString();
			prevPlayerMaxLabel.text = userData.Player_max.ToString();
			nextPlayerMaxLabel.text = max_player.ToString();
			maxPlayerLabel.text = "(最大:"+userData.Player_max_cap+")";
		}
	}
	
	void TouchYesButton(){
		var userData = LDBManager.Instance.GetTable<LdbUser>();
		userData.onPlayerMaxIncreaseFinish = OnUpdateFinished;
		userData.PlayerMaxIncrease( LdbUser.ItemId.GOLDEN_BALL,1 );
		ShowConnectingPopup();
	}
}
