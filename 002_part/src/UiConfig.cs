/// <summary>
/// UIの設計解像度
/// </summary>
public static class UiConfig
{
	/// <summary>
	/// 640x960 is a 2:3 width-to-height ratio. The 1136 height is the taller variant.
	/// </summary>
	public const float SCREEN_WIDTH		= 640f;
	public const float SCREEN_HEIGHT	= 960f;
	public const float SCREEN_HEIGHT_I5	= 1136f;	// 縦長端末(640x1136)の高さ
}
