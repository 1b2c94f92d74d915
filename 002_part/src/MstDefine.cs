/// <summary>
/// 選手マスターの値の定義
/// </summary>
public static class MstDefine
{
	/// <summary>
	/// position: 4 コーチ, 5 スポンサー, 6 監督, 7 監督配下のコーチ, 8 ミサンガ (ModelManager の判定と同じ)
	/// </summary>
	public enum E_POSITION
	{
		COACH				= 4,
		SPONSOR				= 5,
		MANAGER				= 6,
		COACH_FOR_MANAGER	= 7,
		MISANGA				= 8,
	}

	public enum E_RARERITY
	{
		SAINT = 5,	// 最高レアリティ
	}
}
