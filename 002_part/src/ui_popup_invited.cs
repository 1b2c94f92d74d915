/*
 * Invitation popup that puts a name into its label's format string and ignores the back key.
 */
using UnityEngine;

public class ui_popup_invited : OneButtonPopup
{
	public UILabel messageLabel;

	protected override void Start()
	{
		base.Start();
		// バックキー、シーケンス終了不可
		on_back_button = null;
	}

	public void Init(string name)
	{
		messageLabel.text = string.Format(messageLabel.text, name);
	}
}
