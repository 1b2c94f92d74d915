/*
 * Runs the league tutorial: ShowTutorial disables the back button of the given TodaysMatch,
 * registers one handler per click with TutorialManager, and waits. Each handler shows an
 * LdbMessage text by id, and some also set or hide image slot 0. Finalize, registered last, puts a
 * frame and arrow on the banner chosen by TodaysMatchAdversaryBannerGenerator, freezes scrolling
 * and turns the back button back on; DestroyFrame removes that frame.
 */
using UnityEngine;

public class TodaysMatchTutorial : MonoBehaviour {
	private TodaysMatch todays_match;
	/// <summary>
	/// Set by Finalize and destroyed by DestroyFrame.
	/// </summary>
	public GameObject frame{get; private set;}

	private void ShowTutorial(TodaysMatch _todays_match) {
		todays_match = _todays_match;
		// A null TodaysMatch is allowed; the back button is then left alone here and in Finalize.
		if(null != todays_match) {
			todays_match.EnableBackButton(false);
		}

		// Registration order: 137, 138, 240, 140, 141, 142, 242, then Finalize.
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Message137));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Message138));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Message240));

		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Message140));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Message141));
		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Message142));

		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Message242));

		TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(Finalize));
		TutorialManager.WaitForTutorial();
	}
	
	private void Message239() {
		TutorialManager.ShowImage("tut_image_league_01", 0);

		string msg = LDBManager.Instance.GetTable <LdbMessage> ().GetMessage(239);
		TutorialManager.ShowTheLargeSecretarySayingThat(msg);
	}

	private void Message137() {
		string msg = LDBManager.Instance.GetTable <LdbMessage> ().GetMessage(137);
		TutorialManager.ShowTheLargeSecretarySayingThat(msg);
	}

	private void Message138() {
		string msg = LDBManager.Instance.GetTable <LdbMessage> ().GetMessage(138);
		TutorialManager.ShowTheLargeSecretarySayingThat(msg);
	}

	private void Message240() {
		TutorialManager.ShowImage("tut_image_league_03", 0);

		string msg = LDBManager.Instance.GetTable <LdbMessage> ().GetMessage(240);
		TutorialManager.ShowTheLargeSecretarySayingThat(msg);
	}

	private void Message140() {
		TutorialManager.ShowImage("tut_image_league_04", 0);

		string msg = LDBManager.Instance.GetTable <LdbMessage> ().GetMessage(140);
		TutorialManager.ShowTheLargeSecretarySayingThat(msg);
	}

	private void Message141() {
		TutorialManager.ShowImage("tut_image_league_05", 0);

		string msg = LDBManager.Instance.GetTable <LdbMessage> ().GetMessage(141);
		TutorialManager.ShowTheLargeSecretarySayingThat(msg);
	}

	private void Message142() {
		// Clears image slot 0, which Message240, Message140 and Message141 filled in turn.
		TutorialManager.HideImage(0);

		string msg = LDBManager.Instance.GetTable <LdbMessage> ().GetMessage(142);
		TutorialManager.ShowTheLargeSecretarySayingThat(msg);
	}

	private void Message242() {
		string msg = LDBManager.Instance.GetTable <LdbMessage> ().GetMessage(242);
		TutorialManager.ShowTheLargeSecretarySayingThat(msg);
	}
	
	/// <summary>
	/// Sets the frame's world position first, then a local z of -5, so the frame ends up over the
	/// target banner, 5 units in front.
	/// </summary>
	private void Finalize() {
		GameObject framePrefab = (GameObject)Resources.Load ("Prefabs/UI_Parts/Tutorial/Frame");
		frame = Object.Instantiate(framePrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// Parenting to this object makes the local z set below relative to it.
		frame.transform.parent = transform;

		GameObject banner = GetComponent<TodaysMatchAdversaryBannerGenerator>().GetFrameTargetBanner();
		frame.transform.position = banner.transform.position;
		frame.transform.localPosition = new Vector3(frame.transform.localPosition.x, frame.transform.localPosition.y, -5f);
		// Tells the frame's BannerIndicator which banner it marks.
		frame.GetComponent<BannerIndicator>().targetBanner = banner;
		frame.transform.localScale = Vector3.one;


		TutorialManager.FinalizeTutorial();

		GameObject arrowPrefab = (GameObject)Resources.Load ("Prefabs/UI_Parts/Tutorial/KyochoArrow");
		GameObject arrow = Object.Instantiate(arrowPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// The arrow is a child of the frame, placed 100 units above it and turned 180 degrees
		// about z.
		arrow.transform.parent = frame.transform;
		arrow.transform.localPosition = new Vector3(0f, 100f, 0f);
		arrow.transform.localScale = Vector3.one;
		arrow.transform.rotation = Quaternion.Euler(0f, 0f, 180f);

		// Dragging of the banner list is switched off, so the list cannot move while the frame
		// marks a banner.
		GetComponent <TodaysMatchAdversaryBannerGenerator>().scrollPanel.GetComponent <UIDraggablePanel>().enabled = false;

		if(null != todays_match) {
			todays_match.EnableBackButton(true);
		}
	}

	private void DestroyFrame() {
		Object.Destroy(frame);
	}
}
