using UnityEngine;

public partial class UI_get_comm_datas : MonoBehaviour
{
	/// <summary>
	/// 選手の特長エリア. GetPlayerSpecialityArea の配列の添字で, proud_area_1..11 の順.
	/// </summary>
	public enum E_BALLPLAYER_AREA
	{
		TOP_LEFT,
		TOP_CENTER_LEFT,
		TOP_CENTER,
		TOP_CENTER_RIGHT,
		TOP_RIGHT,
		CENTER_LEFT,
		CENTER_CENTER,
		CENTER_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT,
		MAX,
	};

	/// <summary>
	/// IsChangeablePlayer の戻り値. 0 : 入れ替え可能, 1 : システムコストOver, 2 : 同名の選手が使用できない
	/// </summary>
	public enum E_MNG_ERROR
	{
		NONE		= 0,
		COST_OVER	= 1,
		CAST_OVER	= 2,
	};

	/// <summary>
	/// 選手マスターの position の値. 4..7 は選手でない枠 (MstDefine.E_POSITION: 4 コーチ, 5 スポンサー, 6 監督, 7 監督付きコーチ).
	/// </summary>
	public enum E_BALLPLAYER_POSITION
	{
		GK			= 0,
		DF			= 1,
		MF			= 2,
		FW			= 3,
		HEADCOACH	= 4,
		STAFF		= 5,
		MANAGER		= 6,
		STUDYING	= 7,
	};
}
