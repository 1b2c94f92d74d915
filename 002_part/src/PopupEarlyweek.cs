/*
 * Builds the early-week league result popup and holds its Next button back until the rank
 * animation ends. Start reads the user's league, adds the record and the league ladder under
 * placeholder objects found by name, then picks the up, stay or down layout from
 * My_class_change_status and adds the Next button. StartAnimation later sends RankUp or RankDown
 * to the ladder and starts the whiteout. canGotoNext turns true at once for Stay, or when the
 * indicator sends FinishAnimation after its tween; TouchNextButton does nothing until then.
 */
using UnityEngine;

/// <summary>
/// チーム同期 連盟結果
/// </summary>
public class PopupEarlyweek : MonoBehaviour
{
	public GameObject snsButtonsPrefab;
	public GameObject nextButtonPrefab;
	public GameObject background;
	public GameObject result;

	private GameObject leagueUI;

	private GameObject nextButtonPosition;
	private int newLeague;

	private bool canGotoNext;
	private const int UI_LAYER = 8;

	void Start ()
	{
		canGotoNext = false;
		Initialize ();
		// SendMessage calls ShowBonusGuide on every component of this object that has it, and logs
		// an error if none does.
		SendMessage ("ShowBonusGuide");
	}

	private void Initialize ()
	{
		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		newLeague = user.League_class;
		RecordInitialize ();
		LeagueUIInitialize ();
		SetInformation ();
	}

	private void SetInformation ()
	{
		LdbLeagueInfo.ClassChangeStatus status = LDBManager.Instance.GetTable<LdbLeagueInfo> ().My_class_change_status;
		// League 1 has nothing below it, so an Up there is shown as Stay. StartAnimation repeats
		// this check so the text and the animation agree.
		if (newLeague == 1 && status == LdbLeagueInfo.ClassChangeStatus.Up) {
			status = LdbLeagueInfo.ClassChangeStatus.Stay;
		}

		// A status other than Up, Stay or Down sets no status text, but the Next button is still
		// added.
		switch (status) {
		case LdbLeagueInfo.ClassChangeStatus.Up:
			RankUp ();
			break;
		case LdbLeagueInfo.ClassChangeStatus.Stay:
			StayAtTheSameLeague ();
			break;
		case LdbLeagueInfo.ClassChangeStatus.Down:
			RankDown ();
			break;
		}

		SetNextButton ();
	}

	private void StartAnimation ()
	{
		LdbLeagueInfo.ClassChangeStatus status = LDBManager.Instance.GetTable<LdbLeagueInfo> ().My_class_change_status;
		if (newLeague == 1 && status == LdbLeagueInfo.ClassChangeStatus.Up) {
			status = LdbLeagueInfo.ClassChangeStatus.Stay;
		}
		int result = LDBManager.Instance.GetTable<LdbLeagueInfo> ().Last_week_result;
		// A Last_week_result of 4 also forces Stay, so no ladder animation or whiteout plays and
		// Next is enabled at once. RankUp checks the same value to choose its result text.
		if (result == 4) {
			status = LdbLeagueInfo.ClassChangeStatus.Stay;
		}

		switch (status) {
			case LdbLeagueInfo.ClassChangeStatus.Up:		
			leagueUI.SendMessage ("RankUp");
			GameObject whiteout = transform.Find ("Anchor").Find ("Panel").Find ("Whiteout").gameObject;
			whiteout.gameObject.SendMessage ("StartWhiteout");
			break;
		case LdbLeagueInfo.ClassChangeStatus.Down:
			leagueUI.SendMessage ("RankDown");
			GameObject whiteout1 = transform.Find ("Anchor").Find ("Panel").Find ("Whiteout").gameObject;
			whiteout1.gameObject.SendMessage ("StartWhiteout");
			break;
		// Stay and any other status play no tween, so no FinishAnimation will arrive; unlocking
		// here keeps Next usable.
		default:
			canGotoNext = true;
			break;
		}
	}

	private void RecordInitialize ()
	{
			// A negative win count skips the record panel entirely; zero still shows it.
			if (LDBManager.Instance.GetTable<LdbLeagueInfo> ().Last_friday_win_num < 0) {
				return;
			}

			GameObject recordInformation = GameObject.Find ("Record").gameObject;
			GameObject record = (GameObject)Resources.Load ("Prefabs/UI_Parts/League/EarlyWeek/Popup/Record");
			GameObject recordInstance = GameObject.Instantiate (record, recordInformation.transform.position, Quaternion.identity)as GameObject;
			// The instance is parented after Instantiate, so its position is reset to zero and its
			// scale to one in local space to sit exactly on the placeholder.
			recordInstance.transform.parent = recordInformation.transform;
			recordInstance.transform.localPosition = Vector3.zero;
			recordInstance.transform.localScale = Vector3.one;
	}

	private void LeagueUIInitialize ()
	{
		// リーグランプを作成
		GameObject leagueUIInformation = GameObject.Find ("LeagueUI").gameObject;
		GameObject leagueUIPrefab = (GameObject)Resources.Load ("Prefabs/UI_Parts/League/EarlyWeek/Popup/LeagueUI");
		leagueUI = GameObject.Instantiate (leagueUIPrefab, leagueUIInformation.transform.position, Quaternion.identity) as GameObject;
		leagueUI.transform.parent = leagueUIInformation.transform;
		leagueUI.transform.localPosition = Vector3.zero;
		leagueUI.transform.localScale = Vector3.one;
		// Initialize first places the indicator at the user's current league. The SetLeagueOrder
		// call below then shows the league before the change until the animation starts.
		leagueUI.SendMessage ("Initialize");

		LdbUser user = LDBManager.Instance.GetTable<LdbUser> ();
		newLeague = user.League_class;
		// Gives the league before the change. Up means a higher number, so league 3 came from 2;
		// Down goes the other way. Clamped to at least 1.
		int tmpNewLeague = 1;
		switch (LDBManager.Instance.GetTable<LdbLeagueInfo> ().My_class_change_status) 
		{
			case LdbLeagueInfo.ClassChangeStatus.Up:
			tmpNewLeague = newLeague - 1;
			break;
			case LdbLeagueInfo.ClassChangeStatus.Stay:
			tmpNewLeague = newLeague;
			break;
			case LdbLeagueInfo.ClassChangeStatus.Down:
			tmpNewLeague = newLeague + 1;
			break;
		}
		if (tmpNewLeague == 0) {
			tmpNewLeague = 1;
		}
		leagueUI.SendMessage ("SetLeagueOrder", tmpNewLeague);
	}

	private void SNSButtonsInitialize ()
	{
		GameObject snsButtonsInformation = GameObject.Find ("SNSButtons").gameObject;
		GameObject snsButtons = GameObject.Instantiate (snsButtonsPrefab, snsButtonsInformation.transform.position, Quaternion.identity)as GameObject;
		snsButtons.transform.parent = snsButtonsInformation.transform;
		snsButtons.transform.localPosition = Vector3.zero;
		snsButtons.transform.localScale = Vector3.one;
		snsButtons.SendMessage ("Show", LdbReward.PostType.LeagueClassUp);
		// SetTarget hands this object to the buttons. OpenSNSPopup below takes an SNS type and
		// forwards it together with newLeague.
		snsButtons.SendMessage ("SetTarget", gameObject);
	
		// A layer is set per object and is not inherited, so the root, Buttons and the two buttons
		// are each put on layer 8; other children keep the prefab's layer.
		snsButtons.layer = UI_LAYER;
		snsButtons.transform.Find ("Buttons").gameObject.layer = UI_LAYER;
		snsButtons.transform.Find ("Buttons").Find ("FacebookButton").gameObject.layer = UI_LAYER;
		snsButtons.transform.Find ("Buttons").Find ("TwitterButton").gameObject.layer = UI_LAYER;
	
		GameObject.Find ("SNSButtons").transform.Find ("BackGround").GetComponent<UISprite> ().enabled = true;
	}

	private void RankUp ()
	{
		// SEの再生
		SoundManager.Instance.PlaySE (SoundManager.SeId.LeagueUp);

		GameObject status = GameObject.Find ("Status").gameObject;
		status.SendMessage ("RankUpTo", newLeague);
		// Up keeps the taller 640×800 background for the SNS buttons; Stay and Down shrink it to
		// 640×600 in SetPosition instead.
		background.transform.localScale = new Vector3 (640, 800, 1);
		int preLeague = LDBManager.Instance.GetTable<LdbLeagueInfo> ().Last_week_result;
		if (preLeague == 4) {
			result.GetComponent<UISprite> ().spriteName = "text_league-zanryu";
		} else {
			result.GetComponent<UISprite> ().spriteName = "text_league-shoukaku";
		}
		SNSButtonsInitialize ();
	}

	private void StayAtTheSameLeague ()
	{
		GameObject status = GameObject.Find ("Status").gameObject;
		status.SendMessage ("StayAt", newLeague);
		result.GetComponent<UISprite> ().spriteName = "text_league-zanryu";
		SetPosition ();
	}

	private void RankDown ()
	{
		// SEの再生
		SoundManager.Instance.PlaySE (SoundManager.SeId.LeagueDown);
		GameObject status = GameObject.Find ("Status").gameObject;
		status.SendMessage ("RankDownTo", newLeague);
		result.GetComponent<UISprite> ().spriteName = "text_league-koukaku";
		SetPosition ();
	}

	private void SetPosition ()
	{
		// Called only for Stay and Down. The title offset is relative (-=), so this must run once
		// per popup.
		GameObject title = transform.Find ("Anchor").Find ("Panel").Find ("Title").gameObject;
		title.transform.localPosition -= new Vector3 (0, 100, 0);
		background.transform.localScale = new Vector3 (640, 600, 1);
		GameObject information = transform.Find ("Anchor").Find ("Panel").Find ("Information").gameObject;
		information.transform.localPosition = new Vector3 (0, -100, -1);
		information = transform.Find ("Anchor").Find ("Panel").Find ("NextButton").gameObject;
		information.transform.localPosition -= new Vector3 (0, -100, -1);
	}

	private void SetNextButton ()
	{
		GameObject nextButton = GameObject.Instantiate (nextButtonPrefab, Vector3.zero, Quaternion.identity)as GameObject;
		GameObject nextButtonInformation = transform.Find ("Anchor").Find ("Panel").Find ("NextButton").gameObject;
		nextButton.transform.parent = nextButtonInformation.transform;
		nextButton.transform.localPosition = Vector3.zero;
		nextButton.transform.localScale = Vector3.one;
		nextButton.GetComponent<SwitchEffect> ().enabled = false;
		UIButtonMessage buttonMessage = nextButton.GetComponent<UIButtonMessage> ();
		buttonMessage.target = gameObject;
		buttonMessage.functionName = "TouchNextButton";
	}

	private void FinishAnimation ()
	{
		canGotoNext = true;
	}

	private void TouchNextButton ()
	{
		// Presses that come before FinishAnimation or a Stay result are dropped without a sound.
		if (!canGotoNext) return;
		// SEの再生
		SoundManager.Instance.PlaySE (SoundManager.SeId.Ok);

		GameObject informationPopup = null;

		informationPopup = GameObject.Find ("ui_popup_league_information(Clone)");
		// Looks up the information popup by its clone name; if it isn't open, the press only plays
		// the sound.
		if (informationPopup != null)
			informationPopup.SendMessage ("OnClick");
	}

	private void OpenSNSPopup (ui_popup_posting.SnsType snsType)
	{
		GameObject informationManager = GameObject.Find ("ui_popup_league_information(Clone)");
		// Unlike TouchNextButton, this doesn't check the result of Find, so the information popup
		// must exist and carry PopupLeagueInformation.
		informationManager.GetComponent<PopupLeagueInformation> ().OpenSNSPopup (snsType, newLeague);
	}
}
