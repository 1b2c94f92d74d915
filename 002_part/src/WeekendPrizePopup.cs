/*
 * A today's prize popup that always shows the item information for 6.
 */
using UnityEngine;

public class WeekendPrizePopup : TodaysPrizePopup {

	protected override void SetInformation() {
		items.GetComponent<TodaysMatchItems>().ShowInformationOn(6);
	}
}
