/*
 * A screen for linking Facebook and Twitter accounts, with a one-time post for each service.
 * OnEnable and OnDisable add and remove the Prime31 event handlers. Start shows each service as
 * linked or not, and shows a post button only when the service is logged in and its auth flag is
 * 0. Tapping an icon logs in behind a connecting popup. When linking completes, the code either
 * opens the posting popup (flag 0) or shows a finished message. A finished post sets the flag to
 * 1. A canceled post asks whether to give up or reopen the popup.
 */
using UnityEngine;
using System.Collections;

public class ui_sns_renkei : SeqBase
{
	public UILabel upperLabel;
	public GameObject facebookIcon;
	public UISprite facebookIconCheckmark;
	public SwitchableButton facebookPostButton;
	public GameObject twitterIcon;
	public UISprite twitterIconCheckmark;
	public SwitchableButton twitterPostButton;

	public string TEXT_AUTHENTICATION_IS_FINISH;

	/// <summary>
	/// Set only by a tap on the Facebook icon, so the next session-opened event continues on to the
	/// publish-permission step.
	/// </summary>
	private bool facebookLogining = false;
	/// <summary>
	/// These flags mark which service's post is in progress. OnPostingFinished and the warning
	/// handlers read them.
	/// </summary>
	private bool facebookPosting = false;
	private bool twitterPosting = false;
	/// <summary>
	/// Holds at most one connecting popup; ShowConnectingPopup and DismissConnectingPopup keep this
	/// single instance.
	/// </summary>
	private GameObject connectingPopup = null;
	
	public ui_sns_renkei()
	{
	}

	void OnEnable()
	{
		Prime31.FacebookManager.sessionOpenedEvent += FacebookSessionOpenedEvent;
		Prime31.FacebookManager.loginFailedEvent += FacebookLoginFailedEvent;
		Prime31.FacebookManager.preLoginSucceededEvent += FacebookReauthorizationSucceededEvent;
		// On a failed login, both this handler and FacebookLoginFailedEvent run, and each only
		// dismisses the connecting popup.
		Prime31.FacebookManager.loginFailedEvent += FacebookReauthorizationFailedEvent;

		Prime31.TwitterManager.loginSucceededEvent += TwitterLoginDidSucceedEvent;
		Prime31.TwitterManager.loginFailedEvent += TwitterLoginFailedEvent;
		Prime31.TwitterManager.requestDidFinishEvent += TwitterRequestSucceededEvent;
		Prime31.TwitterManager.requestDidFailEvent += TwitterRequestFailedEvent;
	}

	void OnDisable()
	{
		// Remove all the event handlers
		Prime31.FacebookManager.sessionOpenedEvent -= FacebookSessionOpenedEvent;
		Prime31.FacebookManager.loginFailedEvent -= FacebookLoginFailedEvent;
		Prime31.FacebookManager.preLoginSucceededEvent -= FacebookReauthorizationSucceededEvent;
		Prime31.FacebookManager.loginFailedEvent -= FacebookReauthorizationFailedEvent;

		Prime31.TwitterManager.loginSucceededEvent -= TwitterLoginDidSucceedEvent;
		Prime31.TwitterManager.loginFailedEvent -= TwitterLoginFailedEvent;
		Prime31.TwitterManager.requestDidFinishEvent -= TwitterRequestSucceededEvent;
		Prime31.TwitterManager.requestDidFailEvent -= TwitterRequestFailedEvent;
	}

	void Start()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		on_back_button = TouchBackButton;

		LdbReward ldb = LDBManager.Instance.GetTable<LdbReward>();
		upperLabel.text = string.Format(upperLabel.text, ldb.sns_renkei_bonus_gb_num);

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();

		bool isFacebookLoggIn = FbManager.Instance.isLoggedIn();
		facebookIcon.GetComponent<BoxCollider>().enabled = !isFacebookLoggIn;
		facebookIcon.GetComponent<UIButton>().enabled = !isFacebookLoggIn;
		facebookIconCheckmark.enabled = isFacebookLoggIn;

		// The post button stays only when the service is logged in and its flag is still 0.
		if (!isFacebookLoggIn || user.auth_facebook_flag != 0) {

			facebookPostButton.Dissmiss();
		}

		bool isTwitterLoggIn = TwManager.Instance.isLoggedIn();
		twitterIcon.GetComponent<BoxCollider>().enabled = !isTwitterLoggIn;
		twitterIcon.GetComponent<UIButton>().enabled = !isTwitterLoggIn;
		twitterIconCheckmark.enabled = isTwitterLoggIn;

		if (!isTwitterLoggIn || user.auth_twitter_flag != 0) {
			
			twitterPostButton.Dissmiss();
		}
	}
	
	void TouchBackButton()
	{
		// Taps are ignored while a sequence change is under way.
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}

		TouchBack();
	}

	void TouchFacebookIcon()
	{
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}

		FbManager.Instance.Login();
		facebookLogining = true;

		ShowConnectingPopup();
	}

	void TouchTwitterIcon()
	{
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}

		TwManager.Instance.Login();

		ShowConnectingPopup();
	}

	void TouchFacebookPostButton()
	{
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		facebookPosting = true;
		CreatePostingPopup(ui_popup_posting.SnsType.Facebook);
	}
	
	void TouchTwitterPostButton()
	{
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}
		twitterPosting = true;
		CreatePostingPopup(ui_popup_posting.SnsType.Twitter);
	}
	
	void FacebookSessionOpenedEvent()
	{
		if (facebookLogining){
			facebookLogining = false;

			ShowConnectingPopup();

			// When this call returns false, the success handler runs at once instead of waiting
			// for preLoginSucceededEvent.
			if (!FbManager.Instance.ReauthorizeWithPublishPermissions()) {

				FacebookReauthorizationSucceededEvent();
			}

		} else {

			// A session that opens without a tap on the Facebook icon only dismisses the
			// connecting popup.
			DismissConnectingPopup();
		}
	}
	
	void FacebookLoginFailedEvent(Prime31.P31Error error)
	{
		DismissConnectingPopup();
	}
	
	void FacebookReauthorizationSucceededEvent()
	{
		DismissConnectingPopup();
		
		if (FbManager.Instance.isLoggedIn()) {

			facebookIcon.GetComponent<BoxCollider>().enabled = false;
			facebookIcon.GetComponent<UIButton>().enabled = false;
			facebookIconCheckmark.enabled = true;

			LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
			// Flag 0 means no linking post has been made yet. In that case the post button is
			// shown and the posting popup opens at once.
			if (user.auth_facebook_flag == 0) {
				facebookPosting = true;

				facebookPostButton.Show ();
				CreatePostingPopup(ui_popup_posting.SnsType.Facebook);

			} else {

				GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
				obj.GetComponent<ui_popup_message>().message.text = TEXT_AUTHENTICATION_IS_FINISH;
				obj.GetComponent<ResizePopup>().SizeToFit();
			}
		}
	}
	
	void FacebookReauthorizationFailedEvent(Prime31.P31Error error)
	{
		DismissConnectingPopup();
	}

	/// <summary>
	/// There are two overloads with the same body; the one matching the event's delegate type is
	/// bound in OnEnable.
	/// </summary>
	void TwitterLoginDidSucceedEvent()
	{
		ShowConnectingPopup();
		// A finished configuration request arrives through requestDidFinishEvent.
		// TwitterRequestSucceededEvent treats that as completing the Twitter link.
		TwManager.Instance.GetConfiguration();
	}

	void TwitterLoginDidSucceedEvent(string username)
	{
		ShowConnectingPopup();
		TwManager.Instance.GetConfiguration();
	}

	void TwitterLoginFailedEvent(string error)
	{
		DismissConnectingPopup();
	}
	
	void TwitterRequestSucceededEvent(object result)
	{
		DismissConnectingPopup();

		// Results are ignored while a Twitter post is in progress. A dictionary without an
		// "errors" key counts as a successful link.
		if (!twitterPosting && result != null) {
			
			System.Collections.IDictionary dict = (System.Collections.IDictionary)result;

			if (!dict.Contains("errors")) {

				twitterIcon.GetComponent<BoxCollider>().enabled = false;
				twitterIcon.GetComponent<UIButton>().enabled = false;
				twitterIconCheckmark.enabled = true;

				LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
				if (user.auth_twitter_flag == 0) {
					twitterPosting = true;

					twitterPostButton.Show ();
					CreatePostingPopup(ui_popup_posting.SnsType.Twitter);

				} else {

					GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
					obj.GetComponent<ui_popup_message>().message.text = TEXT_AUTHENTICATION_IS_FINISH;
					obj.GetComponent<ResizePopup>().SizeToFit();
				}
			}
		}
	}

	void TwitterRequestFailedEvent(string error)
	{
		DismissConnectingPopup();
	}

	void OnPostingFinished()
	{
		// Facebook is checked first, so only one flag is cleared per finished post.
		if (facebookPosting) {
			
			LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
			// The flag is set on the local LdbUser table, so Start hides this post button from now
			// on.
			user.auth_facebook_flag = 1;
			facebookPostButton.Dissmiss();
			facebookPosting = false;

		} else if (twitterPosting) {
			
			LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
			user.auth_twitter_flag = 1;	
			twitterPostButton.Dissmiss();
			twitterPosting = false;
		}
	}

	void OnPostingCanceled()
	{
		// The Yes and No buttons call back into this object by method name.
		GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_sns_renkei_warning", new Vector3(0, 0, -10), this);
		YesNoButtonPopup button = obj.GetComponent<YesNoButtonPopup>();
		button.target = this.gameObject;
		button.yesFunctionName = "TouchWarningYesButton";
		button.noFunctionName = "TouchWarningNoButton";
	}

	void TouchWarningYesButton()
	{
		// Yes gives up both pending posts; the post buttons stay visible.
		facebookPosting = false;
		twitterPosting = false;
	}

	void TouchWarningNoButton()
	{
		// No reopens the posting popup for whichever service is still pending.
		if (facebookPosting) {

			CreatePostingPopup(ui_popup_posting.SnsType.Facebook);

		} else if (twitterPosting) {

			CreatePostingPopup(ui_popup_posting.SnsType.Twitter);
		}
	}

	void CreatePostingPopup(ui_popup_posting.SnsType type)
	{
		GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_posting", new Vector3(0, 0, -10), this);
		// The callbacks are set before InitSns so they are in place before any post can happen.
		obj.GetComponent<ui_popup_posting>().onPostingFinished = OnPostingFinished;
		obj.GetComponent<ui_popup_posting>().onPostingCanceled = OnPostingCanceled;
		obj.GetComponent<ui_popup_posting>().InitSns(type);
	}

	void ShowConnectingPopup()
	{
		if (connectingPopup == null) {

			connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), this);
		}
	}

	void DismissConnectingPopup()
	{
		if (connectingPopup != null) {

			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}
	}


	void OnApplicationPause(bool pause)
	{
		// When the app resumes, any connecting popup is closed, even if no login or request event
		// has arrived.
		if (!pause) {

			DismissConnectingPopup();
		}
	}
}
