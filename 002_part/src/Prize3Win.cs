/*
 * Matches condition 3 on days up to 4 and condition 6 afterwards, and always passes a win count of
 * 3 to money icons.
 */
using UnityEngine;

public class Prize3Win : LeaguePrizeIcon
{
	public Prize3Win()
	{
	}

	protected override int GetCondition( int day )
	{
		return day <= 4 ? 3 : 6;
	}

	protected override void CreateIcon( int winTimes = 1 )
	{
		base.CreateIcon(3);
	}
}
