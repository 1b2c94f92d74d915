/*
 * Runs the area-select tutorials by queuing click callbacks on TutorialManager: each callback
 * shows a stored message with the large secretary, and the last one in each queue hides the
 * overlay or finalizes. The Show methods keep the passed area select in a field and call AddChild
 * on it, and the closing callback calls RemoveChild on that same object, so a Show call must come
 * before its closer. Variants ending in 2 do the same against WorldtourAreaSelect2.
 */
using UnityEngine;

public class WorldtourAreaSelectTutorial : MonoBehaviour {
	
	/// <summary>
	/// Loaded once in Awake; HideSecretary instantiates it, so Awake must have run first.
	/// </summary>
	GameObject framePrefab;
	GameObject frame;
	/// <summary>
	/// Set by the HideSecretaryAndImage methods and read by HideSecretary to place the frame, so
	/// HideSecretary needs it set first.
	/// </summary>
	GameObject targetBanner;
	
	/// <summary>
	/// Held from a Show call until its closing callback so the callback can call RemoveChild on the
	/// same object; when null, both AddChild and RemoveChild are skipped.
	/// </summary>
	WorldtourAreaSelect wt_area_select;
	WorldtourAreaSelect2 wt2_area_select;

	//------------------------------------------
	// MonoBehaviour functions

	void Awake () {
		framePrefab = Resources.Load ("Prefabs/UI_Parts/Tutorial/Frame") as GameObject;
	}


	//------------------------------------------

	void ShowTutorial ( WorldtourAreaSelect _wt_area_select ) {
		wt_area_select = _wt_area_select;
		if( null != wt_area_select ) {
			wt_area_select.AddChild();
		}

		// Callbacks run in click order: image and message 131, then message 132, then the closer
		// that hides them.
		TutorialManager.AddMethodOnClick( Message131 );
		TutorialManager.AddMethodOnClick( Message132 );
		TutorialManager.AddMethodOnClick( HideSecretaryAndImage );
		TutorialManager.WaitForTutorial();
	}

	void ShowTutorial ( WorldtourAreaSelect2 _wt_area_select ) {
		wt2_area_select = _wt_area_select;
		if( null != wt2_area_select ) {
			wt2_area_select.AddChild();
		}
		
		TutorialManager.AddMethodOnClick( Message131 );
		TutorialManager.AddMethodOnClick( Message132 );
		TutorialManager.AddMethodOnClick( HideSecretaryAndImage2 );
		TutorialManager.WaitForTutorial();
	}

	void ShowCupTutorial ( WorldtourAreaSelect _wt_area_select ) {
		wt_area_select = _wt_area_select;
		if( null != wt_area_select ) {
			wt_area_select.AddChild();
		}
		
		TutorialManager.AddMethodOnClick( Message135 );
		TutorialManager.AddMethodOnClick( Message238 );
		TutorialManager.AddMethodOnClick( Message136 );

		// Unlike the area-select path, the cup sequence ends with FinalizeTutorial and places no
		// frame.
		TutorialManager.AddMethodOnClick( FinalizeCupTutorial );
		TutorialManager.WaitForTutorial();
	}


	//------------------------------------------
	// Private functions

	void Message237() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(237);
		TutorialManager.ShowTheLargeSecretarySayingThat( message );
	}

	void Message135() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(135);
		TutorialManager.ShowTheLargeSecretarySayingThat( message );
	}

	void Message238() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(238);
		TutorialManager.ShowTheLargeSecretarySayingThat( message );
	}

	void Message136() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(136);
		TutorialManager.ShowTheLargeSecretarySayingThat( message );
	}

	void Message235() {
		// Image slot 0 is shown here, and the hide methods clear that same slot with HideImage(0).
		TutorialManager.ShowImage("tut_image_worldtour", 0);
		
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(235);
		TutorialManager.ShowTheLargeSecretarySayingThat( message );
	}

	void Message131() {
		TutorialManager.ShowImage("tut_image_worldtour", 0);
		
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(131);
		TutorialManager.ShowTheLargeSecretarySayingThat( message );
	}

	void Message132() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(132);
		TutorialManager.ShowTheLargeSecretarySayingThat( message );
	}

	void HideSecretaryAndImage() {
		// Reads the banner from the WorldtourAreaSelect on this object, so that component must be
		// attached here; SendMessage then reaches every component on this GameObject.
		targetBanner = GetComponent<WorldtourAreaSelect>().GetFrameTargetBanner();
		SendMessage( "InstantiatePrefab" );
		
		// Turns off input on the cup tab and back button and dims the back button sprite to 0.5
		// grey.
		GameObject.Find ("CupTab" ).GetComponent<BoxCollider>().enabled = false;
		GameObject.Find ("BackButton" ).GetComponent<BoxCollider>().enabled = false;
		GameObject.Find ("BackButton" ).GetComponentInChildren<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		
		// Footer off
		Singleton<Footer>.Instance.Disabled();
		
		TutorialManager.HideSecretary();
		TutorialManager.HideImage(0);
		TutorialManager.HideGrayout();

		if( null != wt_area_select ) {
			wt_area_select.RemoveChild();
		}
	}

	/// <summary>
	/// Same steps as HideSecretaryAndImage, but disables the HWT tab and reads the banner from
	/// WorldtourAreaSelect2.
	/// </summary>
	void HideSecretaryAndImage2() {
		targetBanner = GetComponent<WorldtourAreaSelect2>().GetFrameTargetBanner();
		SendMessage( "InstantiatePrefab" );
		
		GameObject.Find ("HWTTab" ).GetComponent<BoxCollider>().enabled = false;
		GameObject.Find ("BackButton" ).GetComponent<BoxCollider>().enabled = false;
		GameObject.Find ("BackButton" ).GetComponentInChildren<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		
		// Footer off
		Singleton<Footer>.Instance.Disabled();
		
		TutorialManager.HideSecretary();
		TutorialManager.HideImage(0);
		TutorialManager.HideGrayout();

		if( null != wt2_area_select ) {
			wt2_area_select.RemoveChild();
		}
	}

	void FinalizeCupTutorial () {
		TutorialManager.FinalizeTutorial();
		if( null != wt_area_select ) {
			wt_area_select.RemoveChild();
		}
	}

	void HideSecretary () {
		
		// Spawns the frame under this object at the banner's world position and hands it the
		// banner; scale is reset to one after parenting.
		frame = GameObject.Instantiate (framePrefab, Vector3.zero, Quaternion.identity) as GameObject;
		frame.transform.parent = transform;
		frame.transform.position = targetBanner.transform.position;
		frame.GetComponent<BannerIndicator>().targetBanner = targetBanner;
		frame.transform.localScale = Vector3.one;
		
		TutorialManager.HideSecretary();
		TutorialManager.HideGrayout();
	}

	void ShowAreaCompTutorial ( WorldtourAreaSelect _wt_area_select ) {
		wt_area_select = _wt_area_select;
		if( null != wt_area_select ) {
			wt_area_select.AddChild();
		}
		
		TutorialManager.AddMethodOnClick( Message376 );
		TutorialManager.AddMethodOnClick( Message377 );
		TutorialManager.AddMethodOnClick( Message378 );

		TutorialManager.AddMethodOnClick( FinalizeAreaCompTutorial );
		// Uses StartTutorial where the other Show methods use WaitForTutorial.
		TutorialManager.StartTutorial();
	}

	void ShowAreaCompTutorial2 ( WorldtourAreaSelect2 _wt_area_select ) {
		wt2_area_select = _wt_area_select;
		if( null != wt2_area_select ) {
			wt2_area_select.AddChild();
		}
		
		TutorialManager.AddMethodOnClick( Message376 );
		TutorialManager.AddMethodOnClick( Message377 );
		TutorialManager.AddMethodOnClick( Message378 );

		TutorialManager.AddMethodOnClick( FinalizeAreaCompTutorial2 );
		TutorialManager.StartTutorial();
	}

	void Message376() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(376);
		TutorialManager.ShowTheLargeSecretarySayingThat( message );
	}

	void Message377() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(377);
		TutorialManager.ShowTheLargeSecretarySayingThat( message );
	}

	void Message378() {
		string message = LDBManager.Instance.GetTable<LdbMessage>().GetMessage(378);
		TutorialManager.ShowTheLargeSecretarySayingThat( message );
	}

	void FinalizeAreaCompTutorial () {
		TutorialManager.FinalizeTutorial();
		if( null != wt_area_select ) {
			wt_area_select.RemoveChild();
		}
		// After the tutorial closes, Initialize is sent to every component on this GameObject.
		SendMessage ( "Initialize" );
	}

	void FinalizeAreaCompTutorial2 () {
		TutorialManager.FinalizeTutorial();
		if( null != wt2_area_select ) {
			wt2_area_select.RemoveChild();
		}
		SendMessage ( "Initialize" );
	}
}
