/*
 * Holds the selected day in a static property that banners, header, indicators and popups read.
 * Awake starts it at today's Dayofweek and caches the Rewards node. Start refreshes the day
 * indicator, header and reward information. SelectNewDay, sent by TodaysMatchDay, does the same
 * and then rebuilds the adversary list.
 */
using UnityEngine;

public class TodaysMatchUIController : Singleton <TodaysMatchUIController> {
	private static GameObject rewards;
	public static int selectedDay {get; private set;}

	private void Awake() {
		selectedDay = LDBManager.Instance.GetTable <LdbLeagueInfo> ().Dayofweek;
		rewards = transform.Find("Anchor(Center)").Find("Panel").Find("Rewards").gameObject;
	}

	private void Start() {
		UpdateDayIndicator();
		UpdateTitle();
		UpdateItemInformation();
	}

	private void SelectNewDay(int day) {
		selectedDay = day;
		UpdateDayIndicator();
		UpdateTitle();
		UpdateItemInformation();
		UpdateAdversaryInformation();
	}

	private void UpdateDayIndicator() {
		GameObject currentDay = GameObject.Find("CurrentDay");
		currentDay.SendMessage("UpdatePosition");
	}

	private void UpdateTitle() {
		GameObject leagueHeader = GameObject.Find("LeagueHeader");
		leagueHeader.SendMessage("UpdateHeader");
	}

	private void UpdateItemInformation() {
		GameObject informationObject = rewards.transform.Find("Information").gameObject;
		bool isCaluculatingRecordsOnServer = IsCaluculatingRecordsOnServer ();
		// While Is_league_closed is true, the items and label are hidden and ForWaitingServer is
		// shown instead.
		informationObject.transform.Find("Items").gameObject.SetActive (!isCaluculatingRecordsOnServer);
		informationObject.transform.Find("Label").gameObject.SetActive (!isCaluculatingRecordsOnServer);
		informationObject.transform.Find ("ForWaitingServer").gameObject.SetActive (isCaluculatingRecordsOnServer);

		informationObject.SendMessage("UpdateInformation");

		GameObject weekendObject = rewards.transform.Find("WeekendInformation").gameObject;
		weekendObject.SendMessage("UpdateInformation");
	}

	private void UpdateAdversaryInformation() {
		// These reach any component on this GameObject with a DestroyFrame or Initialize method,
		// and DestroyFrame runs before Initialize.
		SendMessage("DestroyFrame");
		SendMessage("Initialize");
	}

	public static bool IsCaluculatingRecordsOnServer () {
		return LDBManager.Instance.GetTable <LdbLeagueInfo> ().Is_league_closed;
	}
}
