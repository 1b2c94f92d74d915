/*
 * Matches condition 2 on days up to 4 and condition 5 afterwards, and always passes a win count of
 * 2 to money icons.
 */
using UnityEngine;

public class Prize2Win : LeaguePrizeIcon
{
	public Prize2Win()
	{
	}

	protected override int GetCondition( int day )
	{
		return day <= 4 ? 2 : 5;
	}

	protected override void CreateIcon( int winTimes = 1 )
	{
		base.CreateIcon(2);
	}
}
