/// <summary>
/// 支払いに使うものの種類と値 (LdbUser.BonusType / LdbUser.ItemId と同じ値)
/// </summary>
public static class FieldItem
{
	public enum TYPE
	{
		SPEC = LdbUser.BonusType.ITEM,
	}

	public enum SPEC_ID
	{
		GB = LdbUser.ItemId.GOLDEN_BALL,
	}
}
