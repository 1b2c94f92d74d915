/*
 * Runs a click-through tutorial. ShowTutorial queues click handlers in order: messages 147, 253,
 * 148 and 254, then FinalizeTutorial, and then waits. Each message handler fetches its text from
 * LdbMessage by number and shows it through the small secretary. FinalizeTutorial ends the
 * tutorial and, if the FriendshipPointAccounting component on the same object has a button,
 * disables the next button and marks that button with a frame and an arrow.
 */
using UnityEngine;

public class FriendshipPointAccountingTutorial : MonoBehaviour {
	private void ShowTutorial () {
		// Handlers run in the order they are added, one per click.
		TutorialManager.AddMethodOnClick (Message147);
		TutorialManager.AddMethodOnClick (Message253);
		TutorialManager.AddMethodOnClick (Message148);
		TutorialManager.AddMethodOnClick (Message254);
		TutorialManager.AddMethodOnClick (FinalizeTutorial);
		TutorialManager.WaitForTutorial ();
	}

	private void Message252 () {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(252);
		TutorialManager.ShowTheSmallSecretarySayingThat (message);
	}

	//メッセージ１
	private void Message147 () {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(147);
		TutorialManager.ShowTheSmallSecretarySayingThat (message);
	}

	//メッセージ２
	private void Message253 () {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(253);
		TutorialManager.ShowTheSmallSecretarySayingThat (message);
	}

	//メッセージ３
	private void Message148 () {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(148);
		TutorialManager.ShowTheSmallSecretarySayingThat (message);
	}

	//メッセージ４
	private void Message254 () {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(254);
		TutorialManager.ShowTheSmallSecretarySayingThat (message);
	}

	//終了処理
	private void FinalizeTutorial () {
		// Both objects come from the sibling FriendshipPointAccounting component.
		GameObject tutorial_button = base.GetComponent<FriendshipPointAccounting> ().buttonObject;
		GameObject next_button = base.GetComponent<FriendshipPointAccounting> ().nextButton;
		TutorialManager.FinalizeTutorial ();
		// The tutorial has already been finalized before this check, so a missing button only
		// skips the highlight.
		if (tutorial_button == null) {
			return;
		}
		// Sent before the frame is built, so the next button is disabled while the highlight
		// points at the tutorial button.
		next_button.SendMessage("Disabled");
		if (tutorial_button != null) {
			// The frame sprite is scaled to 250 x 80 and placed at local z -5 under the button.
			GameObject frame_tutorial_folder = (GameObject)Resources.Load ("Prefabs/UI_Parts/Tutorial/Frame");
			GameObject frame_tutorial = GameObject.Instantiate (frame_tutorial_folder, Vector3.zero, Quaternion.identity) as GameObject;
			(frame_tutorial.transform.Find ("Sprite")).localScale = new Vector3 (250, 80, 1);
			frame_tutorial.transform.parent = tutorial_button.transform;
			frame_tutorial.transform.localPosition = new Vector3 (0, 0, -5);
			// The arrow is parented to the frame and sits 50 units above its centre.
			GameObject arrow_tutorial_folder = (GameObject)Resources.Load ("Prefabs/UI_Parts/Tutorial/KyochoArrow");
			GameObject arrow_tutorial = GameObject.Instantiate (arrow_tutorial_folder, Vector3.zero, Quaternion.identity) as GameObject;
			arrow_tutorial.transform.parent = frame_tutorial.transform;
			arrow_tutorial.transform.localPosition = new Vector3 (0, 50, 0);
			// Sets the world rotation after parenting, turning the arrow 180 degrees about Z.
			arrow_tutorial.transform.rotation = Quaternion.Euler(0, 0, 180);
		}
	}
}
