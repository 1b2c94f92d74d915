/*
 * Turns a time-limit string into a remaining-time label: SetTimelimit stores the string,
 * GetTimeLimit parses it, and UpdateTimeLimit compares it with LdbUser.GetNow().
 */
using UnityEngine;

public class TodaysMatchBannerTimelimitLabel : MonoBehaviour {
	string timeLimit;

	private void SetTimelimit(string timelimit) {
		timeLimit = timelimit;
		UpdateTimeLimit();
	}

	private void UpdateTimeLimit() {
		UILabel timeLimitLabel = transform.Find("Label").GetComponent<UILabel>();
		System.DateTime currentTime = GetTimeLimit();
		System.DateTime timeLimit = LDBManager.Instance.GetTable <LdbUser> ().GetNow();
		// A limit earlier than now shows zero minutes. Otherwise hours are shown while at least
		// one remains, so 2 h 40 min left gives 02 hours, and 40 min left gives 40 minutes.
		int timeCompareResult = System.DateTime.Compare(currentTime, timeLimit);
		bool isOverTimeLimit = timeCompareResult < 0;
		if(isOverTimeLimit) {
			timeLimitLabel.text = "あと00分";
		} else {
			System.TimeSpan span =  currentTime - timeLimit;
			if(span.Hours > 0) {
				timeLimitLabel.text = "あと" + span.Hours.ToString("00") + "時間";
			} else {
				timeLimitLabel.text = "あと" + span.Minutes.ToString("00") + "分";
			}
		}
	}

	private System.DateTime GetTimeLimit() {
		// Uses fixed positions: year 0–3, month 5–6, day 8–9, hour 11–12, minute 14–15, second
		// 17–18; characters 4, 7, 10, 13 and 16 are skipped as separators, and a shorter string
		// throws.
		int year = int.Parse(timeLimit.Substring(0,4));
		int month = int.Parse(timeLimit.Substring(5,2));
		int day = int.Parse(timeLimit.Substring(8,2));
		int hour = int.Parse(timeLimit.Substring(11,2));
		int minute = int.Parse(timeLimit.Substring(14,2));
		int second = int.Parse(timeLimit.Substring(17,2));
		System.DateTime timeLimitDate = new System.DateTime(year, month, day, hour, minute, second);
		return timeLimitDate;
	}
}
