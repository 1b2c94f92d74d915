/// <summary>
/// エリア/ステージのバナー状態 (BannerConstants の値と同じ)
/// </summary>
public enum BannerStatus
{
	NORMAL	= BannerConstants.NORMAL,
	NEW		= BannerConstants.NEW,
	CLEARED	= BannerConstants.CLEARED,
	LOCKED	= BannerConstants.LOCKED,
}
