/// <summary>
/// チームカラーの定義
/// </summary>
public static class TeamColorMasterAsset
{
	/// <summary>
	/// チームカラーの色の付き方 (TeamColor.type と比べる値)
	/// </summary>
	public static class E_COLOR_TYPE
	{
		public const int SINGLE		= 0;	// 単色
		public const int DIVISION	= 1;	// 2色
		public const int GRADATION	= 2;	// グラデーション
	}
}
