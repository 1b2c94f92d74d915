/// <summary>
/// ストック報酬の種類 (LdbUser.BonusType と同じ値)
/// </summary>
public static class TrainingMaster
{
	public enum TYPE
	{
		PLAYER = LdbUser.BonusType.PLAYER,
	}
}
