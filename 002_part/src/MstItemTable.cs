/// <summary>
/// 報酬の種類 (LdbUser.BonusType と同じ値)
/// </summary>
public static class MstItemTable
{
	/// <summary>
	/// Each member reuses a LdbUser.BonusType value, so the two enums convert by cast, even where
	/// the member names differ.
	/// </summary>
	public enum TYPE
	{
		PLAYER					= LdbUser.BonusType.PLAYER,
		ITEM					= LdbUser.BonusType.ITEM,
		GOLD					= LdbUser.BonusType.MONEY,			// お小遣い
		PERSONAL_COLOR			= LdbUser.BonusType.FRIEND_POINT,
		REMOVAL_TAPE			= LdbUser.BonusType.UNIFORM,
		REMOVAL_TAPE_PENALTY	= LdbUser.BonusType.EMBLEM,
		SEASON_ADD_TICKET		= LdbUser.BonusType.GB_PASS,
	}
}
