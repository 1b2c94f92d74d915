/*
 * The badge count is 1 when LdbMission reports a cleared mission, otherwise 0.
 */
using UnityEngine;

public class MyPageMissionBadge : BadgeGenerator 
{
	protected override int GetNumber()
	{
		int number = 0;

		LdbMission ldb = LDBManager.Instance.GetTable<LdbMission>();
		number = ( ldb.HasClearMission == true ) ? 1 : 0;

		return number;
	}
}
