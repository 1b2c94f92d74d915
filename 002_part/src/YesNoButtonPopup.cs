/*
 * Records which button closed the popup, with the back button counting as No, and reports it from
 * OnDestroy. target receives the matching method name by SendMessage, and then onSelected receives
 * whether Yes was chosen.
 */
using UnityEngine;
using System;

public class YesNoButtonPopup : SeqPopup
{
	public string yesFunctionName = "TouchYesButton";
	public string noFunctionName = "TouchNoButton";
	public GameObject target;
	private bool isTouchYes = false;
	private bool isTouchNo = false;
	public Action<bool> onSelected;
	
	protected override void Start()
	{
		base.Start();
		on_back_button = TouchNoButton;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if (isTouchYes && target != null)
		{
			target.SendMessage(yesFunctionName, SendMessageOptions.DontRequireReceiver);
		}
		else if (isTouchNo && target != null)
		{
			target.SendMessage(noFunctionName, SendMessageOptions.DontRequireReceiver);
		}
		// onSelected runs even when neither button closed the popup, and then receives false.
		if (onSelected != null)
			onSelected(isTouchYes);
	}
	
	protected void TouchYesButton()
	{
		if (IsClosing)
			return;
		
		isTouchYes = true;
		Close();
	}
	
	protected void TouchNoButton()
	{
		if (IsClosing)
			return;
		
		isTouchNo = true;
		Close();
	}
}
