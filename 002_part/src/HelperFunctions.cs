/// <summary>
/// 選手マスターの値の定義 (スキル習得で使う)
/// </summary>
public static class HelperFunctions
{
	/// <summary>
	/// position の値 (COACH より下がフィールドの選手. ModelManager の判定と同じ)
	/// </summary>
	public enum PlayerPosition
	{
		COACH		= 4,
		HEAD_COACH	= 6,
		MISANGA_01	= 8,
	}

	/// <summary>
	/// skill_type の値
	/// </summary>
	public enum PlayerSkillType
	{
		TYPE_ACTIVE = 1,
		TYPE_KICK,
		TYPE_DEFENCE,
	}
}
