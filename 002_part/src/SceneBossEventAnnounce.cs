/// <summary>
/// レイドボスの告知の記録 (event_raid テーブルの status)
/// </summary>
public static class SceneBossEventAnnounce
{
	public enum BOSS_STATUS
	{
		OPENED		= 0,	// 出現を告知した
		DEF_LOST	= 1,	// 撃破を告知した
	}
}
