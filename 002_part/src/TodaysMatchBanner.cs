/*
 * Fills one adversary row of the match list from an LdbLeagueInfo.Adversary record and keeps its
 * status icon current. Initialize stores the record and runs the Set* steps. SetResult decides
 * whether the row is touchable. SetStatusIcon compares today's Dayofweek with
 * TodaysMatchUIController.selectedDay, and Update reruns it every 50 seconds. Touches are
 * forwarded by SendMessage to the base class's targetObject.
 */
using UnityEngine;

public class TodaysMatchBanner : Banner {
	public GameObject emblemPrefab;

	private int userId;
	LdbLeagueInfo.Adversary adversaryInformation;

	/// <summary>
	/// True only for an unplayed match (empty played_time); SetResult sets it and TouchBanner
	/// checks it.
	/// </summary>
	private bool isActive;
	private const float TIME_LIMIT_UPDATE_INTERVAL = 50f;
	private float timer;

	private void Awake() {
		timer = TIME_LIMIT_UPDATE_INTERVAL;
	}

	private void Update() {
		// Once the countdown drops below zero, the icon is rebuilt and the 50-second wait
		// restarts.
		timer -= Time.deltaTime;
		if (timer < 0f) {
			SetStatusIcon();
			timer = TIME_LIMIT_UPDATE_INTERVAL;
		}
	}

	protected override void TouchBanner() {
		if (!isActive)	return;
		targetObject.SendMessage ("TouchBanner", userId);
	}

	/// <summary>
	/// The cast throws for any record of another type. SetDefaultImage runs after
	/// SetDefenseAttribute so that its hide message follows the Show message.
	/// </summary>
	protected override void Initialize(object information) {
		adversaryInformation = (LdbLeagueInfo.Adversary) information;
		SetUserId();
		SetEmblemId();
		SetKeymanId();
		SetTeamName();
		SetOrder();
		SetResult();
		SetDefenseAttribute();
		SetStatusIcon();
		SetDefaultImage();
	}

	private void SetUserId() {
		userId = adversaryInformation.user_id;
	}

	private void SetEmblemId() {
		GameObject emblem = transform.Find("Icons").Find("Emblem").gameObject;
		GameObject _emblem = NGUITools.AddChild(emblem, emblemPrefab);
		int emblemId = adversaryInformation.emblem;
		_emblem.SendMessage("SetEmblemId", emblemId);
	}
	
	private void SetKeymanId() {
		long keymanId = adversaryInformation.keyman_player_mng_id;
		PlayerIconSettings playerIconSetting = transform.Find("Icons").Find("Player").Find("PlayerIconSettings").GetComponent<PlayerIconSettings>();
		playerIconSetting.player_id = keymanId;
	}
	
	private void SetTeamName() {
		UILabel adversaryName = transform.Find("Name").GetComponent<UILabel>();
		adversaryName.text = "[001580]" + adversaryInformation.team_name;
		adversaryName.maxLineCount = 1;
		adversaryName.lineWidth = 350;
	}
	
	private void SetOrder() {
		UILabel order = transform.Find("Information").Find("Order").GetComponent<UILabel>();
		order = transform.Find("Information").Find("Order").GetComponent<UILabel>();
		order.text = "[ff0000]現在 " + adversaryInformation.league_order.ToString() + "位";
	}
	
	private void SetResult() {
		GameObject grayOut = transform.Find("GrayOut").gameObject;
		GameObject result = transform.Find("Result").gameObject;

		// An empty played_time means unplayed: no gray-out, no result, and the row is touchable.
		// Otherwise the row is grayed, shows the result and ignores touches.
		if(adversaryInformation.played_time == string.Empty) {
			grayOut.SetActive(false);
			result.SetActive(false);
			isActive = true;
		} else {
			grayOut.SetActive(true);
			result.SetActive(true);
			isActive = false;
			SetScore();
		}
	}

	private void SetDefenseAttribute() {
		GameObject attribute = transform.Find("DefenseAttribute").gameObject;
		attribute.SendMessage("Show", adversaryInformation.attribute);
	}
	
	private void SetScore() {
		// A no-game result in league class 1 hides the outcome sprite and the dash, and never sets
		// the score numbers.
		if (ResultIsDefaultInLeague1 ()) {
			transform.Find("Result").Find("WinLoseTie").gameObject.SetActive(false);
			transform.Find("Result").Find("-").gameObject.SetActive(false);
			return;
		}

		int myScore = adversaryInformation.my_score;
		GameObject myScoreObject = transform.Find("Result").Find("MyScore").gameObject;
		myScoreObject.SendMessage("SetNumber", myScore);
		
		int adversaryScore =  adversaryInformation.adversary_score;
		GameObject adversaryScoreObject = transform.Find("Result").Find("Adversary").gameObject;
		adversaryScoreObject.SendMessage("SetNumber", adversaryScore);

		UISprite winLoseTie = transform.Find("Result").Find("WinLoseTie").GetComponent<UISprite>();
		// Example: 3 to 1 shows win, 1 to 3 shows lose, 2 to 2 shows draw, and only the draw
		// sprite is shifted 25 units left.
		if (myScore > adversaryScore) {
			winLoseTie.spriteName = "league_banner_text_win";
		} else if (myScore < adversaryScore) {
			winLoseTie.spriteName = "league_banner_text_lose";
		} else {
			winLoseTie.spriteName = "league_banner_text_draw";
			winLoseTie.transform.localPosition = new Vector3(winLoseTie.transform.localPosition.x - 25f, winLoseTie.transform.localPosition.y, winLoseTie.transform.localPosition.z);
		}
		// Scaling to the atlas inner size draws whichever sprite was chosen at its own size.
		float width = winLoseTie.GetAtlasSprite().inner.width;
		float height = winLoseTie.GetAtlasSprite().inner.height;
		winLoseTie.transform.localScale = new Vector3(width, height, 1f);
	}

	private void SetStatusIcon() {
		int dayOfWeek = LDBManager.Instance.GetTable <LdbLeagueInfo> ().Dayofweek;
		int selectedDay = TodaysMatchUIController.selectedDay;

		Transform statusIconTransform = transform.Find("StatusIcon");
		// The child can be gone after an INVALID icon destroyed itself on an earlier refresh.
		if (statusIconTransform == null) return;
		GameObject statusIcon = statusIconTransform.gameObject;

		// Example with today 2: an unplayed match on day 3 gives NotYet, a played one on day 1
		// gives INVALID, and an unplayed one on day 2 with the league open gives Timelimit.
		bool isNotYet = ( (adversaryInformation.played_time == string.Empty) && (dayOfWeek != selectedDay) ) || 
						TodaysMatchUIController.IsCaluculatingRecordsOnServer();

		if( isNotYet ) {
			statusIcon.SendMessage("SetIcon", TodaysMatchBannerStatusIcon.IconType.NotYet);
		} else if (selectedDay < dayOfWeek) {
			statusIcon.SendMessage("SetIcon", TodaysMatchBannerStatusIcon.IconType.INVALID);
		} else if (adversaryInformation.played_time != string.Empty) {
			// Played matches on today or a later day hide the icon.
			statusIcon.SetActive(false);
		} else {
			statusIcon.SendMessage("SetIcon", TodaysMatchBannerStatusIcon.IconType.Timelimit);
			statusIcon.SendMessage("SetTimelimit", adversaryInformation.time_limit);
		}
	}

	private void SetDefaultImage() {
		// The Default sprite and the hidden defence attribute apply only to no-game results
		// outside league class 1.
		if (ResultIsDefaultInLeague1 ()) {
			return;
		}

		bool isDefault = adversaryInformation.no_game_flag == 1;
		if (!isDefault) {
			return;
		}

		GameObject attribute = transform.Find("DefenseAttribute").gameObject;
		attribute.SendMessage ("HideDefenceAttribute");
		transform.Find ("Result").Find ("Default").GetComponent <UISprite> ().enabled = true;
	}

	private void TouchIcon() {
		long playerId = adversaryInformation.keyman_player_mng_id;
		targetObject.SendMessage("TouchPlayerIcon", playerId);
	}

	private bool ResultIsDefaultInLeague1 () {
		LdbUser user = LDBManager.Instance.GetTable <LdbUser> ();
		int leagueClass = user.League_class;
		bool isDefault = adversaryInformation.no_game_flag == 1;
		return isDefault && leagueClass == 1;
	}
}
