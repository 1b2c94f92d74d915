/*
 * One-button popup whose message text is set through SetMessage.
 */
using UnityEngine;



public class ui_popup_warning_message: OneButtonPopup 
{
	public UILabel message;
	
	//メッセージを変える。
	public void SetMessage(string msg)
	{
		this.message.text = msg;	
	}	
}
