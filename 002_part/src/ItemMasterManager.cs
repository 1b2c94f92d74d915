/// <summary>
/// 報酬アイテムのID (LdbUser.ItemId と同じ値)
/// </summary>
public static class ItemMasterManager
{
	/// <summary>
	/// Each member takes its LdbUser.ItemId value, so casting an item id gives the matching member;
	/// an id with no member here casts to an unnamed value.
	/// </summary>
	public enum RESOURCE_ITEM
	{
		REWARD1		= LdbUser.ItemId.GOLDEN_BALL,
		REWARD2		= LdbUser.ItemId.RECOVERY_BOTTLE,
		BOTTLE_BP	= LdbUser.ItemId.BP_RECOVER_BOTTLE,
		BOTTLE_CP	= LdbUser.ItemId.CP_RECOVER_BOTTLE,
		REWARD3		= LdbUser.ItemId.MEDAL,
		REWARD4		= LdbUser.ItemId.RARE_MEDAL,
		BOX_GOLD	= LdbUser.ItemId.TREASURE_BOX_GOLD,
		BOX_SILVER	= LdbUser.ItemId.TREASURE_BOX_SILVER,
		KEY			= LdbUser.ItemId.TREASURE_BOX_KEY,
		REWARD5		= LdbUser.ItemId.BADGE_BRONZE,
		REWARD6		= LdbUser.ItemId.BADGE_SILVER,
		REWARD7		= LdbUser.ItemId.BADGE_GOLD,
	}
}
