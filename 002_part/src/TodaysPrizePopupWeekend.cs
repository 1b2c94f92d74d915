/*
 * Always shows day 6, whatever day is selected.
 */
using UnityEngine;

public class TodaysPrizePopupWeekend : TodaysPrizePopup {
	protected override void SetInformation() {
		items.GetComponent <TodaysMatchItems> ().ShowInformationOn(6);
	}
}
