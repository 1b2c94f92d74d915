/// <summary>
/// 選手マスターの position の値
/// </summary>
public static class PlayerPosition
{
	public const int COACH = 4;
}
