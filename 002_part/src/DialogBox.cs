/*
 * Forwards dialog button presses to a single onClickButton callback as ButtonId values, and the
 * Escape key plays the cancel sound and acts as Cancel. Only OK also hides the dialog, and only
 * when a callback is set. Cancel and Next leave hiding to the callback.
 */
using UnityEngine;

public	class	DialogBox:MonoBehaviour
{
	public	delegate	void	OnClickButton(int buttonId);

	public	enum	ButtonId
	{
		OK = 0,
		CANCEL,
		NEXT,
	}


	public OnClickButton	onClickButton;


	void	Update()
	{
		if( Input.GetKeyDown(KeyCode.Escape) ){
			SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
			OnClickCancel();
		}

	}

	//---------------------
	//	OK
	//---------------------
	void	OnClickOK()
	{
		if( onClickButton != null ){
			onClickButton((int)ButtonId.OK);
			Dismiss();
		}
	}
	//---------------------
	//	Cancel
	//---------------------
	void	OnClickCancel()
	{
		if( onClickButton != null ){
			onClickButton((int)ButtonId.CANCEL);
		}
	}
	//---------------------
	//	Next
	//---------------------
	void	OnClickNext()
	{
		if( onClickButton != null ){
			onClickButton((int)ButtonId.NEXT);
		}
	}

	public void	Show()
	{
		gameObject.SetActive(true);
	}

	public	void	Dismiss()
	{
		gameObject.SetActive(false);
	}
}
