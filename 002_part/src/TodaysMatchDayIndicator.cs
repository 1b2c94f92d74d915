/*
 * Moves this marker to the world position of the day object at
 * TodaysMatchUIController.selectedDay, on Start and whenever UpdatePosition is received.
 */
using UnityEngine;

public class TodaysMatchDayIndicator : MonoBehaviour {
	private const int MON_DAY = 0;
	private const int TUES_DAY = 1;
	private const int WEDNES_DAY = 2;
	private const int THURS_DAY = 3;
	private const int FRI_DAY = 4;
	private const int SATUR_DAY = 5;
	private const int SUN_DAY = 6;

	private GameObject[] dayObjects = new GameObject[7];

	private void Awake() {
		dayObjects[0] = GameObject.Find("Monday");
		dayObjects[1] = GameObject.Find("Tuesday");
		dayObjects[2] = GameObject.Find("Wednesday");
		dayObjects[3] = GameObject.Find("Thursday");
		dayObjects[4] = GameObject.Find("Friday");
		dayObjects[5] = GameObject.Find("Saturday");
		dayObjects[6] = GameObject.Find("Sunday");
	}

	private void Start() {
		UpdatePosition();
	}

	private void UpdatePosition() {
		int selectedDay = TodaysMatchUIController.selectedDay;
		// selectedDay indexes dayObjects directly, so it must be 0–6 with Monday as 0.
		transform.position = dayObjects[selectedDay].transform.position;
	}
}
