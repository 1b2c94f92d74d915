/*
 * On click, parses the parent object's name as a banner id and sends it to the method named in
 * Init on the receiver; a non-numeric name or a missing Init sends nothing.
 */
using UnityEngine;

/// banner制御クラス 
public class UI_HLP_BannerController : MonoBehaviour
{
	GameObject	message_receiver	= null;		// メッセージの受信先 
	string		receiver_func		= string.Empty;
	public void Init( GameObject _message_receiver, string _receiver_func )
	{
		message_receiver	= _message_receiver;
		receiver_func		= _receiver_func;
	}

	private void OnClick()
	{
		int banner_id;
		bool is_parse = int.TryParse( transform.parent.name, out banner_id );
		if( is_parse
		 && null != message_receiver
		 && !string.IsNullOrEmpty( receiver_func )
		)
		{
			message_receiver.SendMessage( receiver_func, banner_id );
		}
	}
}
