/// <summary>
/// Skill slot types as held in skill_type_N: 1 is the player's own skill, 3 the inherited (coach) skill.
/// </summary>
public class LdbSkillUp : LDBTableBase
{
	public enum SkillType
	{
		PLAYER = 1,
		COACH = 3,
	}
}
