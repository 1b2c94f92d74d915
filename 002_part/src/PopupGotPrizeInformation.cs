/*
 * On Start, reads today's win count and stores it in the static winNum, which GotPrize uses as its
 * match condition. Only then does it ask the PrizeIcon child to show the day's prize and the
 * WinTimes child to show the count.
 */
using UnityEngine;

public class PopupGotPrizeInformation : MonoBehaviour
{
	public static int winNum
	{
		get;
		private set;
	}

	GameObject prizeIcon;
	GameObject winTimes;

	// Use this for initialization
	void Start()
	{
		prizeIcon = transform.Find("PrizeIcon").gameObject;
		winTimes = transform.Find("WinTimes").gameObject;

		int dayOfWeek = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;

		winNum = TodaysMatch.GetWinNum();

		prizeIcon.SendMessage("ShowInformation", dayOfWeek);
		winTimes.SendMessage("ShowWinTimes", winNum);
	}
}
