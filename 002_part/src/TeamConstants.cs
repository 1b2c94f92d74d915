/// <summary>
/// チームまわりの定義
/// </summary>
public static class TeamConstants
{
	/// <summary>
	/// スキル習得(教本の復元)の結果コード
	/// </summary>
	public enum SkillOsyohyouRestoreResult
	{
		Success,
		Failure,
		SkillOsyohyouNotFound,
		SkillPointNotFound,
	}

	public enum StudyAbroadFlag
	{
		NONE,
	}
}
