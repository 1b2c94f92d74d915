/// <summary>
/// 報酬の種類 (LdbUser.BonusType と同じ値). 選手カードの報酬はいつも1枚
/// </summary>
public static class ItemLocalize
{
	public enum TYPE
	{
		HologramCard = LdbUser.BonusType.PLAYER,
	}
}
