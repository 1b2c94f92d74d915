/// <summary>
/// 天気のグループ
/// </summary>
public static class WeatherCodeGroup
{
	public enum GroupCodeEnum
	{
		SUNNY = 1,
		RAINY,
		YUKI,
		ATUI,
	}
}
