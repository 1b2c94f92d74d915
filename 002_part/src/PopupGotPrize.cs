/*
 * Popup that shows earned prizes. Start puts a close button under Anchor/Panel/CloseButton and
 * routes both that button and the hardware back button to Close. Destroying the popup calls the
 * optional onFinish callback.
 */
using UnityEngine;

public class PopupGotPrize : SeqPopup
{
	GameObject closeButtonPosition;
	GameObject items;

	public PopupGotPrize.OnFinish onFinish;

	public GameObject closeButtonPrefab;

	public delegate void OnFinish();

	void Awake()
	{
		// Runs in Awake so the anchor exists before Start uses it in SetCloseButton.
		closeButtonPosition = transform.Find("Anchor").Find("Panel").transform.Find("CloseButton").gameObject;
	}

	void OnDestroy()
	{
		base.OnDestroy();
		if (onFinish != null) {
			onFinish ();
		}
	}

	protected override void Start()
	{
		base.Start();

		SetCloseButton();

		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = TouchCloseButton;
	}


	private void SetCloseButton()
	{
		GameObject close = Instantiate(closeButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		close.transform.parent = closeButtonPosition.transform;
		close.transform.localPosition = Vector3.zero;
		close.transform.localScale = Vector3.one;

		UIButtonMessage button = close.GetComponent<UIButtonMessage>();
		button.target = gameObject;
		// UIButtonMessage calls the method by this string, so renaming TouchCloseButton stops the
		// button from working.
		button.functionName = "TouchCloseButton";
	}

	private void TouchCloseButton()
	{
		Close();
	}
}
