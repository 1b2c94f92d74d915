/// <summary>
/// Kinds of treasure box contents (LdbUser.TreasureItemData.type), the same numbers as LdbUser.BonusType.
/// </summary>
public class LdbTreasureBoxContents : LDBTableBase
{
	public enum CONTENT_TYPE
	{
		PLAYER = LdbUser.BonusType.PLAYER,
		ITEM = LdbUser.BonusType.ITEM,
		SCOUT_TICKET = LdbUser.BonusType.MONEY,
		POINT = LdbUser.BonusType.FRIEND_POINT,
		TACTICAL_SKILL = LdbUser.BonusType.TACTICAL_SKILL,
		UNIFORM = LdbUser.BonusType.UNIFORM,
		EMBLEM = LdbUser.BonusType.EMBLEM,
	}
}
