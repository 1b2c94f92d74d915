/*
 * Sets this object's label to a "today" message when the league day is below 5 and to a "this
 * week" message otherwise.
 */
using UnityEngine;

public class PopupGotPrizeComment : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		Initialize();
	}

	private void Initialize()
	{
		int dayOfWeek = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		UILabel comment= GetComponent<UILabel>();

		if (dayOfWeek < 5)
		{
			comment.text = "今日は\nこちらの賞品をゲットしました!";
		}
		else
		{
			comment.text = "今週は\nこちらの賞品をゲットしました!";
		}
	}
}
