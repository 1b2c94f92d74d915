/*
 * Shows the cup sprite for today's weekday; the window opens only after cup release.
 */
using UnityEngine;
using System;

public class MyPageCupWindow : MyPageWindow
{
		public UISprite displayCupSprite;

		void Start ()
		{
				LdbUser table = LDBManager.Instance.GetTable<LdbUser> ();
				int day_of_week = (int)table.GetNow ().DayOfWeek;
				// DayOfWeek counts Sunday as 0. Mapping it to 7 keeps names in 01 to 07, so Sunday
				// becomes mypage_cup_day_07.
				if (day_of_week == 0) {
						day_of_week = 7;
				}
				displayCupSprite.spriteName = string.Format ("mypage_cup_day_0{0:D}", day_of_week);
				displayCupSprite.MakePixelPerfect ();
		}

	protected override bool IsReleased ()
	{
			LdbTutorial table = LDBManager.Instance.GetTable<LdbTutorial> ();
			return table.GetGuideFlag(LdbTutorial.GuideMode.CupRelease);
	}
}
