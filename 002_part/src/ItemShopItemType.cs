/// <summary>
/// アイテムショップの商品の種類 (LdbUser.BonusType と同じ値)
/// </summary>
public enum ItemShopItemType
{
	ITEM				= LdbUser.BonusType.ITEM,
	CREDITS				= LdbUser.BonusType.MONEY,			// コイン
	FRIENDSHIP_POINT	= LdbUser.BonusType.FRIEND_POINT,
	UNIFORM				= LdbUser.BonusType.UNIFORM,
	EMBLEM				= LdbUser.BonusType.EMBLEM,
}
