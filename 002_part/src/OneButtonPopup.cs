/*
 * Popup with a single button, where the back button acts as that button. The onTouchButton and
 * then onClose callbacks run from OnDestroy, and only when the button closed the popup.
 */
using UnityEngine;

public class OneButtonPopup : SeqPopup
{
	public delegate void OnTouchButton();
	
	public OnTouchButton onTouchButton;
	public System.Action onClose;
	private bool isTouch = false;
	
	protected override void Start()
	{
		base.Start();
		on_back_button = TouchButton;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if (isTouch)
		{
			if (onTouchButton != null)
				onTouchButton();
			if (onClose != null)
				onClose();
		}
	}

	protected virtual void TouchButton()
	{
		if (IsClosing)
			return;
		
		isTouch = true;
		Close();
	}
}
