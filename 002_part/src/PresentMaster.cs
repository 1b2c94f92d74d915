/// <summary>
/// プレゼント(報酬)の種類 (LdbUser.BonusType と同じ値)
/// </summary>
public static class PresentMaster
{
	public enum PRESENT_TYPE
	{
		PLAYER = LdbUser.BonusType.PLAYER,
	}
}
