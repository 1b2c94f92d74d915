/*
 * Forwards a click on this icon to a receiver object by SendMessage, passing the parent
 * GameObject's name as an int, after Init has set the receiver and method name.
 */
using System;
using UnityEngine;

public class UI_HPL_MemberIconController : MonoBehaviour
{

	private GameObject message_receiver = null;
	private string receiver_func_name = "OnClickPLayerIcon";


	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void Init(GameObject _message_receiver, string _message_receiver_func_name, int _player_id)
	{
		message_receiver = _message_receiver;
		receiver_func_name = _message_receiver_func_name;
	}

	void OnClick()
	{
		if (null != message_receiver)
		{
			// The parent's name must be a decimal integer, or Convert.ToInt32 throws
			// FormatException.
			message_receiver.SendMessage(receiver_func_name, Convert.ToInt32(this.transform.parent.gameObject.name));
		}
	}

}
