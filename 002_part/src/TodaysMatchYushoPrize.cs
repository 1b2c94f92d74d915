/*
 * Prize icon fixed to condition 6 for any day, which creates its icon with 3 whatever count is
 * passed.
 */
using UnityEngine;

public class TodaysMatchYushoPrize : LeaguePrizeIcon {

	// Use this for initialization
	void Start () {
		ShowInformation(6);
	}

	protected override int GetCondition(int day) {
		return 6;
	}

	protected override void CreateIcon(int winTimes = 1) {
		base.CreateIcon(3);
	}
}
