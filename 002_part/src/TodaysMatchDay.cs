/*
 * A weekday button: Selected tells every day object to Reset, then sends SelectNewDay with its own
 * index to the TodaysMatchUIController singleton.
 */
using UnityEngine;

public class TodaysMatchDay : MonoBehaviour {
	public int day;

	/// <summary>
	/// Shared by all instances and filled once, by the first to wake; index 0 is Monday through 6
	/// Sunday.
	/// </summary>
	private static GameObject[] dayObjects = new GameObject[7];
	private UISprite sprite;

	private void Awake() {
		if (dayObjects[0] == null) {
			dayObjects[0] = GameObject.Find("Monday");
			dayObjects[1] = GameObject.Find("Tuesday");
			dayObjects[2] = GameObject.Find("Wednesday");
			dayObjects[3] = GameObject.Find("Thursday");
			dayObjects[4] = GameObject.Find("Friday");
			dayObjects[5] = GameObject.Find("Saturday");
			dayObjects[6] = GameObject.Find("Sunday");
		}

		sprite = transform.Find ("Sprite").GetComponent <UISprite> ();
		int dayOfWeek = LDBManager.Instance.GetTable <LdbLeagueInfo> ().Dayofweek;
		if (dayOfWeek == day) {
			sprite.color = Color.white;
		}
	}

	private void Selected() {
		foreach(GameObject obj in dayObjects) {
			obj.SendMessage("Reset");
		}

		Singleton <TodaysMatchUIController>.Instance.SendMessage ("SelectNewDay", day);
		// Only days 5 and 6 change color: white when selected, red after Reset.
		if (day > 4)	sprite.color = Color.white;
	}

	private void Reset() {
		if (day > 4)	sprite.color = Color.red;
	}
}
