/*
 * A popup for writing and posting a message to Facebook or Twitter. The caller picks one Init
 * method, which sets the service through Init, sets the posting type and the reward id, and for
 * Twitter prefills text from TEXT_TEMPLATE. The posting button posts through FbManager or
 * TwManager and opens a connecting popup. OnSnsPostingFinish then either claims a reward through
 * LdbReward, whose callback OnRewardFinish closes the popup, or shows a failure message and leaves
 * the popup open. OnDestroy reports the outcome through onPostingFinished or onPostingCanceled.
 */
using UnityEngine;

public class ui_popup_posting : SeqPopup
{
	public enum SnsType
	{
		Facebook,
		Twitter,
	}

	public enum PostingType
	{
		AreaClear,
		AreaComp,
		StageComp,
		LeagueRankup,
		Gacha,
		Sns,
		ShareTopic,
		Invitation
	}

	public UIInput entryform;
	public UILabel lastCharCountLabel;
	public string lastCharCountTemplate;
	public GameObject[] slideObjects;
	public float slide;
	public float duration;
	/// <summary>
	/// This 140-character total is split between the typed text and the appended link in Init.
	/// </summary>
	private readonly int TWEET_COUNT_MAX = 140;
	public delegate void OnTouchButton();
	public OnTouchButton onPostingFinished;
	public OnTouchButton onPostingCanceled;
	public OnTouchButton onTouchButton;
	
	/// <summary>
	/// Indexed by (int)PostingType, so entries must follow the enum's order. The placeholders used
	/// differ per type; for example, LeagueRankup fills rank and then a stay or rankup phrase.
	/// </summary>
	public string[] TEXT_TEMPLATE;
	public string TEXT_POSTING_FAILED;
	public string TEXT_LINK_NAME;
	public string TEXT_LEAGUE_RANKUP;
	public string TEXT_LEAGUE_STAY;
	public string TEXT_WORLDTOUR;
	public string TEXT_HARDWORLDTOUR;
	public string TEXT_CUP;
	
	private SnsType snsType;
	private PostingType postingType;
	private GameObject connectingPopup;
	/// <summary>
	/// Sent with the reward request. LeagueRankup and Gacha never set it, so it stays -1 unless an
	/// earlier Init call on this popup set it.
	/// </summary>
	private int postInfoId = -1;
	private string invitationCode;
	/// <summary>
	/// These flags decide which callback OnDestroy fires; they are set just before Close.
	/// </summary>
	private bool isTouchPosting = false;
	private bool isTouchCancel = false;
	
	void Awake()
	{
		entryform.validator = EmojiValidator.Validator;
	}
	
	protected override void Start ()
	{
		base.Start ();

		// The hardware back button behaves like the cancel button.
		on_back_button = TouchCancelButton;
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		// Only one callback fires, and a successful post takes precedence over a cancel.
		if (isTouchPosting && onPostingFinished != null) {
			onPostingFinished();
		} else if (isTouchCancel && onPostingCanceled != null) {
			onPostingCanceled();
		}
	}
	
	protected void Update ()
	{
		base.Update ();

		if (snsType == SnsType.Twitter) {

			// The remaining-character count only matters for Twitter. For example, maxChars 116
			// with 20 typed characters shows 96.
			int lastCharCount = entryform.maxChars - entryform.text.Length;
			lastCharCountLabel.text = string.Format (lastCharCountTemplate, lastCharCount);
		}
	}

	public void InitAreaClear(SnsType type, string areaName, int areaId, bool isWorldtour, bool isHard=false)
	{
		Init (type);
		postingType = PostingType.AreaClear;
		postInfoId = areaId;

		entryform.text = string.Empty;
		
		if (type == SnsType.Twitter) {

			// A world tour run picks the hard or normal world tour phrase by isHard. Otherwise the
			// cup phrase is used and isHard is ignored.
			entryform.text = string.Format (TEXT_TEMPLATE [(int)postingType], 
			                                (isWorldtour) ? (isHard) ? TEXT_HARDWORLDTOUR : TEXT_WORLDTOUR : TEXT_CUP,
			                                areaName);
		}
	}

	public void InitAreaComp(SnsType type, string areaName, int areaId, bool isWorldtour, bool isHard = false)
	{
		Init (type);
		postingType = PostingType.AreaComp;
		postInfoId = areaId;
		if (type == SnsType.Twitter) {

			entryform.text = string.Format (TEXT_TEMPLATE [ (int)postingType], 
			                                (isWorldtour) ? (isHard) ? TEXT_HARDWORLDTOUR : TEXT_WORLDTOUR : TEXT_CUP,
			                                areaName);
		}
	}

	public void InitStageComp(SnsType type, string stageName, int areaId, int stageId, bool isWorldtour, bool isHard = false)
	{
		Init (type);
		postingType = PostingType.StageComp;
		// Packs area and stage into one id. For example, area 3 stage 7 gives 307; ids stay
		// distinct only while stageId is below 100.
		postInfoId = areaId * 100 + stageId;

		entryform.text = string.Empty;
		
		if (type == SnsType.Twitter) {

			entryform.text = string.Format (TEXT_TEMPLATE [(int)postingType], 
			                                (isWorldtour) ? (isHard) ? TEXT_HARDWORLDTOUR : TEXT_WORLDTOUR : TEXT_CUP,
			                                stageName);
		}
	}

	public void InitLeagueRankup(SnsType type, int rank, bool isRankTop = false)
	{
		Init (type);
		postingType = PostingType.LeagueRankup;

		entryform.text = string.Empty;
		
		if (type == SnsType.Twitter) {

			entryform.text = string.Format (TEXT_TEMPLATE [(int)postingType], 
			                                rank, (isRankTop) ? TEXT_LEAGUE_STAY : TEXT_LEAGUE_RANKUP);
		}
	}

	public void InitGacha(SnsType type, string playerName, int rarity)
	{
		Init (type);
		postingType = PostingType.Gacha;

		entryform.text = string.Empty;
		
		if (type == SnsType.Twitter) {

			entryform.text = 
				string.Format (TEXT_TEMPLATE [(int)postingType], rarity, playerName);
		}
	}
	
	public void InitSns(SnsType type)
	{
		Init (type);
		postingType = PostingType.Sns;

		entryform.text = string.Empty;
		
		if (type == SnsType.Twitter) {

			entryform.text = TEXT_TEMPLATE [(int)postingType];
		}
	}

	public void InitShareTopic(SnsType type, string message, int informationId)
	{
		Init (type);
		postingType = PostingType.ShareTopic;
		postInfoId = informationId;
		entryform.text = message;
		// ShareTopic and Invitation keep the given message for Twitter only; Facebook starts with
		// an empty form.
		if (snsType == SnsType.Facebook) {

			entryform.text = string.Empty;
		}
	}

	public void InitInvitation(SnsType type, string message, string _invitationCode)
	{
		Init (type);
		postingType = PostingType.Invitation;
		invitationCode = _invitationCode;
		entryform.text = message;
		if (snsType == SnsType.Facebook) {

			entryform.text = string.Empty;
		}
	}
	
	private void Init(SnsType type)
	{
		snsType = type;
		if (snsType == SnsType.Facebook) {

			lastCharCountLabel.enabled = false;
			// Facebook hides the counter and sets maxChars to 0.
			entryform.maxChars = 0;
			return;
		}
		if (snsType == SnsType.Twitter) {

			lastCharCountLabel.enabled = true;
			// Reserves ShortUrlLength plus one more character of the 140 for the link added in
			// TouchPostingButton. For example, ShortUrlLength 23 gives 140 - 23 - 1 = 116.
			entryform.maxChars = TWEET_COUNT_MAX - TwManager.Instance.ShortUrlLength - 1;
		}
	}
	
	void TouchPostingButton()
	{
		// Taps are ignored while the popup is closing.
		if (IsClosing) {
			return;
		}

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			
			WarningManager.Instance.SetDelegate(null, -1);
			WarningManager.Instance.PopupWarningWithoutUserID("ネットワークに接続できません。", true);
			return; 
		}

		// Text made only of whitespace counts as empty and is rejected.
		if (string.IsNullOrEmpty(entryform.text.Trim())) {
			
			WarningManager.Instance.SetDelegate(null, -1);
			WarningManager.Instance.PopupWarningWithoutUserID("投稿をする際は一文字以上入力して投稿してください。", true);
			return; 
		}
		
		string link = string.Empty;
		// Invitations link the invite URL plus the code. Otherwise the store link is chosen by
		// whether the device or the install comes from Amazon.
		if (postingType == PostingType.Invitation) {

			link = UrlInfo.INVITE + invitationCode;
			
		} else if (AmazonIAPBinding.isAmazonDevice() || AmazonIAPBinding.isInstalledFromAmazon()) {

			link = UrlInfo.STORE_AMAZON;

		} else {

			link = UrlInfo.STORE;
		}

		// Only the Twitter message gets the link, on a line after the typed text. Facebook posts
		// the text alone.
		if (snsType == SnsType.Facebook) {

			FbManager.Instance.onPostFinish = OnSnsPostingFinish;
			FbManager.Instance.PostMessage(entryform.text);

		} else if (snsType == SnsType.Twitter) {

			System.Text.StringBuilder message = new System.Text.StringBuilder();
			message.AppendLine(entryform.text);
			message.AppendLine(link);

			TwManager.Instance.onPostFinish = OnSnsPostingFinish;
			TwManager.Instance.PostMessage(message.ToString());
		}

		// Kept so that OnSnsPostingFinish or OnRewardFinish can close it. It opens 3 units lower
		// in z than this popup.
		connectingPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting", 
		                                               new Vector3(0, 0, this.transform.localPosition.z - 3),
		                                               this);
	}
	
	void TouchCancelButton()
	{
		if (IsClosing) {
			return;
		}
		// Set before Close so that OnDestroy calls onPostingCanceled.
		isTouchCancel = true;
		if (onTouchButton != null) {
			
			onTouchButton();
		}

		Close();
	}
	
	void OnSnsPostingFinish(string error, object result)
	{
		// On success, closing waits until the reward step calls OnRewardFinish.
		if (string.IsNullOrEmpty(error)) {
			
			AddReward();
			
		} else {

			// On failure, the connecting popup is closed and an error message is shown. This popup
			// stays open so the user can post again.
			if (connectingPopup) {

				connectingPopup.GetComponent<SeqPopup>().Close();
			}
			GameObject obj = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message", 
			                                              new Vector3(0, 0, this.transform.localPosition.z - 3),
			                                              this);
			obj.GetComponent<ui_popup_message>().message.text = TEXT_POSTING_FAILED;
			obj.GetComponent<ResizePopup>().SizeToFit();
		}
	}
	
	void OnRewardFinish()
	{
		if (connectingPopup) {

			connectingPopup.GetComponent<SeqPopup>().Close();
		}
		// Set before Close so that OnDestroy calls onPostingFinished.
		isTouchPosting = true;
		if (onTouchButton != null) {

			onTouchButton();
		}
		Close();
	}
	
	void OnSelect(bool selected)
	{
		if (selected) {

			// When selected, each slide object tweens to y = slide over duration. When deselected,
			// it tweens back to y = 0.
			foreach (GameObject obj in slideObjects) {

				Vector3 p = obj.transform.localPosition;
				p.y = slide;
				TweenPosition.Begin(obj, duration, p);	
			}
			
		} else {

			foreach (GameObject obj in slideObjects) {

				Vector3 p = obj.transform.localPosition;
				p.y = 0.0f;
				TweenPosition.Begin(obj, duration, p);	
			}

		}
	}
	
	void AddReward()
	{
		LdbReward ldb = LDBManager.Instance.GetTable<LdbReward>();

		// Set before any branch so that every reward path, including the direct call for
		// invitations, ends in OnRewardFinish.
		ldb.onRewardFinish = OnRewardFinish;

		// Invitations earn no reward and finish at once.
		if (postingType == PostingType.Invitation) {
			
			OnRewardFinish();
			return;
		}

		// A general SNS post claims the link reward for the service used, not a post reward.
		if (postingType == PostingType.Sns) {
			
			ldb.SnsRenkei((snsType == SnsType.Facebook) ? 
			              LdbReward.RewardRequireId.SNS_RENKEI_FB : LdbReward.RewardRequireId.SNS_RENKEI_TW);
			return;
		}

		switch (postingType)
		{
		case PostingType.AreaClear:
			ldb.SnsPost(LdbReward.PostType.AreaClear, postInfoId);
			break;
		case PostingType.AreaComp:
			ldb.SnsPost(LdbReward.PostType.AreaComplete, postInfoId);
			break;
		case PostingType.StageComp:
			ldb.SnsPost(LdbReward.PostType.StageComplete, postInfoId);
			break;
		case PostingType.LeagueRankup:
			ldb.SnsPost(LdbReward.PostType.LeagueClassUp, postInfoId);
			break;
		case PostingType.Gacha:
			ldb.SnsPost(LdbReward.PostType.Gacha, postInfoId);
			break;
		case PostingType.ShareTopic:
			ldb.SnsPost(LdbReward.PostType.ShareNews, postInfoId);
			break;
		// Invitation and Sns have already returned above, so every other enum value has a case.
		default:
			break;
		}
	}
}
