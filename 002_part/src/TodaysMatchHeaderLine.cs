using UnityEngine;

public class TodaysMatchHeaderLine : MonoBehaviour {
	private Vector3 initialPosition;
	private Vector3 weekendPosition;

	/// <summary>
	/// The weekend position is a fixed 58 units to the right, e.g. x 100 becomes 158.
	/// </summary>
	private void Awake() {
		initialPosition = transform.localPosition;
		weekendPosition = new Vector3 (initialPosition.x + 58f, initialPosition.y, initialPosition.z);
	}

	private void UpdatePosition() {
		int dayOfWeek = LDBManager.Instance.GetTable <LdbLeagueInfo> ().Dayofweek;
		int selectedDay = TodaysMatchUIController.selectedDay;

		// Shifts only when both today and the selected day fall on the weekend.
		if (dayOfWeek > 4 && selectedDay > 4) {
			transform.localPosition = weekendPosition;
		} else {
			transform.localPosition = initialPosition;
		}
	}
}
