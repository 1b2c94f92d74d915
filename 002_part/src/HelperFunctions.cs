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
		COACH		= MstDefine.E_POSITION.COACH,
		HEAD_COACH	= MstDefine.E_POSITION.MANAGER,
		MISANGA_01	= MstDefine.E_POSITION.MISANGA,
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
