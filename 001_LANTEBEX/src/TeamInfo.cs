/*
 * Team owner, operator, coach indication type and team skill deck settings.
 */
using UnityEngine;

public struct TeamInfo
{
	public int teamOwner;
	public int teamOperator;
	public int coachIndicationType;
	public int teamSkillDeckType;	// チームスキルデッキ種別
	public int teamSkillDeckLevel;	// チームスキルデッキレベル
}
