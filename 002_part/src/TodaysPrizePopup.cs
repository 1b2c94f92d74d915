/*
 * Shows the reward items for the selected day in a popup with a close button. Closing plays the
 * cancel sound, sends ClosePopup to target when one is set, and closes the popup.
 */
using UnityEngine;

public class TodaysPrizePopup : SeqPopup {
	public GameObject target;
	public GameObject closeButtonPrefab;
	protected GameObject closeButtonPosition;
	protected GameObject items;

	private void Awake() {
		items = transform.Find ("Anchor").Find ("Panel").Find ("Items").gameObject;
		closeButtonPosition = transform.Find("Anchor").Find("Panel").transform.Find("CloseButton").gameObject;
	}

	protected override void Start() {
		base.Start ();
		SetCloseButton();
		SetInformation();
		// Sets the base popup's back-button fields, pointing on_back_button at TouchCloseButton.
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = TouchCloseButton;
	}

	protected void SetCloseButton() {
		// Instantiates the button under the CloseButton node and wires its UIButtonMessage to call
		// TouchCloseButton on this popup.
		GameObject button = Object.Instantiate(closeButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		button.transform.parent = closeButtonPosition.transform;
		button.transform.localPosition = Vector3.zero;
		button.transform.localScale = Vector3.one;
		UIButtonMessage buttonMessage = button.GetComponent <UIButtonMessage> ();
		buttonMessage.target = this.gameObject;
		buttonMessage.functionName = "TouchCloseButton";
	}

	protected virtual void SetInformation() {
		int day = TodaysMatchUIController.selectedDay;
		items.GetComponent <TodaysMatchItems> ().ShowInformationOn(day);
	}

	protected void TouchCloseButton() {
		SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
		if(null != target) {
			target.SendMessage("ClosePopup");
		}
		Close ();
	}
}
