/// <summary>
/// ビギナーズミッションの mission_status の添字
/// </summary>
public enum KeyBeginnerMission
{
	FirstMission	= 1,
	SecondMission	= 2,
}
