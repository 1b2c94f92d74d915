/*
 * Adds a second message label to the confirm popup, with methods that set either label's x and y
 * scale, and so its text size, keeping z.
 */
using UnityEngine;

public class ui_popup_confirm_2text : ui_popup_confirm
{
	public UILabel message2;

	public void SetFontSizeText1(float _x, float _y)
	{
		Vector3 scale = this.message.transform.localScale;
		scale.x = _x; 
		scale.y = _y; 
		this.message.transform.localScale = scale;
	}

	public void SetFontSizeText2(float _x, float _y)
	{
		Vector3 scale = this.message2.transform.localScale;
		scale.x = _x; 
		scale.y = _y; 
		this.message2.transform.localScale = scale;
	}
}
