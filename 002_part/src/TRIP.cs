/// <summary>
/// 留学の定義
/// </summary>
public static class TRIP
{
	/// <summary>
	/// 留学枠の状態. 値は枠のボタンの添字
	/// </summary>
	public enum STUDY_ABROAD_STATUS
	{
		NON_OPEN,		// 枠が開いていない
		NON_SETTING,	// 留学先未設定
		STUDING,		// 留学中
		GET_RESULT,		// 結果受け取り
		MAX_NUM,
	}
}
