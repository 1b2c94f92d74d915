/*
 * Shows the transfer-success popup. Closing it, by button or hardware back, calls the receiver's
 * named method and then closes the popup; SetMessageReceiver must be called first for the receiver
 * to be told.
 */
using UnityEngine;

public class seq_takeoverID_correct_popup : SeqPopup
{
	private GameObject message_receiver = null;
	private	string receiver_func_name = string.Empty;

	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnFinishToBack;
	}

	public void SetMessageReceiver(GameObject _message_receiver, string _receiver_func_name)
	{
		message_receiver = _message_receiver;
		receiver_func_name = _receiver_func_name;
	}


	void OnFinishToBack()
	{
		if (null != message_receiver)
		{
			message_receiver.SendMessage(receiver_func_name);
		}
		Close();
	}

	private void OnClickClose()
	{
		OnFinishToBack();
	}

}
