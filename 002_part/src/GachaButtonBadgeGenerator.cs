/*
 * Gives BadgeGenerator a constant badge number of zero.
 */
using UnityEngine;

public class GachaButtonBadgeGenerator : BadgeGenerator
{
	protected override int GetNumber()
	{
		return	0;
	}
}
