/*
 * Shows a message and opens a stored URL from its jump button, unless the popup is closing or the
 * URL is empty.
 */
using UnityEngine;

public class ui_popup_about_payback : OneButtonPopup
{
	[SerializeField]
	private UILabel label_message;

	private string jump_url;

	public void Init(string message, string url)
	{
		label_message.text = message;
		jump_url = url;
		// The collider and drag component let the message drag its panel.
		NGUITools.AddWidgetCollider(label_message.gameObject);
		label_message.gameObject.AddComponent(typeof(UIDragPanelContents));
	}

	private void TouchJumpToPayBackPageButton()
	{
		if (!IsClosing && !string.IsNullOrEmpty(jump_url))
		{
			Application.OpenURL(jump_url);
		}
	}
}
