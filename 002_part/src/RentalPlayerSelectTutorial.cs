/*
 * Runs the first-game tutorial on the rental select screen. ShowTutorial locks the hardware back
 * button and queues three click handlers for TutorialManager: message 143, then message 244, then
 * HideSecretaryAndGrayout. That last handler adds a highlight frame and arrow, disables the other
 * buttons and the footer, finalizes the tutorial and unlocks the back button. The select screens
 * call DestroyFrame when a banner or Next is tapped.
 */
using UnityEngine;

public class RentalPlayerSelectTutorial : MonoBehaviour {
	private GameObject frame;
	private RentalPlayerSelect rental_player_select;

	private void ShowTutorial(RentalPlayerSelect _rental_player_select)
	{
		this.rental_player_select = _rental_player_select;
		if (null != this.rental_player_select)
		{
			this.rental_player_select.EnableBackButton(false);
		}

		TutorialManager.AddMethodOnClick(Message143);
		TutorialManager.AddMethodOnClick(Message244);
		TutorialManager.AddMethodOnClick(HideSecretaryAndGrayout);
		TutorialManager.WaitForTutorial();
	}

	private void Message243() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(243);
		TutorialManager.ShowTheSmallSecretarySayingThat(message);
	}

	private void Message143() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(143);
		TutorialManager.ShowTheSmallSecretarySayingThat(message);
	}

	private void Message244() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(244);
		TutorialManager.ShowTheSmallSecretarySayingThat(message);
	}

	private void HideSecretaryAndGrayout() {
		// The frame sits under this object at y -70 with a 600×600 sprite, and the arrow sits 330
		// above it, rotated 180°.
		GameObject res = (GameObject)Resources.Load("Prefabs/UI_Parts/Tutorial/Frame");
		frame = Instantiate(res, Vector3.zero, Quaternion.identity) as GameObject;

		frame.transform.parent = transform;
		frame.transform.localPosition = new Vector3(0, -70, -5);
		frame.transform.localScale = Vector3.one;
		frame.transform.Find("Sprite").localScale = new Vector3(600,600,1);	

		GameObject arrowRes = (GameObject)Resources.Load("Prefabs/UI_Parts/Tutorial/KyochoArrow");
		GameObject arrow = Instantiate(arrowRes, Vector3.zero, Quaternion.identity) as GameObject;

		arrow.transform.parent = frame.transform;
		arrow.transform.localScale = Vector3.one;
		arrow.transform.localPosition = new Vector3(0,330,0);
		arrow.transform.rotation = Quaternion.Euler(0,0,180);
		GameObject.Find("NextButton").SendMessage("Disabled");

		GameObject backButton = GameObject.Find("BackButton");
		if (null != backButton)
		{
			backButton.GetComponent<UIButton>().isEnabled = false;
		}
		
		Footer.Instance.Disabled();

		TutorialManager.FinalizeTutorialNotUpdateFlag();

		if (null != this.rental_player_select)
		{
			this.rental_player_select.EnableBackButton(true);
		}
	}

	private void DestroyFrame() {
		Destroy(frame);
	}
}
