/*
 * Asks what to do with a tactical skill and reports the choice. Each button sends one E_RESULT
 * value through SendMessage to the receiver set by Init, then closes the popup. The is_closing
 * check keeps a second tap from sending a second result, and the hardware back button counts as
 * CLOSE.
 */
using UnityEngine;


public class seq_tactical_skill_what_to_do_popup : SeqPopup
{
	[SerializeField] public UILabel label_contents = null;
	[SerializeField] public SwitchableButton btn_change = null;

	public enum E_RESULT
	{
		CLOSE	= -1,
		CHANGE	= 0,
		RELEASE	= 1,
	}

	private GameObject message_receiver = null;
	private string receiver_func_name = string.Empty;

	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		this.on_back_button = OnClickClose;
	}

	protected override void Start()
	{
		base.Start();
		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		// Change is only enabled when the table reports a free unlocked skill.
		btn_change.isEnabled = lts.hasFreeUnlockedSkill();
	}

	/// <summary>
	/// Must be called before a button is pressed, or no result is sent; pos_z sets the popup's
	/// depth and defaults to -16.
	/// </summary>
	public void Init(GameObject _message_receiver, string _receiver_func_name, float pos_z = -16.0f)
	{
		this.message_receiver = _message_receiver;
		this.receiver_func_name = _receiver_func_name;
		Vector3 pos = base.transform.localPosition;
		pos.z = pos_z;
		base.transform.localPosition = pos;
	}

	public void SetContentsText(string _text)
	{
		if (null != label_contents)
		{
			label_contents.text = _text;
		}
	}

	private void OnClickChange()
	{
		if (!is_closing)
		{
			if (null != message_receiver)
			{
				message_receiver.SendMessage(receiver_func_name, E_RESULT.CHANGE);
			}
			this.Close();
		}
	}
	private void OnClickRelease()
	{
		if (!is_closing)
		{
			if (null != message_receiver)
			{
				message_receiver.SendMessage(receiver_func_name, E_RESULT.RELEASE);
			}
			this.Close();
		}
	}
	private void OnClickClose()
	{
		if (!is_closing)
		{
			if (null != message_receiver)
			{
				message_receiver.SendMessage(receiver_func_name, E_RESULT.CLOSE);
			}
			this.Close();
		}
	}
}
