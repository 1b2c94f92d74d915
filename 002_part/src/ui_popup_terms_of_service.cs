/*
 * Terms-of-service popup. The agree and disagree buttons only record the choice and close. The
 * matching callback runs in OnDestroy, once the popup is gone.
 */
using UnityEngine;

public class ui_popup_terms_of_service : SeqPopup
{
	public delegate void TouchButton();

	public TouchButton touchAgreeButton;
	public TouchButton touchDisagreeButton;

	bool isTouchAgree = false;
	bool isTouchDisagree = false;

	protected override void Start() {
		base.Start();
		// The back key counts as disagreeing.
		on_back_button = TouchNoButton;
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (isTouchAgree && touchAgreeButton != null) {
			touchAgreeButton();
		} else if (isTouchDisagree && touchDisagreeButton != null) {
			touchDisagreeButton();
		}
	}

	void TouchTermsOfServiceButton()
	{
		// Guards against taps while the close is in progress.
		if (IsClosing)
		{
			return;
		}

		// Opens the terms page without closing the popup.
		Application.OpenURL(UrlInfo.TERMS_OF_SERVICE);
	}

	void TouchYesButton()
	{
		if (IsClosing)
		{
			return;
		}

		isTouchAgree = true;
		Close();
	}

	void TouchNoButton()
	{
		if (IsClosing)
		{
			return;
		}

		isTouchDisagree = true;
		Close();
	}
}
