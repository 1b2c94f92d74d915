/// <summary>
/// ミッションの状態 (LdbUser.mission_status の値: 未達成:0 達成:1 報酬受領済:2)
/// </summary>
public enum MissionStatus
{
	None					= 0,
	BeginnerMissionClear	= 1,
}
