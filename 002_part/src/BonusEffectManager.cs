/*
 * Sequences a bonus presentation screen. Start slides the title in, and the title tween's finish
 * callbacks then drive ShowPrize and TitleGoOut on this object. ShowPrize spawns the effect camera
 * and the prize. TitleGoOut sends the title off and lifts the prize and sparkle. ShowComment then
 * fills the comment and adds the SNS and Next buttons, and TouchNextButton destroys the spawned
 * objects and restores the header input. The shared fields title, prize and effectCamera are also
 * rewritten by subclasses when skipping, and the SNS handlers hide the screen until
 * ReturnFromSNSPopup.
 */
using UnityEngine;

public class BonusEffectManager : SeqBase {
	protected LdbReward.PostType postType;
	public GameObject target;
	public GameObject snsButtonsPrefab;
	public GameObject nextButtonPrefab;
	public GameObject prizePrefab;
	public GameObject effectCameraPrefab;
	
	public GameObject title;
	public GameObject prize;
	public GameObject effectCamera;
	private GameObject snsButtons;
	private GameObject nextButton;
	private GameObject comment;
	private GameObject tapToSkip;

	virtual protected void Awake() {
		tapToSkip = transform.Find("TapToSkip").gameObject;
		// Input on the header's UI camera is turned off while the screen is up. TouchNextButton
		// turns it back on.
		GameObject.Find("ui_header(Clone)").transform.parent.GetComponent<UICamera>().enabled = false;
		snsButtons = transform.Find("SNSButtons").gameObject;
		comment = transform.Find("Comment").gameObject;
		nextButton = transform.Find("NextButton").gameObject;
	}
	
	void Start() {
		title.SendMessage( "SlideIn" );
		// BonusTitle.SlideIn finishes by calling ShowPrize, and this receiver makes that callback
		// land on this manager. SendMessage runs synchronously, so the receiver is in place before
		// the tween can finish.
		title.GetComponent<TweenPosition>().eventReceiver = gameObject;
	}
	
	void SetTarget(GameObject go) {
		target = go;
	}
	
	/// <summary>
	/// Called by the title tween when SlideIn ends. Title.Rise in turn finishes by calling
	/// TitleGoOut here.
	/// </summary>
	void ShowPrize() {
		title.SendMessage( "Rise" );
		title.GetComponent<TweenPosition>().eventReceiver = gameObject;
		
		effectCamera = Instantiate( effectCameraPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
		effectCamera.SendMessage( "ScaleUp" );
		
		prize = Instantiate( prizePrefab, Vector3.zero, Quaternion.identity ) as GameObject;
		// The prize forwards this manager as its event receiver to its inner Prize object.
		prize.SendMessage( "SetEventReceiver", gameObject );
		prize.SendMessage( "ScaleUp" );
	}
	
	void TitleGoOut() {
		title.SendMessage( "GoOut" );
		prize.SendMessage( "Rise" );
		effectCamera.SendMessage( "Rise" );
	}
	
	protected void ShowComment() {
		
		// Destroy defers removal to the end of the frame, so tapToSkip stays non-null for the rest
		// of the frame the first call happens in.
		if (tapToSkip != null) {
			Destroy(tapToSkip);
		}
		
		// This reaches BonusComment.SetItemName even though that method is protected, because
		// SendMessage dispatches by name.
		comment.SendMessage( "SetItemName" );
		transform.Find( "Grayout" ).GetComponent<UIButtonMessage>().enabled = false;
		
		SetNextButtonComment();
		SetNextButton();
	}
	
	protected void SetNextButtonComment() {
		GameObject tmp = Instantiate( snsButtonsPrefab, snsButtons.transform.position, Quaternion.identity ) as GameObject;
		// The copy is reparented under the placeholder and reset to zero position and unit scale,
		// so it sits exactly at the placeholder.
		tmp.transform.parent = snsButtons.transform;
		tmp.transform.localPosition = Vector3.zero;
		tmp.transform.localScale = Vector3.one;
		tmp.SendMessage( "SetTarget", gameObject );
		tmp.SendMessage( "Show", postType );
	}
	
	protected void SetNextButton() {
		GameObject tmp = Instantiate( nextButtonPrefab, nextButton.transform.position, Quaternion.identity ) as GameObject;
		tmp.transform.parent = nextButton.transform;
		tmp.transform.localPosition = Vector3.zero;
		tmp.transform.localScale = Vector3.one;
		tmp.GetComponent<UIButtonMessage>().target = gameObject;
		// The button and its direct children take this screen's layer so the same camera renders
		// and hits them. Deeper descendants keep their own layer.
		tmp.layer = gameObject.layer;
		foreach(Transform n in tmp.transform) {
			n.gameObject.layer = tmp.layer;
		}
	}
	
	virtual protected void TouchNextButton() {
		// All three bonus UI roots are looked up by instance name because the prize field may
		// point at an inner child rather than the spawned root.
		GameObject obj = GameObject.Find("UI Root (AreaComp)(Clone)");
		if (obj != null) {
			Destroy(obj);
		}
		obj = GameObject.Find("UI Root (StageComp)(Clone)");
		if (obj != null) {
			Destroy(obj);
		}
		obj = GameObject.Find("UI Root (AreaClear)(Clone)");
		if (obj != null) {
			Destroy(obj);
		}
		Destroy(GameObject.Find ("EffectScreen(Clone)"));
		Destroy(prize);
		Destroy(effectCamera);
		Destroy(gameObject);
		GameObject.Find("ui_header(Clone)").transform.parent.GetComponent<UICamera>().enabled = true;
	}
	
	void OnClickFacebookButton() {
		// The screen, camera and prize are only hidden, not destroyed. ReturnFromSNSPopup shows
		// the camera and prize again but leaves this object inactive.
		gameObject.SetActive(false);
		effectCamera.SetActive(false);
		prize.SetActive(false);
		target.SendMessage("OpenSNSPopup", ui_popup_posting.SnsType.Facebook);
	}
	
	void OnClickTwitterButton() {
		gameObject.SetActive(false);
		effectCamera.SetActive(false);
		prize.SetActive(false);
		target.SendMessage("OpenSNSPopup", ui_popup_posting.SnsType.Twitter);
	}
	
	void ReturnFromSNSPopup() {
		effectCamera.SetActive(true);
		prize.SetActive(true);
	}
}
