/*
 * Runs the invitation-code screen. Awake opens a connecting popup, and Start disables the four
 * share buttons and starts two separate requests, one for the player's invite code and one for the
 * invite table. Each path sets its own flag and calls FinishGetInfo, which closes the popup only
 * when both are set, whatever order they finish in. The share handlers build a message from
 * TEXT_INVITATION_TEMPLATE and the code in the label, then show a posting popup or open a URL.
 */
using System.Text;
using UnityEngine;

public class ui_invitaion_viewcode : SeqBase
{
	public UILabel invitationCodeLabel;
	public UILabel invitationMessageLabel;
	public UIButton facebookButton;
	public UIButton twitterButton;
	public UIButton lineButton;
	public UIButton mailButton;

	public InvitationBonusBannerManager invitationBonusBannerManager;

	public string TEXT_INVITATION_TEMPLATE;
	public string TEXT_MAIL_SUBJECT;

	private GameObject connectingPopup;
	private bool isFinishGetInviteCode;
	private bool isFinishGetInviteInfo;

	void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		on_back_button = TouchBackButton;

		connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
			"ui_popup_connecting",
			new Vector3(0.0f, 0.0f, -10.0f),
			this);
	}

	void Start()
	{
		// The buttons stay off until the code arrives, because every share handler reads the code
		// from invitationCodeLabel.
		facebookButton.isEnabled = false;
		twitterButton.isEnabled = false;
		lineButton.isEnabled = false;
		mailButton.isEnabled = false;

		var atom = AtomManager.Instance;
		atom.GetInviteCode(OnFinishGetInviteCode);

		LdbInvite table = LDBManager.Instance.GetTable<LdbInvite>();
		table.onGetInfoFinish = OnGetInfoFinish;
		table.StartGetInviteInfo();
	}

	void OnFinishGetInviteCode(string code)
	{
		invitationCodeLabel.text = code;
		// Facebook and Twitter are enabled only for a logged-in account, while LINE and mail need
		// no login.
		facebookButton.isEnabled = FbManager.Instance.isLoggedIn();
		twitterButton.isEnabled = TwManager.Instance.isLoggedIn();
		lineButton.isEnabled = true;
		mailButton.isEnabled = true;
		isFinishGetInviteCode = true;
		FinishGetInfo();
	}

	void OnGetInfoFinish()
	{
		invitationMessageLabel.gameObject.SetActive(true);
		// The banner manager's callback sets isFinishGetInviteInfo, so the popup also waits for
		// the banners to be built.
		invitationBonusBannerManager.onInitialized = OnInvitationBonusBannerInitialized;
		invitationBonusBannerManager.Init();
	}

	void OnInvitationBonusBannerInitialized()
	{
		isFinishGetInviteInfo = true;
		FinishGetInfo();
	}

	void FinishGetInfo()
	{
		// Both flags must be true; the first callback to finish returns here without closing
		// anything.
		if (isFinishGetInviteCode && isFinishGetInviteInfo)
		{
			if (connectingPopup != null)
			{
				connectingPopup.GetComponent<SeqPopup>().Close();
			}
		}
	}

	private void TouchBackButton()
	{
		if( SequenceManager.Instance.IsChanging() )
			return;
		
		// Goes back to the previous screen unless that was ui_pre_mypage, in which case it changes
		// to ui_etc_top.
		if( SequenceManager.Instance.PrebPrefabName != "ui_pre_mypage" )
		{
			TouchBack();
		}
		else
		{
			ChangeSequence("ui_etc_top", false, true);
		}
	}

	void TouchFacebookButton()
	{
		if( SequenceManager.Instance.IsChanging() )
			return;
		
		var rewardTable = LDBManager.Instance.GetTable<LdbReward>();
		var reward = rewardTable.invited_reward;
		// Only the Facebook path formats the template with the invited reward's name; Twitter
		// passes it unformatted.
		string message = string.Format(TEXT_INVITATION_TEMPLATE, reward.name);
		
		var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_posting", new Vector3 (0f, 0f, -10f), this);
		var popupScript = popup.GetComponent<ui_popup_posting>();
		popupScript.InitInvitation(ui_popup_posting.SnsType.Facebook, message, invitationCodeLabel.text);
	}

	void TouchTwitterButton()
	{
		if( SequenceManager.Instance.IsChanging() )
			return;
		
		string message = TEXT_INVITATION_TEMPLATE;
		
		var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_posting", new Vector3 (0f, 0f, -10f), this);
		var popupScript = popup.GetComponent<ui_popup_posting>();
		popupScript.InitInvitation(ui_popup_posting.SnsType.Twitter, message, invitationCodeLabel.text);
	}

	void TouchLineButton()
	{
		if( SequenceManager.Instance.IsChanging() )
			return;

		var inviteMessage = new StringBuilder();
		inviteMessage.AppendLine(TEXT_INVITATION_TEMPLATE);
		inviteMessage.AppendLine(UrlInfo.INVITE + invitationCodeLabel.text);

		// The two lines, template and then invite URL plus code, are escaped as one string and
		// appended to the LINE URL.
		string s = WWW.EscapeURL(inviteMessage.ToString());
		Application.OpenURL(UrlInfo.LINE + s);
	}
	
	void TouchMailButton()
	{
		if( SequenceManager.Instance.IsChanging() )
			return;

		string subject = WWW.EscapeURL(TEXT_MAIL_SUBJECT);

		var inviteMessage = new StringBuilder();
		inviteMessage.AppendLine(TEXT_INVITATION_TEMPLATE);
		inviteMessage.AppendLine(UrlInfo.INVITE + invitationCodeLabel.text);

		string body = WWW.EscapeURL(inviteMessage.ToString());
		// Subject and body are escaped separately, so characters such as & or ? in them stay
		// inside their own mailto field.
		Application.OpenURL("mailto:?subject=" + subject + "&body=" + body);
	}
}
