/*
 * At Start, copies the local position of today's day object, found by name, onto this marker;
 * Dayofweek 0 is Monday through 6 Sunday, and any other value leaves the marker where it is.
 */
using UnityEngine;

public class TodaysMatchTodayIndicator : MonoBehaviour {
	private void Start() {
		int dayOfWeek = LDBManager.Instance.GetTable <LdbLeagueInfo> ().Dayofweek;
		switch(dayOfWeek) {
		case 0://月曜
			transform.localPosition = GameObject.Find("Monday").transform.localPosition;
			break;
		case 1://火曜
			transform.localPosition = GameObject.Find("Tuesday").transform.localPosition;
			break;
		case 2://水曜
			transform.localPosition = GameObject.Find("Wednesday").transform.localPosition;
			break;
		case 3://木曜
			transform.localPosition = GameObject.Find("Thursday").transform.localPosition;
			break;
		case 4://金曜
			transform.localPosition = GameObject.Find("Friday").transform.localPosition;
			break;
		case 5://土曜
			transform.localPosition = GameObject.Find("Saturday").transform.localPosition;
			break;
		case 6://日曜
			transform.localPosition = GameObject.Find("Sunday").transform.localPosition;
			break;
		}
	}
}
