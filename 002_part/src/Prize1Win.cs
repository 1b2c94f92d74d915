/*
 * Matches the prize with condition 1 on days up to 4 and condition 4 on later days.
 */
using UnityEngine;

public class Prize1Win : LeaguePrizeIcon
{
	public Prize1Win()
	{
	}

	protected override int GetCondition( int day )
	{
		return day <= 4 ? 1 : 4;
	}
}
