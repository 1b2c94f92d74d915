/*
 * Yes/No popup base for requests that change user data. A connecting popup stays open while the
 * request runs, and the finish callback closes it, then shows an error or closes this popup as
 * Yes.
 */
using UnityEngine;

public class UserDataUpdatePopup : YesNoButtonPopup
{
	public string TEXT_ERROR_MESSAGE;
	
	protected GameObject connectingPopup;

	protected void ShowConnectingPopup()
	{
		connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", 
			new Vector3(0, 0, transform.localPosition.z - 5), this);
	}

	protected void OnUpdateFinished(bool is_error)
	{
		if (connectingPopup != null)
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

		if (is_error)
		{
			GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", 
				new Vector3(0, 0, transform.localPosition.z - 5), this);
			popup.GetComponent<ui_popup_message>().message.text = TEXT_ERROR_MESSAGE;
			// Pressing the message's button calls TouchNoButton, so an error ends this popup as
			// No.
			popup.GetComponent<OneButtonPopup>().onTouchButton = TouchNoButton;
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			Singleton<Header>.Instance.Refresh();
			// This binds to YesNoButtonPopup.TouchYesButton, which marks Yes and closes.
			TouchYesButton();
		}
	}
}
